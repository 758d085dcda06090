using System;
using System.Windows.Forms;
using ZedGraph;

namespace SysaVan
{
	/// <summary>
	/// This component provides a discrete lead-lag calculation
	/// </summary>
	public class LeadLag
	{
		#region Data Members

		TimeSeries.LeadLagState data;

		#endregion

		#region Constructor, Dispose, and Initialize

		/// <summary>
		/// Default constructor
		/// </summary>
		public LeadLag()
		{
			// Gain defaults to 1 so the returned output equals the filter state until another gain
			// is set.
			this.Gain     = 1.0;
			this.LeadTime = new TimeSpan(0);
			this.LagTime  = new TimeSpan(0);

			data.X1 = 0.0;  // last input
			data.Y1 = 0.0;  // last output
		}

		/// <summary>
		/// Constructor with user supplied gain, lead time, and lag time
		/// </summary>
		/// <param name="gain"></param>
		/// <param name="leadTime"></param>
		/// <param name="lagTime"></param>
		public LeadLag(double gain, TimeSpan leadTime, TimeSpan lagTime)
		{
			this.Gain     = gain;
			this.LeadTime = leadTime;
			this.LagTime  = lagTime;

			data.X1 = 0.0;  // last input
			data.Y1 = 0.0;  // last output
		}

		/// <summary>
		/// Sets output to specified value
		/// </summary>
		/// <param name="initVal">Initial value</param>
		public void Initialize(double initVal)
		{
			data.X1 = initVal;  // last input
			data.Y1 = initVal;  // last output
		}
		#endregion

		#region Algorithm

		/// <summary>
		/// Get scanner time next output
		/// </summary>
		/// <param name="input"></param>
		/// <param name="scanInterval"></param>
		/// <returns></returns>
		public double GetNextOutput(double input, TimeSpan scanInterval)
		{
			double output;

			// Lead, lag and scan are all in milliseconds, so only their ratios matter to the
			// result.
			double ldTime = data.T1.TotalMilliseconds;

			double lgTime = data.T2.TotalMilliseconds; 
			
			double tScan  = scanInterval.TotalMilliseconds;

			double denom  = (lgTime + tScan);

			// With zero lag and a zero scan interval there is no time base, so the input passes
			// straight through.
			if (denom == 0.0)
				output = input;
			else
				output = data.Y1 *lgTime / denom + input * (ldTime + tScan) / denom - data.X1 * ldTime / denom;

			// X1 and Y1 keep the ungained output, so changing Gain rescales later returns without
			// disturbing the filter history.
			data.X1 = input;
			data.Y1 = output;

			// Gain scales only the returned value.
			return output*data.K;
		}

		#endregion

		#region Members

		/// <summary>
		/// The Gain to be applied to all calculated results
		/// </summary>
		public double Gain
		{
			get { return data.K; }
			set { data.K = value; }
		}

		/// <summary>
		/// The Lead Time to be applied in calculation 
		/// </summary>
		public TimeSpan LeadTime
		{
			get { return data.T1; }
			set { data.T1 = value; }
		}

		/// <summary>
		/// The Lag Time to be applied in calculation 
		/// </summary>
		public TimeSpan LagTime
		{
			get { return data.T2; }
			set { data.T2 = value; }
		}

		#endregion

	}
}
