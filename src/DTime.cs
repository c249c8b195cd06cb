/*
 * Wraps a DateTime and supplies the program's fixed text layouts for dates and times, with their
 * parsers. The layouts are month-first dates, sortable and compact stamps, the 12-hour clock and
 * signed hour:minute totals. The class also computes ages, rounds times to the hour and checks
 * ranges and overlaps. Most DateTime overloads wrap the value in a new DTime and forward to the
 * DTime form. In range checks, a null DTime or a TimeSpan.Zero bound counts as unset, which leaves
 * that side open, and every formatter pads month, day, hour, minute and second to two digits by
 * hand.
 */
using System;
using System.Windows.Forms;

/// <summary>
/// Работаем с датами через класс DTime (методы наследник класса DateTime не наследуются)
/// </summary>
public class DTime
{
    private DateTime value_ = DateTime.Now;
    public DateTime Value { get { return value_; } }
    /// <summary>
    /// Setting Date keeps only the calendar day, so any time of day held before is lost.
    /// </summary>
    public DateTime Date { get { return value_.Date; } set { value_ = value.Date; } }

    public DTime(DateTime dt)
    {
        value_ = dt;
    }
    /// <summary>
    /// Month-first with slashes, e.g. 05/01/2024; the time of day is left out.
    /// </summary>
    public string DateText { get { return ToMMddyyyy(value_, "/"); } }

    public static DTime Today { get { return new DTime(DateTime.Now.Date); } }
    public static DTime Now { get { return new DTime(DateTime.Now); } }
    public static int Age(DTime birthday)
    {
        // Counts full years completed as of now; a null birthday gives 0.
        return AgeOn(DateTime.Now, birthday);
    }
    /// <summary>
    /// Returns {years, months} completed from birthday to dt, or {0, 0} for a null birthday. For
    /// birthday 2000-05-20 and dt 2024-03-10: years is 24, then 23 because March comes before May.
    /// Months is 3-5 = -2, then -3 because day 10 comes before 20, and (-3+12)%12 = 9, giving 23
    /// years 9 months.
    /// </summary>
    public static int[] AgeMonths(DateTime dt, DTime birthday)
    {
        if (birthday == null) return new int[2];
        int years = dt.Year - birthday.Date.Year;
        

        if (dt.Month < birthday.Date.Month || (dt.Month == birthday.Date.Month && dt.Day < birthday.Date.Day))
            years--;

       
        int months = dt.Month - birthday.Date.Month;
        if (dt.Day < birthday.Date.Day) months--;

        // Before this step months lies in -12..11, and adding 12 and taking the remainder maps it
        // to 0..11. Birthday 12/20 and dt 01/10 give -12 here, which becomes 0 full months.
        months = (months + 12) % 12;

        return new int[] { years, months };
    }
    /// <summary>
    /// получить возраст
    /// </summary>
    /// <param name="dt"></param>
    /// <param name="birthday"></param>
    /// <returns></returns>
    public static int AgeOn(DateTime dt, DTime birthday)
    {
        if (birthday == null) return 0;
        // The age drops by one until dt reaches the birthday's month and day in its year, so
        // birthday 2000-05-20 gives 23 on 2024-05-19 and 24 on 2024-05-20. Only the calendar parts
        // of dt are read, so its time of day does not matter.
        int age = dt.Year - birthday.Date.Year;

        if (dt.Month < birthday.Date.Month || (dt.Month == birthday.Date.Month && dt.Day < birthday.Date.Day))
            age--;

        return age;
    }

    /// <summary>
    /// Callers get the shared array itself, so writing into it changes the names for every later
    /// caller; index 0 is January.
    /// </summary>
    public static string[] Months { get { return months_; } }    

    private static string[] months_ = { "January", "February", "March", "April", "May", "June", "July", "August", "September", "October", "November", "December" };
    /// <summary>
    /// округлить время в большую сторону (2.15 -> 3.00)
    /// </summary>
    /// <param name="ts"></param>
    /// <returns></returns>
    public static TimeSpan TimeRoundHourUp(TimeSpan ts)
    {
        // Only the hour component is read, so whole days are dropped (1.02:15 gives 3:00) and
        // milliseconds alone do not round up. 23:30 gives 24:00, a one-day TimeSpan.
        if (ts.Minutes > 0 || ts.Seconds > 0)
        {
            ts = new TimeSpan(ts.Hours + 1, 0, 0);
        }
        else
        {
            ts = new TimeSpan(ts.Hours, 0, 0);
        }
        return ts;
    }

    /// <summary>
    /// округлить время в меньшую сторону (2.15 -> 2.00)
    /// </summary>
    /// <param name="ts"></param>
    /// <returns></returns>
    public static TimeSpan TimeRoundHourDown(TimeSpan ts)
    {
        // When minutes and seconds are both zero the input comes back unchanged, days and
        // milliseconds included; otherwise it is rebuilt from the hour component alone.
        if (ts.Minutes > 0 || ts.Seconds > 0)
        {
            ts = new TimeSpan(ts.Hours, 0, 0);
        }
        return ts;
    }      

    public static string IntervalText(DTime d1, DTime d2)
    {
        // Trimming spaces and dashes removes the separator when one side is null, so a null d2
        // gives "05/01/2024" and two nulls give "".
        return (ToMMddyyyy(d1, "/") + " - " + ToMMddyyyy(d2, "/")).Trim(' ', '-');

    }
    public static string IntervalText(DateTime d1, DateTime d2)
    {
        return (ToMMddyyyy(d1, "/") + " - " + ToMMddyyyy(d2, "/")).Trim(' ', '-');

    }
    public static string IntervalTextEx(DateTime d1, DateTime d2)
    {
        string ret = ToMMddyyyy(d1, "/");
        // The two values are compared with their time of day, so two moments on the same day still
        // print as a range showing the same date twice.
        if (d1 != d2) ret += " - " + ToMMddyyyy(d2, "/");
        return ret;
    }

    public override string ToString()
    {
        return ToMMddyyyy(this);
    }

    /// <summary>
    /// Ordered from Sunday like the numeric values of DayOfWeek, so (int)dt.DayOfWeek indexes it.
    /// </summary>
    public static string[] WeekDayNames3 = { "Sun", "Mon", "Tue", "Wed", "Thu", "Fri", "Sat" };
    /// <summary>
    /// Parses "h:mm AM/PM": "2:30 PM" gives 14:30. The 12 PM hour is kept as 12 and 12 AM becomes
    /// 0. Text with no colon or no AM/PM gives TimeSpan.Zero, and a non-numeric hour throws.
    /// </summary>
    public static TimeSpan PM_AMTimeFrom(string s)
    {
        int idx = s.IndexOf(':');
        if (idx >= 0)
        {
            int h = Convert.ToInt32(s.Substring(0, idx));
            string ampm = string.Empty;
            // The search starts at the colon and ignores case, and ampm receives the pattern from
            // the array, not the text, so "2:30 pm" still equals "PM" below.
            int ampmIdx = Str.IndexOfAny(s, new string[]{"PM","AM"},idx, ref ampm);
            if (ampmIdx > idx)
            {
                if (h != 12 && ampm == "PM") h += 12;
                if (h == 12 && ampm == "AM") h = 0;
                // Keeps the hour in 0..23 for out-of-range input: "13:00 PM" gives 25, stored as
                // 1.
                h %= 24;
                // The minutes are the text between the colon and AM/PM, trimmed; for "2:30 PM"
                // that is "30 ", which trims to "30".
                int m = Convert.ToInt32(s.Substring(idx + 1, ampmIdx - idx - 1).Trim());
                return new TimeSpan(h, m, 0);
            }
            
        }
        return TimeSpan.Zero;
    }
   
    public static bool IsBetween(DateTime dt, DateTime dt1, DateTime dt2)
    {
        // Inclusive at both ends, comparing full values with the time of day.
        return dt1 <= dt && dt2 >= dt;
    }
   
    public static bool IsBetween(DateTime dt, DTime dt1, DTime dt2)
    {
        // A null bound leaves that side open. dt keeps its time of day while the bounds are at
        // midnight, so dt 2024-05-10 14:00 falls outside a dt2 of 2024-05-10 but inside a dt1 of
        // the same day.
        return (dt1 == null && dt2 == null) || (dt1 == null && dt <= dt2.Date) || (dt2 == null && dt >= dt1.Date) || (dt1 != null && dt2 != null && dt <= dt2.Date && dt >= dt1.Date);
    }
   
    public static bool IsBetween(TimeSpan dt, TimeSpan dt1, TimeSpan dt2)
    {
        // TimeSpan.Zero counts as an unset bound, so a real midnight bound also leaves that side
        // open.
        return (dt1 == TimeSpan.Zero && dt2 == TimeSpan.Zero) || (dt1 == TimeSpan.Zero && dt <= dt2) || (dt2 == TimeSpan.Zero && dt >= dt1) || (dt1 != TimeSpan.Zero && dt2 != TimeSpan.Zero && dt <= dt2 && dt >= dt1);
    }
   
    /// <summary>
    /// Tells whether two time ranges overlap, with TimeSpan.Zero as an unset end that is open on
    /// its side. A range with both ends unset overlaps anything.
    /// </summary>
    public static bool HasIntersection(TimeSpan from1, TimeSpan to1, TimeSpan from2, TimeSpan to2)
    {
        //  ничего невсего не задано - всегда человек работает
        if ((from1 == TimeSpan.Zero && to1 == TimeSpan.Zero) || (from1 == TimeSpan.Zero && from2 == TimeSpan.Zero) ||
            (to1 == TimeSpan.Zero && to2 == TimeSpan.Zero) || (from2 == TimeSpan.Zero && to2 == TimeSpan.Zero)) return true;
        //  проверка для 1-го отрезка
        if (from1 == TimeSpan.Zero && to2 == TimeSpan.Zero) return to1 >= from2;
        //  проверка для 2-го отрезка
        if (from2 == TimeSpan.Zero && to1 == TimeSpan.Zero) return to2 >= from1;

        if (from1 == TimeSpan.Zero) return to1 >= from2;
        if (from2 == TimeSpan.Zero) return to2 >= from1;
        if (to1 == TimeSpan.Zero) return from1 <= to2;
        if (to2 == TimeSpan.Zero) return from2 <= to1;

        // Both ranges are fully set here, and touching ends count: 09:00-12:00 and 12:00-15:00
        // overlap because 12:00 lies inside the second range.
        return IsBetween(from1, from2, to2) || IsBetween(to1, from2, to2) || IsBetween(from2, from1, to1) || IsBetween(to2, from1, to1);
    }

    public static bool HasIntersection(DateTime from1, DateTime to1, DTime from2, DTime to2)
    {
        // The DateTime sides are wrapped and never null, so only the DTime sides can be open.
        return HasIntersection(new DTime(from1), new DTime(to1), from2, to2);
    }
    public static bool HasIntersection(DateTime from1, DateTime to1, DateTime from2, DateTime to2)
    {
        return HasIntersection(new DTime(from1), new DTime(to1), new DTime(from2), new DTime(to2));
    }
    /// <summary>
    /// Same rules as the TimeSpan form, with null as the unset end; only the calendar day of each
    /// bound is compared, both ends inclusive.
    /// </summary>
    public static bool HasIntersection(DTime from1, DTime to1, DTime from2, DTime to2)
    {

        //  ничего невсего не задано - всегда человек работает
        if ((from1 == null && to1 == null) || (from1 == null && from2 == null) ||
            (to1 == null && to2 == null) || (from2 == null && to2 == null)) return true;
        //  проверка для 1-го отрезка
        if (from1 == null && to2 == null) return to1.Date >= from2.Date;
        //  проверка для 2-го отрезка
        if (from2 == null && to1 == null) return to2.Date >= from1.Date;

        if (from1 == null) return to1.Date >= from2.Date;
        if (from2 == null) return to2.Date >= from1.Date;
        if (to1 == null) return from1.Date <= to2.Date;
        if (to2 == null) return from2.Date <= to1.Date;

        return IsBetween(from1.Date, from2.Date, to2.Date) || IsBetween(to1.Date, from2.Date, to2.Date) || IsBetween(from2.Date, from1.Date, to1.Date) || IsBetween(to2.Date, from1.Date, to1.Date);
    }

    public static DTime fromMMddyyyy(string s, string delimeter)
    {
        if (s == null || s.Length == 0) return null;
        // Splitting on the delimiter, space and colon allows a trailing time, but only the first
        // three parts are read: "05/01/2024 10:30:00" gives May 1, 2024 at midnight. Fewer than
        // three parts, non-numeric parts or an impossible date throw.
        string[] sa = s.Split(new string[]{delimeter," ", ":"}, StringSplitOptions.None);
        int mm = Convert.ToInt32(sa[0]);
        int dd = Convert.ToInt32(sa[1]);
        int year = Convert.ToInt32(sa[2]);


        return new DTime(new DateTime(year, mm, dd, 0, 0, 0));
    }


    public static string ToMMddyyyy(DateTime? dt, string delimeter = "/")
    {
        return ToMMddyyyy(!dt.HasValue ? null : new DTime(dt.Value), delimeter);
    }
    public static string ToMMddyyyy(DTime dt, string delimeter = "/")
    {
        if (dt == null) return "";
        string sRet = "";
        // Month and day are padded to two digits and the year is written as is, e.g. "05/01/2024";
        // a null DTime gives "".
        if (dt.Date.Month < 10) sRet += "0";
        sRet += dt.Date.Month.ToString();
        sRet += delimeter;
        if (dt.Date.Day < 10) sRet += "0";
        sRet += dt.Date.Day.ToString();
        sRet += delimeter;
        sRet += dt.Date.Year.ToString();

        return sRet;
    }

    public static string ToyyyyMMdd(DTime dt, string delimeter)
    {
        if (dt == null) return "";
        string sRet = "";
        // Year first, e.g. "2024-05-01" with "-", so for four-digit years these strings sort in
        // date order.
        sRet += dt.Date.Year.ToString();
        sRet += delimeter;
        if (dt.Date.Month < 10) sRet += "0";
        sRet += dt.Date.Month.ToString();
        sRet += delimeter;
        if (dt.Date.Day < 10) sRet += "0";
        sRet += dt.Date.Day.ToString();

        return sRet;

    }

    public static string ToMMddyy(DTime dt, string delimeter)
    {
        if (dt == null) return "";
        string sRet = "";
        if (dt.Date.Month < 10) sRet += "0";
        sRet += dt.Date.Month.ToString();
        sRet += delimeter;
        if (dt.Date.Day < 10) sRet += "0";
        sRet += dt.Date.Day.ToString();
        sRet += delimeter;
        // Drops the first two year characters, so 2024 gives "24" and the result reads 05/01/24.
        sRet += dt.Date.Year.ToString().Substring(2);

        return sRet;
    }

    public static string ToMMddyyyyHHmmSS(DateTime dt, string delimeter)
    {
        return ToMMddyyyyHHmmSS(new DTime(dt), delimeter);
    }

    public static DTime FromTimeUID(string s)
    {
        // Reads the MMddyyyyHHmmss layout written by ToTimeUID at fixed positions. A null string
        // or one not 14 characters long gives null, and non-digit or out-of-range parts throw.
        if (s == null || s.Length != 14) return null;
       
        int mm = Convert.ToInt32(s.Substring(0, 2));
        int dd = Convert.ToInt32(s.Substring(2, 2));
        int year = Convert.ToInt32(s.Substring(4, 4));
        int hh = Convert.ToInt32(s.Substring(8, 2));
        int mi = Convert.ToInt32(s.Substring(10, 2));
        int ss = Convert.ToInt32(s.Substring(12, 2));


        return new DTime(new DateTime(year, mm, dd, hh, mi, ss));


    }

    public static string ToTimeUID(DTime dt)
    {
        if (dt == null) return "";
        string sRet = "";
        if (dt.Date.Month < 10) sRet += "0";
        sRet += dt.Date.Month.ToString();
        if (dt.Date.Day < 10) sRet += "0";
        sRet += dt.Date.Day.ToString();
        // No delimiters: 2024-05-01 09:05:07 gives "05012024090507", 14 characters for a
        // four-digit year.
        sRet += dt.Date.Year.ToString();

        if (dt.Value.Hour < 10) sRet += "0";
        sRet += dt.Value.Hour.ToString();
        if (dt.Value.Minute < 10) sRet += "0";
        sRet += dt.Value.Minute.ToString();
        if (dt.Value.Second < 10) sRet += "0";
        sRet += dt.Value.Second.ToString();


        return sRet;
    }


    public static DTime FromSortUID(string s)
    {
        // Reads the yyyyMMddHHmmss layout from ToSortUID; unlike FromTimeUID, bad digits or an
        // impossible date are caught and give null instead of throwing.
        if (s.Length != 14) return null;

        try
        {
            DateTime dt = new DateTime(Convert.ToInt32(s.Substring(0, 4)), Convert.ToInt32(s.Substring(4, 2)), Convert.ToInt32(s.Substring(6, 2)),
                                           Convert.ToInt32(s.Substring(8, 2)), Convert.ToInt32(s.Substring(10, 2)), Convert.ToInt32(s.Substring(12, 2)));
            return new DTime(dt);
        }
        catch (Exception)
        {

        }
        return null;
    }

    public static string ToSortUID(DTime dt)
    {
        if (dt == null) return "";
        string sRet = "";

        // Largest unit first with fixed widths, so for four-digit years these strings sort in time
        // order, e.g. "20240501090507".
        sRet += dt.Date.Year.ToString();
        if (dt.Date.Month < 10) sRet += "0";
        sRet += dt.Date.Month.ToString();
        if (dt.Date.Day < 10) sRet += "0";
        sRet += dt.Date.Day.ToString();

        if (dt.Value.Hour < 10) sRet += "0";
        sRet += dt.Value.Hour.ToString();
        if (dt.Value.Minute < 10) sRet += "0";
        sRet += dt.Value.Minute.ToString();
        if (dt.Value.Second < 10) sRet += "0";
        sRet += dt.Value.Second.ToString();


        return sRet;
    }


    public static DTime Parse(string s)
    {
        DateTime dt;
        // TryParse follows the current culture; text that fails to parse, null included, gives
        // null.
        if (DateTime.TryParse(s, out dt))
        {
            return new DTime(dt);
        }
        return null;

    }
    public static string ToMMddyyyyHHmmSS(DTime dt, string delimeter)
    {
        if (dt == null) return "";
        string sRet = "";
        if (dt.Date.Month < 10) sRet += "0";
        sRet += dt.Date.Month.ToString();
        sRet += delimeter;
        if (dt.Date.Day < 10) sRet += "0";
        sRet += dt.Date.Day.ToString();
        sRet += delimeter;
        sRet += dt.Date.Year.ToString();
        // The time is 24-hour: "05/01/2024 09:05:07".
        sRet += " ";

        if (dt.Value.Hour < 10) sRet += "0";
        sRet += dt.Value.Hour.ToString();
        sRet += ":";
        if (dt.Value.Minute < 10) sRet += "0";
        sRet += dt.Value.Minute.ToString();
        sRet += ":";
        if (dt.Value.Second < 10) sRet += "0";
        sRet += dt.Value.Second.ToString();


        return sRet;
    }

    public static string ToPM_AM_Time(DateTime dt)
    {
        string sRet = "";
        // Hours 13..23 drop by 12 but hour 0 stays 0, so 00:15 prints "00:15 AM", 12:00 prints
        // "12:00 PM" and 14:05 prints "02:05 PM".
        int hour = dt.Hour > 12 ? dt.Hour-12 : dt.Hour;
        if (hour < 10) sRet += "0";
        sRet += hour.ToString();
        sRet += ":";
        if (dt.Minute < 10) sRet += "0";
        sRet += dt.Minute.ToString();

        sRet += " ";
        if (dt.Hour >= 12)
        {
            sRet += "PM";
        }
        else
        {
            sRet += "AM";
        }
        return sRet;
    }

    public static string ToPM_AM_Time(TimeSpan dt)
    {
        string sRet = "";
        // Reads only the hour component, so whole days are dropped; the layout matches the
        // DateTime form.
        int hour = dt.Hours > 12 ? dt.Hours - 12 : dt.Hours;
        if (hour < 10) sRet += "0";
        sRet += hour.ToString();
        sRet += ":";
        if (dt.Minutes < 10) sRet += "0";
        sRet += dt.Minutes.ToString();
        sRet += " ";

        if (dt.Hours >= 12)
        {
            sRet += "PM";
        }
        else
        {
            sRet += "AM";
        }
        return sRet;
    }

    public static string Toyyyy_MM_ddHHmmSS(DTime dt, string delimeter)
    {
        if (dt == null) return "";
        string sRet = "";
        sRet += dt.Date.Year.ToString();
        sRet += delimeter;
        if (dt.Date.Month < 10) sRet += "0";
        sRet += dt.Date.Month.ToString();
        sRet += delimeter;
        if (dt.Date.Day < 10) sRet += "0";
        sRet += dt.Date.Day.ToString();
        sRet += " ";
        
        // With "-" as the delimiter, 2024-05-01 09:05:07 gives "2024-05-01 09:05:07", with a
        // 24-hour time.
        if (dt.Value.Hour < 10) sRet += "0";
        sRet += dt.Value.Hour.ToString();
        sRet += ":";
        if (dt.Value.Minute < 10) sRet += "0";
        sRet += dt.Value.Minute.ToString();
        sRet += ":";
        if (dt.Value.Second < 10) sRet += "0";
        sRet += dt.Value.Second.ToString();


        return sRet;
    }

    public static string ToMMddyyyy(DateTime dt, string delimeter = "/")
    {
        return ToMMddyyyy(new DTime(dt), delimeter);
    }

    public static string ToMMddyy(DateTime dt, string delimeter = "/")
    {
        return ToMMddyy(new DTime(dt), delimeter);
    }

    public static string ToTime(TimeSpan ts)
    {
        int minutes = ts.Minutes;
        // TotalHours is truncated toward zero, so hours go past 24 (1 day 2 h 5 min prints
        // "26:05"), and seconds are dropped.
        int hh = (int)ts.TotalHours;
        // A negative span has no positive part, so either part being negative marks it; minus 30
        // minutes has hh 0 and minutes -30 and prints "-00:30".
        int sign = (minutes >= 0 && hh >= 0) ? 1 : -1;

        string s = Math.Abs(hh).ToString() + ":";
        if (Math.Abs(minutes) < 10) s += "0";
        if (Math.Abs(hh) < 10) s = "0" + s;
        s += Math.Abs(minutes).ToString();
        // Positive values put a space in the sign slot that the final Trim removes, so 1 h 5 min
        // gives "01:05" and its negative gives "-01:05".
        s = (sign<0?"-":" ") + s;

        return s.Trim();
    }


    public static TimeSpan FromTime(string s)
    {
        // Left-padding to six characters makes position 0 the sign slot, 1-2 the hours and 4-5 the
        // minutes: "01:30" becomes "001:30" and "-01:30" stays as is. Only two-digit hours fit
        // this layout.
        string ss = s.Replace(" ", "0");
        if (ss.Length < 6) ss = new string('0', 6 - ss.Length) + ss;

        int sign = ss[0] == '-' ? -1 : 1;
        int hh = Convert.ToInt32(ss.Substring(1, 2));

        int mi = Convert.ToInt32(ss.Substring(4, 2));
        // The sign applies to both parts, so "-01:30" gives minus 1 h 30 min.
        return new TimeSpan(sign * hh, sign * mi, 0);
    }
    
}
