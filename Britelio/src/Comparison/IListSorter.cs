/*
 * Exposes the name of the property a list is sorted by and the direction of the sort.
 */
using System.ComponentModel;

namespace Britelio.Comparison
{
	public interface IListSorter
	{
		string SortBy { get; set; }
		ListSortDirection SortDirection { get; set; }
	}
}
