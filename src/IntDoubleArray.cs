/*
 * Keeps IntDouble pairs in insertion order in an untyped list; both Add overloads append, the
 * indexer casts back, and foreach walks the same list.
 */
using System.Collections;
using System.Windows.Forms;
using System.Net.Mail;
using System.Security.Cryptography.X509Certificates;

using ZedGraph;

namespace SysaVan
{
	// Helper class
	public class IntDoubleArray: IEnumerable
	{
		ArrayList contents = new ArrayList();

		// Add an item
		public void Add(int I, double p)
		{
			contents.Add(new IntDouble(I, p));
		}

		// Add an item
		public void Add(IntDouble id)
		{
			contents.Add(id);
		}

		// Get an item
		public IntDouble this[int index]
			{
            // An index outside zero to count minus one throws from the underlying ArrayList.
            get { return (IntDouble)contents[index]; } 
			}
		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.contents.GetEnumerator();
		}

		#endregion
	}
}
