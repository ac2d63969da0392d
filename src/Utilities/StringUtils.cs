/*
 * Turns raw values into display text and packs strings for storage. Byte counts, time spans and
 * dates become phrases built from numbered entries of CalnoVik.StringProtection.StringTable,
 * registry root keys become names, and text can be word-wrapped, hashed to MD5 or gzip-compressed
 * to Base64 and back. The members are static and hold no shared state, so calls need no order, but
 * several feed one another: FormatBytesFromString and FormatBytesFromPointer convert to a long for
 * FormatBytes, FormatMilliseconds builds a TimeSpan for FormatElapsedTime, and WordWrap tokenizes
 * through SplitWords. Many methods catch every exception and return a fallback, often an empty
 * string, instead of throwing. Compress and Decompress share one layout: a 4-byte length of the
 * UTF-8 data followed by the gzip bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Security.AccessControl;
using System.Text;
using System.Windows.Forms;
using System.Xml;
namespace CalnoVik.Utilities
{
    /// <summary>
    /// Holder of static helpers; it declares no fields, so nothing is shared between calls.
    /// </summary>
    internal sealed class StringUtils
    {
        /// <summary>
        /// Cuts input to its first maxLength characters and appends postfix, so a shortened result
        /// is maxLength plus the postfix length long; "abcdef" with 3 and "..." gives "abc...".
        /// Text no longer than maxLength is returned as is. Any exception, such as from a null
        /// input or from Substring with a negative maxLength, is swallowed and the original input,
        /// possibly null, comes back.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static string Truncate(string input, int maxLength, string postfix)
        {
            string result = input;
            try
            {
                if (input.Length > maxLength)
                {
                    result = input.Substring(0, maxLength) + postfix;
                }
            }
            catch { }
            return result;
        }
        /// <summary>
        /// Any exception, including the ArgumentNullException that StringReader raises for null,
        /// yields false; nothing is checked beyond what the reader itself rejects while parsing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool IsXmlString(string input)
        {
            try
            {
                // Reads every node, so text that is not well-formed XML throws and gives false.
                XmlTextReader tr = new XmlTextReader(new StringReader(input));
                while (tr.Read()) { }
                tr.Close();
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Picks the first of four units, ordered from largest to smallest in suf, whose size the
        /// count strictly exceeds, and formats the count divided by that unit with format entry
        /// 53224. Counts of 1 or less, including zero and negatives, pass no test and fall through
        /// to entry 53250.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string FormatBytes(long byteCount)
        {
            try
            {
                string[] suf = { CalnoVik.StringProtection.StringTable.Get(53186), CalnoVik.StringProtection.StringTable.Get(53194), CalnoVik.StringProtection.StringTable.Get(53202), CalnoVik.StringProtection.StringTable.Get(53210) };
                // The starting divisor is 1024 raised to one less than the number of suffixes,
                // 1024^3 = 1,073,741,824 for four, so the first suffix pairs with the largest
                // unit; adding or removing a suffix shifts every pairing.
                long bytes = (long)Math.Pow(1024, suf.Length - 1);
                foreach (string size in suf)
                {
                    // The test is strict: 5,242,880 fails 1,073,741,824 but beats 1,048,576 and
                    // prints 5 with the second suffix, while exactly 1,048,576 misses that step
                    // and prints 1024 with the third. Decimal division keeps the fraction for the
                    // format string.
                    if (byteCount > bytes)
                        return String.Format(CalnoVik.StringProtection.StringTable.Get(53224), (decimal)byteCount / (decimal)bytes, size);
                    bytes = bytes / 1024;
                }
            }
            catch { }
            // Reached when the loop ends without a match, after the last divisor of 1, or when an
            // exception is swallowed.
            return CalnoVik.StringProtection.StringTable.Get(53250);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string FormatBytesFromString(string input)
        {
            long l = 0;
            // A failed parse, including null or non-numeric text, leaves l at 0, which FormatBytes
            // turns into its fallback entry.
            long.TryParse(input, out l);
            return StringUtils.FormatBytes(l);
        }
        /// <summary>
        /// Widens the pointer-sized value with ToInt64, so the same FormatBytes thresholds apply in
        /// 32- and 64-bit processes.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string FormatBytesFromPointer(IntPtr byteCount)
        {
            return StringUtils.FormatBytes(byteCount.ToInt64());
        }
        /// <summary>
        /// Same loop as FormatBytes with two suffixes and its own table entries: a count above 1024
        /// is divided by 1024 and shown with the first suffix (2,048 gives 2), a count from 2 to
        /// 1024 is shown as is with the second, and 1 or less gives entry 53338.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string FormatCompactSize(long byteCount)
        {
            try
            {
                string[] suf = { CalnoVik.StringProtection.StringTable.Get(53268), CalnoVik.StringProtection.StringTable.Get(53276) };
                // With two suffixes the starting divisor is 1024^1 = 1024.
                long bytes = (long)Math.Pow(1024, suf.Length - 1);
                foreach (string size in suf)
                {

                    if (byteCount > bytes)
                        return String.Format(CalnoVik.StringProtection.StringTable.Get(53290), (decimal)byteCount / (decimal)bytes, size);
                    bytes = bytes / 1024;
                }
            }
            catch { }
            return CalnoVik.StringProtection.StringTable.Get(53338);
        }
        /// <summary>
        /// Same thresholds as FormatCompactSize: above 1024 divides by 1024, 2 to 1024 is shown
        /// raw, and 1 or less gives entry 53406. Only the suffix and format entries differ.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string FormatMemorySize(long byteCount)
        {
            try
            {
                string[] suf = { CalnoVik.StringProtection.StringTable.Get(53356), CalnoVik.StringProtection.StringTable.Get(53366) };
                long bytes = (long)Math.Pow(1024, suf.Length - 1);
                foreach (string size in suf)
                {

                    if (byteCount > bytes)
                        return String.Format(CalnoVik.StringProtection.StringTable.Get(53376), (decimal)byteCount / (decimal)bytes, size);
                    bytes = bytes / 1024;
                }
            }
            catch { }
            return CalnoVik.StringProtection.StringTable.Get(53406);
        }
        /// <summary>
        /// Joins the day, hour, minute and second components of the span, skipping each one that is
        /// zero and adding a plural entry only when a count is not 1. Milliseconds are dropped.
        /// Negative spans have negative components that fail every &gt; 0 test, so zero and
        /// negative spans give an empty string.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string FormatDuration(TimeSpan i)
        {
            string result = "";
            try
            {
                // The day part has no leading entry while each later part starts with one, so the
                // result begins directly with the day count when days are present.
                result += (i.Days > 0 ? i.Days + CalnoVik.StringProtection.StringTable.Get(53420) + (i.Days == 1 ? "" : CalnoVik.StringProtection.StringTable.Get(53432)) : "");
                // The Hours component runs from 0 to 23 because full days are reported by the line
                // above.
                result += (i.Hours > 0 ? CalnoVik.StringProtection.StringTable.Get(53438) + i.Hours.ToString() + CalnoVik.StringProtection.StringTable.Get(53446) + (i.Hours == 1 ? "" : CalnoVik.StringProtection.StringTable.Get(53460)) : "");
                result += (i.Minutes > 0 ? CalnoVik.StringProtection.StringTable.Get(53466) + i.Minutes.ToString() + CalnoVik.StringProtection.StringTable.Get(53474) + (i.Minutes == 1 ? "" : CalnoVik.StringProtection.StringTable.Get(53486)) : "");
                result += (i.Seconds > 0 ? CalnoVik.StringProtection.StringTable.Get(53492) + i.Seconds.ToString() + CalnoVik.StringProtection.StringTable.Get(53500) + (i.Seconds == 1 ? "" : CalnoVik.StringProtection.StringTable.Get(53512)) : "");
            }
            catch
            {
                result = "";
            }
            return result;
        }
        /// <summary>
        /// Spans under one minute report only whole seconds. Longer spans report days, hours and
        /// minutes and drop the seconds, so 90 seconds shows only 1 minute, with no plural entry.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string FormatDurationShort(TimeSpan i)
        {
            try
            {
                if (i.TotalMinutes < 1)
                {
                    // Sub-second, zero and negative spans all have Seconds of 0 or less and get
                    // entry 53518; 45 seconds gives 45 followed by entry 53534.
                    return i.Seconds > 0 ? i.Seconds + CalnoVik.StringProtection.StringTable.Get(53534) : CalnoVik.StringProtection.StringTable.Get(53518);
                }
                else
                {
                    // For a span of a minute or longer, at least one of the three parts is
                    // non-empty. The day and hour parts end with a separator entry; the minute
                    // part does not.
                    return (i.Days > 0 ? i.Days + CalnoVik.StringProtection.StringTable.Get(53548) + (i.Days == 1 ? "" : CalnoVik.StringProtection.StringTable.Get(53560)) + CalnoVik.StringProtection.StringTable.Get(53566) : "")
                          + (i.Hours > 0 ? CalnoVik.StringProtection.StringTable.Get(53572) + i.Hours.ToString() + CalnoVik.StringProtection.StringTable.Get(53578) + (i.Hours == 1 ? "" : CalnoVik.StringProtection.StringTable.Get(53592)) + CalnoVik.StringProtection.StringTable.Get(53598) : "")
                          + (i.Minutes > 0 ? CalnoVik.StringProtection.StringTable.Get(53604) + i.Minutes.ToString() + CalnoVik.StringProtection.StringTable.Get(53610) + (i.Minutes == 1 ? "" : CalnoVik.StringProtection.StringTable.Get(53622)) : "");
                }
            }
            catch { return ""; }
        }
        /// <summary>
        /// Breaks whole days into 364-day years and 30-day months and joins them with table
        /// entries. Spans under one day return entry 53628. It has no try block, so exceptions
        /// reach the caller.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string FormatAge(TimeSpan i)
        {
            string result = "";
            int Years = 0;
            int Months = 0;
            int Days = 0;
            if (i.TotalDays < 1)
            {
                return CalnoVik.StringProtection.StringTable.Get(53628);
            }
            // The int cast truncates, so 1.9 days counts as 1 and partial days never appear.
            Days = (int)i.TotalDays;
            // Years are split off from 364 days upward; 400 days gives 1 year, 1 month and 6 days.
            if (Days / 364 >= 1)
            {
                Years = Days / 364;
                Days = Days - (Years * 364);
            }
            // Months are taken only above 30 days, so exactly 30 stays as 30 days. The remainder
            // after years can reach 12 months: 363 days gives 12 months and 3 days, and 360 gives
            // 12 months with no day part.
            if (Days > 30)
            {
                Months = Days / 30;
                Days = Days - (Months * 30);
            }
            if (Years > 0)
            {
                result = Years.ToString() + CalnoVik.StringProtection.StringTable.Get(53642) + (Years == 1 ? "" : CalnoVik.StringProtection.StringTable.Get(53656)) + CalnoVik.StringProtection.StringTable.Get(53662);
            }
            if (Months > 0)
            {
                result += Months.ToString() + CalnoVik.StringProtection.StringTable.Get(53668) + (Months == 1 ? "" : CalnoVik.StringProtection.StringTable.Get(53684)) + CalnoVik.StringProtection.StringTable.Get(53690);
            }
            if (Days > 0)
            {
                result += Days.ToString() + CalnoVik.StringProtection.StringTable.Get(53696) + (Days == 1 ? "" : CalnoVik.StringProtection.StringTable.Get(53708)) + CalnoVik.StringProtection.StringTable.Get(53714);
            }
            // Trim strips leading and trailing whitespace from the joined parts.
            return result.Trim();
        }
        /// <summary>
        /// Maps a span to a phrase by testing thresholds from largest to smallest; the first match
        /// wins, so branch order matters. The year bands are multiples of 364 days (above 1,820,
        /// 1,456, 1,092 and 728), then 500 and 450, then 30-day steps from 364 down to 30. Numbers
        /// are printed only for spans over 1 and up to 30 days, over 1 and up to 12 hours, and over
        /// 1 minute but under 1 hour.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string FormatAgeDescription(TimeSpan i)
        {
            string result = "";
            try
            {
                if (i.TotalDays > 364 * 5)
                {
                    result = CalnoVik.StringProtection.StringTable.Get(53720);
                }
                else if (i.TotalDays > 364 * 4)
                {
                    result = CalnoVik.StringProtection.StringTable.Get(53772);
                }
                else if (i.TotalDays > 364 * 3)
                {
                    result = CalnoVik.StringProtection.StringTable.Get(53824);
                }
                else if (i.TotalDays > 364 * 2)
                {
                    result = CalnoVik.StringProtection.StringTable.Get(53878);
                }
                else if (i.TotalDays > 500)
                {
                    // Spans over 500 and up to 728 days land here; a 100-day span instead reaches
                    // the > 90 branch.
                    result = CalnoVik.StringProtection.StringTable.Get(53928);
                }
                else if (i.TotalDays > 364 + 86)
                {
                    result = CalnoVik.StringProtection.StringTable.Get(53974);
                }
                else if (i.TotalDays > 364)
                {
                    result = CalnoVik.StringProtection.StringTable.Get(54032);
                }
                else if (i.TotalDays > 330)
                {
                    result = CalnoVik.StringProtection.StringTable.Get(54068);
                }
                else if (i.TotalDays > 300)
                {
                    result = CalnoVik.StringProtection.StringTable.Get(54114);
                }
                else if (i.TotalDays > 270)
                {
                    result = CalnoVik.StringProtection.StringTable.Get(54146);
                }
                else if (i.TotalDays > 240)
                {
                    result = CalnoVik.StringProtection.StringTable.Get(54180);
                }
                else if (i.TotalDays > 210)
                {
                    result = CalnoVik.StringProtection.StringTable.Get(54216);
                }
                else if (i.TotalDays > 180)
                {
                    result = CalnoVik.StringProtection.StringTable.Get(54252);
                }
                else if (i.TotalDays > 150)
                {
                    result = CalnoVik.StringProtection.StringTable.Get(54284);
                }
                else if (i.TotalDays > 120)
                {
                    result = CalnoVik.StringProtection.StringTable.Get(54318);
                }
                else if (i.TotalDays > 90)
                {
                    result = CalnoVik.StringProtection.StringTable.Get(54352);
                }
                else if (i.TotalDays > 60)
                {
                    result = CalnoVik.StringProtection.StringTable.Get(54388);
                }
                else if (i.TotalDays > 30)
                {
                    result = CalnoVik.StringProtection.StringTable.Get(54420);
                }
                else if (i.TotalDays > 1)
                {
                    // The fractional TotalDays, such as 1.5 for 36 hours, is formatted with entry
                    // 54450 before entry 54458 is appended.
                    result = i.TotalDays.ToString(CalnoVik.StringProtection.StringTable.Get(54450)) + CalnoVik.StringProtection.StringTable.Get(54458);
                }
                else if (i.TotalDays == 1)
                {
                    // The exact equality matches only a span of exactly 24 hours; one tick more
                    // falls into the branch above, and one tick less falls into the hour branches.
                    result = CalnoVik.StringProtection.StringTable.Get(54480);
                }
                else if (i.TotalHours > 12)
                {
                    // Spans over 12 hours but under a full day share this one phrase.
                    result = CalnoVik.StringProtection.StringTable.Get(54502);
                }
                else if (i.TotalHours > 1)
                {
                    result = i.TotalHours.ToString(CalnoVik.StringProtection.StringTable.Get(54544)) + CalnoVik.StringProtection.StringTable.Get(54552);
                }
                else if (i.TotalHours == 1)
                {
                    result = CalnoVik.StringProtection.StringTable.Get(54576);
                }
                else if (i.TotalMinutes > 1)
                {
                    result = i.TotalMinutes.ToString(CalnoVik.StringProtection.StringTable.Get(54602)) + CalnoVik.StringProtection.StringTable.Get(54610);
                }
                else
                {
                    // Catches everything at or below one minute, including zero and negative
                    // spans.
                    result = CalnoVik.StringProtection.StringTable.Get(54638);
                }
            }
            catch { }
            return result;
        }

        /// <summary>
        /// Starts from the long date and replaces it with entry 54658 or 54680 plus the short time
        /// when the date falls on the current local calendar day or the day before. Calendar parts
        /// are compared instead of subtracting times, so 23:59 yesterday counts as yesterday even
        /// if it was one minute ago, and future dates keep the long date.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string FormatFriendlyDateTime(DateTime dateTime)
        {
            string result = dateTime.ToLongDateString();
            DateTime dtimeNow = DateTime.Now;
            // DateTime.Now is local time and Kind is not checked, so a UTC value is compared as if
            // it were local.
            if (dateTime.Day == dtimeNow.Day && dateTime.Month == dtimeNow.Month && dateTime.Year == dtimeNow.Year)
            {
                // today
                result = CalnoVik.StringProtection.StringTable.Get(54658) + dateTime.ToShortTimeString();
            }
            else if (dateTime.AddDays(1).Day == dtimeNow.Day && dateTime.AddDays(1).Month == dtimeNow.Month && dateTime.AddDays(1).Year == dtimeNow.Year)
            {
                // yesterday
                result = CalnoVik.StringProtection.StringTable.Get(54680) + dateTime.ToShortTimeString();
            }
            return result;
        }

        /// <summary>
        /// Gives entries 54710 and 54724 for today and yesterday and an age phrase for older dates.
        /// Anything left unmatched keeps the short date string.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string FormatFriendlyDate(DateTime dateTime)
        {
            string result = dateTime.ToShortDateString();
            DateTime dtimeNow = DateTime.Now;
            if (dateTime.Day == dtimeNow.Day && dateTime.Month == dtimeNow.Month && dateTime.Year == dtimeNow.Year)
            {
                // today
                result =CalnoVik.StringProtection.StringTable.Get(54710);
            }
            else if (dateTime.AddDays(1).Day == dtimeNow.Day && dateTime.AddDays(1).Month == dtimeNow.Month && dateTime.AddDays(1).Year == dtimeNow.Year)
            {
                // yesterday
                result = CalnoVik.StringProtection.StringTable.Get(54724);
            }
            else
            {
                // Age is measured against a fresh DateTime.Now from raw ticks. Future dates give a
                // negative span, match no band and keep the short date.
                TimeSpan t = new TimeSpan(DateTime.Now.Ticks - dateTime.Ticks);
                // These bands follow FormatAgeDescription down to 30 days but stop at two years
                // (728 days) at the top, so a ten-year-old date gets the same phrase as a
                // three-year-old one.
                if (t.TotalDays > 364 * 2)
                {
                    result = CalnoVik.StringProtection.StringTable.Get(54746);
                }
                else if (t.TotalDays > 500)
                {
                    result = CalnoVik.StringProtection.StringTable.Get(54786);
                }
                else if (t.TotalDays > 364)
                {
                    result = CalnoVik.StringProtection.StringTable.Get(54820);
                }
                else if (t.TotalDays > 330)
                {
                    result = CalnoVik.StringProtection.StringTable.Get(54856);
                }
                else if (t.TotalDays > 300)
                {
                    result = CalnoVik.StringProtection.StringTable.Get(54886);
                }
                else if (t.TotalDays > 270)
                {
                    result = CalnoVik.StringProtection.StringTable.Get(54918);
                }
                else if (t.TotalDays > 240)
                {
                    result = CalnoVik.StringProtection.StringTable.Get(54952);
                }
                else if (t.TotalDays > 210)
                {
                    result = CalnoVik.StringProtection.StringTable.Get(54988);
                }
                else if (t.TotalDays > 180)
                {
                    result = CalnoVik.StringProtection.StringTable.Get(55024);
                }
                else if (t.TotalDays > 150)
                {
                    result = CalnoVik.StringProtection.StringTable.Get(55056);
                }
                else if (t.TotalDays > 120)
                {
                    result = CalnoVik.StringProtection.StringTable.Get(55090);
                }
                else if (t.TotalDays > 90)
                {
                    result = CalnoVik.StringProtection.StringTable.Get(55124);
                }
                else if (t.TotalDays > 60)
                {
                    result = CalnoVik.StringProtection.StringTable.Get(55160);
                }
                else if (t.TotalDays > 30)
                {
                    result = CalnoVik.StringProtection.StringTable.Get(55192);
                }
                else if (t.TotalDays > 1)
                {
                    // A date two calendar days back can be just over one day old, which prints as
                    // a fractional day count through format entry 55222.
                    result = t.TotalDays.ToString(CalnoVik.StringProtection.StringTable.Get(55222)) + CalnoVik.StringProtection.StringTable.Get(55230);
                }
            }
            return result;
        }

        /// <summary>
        /// Parses the text as whole milliseconds. Non-numeric, null, out-of-range, zero and
        /// negative input all return entry 55252. Positive values go to FormatElapsedTime, so
        /// "90500" becomes 1 minute and 30 seconds, with the half second dropped.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string FormatMilliseconds(string input)
        {
            try
            {
                int l = 0;
                int.TryParse(input, out l);
                if (l > 0)
                {
                    // The TimeSpan constructor rolls surplus milliseconds into seconds, minutes,
                    // hours and days.
                    return FormatElapsedTime(new TimeSpan(0, 0, 0, 0, l));
                }
                else
                {
                    return CalnoVik.StringProtection.StringTable.Get(55252);
                }
            }
            catch
            {
                return CalnoVik.StringProtection.StringTable.Get(55270);
            }
        }
        /// <summary>
        /// Shows hours, minutes and seconds, starting at the first non-zero level. When hours are
        /// present, minutes and seconds are always shown, even when 0. The Days component is
        /// ignored, so 26 hours shows as 2 hours, and spans under a second or negative spans return
        /// an empty string.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string FormatElapsedTime(TimeSpan t)
        {
            string result = "";
            try
            {
                if (t.Hours > 0)
                {
                    // Each count is followed by its unit entry, then a plural entry unless the
                    // count is 1, then a separator entry before the next part.
                    result = t.Hours.ToString() + CalnoVik.StringProtection.StringTable.Get(55288) + (t.Hours == 1 ? "" : CalnoVik.StringProtection.StringTable.Get(55302)) + CalnoVik.StringProtection.StringTable.Get(55308) + t.Minutes.ToString() + CalnoVik.StringProtection.StringTable.Get(55316) + (t.Minutes == 1 ? "" : CalnoVik.StringProtection.StringTable.Get(55334)) + CalnoVik.StringProtection.StringTable.Get(55340) + t.Seconds.ToString() + CalnoVik.StringProtection.StringTable.Get(55348) + (t.Seconds == 1 ? "" : CalnoVik.StringProtection.StringTable.Get(55366));
                }
                else if (t.Minutes > 0)
                {
                    result = t.Minutes.ToString() + CalnoVik.StringProtection.StringTable.Get(55372) + (t.Minutes == 1 ? "" : CalnoVik.StringProtection.StringTable.Get(55390)) + CalnoVik.StringProtection.StringTable.Get(55396) + t.Seconds.ToString() + CalnoVik.StringProtection.StringTable.Get(55404) + (t.Seconds == 1 ? "" : CalnoVik.StringProtection.StringTable.Get(55422));
                }
                else if (t.Seconds > 0)
                {
                    result = t.Seconds.ToString() + CalnoVik.StringProtection.StringTable.Get(55428) + (t.Seconds == 1 ? "" : CalnoVik.StringProtection.StringTable.Get(55446));
                }
            }
            catch { }
            return result;
        }
        /// <summary>
        /// Same branch structure and rules as FormatElapsedTime, including the ignored Days
        /// component; only the table entries differ.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string FormatElapsedTimeShort(TimeSpan t)
        {
            string result = "";
            try
            {
                if (t.Hours > 0)
                {
                    result = t.Hours.ToString() + CalnoVik.StringProtection.StringTable.Get(55452) + (t.Hours == 1 ? "" : CalnoVik.StringProtection.StringTable.Get(55466)) + CalnoVik.StringProtection.StringTable.Get(55472) + t.Minutes.ToString() + CalnoVik.StringProtection.StringTable.Get(55480) + (t.Minutes == 1 ? "" : CalnoVik.StringProtection.StringTable.Get(55492)) + CalnoVik.StringProtection.StringTable.Get(55498) + t.Seconds.ToString() + CalnoVik.StringProtection.StringTable.Get(55506) + (t.Seconds == 1 ? "" : CalnoVik.StringProtection.StringTable.Get(55518));
                }
                else if (t.Minutes > 0)
                {
                    result = t.Minutes.ToString() + CalnoVik.StringProtection.StringTable.Get(55524) + (t.Minutes == 1 ? "" : CalnoVik.StringProtection.StringTable.Get(55536)) + CalnoVik.StringProtection.StringTable.Get(55542) + t.Seconds.ToString() + CalnoVik.StringProtection.StringTable.Get(55550) + (t.Seconds == 1 ? "" : CalnoVik.StringProtection.StringTable.Get(55562));
                }
                else if (t.Seconds > 0)
                {
                    result = t.Seconds.ToString() + CalnoVik.StringProtection.StringTable.Get(55568) + (t.Seconds == 1 ? "" : CalnoVik.StringProtection.StringTable.Get(55580));
                }
            }
            catch { }
            return result;
        }
        /// <summary>
        /// Names a registry root by comparing the key with the static Registry fields. RegistryKey
        /// does not overload ==, so this is a reference test: only those exact instances match.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetHiveName(Microsoft.Win32.RegistryKey input)
        {
            try
            {
                if (input == Microsoft.Win32.Registry.LocalMachine)
                {
                    return CalnoVik.StringProtection.StringTable.Get(55586);
                }
                if (input == Microsoft.Win32.Registry.CurrentUser)
                {
                    return CalnoVik.StringProtection.StringTable.Get(55598);
                }
                if (input == Microsoft.Win32.Registry.ClassesRoot)
                {
                    return CalnoVik.StringProtection.StringTable.Get(55610);
                }
                if (input == Microsoft.Win32.Registry.Users)
                {
                    return CalnoVik.StringProtection.StringTable.Get(55622);
                }
                if (input == Microsoft.Win32.Registry.CurrentConfig)
                {
                    return CalnoVik.StringProtection.StringTable.Get(55632);
                }
                // Any other key, including a subkey or a separately opened base key, gets an empty
                // string, as does null.
                return "";
            }
            catch { return ""; }
        }
        /// <summary>
        /// Wraps text toward lines of nMaxCharDisplay characters, breaking at spaces and tabs and
        /// after hyphens. For width 10, "hello world foo" becomes "hello " and "world foo": the
        /// space after "hello" still fits at position 6, but "world" would reach 11. Null input
        /// yields an empty string because SplitWords then returns no tokens.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string WordWrap(string strText, int nMaxCharDisplay)
        {
            try
            {
                char[] cWord = new char[] { ' ', '-', '\t' };
                string[] strWords = StringUtils.SplitWords(strText, cWord);
                int nPos = 0;
                StringBuilder sbWrap = new StringBuilder();
                for (int i = 0; i < strWords.Length; i++)
                {
                    string strWord = strWords[i];
                    // nPos is the length already on the current line; a token that would push it
                    // past the limit starts a new line, unless the line is still empty.
                    if (nPos + strWord.Length > nMaxCharDisplay)
                    {
                        if (nPos > 0)
                        {
                            sbWrap.Append(Environment.NewLine);
                            nPos = 0;
                        }
                        // A token longer than the width is cut into pieces of nMaxCharDisplay - 1
                        // characters, each followed by entry 55644 and a newline. A pass shortens
                        // the token only when nMaxCharDisplay is 2 or more.
                        while (strWord.Length > nMaxCharDisplay)
                        {
                            sbWrap.Append(strWord.Substring(0, nMaxCharDisplay - 1) + CalnoVik.StringProtection.StringTable.Get(55644));
                            strWord = strWord.Substring(nMaxCharDisplay - 1);
                            sbWrap.Append(Environment.NewLine);
                        }
                        // A space or tab token that overflows becomes empty here, so it is not
                        // carried to the start of the new line and adds nothing to nPos.
                        strWord = strWord.TrimStart();
                    }
                    sbWrap.Append(strWord);
                    nPos += strWord.Length;
                }
                return sbWrap.ToString();
            }
            catch { return ""; }
        }
        /// <summary>
        /// Splits s at each delimiter while keeping the delimiters: whitespace delimiters become
        /// their own tokens, and other delimiters stay attached to the end of the preceding word.
        /// "a-b c" gives "a-", "b", " ", "c". Two delimiters in a row produce an empty token, and
        /// text ending in a delimiter adds a final empty token. A null string throws inside and
        /// returns an empty array.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static string[] SplitWords(string s, char[] delims)
        {
            try
            {
                List<string> l = new List<string>();
                int b = 0;
                while (true)
                {
                    int e = s.IndexOfAny(delims, b);
                    if (e == -1)
                    {
                        l.Add(s.Substring(b));
                        break;
                    }
                    string strNext = s.Substring(b, e - b);
                    char cTerminator = s.Substring(e, 1)[0];
                    if (Char.IsWhiteSpace(cTerminator))
                    {
                        l.Add(strNext);
                        l.Add(cTerminator.ToString());
                    }
                    else
                    {
                        l.Add(strNext + cTerminator);
                    }
                    // Resumes after the delimiter, so no delimiter is matched twice.
                    b = e + 1;
                }
                return l.ToArray();
            }
            catch { return new string[] { }; }
        }
        /// <summary>
        /// Hashes the ASCII bytes of input with MD5 and formats each of the 16 hash bytes with
        /// entry 55650. Characters outside ASCII are encoded as '?', so "é" and "ü" hash the same
        /// as "?". A null input or any failure returns an empty string.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static string GetMd5Hash(string input)
        {
            string result = "";
            try
            {
                // Use input string to calculate MD5 hash
                System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create();
                byte[] bytesTemplate = System.Text.Encoding.ASCII.GetBytes(input);
                byte[] md5Template = md5.ComputeHash(bytesTemplate);
                md5.Clear();

                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < md5Template.Length; i++)
                {
                    sb.Append(md5Template[i].ToString(CalnoVik.StringProtection.StringTable.Get(55650)));
                }
                result = sb.ToString();
            }
            catch { }
            return result;
        }
        /// <summary>
        /// Encodes s as UTF-8, gzips it, puts the UTF-8 byte length in front and returns the whole
        /// as Base64; Decompress reverses these steps. Null or empty input, and any failure, give
        /// an empty string.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static string Compress(string s)
        {
            if ((string.IsNullOrEmpty(s)))
                return "";
            if (s.Length == 0)
                return "";
            try
            {
                byte[] encodedBytes = System.Text.Encoding.UTF8.GetBytes(s);
                
                using (MemoryStream ms = new MemoryStream())
                using (System.IO.Compression.GZipStream tinyStream = new System.IO.Compression.GZipStream(ms, System.IO.Compression.CompressionMode.Compress, true))
                {
                    tinyStream.Write(encodedBytes, 0, encodedBytes.Length);
                    // Closing the gzip stream writes its final block and footer. The leaveOpen
                    // argument of true keeps ms usable for the reads that follow.
                    tinyStream.Close();
                    // Rewinds, so the copy below starts at the first compressed byte.
                    ms.Position = 0;
                    byte[] tinyBuffer = new byte[ms.Length];
                    ms.Read(tinyBuffer, 0, tinyBuffer.Length);
                    // The first four bytes are reserved for the length header, and the compressed
                    // data is copied in after them.
                    byte[] inArray = new byte[tinyBuffer.Length + 4];
                    Buffer.BlockCopy(tinyBuffer, 0, inArray, 4, tinyBuffer.Length);
                    // BitConverter writes the int in the machine's byte order, and Decompress
                    // reads it back the same way. A 10-character ASCII string gives a header of
                    // 10, while "é" counts as 2 bytes.
                    Buffer.BlockCopy(BitConverter.GetBytes(encodedBytes.Length), 0, inArray, 0, 4);
                    ms.Close();
                    return Convert.ToBase64String(inArray);
                }
            }
            catch { return ""; }
        }
        /// <summary>
        /// Base64-decodes, reads the 4-byte length, gunzips the remaining bytes into a buffer of
        /// exactly that size and decodes it as UTF-8. Malformed Base64, fewer than four bytes,
        /// corrupt gzip data or a negative length all end in the catch and return an empty string.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static string Decompress(string s)
        {
            if ((string.IsNullOrEmpty(s)))
                return "";
            if (s.Length == 0)
                return "";
            try
            {
                byte[] ab = Convert.FromBase64String(s);
                using (MemoryStream ms = new MemoryStream())
                {
                    int rootLength = BitConverter.ToInt32(ab, 0);
                    // Copies only the gzip payload and skips the header, so the decompressing
                    // stream starts at the gzip header.
                    ms.Write(ab, 4, ab.Length - 4);
                    // The buffer size comes from the stored length, so the header must match the
                    // real decompressed size.
                    byte[] buffer = new byte[rootLength];
                    ms.Position = 0;
                    using (System.IO.Compression.GZipStream outStream = new System.IO.Compression.GZipStream(ms, System.IO.Compression.CompressionMode.Decompress))
                    {
                        int total = 0;
                        int read;
                        // Read may return fewer bytes than asked for, so the loop keeps reading
                        // until the buffer is full or the stream ends. If the data runs out early,
                        // the unfilled tail stays zero and decodes as NUL characters. Data beyond
                        // the stored length is never read.
                        while (total < buffer.Length && (read = outStream.Read(buffer, total, buffer.Length - total)) > 0)
                            total += read;
                        outStream.Close();
                    }
                    ms.Close();
                    return System.Text.Encoding.UTF8.GetString(buffer);
                }
            }
            catch { return ""; }
        }
    }
}
