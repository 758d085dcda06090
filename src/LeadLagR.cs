using System;
using ZedGraph;

namespace SysaVan
{
	/// <summary>
	/// This component provides a discrete lead-lag calculation
	/// </summary>
	public class LeadLagR
	{
		#region Data Members

		TimeSeries.LeadLagState data;

		#endregion

		#region Constructors and Initialize

		/// <summary>
		/// Default constructor with lag = 0, lead-lag ratio = 1.0.
		/// </summary>
		public LeadLagR() : this(1.0, new TimeSpan(0), TimeSpan.FromSeconds(1.0)) {}

		/// <summary>
		/// Constructor with user specified lag, lead-lag ratio, and scan interval
		/// </summary>
		/// <param name="ratio">the ratio of lead time to lag time</param>
		/// <param name="lagTime">the lag time</param>
		/// <param name="scanInterval">the amount of time between samples</param>
		public LeadLagR(double ratio, TimeSpan lagTime, TimeSpan scanInterval)
		{
			// Ratio is kept in K, lag time in T1 and scan interval in T2, so GetNextOutput reads
			// them from these slots.
			this.Ratio        = ratio;
			this.LagTime      = lagTime;
			this.ScanInterval = scanInterval;

			// The history starts at zero, so a nonzero first input produces a step response rather
			// than a settled one.
			this.Initialize(0.0);
		}

		/// <summary>
		/// Sets output to specified value
		/// </summary>
		/// <param name="initVal">Initial value</param>
		public void Initialize(double initVal)
		{
			data.X1 = initVal;
			data.Y1 = initVal;
		}

		#endregion

		#region Algorithm

		/// <summary>
		/// Get next scanner-time output
		/// </summary>
		/// <param name="input"></param>
		/// <returns></returns>
		public double GetNextOutput(double input)
		{
			double output;

			double lag, scan;

			// The lead time is derived as ratio times lag. For example, ratio 2 with a 1000 ms lag
			// gives a 2000 ms lead.
			double xLead  = data.K * data.T1.TotalMilliseconds; 

			lag = data.T1.TotalMilliseconds;

			scan = data.T2.TotalMilliseconds;

			double ts     = 1.0;

			// Example: lag 1000 ms, scan 1000 ms, ratio 2 gives 0.5*Y1 + 1.5*input - 1.0*X1.
			output = data.Y1 * lag / (lag + scan) + ts*input * (xLead + scan) / (lag + scan) - ts*data.X1 * xLead / (lag + scan);

			// The raw input and the output are stored as history for the next scan.
			data.X1 = input;
			data.Y1 = output;

			return output;
		}
		#endregion

		#region Members

		/// <summary>
		/// The Lead/Lag ratio to be applied in calculation 
		/// </summary>
		public double Ratio
		{
			get { return data.K; }
			set { data.K = value; }
		}

		/// <summary>
		/// The Lag Time to be applied in calculation 
		/// </summary>
		public TimeSpan LagTime
		{
			get { return data.T1; }
			set { data.T1 = value; }
		}

		/// <summary>
		/// The Scan Interval to be applied in calculation 
		/// </summary>
		public TimeSpan ScanInterval
		{
			get { return data.T2; }
			set { data.T2 = value; }
		}

		#endregion
	}
}
