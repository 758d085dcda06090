/*
 * Tests the numeric helpers: array conversion and fractional compression, autocorrelation,
 * checksums and check digits, feature finding in series, descriptive statistics, a fixed-length
 * shift register, linear interpolation, lead-lag filters and rounding. Most cases are small arrays
 * whose expected values can be worked out by hand. They pin down the rules for NaN, ties, ends of
 * arrays and empty input.
 */
using System;
using System.Linq;
using SysaVan;
using Xunit;

public class ArrayConvertTests
{
	[Fact]
	public void ConvertsAndCompressesArrays()
	{
		Assert.Equal(new double[] { 1, 2 }, ArrayConvert.IntsToDoubles(new[] { 1, 2 }));
		Assert.Equal(new[] { 1.5 }, ArrayConvert.TimeSpansToMinutes(new[] { TimeSpan.FromSeconds(90) }));
		Assert.Equal(new double[] { 2, 3 }, ArrayConvert.Subarray(new double[] { 1, 2, 3, 4 }, 1, 2));
		// Ten values into five points average each pair: (1 + 2) / 2 = 1.5, and so on.
		Assert.Equal(new[] { 1.5, 3.5, 5.5, 7.5, 9.5 }, ArrayConvert.Compress(new double[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 }, 5));
	}

	[Fact]
	public void CompressCountsTheLastElementOfAFractionalSpan()
	{
		double[] data = new double[15];
		for (int i = 0; i < data.Length; i++)
			data[i] = i + 1;
		double[] bars = ArrayConvert.Compress(data, 11);
		Assert.Equal(14.7333, bars[10], 4);
		// Each point covers 15/11 ≈ 1.364 values. The first takes all of 1 and 0.364 of 2: (1 +
		// 0.727) / 1.364 ≈ 1.2667.
		Assert.Equal(1.2667, bars[0], 4);
	}

	[Fact]
	public void BadLengthsThrow()
	{
		// Empty input throws even for zero points, but one value into zero points gives an empty
		// array.
		Assert.Throws<ArgumentOutOfRangeException>(() => ArrayConvert.Compress(new double[0], 0));
		Assert.Throws<ArgumentOutOfRangeException>(() => ArrayConvert.Compress(new double[] { 1 }, 2));
		Assert.Empty(ArrayConvert.Compress(new double[] { 1 }, 0));
		Assert.Throws<ArgumentOutOfRangeException>(() => ArrayConvert.Subarray(new double[] { 1, 2 }, 1, 2));
	}
}

public class CorrelationTests
{
	/// <summary>
	/// At lag 1 each product is −1, so the raw mean is −7/8 = −0.875. Compensating for the
	/// seven-sample overlap scales it by 8/7 to −1.
	/// </summary>
	static readonly double[] Alternating = { 1, -1, 1, -1, 1, -1, 1, -1 };

	[Fact]
	public void AutoCorrelatesASeries()
	{
		// A quarter of the length in lags, compensated for the shrinking overlap.
		Assert.Equal(new[] { 1.0, -1.0 }, Correlation.AutoCorrelation(Alternating).Select(v => Math.Round(v, 10)));
		// Uncompensated, and stopped at the first crossing.
		Assert.Equal(new[] { 1.0, -0.875 }, Correlation.AutoCorrelation(Alternating, 4, false, 1).Select(v => Math.Round(v, 10)));
	}

	[Fact]
	public void BadArgumentsThrow()
	{
		// Empty input, more lags than samples (9 for 8) and an all-NaN series are refused.
		Assert.Throws<ArgumentOutOfRangeException>(() => Correlation.AutoCorrelation(new double[0], 0, true, 0));
		Assert.Throws<ArgumentOutOfRangeException>(() => Correlation.AutoCorrelation(Alternating, 9, true, 0));
		Assert.Throws<ArgumentException>(() => Correlation.AutoCorrelation(new[] { double.NaN, double.NaN }, 1, true, 0));
	}

	[Fact]
	public void AConstantSeriesFallsBackToTheOverlapShare()
	{
		// A constant series has no variance, so each lag gives the share of samples that still
		// overlap: 3 of 4 at lag 1.
		Assert.Equal(new[] { 1.0, 0.75 }, Correlation.AutoCorrelation(new double[] { 2, 2, 2, 2 }, 2, false, 0));
	}
}

public class ChecksumTests
{
	[Fact]
	public void Crc16OfAString()
	{
		Assert.Equal(0xBB3D, Crc16.ChecksumFromString("123456789"));
		// An empty string gives zero.
		Assert.Equal(0, Crc16.ChecksumFromString(""));
	}

	[Fact]
	public void Crc64OfAString()
	{
		// The MD5 of "abc": its first eight bytes XOR the next eight, little-endian.
		Assert.Equal(-4454003866627762362L, Crc64.ChecksumFromString("abc"));
	}

	[Fact]
	public void LuhnCheckDigits()
	{
		Assert.True(LuhnChecksum.IsValid("79927398713"));
		Assert.True(LuhnChecksum.IsValid("4111111111111111"));
		Assert.False(LuhnChecksum.IsValid("79927398710"));
		// AppendLuhn adds the check digit that makes the number valid, and RemoveLuhn drops the
		// last digit.
		Assert.Equal("79927398713", LuhnChecksum.AppendLuhn("7992739871"));
		Assert.Equal("7992739871", LuhnChecksum.RemoveLuhn("79927398713"));
	}

	[Fact]
	public void LuhnRejectsShortAndNonDigitValues()
	{
		// A single digit is not valid, a letter anywhere makes the number invalid, and AppendLuhn
		// throws on non-digits.
		Assert.False(LuhnChecksum.IsValid("0"));
		Assert.False(LuhnChecksum.IsValid("7992a398713"));
		Assert.Throws<FormatException>(() => LuhnChecksum.AppendLuhn("12x"));
	}

	[Fact]
	public void ChecksAnEmailAddressForm()
	{
		// A subdomain is accepted. A missing at sign, a leading dot, the xyz ending and null are
		// rejected.
		Assert.True(Email.IsValidEmailAddress("john.doe@example.com"));
		Assert.True(Email.IsValidEmailAddress("a@mail.example.de"));
		Assert.False(Email.IsValidEmailAddress("john.example.com"));
		Assert.False(Email.IsValidEmailAddress("john@example.xyz"));
		Assert.False(Email.IsValidEmailAddress(".john@example.com"));
		Assert.False(Email.IsValidEmailAddress(null));
	}
}

public class DataAnalysisTests
{
	[Fact]
	public void LocatesFeaturesInASeries()
	{
		// The series jumps between index 3 and index 4, and the index before the jump is returned.
		Assert.Equal(3, DataAnalysis.LocateStepChange(new[] { 0, 0.1, 0, 0.1, 5, 5.1, 5, 5.1 }));
		// 5 lies between 4 at index 2 and 8 at index 3: 2 + (5 − 4) / (8 − 4) = 2.25.
		Assert.Equal(2.25, DataAnalysis.InterpolatePosition(5, new double[] { 0, 2, 4, 8, 10 }));
		Assert.Equal(1, DataAnalysis.LocateClosest(3, new double[] { 1, 3, 5, 3 }, false));
		// The neighbour differences are 1, 2, −5 and 1. With no direction the −5 from index 2
		// wins, 1 counts only rises (2 at index 1), and −1 counts only falls.
		Assert.Equal(2, DataAnalysis.LocateMaxSlope(new double[] { 0, 1, 3, -2, -1 }));
	}

	[Fact]
	public void LocatingRules()
	{
		double[] peak = { 0, 10, 0 };
		// The peak crosses 5 twice. Searching from the start gives 0.5 and from the end gives 1.5,
		// and a level never reached gives NaN.
		Assert.Equal(0.5, DataAnalysis.InterpolatePosition(5, peak, false));
		Assert.Equal(1.5, DataAnalysis.InterpolatePosition(5, peak, true));
		Assert.Equal(0, DataAnalysis.InterpolatePosition(4, new double[] { 4, 4, 5 }, false));
		Assert.Equal(1, DataAnalysis.InterpolatePosition(4, new double[] { 0, 4, 4 }, true));
		Assert.True(double.IsNaN(DataAnalysis.InterpolatePosition(20, peak)));
		// With several exact matches the flag picks the last one. An empty array gives −1.
		Assert.Equal(3, DataAnalysis.LocateClosest(3, new double[] { 1, 3, 5, 3 }, true));
		Assert.Equal(-1, DataAnalysis.LocateClosest(3, new double[0], false));
		double[] slopes = { 0, 1, 3, -2, -1 };
		Assert.Equal(1, DataAnalysis.LocateMaxSlope(slopes, 1));
		Assert.Equal(2, DataAnalysis.LocateMaxSlope(slopes, -1));
	}

	[Fact]
	public void StepChangeErrors()
	{
		// Two samples throw, and so does a flat series.
		Assert.Throws<Exception>(() => DataAnalysis.LocateStepChange(new double[] { 1, 2 }));
		Assert.Throws<Exception>(() => DataAnalysis.LocateStepChange(new double[] { 1, 1, 1 }));
	}

	[Fact]
	public void TransformsASeries()
	{
		Assert.Equal(new double[] { 3, 5 }, DataAnalysis.GetDifferences(new double[] { 1, 4, 9 }));
		Assert.Equal(new double[] { 3, -2 }, DataAnalysis.GetDifferences(new[] { 1, 4, 2 }));
		Assert.Equal(new double[] { 3, 2 }, DataAnalysis.GetAbsDifferences(new double[] { 1, 4, 2 }));
		// A leading NaN takes the first real value after it, and a later NaN repeats the value
		// before it. An all-NaN array becomes zeros.
		Assert.Equal(new double[] { 1, 1, 1, 3 }, DataAnalysis.RemoveNaNs(new[] { double.NaN, 1, double.NaN, 3 }));
		// For 1, 2, 3 the mean is 2 and the deviation 1, so each value maps to (x − 2) / 1.
		Assert.Equal(new double[] { -1, 0, 1 }, DataAnalysis.Normalize(new double[] { 1, 2, 3 }));
	}

	[Fact]
	public void TransformEdgeCases()
	{
		Assert.Empty(DataAnalysis.GetDifferences(new double[] { 1 }));
		Assert.Equal(new double[] { 0, 0 }, DataAnalysis.RemoveNaNs(new[] { double.NaN, double.NaN }));
	}

	[Fact]
	public void FindsZeroCrossings()
	{
		double[] wave = { 1, -1, -2, 0, 3, 2, -1 };
		// A crossing is reported where the sign change happens: at 1, at the zero at 3 and at 6.
		// The second argument caps how many are returned.
		Assert.Equal(new[] { 1, 3, 6 }, DataAnalysis.ZeroCrossings(wave));
		Assert.Equal(new[] { 1, 3 }, DataAnalysis.ZeroCrossings(wave, 2));
		Assert.Equal(1, DataAnalysis.FirstZeroCrossing(wave));
	}

	[Fact]
	public void ZeroCrossingEdgeCases()
	{
		// With no crossing, the first crossing is 0.
		Assert.Equal(0, DataAnalysis.FirstZeroCrossing(new double[] { 1, 2, 3 }));
		Assert.Empty(DataAnalysis.ZeroCrossings(new double[] { -1 }));
		// A run that starts at exactly 0 is no crossing.
		Assert.Equal(new[] { 2 }, DataAnalysis.ZeroCrossings(new double[] { 0, 1, 0, -1 }));
	}

	[Fact]
	public void BuildsAHistogram()
	{
		double[] data = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 10 };
		// The range 0 to 10 is split into equal bins. Three bins of width 10/3 hold 0–3, 4–6 and
		// 7, 8, 10. Two bins of width 5 hold five each, with 10 in the last.
		Assert.Equal(new[] { 4, 3, 3 }, DataAnalysis.Histogram(data));
		Assert.Equal(new[] { 5, 5 }, DataAnalysis.Histogram(data, 2));
	}

	[Fact]
	public void HistogramEdgeCases()
	{
		// Values with no spread all fall in the middle bin. NaNs are skipped, and zero bins give
		// an empty array.
		Assert.Equal(new[] { 0, 3, 0 }, DataAnalysis.Histogram(new double[] { 2, 2, 2 }, 3));
		Assert.Equal(new[] { 1, 1 }, DataAnalysis.Histogram(new[] { 0, double.NaN, 1 }, 2));
		Assert.Equal(new[] { 0, 0 }, DataAnalysis.Histogram(new[] { double.NaN }, 2));
		Assert.Empty(DataAnalysis.Histogram(new double[] { 1, 2 }, 0));
	}

	[Fact]
	public void CountsFlatPoints()
	{
		// Runs of equal neighbours at least 2 long count in full: 1, 1 gives 2 and 3, 3, 3 gives
		// 3, for a total of 5.
		Assert.Equal(5, DataAnalysis.CountFlatPoints(new double[] { 1, 1, 2, 3, 3, 3 }, 2));
	}

	[Fact]
	public void CountsTheFinalRunLikeTheOthers()
	{
		// The final run counts like any other run: it is kept when its length reaches the
		// threshold and dropped when it falls short.
		Assert.Equal(2, DataAnalysis.CountFlatPoints(new double[] { 2, 1, 1 }, 2));
		Assert.Equal(3, DataAnalysis.CountFlatPoints(new double[] { 2, 1, 1, 1 }, 3));
		Assert.Equal(0, DataAnalysis.CountFlatPoints(new double[] { 2, 1, 1 }, 3));
		// A threshold below 2 counts as 2, so single points never count.
		Assert.Equal(2, DataAnalysis.CountFlatPoints(new double[] { 1, 2, 2 }, 0));
		Assert.Equal(0, DataAnalysis.CountFlatPoints(new double[0], 2));
	}
}

public class StatsTests
{
	/// <summary>
	/// The mean is 5 and the squared deviations sum to 32, so the sample deviation is √(32/7). The
	/// median is (4 + 5) / 2, the mode 4 from three repeats, and the largest neighbour step 2.
	/// </summary>
	static readonly double[] Data = { 2, 4, 4, 4, 5, 5, 7, 9 };

	[Fact]
	public void DescriptiveStatistics()
	{
		Assert.Equal(2, Stats.Minimum(Data));
		Assert.Equal(9, Stats.Maximum(Data));
		Assert.Equal(7, Stats.Span(Data));
		Assert.Equal(5, Stats.Mean(Data));
		Assert.Equal(4.5, Stats.Median(Data));
		Assert.Equal(4.5, Stats.Pecentile(Data, 50));
		Assert.Equal(4, Stats.Mode(Data));
		Assert.Equal(Math.Sqrt(32.0 / 7), Stats.StdDev(Data), 12);
		Assert.Equal(Math.Sqrt(32.0 / 7) / 5, Stats.CoeffVariation(Data), 12);
		Assert.Equal(0.707, Stats.Noise(Data), 12);
		Assert.Equal(2, Stats.MaxDifference(Data));
		Assert.Equal(2, Stats.Mean(new[] { 1, 2, 3 }));
		Assert.Equal(1, Stats.StdDev(new[] { 1, 2, 3 }));
		TimeSpan[] spans = { TimeSpan.FromMinutes(1), TimeSpan.FromMinutes(3) };
		Assert.Equal(TimeSpan.FromMinutes(2), Stats.Mean(spans));
		Assert.Equal(Math.Sqrt(2), Stats.StdDev(spans).TotalMinutes, 4);
	}

	[Fact]
	public void PercentileInterpolatesEveryFraction()
	{
		double[] five = { 5, 3, 1, 4, 2 };
		// On the sorted 1..5, the 30th percentile sits at 0.3 × 4 = 1.2, between 2 and 3, giving
		// 2.2. The input keeps its order.
		Assert.Equal(2.2, Stats.Pecentile(five, 30), 12);
		Assert.Equal(2.5, Stats.Pecentile(five, 37.5), 12);
		Assert.Equal(5, Stats.Pecentile(five, 100));
		Assert.Equal(3, Stats.Median(five));
		Assert.Equal(new double[] { 5, 3, 1, 4, 2 }, five);
	}

	[Fact]
	public void NaNsAreSkipped()
	{
		int index;
		// NaNs are skipped, and the index refers to the original position. All-NaN input gives NaN
		// and index −1.
		Assert.Equal(1, Stats.Minimum(new[] { double.NaN, 3, 1 }, out index));
		Assert.Equal(2, index);
		Assert.Equal(3, Stats.Maximum(new[] { 3, double.NaN, 1 }, out index));
		Assert.Equal(0, index);
		Assert.True(double.IsNaN(Stats.Maximum(new[] { double.NaN }, out index)));
		Assert.Equal(-1, index);
		Assert.True(double.IsNaN(Stats.Span(new[] { double.NaN })));
		Assert.Equal(2, Stats.Mean(new[] { 1, double.NaN, 3 }));
		Assert.Equal(2, Stats.Median(new[] { 3, double.NaN, 1, 2 }));
		Assert.Equal(2, Stats.Pecentile(new[] { 3, double.NaN, 1, 2 }, 50));
		Assert.True(double.IsNaN(Stats.Median(new[] { double.NaN })));
		Assert.True(double.IsNaN(Stats.Mean(new[] { double.NaN })));
		Assert.True(double.IsNaN(Stats.StdDev(new[] { 1, double.NaN })));
	}

	[Fact]
	public void ModeNeedsARepeatAndTakesTheFirstOnATie()
	{
		// Without a repeat there is no mode. When 3 and 1 tie, the one seen first wins.
		Assert.True(double.IsNaN(Stats.Mode(new double[] { 1, 2, 3 })));
		Assert.Equal(3, Stats.Mode(new double[] { 3, 1, 1, 3 }));
	}

	[Fact]
	public void EmptyOrShortArraysThrow()
	{
		// On empty input, Minimum and Maximum throw InvalidOperationException, Pecentile throws
		// ArgumentOutOfRangeException and the rest throw ArgumentException. One value is too few
		// for StdDev.
		Assert.Throws<InvalidOperationException>(() => Stats.Minimum(new double[0]));
		Assert.Throws<InvalidOperationException>(() => Stats.Maximum(new double[0]));
		Assert.Throws<ArgumentException>(() => Stats.Span(new double[0]));
		Assert.Throws<ArgumentException>(() => Stats.Mean(new double[0]));
		Assert.Throws<ArgumentException>(() => Stats.Median(new double[0]));
		Assert.Throws<ArgumentOutOfRangeException>(() => Stats.Pecentile(new double[0], 50));
		Assert.Throws<ArgumentException>(() => Stats.Mode(new double[0]));
		Assert.Throws<ArgumentException>(() => Stats.StdDev(new double[] { 1 }));
	}
}

public class FifoTests
{
	[Fact]
	public void ShiftsAFixedLengthRegister()
	{
		// A new register holds zeros, and Shift returns the value that drops out, so after 1, 2,
		// 3, shifting 4 returns 1. ReadNextValue gives the oldest value, and the last index holds
		// the newest.
		Fifo fifo = new Fifo(3);
		Assert.Equal(0, fifo.Shift(1));
		fifo.Shift(2);
		fifo.Shift(3);
		Assert.Equal(1, fifo.Shift(4));
		Assert.Equal(2, fifo.ReadNextValue());
		Assert.Equal(4, fifo[2]);
		Assert.Equal(3, fifo.Count);
		fifo.Fill(7);
		Assert.Equal(7, fifo.Shift(8));
	}

	[Fact]
	public void ResizingKeepsTheNewestValues()
	{
		Fifo fifo = new Fifo(2, 5);
		fifo.Shift(6);
		// Growing adds slots holding 5 at the oldest end, and shrinking to one keeps the newest,
		// 6. A negative length throws.
		fifo.Count = 4;
		Assert.Equal(new double[] { 5, 5, 5, 6 }, new[] { fifo[0], fifo[1], fifo[2], fifo[3] });
		fifo.Count = 1;
		Assert.Equal(6, fifo.ReadNextValue());
		Assert.Throws<Exception>(() => fifo.Count = -1);
		// Growing back from zero gives NaN, and a zero-length register returns each value straight
		// away.
		fifo.Count = 0;
		fifo.Count = 1;
		Assert.True(double.IsNaN(fifo[0]));
		Assert.Equal(9, new Fifo(0).Shift(9));
	}
}

public class InterpolatorTests
{
	[Fact]
	public void InterpolatesBetweenSamples()
	{
		Interpolator interpolator = new Interpolator();
		interpolator.AddValues(4, 30);
		interpolator.AddValues(0, 10);
		// The points are added out of order, and X and Y keep insertion order. X 1 still lies
		// between 0→10 and 4→30: 10 + 20/4 = 15.
		Assert.Equal(15, interpolator.GetY(1));
		Assert.Equal(new double[] { 4, 0 }, interpolator.X);
		Assert.Equal(new double[] { 30, 10 }, interpolator.Y);
		interpolator.Clear();
		Assert.Equal(0, interpolator.Count);
		Assert.True(double.IsNaN(interpolator.GetY(1)));
	}

	[Fact]
	public void EndsAndExactHits()
	{
		Interpolator interpolator = new Interpolator();
		interpolator.AddValues(0, 10);
		interpolator.AddValues(4, 30);
		// Outside the range the nearer end's value is held, and an exact X returns its own Y.
		Assert.Equal(10, interpolator.GetY(-1));
		Assert.Equal(30, interpolator.GetY(9));
		Assert.Equal(30, interpolator.GetY(4));
	}

	[Fact]
	public void AnEmptyLookupDoesNotStickToLaterOnes()
	{
		Interpolator interpolator = new Interpolator();
		// An empty lookup leaves nothing that affects later lookups.
		Assert.True(double.IsNaN(interpolator.GetY(1)));
		interpolator.AddValues(0, 10);
		interpolator.AddValues(4, 30);
		Assert.Equal(15, interpolator.GetY(1));
	}
}

public class LeadLagTests
{
	[Fact]
	public void LeadLagWithGain()
	{
		// With gain 2 and lag 1 s, the outputs 1 and then 1.5 each halve the remaining gap to 2.
		LeadLag filter = new LeadLag(2.0, TimeSpan.Zero, TimeSpan.FromSeconds(1));
		Assert.Equal(1.0, filter.GetNextOutput(1, TimeSpan.FromSeconds(1)));
		Assert.Equal(1.5, filter.GetNextOutput(1, TimeSpan.FromSeconds(1)));
		filter.Gain = 1.0;
		filter.LeadTime = TimeSpan.FromSeconds(3);
		// After Initialize, a steady matching input comes straight back out.
		filter.Initialize(3);
		Assert.Equal(3, filter.GetNextOutput(3, TimeSpan.FromSeconds(1)));
	}

	[Fact]
	public void WithNoTimeBaseTheInputPassesThrough()
	{
		Assert.Equal(5, new LeadLag().GetNextOutput(5, TimeSpan.Zero));
	}

	[Fact]
	public void LeadLagWithRatio()
	{
		// The ratio version takes no time step per call. A default filter passes the input
		// through.
		LeadLagR filter = new LeadLagR(2.0, TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
		Assert.Equal(1.5, filter.GetNextOutput(1));
		Assert.Equal(1.25, filter.GetNextOutput(1));
		filter.Initialize(4);
		Assert.Equal(4, filter.GetNextOutput(4));
		Assert.Equal(7, new LeadLagR().GetNextOutput(7));
	}
}

public class UtilsMathTests
{
	[Fact]
	public void RoundingAndSmallMaths()
	{
		// Rounds to significant digits, so 0.012345 becomes 0.0123, but digits before the point
		// are kept: 98765.4 becomes 98765.
		Assert.Equal(0.0123, Utils.RoundNice(0.012345, 3));
		Assert.Equal(98765, Utils.RoundNice(98765.4, 3));
		Assert.Equal(-1.23, Utils.RoundNice(-1.23456, 3));
		Assert.Equal(0, Utils.RoundNice(0, 3));
		Assert.Equal((1.23).ToString(), Utils.RoundToString(1.23456, 3));
		Assert.Equal(1, Utils.Ln(Math.E), 12);
		// 10 s + 0.25 × (30 − 10) s = 15 s. A spread of 0 returns the mean itself.
		Assert.Equal(TimeSpan.FromSeconds(15), Utils.Interpolate(TimeSpan.FromSeconds(10), TimeSpan.FromSeconds(30), 0.25));
		Assert.Equal(10, Utils.RandGauss(10, 0));
	}

	[Fact]
	public void RandGaussHasTheAskedMeanAndSpread()
	{
		// 4000 draws must land within 0.2 of mean 5 and within 0.15 of deviation 2.
		double[] samples = new double[4000];
		for (int i = 0; i < samples.Length; i++)
			samples[i] = Utils.RandGauss(5, 2);
		Assert.InRange(Stats.Mean(samples), 4.8, 5.2);
		Assert.InRange(Stats.StdDev(samples), 1.85, 2.15);
	}
}
