/*
 * Tests a string against a regular expression for an address with an @, dotted domain labels and a
 * listed or two-letter suffix; null gives false.
 */
namespace SysaVan
{
	public class Email
	{
		public static bool IsValidEmailAddress(string emailAddress)
		{
			if (emailAddress == null)
			{
				return false;
			}
			const string pattern = @"^[-a-zA-Z0-9][-.a-zA-Z0-9]*@[-.a-zA-Z0-9]+(\.[-.a-zA-Z0-9]+)*\.(com|edu|info|gov|int|mil|net|org|biz|name|museum|coop|aero|pro"
			                       + "|[a-zA-Z]{2})$";
			System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(pattern);
			return r.IsMatch(emailAddress);
		}
	}
}
