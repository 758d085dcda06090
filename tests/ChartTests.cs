/*
 * Tests the charting layer on a ZedGraph pane: a Trend pairs one curve with its own Y axis, a
 * TrendList keeps named trends and draws a shared cursor line, and the TrendProperties dialog
 * edits a trend's limits, color and visibility. The assertions read the pane's CurveList,
 * YAxisList and GraphObjList directly, so they check what ends up on the pane. Dialog tests find
 * controls by name, press buttons with PerformClick and close warning boxes through
 * MessageBoxes.Dismiss.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using SysaVan;
using Xunit;
using ZedGraph;
using Label = System.Windows.Forms.Label;

public class TrendTests
{
	[Fact]
	public void ATrendOnAPane()
	{
		GraphPane pane = new GraphPane();
		Trend trend = new Trend(pane, "T", 0, 100, Color.Red);
		// A new GraphPane has one Y axis, so the trend's own axis is at index 1, and its curve
		// points to that index.
		YAxis axis = pane.YAxisList[1];
		CurveItem curve = pane.CurveList["T"];
		Assert.Equal(1, curve.YAxisIndex);
		Assert.Equal(Color.Red, axis.Color);
		Assert.Equal(100, axis.Scale.Max);
		// A NaN limit hands that end of the scale back to automatic scaling.
		trend.DisplayMax = double.NaN;
		Assert.True(axis.Scale.MaxAuto);
		trend.Color = Color.Blue;
		Assert.Equal(Color.Blue, curve.Color);
		trend.Visible = false;
		Assert.False(curve.IsVisible || axis.IsVisible);
		trend.Visible = true;
		trend.AddPoint(1, 10);
		trend.AddPoint(3, 1.23456);
		// The points are at X 1 and 3. Since 2.5 is 0.5 from 3 and 1.5 from 1, the later point is
		// returned, and the span is 3 − 1 = 2.
		Assert.Equal(3, trend.GetClosestPP(2.5).X);
		Assert.Equal(2, trend.GetSpanX());
		pane.XAxis.Scale.Max = 10;
		trend.ShowCursorText(3, 50);
		// The label shows 1.23456 rounded to 1.235 in the current culture, so the expected text is
		// built with ToString.
		Assert.Equal((1.235).ToString(), ((TextObj)pane.GraphObjList.Single()).Text);
		// Destroy removes the curve and the axis it added, which leaves the pane's one original Y
		// axis.
		trend.Destroy();
		Assert.Single(pane.YAxisList);
		Assert.Empty(pane.CurveList);
	}

	[Fact]
	public void VisibilityPartsAndEmptyTrends()
	{
		GraphPane pane = new GraphPane();
		Trend trend = new Trend(pane, "T");
		YAxis axis = pane.YAxisList[1];
		CurveItem curve = pane.CurveList[0];
		Assert.True(axis.Scale.MinAuto && axis.Scale.MaxAuto);
		// The axis flag is kept apart from the trend's overall visibility: showing the trend again
		// brings back the curve only.
		trend.YAxisVisible = false;
		trend.Visible = false;
		trend.Visible = true;
		Assert.True(curve.IsVisible);
		Assert.False(axis.IsVisible);
		trend.TrendLineVisible = false;
		Assert.False(curve.IsVisible);

		Assert.True(double.IsNaN(trend.GetSpanX()));
		Assert.True(double.IsNaN(trend.GetClosestX(1)));
		pane.XAxis.Scale.Max = 10;
		trend.ShowCursorText(8, 50);
		// A second call still leaves one text object, so each call replaces the last label. An
		// empty trend is labelled N/A, and at 8 on an axis ending at 10 the label is
		// right-aligned.
		trend.ShowCursorText(8, 50);
		TextObj text = (TextObj)pane.GraphObjList.Single();
		Assert.Equal("N/A", text.Text);
		Assert.Equal(AlignH.Right, text.Location.AlignH);
		trend.HideCursorText();
		Assert.Empty(pane.GraphObjList);
	}

	[Fact]
	public void ClosestPointTiesGoToTheEarlierPoint()
	{
		Trend trend = new Trend(new GraphPane(), "T", Color.Green);
		trend.AddPoint(new DateTime(2024, 1, 2), 1);
		trend.AddPoint(new DateTime(2024, 1, 4), 2);
		// The query lies exactly midway between two points a day either side, and the earlier one
		// wins. XDate X values count days, so the span is 2.
		Assert.Equal(new XDate(new DateTime(2024, 1, 2)).XLDate, trend.GetClosestX(new XDate(new DateTime(2024, 1, 3))));
		Assert.Equal(2, trend.GetSpanX());
	}
}

public class TrendListTests
{
	[Fact]
	public void AListOfTrendsWithACursorLine()
	{
		GraphPane pane = new GraphPane();
		TrendList list = new TrendList(pane);
		list.AddTrend("A", 0, 10, Color.Red);
		list.AddTrend("B", Color.Blue);
		list.AddTrend("C");
		Assert.Equal(3, list.Count);
		Assert.Equal("A", list[0].Name);
		Assert.Equal(Color.Blue, list["B"].Color);
		// An unknown name gives null instead of throwing.
		Assert.Null(list["Z"]);

		DateTime when = new DateTime(2024, 1, 2, 3, 4, 5);
		list["A"].AddPoint(when, 5);
		list["B"].AddPoint(when, 7);
		list["C"].Visible = false;
		pane.YAxis.Scale.Max = 100;
		list.ShowCursorLine(new XDate(when));
		list.ShowCursorLine(new XDate(when));
		// The line, the date, then A's and B's values one row apart; hidden C leaves no gap.
		Assert.Equal(4, pane.GraphObjList.Count);
		Assert.IsType<LineObj>(pane.GraphObjList[0]);
		Assert.Equal("2024-01-02 03:04", ((TextObj)pane.GraphObjList[1]).Text);
		// The date label sits at Y 98, with the Y axis max set to 100. Each shown trend's value
		// sits 4.8 lower than the label above it.
		Assert.Equal(new[] { 98, 93.2, 88.4 }, pane.GraphObjList.Skip(1).Select(o => Math.Round(o.Location.Y, 6)));
		list.HideCursorLine();
		Assert.Empty(pane.GraphObjList);

		list.Remove("B");
		Assert.Null(list["B"]);
		foreach (string name in new[] { "A", "C" })
			Assert.Equal(name, pane.CurveList[name].GetYAxis(pane).Title.Text);
		Assert.Equal(2, pane.CurveList.Count);
		// Clear takes every trend's curve and axis off the pane, not only the list entries.
		list.Clear();
		Assert.Equal(0, list.Count);
		Assert.Single(pane.YAxisList);
		Assert.Empty(pane.CurveList);
	}

	[Fact]
	public void UnknownNamesAndEmptyTrends()
	{
		GraphPane pane = new GraphPane();
		TrendList list = new TrendList(pane);
		// With no trends the cursor line is still drawn, and its date label reads N/A. A trend
		// without points gets the same label.
		list.ShowCursorLine(0);
		Assert.Equal("N/A", ((TextObj)pane.GraphObjList[1]).Text);
		list.AddTrend("A");
		// An unknown name throws a plain Exception that names it and leaves the list unchanged.
		Exception e = Assert.Throws<Exception>(() => list.Remove("Z"));
		Assert.Contains("Z", e.Message);
		Assert.Equal(1, list.Count);
		list.ShowCursorLine(0);
		Assert.Equal("N/A", ((TextObj)pane.GraphObjList[1]).Text);
	}
}

public class DialogTests
{
	/// <summary>
	/// Searches nested containers. Single fails the test if no control or several controls match.
	/// </summary>
	static T Find<T>(Form form, string name) where T : Control
	{
		return (T)form.Controls.Find(name, true).Single();
	}

	[Fact]
	public void TheTrendPropertiesDialog()
	{
		Trend trend = new Trend(new GraphPane(), "T", double.NaN, 100, Color.Red);
		trend.YAxisVisible = false;
		TrendProperties dialog = new TrendProperties(trend);
		dialog.Show();
		Assert.Equal("T", Find<Label>(dialog, "m_name").Text);
		// The NaN minimum shows as an empty box.
		Assert.Equal("", Find<TextBox>(dialog, "m_tbMin").Text);
		Assert.Equal("100", Find<TextBox>(dialog, "m_tbMax").Text);
		Assert.Equal(Color.Red, Find<Panel>(dialog, "m_color").BackColor);
		Assert.False(Find<CheckBox>(dialog, "m_yAxisVisible").Checked);
		Assert.True(Find<CheckBox>(dialog, "m_trendLineVisible").Checked);

		Find<TextBox>(dialog, "m_tbMin").Text = "10";
		Find<CheckBox>(dialog, "m_yAxisVisible").Checked = true;
		Find<Panel>(dialog, "m_color").BackColor = Color.Blue;
		// Apply writes the edits back to the trend and keeps the dialog open.
		Find<Button>(dialog, "m_apply").PerformClick();
		Assert.Equal(10, trend.DisplayMin);
		Assert.True(trend.YAxisVisible);
		Assert.Equal(Color.Blue, trend.Color);
		Assert.False(dialog.IsDisposed);

		// An empty maximum reads back as NaN. OK applies the edits and then disposes the dialog.
		Find<TextBox>(dialog, "m_tbMax").Text = "";
		Find<CheckBox>(dialog, "m_trendLineVisible").Checked = false;
		Find<Button>(dialog, "m_ok").PerformClick();
		Assert.True(double.IsNaN(trend.DisplayMax));
		Assert.False(trend.TrendLineVisible);
		Assert.True(dialog.IsDisposed);
	}

	[Fact]
	public void BadLimitsWarnAndKeepTheDialogOpen()
	{
		Trend trend = new Trend(new GraphPane(), "T", 0, 100, Color.Red);
		using (TrendProperties dialog = new TrendProperties(trend))
		{
			dialog.Show();
			Find<TextBox>(dialog, "m_tbMin").Text = "100";
			Find<CheckBox>(dialog, "m_yAxisVisible").Checked = false;
			// A minimum equal to the maximum gets the invalid-limits warning, and non-numeric text
			// gets an Input Warning.
			List<string> captions = MessageBoxes.Dismiss(() => Find<Button>(dialog, "m_ok").PerformClick());
			Assert.Equal("Display maximum must be greater than display minimum", captions.Single());
			Find<TextBox>(dialog, "m_tbMin").Text = "abc";
			captions = MessageBoxes.Dismiss(() => Find<Button>(dialog, "m_apply").PerformClick());
			Assert.Equal("Input Warning", captions.Single());
			Assert.False(dialog.IsDisposed);
			// Neither refused click changed the trend, not even the unrelated axis checkbox.
			Assert.Equal(0, trend.DisplayMin);
			Assert.True(trend.YAxisVisible);
		}
	}

	[Fact]
	public void ShowMinMaxOnlyHidesTheRest()
	{
		Trend trend = new Trend(new GraphPane(), "T");
		using (TrendProperties dialog = new TrendProperties(trend))
		{
			// The flag is set before Show. It hides Apply and the middle panel and narrows the
			// form from 303 to 222.
			dialog.ShowMinMaxOnly = true;
			dialog.Show();
			Assert.False(Find<Button>(dialog, "m_apply").Visible);
			Assert.False(Find<Panel>(dialog, "m_middle").Visible);
			Assert.Equal(222, dialog.Width);
		}
		using (TrendProperties dialog = new TrendProperties(trend))
		{
			dialog.Show();
			Assert.True(Find<Button>(dialog, "m_apply").Visible);
			Assert.Equal(303, dialog.Width);
		}
	}
}

public class UtilsTests
{
	[Fact]
	public void TextToNumberWithWarnings()
	{
		List<string> captions = MessageBoxes.Dismiss(() =>
		{
			// This overload returns the fallback, 1 here, with a Settings Warning for text outside
			// 0 to 10 or text that does not parse. Exponent notation parses.
			Assert.Equal(5, Utils.StringToDouble("Gain", "5", 0, 10, 1));
			Assert.Equal(1, Utils.StringToDouble("Gain", "20", 0, 10, 1));
			Assert.Equal(1, Utils.StringToDouble("Gain", "-1", 0, 10, 1));
			Assert.Equal(1000, Utils.StringToDouble("Gain", "1e3", 1));
			Assert.Equal(1, Utils.StringToDouble("Gain", "abc", 1));
		});
		Assert.Equal(Enumerable.Repeat("Settings Warning", 3), captions);

		double value = 0;
		captions = MessageBoxes.Dismiss(() =>
		{
			// The out overload returns false when it refuses. Empty text means NaN only when the
			// last argument allows it. The refused 11 leaves NaN in value.
			Assert.True(Utils.StringToDouble("3", out value, 0, 10, "Gain", false));
			Assert.Equal(3, value);
			Assert.True(Utils.StringToDouble("", out value, 0, 10, "Gain", true));
			Assert.True(double.IsNaN(value));
			Assert.False(Utils.StringToDouble("", out value, 0, 10, "Gain", false));
			Assert.False(Utils.StringToDouble("11", out value, 0, 10, "Gain", false));
			Assert.True(double.IsNaN(value));
		});
		Assert.Equal(Enumerable.Repeat("Input Warning", 2), captions);
	}

	[Fact]
	public void ChecksTheInternetConnection()
	{
		// The result must match whether any non-loopback interface is up.
		bool expected = NetworkInterface.GetAllNetworkInterfaces().Any(n =>
			n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback);
		Assert.Equal(expected, Utils.IsConnectedToInternet());
	}
}
