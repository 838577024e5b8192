namespace Britelio.Comparison
{
	public static class StringExtensions
	{
		/// <summary>
		/// Natural comparison: digit runs are compared as numbers and other runs ordinally by
		/// culture. Blank or null text sorts first.
		/// </summary>
		public static int CompareAlphaNumericalTo(this string strA, string strB)
		{
			if (string.IsNullOrWhiteSpace(strA) && string.IsNullOrWhiteSpace(strB))
				return 0;

			if (string.IsNullOrWhiteSpace(strA))
				return -1;

			if (string.IsNullOrWhiteSpace(strB))
				return 1;

			int lenA = strA.Length;
			int lenB = strB.Length;
			int indexA = 0;
			int indexB = 0;

			while (indexA < lenA && indexB < lenB)
			{
				char chrA = strA[indexA];
				char chrB = strB[indexB];
				char[] charsA = new char[lenA];
				int numA = 0;
				char[] charsB = new char[lenB];
				int numB = 0;

				// Collects one run of characters that are all digits or all non-digits.
				do
				{
					charsA[numA++] = chrA;
					indexA++;

					if (indexA >= lenA) break;
					chrA = strA[indexA];
				}
				while (char.IsDigit(chrA) == char.IsDigit(charsA[0]));

				do
				{
					charsB[numB++] = chrB;
					indexB++;

					if (indexB >= lenB) break;
					chrB = strB[indexB];
				}
				while (char.IsDigit(chrB) == char.IsDigit(charsB[0]));

				// The buffers keep their full length, so the trailing '\0' characters become part
				// of the compared text.
				var strVar1 = new string(charsA);
				var strVar2 = new string(charsB);

				int result;

				if (char.IsDigit(charsA[0]) && char.IsDigit(charsB[0]))
				{
					long lngVar1;
					long lngVar2;

					// A digit run too long to fit in a long falls back to a text comparison.
					if (long.TryParse(strVar1, out lngVar1) && long.TryParse(strVar2, out lngVar2))
					{
						result = lngVar1.CompareTo(lngVar2);
					}
					else
					{
						result = strVar1.CompareTo(strVar2);
					}
				}
				else
				{
					result = strVar1.CompareTo(strVar2);
				}

				if (result != 0) return result;
			}

			// When every run ties, the shorter string sorts first.
			return lenA - lenB;
		}
	}
}
