using System;
using System.Collections;

namespace SysaVan
{
	/// <summary>
	/// A structure for Sample
	/// </summary>
	public struct Sample
	{
		/// <summary>
		/// Timestamp of a measurement
		/// </summary>
		public DateTime Timestamp;

		/// <summary>
		/// Value at a given timestamp
		/// </summary>
		public double Value;

		/// <summary>
		/// Constructor of a Sample class
		/// </summary>
		/// <param name="timestamp">timestamp of a measurement or data</param>
		/// <param name="value">Value of the given data</param>
		/// <example>Sample a = new Sample(DateTime.Now, 123);</example>
		public Sample(DateTime timestamp, double value)
		{
			this.Timestamp = timestamp;
			this.Value = value;
		}
	}

	/// <summary>
	/// A class of time series analysis.
	/// The dates of the array must be in ascending order.
	/// </summary>
	/// <example>TimeSeries tm = new TimeSeries();</example>
	public class TimeSeries
	{
		/// <summary>
		/// Samples are kept in insertion order and are never sorted, so callers must add them in
		/// ascending time; StartTime, EndTime and TimeSpanned read only the first and last entries.
		/// </summary>
		private ArrayList samples;

		/// <summary>
		/// Constructor of a TimeSeries class
		/// </summary>
		public TimeSeries()
		{
			samples = new ArrayList();
		}

		/// <summary>
		/// Add a Sample to the series
		/// </summary>
		/// <param name="sample">sample to add</param>
		/// <example>tm.Add(new Sample(DateTime.Now, 123));</example>
		public void Add(Sample sample)
		{
			lock (samples)
			{
				samples.Add(sample);
			}
		}

		/// <summary>
		/// Add a Sample to the series
		/// </summary>
		/// <param name="timestamp">timestamp of the sample</param>
		/// <param name="value">value of the sample</param>
		/// <example>tm.Add(DateTime.Now, 123);</example>
		public Sample Add(DateTime timestamp, double value)
		{
			Sample sample = new Sample(timestamp, value);
			Add(sample);
			return sample;
		}

		/// <summary>
		/// Add a Sample to the series
		/// </summary>
		/// <param name="oaDate">Date as double</param>
		/// <param name="value">value of the sample</param>
		/// <example>tm.Add(41679.7076388889, 123);</example>
		public Sample Add(double oaDate, double value)
		{
			// The double is read as an OLE Automation date, meaning days since the OLE epoch with
			// the time of day as the fractional part.
			Sample sample = new Sample(DateTime.FromOADate(oaDate), value);
			Add(sample);
			return sample;
		}

		/// <summary>
		/// Gets Sample with a given index.
		/// </summary>
		/// <param name="index">The index</param>
		/// <returns>Sample</returns>
		public Sample this[int index]
		{
			get { return (Sample)samples[index]; }
		}

		/// <summary>
		/// Gets the number of samples in the series
		/// </summary>
		public int Count
		{
			get { return samples.Count; }
		}

		/// <summary>
		/// Gets Sample timestamps as an array
		/// </summary>
		/// <returns>DateTime[] array of timestamps</returns>
		public DateTime[] GetTimestampsArray()
		{
			// Count and the indexer are read several times inside the loop, so the lock holds the
			// length steady against other code that also locks on this list.
			lock (samples)
			{
				DateTime[] ret = new DateTime[Count];
				for (int t = 0; t < Count; t++)
				{
					ret[t] = this[t].Timestamp;
				}
				return ret;
			}
		}

		/// <summary>
		/// Gets Sample timestamps as an array of Double
		/// </summary>
		/// <returns>Double[] array of timestamps</returns>
		public double[] GetOADatesArray()
		{
			// The OA-date form matches the X values that GetPointPairList produces.
			lock (samples)
			{
				double[] ret = new double[Count];
				for (int t = 0; t < Count; t++)
				{
					ret[t] = this[t].Timestamp.ToOADate();
				}
				return ret;
			}
		}

		/// <summary>
		/// Gets Sample values as an array
		/// </summary>
		/// <returns>double[] array of values</returns>
		public double[] GetValuesArray()
		{
			lock (samples)
			{
				double[] ret = new double[Count];
				for (int t = 0; t < Count; t++)
				{
					ret[t] = this[t].Value;
				}
				return ret;
			}
		}

		/// <summary>
		/// Clears the series of all Samples
		/// </summary>
		public void Clear()
		{
			// Clear and Add lock the list like the readers do; Compress calls both inside its own
			// lock, which the same thread may take again.
			lock (samples)
			{
				samples.Clear();
			}
		}

		/// <summary>
		/// Reduce the length of a time series
		/// </summary>
		/// <param name="newLength"></param>
		public void Compress(int newLength)
		{
			lock (samples)
			{
				if (Count == 0) throw new ArgumentOutOfRangeException("The time series is empty.");
				if (newLength > Count) throw new ArgumentOutOfRangeException("The new length must not exceed the current length.");
				// Timestamps and values are compressed separately to the same length, so each pair
				// stays matched by position.
				double[] oaDates = ArrayConvert.Compress(GetOADatesArray(), newLength);
				double[] values = ArrayConvert.Compress(GetValuesArray(), newLength);
				// The old samples are cleared only after both compressed arrays have been built.
				Clear();
				for (int t = 0; t < newLength; t++)
				{
					// Timestamps go through OA dates here, so any precision that OA dates do not
					// keep is lost.
					Add(oaDates[t], values[t]);
				}
			}
		}

		/// <summary>
		/// Crops the series with given startindex and length.
		/// </summary>
		/// <param name="startIndex">The startindex of the new series in the old one</param>
		/// <param name="length">The length of the series in samples</param>
		/// <example>tm.Trim(10000, 100);</example>
		public void Trim(int startIndex, int length)
		{
			lock (samples)
			{
				// A negative length passes this check and yields an empty series, and a zero
				// length also clears it.
				if (startIndex < 0 || startIndex + length > Count) throw new ArgumentOutOfRangeException("The requested cropping range is out of bounds.");
				ArrayList series = new ArrayList();

				for (int t = 0; t < length; t++)
				{
					series.Add(samples[startIndex + t]);
				}

				// The list is refilled only after the copy is complete, so a failure while copying
				// leaves the old series untouched; it stays the same object, so every thread
				// keeps locking the one list.
				samples.Clear();
				samples.AddRange(series); // When all has gone ok.
			}
		}

		#region Misc Methods & Functions

		/// <summary>
		/// Estiates the sampling interval. This is done by deviding the whole time span with the amount of samples.
		/// </summary>
		/// <example>TimeSpan timeSpan = tm.SamplingInterval</example>
		public TimeSpan SamplingInterval
		{
			get
			{
				lock (samples)
				{
					if (Count < 2)
						throw new Exception("Time series needs at least 2 samples");
					// With N samples there are N - 1 gaps, e.g. 5 samples over 60 s give 15 s; the
					// tick division truncates toward zero.
					return new TimeSpan(TimeSpanned.Ticks / (Count - 1));
				}
			}
		}

		/// <summary>
		/// Gets the Time span of this series.
		/// </summary>
		/// <example>TimeSpan timeSpan = tm.TimeSpanned</example>
		public TimeSpan TimeSpanned
		{
			get
			{
				lock (samples)
				{
					// One or zero samples give a zero span rather than an error, while
					// SamplingInterval throws in that case.
					if (Count < 2)
						return TimeSpan.Zero;
					return this[Count - 1].Timestamp.Subtract(this[0].Timestamp);
				}
			}
		}

		/// <summary>
		/// Gets the starttime of this timeseries
		/// </summary>
		/// <example>DateTime dt = tm.StartTime</example>
		public DateTime StartTime
		{
			get
			{
				lock (samples)
				{
					if (Count == 0)
						throw new Exception("Time series is empty");
					return this[0].Timestamp;
				}
			}
		}

		/// <summary>
		/// Gets the endtime of this timeseries
		/// </summary>
		/// <example>DateTime dt = tm.EndTime</example>
		public DateTime EndTime
		{
			get
			{
				lock (samples)
				{
					if (Count == 0)
						throw new Exception("Time series is empty");
					return this[Count - 1].Timestamp;
				}
			}
		}

		/// <summary>
		/// Gets the points as ZedGraph point pair 
		/// Requires ZedGraph
		/// </summary>
		/// <returns>PointPairList</returns>
		/// <example>PointPairList = tm.GetPointPairList</example>
		public ZedGraph.PointPairList GetPointPairList()
		{
			lock (samples)
			{
				ZedGraph.PointPairList list = new ZedGraph.PointPairList();
				// X is the OA date of the timestamp, so the chart axis has to treat X as a date in
				// that format.
				foreach (Sample sample in samples)
				{
					list.Add(new ZedGraph.PointPair(sample.Timestamp.ToOADate(), sample.Value));
				}
				return list;
			}
		}

		#endregion

		/// <summary>
		/// The history and settings of a lead-lag filter: last input and output, a gain or ratio,
		/// and two times.
		/// </summary>
		internal struct LeadLagState
		{
			internal double X1;
			internal double Y1;
			internal double K;
			internal TimeSpan T1;
			internal TimeSpan T2;
		}
	}
}
