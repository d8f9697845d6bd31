/*
 * Adds nothing of its own; its data constructor goes through DefaultModel, which reads the
 * version.
 */
using System.Collections;
using System.Collections.Generic;

namespace pririto.storage
{
	public class LocationsModel : DefaultModel
	{
		public LocationsModel()
		{

		}

		public LocationsModel(IDictionary data):base(data)
		{
		}


	}
}
