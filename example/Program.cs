using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using SysaVan;
using ZedGraph;

/// <summary>
/// Reads a CSV file (header row; timestamps, then numbers), prints each column's statistics and
/// saves a chart of one trend per column with the cursor line at the middle timestamp.
/// </summary>
class Program
{
	static int Main(string[] args)
	{
		if (args.Length != 2)
		{
			Console.Error.WriteLine("usage: Example.exe data.csv chart.png");
			return 1;
		}

		DataTable table = CSVReader.ReadCSVFile(args[0], true);
		DateTime[] times = table.Rows.Cast<DataRow>().Select(r => (DateTime)r[0]).ToArray();

		GraphPane pane = new GraphPane(new RectangleF(0, 0, 800, 500), args[0], "Time", "");
		pane.XAxis.Type = AxisType.Date;
		TrendList trends = new TrendList(pane);
		Color[] colors = { Color.Blue, Color.Red, Color.Green, Color.Orange, Color.Purple };

		for (int c = 1; c < table.Columns.Count; c++)
		{
			string name = table.Columns[c].ColumnName;
			double[] values = table.Rows.Cast<DataRow>().Select(r => Convert.ToDouble(r[c])).ToArray();
			Console.WriteLine("{0}: Mean {1}, StdDev {2}, Median {3}", name,
				Utils.RoundToString(Stats.Mean(values), 4), Utils.RoundToString(Stats.StdDev(values), 4),
				Utils.RoundToString(Stats.Median(values), 4));

			trends.AddTrend(name, colors[(c - 1) % colors.Length]);
			for (int i = 0; i < values.Length; i++)
				trends[name].AddPoint(times[i], values[i]);
		}

		pane.AxisChange();
		trends.ShowCursorLine(new XDate(times[times.Length / 2]));
		using (Image image = pane.GetImage())
			image.Save(args[1], ImageFormat.Png);
		Console.WriteLine("Chart saved to " + args[1]);
		return 0;
	}
}
