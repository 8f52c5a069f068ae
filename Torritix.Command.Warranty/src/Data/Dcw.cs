/*
 * Base for asset and entitlement records, giving a null-to-empty string helper plus update time
 * and retrieval status.
 */
using System;

namespace Torritix.Command.Warranty.Data
{
    public abstract class Dcw
    {
        public string ReplaceNullStringWithEmptyString(string value)
        {
            return value ?? string.Empty;
        }

        public DateTime? LastUpdated { get; set; }
        public LastRetrieval LastRetrieval { get; set; }
    }
}
