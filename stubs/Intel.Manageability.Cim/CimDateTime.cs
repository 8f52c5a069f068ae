// Stands in for the Intel AMT SDK CIM framework's date-time (Intel.Manageability.Cim.CimDateTime): a CIM
// datetime read from a <Datetime> value (xs:dateTime) or the CIM form yyyymmddHHMMSS.mmmmmm+UUU.
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Intel.Manageability.Cim
{
    [Serializable]
    public class CimDateTime
    {
        public CimDateTime(DateTime value)
        {
            Years = value.Year; Months = value.Month; Days = value.Day;
            Hours = value.Hour; Minutes = value.Minute; Seconds = value.Second;
        }

        public int Years { get; set; }
        public int Months { get; set; }
        public int Days { get; set; }
        public int Hours { get; set; }
        public int Minutes { get; set; }
        public int Seconds { get; set; }

        static readonly Regex Cim = new Regex(@"^(\d{4})(\d{2})(\d{2})(\d{2})(\d{2})(\d{2})");

        public static CimDateTime Parse(string value)
        {
            if (value == null) throw new ArgumentNullException(nameof(value));
            string text = Regex.Replace(value, "<[^>]*>", "").Trim();
            var m = Cim.Match(text);
            if (m.Success)
            {
                int[] n = new int[6];
                for (int i = 0; i < 6; i++) n[i] = int.Parse(m.Groups[i + 1].Value, CultureInfo.InvariantCulture);
                return new CimDateTime(DateTime.MinValue) { Years = n[0], Months = n[1], Days = n[2], Hours = n[3], Minutes = n[4], Seconds = n[5] };
            }
            return new CimDateTime(DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal));
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0:0000}-{1:00}-{2:00}T{3:00}:{4:00}:{5:00}Z", Years, Months, Days, Hours, Minutes, Seconds);
        }
    }
}
