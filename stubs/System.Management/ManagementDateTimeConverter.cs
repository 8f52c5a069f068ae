// Stand-in for System.Management: DMTF date-time and interval text (yyyyMMddHHmmss.ffffff+UUU).
using System;
using System.Globalization;

namespace System.Management
{
    public static partial class ManagementDateTimeConverter
    {
        public static string ToDmtfDateTime(DateTime date)
        {
            TimeSpan offset = date.Kind == DateTimeKind.Utc ? TimeSpan.Zero : TimeZoneInfo.Local.GetUtcOffset(date);
            int minutes = (int)offset.TotalMinutes;
            return date.ToString("yyyyMMddHHmmss.ffffff", CultureInfo.InvariantCulture) + (minutes < 0 ? "-" : "+") + Math.Abs(minutes).ToString("000", CultureInfo.InvariantCulture);
        }

        public static DateTime ToDateTime(string dmtfDate)
        {
            // Accepts 14 or more characters, skipping missing parts; the real converter requires
            // exactly 25 and throws otherwise.
            if (string.IsNullOrEmpty(dmtfDate) || dmtfDate.Length < 14)
            {
                throw new ArgumentOutOfRangeException(nameof(dmtfDate));
            }
            DateTime value = DateTime.ParseExact(dmtfDate.Substring(0, 14), "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            if (dmtfDate.Length >= 21 && int.TryParse(dmtfDate.Substring(15, 6), NumberStyles.Integer, CultureInfo.InvariantCulture, out int micro))
            {
                value = value.AddTicks(micro * 10L);
            }
            if (dmtfDate.Length >= 25 && int.TryParse(dmtfDate.Substring(21, 4), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out int offset))
            {
                value = DateTime.SpecifyKind(value.AddMinutes(-offset), DateTimeKind.Utc).ToLocalTime();
            }
            return value;
        }

        public static string ToDmtfTimeInterval(TimeSpan timespan)
        {
            // No check for negative spans, which the real converter rejects with
            // ArgumentOutOfRangeException.
            return timespan.Days.ToString("00000000", CultureInfo.InvariantCulture) + timespan.Hours.ToString("00", CultureInfo.InvariantCulture)
                   + timespan.Minutes.ToString("00", CultureInfo.InvariantCulture) + timespan.Seconds.ToString("00", CultureInfo.InvariantCulture)
                   + "." + (timespan.Ticks % TimeSpan.TicksPerSecond / 10).ToString("000000", CultureInfo.InvariantCulture) + ":000";
        }
    }
}
