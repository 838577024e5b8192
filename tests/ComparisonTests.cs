/*
 * Checks a natural-order string comparison and a comparer that orders list items by a named
 * property. The string tests look only at the sign of each result. The list tests sort three items
 * by several properties and directions. They also check that certain property names make any two
 * items compare equal.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using Britelio.Comparison;
using Xunit;

namespace Tests
{
    public class ComparisonTests
    {
        [Fact]
        public void SortsNaturally()
        {
            // Plain ordinal order would give file1, file10, file1b, file9, so the expected order
            // proves that digit runs are compared by number.
            var names = new[] { "file10", "file9", "file1b", "file1" };

            Array.Sort(names, (a, b) => a.CompareAlphaNumericalTo(b));

            Assert.Equal(new[] { "file1", "file1b", "file9", "file10" }, names);
        }

        [Theory]
        [InlineData(null, "a", -1)]
        [InlineData(" ", "a", -1)]
        [InlineData("a", "", 1)]
        [InlineData(null, " ", 0)]
        // A run too long for a long compares as text: "1..." before "99".
        [InlineData("a123456789012345678901", "a99", -1)]
        // All runs tie, so the shorter string comes first.
        [InlineData("a1", "a01", -1)]
        [InlineData("x2y", "x2y", 0)]
        public void ComparesEdgeCases(string a, string b, int sign)
        {
            // Only the sign is asserted, so the comparison may return any negative or positive
            // magnitude.
            Assert.Equal(sign, Math.Sign(a.CompareAlphaNumericalTo(b)));
        }

        public class Item
        {
            public string Name { get; set; }
            public int Number { get; set; }
            public DateTime When { get; set; }
            public int? Rank { get; set; }
            public decimal Price { get; set; }
        }

        /// <summary>
        /// Closes ListItemComparer over Item without adding members, so a test can create it with
        /// SortBy and SortDirection set.
        /// </summary>
        public class ItemComparer : ListItemComparer<Item>
        {
        }

        /// <summary>
        /// The values are picked so that each sortable property gives a different order; b10 alone
        /// has a null Rank.
        /// </summary>
        private static readonly Item[] Items =
        {
            new Item { Name = "b10", Number = 3, When = new DateTime(2020, 1, 2), Rank = null, Price = 1 },
            new Item { Name = "b9", Number = 1, When = new DateTime(2021, 1, 1), Rank = 2, Price = 3 },
            new Item { Name = "a", Number = 2, When = new DateTime(2019, 5, 5), Rank = 1, Price = 2 }
        };

        /// <summary>
        /// For example, Number ascending gives b9 (1), a (2), b10 (3); Rank ascending puts the
        /// null-ranked b10 after ranks 1 and 2; Name relies on natural order, so b9 comes before
        /// b10.
        /// </summary>
        [Theory]
        [InlineData("Number", ListSortDirection.Ascending, "b9 a b10")]
        [InlineData("Name", ListSortDirection.Ascending, "a b9 b10")]
        [InlineData("When", ListSortDirection.Ascending, "a b10 b9")]
        [InlineData("Rank", ListSortDirection.Ascending, "a b9 b10")]
        [InlineData("Number", ListSortDirection.Descending, "b10 a b9")]
        public void SortsListByProperty(string sortBy, ListSortDirection direction, string expected)
        {
            // ArrayList.Sort takes a non-generic IComparer, which the comparer must implement.
            var list = new ArrayList(Items);

            list.Sort(new ItemComparer { SortBy = sortBy, SortDirection = direction });

            Assert.Equal(expected, string.Join(" ", list.Cast<Item>().Select(item => item.Name)));
        }

        /// <summary>
        /// "name" shows that property lookup is case-sensitive, and Price shows that a decimal
        /// property is not compared.
        /// </summary>
        [Theory]
        [InlineData("Missing")]
        [InlineData("name")]
        [InlineData("Price")]
        [InlineData("")]
        public void UnknownOrUnsupportedComparesEqual(string sortBy)
        {
            var comparer = new ItemComparer { SortBy = sortBy, SortDirection = ListSortDirection.Descending };

            // These two items differ in every property, so a result of 0 can only mean that the
            // property was ignored.
            Assert.Equal(0, comparer.Compare(Items[0], Items[1]));
        }
    }
}
