using System;
using System.Collections;
using System.Drawing;
using ZedGraph;

namespace SysaVan
{
	///<summary>
	/// A Class of Generic Trends
	/// </summary>
public class TrendList
{
	private int _fontSize;
	private GraphPane _graphPane;
	private ArrayList _list;
	private LineObj _lineCursor;
	private TextObj _textCursor;

	///<summary>
	/// Create a new list, given the graph pane instance
	/// </summary>
	public TrendList( GraphPane graphPane )
	{
		_fontSize = 12;

		_graphPane = graphPane;

		_graphPane.YAxis.IsVisible = false;
		_graphPane.XAxis.Scale.FontSpec.Size = _fontSize;
		
		_graphPane.Chart.Border.IsVisible = false;
		_graphPane.Legend.FontSpec.Size = _fontSize;

		_list = new ArrayList();
	}

	///<summary>
	/// Returns the Graph Pane
	/// </summary>
	public GraphPane GraphPane { get { return _graphPane; } }
	
	///<summary>
	/// indexer, returns the Trend at the specified index
	/// </summary>
	public Trend this[int index]
	{
		get{ return (Trend) _list[index]; }
	}

	///<summary>
	/// indexer, returns the Trend with the specified name
	/// Returns null if nothing found
	/// </summary>
	public Trend this[string name]
	{
		get
		{
			foreach (Trend series in _list)
			{
				// First match wins when several trends share a name.
				if ( series.Name == name )
					return series;
			}
			return null;
		}
	}
	public System.Collections.IEnumerator GetEnumerator()
	{
		return _list.GetEnumerator();
	}

	///<summary>
	/// Returns the number of Trends in the collection.
	/// </summary>
	public int Count { get { return _list.Count; } }

	///<summary>
	/// Add a new Trend to the TrendList, specify name, front color and data range for trend
	/// </summary>
	public void AddTrend( string name, double dispMin, double dispMax, Color color )
	{	
		Trend trend = new Trend( _graphPane, name, dispMin, dispMax, color );
		_list.Add( trend );
		// Font size is set after construction so every trend matches the pane's axis and legend
		// size.
		trend.FontSize = _fontSize;
	}
	///<summary>
	/// Add a new Trend to the TrendList, specify name, and color. Range will be auto-scaled
	/// </summary>
	public void AddTrend( string name, Color color )
	{	
		Trend trend = new Trend( _graphPane, name, color );
		_list.Add( trend );
		trend.FontSize = _fontSize;
	}
	///<summary>
	/// Add a new Trend to the TrendList, specify name. Range will be auto-scaled, as will color
	/// </summary>
	public void AddTrend( string name )
	{
		Trend trend = new Trend( _graphPane, name );
		_list.Add( trend );
		trend.FontSize = _fontSize;
	}
	///<summary>
	/// Destroys the specified trend object
	/// </summary>
	public void Remove( string name )
	{
		foreach ( Trend trend in _list )
		{
			if ( trend.Name == name )
			{
				trend.Destroy();
				// Returning right after removal matters: continuing the foreach over a modified
				// ArrayList would throw.
				_list.Remove( trend );
				return;
			}
		}
		// Removing a name that is not present is an error, not a no-op.
		throw new Exception( string.Format(Strings.Trend_NotFoundFmt, name) );
	}
	///<summary>
	/// Destroys all Trend objects
	/// </summary>
	public void Clear()
	{
		// Takes index 0 each pass instead of a foreach, since the list shrinks while it is walked.
		while ( _list.Count > 0 )
		{
			Trend trend = (Trend) _list[0];
			trend.Destroy();
			_list.Remove( trend );
		}
	}

	///<summary>
	/// Show the cursor line
	/// </summary>
	/// <param name="xPos">The horizontal location of the cursor line</param>
	public void ShowCursorLine( double xPos )
	{
		// Clears any earlier cursor and labels first, so repeated calls never stack duplicate
		// objects on the pane.
		HideCursorLine();

		double yMin = _graphPane.YAxisList[0].Scale.Min;
		double yMax = _graphPane.YAxisList[0].Scale.Max;
		// The date label sits at 98% of the Y range, just below the top; each visible trend's
		// value is stacked one spacing lower.
		double yPos = yMin + (yMax - yMin) * 0.98;
		// Spacing scales with font size: a 0-100 range at font 12 gives 100 / 25 * 1.2 = 4.8 units
		// per row.
		double spacing = (yMax - yMin) / 25.0 * (_fontSize / 10.0);

		_lineCursor = new LineObj( Color.Black, xPos, yMin, xPos, yMax );
		_lineCursor.IsVisible = true;
		_lineCursor.Line.Width = 2.0F;
		_graphPane.GraphObjList.Add( _lineCursor );

			
		ShowCursorText( xPos, yPos );
		// The counter only advances for visible trends, so hidden trends leave no gap in the
		// stacked labels.
		int i = 1;
		foreach ( Trend ts in _list )
			if ( ts.Visible )
				ts.ShowCursorText( xPos, yPos - spacing * i++ );
	}
	///<summary>
	/// Hide the cursor line
	/// </summary>
	public void HideCursorLine()
	{
		_graphPane.GraphObjList.Remove( _lineCursor );
		
		foreach ( Trend ts in _list )
			ts.HideCursorText();
		
		HideCursorText();
	}

		
	///<summary>
	/// Show the cursor text
	/// </summary>
	/// <param name="xPos">The horizontal cursor line position</param>
	/// <param name="yPos">The vertical position of the text</param>
	public void ShowCursorText( double xPos, double yPos )
	{
		HideCursorText();

		// The date shown comes from the first trend's nearest point; an empty list shows the
		// empty-list text.
		PointPair pp = _list.Count == 0 ? null : ((Trend) _list[0]).GetClosestPP( xPos );
		string text;
		// pp will be null if there are no trends or no points on the curve
		if ( pp != null )
		{
			DateTime day = XDate.XLDateToDateTime( pp.X );
			text = day.ToString(Strings.DateTimeShortFormat);
		}
		else
			text = Strings.TrendList_EmptyListString;
		
		_textCursor = new TextObj( text, xPos, yPos );
		_textCursor.Location.AlignV = AlignV.Top;
		_textCursor.IsVisible = true;
		_textCursor.FontSpec.FontColor = Color.Black;
		_textCursor.FontSpec.Border.IsVisible = false;
		_textCursor.FontSpec.Fill = new Fill( Color.White );
		_textCursor.FontSpec.Size = _fontSize;
		// Left of the X-axis midpoint the label extends rightward, otherwise leftward, keeping it
		// inside the chart.
		double xMid = (_graphPane.XAxis.Scale.Min + _graphPane.XAxis.Scale.Max) / 2.0;
		if ( xPos < xMid  )
		{
			_textCursor.Location.AlignH = AlignH.Left;
			_textCursor.FontSpec.StringAlignment = StringAlignment.Near;
		}
		else
		{
			_textCursor.Location.AlignH = AlignH.Right;
			_textCursor.FontSpec.StringAlignment = StringAlignment.Far;
		}
		_graphPane.GraphObjList.Add( _textCursor );
	}

	///<summary>
	/// Hide the cursor text
	/// </summary>
	public void HideCursorText()
	{
		// Nothing to remove before the first ShowCursorText call.
		if ( _textCursor == null )
			return;
		
		_graphPane.GraphObjList.Remove( _textCursor );
	}
}
}
