/*
 * Wraps one line curve on a ZedGraph pane and gives it a Y axis of its own. Each constructor sets
 * defaults and then calls Init, which adds the curve and the axis to the shared pane and binds
 * them by axis index. Property setters push each change straight to the curve or the axis, so the
 * pane always matches the fields. Points are appended one at a time. The X-range helpers read the
 * first and last points, which assumes that X values arrive in ascending order. Destroy must be
 * called to take the axis, the curve and any cursor label off the pane. It also keeps the other
 * curves' axis indices valid.
 */
using System.Drawing;
using ZedGraph;

namespace SysaVan
{
	public class Trend
	{
		private double displayMin;
		private double displayMax;
		private bool visible;
		private bool yAxisVisible;
		private bool trendLineVisible;
		private int fontSize;
		private Color color;
		private GraphPane graphPane;
		private string name;
		private PointPairList points;
		private LineItem curve;
		private YAxis yAxis;
		private TextObj textObj;

		/// <summary>
		/// This constructor accepts specified display min and max values, as well as a color for the trend line.
		/// </summary>
		public Trend(GraphPane graphPane, string name, double dispMin, double dispMax, Color color)
		{
			// NaN in either display bound means autoscale that end, as SyncDisplayRange applies.
			// The defaults are written before any constructor arguments override them.
			displayMin = double.NaN;
			displayMax = double.NaN;
			visible = true;
			yAxisVisible = true;
			trendLineVisible = true;
			fontSize = 12;
			this.color = Color.Black;

			displayMin = dispMin;
			displayMax = dispMax;
			this.color = color;

			Init(graphPane, name);
		}

		/// <summary>
		/// This constructor accepts a specified color for the trend line, but dispMin and dispMax are automatically
		/// set to the range of the trend data.
		/// </summary>
		public Trend(GraphPane graphPane, string name, Color color)
		{
			displayMin = double.NaN;
			displayMax = double.NaN;
			visible = true;
			yAxisVisible = true;
			trendLineVisible = true;
			fontSize = 12;
			this.color = Color.Black;

			this.color = color;

			Init(graphPane, name);
		}

		/// <summary>
		/// This constructor assumes dispMin and dispMax are set automatically, and the trend line uses the
		/// default color.
		/// </summary>
		public Trend(GraphPane graphPane, string name)
		{
			displayMin = double.NaN;
			displayMax = double.NaN;
			visible = true;
			yAxisVisible = true;
			trendLineVisible = true;
			fontSize = 12;
			color = Color.Black;

			Init(graphPane, name);
		}

		/// <summary>
		/// Color must already be set, because AddCurve and SyncTrendLine both read it. The new axis
		/// is appended to the end of YAxisList.
		/// </summary>
		private void Init(GraphPane GraphPane, string Name)
		{
			graphPane = GraphPane;
			name = Name;
			points = new PointPairList();
			curve = GraphPane.AddCurve(Name, points, color, SymbolType.None);
			curve.Line.Width = 2f;
			curve.Line.IsAntiAlias = true;
			yAxis = new YAxis(Name);
			GraphPane.YAxisList.Add(yAxis);

			yAxis.Scale.FontSpec.Size = 10f;
			yAxis.Title.FontSpec.Size = 10f;
			yAxis.Title.Gap = 0f;

			yAxis.MajorTic.IsInside = false;
			yAxis.MinorTic.IsInside = false;
			yAxis.MajorTic.IsOpposite = false;
			yAxis.MinorTic.IsOpposite = false;
			yAxis.Scale.Align = AlignP.Inside;

			SyncTrendLine();
			SyncDisplayRange();
			// Finds this trend's axis by reference. For example, if the pane already held two Y
			// axes, the new one is at index 2 and the curve is bound to it.
			curve.YAxisIndex = GraphPane.YAxisList.FindIndex(Filter);
		}

		public void Destroy()
		{
			// Remove the yaxis, and move the curves of the later axes down one place with them:
			int index = graphPane.YAxisList.IndexOf(yAxis);
			graphPane.YAxisList.Remove(yAxis);
			foreach (CurveItem item in graphPane.CurveList)
				if (item.YAxisIndex > index)
					item.YAxisIndex--;

			// Remove the curve and its cursor text:
			graphPane.CurveList.Remove(curve);
			HideCursorText();
		}

		private bool Filter(YAxis YAxis)
		{
			// Reference comparison, so only this instance's axis matches.
			if (YAxis == yAxis)
			{
				return true;
			}
			return false;
		}

		private void SyncTrendLine()
		{
			curve.Color = color;
			yAxis.Scale.FontSpec.FontColor = color;
			yAxis.Title.FontSpec.FontColor = color;
			yAxis.Color = color;
			yAxis.MajorTic.Color = color;
			yAxis.MinorTic.Color = color;
		}

		private void SyncDisplayRange()
		{
			if (double.IsNaN(displayMin))
			{
				yAxis.Scale.MinAuto = true;
			}
			else
			{
				yAxis.Scale.Min = displayMin;
			}

			if (double.IsNaN(displayMax))
			{
				yAxis.Scale.MaxAuto = true;
			}
			else
			{
				yAxis.Scale.Max = displayMax;
			}
		}

		public string Name { get { return name; } }

		public double DisplayMin
		{ get { return displayMin; } set { displayMin = value; SyncDisplayRange(); } }

		public double DisplayMax
		{ get { return displayMax; } set { displayMax = value; SyncDisplayRange(); } }

		public Color Color
		{
			get { return color; }
			set
			{
				color = value;
				SyncTrendLine();
			}
		}

		public bool Visible
		{
			get { return visible; }
			set
			{
				visible = value;
				// The line shows only when both Visible and TrendLineVisible are true. The legend
				// label follows Visible alone.
				curve.IsVisible = visible & trendLineVisible;
				yAxis.IsVisible = visible & yAxisVisible;
				curve.Label.IsVisible = visible;
			}
		}

		public bool YAxisVisible
		{
			get { return yAxisVisible; }
			set
			{
				yAxisVisible = value;
				yAxis.IsVisible = visible & yAxisVisible;
			}
		}

		public bool TrendLineVisible
		{ get { return trendLineVisible; } set { trendLineVisible = value; curve.IsVisible = visible & trendLineVisible; } }

		public int FontSize
		{
			get { return fontSize; }
			set
			{
				fontSize = value;
				yAxis.Scale.FontSpec.Size = fontSize;
				yAxis.Title.FontSpec.Size = fontSize;
			}
		}

		public void AddPoint(double x, double y)
		{
			points.Add(x, y);
		}

		public void AddPoint(System.DateTime dt, double y)
		{
			// The DateTime is stored as an XDate double, so it is compared with other X values as
			// a number.
			points.Add(new XDate(dt), y);
		}

		/// <summary>
		/// Return the max X value in history, or NaN if there is no history.
		/// </summary>
		public double GetMaxX()
		{
			// Returns the last point's X. This is the maximum only when points were appended with
			// X in ascending order.
			if (points.Count > 0)
			{
				return points[points.Count - 1].X;
			}
			else
			{
				return double.NaN;
			}
		}

		public double GetMinX()
		{
			if (points.Count > 0)
			{
				return points[0].X;
			}
			else
			{
				return double.NaN;
			}
		}

		public double GetSpanX()
		{
			// An empty trend gives NaN from both helpers, so the span is NaN too.
			return System.Math.Abs(GetMaxX() - GetMinX());
		}

		public PointPair GetClosestPP(double x)
		{
			// Linear scan over every point. The strict < keeps the earlier point on a tie. With no
			// points the result stays null.
			PointPair closestPP = null;
			foreach (PointPair pp in points)
			{
				if (closestPP == null || System.Math.Abs(pp.X - x) < System.Math.Abs(closestPP.X - x))
				{
					closestPP = pp;
				}
			}
			return closestPP;
		}

		public double GetClosestX(double x)
		{
			PointPair pp = GetClosestPP(x);
			if (pp == null)
			{
				return double.NaN;
			}
			return pp.X;
		}

		public void ShowCursorText(double xPos, double yPos)
		{
			// Removing any earlier label first keeps at most one cursor label per trend.
			HideCursorText();

			PointPair p = GetClosestPP(xPos);
			// The value is rounded by Utils.RoundToString. With no points the label reads N/A.
			string s = p == null ? "N/A" : Utils.RoundToString(p.Y, 4);

			textObj = new TextObj(s, xPos, yPos);
			textObj.Location.AlignV = AlignV.Top;
			textObj.IsClippedToChartRect = true;
			textObj.FontSpec.Fill = new Fill(Color.White);
			textObj.FontSpec.Border.IsVisible = false;
			textObj.FontSpec.FontColor = color;
			textObj.FontSpec.Size = fontSize;

			// Text direction:
			double tooMuchToTheRight = (graphPane.XAxis.Scale.Min + graphPane.XAxis.Scale.Max) / 2d;
			if (xPos < tooMuchToTheRight)
			{
				textObj.Location.AlignH = AlignH.Left;
				textObj.FontSpec.StringAlignment = System.Drawing.StringAlignment.Near;
			}
			else
			{
				textObj.Location.AlignH = AlignH.Right;
				textObj.FontSpec.StringAlignment = System.Drawing.StringAlignment.Far;
			}

			graphPane.GraphObjList.Add(textObj);
		}

		public void HideCursorText()
		{
			// Also called by Destroy and before each new label. It may run before any label was
			// shown, while textObj is still null.
			graphPane.GraphObjList.Remove(textObj);
		}
	}
}
