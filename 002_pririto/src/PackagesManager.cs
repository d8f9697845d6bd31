#define IS_BINGO
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using pririto.storage;
using System.Globalization;




/*****     HELP FOR ADDING NEW PACKAGES    *****

* 1. ensure that package id.lastIndexOf(/package type name/) is ok,  i.e. if it contains credits in the id
*     then make sure id is: bingo_credits1 etc.
* 2. make sure static function InferPackageKind works


*****     INFO      *****
* A package is just a key/val for all of these.
* 
* As for how the multiplier for credits works:
* (credits that you will signal user will get) / (Actual credits given IAs / unit of credit bought) = AmountPerUnitOfCreditsSpent
* Check out GetAmountPerUnitSpent()
*/
public class PackagesManager : object
{
    public const string CREDITS = "credits";
    public const string KEYS = "keys";
    public const string POWERUPS = "powerups";
    public const string EGGS = "eggs";
    public const string BUNDLES = "bundles";
    public const string COINS = "coins";
    public const string ALTERNATE_CREDITS = "alternate_credits";
    public const string SPECIAL = "special";
    public const string PRICE = "sale_price";

    public const int CP1 = 25;
    public const int CP2 = 52;
    public const int CP3 = 108;
    public const int CP4 = 224;
    public const int CP5 = 580;
    public const int CP6 = 1200;
    public const int CP7 = 2480;

    private static Dictionary<string, object> dynamicModifier = new Dictionary<string, object>{
        { "1.99",2},
        { "4.99",5.2},
        { "9.99",10.8},
        { "19.99",22.4},
        { "49.99",58},
        { "99.99",120},
        { "199.99",248}
    };

    static List<Dictionary<string, object>> SpecialPackages = new List<Dictionary<string, object>>{
        //this package should exist, but shouldn't show in regular order
        new Dictionary<string, object> { 
			{ "id", "removeads" },
            { "credits",0 }, 
            { "regular_price", "2.99" },
            { "on_sale", false },           
            { "sale_price", "2.99" },
		},
        //moreBalls
        new Dictionary<string, object> { 
            { "id", "bingo_moreballs1" }, 
            { "balls", 5 }, 
            { "regular_price", "0.99" },
            { "on_sale", false },           
            { "sale_price", "0.99" }
        },
        new Dictionary<string, object> { 
            { "id", "bingo_moreballs3" }, 
            { "balls", 3 }, 
            { "regular_price", "4.99" },
            { "on_sale", false },           
            { "sale_price", "4.99" }
        },        
        //jackpotBalls
        new Dictionary<string, object> { 
            { "id", "bingo_jackpot_ball1" }, 
            { "jackpotBall", 1 }, 
            { "regular_price", "1.99" },
            { "on_sale", false },           
            { "sale_price", 1.99f }
        },
        new Dictionary<string, object> { 
			{ "id", "bingo_jackpot_ball2" }, 
			{ "jackpotBall", 1 }, 
            { "regular_price", "2.99" },
            { "on_sale", false },           
            { "sale_price", 2.99f }
			},
        new Dictionary<string, object> { 
			{ "id", "bingo_jackpot_ball3" }, 
			{ "jackpotBall", 1 }, 
            { "regular_price", "3.99" },
            { "on_sale", false },           
            { "sale_price", 3.99f }
			},
        new Dictionary<string, object> { 
			{ "id", "bingo_jackpot_ball4" }, 
			{ "jackpotBall", 1 }, 
            { "regular_price", "4.99" },
            { "on_sale", false },           
            { "sale_price", 4.99f }
			},
        new Dictionary<string, object> { 
			{ "id", "bingo_jackpot_ball5" }, 
			{ "jackpotBall", 1 }, 
            { "regular_price", "5.99" },
            { "on_sale", false },           
            { "sale_price", 5.99f }
			},
        new Dictionary<string, object> { 
			{ "id", "bingo_jackpot_ball6" }, 
			{ "jackpotBall", 1 }, 
            { "regular_price", "6.99" },
            { "on_sale", false },           
            { "sale_price", 6.99f }
			},
        new Dictionary<string, object> { 
			{ "id", "bingo_jackpot_ball7" }, 
			{ "jackpotBall", 1 }, 
            { "regular_price", "7.99" },
            { "on_sale", false },           
            { "sale_price", 7.99f }
			},
        new Dictionary<string, object> { 
			{ "id", "bingo_jackpot_ball8" }, 
			{ "jackpotBall", 1 }, 
            { "regular_price", "8.99" },
            { "on_sale", false },           
            { "sale_price", 8.99f }
			},
        new Dictionary<string, object> { 
			{ "id", "bingo_jackpot_ball9" }, 
			{ "jackpotBall", 1 }, 
            { "regular_price", "9.99" },
            { "on_sale", false },           
            { "sale_price", 9.99f }
			},
        //multiBingo Tix
        new Dictionary<string, object> { 
			{ "id", "bingo_multibingo_ticket1" }, 
			{ "tickets", 10 },
			{ "regular_price", "2.99" },
            { "on_sale", false },           
            { "sale_price", 2.99f }
        },
        new Dictionary<string, object> { 
			{ "id", "bingo_multibingo_ticket2" }, 
			{ "tickets", CP1 }, 
			{ "regular_price", "5.99" },
            { "on_sale", false },           
            { "sale_price", 5.99f }
			},
        new Dictionary<string, object> { 
			{ "id", "bingo_multibingo_ticket3" }, 
			{ "tickets", 60 }, 
			{ "regular_price", "11.99" },
            { "on_sale", false },           
            { "sale_price", 11.99f }
			},
        new Dictionary<string, object> { 
			{ "id", "bingo_multibingo_ticket4" }, 
			{ "tickets", 175 }, 
			{ "regular_price", "29.99" },
            { "on_sale", false },           
            { "sale_price", 29.99f }
			},
        new Dictionary<string, object> { 
			{ "id", "bingo_multibingo_ticket5" }, 
			{ "tickets", 300 }, 
			{ "regular_price", "49.99" },
            { "on_sale", false },           
            { "sale_price", 49.99f }
			},        
        //blackout Tix
        new Dictionary<string, object> { 
			{ "id", "bingo_blackout_ticket1" }, 
			{ "tickets", 10 },
			{ "regular_price", "2.99" },
            { "on_sale", false },           
            { "sale_price", 2.99f }
        },
        new Dictionary<string, object> { 
			{ "id", "bingo_blackout_ticket2" }, 
			{ "tickets", CP1 }, 
			{ "regular_price", "5.99" },
            { "on_sale", false },           
            { "sale_price", 5.99f }
			},
        new Dictionary<string, object> { 
			{ "id", "bingo_blackout_ticket3" }, 
			{ "tickets", 60 }, 
			{ "regular_price", "11.99" },
            { "on_sale", false },           
            { "sale_price", 11.99f }
			},
        new Dictionary<string, object> { 
			{ "id", "bingo_blackout_ticket4" }, 
			{ "tickets", 175 }, 
			{ "regular_price", "29.99" },
            { "on_sale", false },           
            { "sale_price", 29.99f }
			},
        new Dictionary<string, object> { 
			{ "id", "bingo_blackout_ticket5" }, 
			{ "tickets", 300 }, 
			{ "regular_price", "49.99" },
            { "on_sale", false },           
            { "sale_price", 49.99f }
			},
        //turkeyTix
        new Dictionary<string, object> { 
			{ "id", "bingo_turkey_ticket1" }, 
			{ "tickets", 25 },
			{ "regular_price", "2.99" },
            { "on_sale", false },           
            { "sale_price", 2.99f }
        },
        new Dictionary<string, object> { 
			{ "id", "bingo_turkey_ticket2" }, 
			{ "tickets", 55 }, 
			{ "regular_price", "5.99" },
            { "on_sale", false },           
            { "sale_price", 5.99f }
			},
        new Dictionary<string, object> { 
			{ "id", "bingo_turkey_ticket3" }, 
			{ "tickets", 115 }, 
			{ "regular_price", "11.99" },
            { "on_sale", false },           
            { "sale_price", 11.99f }
			},
        new Dictionary<string, object> { 
			{ "id", "bingo_turkey_ticket4" }, 
			{ "tickets", 300 }, 
			{ "regular_price", "29.99" },
            { "on_sale", false },           
            { "sale_price", 29.99f }
			},
        new Dictionary<string, object> { 
			{ "id", "bingo_turkey_ticket5" }, 
			{ "tickets", 620 }, 
			{ "regular_price", "49.99" },
            { "on_sale", false },           
            { "sale_price", 49.99f }
			},
        //birthdayTix
        new Dictionary<string, object> { 
			{ "id", "bingo_birthday_ticket1" }, 
			{ "tickets", 25 },
			{ "regular_price", "2.99" },
            { "on_sale", false },           
            { "sale_price", 2.99f }
        },
        new Dictionary<string, object> { 
			{ "id", "bingo_birthday_ticket2" }, 
			{ "tickets", 55 }, 
			{ "regular_price", "5.99" },
            { "on_sale", false },           
            { "sale_price", 5.99f }
			},
        new Dictionary<string, object> { 
			{ "id", "bingo_birthday_ticket3" }, 
			{ "tickets", 115 }, 
			{ "regular_price", "11.99" },
            { "on_sale", false },           
            { "sale_price", 11.99f }
			},
        new Dictionary<string, object> { 
			{ "id", "bingo_birthday_ticket4" }, 
			{ "tickets", 300 }, 
			{ "regular_price", "29.99" },
            { "on_sale", false },           
            { "sale_price", 29.99f }
			},
        new Dictionary<string, object> { 
			{ "id", "bingo_birthday_ticket5" }, 
			{ "tickets", 620 }, 
			{ "regular_price", "49.99" },
            { "on_sale", false },           
            { "sale_price", 49.99f }
			},		
		
        //Spins
        new Dictionary<string, object> { 
			{ "id", "bingo_megacards_spin1" }, 
			{ "mcSpin", 1 }, 
			{ "regular_price", "2.99" },
            { "on_sale", false },           
            { "sale_price", 2.99f }
			},
        new Dictionary<string, object> { 
			{ "id", "bingo_megacards_spin2" }, 
			{ "mcSpin", 1 }, 
			{ "regular_price", "4.99" },
            { "on_sale", false },           
            { "sale_price", 4.99f }
			},
        new Dictionary<string, object> { 
			{ "id", "bingo_megacards_spin3" }, 
			{ "mcSpin", 1 }, 
			{ "regular_price", "9.99" },
            { "on_sale", false },           
            { "sale_price", 9.99f }
			},
        new Dictionary<string, object> { 
			{ "id", "bingo_megacards_spin4" }, 
			{ "mcSpin", 1 }, 
			{ "regular_price", "14.99" },
            { "on_sale", false },           
            { "sale_price", 14.99f }
			}
    };
    static List<Dictionary<string, object>> CreditPackages = new List<Dictionary<string, object>>{ 
        new Dictionary<string, object> { 
			{ "id", "bingo_credits1" }, 
			{ CREDITS, CP1 }, 
			{ "regular_price", "1.99" },
			{ "on_sale", false },			
			{ PRICE, "1.99" }
			},
        new Dictionary<string, object> { 
            { "id", "bingo_credits2" }, 
            { CREDITS, CP2 }, 
            { "regular_price", "4.99" },
            { "on_sale", true },            
            { PRICE, "4.99" }
            },
        new Dictionary<string, object> { 
            { "id", "bingo_credits3" }, 
            { CREDITS, CP3 }, 
            { "regular_price", "9.99" },
            { "on_sale", true },            
            { PRICE, "9.99" }
            },
        new Dictionary<string, object> { 
            { "id", "bingo_credits4" }, 
            { CREDITS, CP4 }, 
            { "regular_price", "19.99" },
            { "on_sale", true },            
            { PRICE, "19.99" }
            },
        new Dictionary<string, object> { 
            { "id", "bingo_credits5" }, 
            { CREDITS, CP5 }, 
            { "regular_price", "49.99" },
            { "on_sale", true },            
            { PRICE, "49.99" }
            },
        new Dictionary<string, object> { 
            { "id", "bingo_credits6" }, 
            { CREDITS, CP6 }, 
            { "regular_price", "99.99" },
            { "on_sale", true },            
            { PRICE, "99.99" }
            },
        new Dictionary<string, object> { 
            { "id", "bingo_credits7" }, 
            { CREDITS, CP7 }, 
            { "regular_price", "199.99" },
            { "on_sale", true },            
            { PRICE, 199.99 }
            }
    };
    static List<Dictionary<string, object>> Bundles = new List<Dictionary<string, object>>{
        //bundles included alternate credits
#if IS_BINGO
        new Dictionary<string, object> { 
			{ "id", "bingo_sales_bundle1" }, 
			{ CREDITS, 150 }, 
			{ KEYS, 50 },
			{ POWERUPS, 30 },
			{ ALTERNATE_CREDITS, 5500},
			{ "regular_price", 24f },
            { "on_sale", false },           
            { PRICE, 6.99f },
			{ "discount", 70 }
			},
        new Dictionary<string, object> { 
			{ "id", "bingo_sales_bundle2" }, 
			{ CREDITS, 325 }, 
			{ KEYS, 100 },
			{ POWERUPS, 50 },
			{ ALTERNATE_CREDITS, 14000},
			{ "regular_price", 50f },
            { "on_sale", true },           
            { PRICE, 14.99f },
			{ "discount", 70 }
			},
        new Dictionary<string, object> { 
			{ "id", "bingo_sales_bundle3" }, 
			{ CREDITS, 875 }, 
			{ KEYS, 350 },
			{ POWERUPS, 135 },
			{ ALTERNATE_CREDITS, 30000},
			{ "regular_price", 135f },
            { "on_sale", true },           
            { PRICE, 39.99f },
			{ "discount", 70 }
			},
		
        new Dictionary<string, object> { 
			{ "id", "bingo_sales_bundle4" }, 
			{ CREDITS, 1900 }, 
			{ KEYS, 900 },
			{ POWERUPS, 210 },
			{ ALTERNATE_CREDITS, 80000},
			{ "regular_price", 300f },
            { "on_sale", true },           
            { PRICE, 89.99f },
			{ "discount", 70 }
			},  
        new Dictionary<string, object> { 
			{ "id", "bingo_sales_bundle5" }, 
			{ CREDITS, 2350 }, 
			{ KEYS, 1000 },
			{ POWERUPS, 225 },
			{ ALTERNATE_CREDITS, 90000},
			{ "regular_price", 350f },
            { "on_sale", true },           
            { PRICE, 99.99f },
			{ "discount", 70 }
			},
        new Dictionary<string, object> { 
			{ "id", "bingo_sales_bundle6" }, 
			{ CREDITS, 4350 }, 
			{ KEYS, 1500 },
			{ POWERUPS, 250 },
			{ ALTERNATE_CREDITS, 250000},
			{ "regular_price", 650f },
            { "on_sale", true },           
            { PRICE, 199.99f },
			{ "discount", 70 }
			}
#endif
    };
    static List<Dictionary<string, object>> KeyPackages = new List<Dictionary<string, object>>{
#if IS_BINGO
        new Dictionary<string, object> { 
			{ "id", "bingo_keys1" }, 
			{ KEYS, 170 },
            { "regular_price", "9.99" },
            { "on_sale", false },         
            { PRICE, 9.99 }
			},
        new Dictionary<string, object> { 
			{ "id", "bingo_keys2" }, 
			{ KEYS, 350 },
            { "regular_price", "19.99" },
            { "on_sale", false },         
            { PRICE, 19.99 }
			},
        new Dictionary<string, object> { 
			{ "id", "bingo_keys3" }, 
			{ KEYS, 900 },
            { "regular_price", "49.99" },
            { "on_sale", false },         
            { PRICE, 49.99 }
			},
        new Dictionary<string, object> { 
			{ "id", "bingo_keys4" }, 
			{ KEYS, 1900 },
            { "regular_price", "99.99" },
            { "on_sale", false },         
            { PRICE, 99.99 }
			}
#endif
    };
    static List<Dictionary<string, object>> CoinsPackages = new List<Dictionary<string, object>>{
#if IS_BINGO
        new Dictionary<string, object> { 
			{ "id", "bingo_coins2" }, 
			{ COINS, 6500 },
			{ "regular_price", "4.99" },
			{ "on_sale", false },			
			{ PRICE, "4.99" }
			},
        new Dictionary<string, object> { 
			{ "id", "bingo_coins3" }, 
			{ COINS, 14000 },
			{ "regular_price", "9.99" },
			{ "on_sale", false },			
			{ PRICE, "9.99" }
			},
        new Dictionary<string, object> { 
			{ "id", "bingo_coins4" }, 
			{ COINS, 30000 },
			{ "regular_price", "19.99" },
			{ "on_sale", false },			
			{ PRICE, "19.99" }
			},
        new Dictionary<string, object> { 
			{ "id", "bingo_coins5" }, 
			{ COINS, 80000 },
			{ "regular_price", "49.99" },
			{ "on_sale", false },			
			{ PRICE, "49.99" }
			},
        new Dictionary<string, object> { 
			{ "id", "bingo_coins6" }, 
			{ COINS, 170000 },
			{ "regular_price", "99.99" },
			{ "on_sale", false },			
			{ PRICE, "99.99" }
			}
#endif
    };
    static List<Dictionary<string, object>> EggPackages = new List<Dictionary<string, object>>{
#if IS_BINGO
        new Dictionary<string, object> { 
			{ "id", "bingo_eggs2" }, 
			{ EGGS, 3 },
			{ "regular_price", "4.99" },
            { "on_sale", false },          
            { PRICE, 4.99 }
			},
        new Dictionary<string, object> { 
			{ "id", "bingo_eggs3" }, 
			{ EGGS, 6 },
			{ "regular_price", "9.99" },
            { "on_sale", false },          
            { PRICE, 9.99 }
			},
        new Dictionary<string, object> { 
			{ "id", "bingo_eggs4" }, 
			{ EGGS, 15 },
			{ "regular_price", "19.99" },
            { "on_sale", false },          
            { PRICE, 19.99 }
			},
        new Dictionary<string, object> { 
			{ "id", "bingo_eggs5" }, 
			{ EGGS, 50 },
			{ "regular_price", "49.99" },
            { "on_sale", false },          
            { PRICE, 49.99 }
			}
#endif
    };
    static List<Dictionary<string, object>> PowerupPackages = new List<Dictionary<string, object>>{
#if IS_BINGO
        new Dictionary<string, object> { 
			{ "id", "bingo_powerups5" }, 
			{ POWERUPS, 95 },
			{ "regular_price", "12.99" },
            { "on_sale", false },          
            { PRICE, 12.99 }
			},
        new Dictionary<string, object> { 
			{ "id", "bingo_powerups6" }, 
			{ POWERUPS, 190 },
			{ "regular_price", "24.99" },
            { "on_sale", false },          
            { PRICE, 24.99 }
			},
        new Dictionary<string, object> { 
			{ "id", "bingo_powerups7" }, 
			{ POWERUPS, 280 },
			{ "regular_price", "34.99" },
            { "on_sale", false },          
            { PRICE, 34.99 }
			}
#endif
    };

    public PackagesManager()
        : base()
    {
    }
	
	/*
	 * Get the amount of credits the user will receive per each unit they pay, e.g. if it's 3 then users is spending 3 credits for 1 actual cent / credit / dollar
	 * based on the first credit package
	 */    
    public static float GetAmountPerUnitSpent()
    {		
        List<Dictionary<string, object>> creditPacks = GetListToUseForGame(CREDITS);
		JsonDictionary theJD = new JsonDictionary(creditPacks[0]);
		
		float price = theJD.getFloat(PackagesManager.PRICE,0);
		int ia = theJD.getInt(PackagesManager.CREDITS,0);
		return ia/price;
    }

    public static JsonDictionary GetBundleByIndex(int index)
    {
        var listPackages = GetListToUseForGame(BUNDLES);
        return new JsonDictionary(listPackages[index]);
    }

    public static JsonDictionary GetBundleById(string bundleId)
    {
        var listPackages = GetListToUseForGame(BUNDLES);
        foreach (Dictionary<string, object> thePack in listPackages)
		{
			if (thePack["id"].ToString() == bundleId){
                return new JsonDictionary(thePack);
			}
		}
		return null;
    }

    public static int GetBundlesCount()
    {
        List<Dictionary<string, object>> listPackages = GetListToUseForGame(BUNDLES);
		if (listPackages != null){
			return (listPackages.Count);
		}
		return 0;
    }

    static List<Dictionary<string, object>> GetListToUseForGame(string packageType) {
        switch (packageType)
        {
            case KEYS:
                return KeyPackages;
            case POWERUPS:
                return PowerupPackages;
            case EGGS:
                return EggPackages;
            case BUNDLES:
                return Bundles;
            case ALTERNATE_CREDITS:
            case COINS:
                return CoinsPackages;
            default:
                return AddDynamiCreditModifier(CreditPackages);
        }
    }

    public static int GetCreditsAmountByIndex(string packageType, int packageIndex)
    {
        List<Dictionary<string, object>> listPackages = GetListToUseForGame(packageType);
        return GetTotalAmountByPackage(listPackages[packageIndex], packageType);
    }

    public static float GetSalePriceByIndex(string packageType, int index)
    {
        List<Dictionary<string, object>> listPackages = GetListToUseForGame(packageType);
        JsonDictionary thePackage = new JsonDictionary(listPackages[index]);
        return thePackage.getFloat(PRICE, 1f);
    }

    public static float GetPriceByIndex(string packageType, int index)
    {
        List<Dictionary<string, object>> listPackages = GetListToUseForGame(packageType);
        JsonDictionary thePackage = new JsonDictionary(listPackages[index]);
        return thePackage.getFloat("price", 1f);
    }

    public static JsonDictionary GetPackageByIndex(string packageType, int index)
    {
        List<Dictionary<string, object>> listPackages = GetListToUseForGame(packageType);
        return new JsonDictionary(listPackages[index]);
    }

	public static int GetTotalAmountByPackage(System.Collections.IDictionary thePack, string currencyType)
	{
		JsonDictionary thePackage = new JsonDictionary(thePack);
		return thePackage.getInt(currencyType, 0);
	}

    public static int GetTotalAmountByPackage(JsonDictionary thePack)
    {
        string strBonus = (thePack.getString("bonus", "0"));
        if (strBonus.Length == 1)
            strBonus = "0" + strBonus;
        float multiplier = float.Parse("1." + strBonus);
		return (int)Mathf.Round(thePack.getInt("amount", 100) * multiplier);
    }

	public static int GetTotalAmountByPackage(JsonDictionary thePack, string currencyType)
    {
        string strBonus = (thePack.getString("bonus", "0"));
        if (strBonus.Length == 1)
            strBonus = "0" + strBonus;
        float multiplier = float.Parse("1." + strBonus);
        return (int)Mathf.Round(thePack.getInt(currencyType, 100) * multiplier);
    }

    public static string GetIdByIndex(string packageType, int packageIndex)
    {
        List<Dictionary<string, object>> listPackages = GetListToUseForGame(packageType);
        return listPackages[packageIndex]["id"].ToString();
    }

    public static System.Collections.IList GetPackages(string packageType)
    {
        return GetPackagesByType(packageType);
    }

    public static List<JsonDictionary> GetPackagesByType(string packageType)
	{
		List<Dictionary<string, object>> listPackages = GetListToUseForGame(packageType);
		List<JsonDictionary> listReturn = new List<JsonDictionary>();
		if(listPackages !=null){
			for (int i =0; i<listPackages.Count; i++)
			{
				listReturn.Add(new JsonDictionary(listPackages[i]));
			}
			return listReturn;
		}
		return null;
	}

    public static float GetPriceForSpecialPurchase(string packageId)
    {
        foreach (Dictionary<string, object> thePack in SpecialPackages)
		{
            if (packageId.Contains(thePack["id"].ToString())){
                return float.Parse(thePack[PRICE].ToString(), NumberStyles.Any);
			}
		}
		return 0.99f;
    }

    public static List<Dictionary<string, object>> GetJackpotBallPackages()
    {
        List<Dictionary<string, object>> listShown = new List<Dictionary<string, object>>();
        foreach (Dictionary<string, object> thePack in SpecialPackages)
        {
            if (thePack.ContainsKey("jackpotBall"))
            {
                listShown.Add(thePack);
            }
        }

        return listShown;
    }

    public static List<Dictionary<string, object>> GetSpecificPackages(string packageId)
    {
        List<Dictionary<string, object>> listShown = new List<Dictionary<string, object>>();
        foreach (Dictionary<string, object> thePack in SpecialPackages)
        {
            if (thePack.ContainsKey(packageId))
            {
                listShown.Add(thePack);
            }
        }
        
        return listShown;
    }

    public static List<Dictionary<string, object>> GetSpecialPackages()
    {
        return SpecialPackages;
    }

    public static Dictionary<string, object> GetASpecialPackage(string keyID)
    {
        foreach (Dictionary<string, object> oneSpecial in SpecialPackages)
        {
            if (oneSpecial["id"].ToString() == keyID) {
                return oneSpecial;
            }
        }
        return null;
    }

    public static float getHighestPurchasePrice()
    {
		float highestPrice = 0f;
		foreach (Dictionary <string, object> thePack in SpecialPackages )
		{
			if (float.Parse(thePack[PRICE].ToString(), NumberStyles.Any) > highestPrice){
				highestPrice = float.Parse(thePack[PRICE].ToString(), NumberStyles.Any);
			}
		}
		foreach (Dictionary <string, object> thePack in CreditPackages )
		{
			if (float.Parse(thePack[PRICE].ToString(), NumberStyles.Any) > highestPrice){
                highestPrice = float.Parse(thePack[PRICE].ToString(), NumberStyles.Any);
			}
		}
		foreach (Dictionary <string, object> thePack in Bundles )
		{
			if (float.Parse(thePack[PRICE].ToString(), NumberStyles.Any) > highestPrice){
                highestPrice = float.Parse(thePack[PRICE].ToString(), NumberStyles.Any);
			}
		}
		
		foreach (Dictionary <string, object> thePack in KeyPackages )
		{
			if (float.Parse(thePack[PRICE].ToString(), NumberStyles.Any) > highestPrice){
                highestPrice = float.Parse(thePack[PRICE].ToString(), NumberStyles.Any);
			}
		}
		foreach (Dictionary <string, object> thePack in CoinsPackages )
        {
			if (float.Parse(thePack[PRICE].ToString(), NumberStyles.Any) > highestPrice){
                highestPrice = float.Parse(thePack[PRICE].ToString(), NumberStyles.Any);
			}
		}
		foreach (Dictionary <string, object> thePack in PowerupPackages )
		{
			if (float.Parse(thePack[PRICE].ToString(), NumberStyles.Any) > highestPrice){
                highestPrice = float.Parse(thePack[PRICE].ToString(), NumberStyles.Any);
			}
		}
		
        return highestPrice;
    }

    public static List<Dictionary<string, object>> AddDynamiCreditModifier(List<Dictionary<string, object>> creditPackages)
    {
        int ti = BingoApp.Data.getTotalCollectAmount(false);
        if (ti > 0) {
            foreach (Dictionary<string, object> creditPackage in creditPackages)
            {
                float price = Convert.ToSingle(creditPackage[PRICE]);
                float multiplier = 1;
                if (dynamicModifier.ContainsKey(price.ToString())){
                    multiplier = Convert.ToSingle(dynamicModifier[price.ToString()]);
                    float totalGet = 10 * multiplier + (ti - 10) * multiplier / 5;
                    creditPackage[CREDITS] = Convert.ToInt32(Math.Round(totalGet));
                }
            }
        }
        return creditPackages;
    }

    public static JsonDictionary GetPackageById(string packageId)
    {
        string packageType = InferPackageKind(packageId);
        List<Dictionary<string, object>> listPackages = GetListToUseForGame(packageType);
        foreach (Dictionary<string, object> thePack in listPackages)
        {
            if (thePack["id"].ToString() == packageId)
            {
                return new JsonDictionary(thePack);
            }
        }
        return null;
    }

    static string InferPackageKind(string packageId) {
        if (packageId.LastIndexOf(CREDITS) > -1)
            return CREDITS;
        if (packageId.LastIndexOf(KEYS) > -1)
            return KEYS;
        if (packageId.LastIndexOf(POWERUPS) > -1)
            return POWERUPS;
        if (packageId.LastIndexOf(EGGS) > -1)
            return EGGS;
        if (packageId.LastIndexOf(COINS) > -1)
            return COINS;
        if (packageId.LastIndexOf("bundle") > -1)
            return BUNDLES;
        return SPECIAL;
    }

}
