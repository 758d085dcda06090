/*
 * Tests the CSV reader and writer, the text-to-type converter behind them and the TimeSeries
 * container, using one temporary file per test. Reading infers each column's type from its text
 * and widens it across rows. Writing and reading must round-trip under a comma-decimal culture,
 * because numbers and dates are parsed in the invariant culture.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Threading;
using SysaVan;
using Xunit;

/// <summary>
/// xUnit creates a new instance for each test, so every test gets its own temp file, and Dispose
/// deletes it.
/// </summary>
public class CsvTests : IDisposable
{
	/// <summary>
	/// Runs an action under a culture whose decimal separator is a comma.
	/// </summary>
	public static void InGermanCulture(Action action)
	{
		// The finally block restores the culture even when the action throws.
		CultureInfo culture = Thread.CurrentThread.CurrentCulture;
		Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			action();
		}
		finally
		{
			Thread.CurrentThread.CurrentCulture = culture;
		}
	}

	readonly string m_file = Path.GetTempFileName();

	public void Dispose()
	{
		File.Delete(m_file);
	}

	/// <summary>
	/// Each call overwrites the same temp file.
	/// </summary>
	string Csv(string text)
	{
		File.WriteAllText(m_file, text);
		return m_file;
	}

	[Fact]
	public void ReadsACsvFileIntoATypedTable()
	{
		// Fields are quoted with single quotes, and a doubled quote stands for one, so a comma
		// inside quotes stays in the field. Types widen across rows: 1 and 2.5 give double, and 7
		// and 300 give short because 300 does not fit a byte.
		DataTable table = CSVReader.ReadCSVFile(Csv("Name,Value,Count\r\n'a',1,7\r\n'it''s, b',2.5,300\r\n"), true);
		Assert.Equal(new[] { "Name", "Value", "Count" }, new[] { table.Columns[0].ColumnName, table.Columns[1].ColumnName, table.Columns[2].ColumnName });
		Assert.Equal(typeof(string), table.Columns[0].DataType);
		Assert.Equal(typeof(double), table.Columns[1].DataType);
		Assert.Equal(typeof(short), table.Columns[2].DataType);
		Assert.Equal(2, table.Rows.Count);
		Assert.Equal("it's, b", table.Rows[1][0]);
		Assert.Equal(2.5, table.Rows[1][1]);
		Assert.Equal((short)300, table.Rows[1][2]);
	}

	[Fact]
	public void WithoutScanTheFirstDataRowSetsTheTypes()
	{
		// Without a header, the columns are named Column1 onward.
		DataTable table = CSVReader.ReadCSVFile(Csv("1,x\r\n2.5,y\r\n"), false, false, false);
		Assert.Equal(typeof(byte), table.Columns[0].DataType);
		Assert.Equal(typeof(char), table.Columns[1].DataType);
		Assert.Equal("Column1", table.Columns[0].ColumnName);
		Assert.Equal(2, table.Rows.Count);
	}

	[Fact]
	public void ReadsTimesAndNumbers()
	{
		// Header text stays a string name even when it looks like a number. A number that does not
		// parse becomes NaN.
		DataTable table = CSVReader.ReadCSVFileTN(Csv("Time,12\r\n2024-01-02 03:04:05,12.5\r\n2024-01-02 03:05:05,x\r\n2024-01-02 03:06:05,2024-01-03,7\r\n"));
		Assert.Equal("12", table.Columns[1].ColumnName);
		Assert.Equal(typeof(DateTime), table.Columns[0].DataType);
		Assert.Equal(typeof(double), table.Columns[1].DataType);
		Assert.Equal(new DateTime(2024, 1, 2, 3, 5, 5), table.Rows[1][0]);
		Assert.Equal(12.5, table.Rows[0][1]);
		Assert.True(double.IsNaN((double)table.Rows[1][1]));
		// Without scan a later row's extra field, and a value its column can't hold, are left out.
		Assert.Equal(2, table.Columns.Count);
		Assert.Equal(DBNull.Value, table.Rows[2][1]);
	}

	[Fact]
	public void LinesEndAtCrLfAndStopAtAnEmptyLine()
	{
		// A bare LF stays inside the field, so only CRLF ends a record. The line holding just a
		// comma ends the read, so the row after it is never loaded.
		DataTable table = CSVReader.ReadCSVFile(Csv("a\nb,1\r\nc,2\r\n,\r\nd,3\r\n"), false);
		Assert.Equal(2, table.Rows.Count);
		Assert.Equal("a\nb", table.Rows[0][0]);
		Assert.Equal("c", table.Rows[1][0].ToString());
	}

	[Fact]
	public void BadFilesThrow()
	{
		// A missing file gives a plain Exception. An unclosed quote, or text after a closing
		// quote, gives a FormatException that quotes the line.
		Assert.Throws<Exception>(() => CSVReader.ReadCSVFile(m_file + ".missing", true));
		foreach (string line in new[] { "'abc,1", "'a'b,c" })
			Assert.Contains(line, Assert.Throws<FormatException>(() => CSVReader.ReadCSVFile(Csv(line + "\r\n"), false)).Message);
	}

	[Fact]
	public void WritesADataTableAsCsv()
	{
		DataTable table = new DataTable();
		table.Columns.Add("A", typeof(int));
		table.Columns.Add("B", typeof(string));
		table.Rows.Add(1, "x");
		table.Rows.Add(2, null);
		// The old content is longer than the output, so the expected lines show the file is
		// replaced, not overwritten in place.
		File.WriteAllText(m_file, "old content that is longer than the new file\n\n\n");
		CSVWriter.WriteCSVFile(m_file, table);
		// No header row is written. Every field, including the last, is followed by a comma, and
		// null becomes an empty field.
		Assert.Equal(new[] { "1,x,", "2,," }, File.ReadAllLines(m_file));
	}

	[Fact]
	public void WrittenTablesReadBackInAnyCulture()
	{
		DataTable table = new DataTable();
		table.Columns.Add("A", typeof(double));
		table.Columns.Add("B", typeof(string));
		table.Rows.Add(2.5, "a, b");
		table.Rows.Add(-1.25, "c");
		// Under a comma-decimal culture, 2.5 and −1.25 must still round-trip, and "a, b" keeps its
		// comma.
		InGermanCulture(delegate
		{
			CSVWriter.WriteCSVFile(m_file, table);
			table = CSVReader.ReadCSVFile(m_file, false);
		});
		Assert.Equal(2, table.Rows.Count);
		Assert.Equal(new object[] { 2.5, "a, b" }, table.Rows[0].ItemArray);
		Assert.Equal(-1.25, table.Rows[1][0]);
	}
}

public class StringConverterTests
{
	static Type Convert(string text, out object value)
	{
		return text.ConvertString(out value);
	}

	[Fact]
	public void ConvertsTextToTypedValues()
	{
		object value;
		// Integers take the first fitting type of byte, short, int, long and ulong: −5 skips byte,
		// and 40000 is too large for short.
		Assert.Equal(typeof(byte), Convert("200", out value));
		Assert.Equal((byte)200, value);
		Assert.Equal(typeof(short), Convert("-5", out value));
		Assert.Equal(typeof(int), Convert("40000", out value));
		Assert.Equal(typeof(long), Convert("5000000000", out value));
		Assert.Equal(typeof(ulong), Convert("18446744073709551615", out value));
		Assert.Equal(typeof(double), Convert("2.5", out value));
		Assert.Equal(2.5, value);
		Assert.Equal(typeof(bool), Convert("true", out value));
		Assert.Equal(typeof(char), Convert("x", out value));
		Assert.Equal(typeof(DateTime), Convert("2024-01-02 03:04", out value));
		Assert.Equal(typeof(string), Convert("hello", out value));
		Assert.Equal("hello", value);

		// In header mode text stays a string. Otherwise the result is a DateTime or a double, and
		// unparsable text becomes NaN.
		Assert.Equal(typeof(string), StringConverter.ConvertStringTN("12", out value, true));
		Assert.Equal("12", value);
		Assert.Equal(typeof(double), "12".ConvertStringTN(out value, false));
		Assert.Equal(12.0, value);
		Assert.Equal(typeof(DateTime), "2024-01-02".ConvertStringTN(out value, false));
		Assert.Equal(typeof(double), "abc".ConvertStringTN(out value, false));
		Assert.True(double.IsNaN((double)value));

		// Two numeric types widen to the wider one. Unrelated kinds such as bool and int fall back
		// to string.
		Assert.Equal(typeof(int), StringConverter.FindCommonType(typeof(byte), typeof(int)));
		Assert.Equal(typeof(double), StringConverter.FindCommonType(typeof(int), typeof(double)));
		Assert.Equal(typeof(string), StringConverter.FindCommonType(typeof(bool), typeof(int)));
		Assert.Equal(typeof(DateTime), StringConverter.FindCommonType(typeof(DateTime), typeof(DateTime)));
	}

	[Fact]
	public void ReadsInvariantTextInAnyCulture()
	{
		// 2.5 keeps its decimal point, the date reads month first, and the comma in 1,234.5 is a
		// thousands separator.
		CsvTests.InGermanCulture(delegate
		{
			object value;
			Assert.Equal(typeof(double), Convert("2.5", out value));
			Assert.Equal(2.5, value);
			Assert.Equal(typeof(DateTime), Convert("01/02/2024 03:04:05", out value));
			Assert.Equal(new DateTime(2024, 1, 2, 3, 4, 5), value);
			"1,234.5".ConvertStringTN(out value, false);
			Assert.Equal(1234.5, value);
		});
	}

	[Fact]
	public void TypesOutsideTheTableFallBackToString()
	{
		// Argument order matters: float after ulong gives float, but ulong after float, or float
		// after int, gives string.
		Assert.Equal(typeof(string), StringConverter.FindCommonType(typeof(float), typeof(ulong)));
		Assert.Equal(typeof(float), StringConverter.FindCommonType(typeof(ulong), typeof(float)));
		Assert.Equal(typeof(string), StringConverter.FindCommonType(typeof(int), typeof(float)));
	}
}

public class TimeSeriesTests
{
	static readonly DateTime Start = new DateTime(2024, 1, 2, 3, 0, 0);

	/// <summary>
	/// The samples are 15 s apart and hold the values 1 to count.
	/// </summary>
	static TimeSeries Series(int count)
	{
		TimeSeries series = new TimeSeries();
		for (int i = 0; i < count; i++)
			series.Add(Start.AddSeconds(15 * i), i + 1);
		return series;
	}

	[Fact]
	public void HoldsATimeSeries()
	{
		TimeSeries series = Series(4);
		series.Add(new Sample(Start.AddSeconds(60), 5));
		Assert.Equal(5, series.Count);
		// The interval is the 15 s gap between samples, and the span is end minus start, 60 s for
		// five samples.
		Assert.Equal(TimeSpan.FromSeconds(15), series.SamplingInterval);
		Assert.Equal(TimeSpan.FromSeconds(60), series.TimeSpanned);
		Assert.Equal(Start, series.StartTime);
		Assert.Equal(Start.AddSeconds(60), series.EndTime);
		Assert.Equal(new double[] { 1, 2, 3, 4, 5 }, series.GetValuesArray());
		Assert.Equal(Start.AddSeconds(15), series.GetTimestampsArray()[1]);
		Assert.Equal(Start.AddSeconds(15).ToOADate(), series.GetOADatesArray()[1]);
		ZedGraph.PointPairList points = series.GetPointPairList();
		Assert.Equal(Start.AddSeconds(60).ToOADate(), points[4].X);
		Assert.Equal(5, points[4].Y);
		// Adding an OLE date converts it to the same timestamp and returns the new sample.
		Assert.Equal(Start, series.Add(Start.ToOADate(), 0).Timestamp);

		series = Series(5);
		// Trim takes a start index and a count: start 1 and count 2 keep 2 and 3.
		series.Trim(1, 2);
		Assert.Equal(new double[] { 2, 3 }, series.GetValuesArray());
		Assert.Equal(Start.AddSeconds(15), series.StartTime);

		series = Series(5);
		series.Compress(2);
		// Each point is the weighted mean of 2.5 samples: (1 + 2 + 0.5 * 3) / 2.5 = 1.8.
		Assert.Equal(1.8, series[0].Value, 10);
		// The second point takes the other half of 3 plus 4 and 5: (1.5 + 9) / 2.5 = 4.2. Times
		// are weighted the same way: (0 + 15 + 15) / 2.5 = 12 s.
		Assert.Equal(4.2, series[1].Value, 10);
		Assert.Equal(Start.AddSeconds(12), series.StartTime);
	}

	[Fact]
	public void CompressKeepsTheLastSample()
	{
		TimeSeries series = Series(15);
		series.Compress(11);
		// Each of the 11 points covers 15/11 ≈ 1.364 samples. The last one takes 0.364 of 14 and
		// all of 15: (5.09 + 15) / 1.364 ≈ 14.7333.
		Assert.Equal(14.7333, series[10].Value, 4);
	}

	[Fact]
	public void ReadersAndTrimKeepPaceWithAProducer()
	{
		TimeSeries series = Series(1);
		// The main thread trims and reads while another thread adds. The test passes as long as no
		// call throws.
		Thread producer = new Thread(delegate ()
		{
			for (int i = 0; i < 300000; i++)
				series.Add(Start, i);
		});
		producer.Start();
		while (producer.IsAlive)
		{
			series.Trim(0, 1);
			series.GetValuesArray();
		}
	}

	[Fact]
	public void ShortOrEmptySeries()
	{
		TimeSeries series = Series(1);
		// One sample spans zero time but has no interval. Asking for more points than there are
		// samples throws.
		Assert.Equal(TimeSpan.Zero, series.TimeSpanned);
		Assert.Throws<Exception>(() => series.SamplingInterval);
		Assert.Throws<ArgumentOutOfRangeException>(() => series.Compress(2));
		Assert.Throws<ArgumentOutOfRangeException>(() => series.Trim(1, 1));
		Assert.Throws<ArgumentOutOfRangeException>(() => series.Trim(-1, 1));
		series.Clear();
		// Once cleared, the start and end times throw, and so does compressing to zero points.
		Assert.Throws<Exception>(() => series.StartTime);
		Assert.Throws<Exception>(() => series.EndTime);
		Assert.Throws<ArgumentOutOfRangeException>(() => series.Compress(0));
	}
}
