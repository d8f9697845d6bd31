/*
 * Keeps one LocationProgress object per location key in a static cache, built from the player's
 * saved properties and then from the LocationsManager reward definitions. init loads the saved
 * entries first, then loadData merges in definition data, either loading it into an existing entry
 * or creating a new one. storeData serializes every cached entry back into player properties and
 * saves player state. resetData writes empty saved data, clears the cache and runs init again.
 * UpdateData reloads saved values into entries that are already cached. The initialized flag stops
 * a second init and makes storeData do nothing until init has finished.
 */
using System.Collections;
using System.Collections.Generic;

public class PlayerProgress
{
	/// <summary>
	/// Set only at the very end of init and cleared by resetData, so a failure partway through init
	/// leaves it false and storeData keeps refusing to write.
	/// </summary>
	static bool initialized = false;
	static string prefkey = "PlayerProgress";

	/// <summary>
	/// Shared by every method here. UpdateData and loadData call load on the existing objects
	/// instead of replacing them, so references handed out by getLocationProgress stay live across
	/// them; resetData clears the cache, so references taken earlier are no longer the cached ones.
	/// </summary>
	static Dictionary<string, LocationProgress> locationProgresses = new Dictionary<string, LocationProgress>();


	public static void init()
	{
		//If we've iniatilized already, no do not do a second intialization - Otherwise final boss undefeated pulls data from base game (not IAP version) when updating 
		if(initialized)
			return;

		// Saved data is read only when there is at least one saved key; with none, the cache is
		// filled only by loadData.
		if(App.Player.Properties.LocationProgress.Keys.Count > 0)
		{
			Dictionary<string,object> alt = App.Player.Properties.LocationProgress;

			foreach(string key in alt.Keys)
			{
				// A value that is not an IList throws InvalidCastException here; a null value
				// casts to null and is skipped just below.
				IList values = (IList)alt[key];

				// The object is created before the null check, but a null entry is never added, so
				// that key gets a fresh entry from loadData only if the definitions contain it.
				LocationProgress locationProg = new LocationProgress();

				if(values == null) continue;

				locationProg.load(values);

				// Add throws on a duplicate key, which relies on the cache being empty here: it
				// starts empty and resetData clears it before calling init.
				locationProgresses.Add(key, locationProg);
			}
		}

		// Runs after the saved entries are cached, so each key present in both receives the saved
		// list first and then the definition list on the same object.
		loadData();
		initialized = true;
	}

	/// <summary>
	/// Refreshes only keys already cached; saved keys with no cached entry are ignored. Unlike
	/// init, null saved values are passed on to load rather than skipped.
	/// </summary>
	public static void UpdateData()
	{
		//We need to update the properties because of the way Final Boss works
		if(App.Player.Properties.LocationProgress.Keys.Count > 0)
		{
			Dictionary<string,object> alt = App.Player.Properties.LocationProgress;

			foreach(string key in alt.Keys)
			{
				IList values = (IList)alt[key];

				if(locationProgresses.ContainsKey(key))
				{
					locationProgresses[key].load(values);
				}
			}
		}
	}

	/// <summary>
	/// Merges reward definitions into the cache, creating entries for locations that had no saved
	/// data.
	/// </summary>
	private static void loadData()
	{
		// Typed as IDictionary, so the foreach below casts each key to string.
		IDictionary dic = createDataFromLocManager();


		foreach(string loc_key in dic.Keys)
		{
			LocationProgress locationProg;

			if(locationProgresses.ContainsKey(loc_key))
			{
			 	locationProg = locationProgresses[loc_key];
			}
			else
			{
				locationProg = new LocationProgress();

				locationProgresses.Add(loc_key, locationProg);
			}

			// Each value is a List of reward dictionaries, which implements IList.
			locationProg.load((IList)dic[loc_key]);
		}
	}

	/// <summary>
	/// Builds a fixed table with the same shape createDataFromLocManager produces: location key to
	/// a list of reward dictionaries with keys "g", "ts", "a" and, in some entries, "t". Entries
	/// without "t" lack that key entirely rather than holding null.
	/// </summary>
	private static Dictionary<string, List<Dictionary <string,object>>> createData()
	{
	    Dictionary <string, List<Dictionary <string,object>>> test = 
		new Dictionary <string, List<Dictionary <string,object>>> {
		{  "florida", new List<Dictionary <string,object>> {
		    new Dictionary <string,object> {
			  {"g", "miami_beach"},
			  {"ts", 5},
			  {"t", "Powerups"},
			  {"a", 10}
		    }
		  } 
		},
		{  "california", new List<Dictionary <string,object>> {
		    new Dictionary <string,object> {
			  {"g", "lake_tahoe"},
			  {"ts", 7},
			  {"t", "Powerups"},
			  {"a", 15}
		    },
		    new Dictionary <string,object> {
			  {"g", "sunset_boulevard"},
			  {"ts", 12},
			  {"a", 10}
		    }
		  } 
		},
		{  "mexico", new List<Dictionary <string,object>> {
		    new Dictionary <string,object> {
			  {"g", "acapulco"},
			  {"ts", 10},
			  {"a", 10}
		    },
		    new Dictionary <string,object> {
			  {"g", "cabo_san_lucas"},
			  {"ts", 15},
			  {"a", 15}
		    },
		    new Dictionary <string,object> {
			  {"g", "chichen_itza"},
			  {"ts", 20},
			  {"a", 20}
		    }
		  }
		},
		{  "hawaii", new List<Dictionary <string,object>> {
		    new Dictionary <string,object> {
			  {"g", "maui"},
			  {"ts", 15},
			  {"a", 20}
		    },
		    new Dictionary <string,object> {
			  {"g", "honolulu"},
			  {"ts", 20},
			  {"a", 25}
		    },
		    new Dictionary <string,object> {
			  {"g", "kauai"},
			  {"ts", 25},
			  {"a", 30}
		    }
		  }
		},
		{  "nyNight", new List<Dictionary <string,object>> {
		    new Dictionary <string,object> {
			  {"g", "times_square"},
			  {"ts", 15},
			  {"a", 20}
		    },
		    new Dictionary <string,object> {
			  {"g", "brooklyn_bridge"},
			  {"ts", 20},
			  {"a", 25}
		    },
		    new Dictionary <string,object> {
			  {"g", "statue_of_liberty"},
			  {"ts", 25},
			  {"a", 30}
		    }
		  }
		},
		{  "costa_rica", new List<Dictionary <string,object>> {
		    new Dictionary <string,object> {
			  {"g", "monteverde"},
			  {"ts", 20},
			  {"a", 25}
		    },
		    new Dictionary <string,object> {
			  {"g", "mal_pais"},
			  {"ts", 25},
			  {"a", 30}
		    },
		    new Dictionary <string,object> {
			  {"g", "puerto_viejo"},
			  {"ts", 30},
			  {"a", 40}
		    }
		  }
		},
		{  "greece", new List<Dictionary <string,object>> { 
		    new Dictionary <string,object> {
			  {"g", "athens"},
			  {"ts", 20},
			  {"a", 30}
		    },
		    new Dictionary <string,object> {
			  {"g", "mykonos"},
			  {"ts", 25},
			  {"a", 40}
		    },
		    new Dictionary <string,object> {
			  {"g", "mt_olympus"},
			  {"ts", 30},
			  {"a", 50}
		    }
		  }
		},
		{  "brazil", new List<Dictionary <string,object>> {
		    new Dictionary <string,object> {
			  {"g", "rio_de_janeiro"},
			  {"ts", 20},
			  {"a", 40}
		    },
		    new Dictionary <string,object> {
			  {"g", "the_amazon"},
			  {"ts", 25},
			  {"a", 50}
		    },
		    new Dictionary <string,object> {
			  {"g", "porto_alegre"},
			  {"ts", 30},
			  {"a", 60}
		    }
		  }
		},
		{  "australia", new List<Dictionary <string,object>> {
		    new Dictionary <string,object> {
			  {"g", "the_great_barrier_reef"},
			  {"ts", 25},
			  {"a", 50}
		    },
		    new Dictionary <string,object> {
			  {"g", "the_outback"},
			  {"ts", 30},
			  {"a", 60}
		    },
		    new Dictionary <string,object> {
			  {"g", "sydney_harbour"},
			  {"ts", 35},
			  {"a", 70}
		    }
		  }
		},
		{  "jamaica", new List<Dictionary <string,object>> {
		    new Dictionary <string,object> {
			  {"g", "montego_bay"},
			  {"ts", 25},
			  {"a", 60}
		    },
		    new Dictionary <string,object> {
			  {"g", "seven_mile_beach"},
			  {"ts", 30},
			  {"a", 80}
		    },
		    new Dictionary <string,object> {
			  {"g", "ocho_rios"},
			  {"ts", 50},
			  {"a", 90}
		    }
		  }
		},
		{  "indonesia", new List<Dictionary <string,object>> {
		    new Dictionary <string,object> {
			  {"g", "seminyak"},
			  {"ts", 25},
			  {"a", 75}
		    },
		    new Dictionary <string,object> {
			  {"g", "borobudur_temple"},
			  {"ts", 30},
			  {"a", 90}
		    },
		    new Dictionary <string,object> {
			  {"g", "sanur_beach"},
			  {"ts", 35},
			  {"a", 100}
		    }
		  }
		},
		{  "france", new List<Dictionary <string,object>> {
		    new Dictionary <string,object> {
			  {"g", "paris"},
			  {"ts", 25},
			  {"a", 80}
		    },
		    new Dictionary <string,object> {
			  {"g", "nice"},
			  {"ts", 35},
			  {"a", 100}
		    },
		    new Dictionary <string,object> {
			  {"g", "bordeaux"},
			  {"ts", 45},
			  {"a", 120}
		    }
		  }
		},
		{  "london", new List<Dictionary <string,object>> {
		    new Dictionary <string,object> {
			  {"g", "big_ben"},
			  {"ts", 25},
			  {"a", 90}
		    },
		    new Dictionary <string,object> {
			  {"g", "the_london_bridge"},
			  {"ts", 35},
			  {"a", 120}
		    },
		    new Dictionary <string,object> {
			  {"g", "buckingham_palace"},
			  {"ts", 45},
			  {"a", 140}
		    }
		  }
		},
		{  "egypt", new List<Dictionary <string,object>> {
		    new Dictionary <string,object> {
			  {"g", "giza_plateau"},
			  {"ts", 25},
			  {"a", 100}
		    },
		    new Dictionary <string,object> {
			  {"g", "temple_of_luxor"},
			  {"ts", 35},
			  {"a", 140}
		    },
		    new Dictionary <string,object> {
			  {"g", "alexandria"},
			  {"ts", 45},
			  {"a", 160}
		    }
		  }
		},
		{  "acNight", new List<Dictionary <string,object>> {
		    new Dictionary <string,object> {
			  {"g", "casino_night"},
			  {"ts", 25},
			  {"a", 100}
		    },
		    new Dictionary <string,object> {
			  {"g", "broadwalk_at_night"},
			  {"ts", 35},
			  {"a", 140}
		    },
		    new Dictionary <string,object> {
			  {"g", "broadwalk_hall"},
			  {"ts", 45},
			  {"a", 160}
		    }
		  }
		},
		{  "rome", new List<Dictionary <string,object>> {
		    new Dictionary <string,object> {
			  {"g", "colosseum"},
			  {"ts", 25},
			  {"a", 120}
		    },
		    new Dictionary <string,object> {
			  {"g", "trevi_fountain"},
			  {"ts", 35},
			  {"a", 180}
		    },
		    new Dictionary <string,object> {
			  {"g", "vatican_city"},
			  {"ts", 50},
			  {"a", 200}
		    }
		  }
		},
		{  "colorado", new List<Dictionary <string,object>> { 
		    new Dictionary <string,object> {
			  {"g", "denver"},
			  {"ts", 25},
			  {"a", 140}
		    },
		    new Dictionary <string,object> {
			  {"g", "aspen"},
			  {"ts", 35},
			  {"a", 200}
		    },
		    new Dictionary <string,object> {
			  {"g", "mesa_verde"},
			  {"ts", 50},
			  {"a", 300}
		    }
		  }
		},
		{  "tokyo", new List<Dictionary <string,object>> {
		    new Dictionary <string,object> {
			  {"g", "sensoji_temple"},
			  {"ts", 25},
			  {"a", 160}
		    },
		    new Dictionary <string,object> {
			  {"g", "imperial_palace"},
			  {"ts", 35},
			  {"a", 220}
		    },
		    new Dictionary <string,object> {
			  {"g", "harajuku"},
			  {"ts", 50},
			  {"a", 350}
		    }
		  }
		},
		{  "shanghai", new List<Dictionary <string,object>> {
		    new Dictionary <string,object> {
			  {"g", "yu_garden"},
			  {"ts", 25},
			  {"a", 180}
		    },
		    new Dictionary <string,object> {
			  {"g", "pearl_tower"},
			  {"ts", 35},
			  {"a", 240}
		    },
		    new Dictionary <string,object> {
			  {"g", "citygod_temple"},
			  {"ts", 50},
			  {"a", 370}
		    }
		  }
		},
		{  "germany", new List <Dictionary <string,object>> {
		    new Dictionary <string,object> {
			  {"g", "middle_rhine"},
			  {"ts", 25},
			  {"a", 200}
		    },
		    new Dictionary <string,object> {
			  {"g", "frankfurt"},
			  {"ts", 35},
			  {"a", 260}
		    },
		    new Dictionary <string,object> {
			  {"g", "heidelberg_castle"},
			  {"ts", 50},
			  {"a", 400}
		    }
		  }
		},
		{  "canada", new List<Dictionary <string,object>> {
		    new Dictionary <string,object> {
			  {"g", "vancouver"},
			  {"ts", 25},
			  {"a", 220}
		    },
		    new Dictionary <string,object> {
			  {"g", "niagara_falls"},
			  {"ts", 35},
			  {"a", 280}
		    },
		    new Dictionary <string,object> {
			  {"g", "banff_nationalpark"},
			  {"ts", 50},
			  {"a", 430}
		    }
		  }
		},
		{  "india", new List<Dictionary <string,object>> {
		    new Dictionary <string,object> {
			  {"g", "the_red_fort"},
			  {"ts", 25},
			  {"a", 230}
		    },
		    new Dictionary <string,object> {
			  {"g", "harmandir_sahib"},
			  {"ts", 35},
			  {"a", 300}
		    },
		    new Dictionary <string,object> {
			  {"g", "mumbai"},
			  {"ts", 50},
			  {"a", 460}
		    }
		  }
		},
		{  "venice", new List<Dictionary <string,object>> {
		    new Dictionary <string,object> {
			  {"g", "canal_grande"},
			  {"ts", 25},
			  {"a", 240}
		    },
		    new Dictionary <string,object> {
			  {"g", "san_giorgio_maggiore"},
			  {"ts", 35},
			  {"a", 320}
		    },
		    new Dictionary <string,object> {
			  {"g", "piazza_san_marco"},
			  {"ts", 50},
			  {"a", 480}
		    }
		  }
		},
		{  "newO", new List <Dictionary <string,object>> {
		    new Dictionary <string,object> {
			  {"g", "french_quarter"},
			  {"ts", 25},
			  {"a", 250}
		    },
		    new Dictionary <string,object> {
			  {"g", "bourbon_street"},
			  {"ts", 35},
			  {"a", 340}
		    },
		    new Dictionary <string,object> {
			  {"g", "the_bayou"},
			  {"ts", 50},
			  {"a", 500}
		    }
		  }
		}
	  };

	  return test;
	}

	/// <summary>
	/// Builds location roomId to reward list from LocationsManager. The key is each definition's
	/// roomId, not the name passed to getLocationDef. Locations with no rewards are left out, so
	/// they get no cache entry unless saved data supplied one.
	/// </summary>
	private static Dictionary <string, List<Dictionary <string,object>>> createDataFromLocManager()
	{
		Dictionary <string, List<Dictionary <string,object>>> jsonData = new Dictionary <string, List<Dictionary <string,object>>>();

		List<string> allLocations = LocationsManager.Instance.GetAllLocationsNames();
	
		for (int i = 0; i < allLocations.Count; i++)
		{
			LocationDefinition locationDef = LocationsManager.Instance.getLocationDef(allLocations[i]);	

			if(locationDef.locationRewards.Count > 0)
			{
				List<Dictionary <string,object>> rewards = new List <Dictionary <string,object>>();

				for(int j = 0 ; j < locationDef.locationRewards.Count; j++)
				{
					// For a reward with graphic "maui", targetSteps 15 and amount 20 this yields
					// {"g": "maui", "ts": 15, "t": type.ToString(), "a": 20}, the same keys the
					// table in createData uses.
					Dictionary <string, object> temp = new Dictionary <string, object> {
							{"g", locationDef.locationRewards[j].graphic},
						    {"ts", locationDef.locationRewards[j].targetSteps},
						    {"t", locationDef.locationRewards[j].type.ToString()},
						    {"a", locationDef.locationRewards[j].amount}
					    };

					rewards.Add(temp);
				}

				// Add throws if two definitions share a roomId.
				jsonData.Add(locationDef.roomId, rewards);
			}
		}

		return jsonData;
	}

	/// <summary>
	/// Order matters: saved progress is emptied first so init finds no saved keys, the cache is
	/// cleared so init's Add calls cannot hit duplicates, and the flag is reset so init does not
	/// return early. The cache is then rebuilt from definitions alone. App.Player.SaveState is not
	/// called here.
	/// </summary>
	public static void resetData()
	{
		App.Player.Properties.SaveLocationProgress(new Dictionary<string, object>());
		locationProgresses.Clear();
		initialized = false;

		init();
	}

	public static void storeData()
	{
		// Prevents writing an empty or partial cache over saved progress before init has
		// completed.
		if(!initialized)
			return;

		Dictionary<string, object> temp = new Dictionary<string, object>();

		foreach(string key in locationProgresses.Keys)
		{
			// Whatever serialize returns is what init later casts to IList and passes to load, so
			// the two must round-trip.
			temp.Add(key, locationProgresses[key].serialize());
		}

		// Replaces the whole saved map, so only keys currently in the cache are written.
		App.Player.Properties.SaveLocationProgress(temp);
		// SaveState runs after SaveLocationProgress so the state being saved already holds the new
		// progress.
		App.Player.SaveState();
	}

	/// <summary>
	/// Returns null for an unknown name, for example a location with no rewards and no saved data,
	/// or any name before init has run.
	/// </summary>
	public static LocationProgress getLocationProgress(string name)
	{
		if(locationProgresses.ContainsKey(name))
		{
			return locationProgresses[name];
		}

		return null;
	}

}
