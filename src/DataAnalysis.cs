/*
 * Static helpers for analysing sampled series held in double arrays: finding a step, where a
 * target value is crossed, the nearest value, the steepest slope and zero crossings, plus
 * differencing, NaN filling, standardising, histograms and counting flat runs. The methods share
 * no state; each reads its input and returns an index or a new array. Several locators build on
 * GetDifferences, and noise, range, mean, deviation, span and minimum come from Stats.
 */
using System;
using System.Collections;

namespace SysaVan
{
	/// <summary>
	/// Summary description for DataAnalysis.
	/// </summary>
	public class DataAnalysis
	{
		/// <summary>
		/// Returns the index just before the first adjacent jump larger than six times the noise,
		/// or throws when there are fewer than 3 points or no jump is found. If that threshold
		/// exceeds Stats.MaxDifference, it drops to 0.999 of it. For example, with 1,1,5,5 and
		/// threshold 2, the loop stops at i=2 and returns 1.
		/// </summary>
		public static  int LocateStepChange(double[] array)
		{
			if(array.Length<3)
				throw new Exception("Array must be at least 3 points");
			if(array.Length == 2)
			{
				if(array[0] == array[1])
					throw new Exception("First two points must be different");
				return 0;
			}
			double noise =0.0;
			if(array.Length > 1)
				noise = Stats.Noise(array);
			double range = Stats.MaxDifference(array);
			if(Double.IsNaN(noise))
				throw new Exception("Noise is not a number");
			if(noise == 0.0)
				throw new Exception("Noise cannot be 0");
			double thr = 6.0*noise;
			if(thr > range)
				thr = range * 0.999;
			int i=1;
			double diff;
			for(;i<array.Length;i++)
			{
				diff = Math.Abs(array[i] - array[i-1]);
				if(diff > thr)
					break;
			}
			if(i == array.Length)
				throw new Exception("Step not detected");
			return i - 1;
		}
		
		public static  double InterpolatePosition(double target, 
			double[] array)
		{
			return InterpolatePosition(target,array,false);
		}
		
		/// <summary>
		/// Looks for a pair (i, i+1) that brackets the target while rising or falling, or whose two
		/// values both equal it, and returns a fractional index. For 0,10,20 and target 15, the
		/// loop stops at i=1, and the fraction (15-10)/(20-10) gives 1.5. With lastOccurrence set,
		/// the scan keeps the last matching pair instead of the first.
		/// </summary>
		public static double InterpolatePosition(double target, double[] array, bool lastOccurrence)
		{
			int bs = -1;
			int i=0;
			for(;i<array.Length-1;i++)
			{
				if(array[i] < target)
				{
					if(array[i+1] >= target)
					{
						bs = i;
						if(!lastOccurrence)
							break;
					}
				}
				if(array[i] <= target)
				{
					if(array[i+1] > target)
					{
						bs = i;
						if(!lastOccurrence)
							break;
					}
				}
				if(array[i] > target)
				{
					if(array[i+1] <= target)
					{
						bs = i;
						if(!lastOccurrence)
							break;
					}
				}
				if(array[i] >= target)
				{
					if(array[i+1] < target)
					{
						bs = i;
						if(!lastOccurrence)
							break;
					}
				}
				if(array[i] == target)
				{
					if(array[i+1] == target)
					{
						bs = i;
						if(!lastOccurrence)
							return i;
					}
				}
				
			}            
			if(bs == -1)
				return Double.NaN; //They never intersect
			// An equal pair would make the divisor below zero, so the whole index is returned
			// instead.
			if(array[bs] == array[bs+1])
				return bs; // the last bracketing pair equals target on both sides

			double	fraction = (target - array[bs] )/ (array[bs+1] - array[bs]);
			return bs + fraction;  
		}
		
		/// <summary>
		/// Ties go to the first index with &lt; and to the last with &lt;=, so for 1,3,1 and target
		/// 1 the result is 0 or 2. An empty array returns -1.
		/// </summary>
		public static int LocateClosest(double target, double[] array, bool lastOccurrence)
		{
			double minDiff = Double.MaxValue;
			double diff;
			int bs = -1;
			for(int i=0;i<array.Length;i++)
			{
				diff = Math.Abs(target - array[i]);
				if(lastOccurrence)
				{
					if(diff <= minDiff)
					{
						bs = i;
						minDiff = diff;
					}
				}
				else if(diff < minDiff)
				{
					bs = i;
					minDiff = diff;
				}
			}
			return bs;
		}
		public static  int LocateMaxSlope(double[] array)
		{
			return LocateMaxSlope(array,0);
		}
		
		/// <summary>
		/// A dir of zero ranks absolute differences, positive picks the steepest rise and negative
		/// the steepest fall. Index k refers to the step from sample k to k+1.
		/// </summary>
		public static int LocateMaxSlope(double[] array, double dir)
		{
			int bs;
			if(dir == 0.0)
			{
				double[] absDif = DataAnalysis.GetAbsDifferences(array);
				bs = Max(absDif);		
			}
			else
			{
				double[] dif = DataAnalysis.GetDifferences(array);
				if(dir > 0.0)
					bs = Max(dif);
				else
					bs = Min(dif);
			}   
		
			return bs;
		}	
		
		/// <summary>
		/// Returns -1 for an empty array, and ties keep the first index.
		/// </summary>
		static int Max(double[] d)
		{
			int bs = -1;
			double maxDif = Double.MinValue;
			for(int i=0;i<d.Length;i++)
			{
				if(d[i] > maxDif)
				{
					bs = i;
					maxDif = d[i];
				}
	
			}
			return bs;
		}
		
		static int Min(double[] d)
		{
			int bs = -1;
			double minDif = Double.MaxValue;
			for(int i=0;i<d.Length;i++)
			{
				if(d[i] < minDif)
				{
					bs = i;
					minDif = d[i];
				}
			}
			return bs;
		}	
		
		public static double[] GetDifferences(double[] array)
		{   
			if(array.Length < 2)
				return new double[0];
			double[] dif = new double[array.Length-1];
			for(int i=0;i<array.Length-1;i++)
			{
				dif[i] = array[i+1] - array[i];									
			}	
			return dif;
		}

		public static double[] GetDifferences(int[] array)
		{
			return GetDifferences(ArrayConvert.IntsToDoubles(array));
		}

		public static double[] GetAbsDifferences(double[] array)
		{
			double[] dif = GetDifferences(array);
			double[] absDif = new double[dif.Length];
			for(int i=0;i<array.Length-1;i++)
				absDif[i] = Math.Abs(dif[i]);
			return absDif;
		}
		/// <summary>
		/// Fills each NaN with the previous real value, and leading NaNs take the first real value.
		/// For NaN,2,NaN,5 the result is 2,2,2,5, and an array of only NaNs becomes zeros.
		/// </summary>
		public static double[] RemoveNaNs(double[] array)
		{
			double[] retArray = new double[array.Length];
			double lastValue = Double.NaN;
			foreach(double d in array)
			{
				if(!Double.IsNaN(d))
				{
					lastValue = d;
					break;
				}
			}
			if(Double.IsNaN(lastValue))
			{
				for(int i=0;i<array.Length;i++)
					retArray[i] = 0.0;
				return retArray;
			}
			for(int i=0;i<array.Length;i++)
			{
				if(Double.IsNaN(array[i]))
					retArray[i] = lastValue;
				else
				{
					retArray[i] = array[i];
					lastValue = array[i];
				}
			}
			
			return retArray;
		}
		public static  int FirstZeroCrossing(double[] array)
		{
			int[] zc=ZeroCrossings(array,1);
			return zc.Length == 0 ? 0 : zc[0];
		}
		
		public static int[] ZeroCrossings(double[] array)
		{
			return ZeroCrossings(array,Int32.MaxValue);
		}
		
		
		/// <summary>
		/// Records i+1, the first sample at or past zero. A zero sample is neither below nor above
		/// zero, so it cannot start a crossing: -1,0,1 gives [1] only.
		/// </summary>
		public static int[] ZeroCrossings(double[] array, int maxCount)
		{
			if(array.Length < 2)
				return new int[0];
			
			ArrayList al=new ArrayList();
			for(int i=0;i<array.Length-1;i++)
			{
				
				if(array[i] < 0.0)
				{
					if(array[i+1] >= 0.0)
						al.Add(i+1);
				}
				else if(array[i] > 0.0)
				{	
					if(array[i+1] <= 0.0)
						al.Add(i+1);
				}
				if(al.Count >= maxCount)
					break;
			}
			int[] zc= (int[])al.ToArray(typeof(int));
			return zc;
		}
		
		public static double[] Normalize(double[] array)
		{
			double[] ret = new double[array.Length];
			double mean = Stats.Mean(array);
			double stdDev = Stats.StdDev(array);
			for(int i=0;i<array.Length;i++)
			{
				ret[i] = (array[i] - mean) / stdDev;
			}
			return ret;
		}
		
		/// <summary>
		/// Uses the rounded square root of the count as the bin count, so 10 points give 3 bins.
		/// </summary>
		public static int[] Histogram(double[] array)
		{
			int numBins = (int)(Math.Sqrt(array.Length)+0.5);
			return Histogram(array,numBins);
		}
		public static int[] Histogram(double[] array, int binCount)
		{
			int[] ret = new int[binCount];
			if(binCount == 0)
				return ret;

			double span = Stats.Span(array);
			double min = Stats.Minimum(array);
			if(Double.IsNaN(span))
				return ret;
			if(Double.IsNaN(min))
				return ret;
	        
			if(span == 0.0)
			{
				ret[binCount/2] = array.Length;
				return ret;
			}
	        
			for(int i=0;i<array.Length;i++)
			{
				if(Double.IsNaN(array[i]))
					continue;
                
				// The maximum maps to binCount and is folded into the last bin. With min 0, span
				// 10 and 4 bins, the value 10 maps to 4, while 2.5 maps to bin 1.
				int index = (int)((array[i] - min) / span * binCount);
				if(index == binCount)
				{
					ret[binCount-1]++;
					continue;
				}
				
				ret[index]++;                
			}
			return ret;
		}		
		
		/// <summary>
		/// Counts the samples that lie in runs of equal neighbours at least threshold long, with i
		/// marking the start of a run. For 1,1,1,2,3,3 and threshold 2, the result is 3+2=5.
		/// </summary>
		public static int CountFlatPoints(double[] array, int threshold)
		{
			if(array.Length == 0)
				return 0;
			if(threshold <2)
				threshold = 2;
	
			int count = 0;
			int i=0;
			int j;
			int diff;
			for(j=0;j<array.Length;j++)
			{
				if(array[j] != array[i])
				{
					diff = j - i;
					if(diff >= threshold)
						count+=diff;
					i = j;
				}
			}
   
   
			// The loop never closes the final run, so it is measured here from its start to the
			// last index.
			j--;
			if(array[j] != array[i])
				return count;
			diff = j - i + 1;
			if(diff >= threshold)
				count+=diff;
			return count;
		}
	}
}
