/*
 * Static helpers for a WinForms program. They parse text to doubles with range checks, warning in
 * a message box and falling back to a default or reporting failure. Others round to significant
 * digits, draw Gaussian random numbers, interpolate TimeSpans and query Windows for a network
 * connection. The methods are independent; only RandGauss uses the shared random generator.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using ZedGraph;

namespace SysaVan
{
    public class Utils
    {

        /// <summary>
        /// One shared generator, so successive RandGauss calls continue one sequence instead of
        /// reseeding.
        /// </summary>
        static System.Random rand = new System.Random();

        #region " --  String / Value Conversions"

        /// <summary>
        /// Returns the parsed value, or defVal after a warning if parsing fails or the value lies
        /// outside [minVal, maxVal]. For example, "150" with maxVal 100 returns defVal.
        /// </summary>
        public static double StringToDouble(string fieldName, string text, double minVal, double maxVal, double defVal)
        {
            double retval = 0;


            try
            {
                retval = Convert.ToDouble(text);

                if (retval < minVal)
                {
                    MessageBox.Show("Value of " + fieldName + " to small: Min value = " + minVal.ToString(), "Settings Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    retval = defVal;
                }
                if (retval > maxVal)
                {
                    MessageBox.Show("Value of " + fieldName + " too big: Max value = " + maxVal.ToString(), "Settings Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    retval = defVal;
                }
            }
            catch
            {
                MessageBox.Show(fieldName + " is not a number.  Value defaulted.", "Settings Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                retval = defVal;
            }
            return retval;
        }

        public static double StringToDouble(string fieldName, string text, double defVal)
        {
            // Comparisons with NaN are always false, so no range check applies; only a parse
            // failure yields defVal.
            return StringToDouble(fieldName, text, double.NaN, double.NaN, defVal);
        }

        /// <summary>
        /// Returns true with the value, or true with NaN for an empty string when allowBlanks is
        /// set. Otherwise it shows a warning and returns false with NaN. A blank without
        /// allowBlanks reaches Convert and gets the "not a number" message.
        /// </summary>
        public static bool StringToDouble(string s, out double retval, double min, double max, string name, bool allowBlanks)
        {
            if (s == "")
            {
                if (allowBlanks == true)
                {
                    retval = double.NaN;
                    return true;
                }
            }


            double val;


            try
            {
                val = Convert.ToDouble(s);
            }
            catch
            {
                MessageBox.Show(name + " is not a number.  Please try again.", "Input Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                retval = double.NaN;
                return false;
            }


            if (val < min || val > max)
            {
                string text = name + " is out of range.";
                // A bound equal to double.MinValue or MaxValue is left out, so one-sided ranges
                // read naturally. The period only separates the two sentences when both appear.
                if (min > double.MinValue)
                {
                    text += "  The minimum value allowed is " + min.ToString();
                }
                if (min > double.MinValue && max < double.MaxValue)
                {
                    text += ".";
                }
                if (max < double.MaxValue)
                {
                    text += string.Format("  The maximum allowed is {0}", max.ToString());
                }
                MessageBox.Show(text, "Input Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                retval = double.NaN;
                return false;
            }


            retval = val;
            return true;
        }
        #endregion




        /// <summary>
        /// Rounds to digits significant figures. n is the decimal exponent: for 0.012345 and 3
        /// digits, n = -2, width = 4, result 0.0123. Width never goes below 0, so integer digits
        /// are kept. It is capped at 15 because Math.Round accepts no more decimals.
        /// </summary>
        public static double RoundNice(double val, int digits)
        {

            if (val != 0)
            {
                int n = (int)Math.Floor(Math.Log10(Math.Abs(val)));
                int width = Math.Min(Math.Max(0, digits - 1 - n), 15);
                return Math.Round(val, width);
            }
            else return 0;
        }

        public static string RoundToString(double val, int digits)
        {
            return RoundNice(val, digits).ToString();
        }



        #region " --  Math Operations"

        // normal deviate
        public static double RandGauss(double mean, double stdDev)
        {
            double u1, u2;

            u1 = rand.NextDouble();
            u2 = rand.NextDouble();

            // Box-Muller transform: two uniform draws give one normal deviate, scaled by stdDev
            // and shifted by mean.
            return mean + stdDev * Math.Sqrt(-2.0 * Ln(u1)) * Math.Cos(2 * Math.PI * u2);
        }

        // Natural Log
        public static double Ln(double val)
        {
            return Math.Log(val, Math.E);
        }
        #endregion

        #region " --  time, date functions"
        /// <summary>
        /// Linear in seconds: 10 s and 20 s with fraction 0.25 give 12.5 s. Fractions outside 0..1
        /// extrapolate.
        /// </summary>
        public static TimeSpan Interpolate(TimeSpan before, TimeSpan after, double fraction)
        {
            double begin = before.TotalSeconds;
            double end = after.TotalSeconds;

            return TimeSpan.FromSeconds(begin + fraction * (end - begin));

        }
        #endregion

        #region  --Check Internet connection
        /// <summary>
        /// Windows API call; the connection flags in Description are discarded and only the
        /// returned bool is used.
        /// </summary>
        [DllImport("wininet.dll")]
        private static extern bool InternetGetConnectedState(out int Description, int ReservedValue);
        public static bool IsConnectedToInternet()
        {
            int Desc;
            return InternetGetConnectedState(out Desc, 0);
        }
        #endregion

    }
}
