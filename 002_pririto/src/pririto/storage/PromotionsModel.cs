/*
 * Promotions model that, after the base constructor runs, assigns the given dictionary directly as
 * its data source.
 */
using System.Collections.Generic;
using System.Collections;

namespace pririto.storage
{
	public class PromotionsModel : DefaultModel
	{
		public PromotionsModel() : base()
		{
		}
		
		public PromotionsModel(IDictionary data) : base(data)
		{
			mainDataSource = data;
		}
		
	}
	
}
