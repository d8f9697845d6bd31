/*
 * Has only a parameterless constructor, so mainDataSource starts unset.
 */
namespace pririto.storage
{
	public class PackagesModel : DefaultModel
	{
		public PackagesModel()
		{
		}
	}
}
