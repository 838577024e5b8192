/*
 * Compares two list items by one property chosen by name at run time, for sorts that take a
 * non-generic IComparer. Compare(object, object) passes SortBy to the virtual Compare. That method
 * looks up the property's public getter, reads the value from both items by reflection and hands
 * the pair to a comparison chosen by the getter's exact return type. The result's sign is then
 * flipped for a descending sort. Getters are cached per instance on first use, while the
 * type-to-comparison table is static and built once per closed TData by the static constructor. A
 * blank SortBy, an unknown property name or an unsupported return type all make the two items
 * compare as equal.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace Britelio.Comparison
{
	public abstract class ListItemComparer<TData> : IComparer, IListSorter where TData : class
	{
        /// <summary>
        /// Maps property name to its public get accessor; stays null until the first comparison
        /// fills it.
        /// </summary>
        private Dictionary<string, MethodInfo> _getters;
		/// <summary>
		/// Holds one comparison per exact property type; as a static field of a generic class, each
		/// TData gets its own table.
		/// </summary>
		private static Dictionary<Type, Func<object, object, int>> _comparers;

		#region Properties
		public string SortBy
		{
			get;
			set;
		}
		public ListSortDirection SortDirection
		{
			get;
			set;
		}
		#endregion

		#region Constructors
		static ListItemComparer() 
		{
			CreateComparers();
		}
		#endregion

		#region Methods
		public int Compare(object x, object y)
		{
			if (string.IsNullOrWhiteSpace(SortBy))
				return 0;

			var result = Compare(SortBy, x, y);

			// Descending only negates the result, so null values, which sort last when ascending,
			// sort first.
			if (SortDirection == ListSortDirection.Descending)
				result *= -1;

			return result;
		}
		protected virtual int Compare(string compareBy, object x, object y)
		{
			if (_getters == null)
			{
				LoadGetMethods();
			}

			MethodInfo getter;

			// The Dictionary's default comparer is case-sensitive, so a SortBy differing only in
			// case matches nothing and every pair compares as 0.
			if (!_getters.TryGetValue(compareBy, out getter))
				return 0;

			var val1 = getter.Invoke(x, null);
			var val2 = getter.Invoke(y, null);

			Func<object, object, int> comparer;

			// Lookup uses the exact declared type, so enum, decimal or double properties fall
			// through and compare as 0.
			if (!_comparers.TryGetValue(getter.ReturnType, out comparer))
				return 0;

			return comparer(val1, val2);
		}

		private void LoadGetMethods()
		{
			_getters = new Dictionary<string, MethodInfo>();

			foreach (var prop in typeof(TData).GetProperties())
			{
				var getter = prop.GetGetMethod(false);

				if (getter != null)
				{
					_getters.Add(prop.Name, getter);
				}
			}
		}
		private static void CreateComparers()
		{
			_comparers = new Dictionary<Type, Func<object, object, int>>();

			_comparers[typeof(bool)] = (x, y) =>
			{
				var val1 = (bool)x;
				var val2 = (bool)y;

				return val1.CompareTo(val2);
			};
			// Each nullable comparison compares the values when both are set and otherwise defers
			// to CompareNullable, e.g. true against null gives -1.
			_comparers[typeof(bool?)] = (x, y) =>
			{
				var val1 = (bool?)x;
				var val2 = (bool?)y;

				if (val1.HasValue && val2.HasValue)
				{
					return val1.Value.CompareTo(val2.Value);
				}
				return CompareNullable(val1, val2);
			};

			_comparers[typeof(int)] = (x, y) =>
			{
				var val1 = (int)x;
				var val2 = (int)y;

				return val1.CompareTo(val2);
			};
			_comparers[typeof(int?)] = (x, y) =>
			{
				var val1 = (int?)x;
				var val2 = (int?)y;

				if (val1.HasValue && val2.HasValue)
				{
					return val1.Value.CompareTo(val2.Value);
				}
				return CompareNullable(val1, val2);
			};

			_comparers[typeof(long)] = (x, y) =>
			{
				var val1 = (long)x;
				var val2 = (long)y;

				return val1.CompareTo(val2);
			};
			_comparers[typeof(long?)] = (x, y) =>
			{
				var val1 = (long?)x;
				var val2 = (long?)y;

				if (val1.HasValue && val2.HasValue)
				{
					return val1.Value.CompareTo(val2.Value);
				}
				return CompareNullable(val1, val2);
			};

			// Strings go to the run-by-run comparison in StringExtensions, where null and
			// whitespace-only strings count as blank and sort first.
			_comparers[typeof(string)] = (x, y) =>
			{
				var val1 = (string)x;
				var val2 = (string)y;

				return val1.CompareAlphaNumericalTo(val2);
			};

			_comparers[typeof(DateTime)] = (x, y) =>
			{
				var val1 = (DateTime)x;
				var val2 = (DateTime)y;

				return val1.CompareTo(val2);
			};
			_comparers[typeof(DateTime?)] = (x, y) =>
			{
				var val1 = (DateTime?)x;
				var val2 = (DateTime?)y;

				if (val1.HasValue && val2.HasValue)
				{
					return val1.Value.CompareTo(val2.Value);
				}
				return CompareNullable(val1, val2);
			};
		}

		/// <summary>
		/// Only reached when at least one side is null; the side with a value sorts first, so (5,
		/// null) gives -1, (null, 5) gives 1 and (null, null) gives 0.
		/// </summary>
		private static int CompareNullable<T>(T? x, T? y)
			where T : struct
		{
			if (x.HasValue && !y.HasValue) return -1;
			if (y.HasValue && !x.HasValue) return 1;

			return 0;
		}
		#endregion
	}
}
