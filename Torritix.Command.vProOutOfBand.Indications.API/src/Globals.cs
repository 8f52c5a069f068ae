/*
 * Defines the data objects the indications API hands out: block-list entries, events, filters,
 * global settings, policies, statuses, status rollups and subscriptions. All but BlockListObject
 * derive from OOBBaseObject, whose ToString uses reflection to print each property with a public
 * getter as one padded "Name: value" line. Classes that hold lists override ToString so list items
 * are joined with ", " rather than printed as the list's type name. GlobalSettingsObject.Validate
 * clamps retention settings into bounds that only code inside the assembly can set. EnumUtils
 * returns the smallest or largest declared value of an enum type.
 */
namespace Torritix.Command.vProOutOfBand.Indications.API
{
    public sealed class BlockListObject
    {
        public string MessageId { get; set; } = null;
        public string Description { get; set; } = null;
    }

    public static class EnumUtils
    {
        /// <summary>
        /// Casts every declared value to T and takes the maximum with the default comparer, which
        /// orders enums by underlying value; for values A=1 and B=5 it returns B. An enum with no
        /// members makes Max throw InvalidOperationException.
        /// </summary>
        public static T MaxValue<T>()
        {
            if (!typeof(T).IsEnum)
                throw new System.ArgumentException("An enumerated type was expected.");

            return System.Linq.Enumerable.Max(System.Linq.Enumerable.Cast<T>(System.Enum.GetValues(typeof(T))));
        }

        /// <summary>
        /// Mirrors MaxValue with Min; for values A=1 and B=5 it returns A, and an enum with no
        /// members throws InvalidOperationException.
        /// </summary>
        public static T MinValue<T>()
        {
            if (!typeof(T).IsEnum)
                throw new System.ArgumentException("An enumerated type was expected.");

            return System.Linq.Enumerable.Min(System.Linq.Enumerable.Cast<T>(System.Enum.GetValues(typeof(T))));
        }
    }

    public sealed class EventObject : OOBBaseObject
    {
        /// <summary>
        /// Only code in this assembly can assign the id; the public constructor leaves it at 0.
        /// </summary>
        public long EventId { get; internal set; }
        public string MessageId { get; set; } = null;
        public string Description { get; set; } = null;
        public string Sender { get; set; } = null;
        public EventAlertTypes AlertType { get; set; }
        public EventSeverityTypes Severity { get; set; } = 0;
        public System.DateTime TimeStamp { get; set; }

        /// <summary>
        /// Lets code inside the assembly create an empty event and fill it property by property.
        /// </summary>
        internal EventObject()
        { }

        /// <summary>
        /// Copies the arguments without checking them, so null strings are kept as given.
        /// </summary>
        public EventObject(
            string messageId,
            string description,
            string sender,
            EventAlertTypes alertType,
            EventSeverityTypes severity,
            System.DateTime timestamp)
        {
            MessageId = messageId;
            Description = description;
            Sender = sender;
            AlertType = alertType;
            Severity = severity;
            TimeStamp = timestamp;
        }
    }

    public sealed class FilterObject : OOBBaseObject
    {
        /// <summary>
        /// Every setter here is internal, so outside callers can only set values through the
        /// validating constructor.
        /// </summary>
        public int FilterId { get; internal set; } = default;
        public string Name { get; internal set; } = null;
        public FilterTypes FilterType { get; internal set; } = default;
        public System.Version MinimumApplicationVersion { get; internal set; } = null;
        public System.Version MinimumAmtVersion { get; internal set; } = null;
        public int Priority { get; internal set; } = default;

        internal FilterObject()
        { }

        public FilterObject(
            int filterId,
            string filterName,
            FilterTypes filterType,
            System.Version applicationVersion,
            System.Version amtVersion,
            int priority)
        {
            // A null version is reported as ArgumentException, not ArgumentNullException; filterId
            // and priority are accepted unchecked.
            if (string.IsNullOrWhiteSpace(filterName))
                throw new System.ArgumentException("The filter name may not be null, empty, nor contain only white space");
            if (applicationVersion == null)
                throw new System.ArgumentException("The application version may not be null");
            if (amtVersion == null)
                throw new System.ArgumentException("The AMT version may not be null");

            FilterId = filterId;
            Name = filterName;
            FilterType = filterType;
            MinimumApplicationVersion = applicationVersion;
            MinimumAmtVersion = amtVersion;
            Priority = priority;
        }
    }

    public sealed class GlobalSettingsObject : OOBBaseObject
    {
        /// <summary>
        /// Each retention value is paired with an internal minimum and maximum that Validate clamps
        /// it into.
        /// </summary>
        public int RetentionRows { get; set; } = 0;
        public int MinRetentionRows { get; internal set; } = 0;
        public int MaxRetentionRows { get; internal set; } = 0;
        public int RetentionDays { get; set; } = 0;
        public int MinRetentionDays { get; internal set; } = 0;
        public int MaxRetentionDays { get; internal set; } = 0;
        [System.Obsolete] public AuthenticationTypes AuthenticationType { get; set; }
        public SenderIdTypes SenderIdType { get; internal set; }
        public int RetryDays { get; set; } = 0;
        public int RetryDelay { get; set; } = 0;
        public int RetriesPerDay { get; set; } = 0;
        public string ListenerIP { get; set; } = null;
        public int ListenerPort { get; set; } = 0;
        public bool UnsubscribeAll { get; set; } = false;
        public int MinimumThreadCount { get; internal set; } = 0;
        public int MaximumThreadCount { get; internal set; } = 0;
        public int MaximumQueueSize { get; internal set; } = 0;
        public int ThrottleForUnsubscribeAll { get; internal set; } = 0;
        public int TaskProbeTimeInSeconds { get; internal set; } = 0;
        public int PurgePeriodInHours { get; set; } = 0;

        /// <summary>
        /// Run this after the Min and Max bounds are loaded; while they are all 0, every retention
        /// value is forced to 0.
        /// </summary>
        public void Validate()
        {
            // Max raises the value to the floor, then Min lowers it to the ceiling: with bounds 10
            // to 1000, 5 becomes 10 and 5000 becomes 1000. If the floor is above the ceiling, the
            // ceiling wins.
            RetentionRows = System.Math.Min(System.Math.Max(RetentionRows, MinRetentionRows), MaxRetentionRows);
            RetentionDays = System.Math.Min(System.Math.Max(RetentionDays, MinRetentionDays), MaxRetentionDays);
        }
    }

    public abstract class OOBBaseObject
    {
        /// <summary>
        /// Holds one property name and the value read from it, for the ToString formatting helpers.
        /// </summary>
        protected class NameValuePair
        {
            public string Name { get; set; }
            public object Value { get; set; }
        }

        /// <summary>
        /// Width of the "Name: " column; longer labels are left unpadded.
        /// </summary>
        protected const int PROPERTY_PADDING_WIDTH = 20;
        protected const string VALUE_FORMAT_STRING = "{0}{1}";
        protected const string NAME_VALUE_SEPARATOR = ": ";
        protected const string LIST_SEPARATOR = ", ";

        /// <summary>
        /// Keeps only properties with a public getter, so properties with internal setters are
        /// still listed. The order is whatever reflection returns. The query is lazy, so each
        /// enumeration calls every getter again.
        /// </summary>
        protected System.Collections
            .Generic
            .IEnumerable<NameValuePair> GetNamesAndValuesOfProperties()
        {
            return System.Linq.Enumerable.Select(
                    System.Linq.Enumerable.Where(
                        this.GetType().GetProperties(),
                        (property) => { return property.GetGetMethod() != null; }),
                    (property) =>
                    {
                        return new NameValuePair()
                        {
                            Name = property.Name,
                            Value = property.GetGetMethod().Invoke(this, null)
                        };
                    });
        }

        /// <summary>
        /// Example: "Name" gives "Name: ", 6 characters padded to 20; "MinimumApplicationVersion"
        /// gives a 27-character label that is kept as is, so its value follows right after it.
        /// </summary>
        protected string FormatPropertyName(string propertyName)
        {
            string result = null;
            string unadjustedText = string.Format(VALUE_FORMAT_STRING, propertyName, NAME_VALUE_SEPARATOR);

            if (unadjustedText.Length < PROPERTY_PADDING_WIDTH)
            {
                result = unadjustedText.PadRight(PROPERTY_PADDING_WIDTH);
            }
            else
            {
                result = unadjustedText;
            }

            return result;
        }

        /// <summary>
        /// Count enumerates the lazy query once and the foreach enumerates it again, so every
        /// getter is invoked twice. With no readable properties the result is an empty string.
        /// </summary>
        public override string ToString()
        {
            System.Text.StringBuilder returnValue = new System.Text.StringBuilder();
            var properties = GetNamesAndValuesOfProperties();

            if (properties != null
                && System.Linq.Enumerable.Count(properties) > 0)
            {
                foreach (var property in properties)
                {
                    returnValue.Append(FormatPropertyName(property.Name));
                    // A null value is formatted as empty text after the label.
                    returnValue.AppendFormat(VALUE_FORMAT_STRING, property.Value, System.Environment.NewLine);
                }
            }

            return returnValue.ToString();
        }
    }

    public sealed class PolicyObject : OOBBaseObject
    {
        public const int MAXIMUM_NAME_LENGTH = 128;

        private string _name = null;
        /// <summary>
        /// Null or whitespace input is ignored and the previous name is kept; a longer name is cut
        /// to its first 128 characters.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                if (!string.IsNullOrWhiteSpace(value))
                {
                    if (value.Length <= MAXIMUM_NAME_LENGTH)
                    {
                        _name = value;
                    }
                    else
                    {
                        _name = value.Substring(0, MAXIMUM_NAME_LENGTH);
                    }
                }
            }
        }
        public System.Collections.Generic.List<string> Filters { get; set; } = null;
        public System.Collections.Generic.List<int> FilterIds { get; set; } = null;

        public PolicyObject()
        { }

        /// <summary>
        /// The name passes through the validating setter. The two lists are assigned by reference,
        /// so this object shares them with policyData. A null policyData throws
        /// NullReferenceException.
        /// </summary>
        public PolicyObject(DataAccess.PolicyData policyData)
        {
            Name = policyData.Name;
            Filters = policyData.Filters;
            FilterIds = policyData.FilterIds;
        }

        public override string ToString()
        {
            // Lists are joined ahead of the loop; a null list prints as empty text and ["A","B"]
            // prints as "A, B".
            string filtersAsString = Filters == null ? string.Empty : string.Join(LIST_SEPARATOR, Filters.ToArray());
            string filterIdsAsString = FilterIds == null ? string.Empty : string.Join(LIST_SEPARATOR, FilterIds.ToArray());
            System.Text.StringBuilder returnValue = new System.Text.StringBuilder();
            var properties = GetNamesAndValuesOfProperties();

            foreach (var property in properties)
            {
                returnValue.Append(FormatPropertyName(property.Name));

                // Matching by property name lets the two list properties use their joined text,
                // while every other property uses its plain value.
                switch (property.Name)
                {
                    case nameof(Filters):
                        returnValue.AppendFormat(VALUE_FORMAT_STRING, filtersAsString, System.Environment.NewLine);
                        break;
                    case nameof(FilterIds):
                        returnValue.AppendFormat(VALUE_FORMAT_STRING, filterIdsAsString, System.Environment.NewLine);
                        break;
                    default:
                        returnValue.AppendFormat(VALUE_FORMAT_STRING, property.Value, System.Environment.NewLine);
                        break;
                }
            }

            return returnValue.ToString();
        }
    }

    public sealed class StatusObject : OOBBaseObject
    {
        public long StatusId { get; internal set; }
        public string SubscriptionName { get; internal set; } = null;
        public string FilterName { get; internal set; } = null;
        public int FilterId { get; internal set; }
        public string ClientName { get; internal set; } = null;
        public OperationModifiers OperationModifier { get; internal set; }
        public OperationTypes Operation { get; set; }
        public StatusTypes Status { get; set; }
        public int DaysRetried { get; set; } = 0;
        public int RetriesToday { get; set; } = 0;
        public int FilterPriority { get; internal set; } = 0;
        public System.DateTime TimeStamp { get; set; }

        /// <summary>
        /// Only code in this assembly can create a status, since the constructor and most setters
        /// are internal.
        /// </summary>
        internal StatusObject()
        { }
    }

    /// <summary>
    /// Unlike the other objects this class is not sealed, so subclasses can extend it.
    /// </summary>
    public class StatusRollupObject : OOBBaseObject
    {
        public OperationTypes Operation { get; internal set; }
        public OperationModifiers Modifier { get; internal set; }
        public System.Collections.Generic.List<StatusTypes> StatusList { get; internal set; } = null;

        internal StatusRollupObject()
        { }

        public override string ToString()
        {
            // Each status is printed through its ToString, which is the enum member name for
            // defined values; a null list prints as empty text.
            string statusListAsString = StatusList == null ? string.Empty : string.Join(LIST_SEPARATOR, StatusList.ToArray());
            System.Text.StringBuilder returnValue = new System.Text.StringBuilder();
            var properties = GetNamesAndValuesOfProperties();

            foreach (var property in properties)
            {
                returnValue.Append(FormatPropertyName(property.Name));

                if (property.Name == nameof(StatusList))
                {
                    returnValue.AppendFormat(VALUE_FORMAT_STRING, statusListAsString, System.Environment.NewLine);
                }
                else
                {
                    returnValue.AppendFormat(VALUE_FORMAT_STRING, property.Value, System.Environment.NewLine);
                }
            }

            return returnValue.ToString();
        }
    }

    public sealed class SubscriptionObject : OOBBaseObject
    {
        public const int MAXIMUM_NAME_LENGTH = 128;

        private string _name = null;
        /// <summary>
        /// Same rule as PolicyObject.Name: blank input is ignored and anything over 128 characters
        /// is truncated.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                if (!string.IsNullOrWhiteSpace(value))
                {
                    if (value.Length <= MAXIMUM_NAME_LENGTH)
                    {
                        _name = value;
                    }
                    else
                    {
                        _name = value.Substring(0, MAXIMUM_NAME_LENGTH);
                    }
                }
            }
        }
        public string Policy { get; set; } = null;
        public System.Collections.Generic.List<string> Clients { get; set; } = null;
        public OperationModifiers OperationModifier { get; internal set; }

        public override string ToString()
        {
            System.Text.StringBuilder returnValue = new System.Text.StringBuilder();
            var properties = GetNamesAndValuesOfProperties();

            foreach (var property in properties)
            {
                returnValue.Append(FormatPropertyName(property.Name));

                // A null or empty Clients list prints only its label followed by a line break.
                if (property.Name == nameof(Clients))
                {
                    if (Clients != null && Clients.Count > 0)
                    {
                        returnValue.Append(string.Join(LIST_SEPARATOR, Clients.ToArray()));
                    }
                    returnValue.AppendLine();
                }
                else
                {
                    returnValue.AppendFormat(VALUE_FORMAT_STRING, property.Value, System.Environment.NewLine);
                }
            }

            return returnValue.ToString();
        }
    }
}
