using System;

namespace SysaVan
{
	/// <summary>
	/// Implement the Luhn Checksum Algorithm for determining validity of credit 
	/// card numbers, for example.It is also known as the "modulo 10" or "mod 10" 
	/// algorithm.
	/// </summary>
	public class LuhnChecksum
	{
		// private method to actually compute the luhn checksum for a value
		private static int Luhn(string iValue)
		{
			int total = 0;
			int length;
			bool alt = true;

			length = iValue.Length - 1;

			for(int x = length; x >= 0; x--)
			{
				// Convert.ToInt32 throws FormatException on any non-digit character, so callers
				// other than IsValid must pass digits only.
				int n = Convert.ToInt32(iValue.Substring(x,1));

				// Digits are walked from the right, and every second one starting with the
				// rightmost is doubled, since the check digit will stand to its right. A doubled
				// digit's digit sum is taken by subtracting 9, so 7 becomes 14 and then 5.
				if(alt == true)
				{
					total += (n * 2 > 9 ? (n * 2) - 9 : n * 2);
				}
				else
				{
					total += n;
				}

				alt = !alt;
			}

			// Returns the digit that would bring the total up to a multiple of 10. A total of 23
			// gives 7, and 30 gives 0 rather than 10.
			if(total % 10 == 0)
			{
				return 0;
			}
			else
			{
				return 10 - (total % 10);
			}
		}

		/// <summary>
		/// determines if the given string value is luhn valid
		/// </summary>
		/// <param name="value">the string to test</param>
		/// <returns>true if luhn valid, false if not</returns>
		public static bool IsValid(string value)
		{
			// must be atleast 2 digits
			if(value.Length < 2)
				return false;

			// strip an existing checksum from the string
			try
			{
				// Any exception from a non-digit character is swallowed by the catch and reported
				// as invalid.
				int check = Luhn(value.Substring(0,value.Length - 1));
				int digit = Convert.ToInt32(value.Substring(value.Length - 1,1));

				return check == digit;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// appends the luhn checksum to the supplied value
		/// </summary>
		/// <param name="value">the string value to append to</param>
		/// <returns>the original string with a appended luhn checksum</returns>
		public static string AppendLuhn(string value)
		{
			int check = Luhn(value);

			return value + check.ToString();
		}

		/// <summary>
		/// removes an existing luhn from a value
		/// typically you only want to remove a luhn from a previously generated luhn value
		/// </summary>
		/// <param name="value">the string to remove the luhn from 'even if one does not 
		/// exist'</param>
		/// <returns>the supplied string with one luhn removed</returns>
		public static string RemoveLuhn(string value)
		{
			// Always drops the last character, whatever it is, and throws on an empty string.
			return value.Substring(0,value.Length - 1);
		}
	}
}
