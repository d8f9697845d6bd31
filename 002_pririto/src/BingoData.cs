/*
 * Holds the game's fixed catalogue in static, in-memory tables and turns parts of it into lists of
 * JsonDictionary rows for callers. The coin, key and powerup pack lists and the dauber price map
 * are private, and only GetStoreItems reads them; it wraps each entry and groups the results under
 * four category names. LocationData maps a location id to a loosely typed settings dictionary, and
 * GetItemsByLocation wraps that location's collection list item by item. GetImageforItem turns a
 * store category and item id into a sprite name. All tables are built once, before any static
 * member is first used, and the methods here only read them.
 */
using UnityEngine;
using System.Collections.Generic;



using pririto.storage;

/// <summary>
/// Only static members are declared here, so an instance carries no data and code reaches the
/// tables through the type name. The first touch of any static member triggers the one-time setup
/// described at the static constructor.
/// </summary>
public class BingoData
{
	/// <summary>
	/// Coin packs stored as loosely typed rows, each holding a boxed int "count" and a boxed int
	/// "price". GetStoreItems wraps these rows in list order, so the first store coin entry is
	/// count 10 at price 1. In every row here, count is ten times price (10/1, 100/10, 1000/100).
	/// The values are typed object, so the compiler does not check that they are ints; readers that
	/// unbox them as int need them stored as int.
	/// </summary>
	private static List<Dictionary<string,object>> CoinPacks = new List<Dictionary<string,object>>()
	{
		new Dictionary<string, object>(){{"count",10},{"price",1}},
		new Dictionary<string, object>(){{"count",100},{"price",10}},
		new Dictionary<string, object>(){{"count",1000},{"price",100}}
	};
	
	/// <summary>
	/// Key packs, in the same count/price row shape as the coin packs. Larger packs cost less per
	/// key: 100 for one key, 2200 / 25 = 88 each, and 8200 / 100 = 82 each. Rows reach
	/// GetStoreItems in list order, so the single-key pack is the first store row while this order
	/// is kept.
	/// </summary>
	private static List<Dictionary<string,object>> KeyPacks = new List<Dictionary<string,object>>()
	{
		new Dictionary<string, object>(){{"count",1},{"price",100}},
		new Dictionary<string, object>(){{"count",25},{"price",2200}},
		new Dictionary<string, object>(){{"count",100},{"price",8200}}
	};

	/// <summary>
	/// Powerup packs, in the same row shape. The price per unit falls as the pack grows: 500 / 3 ≈
	/// 166.7, 900 / 6 = 150, 1200 / 9 ≈ 133.3. Both fields are ints, so a caller that computes this
	/// ratio with integer division gets 166, 150 and 133.
	/// </summary>
	private static List<Dictionary<string,object>> PowerupPacks = new List<Dictionary<string,object>>()
	{
		new Dictionary<string, object>(){{"count",3},{"price",500}},
		new Dictionary<string, object>(){{"count",6},{"price",900}},
		new Dictionary<string, object>(){{"count",9},{"price",1200}}
	};

	/// <summary>
	/// Maps each dauber id straight to an int price, unlike the pack lists; GetStoreItems reshapes
	/// each pair into an id/price row. "default" costs 0 and "skull" is the highest at 100000. The
	/// collection initializer calls Add, so a repeated id would throw ArgumentException during type
	/// initialisation and make every member of the class unusable. Several daubers may share a
	/// price, such as clover, crown and flower at 5000, because only keys must differ.
	/// </summary>
	private static Dictionary<string, int> Daubers = new Dictionary<string, int>()
	{
		{"default",0},
		{"apple",500},
		{"butterfly",1000},
		{"clover",5000},
		{"crown",5000},
		{"flower",5000},
		{"note",10000},
		{"paw",10000},
		{"puzzle",10000},
		
		{"shield",25000},
		{"spade",25000},
		{"x",25000},
		
		{"alien",50000},
		{"heart",50000},
		{"robot",50000},
		{"skull",100000}
	};


	/// <summary>
	/// Runs once per application domain, before the first use of any static member, and after the
	/// static field initialisers for CoinPacks, KeyPacks, PowerupPacks and Daubers. If anything in
	/// here throws, such as a duplicate key in one of the nested dictionary initialisers, the
	/// runtime reports a TypeInitializationException. Every later access to BingoData then fails
	/// the same way.
	/// </summary>
	static BingoData()
	{
		
		
		// Builds the whole location table in one expression. Each outer key equals the "id" stored
		// inside its entry. Every entry carries "id", "level", "cardcost", "coinsquarelow",
		// "coinsquarehigh", "creditchest" and "collection". Values are boxed ints, strings or
		// lists. For the three event entries, "gameEventType" holds an enum value cast to int, so
		// readers unbox it as int and cast it back to GameEvent.Type themselves. Levels are not
		// unique: florida, petsRock and tournament are all 1, and several entries use 0. In each
		// entry "coinsquarelow" is below "coinsquarehigh", for example 25 and 35 for florida.
		LocationData = new Dictionary<string, Dictionary<string, object>>(){
			{"florida",new Dictionary<string, object>(){
					//LocationConstructionData

					{"id","florida"},
					{"level",1},
					{"cardcost",1},
					{"coinsquarelow",25},
					{"coinsquarehigh",35},
					{"creditchest",1},
					
					{"collectionitemprice",500},
					{"collectionmaxtier",1},
					{"collection", new List<Dictionary<string, object>>()
					               {
						new Dictionary<string, object>(){
							{"id","red_shovel"},
							{"price",100},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","red_shades"},
							{"price",100},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","red_umbrella"},
							{"price",200},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","red_sandals"},
							{"price",200},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","red_crab"},
							{"price",200},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","alligator"},
							{"price",300},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","manatee"},
							{"price",300},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","golf_green"},
							{"price",300},
							{"won", true}
					 	},
					new Dictionary<string, object>(){
							{"id","ocean_world"},
							{"price",400},
							{"won", true}
					 	}
						}
					},//collection
					{"mcmaxtier",1},
					{"collectionMC", new List<Dictionary<string, object>>()
					               {
						new Dictionary<string, object>(){
							{"id","red_shovel"},
					 	},
					 	new Dictionary<string, object>(){
							{"id","red_shades"},
					 	},
						new Dictionary<string, object>(){
							{"id","red_umbrella"},
					 	},
					 	new Dictionary<string, object>(){
							{"id","red_sandals"},
					 	},
					 	new Dictionary<string, object>(){
							{"id","red_crab"},
					 	},
					 	new Dictionary<string, object>(){
							{"id","alligator"},
					 	},
					 	new Dictionary<string, object>(){
							{"id","manatee"},
					 	},
					 	new Dictionary<string, object>(){
							{"id","golf_green"},
					 	},
					new Dictionary<string, object>(){
							{"id","ocean_world"},
					 	}
						}
					},//collectioMC
			}},

			{"california",new Dictionary<string, object>(){
					//LocationConstructionData
					
					{"id","california"},
					{"level",2},
					{"cardcost",2},
					{"coinsquarelow",30},
					{"coinsquarehigh",40},
					{"creditchest",2},
					
					{"collectionitemprice",1000},
					{"collectionmaxtier",1},
					{"collection", new List<Dictionary<string, object>>()
					               {
						new Dictionary<string, object>(){
							{"id","orange_shovel"},
							{"price",200},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","orange_shades"},
							{"price",200},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","orange_umbrella"},
							{"price",400},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","orange_sandals"},
							{"price",400},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","bear"},
							{"price",400},
							{"won", false}
					 	},
 						new Dictionary<string, object>(){
							{"id","sea_lion"},
							{"price",600},
							{"won", false}
 					 	},
					 	new Dictionary<string, object>(){
							{"id","roller_skates"},
							{"price",600},
							{"won", false}
					 	},
 						new Dictionary<string, object>(){
							{"id","skateboard"},
							{"price",600},
							{"won", true}
 						},
					new Dictionary<string, object>(){
							{"id","theme_park"},
							{"price",800},
							{"won", true}
					 	}
						}
					},//collection
					{"mcmaxtier",1},
					{"collectionMC", new List<Dictionary<string, object>>()
					               {
						new Dictionary<string, object>(){
							{"id","orange_shovel"},
					 	},
					 	new Dictionary<string, object>(){
							{"id","orange_shades"},
					 	},
						new Dictionary<string, object>(){
							{"id","orange_umbrella"},
					 	},
					 	new Dictionary<string, object>(){
							{"id","orange_sandals"},
					 	},
					 	new Dictionary<string, object>(){
							{"id","bear"},
					 	},
 						new Dictionary<string, object>(){
							{"id","sea_lion"},
 					 	},
					 	new Dictionary<string, object>(){
							{"id","roller_skates"},
					 	},
 						new Dictionary<string, object>(){
							{"id","skateboard"},
 						},
					new Dictionary<string, object>(){
							{"id","theme_park"},
					 	}
						}
					},//collectioMC
			}},

			{"petsRock",new Dictionary<string, object>(){
					//LocationConstructionData
					
					{"id","petsRock"},
					{"level",1},
					{"cardcost",2},
					{"coinsquarelow",25},
					{"coinsquarehigh",35},
					{"creditchest",2},
					{"collectionmaxtier",1},
					{"collection", new List<Dictionary<string, object>>()}
			}},
			
			{"tournament",new Dictionary<string, object>(){
					//LocationConstructionData
					
					{"id","tournament"},
					{"level",1},
					{"cardcost",5},
					{"coinsquarelow",35},
					{"coinsquarehigh",45},
					{"creditchest",3},
					{"collection", new List<Dictionary<string, object>>()}
			}},
			
			{"loteria",new Dictionary<string, object>(){
					//LocationConstructionData
					
					{"id","loteria"},
					{"level",0},
					{"cardcost",5},
					{"coinsquarelow",25},
					{"coinsquarehigh",35},
					{"creditchest",3},
					{"collectionmaxtier",5},
					{"collection", new List<Dictionary<string, object>>()
					               {
						 new Dictionary<string, object>(){
							{"id","l_c1"},
							{"price",300},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","l_c2"},
							{"price",300},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","l_c3"},
							{"price",300},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","l_c4"},
							{"price",300},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","l_c5"},
							{"price",300},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","l_c6"},
							{"price",300},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","l_c7"},
							{"price",300},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","l_c8"},
							{"price",300},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","l_c9"},
							{"price",300},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","l_c10"},
							{"price",300},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","l_c11"},
							{"price",300},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","l_c12"},
							{"price",300},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","l_c13"},
							{"price",300},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","l_c14"},
							{"price",300},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","l_c15"},
							{"price",300},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","l_c16"},
							{"price",300},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","l_c17"},
							{"price",300},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","l_c18"},
							{"price",300},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","l_c19"},
							{"price",300},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","l_c20"},
							{"price",300},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","l_c21"},
							{"price",300},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","l_c22"},
							{"price",300},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","l_c23"},
							{"price",300},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","l_c24"},
							{"price",300},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","l_c25"},
							{"price",300},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","l_c26"},
							{"price",300},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","l_c27"},
							{"price",300},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","l_c28"},
							{"price",300},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","l_c29"},
							{"price",300},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","l_c30"},
							{"price",300},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","l_c31"},
							{"price",300},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","l_c32"},
							{"price",300},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","l_c33"},
							{"price",300},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","l_c34"},
							{"price",300},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","l_c35"},
							{"price",300},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","l_c36"},
							{"price",300},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","l_c37"},
							{"price",300},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","l_c38"},
							{"price",300},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","l_c39"},
							{"price",300},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","l_c40"},
							{"price",300},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","l_c41"},
							{"price",300},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","l_c42"},
							{"price",300},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","l_c43"},
							{"price",300},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","l_c44"},
							{"price",300},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","l_c45"},
							{"price",300},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","l_c46"},
							{"price",300},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","l_c47"},
							{"price",300},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","l_c48"},
							{"price",300},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","l_c49"},
							{"price",300},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","l_c50"},
							{"price",300},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","l_c51"},
							{"price",300},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","l_c52"},
							{"price",300},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","l_c53"},
							{"price",300},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","l_c54"},
							{"price",300},
							{"won", false}
					 	},
						}
					},//collection
			}},
			
			{"highStakes",new Dictionary<string, object>(){
					//LocationConstructionData
					
					{"id","highStakes"},
					{"level",3},
					{"cardcost",2},
					{"coinsquarelow",30},
					{"coinsquarehigh",40},
					{"creditchest",2},
					{"collection", new List<Dictionary<string, object>>()}
			}},
			
			{"multiBingoEvent",new Dictionary<string, object>(){
					//LocationConstructionData
					
					{"id","multiBingoEvent"},
					{"level",0},
					{"cardcost",2},
					{"coinsquarelow",30},
					{"coinsquarehigh",40},
					{"creditchest",2},
					{"gameEventType", (int)GameEvent.Type.MultiBingo},
					{"collection", new List<Dictionary<string, object>>()}
			}},
			
			{"blackoutEvent",new Dictionary<string, object>(){
					//LocationConstructionData
					
					{"id","blackoutEvent"},
					{"level",0},
					{"cardcost",2},
					{"coinsquarelow",30},
					{"coinsquarehigh",40},
					{"creditchest",2},
					{"gameEventType", (int)GameEvent.Type.Blackout},
					{"collection", new List<Dictionary<string, object>>()}
			}},
			
			{"turkeyEvent",new Dictionary<string, object>(){
					//LocationConstructionData
					
					{"id","turkeyEvent"},
					{"level",0},
					{"cardcost",2},
					{"coinsquarelow",30},
					{"coinsquarehigh",40},
					{"creditchest",2},
					{"gameEventType", (int)GameEvent.Type.Turkey},
					{"collection", new List<Dictionary<string, object>>()}
			}},
			
			{"towerFall",new Dictionary<string, object>(){
					//LocationConstructionData
					
					{"id","towerFall"},
					{"level",7},
					{"cardcost",10},
					{"coinsquarelow",35},
					{"coinsquarehigh",45},
					{"creditchest",3},
					
					{"collectionmaxtier",10},
					{"collection", new List<Dictionary<string, object>>()
 					               {
 						new Dictionary<string, object>(){
							{"id","towerFall_dragon1"},
							{"price",300},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","towerFall_dragon2"},
							{"price",300},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","towerFall_dragon3"},
							{"price",600},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","towerFall_dragon4"},
							{"price",600},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","towerFall_dragon5"},
							{"price",600},
							{"won", false}
					 	},
						}
					},//collection
			}},
			
			{"waterWell",new Dictionary<string, object>(){
					//LocationConstructionData
					
					{"id","waterWell"},
					{"level",11},
					{"cardcost",15},
					{"coinsquarelow",35},
					{"coinsquarehigh",45},
					{"creditchest",3},
					{"collectionmaxtier",5},
					{"collection", new List<Dictionary<string, object>>()
 					               {
 						new Dictionary<string, object>(){
							{"id","waterWell_tank"},
							{"price",300},
							{"won", false}
 					 	},
						}
					},//collection
			}},
			
			{"mexico",new Dictionary<string, object>(){
					//LocationConstructionData
					
					{"id","mexico"},
					{"level",4},
					{"cardcost",2},
					{"coinsquarelow",30},
					{"coinsquarehigh",40},
					{"creditchest",2},
					
					{"collectionitemprice",1000},
					{"collectionmaxtier",1},
					{"collection", new List<Dictionary<string, object>>()
					               {
						new Dictionary<string, object>(){
							{"id","yellow_shovel"},
							{"price",300},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","yellow_shades"},
							{"price",300},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","yellow_umbrella"},
							{"price",600},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","yellow_sandals"},
							{"price",600},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","green_parrot"},
							{"price",600},
							{"won", false}
					 	},
 						new Dictionary<string, object>(){
							{"id","dolphin"},
							{"price",900},
							{"won", false}
 					 	},
					 	new Dictionary<string, object>(){
							{"id","lime_drink"},
							{"price",900},
							{"won", false}
					 	},
 						new Dictionary<string, object>(){
							{"id","private_cove"},
							{"price",900},
							{"won", true}
 						},
					new Dictionary<string, object>(){
							{"id","aztec_ruins"},
							{"price",1200},
							{"won", true}
					 	}
						}
					},//collection
					{"mcmaxtier",1},
					{"collectionMC", new List<Dictionary<string, object>>()
					               {
						new Dictionary<string, object>(){
							{"id","yellow_shovel"},
					 	},
					 	new Dictionary<string, object>(){
							{"id","yellow_shades"},
					 	},
						new Dictionary<string, object>(){
							{"id","yellow_umbrella"},
					 	},
					 	new Dictionary<string, object>(){
							{"id","yellow_sandals"},
					 	},
					 	new Dictionary<string, object>(){
							{"id","green_parrot"},
					 	},
 						new Dictionary<string, object>(){
							{"id","dolphin"},
 					 	},
					 	new Dictionary<string, object>(){
							{"id","lime_drink"},
					 	},
 						new Dictionary<string, object>(){
							{"id","private_cove"},
 						},
					new Dictionary<string, object>(){
							{"id","aztec_ruins"},
					 	}
						}
					},//collectioMC
			}},
			
			{"hawaii",new Dictionary<string, object>(){
					
					{"id","hawaii"},
					{"level",10},
					{"cardcost",3},
					{"coinsquarelow",30},
					{"coinsquarehigh",40},
					{"creditchest",3},
					
					{"collectionitemprice",1500},
					{"collectionmaxtier",2},
					{"collection", new List<Dictionary<string, object>>(){
						new Dictionary<string, object>(){
							{"id","green_shovel"},
							{"price",400},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","green_shades"},
							{"price",400},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","green_umbrella"},
							{"price",800},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","green_sandals"},
							{"price",800},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","puffer_fish"},
							{"price",800},
							{"won", false}
					 	},
 						new Dictionary<string, object>(){
							{"id","rainforest_frog"},
							{"price",1200},
							{"won", false}
 					 	},
					 	new Dictionary<string, object>(){
							{"id","horseback"},
							{"price",1200},
							{"won", false}
					 	},
 						new Dictionary<string, object>(){
							{"id","pineapple"},
							{"price",1200},
							{"won", true}
 						},
						new Dictionary<string, object>(){
							{"id","volcano"},
							{"price",1600},
							{"won", true}
					 	}}},//collection
					{"mcmaxtier",1},
					{"collectionMC", new List<Dictionary<string, object>>()
					               {
						new Dictionary<string, object>(){
							{"id","green_shovel"},
					 	},
					 	new Dictionary<string, object>(){
							{"id","green_shades"},
					 	},
						new Dictionary<string, object>(){
							{"id","green_umbrella"},
					 	},
					 	new Dictionary<string, object>(){
							{"id","green_sandals"},
					 	},
					 	new Dictionary<string, object>(){
							{"id","puffer_fish"},
					 	},
 						new Dictionary<string, object>(){
							{"id","rainforest_frog"},
 					 	},
					 	new Dictionary<string, object>(){
							{"id","horseback"},
					 	},
 						new Dictionary<string, object>(){
							{"id","pineapple"},
 						},
					new Dictionary<string, object>(){
							{"id","volcano"},
					 	}
						}
					},//collectioMC
			}},
			
			{"nyNight",new Dictionary<string, object>(){
					//LocationConstructionData
					
					{"id","nyNight"},
					{"level",12},
					{"cardcost",5},
					{"coinsquarelow",15},
					{"coinsquarehigh",20},
					{"creditchest",3},
					
					{"collectionitemprice",1500},
					{"collectionmaxtier",2},
					{"collection", new List<Dictionary<string, object>>()
					               {
						new Dictionary<string, object>(){
							{"id","nyNight_shirt"},
							{"price",400},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","nyNight_subwaySign"},
							{"price",400},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","nyNight_taxi"},
							{"price",800},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","nyNight_broadway"},
							{"price",800},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","nyNight_rockefeller"},
							{"price",800},
							{"won", false}
					 	},
 						new Dictionary<string, object>(){
							{"id","nyNight_manhattanCocktail"},
							{"price",1200},
							{"won", false}
 					 	},
					 	new Dictionary<string, object>(){
							{"id","nyNight_manhattanBridge"},
							{"price",1200},
							{"won", false}
					 	},
 						new Dictionary<string, object>(){
							{"id","nyNight_empireState"},
							{"price",1200},
							{"won", true}
 						},
					new Dictionary<string, object>(){
							{"id","nyNight_statueOfLiberty"},
							{"price",1600},
							{"won", true}
					 	}
						}
					},//collection
					{"mcmaxtier",1},
					{"collectionMC", new List<Dictionary<string, object>>()
					               {
						new Dictionary<string, object>(){
							{"id","nyNight_shirt"},
					 	},
					 	new Dictionary<string, object>(){
							{"id","nyNight_subwaySign"},
					 	},
						new Dictionary<string, object>(){
							{"id","nyNight_taxi"},
					 	},
					 	new Dictionary<string, object>(){
							{"id","nyNight_broadway"},
					 	},
					 	new Dictionary<string, object>(){
							{"id","nyNight_rockefeller"},
					 	},
 						new Dictionary<string, object>(){
							{"id","nyNight_manhattanCocktail"},
 					 	},
					 	new Dictionary<string, object>(){
							{"id","nyNight_manhattanBridge"},
					 	},
 						new Dictionary<string, object>(){
							{"id","nyNight_empireState"},
 						},
					new Dictionary<string, object>(){
							{"id","nyNight_statueOfLiberty"},
					 	}
						}
					},//collectioMC
			}},
			
			{"costa_rica",new Dictionary<string, object>(){
				//LocationConstructionData
				
				{"id","costa_rica"},
				{"level",13},
				{"cardcost",3},
				{"coinsquarelow",30},
				{"coinsquarehigh",40},
				{"creditchest",3},
				
				{"collectionitemprice",1500},
				{"collectionmaxtier",2},
				{"collection", new List<Dictionary<string, object>>()
					{
						new Dictionary<string, object>(){
							{"id","blue_shovel"},
							{"price",500},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","blue_shades"},
							{"price",500},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","blue_umbrella"},
							{"price",1000},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","blue_sandals"},
							{"price",1000},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","coral_snake"},
							{"price",1000},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","sea_turtle"},
							{"price",1500},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","squirrel_monkey"},
							{"price",1500},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","mango"},
							{"price",1500},
							{"won", true}
						},
						new Dictionary<string, object>(){
							{"id","lonely_palm"},
							{"price",2000},
							{"won", true}
						}
					}
				},//collection
				{"mcmaxtier",1},
				{"collectionMC", new List<Dictionary<string, object>>()
					{
						new Dictionary<string, object>(){
							{"id","blue_shovel"},
						},
						new Dictionary<string, object>(){
							{"id","blue_shades"},
						},
						new Dictionary<string, object>(){
							{"id","blue_umbrella"},
						},
						new Dictionary<string, object>(){
							{"id","blue_sandals"},
						},
						new Dictionary<string, object>(){
							{"id","coral_snake"},
						},
						new Dictionary<string, object>(){
							{"id","sea_turtle"},
						},
						new Dictionary<string, object>(){
							{"id","squirrel_monkey"},
						},
						new Dictionary<string, object>(){
							{"id","mango"},
						},
						new Dictionary<string, object>(){
							{"id","lonely_palm"},
						}
					}
				},//collectioMC
				}},
			
			{"greece",new Dictionary<string, object>(){
				//LocationConstructionData
				
				{"id","greece"},
				{"level",16},
				{"cardcost",4},
				{"coinsquarelow",35},
				{"coinsquarehigh",45},
				{"creditchest",3},
				
				{"collectionitemprice",2000},
				{"collectionmaxtier",3},
				{"collection", new List<Dictionary<string, object>>()
					{
						new Dictionary<string, object>(){
							{"id","purple_shovel"},
							{"price",600},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","purple_shades"},
							{"price",600},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","purple_umbrella"},
							{"price",1200},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","purple_sandals"},
							{"price",1200},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","loggerhead"},
							{"price",1200},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","monk_seal"},
							{"price",1800},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","sand_castle"},
							{"price",1800},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","yacht"},
							{"price",1800},
							{"won", true}
						},
						new Dictionary<string, object>(){
							{"id","santorini"},
							{"price",2400},
							{"won", true}
						}
					}
				},//collection
				{"mcmaxtier",1},
				{"collectionMC", new List<Dictionary<string, object>>()
					{
						new Dictionary<string, object>(){
							{"id","purple_shovel"},
						},
						new Dictionary<string, object>(){
							{"id","purple_shades"},
						},
						new Dictionary<string, object>(){
							{"id","purple_umbrella"},
						},
						new Dictionary<string, object>(){
							{"id","purple_sandals"},
						},
						new Dictionary<string, object>(){
							{"id","loggerhead"},
						},
						new Dictionary<string, object>(){
							{"id","monk_seal"},
						},
						new Dictionary<string, object>(){
							{"id","sand_castle"},
						},
						new Dictionary<string, object>(){
							{"id","yacht"},
						},
						new Dictionary<string, object>(){
							{"id","santorini"},
						}
					}
				},//collectioMC
				}},
			
			{"brazil",new Dictionary<string, object>(){
					//LocationConstructionData
					
					{"id","brazil"},
					{"level",20},
					{"cardcost",5},
					{"coinsquarelow",35},
					{"coinsquarehigh",45},
					{"creditchest",3},
					
					{"collectionitemprice",2500},
					{"collectionmaxtier",3},
					{"collection", new List<Dictionary<string, object>>()
					               {
						new Dictionary<string, object>(){
							{"id","pink_shovel"},
							{"price",700},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","pink_shades"},
							{"price",700},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","pink_umbrella"},
							{"price",1400},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","pink_sandals"},
							{"price",1400},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","manta_ray"},
							{"price",1400},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","jaguar"},
							{"price",2100},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","sunscreen"},
							{"price",2100},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","sailboat"},
							{"price",2100},
							{"won", true}
						},
						new Dictionary<string, object>(){
							{"id","ipanema"},
							{"price",2800},
							{"won", true}
						}
					}
				},//collection
				{"mcmaxtier",2},
				{"collectionMC", new List<Dictionary<string, object>>()
					{
						new Dictionary<string, object>(){
							{"id","pink_shovel"},
						},
						new Dictionary<string, object>(){
							{"id","pink_shades"},
						},
						new Dictionary<string, object>(){
							{"id","pink_umbrella"},
						},
						new Dictionary<string, object>(){
							{"id","pink_sandals"},
						},
						new Dictionary<string, object>(){
							{"id","manta_ray"},
						},
						new Dictionary<string, object>(){
							{"id","jaguar"},
						},
						new Dictionary<string, object>(){
							{"id","sunscreen"},
						},
						new Dictionary<string, object>(){
							{"id","sailboat"},
						},
						new Dictionary<string, object>(){
							{"id","ipanema"},
						}
					}
				},//collectioMC
				}},
			
			{"australia",new Dictionary<string, object>(){
				//LocationConstructionData
				
				{"id","australia"},
				{"level",24},
				{"cardcost",6},
				{"coinsquarelow",35},
				{"coinsquarehigh",45},
				{"creditchest",3},
				
				{"collectionitemprice",3000},
				{"collectionmaxtier",3},
				{"collection", new List<Dictionary<string, object>>()
					{
						new Dictionary<string, object>(){
							{"id","black_shovel"},
							{"price",800},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","black_shades"},
							{"price",800},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","black_umbrella"},
							{"price",1600},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","black_sandals"},
							{"price",1600},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","great_white"},
							{"price",1600},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","koala"},
							{"price",2400},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","kangaroo"},
							{"price",2400},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","surf_board"},
							{"price",2400},
							{"won", true}
						},
						new Dictionary<string, object>(){
							{"id","sydney_opera"},
							{"price",3200},
							{"won", true}
						}
					}
				},//collection
				{"mcmaxtier",2},
				{"collectionMC", new List<Dictionary<string, object>>()
					{
						new Dictionary<string, object>(){
							{"id","black_shovel"},
						},
						new Dictionary<string, object>(){
							{"id","black_shades"},
						},
						new Dictionary<string, object>(){
							{"id","black_umbrella"},
						},
						new Dictionary<string, object>(){
							{"id","black_sandals"},
						},
						new Dictionary<string, object>(){
							{"id","great_white"},
						},
						new Dictionary<string, object>(){
							{"id","koala"},
						},
						new Dictionary<string, object>(){
							{"id","kangaroo"},
						},
						new Dictionary<string, object>(){
							{"id","surf_board"},
						},
						new Dictionary<string, object>(){
							{"id","sydney_opera"},
						}
					}
				},//collectioMC
				}},
			
			{"jamaica",new Dictionary<string, object>(){
				//LocationConstructionData
				
				{"id","jamaica"},
				{"level",28},
				{"cardcost",7},
				{"coinsquarelow",35},
				{"coinsquarehigh",45},
				{"creditchest",3},
				
				{"collectionitemprice",3500},
				{"collectionmaxtier",5},
				{"collection", new List<Dictionary<string, object>>()
					{
						new Dictionary<string, object>(){
							{"id","gold_shovel"},
							{"price",900},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","gold_shades"},
							{"price",900},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","gold_umbrella"},
							{"price",1800},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","gold_sandals"},
							{"price",1800},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","angel_fish"},
							{"price",1800},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","flamingo"},
							{"price",2700},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","pina_drink"},
							{"price",2700},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","reggae_music"},
							{"price",2700},
							{"won", true}
						},
						new Dictionary<string, object>(){
							{"id","hammock"},
							{"price",3600},
							{"won", true}
						}
					}
				},//collection
				{"mcmaxtier",2},
				{"collectionMC", new List<Dictionary<string, object>>()
					{
						new Dictionary<string, object>(){
							{"id","gold_shovel"},
						},
						new Dictionary<string, object>(){
							{"id","gold_shades"},
						},
						new Dictionary<string, object>(){
							{"id","gold_umbrella"},
						},
						new Dictionary<string, object>(){
							{"id","gold_sandals"},
						},
						new Dictionary<string, object>(){
							{"id","angel_fish"},
						},
						new Dictionary<string, object>(){
							{"id","flamingo"},
						},
						new Dictionary<string, object>(){
							{"id","pina_drink"},
						},
						new Dictionary<string, object>(){
							{"id","reggae_music"},
						},
						new Dictionary<string, object>(){
							{"id","hammock"},
						}
					}
				},//collectioMC
				}},
			
			{"indonesia",new Dictionary<string, object>(){
					//LocationConstructionData
					
					{"id","indonesia"},
					{"level",32},
					{"cardcost",8},
					{"coinsquarelow",40},
					{"coinsquarehigh",50},
					{"creditchest",4},
					
					{"collectionitemprice",4000},
					{"collectionmaxtier",5},
					{"collection", new List<Dictionary<string, object>>()
					               {
						new Dictionary<string, object>(){
							{"id","platinum_shovel"},
							{"price",1000},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","platinum_shades"},
							{"price",1000},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","platinum_umbrella"},
							{"price",2000},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","platinum_sandals"},
							{"price",2000},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","blue_parrot"},
							{"price",2000},
							{"won", false}
					 	},
 						new Dictionary<string, object>(){
							{"id","clown_fish"},
							{"price",3000},
							{"won", false}
 					 	},
					 	new Dictionary<string, object>(){
							{"id","coconut"},
							{"price",3000},
							{"won", false}
					 	},
 						new Dictionary<string, object>(){
							{"id","palm_tree"},
							{"price",3000},
							{"won", true}
 						},
						new Dictionary<string, object>(){
							{"id","sunset"},
							{"price",4000},
							{"won", true}
					 	}
						}
					},//collection
					{"mcmaxtier",2},
					{"collectionMC", new List<Dictionary<string, object>>()
					               {
						new Dictionary<string, object>(){
							{"id","platinum_shovel"},
					 	},
					 	new Dictionary<string, object>(){
							{"id","platinum_shades"},
					 	},
						new Dictionary<string, object>(){
							{"id","platinum_umbrella"},
					 	},
					 	new Dictionary<string, object>(){
							{"id","platinum_sandals"},
					 	},
					 	new Dictionary<string, object>(){
							{"id","blue_parrot"},
					 	},
 						new Dictionary<string, object>(){
							{"id","clown_fish"},
 					 	},
					 	new Dictionary<string, object>(){
							{"id","coconut"},
					 	},
 						new Dictionary<string, object>(){
							{"id","palm_tree"},
 						},
					new Dictionary<string, object>(){
							{"id","sunset"},
					 	}
						}
					},//collectioMC
			}},
			
			{"france",new Dictionary<string, object>(){
				//LocationConstructionData
				
				{"id","france"},
				{"level",36},
				{"cardcost",9},
				{"coinsquarelow",40},
				{"coinsquarehigh",50},
				{"creditchest",4},
				
				{"collectionitemprice",4500},
				{"collectionmaxtier",5},
				{"collection", new List<Dictionary<string, object>>()
					{
						new Dictionary<string, object>(){
							{"id","croissant"},
							{"price",1100},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","chef_hat"},
							{"price",1100},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","perfume"},
							{"price",2200},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","notre_dame"},
							{"price",2200},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","eiffel_tower"},
							{"price",2200},
							{"won", false}
					 	},
 						new Dictionary<string, object>(){
							{"id","the_louvre"},
							{"price",3300},
							{"won", false}
 					 	},
					 	new Dictionary<string, object>(){
							{"id","arc_de_triomphe"},
							{"price",3300},
							{"won", false}
					 	},
 						new Dictionary<string, object>(){
							{"id","mont_blanc"},
							{"price",3300},
							{"won", true}
 						}
					}
				},//collection
				{"mcmaxtier",2},
				{"collectionMC", new List<Dictionary<string, object>>()
					{
						new Dictionary<string, object>(){
							{"id","croissant"},
						},
						new Dictionary<string, object>(){
							{"id","chef_hat"},
						},
						new Dictionary<string, object>(){
							{"id","perfume"},
						},
						new Dictionary<string, object>(){
							{"id","notre_dame"},
						},
						new Dictionary<string, object>(){
							{"id","eiffel_tower"},
						},
						new Dictionary<string, object>(){
							{"id","the_louvre"},
						},
						new Dictionary<string, object>(){
							{"id","arc_de_triomphe"},
						},
						new Dictionary<string, object>(){
							{"id","mont_blanc"},
						},
				}
				},//collectioMC
			}},
			
			{"london",new Dictionary<string, object>(){
				//LocationConstructionData
				
				{"id","london"},
				{"level",40},
				{"cardcost",10},
				{"coinsquarelow",40},
				{"coinsquarehigh",50},
				{"creditchest",5},
				
				{"collectionitemprice",5000},
				{"collectionmaxtier",10},
				{"collection", new List<Dictionary<string, object>>()
					{
						new Dictionary<string, object>(){
							{"id","grail"},
							{"price",1200},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","crown"},
							{"price",1200},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","castle"},
							{"price",2400},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","sword"},
							{"price",2400},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","shield"},
							{"price",2400},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","princess_hat"},
							{"price",3600},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","knight_helmet"},
							{"price",3600},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","dragon"},
							{"price",3600},
							{"won", true}
						}
					}
				},//collection
				{"mcmaxtier",2},
				{"collectionMC", new List<Dictionary<string, object>>()
					{
						new Dictionary<string, object>(){
							{"id","grail"},
						},
						new Dictionary<string, object>(){
							{"id","crown"},
						},
						new Dictionary<string, object>(){
							{"id","castle"},
						},
						new Dictionary<string, object>(){
							{"id","sword"},
						},
						new Dictionary<string, object>(){
							{"id","shield"},
						},
						new Dictionary<string, object>(){
							{"id","princess_hat"},
						},
						new Dictionary<string, object>(){
							{"id","knight_helmet"},
						},
						new Dictionary<string, object>(){
							{"id","dragon"},
						}
					}
				},//collectioMC
			}},
			
			{"egypt",new Dictionary<string, object>(){
				//LocationConstructionData
				
				{"id","egypt"},
				{"level",44},
				{"cardcost",11},
				{"coinsquarelow",40},
				{"coinsquarehigh",50},
				{"creditchest",5},
				
				{"collectionitemprice",5500},
				{"collectionmaxtier",10},
				{"collection", new List<Dictionary<string, object>>()
					{
						new Dictionary<string, object>(){
							{"id","camel"},
							{"price",1300},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","obelisk"},
							{"price",1300},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","sphinx"},
							{"price",2600},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","pyramid"},
							{"price",2600},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","boulder"},
							{"price",2600},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","scimitar"},
							{"price",3900},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","scarab"},
							{"price",3900},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","idol"},
							{"price",3900},
							{"won", true}
						}
					}
				},//collection
				{"mcmaxtier",2},
				{"collectionMC", new List<Dictionary<string, object>>()
					{
						new Dictionary<string, object>(){
							{"id","camel"},
						},
						new Dictionary<string, object>(){
							{"id","obelisk"},
						},
						new Dictionary<string, object>(){
							{"id","sphinx"},
						},
						new Dictionary<string, object>(){
							{"id","pyramid"},
						},
						new Dictionary<string, object>(){
							{"id","boulder"},
						},
						new Dictionary<string, object>(){
							{"id","scimitar"},
						},
						new Dictionary<string, object>(){
							{"id","scarab"},
						},
						new Dictionary<string, object>(){
							{"id","idol"},
						}
					}
				},//collectioMC
			}},
			
			{"acNight",new Dictionary<string, object>(){
				//LocationConstructionData
				
				{"id","acNight"},
				{"level",46},
				{"cardcost",12},
				{"coinsquarelow",20},
				{"coinsquarehigh",25},
				{"creditchest",5},
				
				{"collectionitemprice",5500},
				{"collectionmaxtier",5},
				{"collection", new List<Dictionary<string, object>>()
					{
						new Dictionary<string, object>(){
							{"id","acNight_chip"},
							{"price",400},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","acNight_royalflush"},
							{"price",400},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","acNight_slotmachine"},
							{"price",800},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","acNight_dice"},
							{"price",800},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","acNight_sailboat"},
							{"price",800},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","acNight_cocktail"},
							{"price",1200},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","acNight_discoball"},
							{"price",1200},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","acNight_casino"},
							{"price",1200},
							{"won", true}
						},
						new Dictionary<string, object>(){
							{"id","acNight_boardwalk"},
							{"price",1600},
							{"won", true}
						}
					}
				},//collection
				{"mcmaxtier",3},
				{"collectionMC", new List<Dictionary<string, object>>()
					{
						new Dictionary<string, object>(){
							{"id","acNight_chip"},
						},
						new Dictionary<string, object>(){
							{"id","acNight_royalflush"},
						},
						new Dictionary<string, object>(){
							{"id","acNight_slotmachine"},
						},
						new Dictionary<string, object>(){
							{"id","acNight_dice"},
						},
						new Dictionary<string, object>(){
							{"id","acNight_sailboat"},
						},
						new Dictionary<string, object>(){
							{"id","acNight_cocktail"},
						},
						new Dictionary<string, object>(){
							{"id","acNight_discoball"},
						},
						new Dictionary<string, object>(){
							{"id","acNight_casino"},
						},
						new Dictionary<string, object>(){
							{"id","acNight_boardwalk"},
						}
					}
				},//collectioMC
			}},
			
			{"rome",new Dictionary<string, object>(){
				//LocationConstructionData
				
				{"id","rome"},
				{"level",48},
				{"cardcost",15},
				{"coinsquarelow",40},
				{"coinsquarehigh",50},
				{"creditchest",5},
				
				{"collectionitemprice",6000},
				{"collectionmaxtier",10},
				{"collection", new List<Dictionary<string, object>>()
					{
						new Dictionary<string, object>(){
							{"id","rome_bridge"},
							{"price",1950},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","rome_coin"},
							{"price",1950},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","rome_colosseum"},
							{"price",3900},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","rome_fountain"},
							{"price",3900},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","rome_helmet"},
							{"price",3900},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","rome_patheon"},
							{"price",5850},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","rome_statue"},
							{"price",5850},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","rome_sword"},
							{"price",5850},
							{"won", true}
						}
					}
				},//collection
				{"mcmaxtier",3},
				{"collectionMC", new List<Dictionary<string, object>>()
					{
						new Dictionary<string, object>(){
							{"id","rome_bridge"},
						},
						new Dictionary<string, object>(){
							{"id","rome_coin"},
						},
						new Dictionary<string, object>(){
							{"id","rome_colosseum"},
						},
						new Dictionary<string, object>(){
							{"id","rome_fountain"},
						},
						new Dictionary<string, object>(){
							{"id","rome_helmet"},
						},
						new Dictionary<string, object>(){
							{"id","rome_patheon"},
						},
						new Dictionary<string, object>(){
							{"id","rome_statue"},
						},
						new Dictionary<string, object>(){
							{"id","rome_sword"},
						}
					}
				},//collectioMC
			}},
			
			{"colorado",new Dictionary<string, object>(){
				//LocationConstructionData
				
				{"id","colorado"},
				{"level",52},
				{"cardcost",18},
				{"coinsquarelow",40},
				{"coinsquarehigh",50},
				{"creditchest",5},
				
				{"collectionitemprice",6500},
				{"collectionmaxtier",10},
				{"collection", new List<Dictionary<string, object>>()
					{
						new Dictionary<string, object>(){
							{"id","colorado_boots"},
							{"price",2050},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","colorado_boat"},
							{"price",2050},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","colorado_fish"},
							{"price",4100},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","colorado_deer"},
							{"price",4100},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","colorado_sheep"},
							{"price",4100},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","colorado_tree"},
							{"price",6150},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","colorado_hotspring"},
							{"price",6150},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","colorado_ski_set"},
							{"price",6150},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","colorado_mountain"},
							{"price",6550},
							{"won", true}
						}
					}
				},//collection
				{"mcmaxtier",3},
				{"collectionMC", new List<Dictionary<string, object>>()
					{
						new Dictionary<string, object>(){
							{"id","colorado_boots"},
						},
						new Dictionary<string, object>(){
							{"id","colorado_boat"},
						},
						new Dictionary<string, object>(){
							{"id","colorado_fish"},
						},
						new Dictionary<string, object>(){
							{"id","colorado_deer"},
						},
						new Dictionary<string, object>(){
							{"id","colorado_sheep"},
						},
						new Dictionary<string, object>(){
							{"id","colorado_tree"},
						},
						new Dictionary<string, object>(){
							{"id","colorado_hotspring"},
						},
						new Dictionary<string, object>(){
							{"id","colorado_ski_set"},
						},
						new Dictionary<string, object>(){
							{"id","colorado_mountain"},
						}
					}
				},//collectioMC
			}},
			
			{"tokyo",new Dictionary<string, object>(){
				//LocationConstructionData
				
				{"id","tokyo"},
				{"level",56},
				{"cardcost",20},
				{"coinsquarelow",40},
				{"coinsquarehigh",50},
				{"creditchest",5},
				
				{"collectionitemprice",7000},
				{"collectionmaxtier",10},
				{"collection", new List<Dictionary<string, object>>()
					{
						new Dictionary<string, object>(){
							{"id","tokyo_clogs"},
							{"price",2050},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","tokyo_pocky"},
							{"price",2050},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","tokyo_luckycat"},
							{"price",4100},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","tokyo_sushi"},
							{"price",4100},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","tokyo_animetoy"},
							{"price",4100},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","tokyo_kimono"},
							{"price",6150},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","tokyo_maple"},
							{"price",6150},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","tokyo_sakura"},
							{"price",6150},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","tokyo_tower"},
							{"price",6550},
							{"won", true}
						}
					}
				},//collection
				{"mcmaxtier",3},
				{"collectionMC", new List<Dictionary<string, object>>()
					{
						new Dictionary<string, object>(){
							{"id","tokyo_clogs"},
						},
						new Dictionary<string, object>(){
							{"id","tokyo_pocky"},
						},
						new Dictionary<string, object>(){
							{"id","tokyo_luckycat"},
						},
						new Dictionary<string, object>(){
							{"id","tokyo_sushi"},
						},
						new Dictionary<string, object>(){
							{"id","tokyo_animetoy"},
						},
						new Dictionary<string, object>(){
							{"id","tokyo_kimono"},
						},
						new Dictionary<string, object>(){
							{"id","tokyo_maple"},
						},
						new Dictionary<string, object>(){
							{"id","tokyo_sakura"},
						},
						new Dictionary<string, object>(){
							{"id","tokyo_tower"},
						}
					}
				},//collectioMC
				{"unlock_date","07/24/2015"}
			}},
			
			{"shanghai",new Dictionary<string, object>(){
				//LocationConstructionData
				
				{"id","shanghai"},
				{"level",60},
				{"cardcost",22},
				{"coinsquarelow",45},
				{"coinsquarehigh",55},
				{"creditchest",5},
				
				{"collectionitemprice",7500},
				{"collectionmaxtier",10},
				{"collection", new List<Dictionary<string, object>>()
					{
						new Dictionary<string, object>(){
							{"id","shanghai_coin"},
							{"price",2050},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","shanghai_mask"},
							{"price",2050},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","shanghai_dumpling"},
							{"price",4100},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","shanghai_fan"},
							{"price",4100},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","shanghai_hat"},
							{"price",4100},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","shanghai_amulet"},
							{"price",6150},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","shanghai_buddha-statue"},
							{"price",6150},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","shanghai_temple"},
							{"price",6150},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","shanghai_building"},
							{"price",6550},
							{"won", true}
						}
					}
				},//collection
				{"mcmaxtier",3},
				{"collectionMC", new List<Dictionary<string, object>>()
					{
						new Dictionary<string, object>(){
							{"id","shanghai_coin"},
						},
						new Dictionary<string, object>(){
							{"id","shanghai_mask"},
						},
						new Dictionary<string, object>(){
							{"id","shanghai_dumpling"},
						},
						new Dictionary<string, object>(){
							{"id","shanghai_fan"},
						},
						new Dictionary<string, object>(){
							{"id","shanghai_hat"},
						},
						new Dictionary<string, object>(){
							{"id","shanghai_amulet"},
						},
						new Dictionary<string, object>(){
							{"id","shanghai_buddha-statue"},
						},
						new Dictionary<string, object>(){
							{"id","shanghai_temple"},
						},
						new Dictionary<string, object>(){
							{"id","shanghai_building"},
						}
					}
				},//collectioMC
				{"unlock_date","08/14/2015"}
			}},
			
			{"germany",new Dictionary<string, object>(){
				//LocationConstructionData
				
				{"id","germany"},
				{"level",64},
				{"cardcost",24},
				{"coinsquarelow",45},
				{"coinsquarehigh",55},
				{"creditchest",5},
				
				{"collectionitemprice",8000},
				{"collectionmaxtier",10},
				{"collection", new List<Dictionary<string, object>>()
					{
						new Dictionary<string, object>(){
							{"id","germany_clogs"},
							{"price",2050},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","germany_sausage"},
							{"price",2050},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","germany_leiderhosen"},
							{"price",4100},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","germany_dirndl"},
							{"price",4100},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","germany_beerstein"},
							{"price",4100},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","germany_berlinwall"},
							{"price",6150},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","germany_brandenburg-gate"},
							{"price",6150},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","germany_cathedral"},
							{"price",6150},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","germany_castle"},
							{"price",6550},
							{"won", true}
						}
					}
				},//collection
				{"mcmaxtier",3},
				{"collectionMC", new List<Dictionary<string, object>>()
					{
						new Dictionary<string, object>(){
							{"id","germany_clogs"},
						},
						new Dictionary<string, object>(){
							{"id","germany_sausage"},
						},
						new Dictionary<string, object>(){
							{"id","germany_leiderhosen"},
						},
						new Dictionary<string, object>(){
							{"id","germany_dirndl"},
						},
						new Dictionary<string, object>(){
							{"id","germany_beerstein"},
						},
						new Dictionary<string, object>(){
							{"id","germany_berlinwall"},
						},
						new Dictionary<string, object>(){
							{"id","germany_brandenburg-gate"},
						},
						new Dictionary<string, object>(){
							{"id","germany_cathedral"},
						},
						new Dictionary<string, object>(){
							{"id","germany_castle"},
						}
					}
				},//collectioMC
				{"unlock_date","09/04/2015"}
			}},
			
			{"canada",new Dictionary<string, object>(){
				//LocationConstructionData
				
				{"id","canada"},
				{"level",68},
				{"cardcost",25},
				{"coinsquarelow",45},
				{"coinsquarehigh",55},
				{"creditchest",5},
				
				{"collectionitemprice",8500},
				{"collectionmaxtier",10},
				{"collection", new List<Dictionary<string, object>>()
					{
						new Dictionary<string, object>(){
							{"id","canada_leaf"},
							{"price",2050},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","canada_syrup"},
							{"price",2050},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","canada_canoe"},
							{"price",4100},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","canada_moose"},
							{"price",4100},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","canada_bear"},
							{"price",4100},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","canada_mountie"},
							{"price",6150},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","canada_hockey"},
							{"price",6150},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","canada_parliament"},
							{"price",6150},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","canada_tower"},
							{"price",6550},
							{"won", true}
						}
					}
				},//collection
				{"mcmaxtier",3},
				{"collectionMC", new List<Dictionary<string, object>>()
					{
						new Dictionary<string, object>(){
							{"id","canada_leaf"},
						},
						new Dictionary<string, object>(){
							{"id","canada_syrup"},
						},
						new Dictionary<string, object>(){
							{"id","canada_canoe"},
						},
						new Dictionary<string, object>(){
							{"id","canada_moose"},
						},
						new Dictionary<string, object>(){
							{"id","canada_bear"},
						},
						new Dictionary<string, object>(){
							{"id","canada_mountie"},
						},
						new Dictionary<string, object>(){
							{"id","canada_hockey"},
						},
						new Dictionary<string, object>(){
							{"id","canada_parliament"},
						},
						new Dictionary<string, object>(){
							{"id","canada_tower"},
						}
					}
				},//collectioMC
				{"unlock_date","09/25/2015"}
			}},
			
			{"india",new Dictionary<string, object>(){
				//LocationConstructionData
				
				{"id","india"},
				{"level",72},
				{"cardcost",26},
				{"coinsquarelow",45},
				{"coinsquarehigh",55},
				{"creditchest",5},
				
				{"collectionitemprice",9000},
				{"collectionmaxtier",10},
				{"collection", new List<Dictionary<string, object>>()
					{
						new Dictionary<string, object>(){
							{"id","india_elephantstatue"},
							{"price",2050},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","india_buddha"},
							{"price",2050},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","india_shoe"},
							{"price",4100},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","india_ceremonialknife"},
							{"price",4100},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","india_fabric"},
							{"price",4100},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","india_palanquin"},
							{"price",6150},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","india_qutbminar"},
							{"price",6150},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","india_temple"},
							{"price",6150},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","india_tajmahal"},
							{"price",6550},
							{"won", true}
						}
					}
				},//collection
				{"mcmaxtier",5},
				{"collectionMC", new List<Dictionary<string, object>>()
					{
						new Dictionary<string, object>(){
							{"id","india_elephantstatue"},
						},
						new Dictionary<string, object>(){
							{"id","india_buddha"},
						},
						new Dictionary<string, object>(){
							{"id","india_shoe"},
						},
						new Dictionary<string, object>(){
							{"id","india_ceremonialknife"},
						},
						new Dictionary<string, object>(){
							{"id","india_fabric"},
						},
						new Dictionary<string, object>(){
							{"id","india_palanquin"},
						},
						new Dictionary<string, object>(){
							{"id","india_qutbminar"},
						},
						new Dictionary<string, object>(){
							{"id","india_temple"},
						},
						new Dictionary<string, object>(){
							{"id","india_tajmahal"},
						}
					}
				},//collectioMC
			}},
			
			{"venice",new Dictionary<string, object>(){
				//LocationConstructionData
				
				{"id","venice"},
				{"level",76},
				{"cardcost",28},
				{"coinsquarelow",45},
				{"coinsquarehigh",55},
				{"creditchest",5},
				
				{"collectionitemprice",9500},
				{"collectionmaxtier",10},
				{"collection", new List<Dictionary<string, object>>()
					{
						new Dictionary<string, object>(){
							{"id","venice_hat"},
							{"price",2050},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","venice_glassball"},
							{"price",2050},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","venice_mask"},
							{"price",4100},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","venice_pole"},
							{"price",4100},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","venice_gondola"},
							{"price",4100},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","venice_largeboat"},
							{"price",6150},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","venice_rialtobridge"},
							{"price",6150},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","venice_dogepalace"},
							{"price",6150},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","venice_church"},
							{"price",6550},
							{"won", true}
						}
					}
				},//collection
				{"mcmaxtier",5},
				{"collectionMC", new List<Dictionary<string, object>>()
					{
						new Dictionary<string, object>(){
							{"id","venice_hat"},
						},
						new Dictionary<string, object>(){
							{"id","venice_glassball"},
						},
						new Dictionary<string, object>(){
							{"id","venice_mask"},
						},
						new Dictionary<string, object>(){
							{"id","venice_pole"},
						},
						new Dictionary<string, object>(){
							{"id","venice_gondola"},
						},
						new Dictionary<string, object>(){
							{"id","venice_largeboat"},
						},
						new Dictionary<string, object>(){
							{"id","venice_rialtobridge"},
						},
						new Dictionary<string, object>(){
							{"id","venice_dogepalace"},
						},
						new Dictionary<string, object>(){
							{"id","venice_church"},
						}
					}
				},//collectioMC
			}},
			
			{"newO",new Dictionary<string, object>(){
				//LocationConstructionData
				
				{"id","newO"},
				{"level",78},
				{"cardcost",30},
				{"coinsquarelow",45},
				{"coinsquarehigh",55},
				{"creditchest",5},
				
				{"collectionitemprice",9750},
				{"collectionmaxtier",10},
				{"collection", new List<Dictionary<string, object>>()
					{
						new Dictionary<string, object>(){
							{"id","newO_beignet"},
							{"price",400},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","newO_carriage"},
							{"price",400},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","newO_mansion"},
							{"price",800},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","newO_beads"},
							{"price",800},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","newO_saxophone"},
							{"price",800},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","newO_shrimp"},
							{"price",1200},
							{"won", false}
					 	},
					 	new Dictionary<string, object>(){
							{"id","newO_steamboat"},
							{"price",1200},
							{"won", false}
					 	},
						new Dictionary<string, object>(){
							{"id","newO_streetcar"},
							{"price",1200},
							{"won", true}
					 	},
						new Dictionary<string, object>(){
							{"id","newO_trumpet"},
							{"price",1600},
							{"won", true}
						}
					}
				},//collection
				{"mcmaxtier",5},
				{"collectionMC", new List<Dictionary<string, object>>()
					{
						new Dictionary<string, object>(){
							{"id","newO_beignet"},
						},
						new Dictionary<string, object>(){
							{"id","newO_carriage"},
						},
						new Dictionary<string, object>(){
							{"id","newO_mansion"},
						},
						new Dictionary<string, object>(){
							{"id","newO_beads"},
						},
						new Dictionary<string, object>(){
							{"id","newO_saxophone"},
						},
						new Dictionary<string, object>(){
							{"id","newO_shrimp"},
						},
						new Dictionary<string, object>(){
							{"id","newO_steamboat"},
						},
						new Dictionary<string, object>(){
							{"id","newO_streetcar"},
						},
						new Dictionary<string, object>(){
							{"id","newO_trumpet"},
						}
					}
				},//collectioMC
			}},
		
		};
	}
	
	/// <summary>
	/// Filled only by the static constructor above. This declaration has no initialiser, and its
	/// place in the file does not matter because the constructor body runs after all field
	/// initialisers. Optional keys differ by entry: "collectionitemprice", "collectionmaxtier",
	/// "mcmaxtier" together with "collectionMC", and "unlock_date" on four entries. Readers should
	/// test with ContainsKey or TryGetValue, because the indexer throws KeyNotFoundException on a
	/// missing key. Collection rows hold "id", "price" and a bool "won". collectionMC rows hold
	/// only "id" and list the same ids, in the same order, as that entry's collection.
	/// </summary>
	public static Dictionary<string, Dictionary<string, object>> LocationData;

	/// <summary>
	/// The collection items of a location, empty for an unknown location.
	/// </summary>
	public static List<JsonDictionary> GetItemsByLocation(string locationId)
	{
		// A new list on every call, so the caller owns it: adding or removing entries affects
		// neither LocationData nor another caller's result. This same list comes back, still
		// empty, when the condition below fails.
		List<JsonDictionary> items = new List<JsonDictionary>();
		// TryGetValue sets this to null when the id is absent, but the && chain stops before that
		// null is read.
		Dictionary<string, object> location;
		// Three checks, in an order each one needs. The null test comes first because TryGetValue
		// throws ArgumentNullException on a null key. The lookup uses the default string comparer,
		// which is ordinal and case-sensitive, so "florida" matches but "Florida" does not. The
		// ContainsKey guard keeps the indexer below from throwing on an entry without a
		// collection. Entries such as "tournament" pass all three checks but add nothing, because
		// their list is empty.
		if (locationId != null && LocationData.TryGetValue(locationId, out location) && location.ContainsKey("collection"))
		{
			// The explicit cast requires the stored value to be a List<Dictionary<string,
			// object>>; any other type there throws InvalidCastException rather than giving an
			// empty result. Rows are wrapped in table order. For example, "florida" yields nine
			// items from red_shovel to ocean_world, and "loteria" yields 54 from l_c1 to l_c54.
			foreach (Dictionary<string, object> item in (List<Dictionary<string, object>>)location["collection"])
				items.Add(new JsonDictionary(item));
		}
		// Never null. A null id, an unknown id, a missing collection and an empty collection all
		// give an empty list, so callers can iterate without checking. They also cannot tell those
		// cases apart from the result alone.
		return items;
	}


	/// <summary>
	/// Assembles the whole store catalogue as a fresh map from category name to a list of
	/// JsonDictionary rows, rebuilt from the static tables on each call. Pack categories keep their
	/// table rows with "count" and "price", while daubers are converted to rows with "id" and
	/// "price". Code reading a category must therefore know which shape it holds. For example,
	/// "coins" maps to three rows, the first with count 10 and price 1, and "daubers" maps to
	/// sixteen rows, one per entry in Daubers.
	/// </summary>
	public static Dictionary<string, object> GetStoreItems()
	{
		// The top-level result. Its values are typed object, so a caller must cast each one back
		// to List<JsonDictionary> before reading the rows.
		Dictionary<string, object> masterData = new Dictionary<string, object>();
		// One list per category, each filled by its own loop below. The order of the four loops
		// does not change the result, because each loop writes only to its own list.
		List<JsonDictionary> keys = new List<JsonDictionary>();
		// The dauber list is the only one whose rows are built in this method rather than taken
		// from a pack table.
		List<JsonDictionary> daubers = new List<JsonDictionary>();
		List<JsonDictionary> coins = new List<JsonDictionary>();
		List<JsonDictionary> powerups = new List<JsonDictionary>();
		//populate for all items
		
		foreach (Dictionary<string,object> pack in KeyPacks)
		{	
			// The KeyPacks row is passed as it is, with no id key added, so key rows are told
			// apart only by position and count. The first row has count 1 and price 100.
			keys.Add(new JsonDictionary(pack));
		}

		// Daubers is a Dictionary, and that type does not define its enumeration order, so the
		// order of dauber rows should not be relied on. Consumers that need a stable order can
		// sort by price or id.
		foreach (KeyValuePair<string, int> item in Daubers)
		{
			// A new row per dauber, because each source entry is a key/value pair rather than a
			// row dictionary. For "apple" the row becomes {"id": "apple", "price": 500}.
			var itemDict = new Dictionary<string, object>();
			// The id is the dauber name itself. GetImageforItem also returns that name as the
			// image name for the daubers category.
			itemDict.Add("id", (object)item.Key);
			// The object casts only make the boxing visible: the price is stored as a boxed int,
			// so a reader must unbox it as int. Unboxing it straight to long would throw
			// InvalidCastException.
			itemDict.Add("price", (object)item.Value);
			// Each row is added in the same iteration that built it, so the list length equals
			// Daubers.Count, which is 16 for the table above.
			daubers.Add(new JsonDictionary(itemDict));
		}

		// Coin packs are copied row for row, like the key packs, giving three rows with counts 10,
		// 100 and 1000.
		foreach (Dictionary<string, object> pack in CoinPacks)
		{	
			coins.Add(new JsonDictionary(pack));
		}

		// Powerup rows come out with counts 3, 6 and 9 and prices 500, 900 and 1200, in list
		// order.
		foreach (Dictionary<string, object> pack in PowerupPacks)
		{	
			powerups.Add(new JsonDictionary(pack));
		}

		// The four category keys are fixed strings. GetImageforItem switches on the same names
		// "coins", "keys" and "powerups", so renaming a key here means renaming the matching case
		// there too. Add cannot hit a duplicate key, because each key is added once to a
		// dictionary created on this call.
		masterData.Add("daubers", (object)daubers);
		// Callers should look categories up by key rather than by enumeration position, because
		// Dictionary does not define the order in which these four come back.
		masterData.Add("coins", (object)coins);
		masterData.Add("keys", (object)keys);
		masterData.Add("powerups", (object)powerups);

		// Each call returns a new top-level dictionary and new lists, so changing them leaves
		// later calls unaffected.
		return masterData;
	}

	/// <summary>
	/// Maps a store category and an item id to a sprite name. The pack categories ignore itemName
	/// and return one fixed sprite per category. Any other itemType, including "daubers", returns
	/// itemName unchanged, so a dauber's image name is its id. For example, ("keys", "x") gives
	/// "sprite_store_keys_1" and ("daubers", "skull") gives "skull".
	/// </summary>
	public static string GetImageforItem(string itemType, string itemName)
	{
		// Every switch branch, including default, assigns this, which satisfies C#'s
		// definite-assignment check for the return below.
		string itemImage;

		// A string switch compares ordinally and case-sensitively, so "Coins" falls through to
		// default. A null itemType matches no case and also reaches default, which returns
		// itemName, itself possibly null.
		switch (itemType)
		{
			// All coin packs share the single "coin" sprite, whatever their count.
			case "coins":
				itemImage = "coin";
				break;
			// One sprite for every key pack, so the 1, 25 and 100 packs get the same image name.
			case "keys":
				itemImage = "sprite_store_keys_1";
				break;
			// Likewise one sprite for all three powerup packs.
			case "powerups":
				itemImage= "sprite_store_powerups_1";
				break;
			// Fallback for daubers and for any unrecognised category: the item name becomes the
			// image name as it is.
			default:
				itemImage = itemName;
				break;
		}

		// Returns the chosen name. Nothing in this method checks that a sprite with that name
		// exists.
		return itemImage;
	}
}
