/*
 * Specials model whose update stores the given data under "specials", replacing what was there. It
 * writes the version alongside and creates the data source if it is missing.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace pririto.storage
{
	public class SpecialsModel : DefaultModel
	{
		public SpecialsModel() : base()
		{
		}
		
		public SpecialsModel(IDictionary data) : base(data)
		{
			mainDataSource = data;
		}
		
		public override void update (IDictionary data, int version)
		{
			if(mainDataSource == null)
			{
				mainDataSource = new Dictionary<string, object>();
			}
			
			mainDataSource["specials"] = data;
			
			if(!mainDataSource.Contains("version"))
			{
				mainDataSource.Add("version", version);
			}else
			{
				mainDataSource["version"] = version;
			}
		}
		
		
	}
	
}
