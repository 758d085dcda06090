namespace SysaVan
{
	/// <summary>
	/// Holds an integer and a double value.
	/// </summary>
	public class IntDouble
	{
		private int intValue;
		private double doubleValue;

		///<summary>Create new variable that holds int and double values</summary>
		public IntDouble(int i, double d)
		{
			// The two values are stored independently; neither one is derived from the other.
			this.intValue = i;		
			this.doubleValue = d;
		}

		///<summary>Copy constructor</summary>
		public IntDouble(IntDouble intDouble)
		{
			// The copy shares no state with the source, so later changes to either object do not
			// affect the other.
			this.intValue = intDouble.intValue;
			this.doubleValue = intDouble.doubleValue;
		}

		///<summary>Gets the value as int</summary>
		public int I
		{
			get { return intValue;}
			set { intValue = value; }
		}

		///<summary>Gets the value as double</summary>
		public double D
		{
			get { return doubleValue; }
			set { doubleValue = value; }
		} 	       
	}
}
