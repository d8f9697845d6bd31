/*
 * Builds DataModel instances by key from a static type registry, using each registered type's
 * constructor that takes one IDictionary. Unregistered keys get a DefaultModel.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace pririto.storage
{
	public class ModelFactory
	{

		private static Dictionary<string,Type> dataDefinitions = new Dictionary<string, Type>();

		public ModelFactory()
		{
		}

		/// <summary>
		/// A duplicate key throws ArgumentException from Dictionary.Add.
		/// </summary>
		public static void AddDataType(string key,Type type)
		{
			dataDefinitions.Add (key, type);
		}

		public static DataModel getNewModel(string type, IDictionary data)
		{
			if (dataDefinitions.ContainsKey (type)) 
			{
				Type classType = dataDefinitions[type];
				return (DataModel)Activator.CreateInstance(classType,new object[]{data});
			} 
			else 
			{
				return new DefaultModel (data);
			}
				
		}
	}
}
