/*
 * Extends a table of integers beyond its end by linear extrapolation from its last two entries.
 */
namespace pririto
{
	public class PririToUtils
	{
		public PririToUtils()
		{
		}
		
		public static int ExtendIntegerTable(int[] table, int index)
		{
			if(index < table.Length)
			{
				return table[index];
			}
			else
			{
				// For table {10, 20, 35} and index 5, the result is (35-20)*(5-3+1)+35 = 80. Index
				// 3 gives 50. This branch needs at least two entries.
				return (table[table.Length - 1] - table[table.Length - 2]) * (index - table.Length + 1) + table[table.Length - 1];
			} 
		}
	}
}
