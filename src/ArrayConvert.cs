using System;

namespace SysaVan
{
	/// <summary>
	/// This class provides utility functions to convert numeric array types.
	/// </summary>
	public class ArrayConvert
	{
		/// <summary>
		/// Convert an array of ints to doubles.
		/// </summary>
		public static double[] IntsToDoubles(int[] array)
		{
			double[] bars;

			bars = new double[array.Length];

			for(int x=0;x<array.Length;x++)
			{
				bars[x] = array[x];
			}

			return bars;
		}

		/// <summary>
		/// Convert an array of TimeSpans to an array of minutes in doubles.
		/// </summary>
		public static double[] TimeSpansToMinutes(TimeSpan[] intervals)
		{
			double[] bars;

			bars = new double[intervals.Length];

			for(int x=0;x<intervals.Length;x++)
			{
				bars[x] = intervals[x].TotalMinutes;
			}

			return bars;
		}

		/// <summary>
		/// Returns a subarray of the supplied array.
		/// </summary>
		/// <param name="array">the array to sample</param>
		/// <param name="startIndex">the start of the subarray</param>
		/// <param name="length">the length of the subarray</param>
		public static double[] Subarray(double[] array, int startIndex, int length)
		{
			double[] subarray;

			// Only the end of the range is checked here.
			if(startIndex + length > array.Length)
				throw new ArgumentOutOfRangeException("Space.SysaVan.ArrayConvert.Subarray");

			subarray = new double[length];

			for(int x=0;x<length;x++)
			{
				subarray[x] = array[startIndex + x];
			}

			return subarray;
		}

		/// <summary>
		/// Compress the data given to the supplied number of points.
		/// </summary>
		/// <param name="array">the data to compress</param>
		/// <param name="newLength">the number of elements to return</param>
		public static double[] Compress(double[] array, int newLength)
		{
			if(array.Length == 0)
				throw new ArgumentOutOfRangeException("VelvoniaGraph Compress() called with zero length array.");

			// The result can never have more points than the input.
			if(newLength > array.Length)
				throw new ArgumentOutOfRangeException("VelvoniaGraph Compress() called with 'newLength' bigger than the 'array'.");

			double[] bars = new double[newLength];

			double range;
			if(newLength == 0)
			{ 
				return bars;
			}
			else
			{
				// Each output point covers range input elements. For example, 10 points compressed
				// to 4 gives range 2.5, so point 1 covers positions 2.5 to 5.0.
				range = (double)array.Length / (double)newLength;
			}

			for(int x=0;x<newLength;x++)
			{
				// Average returns a weighted sum over the span, so dividing by range turns it into
				// a mean.
				bars[x] = (Average(array,x * range, (x + 1) * range)) / range;
			}

			return bars;
		}

		private static double Average(double[] bars, double start, double stop)
		{
			double tmp = 0;
			// Whole elements from s to f-1 are added in full. The partial elements at either end
			// are added in proportion to how much of them lies inside the span.
			int s = (int)Math.Ceiling(start);
			int f = (int)Math.Floor(stop);
			// This is the share of element s-1 that lies inside the span. With start 2.5 and s 3,
			// half of element 2 is counted.
			double head = s - start;
			double tail = stop - f;

			for(int x=s;x<f;x++)
			{
				tmp += bars[x];
			}

			if(s > 0)
				tmp += head * bars[s - 1];

			if(f < bars.Length)
				tmp += tail * bars[f];

			return tmp;
		}
	}
}
