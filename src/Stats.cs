namespace SysaVan
{
    using System;
    using ZedGraph;
    using System.Windows.Forms;

    public class Stats
    {
        public static double Minimum(double[] array)
        {
            int index;
            return Minimum(array, out index);
        }

        public static double Minimum(double[] array, out int index)
        {
            if (array.Length == 0)
                throw new InvalidOperationException("Can't find the Minimum of an empty array");

            index = -1;
            double min = double.MaxValue;

            for (int i = 0; i < array.Length; i++)
            {
                if (double.IsNaN(array[i]))
                    continue; // ignore NaN;

                if (array[i] < min)
                {
                    min = array[i];
                    index = i;
                }
            }

            // min only stays at double.MaxValue when every element was NaN. In that case the
            // result is NaN and index is -1.
            if (min != double.MaxValue)
                return min;
            else
            {
                index = -1;
                return double.NaN;
            }

        }

        public static double Maximum(double[] array)
        {
            int index;
            return Maximum(array, out index);

        }

        public static double Maximum(double[] array, out int index)
        {
            if (array.Length == 0)
                throw new InvalidOperationException("Can't find the Maximum of an empty array");

            index = -1;
            double max = double.MinValue;

            for (int i = 0; i < array.Length; i++)
            {
                if (double.IsNaN(array[i]))
                    continue; // ignore NaN;

                if (array[i] > max)
                {
                    max = array[i];
                    index = i;
                }
            }

            // max only stays at double.MinValue when every element was NaN. In that case the
            // result is NaN and index is -1.
            if (max != double.MinValue)
                return max;
            else
            {
                index = -1;
                return double.NaN;
            }

        }

        public static double Span(double[] array)
        {
            if (array.Length == 0)
                throw new ArgumentException("Cannot get the Span of an empty array");

            // If every element is NaN, both calls return NaN, so the span is NaN.
            return Maximum(array) - Minimum(array);
        }

        public static double Mean(double[] array)
        {
            if (array.Length == 0)
                throw new ArgumentException("Cannot get the Mean of an empty array");

            double total = 0;
            double cnt = 0;

            for (int i = 0; i < array.Length; i++)
            {
                if (double.IsNaN(array[i]))
                    continue; // ignore NaN;

                total += array[i];
                cnt++;
            }

            // When every element is NaN the count stays 0, and NaN is returned instead of dividing
            // by zero.
            if (cnt >= 1)
                return (total / cnt);
            else
                return double.NaN;
        }

        public static double Mean(int[] array)
        {
            return Stats.Mean(ArrayConvert.IntsToDoubles(array));
        }

        public static TimeSpan Mean(TimeSpan[] intervals)
        {
            // The intervals are averaged in minutes and converted back, so the result carries the
            // precision of a double number of minutes.
            double[] minutes = ArrayConvert.TimeSpansToMinutes(intervals);

            double mean = Stats.Mean(minutes);

            return TimeSpan.FromMinutes(mean);
        }

        public static double Median(double[] array)
        {
            if (array.Length == 0)
                throw new ArgumentException("Cannot get the Median of an empty array");

            // NaN entries are left out, as the other statistics ignore them, and the rest is
            // sorted on a copy so the caller's array keeps its order.
            double[] arrayCopy = Array.FindAll(array, d => !double.IsNaN(d));
            int arrayLength = arrayCopy.Length;
            if (arrayLength == 0)
                return double.NaN;
            Array.Sort(arrayCopy);

            double median;

            // arrayLength / 2 * 2 equals arrayLength only for even lengths, because integer
            // division drops the remainder.
            if (arrayLength / 2 * 2 == arrayLength)
            {
                //if the array has an even number of 
                //elements, get the average of the middle
                //two elements
                median = (arrayCopy[arrayLength / 2] + arrayCopy[arrayLength / 2 - 1]) / 2.0;
            }
            else
            {
                median = arrayCopy[arrayLength / 2];
            }
            return median;
        }

        public static double Pecentile(double[] array, double percentile)
        {

            int arrayLength = array.Length;

            if (arrayLength == 0)
            {
                throw new ArgumentOutOfRangeException("Cannot get percentile of empty array");
            }

            // NaN entries are left out, as in Median, and the rest is sorted on a copy so the
            // caller's array keeps its order.
            double[] arrayCopy = Array.FindAll(array, d => !double.IsNaN(d));
            arrayLength = arrayCopy.Length;
            if (arrayLength == 0)
                return double.NaN;
            Array.Sort(arrayCopy);

            //Find the index of the desired percentile
            double rank = (percentile / 100) * (arrayLength - 1);
            // indexHigh is the index above rank, its ceiling. For 5 values and percentile 30, rank
            // is 1.2, so indexLow is 1, indexHigh is 2 and fraction is 0.2, which gives the second
            // sorted value plus a fifth of the step to the third.
            int indexLow = (int)rank;
            int indexHigh = (int)Math.Ceiling(rank);
            double fraction = rank - indexLow;
            double arrayValLow = arrayCopy[indexLow];
            double arrayValHigh = arrayCopy[indexHigh];

            //calculate the desired percentile 
            double difference = arrayValHigh - arrayValLow;
            double percentileValue = arrayValLow + fraction * difference;
            return percentileValue;
        }

        public static double Mode(double[] array)
        {
            if (array.Length == 0)
                throw new ArgumentException("Cannot get the Mode of an empty array");


            IntDoubleArray intDubs = new IntDoubleArray();

            foreach (double dub in array)
            {
                bool counterFound = false;
                foreach (IntDouble intDub in intDubs)
                {
                    // Values are matched by exact equality, so nearly equal doubles are counted as
                    // different values.
                    if (intDub.D == dub)
                    {
                        intDub.I += 1;
                        counterFound = true;
                        break;
                    }
                }
                if (false == counterFound)
                    intDubs.Add(new IntDouble(1, dub));
            }

            // Starting at 1 with a strict comparison means a value must occur at least twice to
            // count. If nothing repeats the result is NaN, and on a tie the value first seen in
            // the array wins.
            int maxIn = 1;
            double value = double.NaN;
            foreach (IntDouble intDub in intDubs)
            {
                if (intDub.I > maxIn)
                {
                    maxIn = intDub.I;
                    value = intDub.D;
                }
            }

            return value;
        }

        public static double StdDev(double[] array)
        {
            // This checks the raw length including NaN entries. An array with enough entries but
            // fewer than two real numbers passes here and returns NaN below.
            if (array.Length < 2) //need a minimum of two points for standard deviation, since there's (array.Length - 1)
                throw new ArgumentException("Cannot get the StdDev of an array length < 2");

            //Calculate the total variance
            //The variance for a sample set is the sum of the
            //squares of the difference of each point and the
            //mean divided by the number of points in the set minus one.
            double totalvariance = 0;
            double mean = Stats.Mean(array);
            double cnt = 0;

            for (int i = 0; i < array.Length; i++)
            {
                if (double.IsNaN(array[i]))
                    continue; // ignore NaN;

                totalvariance += (array[i] - mean) * (array[i] - mean);
                cnt++;
            }

            // The sample formula divides by cnt - 1, so at least two non-NaN values are needed.
            if (cnt >= 2)
                return Math.Sqrt(totalvariance / (cnt - 1));
            else
                return double.NaN;

            
        }

        public static double StdDev(int[] array)
        {
            return Stats.StdDev(ArrayConvert.IntsToDoubles(array));
        }

        public static TimeSpan StdDev(TimeSpan[] intervals)
        {
            // The spread is computed in minutes and converted back to a TimeSpan of the same unit.
            double[] doubles = ArrayConvert.TimeSpansToMinutes(intervals);

            double stdev = Stats.StdDev(doubles);

            return TimeSpan.FromMinutes(stdev);

        }

        public static double CoeffVariation(double[] array)
        {
            // The result is NaN whenever either part is NaN, and infinite or very large when the
            // mean is zero or near zero.
            return (Stats.StdDev(array) / Stats.Mean(array));
        }

        public static double Noise(double[] array)
        {
            double[] diffs = DataAnalysis.GetDifferences(array);
            // The spread is taken over differences between neighbouring values, so slow trends in
            // the series add little to it.
            return (0.707 * Stats.StdDev(diffs));
        }

        public static double MaxDifference(double[] array)
        {
            double[] diffs = DataAnalysis.GetAbsDifferences(array);
            // The differences are absolute, so this is the largest step in either direction.
            return (Stats.Maximum(diffs));
        }

        /// <summary>
        /// Sample pairs and the neighbours of the last requested x, as Interpolator keeps them.
        /// </summary>
        internal struct Data
        {
            internal System.Collections.ArrayList X;
            internal System.Collections.ArrayList Y;
            internal double Lo;
            internal double Hi;
            internal double YLo;
            internal double YHi;
        }
    }
}
