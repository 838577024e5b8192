/*
 * Compares two strings by splitting each into alternating runs of digits and non-digits and
 * comparing them pair by pair, as numbers when both runs are digits and as text otherwise. The
 * first unequal pair decides the result. Null or whitespace-only strings sort before all others
 * and equal each other.
 */
namespace Britelio.Comparison
{
	public static class StringExtensions
	{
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

				// Collects one run: characters are taken while their digit-ness matches that of
				// the run's first character.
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

				var textA = new string(charsA);
				var textB = new string(charsB);

				int result;

				if (char.IsDigit(charsA[0]) && char.IsDigit(charsB[0]))
				{
					long numberA;
					long numberB;

					// A digit run too long for a long fails to parse and is compared as text
					// instead.
					if (long.TryParse(textA, out numberA) && long.TryParse(textB, out numberB))
					{
						result = numberA.CompareTo(numberB);
					}
					else
					{
						result = textA.CompareTo(textB);
					}
				}
				else
				{
					result = textA.CompareTo(textB);
				}

				if (result != 0) return result;
			}

			// Reached when every compared pair was equal; the length difference then decides, and
			// it is 0 only for equal lengths.
			return lenA - lenB;
		}
	}
}
