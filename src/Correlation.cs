using System;
using System.Collections;

namespace SysaVan
{
	/// <summary>
	/// Provides correlation calculations
	/// </summary>
	public class Correlation
	{
		/// <summary>
		/// Calculates the autocorrelation of an array of data
		/// </summary>
		/// <param name="array">array of input data</param>
		/// <returns>array of autocorrelation outputs</returns>
		static public double[] AutoCorrelation(double[] array)
		{
			// By default this computes a quarter of the array length in lags, with compensation
			// and no crossing limit. Arrays shorter than four give no lags.
			return AutoCorrelation(array, array.Length/4, true, 0);
		}

		/// <summary>
		/// Calculates the autocorrelation of an array of data
		/// </summary>
		/// <param name="array">array of input data</param>
		/// <param name="maxLags">maximum lags to calculate</param>
		/// <param name="compensate">whether to compensate for the drop in number of 
		/// elements used in calculation at each lag step</param>
		/// <param name="maxCrossings">maximum number of +/- zero crossings</param>
		/// <returns>array of autocorrelation outputs</returns>
		static public double[] AutoCorrelation(double[] array, int maxLags, bool compensate, int maxCrossings)
		{
			double [] x = array;
			int Xlen = array.Length;

			// validate input
			if (array.Length <= 0)
				throw new ArgumentOutOfRangeException("Array Length");
			// maxLags may equal the length. Since lag stays below maxLags, Xlen - lag is at least
			// 1 in the compensation divisor.
			if (maxLags > Xlen)
				throw new ArgumentOutOfRangeException("max Lags");
			// Zero means the crossing count never stops the loop.
			if (maxCrossings == 0)
				maxCrossings = int.MaxValue ;

			// sum of squared deviations from the mean
			double mean = Stats.Mean(array);
			if (mean.Equals(Double.NaN))    
				throw new ArgumentException("Mean value is NaN.  Will not calculate.");
			double sumSq = 0.0;
			for (int i = 0; i < Xlen; i++)
				sumSq += (x[i] - mean) * (x[i] - mean);

			// calculate autocorrelation results
			double norm;
			int i2;
			ArrayList list = new ArrayList();
			int crosscount = 0;

			for (int lag = 0; lag < maxLags; lag++)
			{
				norm = 0.0;
				for (i2 = 0; i2 < Xlen - lag; i2++)
					norm += (x[i2] - mean) * (x[i2 + lag] - mean);

				// normalize by the zero-lag sum
				if (sumSq != 0.0)
					norm /= sumSq;
				else
					norm = (Xlen - lag) / (double)Xlen;

				// compensate if asked
				if (compensate == true)
				{
					// Example: length 100 at lag 20 multiplies by 100/80 = 1.25.
					norm *= Xlen / (double)(Xlen - lag);        // energy compensation
				}

				list.Add(norm);

				// check for sign changes    
				if (lag > 0) 
				{
					// crossing from positive to negative
					if ((double)list[lag] < 0 &&
						(double)list[lag-1] >= 0)
					{
						crosscount++;
					}

					// crossing from negative to positive
					if ((double)list[lag] > 0 &&
						(double)list[lag-1] <= 0)
					{
						crosscount++;
					}

				}

				// The value that reached the limit is already in the list, so the result ends on
				// that crossing.
				if (crosscount >= maxCrossings) break;
			}

			return (double[])list.ToArray(typeof(double));
		}
	}
}
