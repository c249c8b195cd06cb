/*
 * Pins DTime's date texts, parsing, timestamp ids, ages, clock times and range checks to one fixed
 * moment, 5 March 2024 14:07:09, so each expected string can be read straight off it. Each pair of
 * facts gives the plain cases first, then the edge cases: null or empty input, short or unparsable
 * text, ends left open with null or TimeSpan.Zero, and the days around a birthday. The one check
 * that uses the real clock builds its birthday from today's date, so its expected value does not
 * move with the run date.
 */
using System;
using Xunit;

public class DTimeTests
{
    /// <summary>
    /// Month and day are single digits and the hour, minute and second all differ, so the expected
    /// texts show the zero padding and any part put in the wrong place.
    /// </summary>
    static readonly DateTime March5 = new DateTime(2024, 3, 5, 14, 7, 9);

    [Fact]
    public void DatesToText()
    {
        var d = new DTime(March5);
        Assert.Equal("03/05/2024", DTime.ToMMddyyyy(March5));
        Assert.Equal("03-05-2024", DTime.ToMMddyyyy((DateTime?)March5, "-"));
        // A null date gives an empty string rather than an exception.
        Assert.Equal("", DTime.ToMMddyyyy((DateTime?)null));
        Assert.Equal("2024.03.05", DTime.ToyyyyMMdd(d, "."));
        Assert.Equal("03/05/24", DTime.ToMMddyy(March5));
        Assert.Equal("03/05/2024 14:07:09", DTime.ToMMddyyyyHHmmSS(March5, "/"));
        Assert.Equal("2024-03-05 14:07:09", DTime.Toyyyy_MM_ddHHmmSS(d, "-"));
        Assert.Equal("03/05/2024", d.DateText);
        Assert.Equal("03/05/2024", d.ToString());
        // The earlier date comes first and the two are joined by a hyphen with a space on each
        // side.
        Assert.Equal("12/25/2023 - 03/05/2024", DTime.IntervalText(new DateTime(2023, 12, 25), March5));
    }

    [Fact]
    public void IntervalTextDropsMissingEndsAndRepeatedDates()
    {
        // A missing end leaves only the other date, with no separator; both missing gives an empty
        // string.
        Assert.Equal("03/05/2024", DTime.IntervalText(null, new DTime(March5)));
        Assert.Equal("03/05/2024", DTime.IntervalText(new DTime(March5), null));
        Assert.Equal("", DTime.IntervalText((DTime)null, null));
        // IntervalTextEx prints equal dates once, while different days still get both ends.
        Assert.Equal("03/05/2024", DTime.IntervalTextEx(March5, March5));
        Assert.Equal("03/05/2024 - 03/06/2024", DTime.IntervalTextEx(March5, March5.AddDays(1)));
    }

    [Fact]
    public void TextToDates()
    {
        // Anything after the date is dropped: 10:30 is lost and the result is midnight on 5 March.
        Assert.Equal(new DateTime(2024, 3, 5), DTime.fromMMddyyyy("03/05/2024 10:30", "/").Value);
        Assert.Equal(new DateTime(2024, 3, 5, 14, 7, 9), DTime.Parse("2024-03-05 14:07:09").Value);
    }

    [Fact]
    public void TextToDatesRejectsEmptyShortAndUnparsableText()
    {
        Assert.Null(DTime.fromMMddyyyy("", "/"));
        Assert.Null(DTime.fromMMddyyyy(null, "/"));
        // Too few parts throws IndexOutOfRangeException and a bad number throws FormatException,
        // while empty or null text gives null; Parse instead returns null for text it cannot read.
        Assert.Throws<IndexOutOfRangeException>(() => DTime.fromMMddyyyy("03/05", "/"));
        Assert.Throws<FormatException>(() => DTime.fromMMddyyyy("aa/05/2024", "/"));
        Assert.Null(DTime.Parse("not a date"));
    }

    [Fact]
    public void TimestampIds()
    {
        var d = new DTime(March5);
        // TimeUID runs month, day, year, hour, minute, second with no separators (03 05 2024 14 07
        // 09), and SortUID puts the year first (2024 03 05 14 07 09); both read back to the same
        // moment.
        Assert.Equal("03052024140709", DTime.ToTimeUID(d));
        Assert.Equal(March5, DTime.FromTimeUID(DTime.ToTimeUID(d)).Value);
        Assert.Equal("20240305140709", DTime.ToSortUID(d));
        Assert.Equal(March5, DTime.FromSortUID(DTime.ToSortUID(d)).Value);
        // With the year first, plain ordinal text order follows time order: the last second of
        // 2023 sorts before 5 March 2024.
        Assert.True(string.CompareOrdinal(DTime.ToSortUID(new DTime(new DateTime(2023, 12, 31, 23, 59, 59))), DTime.ToSortUID(d)) < 0);
    }

    [Fact]
    public void TimestampIdsRejectBadText()
    {
        Assert.Equal("", DTime.ToTimeUID(null));
        Assert.Equal("", DTime.ToSortUID(null));
        // An id one character short gives null, but a letter inside a full-length id throws
        // FormatException; for SortUID a month of 13 also gives null.
        Assert.Null(DTime.FromTimeUID("0305202414070"));
        Assert.Throws<FormatException>(() => DTime.FromTimeUID("03x52024140709"));
        Assert.Null(DTime.FromSortUID("20241305140709"));
        Assert.Null(DTime.FromSortUID("2024030514070"));
    }

    [Fact]
    public void Ages()
    {
        var birthday = new DTime(new DateTime(2000, 5, 20));
        // From 20 May 2000 to 10 March 2024: 23 full years reach 20 May 2023, then 9 full months
        // reach 20 February 2024, and 10 March falls before the next 20th.
        Assert.Equal(23, DTime.AgeOn(new DateTime(2024, 3, 10), birthday));
        Assert.Equal(new[] { 23, 9 }, DTime.AgeMonths(new DateTime(2024, 3, 10), birthday));
        // The birthday is today's date 30 years back, so 30 holds on whatever day the test runs.
        Assert.Equal(30, DTime.Age(new DTime(DateTime.Now.Date.AddYears(-30))));
    }

    [Fact]
    public void AgesAroundTheBirthday()
    {
        var birthday = new DTime(new DateTime(2000, 5, 20));
        // The day before the birthday is still 23 years and 11 months; on the birthday itself the
        // count becomes 24 and 0.
        Assert.Equal(23, DTime.AgeOn(new DateTime(2024, 5, 19), birthday));
        Assert.Equal(24, DTime.AgeOn(new DateTime(2024, 5, 20), birthday));
        Assert.Equal(new[] { 23, 11 }, DTime.AgeMonths(new DateTime(2024, 5, 19), birthday));
        Assert.Equal(new[] { 24, 0 }, DTime.AgeMonths(new DateTime(2024, 5, 20), birthday));
        // Born 29 February 2000: on 28 February 2025 the expected age is 24, not 25, so in a year
        // without a 29th the birthday has not yet been reached on the 28th.
        Assert.Equal(24, DTime.AgeOn(new DateTime(2025, 2, 28), new DTime(new DateTime(2000, 2, 29))));
        // A null birthday gives age 0 and months { 0, 0 } instead of throwing.
        Assert.Equal(0, DTime.AgeOn(DateTime.Now, null));
        Assert.Equal(new[] { 0, 0 }, DTime.AgeMonths(DateTime.Now, null));
    }

    [Fact]
    public void ClockTimes()
    {
        // 14:30 prints as 02:30 PM, with the hour padded to two digits.
        Assert.Equal("02:30 PM", DTime.ToPM_AM_Time(new DateTime(2024, 3, 5, 14, 30, 0)));
        Assert.Equal("09:05 AM", DTime.ToPM_AM_Time(new TimeSpan(9, 5, 0)));
        // The parser accepts a one-digit hour and adds 12 for PM.
        Assert.Equal(new TimeSpan(14, 30, 0), DTime.PM_AMTimeFrom("2:30 PM"));
        // 2:15 rounds up to 3:00 and down to 2:00.
        Assert.Equal(new TimeSpan(3, 0, 0), DTime.TimeRoundHourUp(new TimeSpan(2, 15, 0)));
        Assert.Equal(new TimeSpan(2, 0, 0), DTime.TimeRoundHourDown(new TimeSpan(2, 15, 0)));
        // Hours are not wrapped at 24: 26 hours 5 minutes prints as 26:05 and reads back
        // unchanged.
        Assert.Equal("26:05", DTime.ToTime(new TimeSpan(26, 5, 0)));
        Assert.Equal(new TimeSpan(26, 5, 0), DTime.FromTime("26:05"));
    }

    [Fact]
    public void ClockTimesAtNoonMidnightAndBelowZero()
    {
        // Hours after midnight print as 00, not 12, and noon prints as 12 PM; the parser also
        // takes lower-case pm.
        Assert.Equal("00:15 AM", DTime.ToPM_AM_Time(new TimeSpan(0, 15, 0)));
        Assert.Equal("12:00 PM", DTime.ToPM_AM_Time(new DateTime(2024, 3, 5, 12, 0, 0)));
        Assert.Equal(new TimeSpan(0, 15, 0), DTime.PM_AMTimeFrom("00:15 AM"));
        Assert.Equal(new TimeSpan(12, 5, 0), DTime.PM_AMTimeFrom("12:05 pm"));
        // Text with no AM or PM, or with no minutes, gives TimeSpan.Zero rather than an exception.
        Assert.Equal(TimeSpan.Zero, DTime.PM_AMTimeFrom("2:30"));
        Assert.Equal(TimeSpan.Zero, DTime.PM_AMTimeFrom("2 PM"));
        // A time already on the hour stays where it is when rounded up.
        Assert.Equal(new TimeSpan(2, 0, 0), DTime.TimeRoundHourUp(new TimeSpan(2, 0, 0)));
        // A negative span gets one leading minus: -90 minutes prints as -01:30 and -00:30 reads
        // back as -30 minutes.
        Assert.Equal("-00:30", DTime.ToTime(TimeSpan.FromMinutes(-30)));
        Assert.Equal("-01:30", DTime.ToTime(TimeSpan.FromMinutes(-90)));
        Assert.Equal(TimeSpan.FromMinutes(-30), DTime.FromTime("-00:30"));
    }

    [Fact]
    public void RangesWithOpenEnds()
    {
        DTime from = new DTime(new DateTime(2024, 3, 1)), to = new DTime(new DateTime(2024, 3, 31));
        // Both ends are included, and a null end leaves that side unbounded.
        Assert.True(DTime.IsBetween(March5, from, to));
        Assert.True(DTime.IsBetween(March5, null, to));
        Assert.False(DTime.IsBetween(March5, new DTime(new DateTime(2024, 3, 6)), null));
        // Ranges that only touch at 12:00 still count as intersecting.
        Assert.True(DTime.HasIntersection(new TimeSpan(9, 0, 0), new TimeSpan(12, 0, 0), new TimeSpan(12, 0, 0), new TimeSpan(15, 0, 0)));
        // A null end on the second range leaves it open from 1 March onward.
        Assert.True(DTime.HasIntersection(March5, March5.AddDays(1), from, null));
    }

    [Fact]
    public void RangeRules()
    {
        DTime from = new DTime(new DateTime(2024, 3, 1)), to = new DTime(new DateTime(2024, 3, 5));
        // Both ends null accept any date; equal ends accept exactly that moment, and a start one
        // second later excludes it.
        Assert.True(DTime.IsBetween(March5, (DTime)null, null));
        Assert.True(DTime.IsBetween(March5, March5, March5));
        Assert.False(DTime.IsBetween(March5, March5.AddSeconds(1), March5.AddDays(1)));

        // For TimeSpan ranges TimeSpan.Zero stands for an open end, as null does for dates: 10:00
        // lies within open..12:00.
        TimeSpan h9 = new TimeSpan(9, 0, 0), h10 = new TimeSpan(10, 0, 0), h11 = new TimeSpan(11, 0, 0), h12 = new TimeSpan(12, 0, 0), open = TimeSpan.Zero;
        Assert.True(DTime.IsBetween(h10, open, h12));
        Assert.False(DTime.IsBetween(h12, h9, h11));
        Assert.False(DTime.HasIntersection(h9, h10, h11, h12));
        Assert.True(DTime.HasIntersection(h9, h12, h10, h11));
        // Open..10 and 11..open do not meet, open..11 and 10..open do, and 11..open against
        // open..10 does not.
        Assert.False(DTime.HasIntersection(open, h10, h11, open));
        Assert.True(DTime.HasIntersection(open, h11, h10, open));
        Assert.False(DTime.HasIntersection(h11, open, open, h10));
        Assert.False(DTime.HasIntersection(open, h10, h11, h12));
        Assert.False(DTime.HasIntersection(h9, h10, h11, open));
        // A first range open at both ends meets any range.
        Assert.True(DTime.HasIntersection(open, open, h11, h12));

        // February up to the 29th misses a range starting 1 March, while one ending on 1 March
        // touches it and counts.
        Assert.False(DTime.HasIntersection(new DateTime(2024, 2, 1), new DateTime(2024, 2, 29), from, to));
        Assert.True(DTime.HasIntersection(new DateTime(2024, 2, 1), new DateTime(2024, 3, 1), from, to));
        // A range open at the start and ending 29 February misses one from 1 March that is open at
        // the end; two ranges each open on the outer side overlap.
        Assert.False(DTime.HasIntersection(null, new DTime(new DateTime(2024, 2, 29)), from, null));
        Assert.True(DTime.HasIntersection(from, null, null, to));
    }
}
