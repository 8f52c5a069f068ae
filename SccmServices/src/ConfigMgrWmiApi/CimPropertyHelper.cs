/*
 * Wraps one ConfigMgr WMI result object and gives typed reads and writes of its named properties,
 * plus pass-throughs for method calls, Get and Put. Every accessor first checks that the name is
 * among the object's property names. When it is not, getters fall back to a default (0, false,
 * default DateTime, null or an empty array) and setters do nothing. The nullable getters and the
 * string and array getters also turn a NullReferenceException raised during the read into null or
 * an empty array. Array properties are stored untyped, so the typed array methods convert between
 * object[] and T[] in two private helpers.
 */
namespace SccmServices.ConfigMgrWmiApi
{
    using Microsoft.ConfigurationManagement.ManagementProvider;
    using System;
    using System.Collections.Generic;
    using ConfigMgrWmiApi.CimObjects;
    using System.Linq;

    internal class CimPropertyHelper
    {
        /// <summary>
        /// The one wrapped object. Every accessor reads or writes it, and being readonly it is
        /// never swapped after construction.
        /// </summary>
        private readonly IResultObject _cimObject;
        private const string ReturnValue = "ReturnValue";

        #region constructor

        internal CimPropertyHelper(IResultObject cimInput)
        {
            // There is no null check here. A null input surfaces later as a NullReferenceException
            // when IsValidProperty reads PropertyNames.
            _cimObject = cimInput;
        }

        #endregion

        #region "getters/setters"

        internal int GetIntValue(string valueName)
        {
            // A name not in PropertyNames yields 0, so the caller cannot tell a missing property
            // from a stored 0.
            return IsValidProperty(valueName) ? _cimObject[valueName].IntegerValue : 0;
        }

        internal void SetIntValue(string valueName, int value)
        {
            if (!IsValidProperty(valueName)) { return; }
            _cimObject[valueName].IntegerValue = value;
        }

        internal UInt32 GetUintValue(string valueName)
        {
            // Reads through GetIntValue and casts unchecked, which reinterprets the bits: a stored
            // -1 comes back as 4294967295.
            return IsValidProperty(valueName) ? (uint)GetIntValue(valueName) : 0;
        }

        internal void SetUintValue(string valueName, UInt32 value)
        {
            if (!IsValidProperty(valueName)) { return; }
            // Stored as a signed int through an unchecked cast, so 3000000000 is written as
            // -1294967296. GetUintValue casts it back to 3000000000, so values round-trip.
            SetIntValue(valueName, (int)value);
        }

        internal UInt64 GetUlongValue(string valueName)
        {
            // The stored long is cast unchecked, so -1 reads as 18446744073709551615.
            // SetUlongValue applies the reverse cast, so every ulong round-trips.
            return IsValidProperty(valueName) ? (ulong)_cimObject[valueName].LongValue : 0;
        }

        internal void SetUlongValue(string valueName, UInt64 value)
        {
            if (!IsValidProperty(valueName)) { return; }
            _cimObject[valueName].LongValue = (long)value;
        }

        internal bool GetBoolValue(string valueName)
        {
            // Short-circuits: a missing property gives false without indexing the object.
            return IsValidProperty(valueName) && _cimObject[valueName].BooleanValue;
        }

        internal void SetBoolValue(string valueName, bool value)
        {
            if (!IsValidProperty(valueName)) { return; }
            _cimObject[valueName].BooleanValue = value;
        }

        internal DateTime GetDateTimeValue(string valueName)
        {
            // A missing property yields default(DateTime), which is DateTime.MinValue, not null.
            return IsValidProperty(valueName) ? _cimObject[valueName].DateTimeValue : new DateTime();
        }

        internal void SetDateTimeValue(string valueName, DateTime value)
        {
            if (!IsValidProperty(valueName)) { return; }
            _cimObject[valueName].DateTimeValue = value;
        }

        /// <summary>
        /// GetIntValue already maps a missing name to 0. So this returns null only when reading the
        /// value throws NullReferenceException, never merely because the name is absent. The other
        /// nullable getters below behave the same way.
        /// </summary>
        internal int? GetNullableIntValue(string valueName)
        {
            try
            {
                return GetIntValue(valueName);
            }
            catch (NullReferenceException)
            {
                return null;
            }
        }

        internal UInt32? GetNullableUintValue(string valueName)
        {
            try
            {
                return GetUintValue(valueName);
            }
            catch (NullReferenceException)
            {
                return null;
            }
        }

        internal bool? GetNullableBoolValue(string valueName)
        {
            try
            {
                return GetBoolValue(valueName);
            }
            catch (NullReferenceException)
            {
                return null;
            }
        }

        internal UInt64? GetNullableUlongValue(string valueName)
        {
            try
            {
                return GetUlongValue(valueName);
            }
            catch (NullReferenceException)
            {
                return null;
            }
        }

        internal DateTime? GetNullableDateTimeValue(string valueName)
        {
            try
            {
                return GetDateTimeValue(valueName);
            }
            catch (NullReferenceException)
            {
                return null;
            }
        }

        internal string GetStringValue(string valueName)
        {
            try
            {
                // Returns null both for a missing name and for a read that throws
                // NullReferenceException. A stored null string also passes through as null.
                return IsValidProperty(valueName) ? _cimObject[valueName].StringValue : null;
            }
            catch (NullReferenceException)
            {
                return null;
            }
        }

        internal void SetStringValue(string valueName, string value)
        {
            if (!IsValidProperty(valueName)) { return; }
            _cimObject[valueName].StringValue = value;
        }

        internal byte[] GetByteArrayValue(string valueName)
        {
            try
            {
                return IsValidProperty(valueName) ? _cimObject[valueName].ByteArrayValue : null;
            }
            catch (NullReferenceException)
            {
                return null;
            }
        }

        internal void SetByteArrayValue(string valueName, byte[] value)
        {
            if (!IsValidProperty(valueName)) { return; }
            _cimObject[valueName].ByteArrayValue = value;
        }

        internal string[] GetStringArrayValue(string valueName)
        {
            try
            {
                return IsValidProperty(valueName) ? _cimObject[valueName].StringArrayValue : null;
            }
            catch (NullReferenceException)
            {
                return null;
            }
        }

        internal void SetStringArrayValue(string valueName, string[] value)
        {
            if (!IsValidProperty(valueName)) { return; }
            _cimObject[valueName].StringArrayValue = value;
        }

        internal ScheduleToken[] GetScheduleTokenArrayValue(string valueName)
        {
            // GetObjectArrayValue repeats the IsValidProperty check, so a missing name gives an
            // empty array either way.
            return IsValidProperty(valueName) ? GetObjectArrayValue<ScheduleToken>(valueName) : new ScheduleToken[0];
        }

        internal void SetScheduleTokenArrayValue(string valueName, ScheduleToken[] value)
        {
            if (!IsValidProperty(valueName)) { return; }
            // Every typed array setter goes through SetObjectArrayValue, which copies the elements
            // into an object[] before assigning.
            SetObjectArrayValue(valueName, value);
        }

        internal TaskSequenceReference[] GetTaskSequenceReferenceArrayValue(string valueName)
        {
            return IsValidProperty(valueName) ? GetObjectArrayValue<TaskSequenceReference>(valueName) : new TaskSequenceReference[0];
        }

        internal void SetTaskSequenceReferenceArrayValue(string valueName, TaskSequenceReference[] value)
        {
            if (!IsValidProperty(valueName)) { return; }
            SetObjectArrayValue(valueName, value);
        }

        internal OsDetails[] GetOsDetailsArrayValue(string valueName)
        {
            return IsValidProperty(valueName) ? GetObjectArrayValue<OsDetails>(valueName) : new OsDetails[0];
        }

        internal void SetOsDetailsArrayValue(string valueName, OsDetails[] value)
        {
            if (!IsValidProperty(valueName)) { return; }
            SetObjectArrayValue(valueName, value);
        }

        internal SdmPackageLocalizedData[] GetSdmPackageLocalizedDataArrayValue(string valueName)
        {
            return IsValidProperty(valueName) ? GetObjectArrayValue<SdmPackageLocalizedData>(valueName) : new SdmPackageLocalizedData[0];
        }

        internal void SetSdmPackageLocalizedDataArrayValue(string valueName, SdmPackageLocalizedData[] value)
        {
            if (!IsValidProperty(valueName)) { return; }
            SetObjectArrayValue(valueName, value);
        }

        /// <summary>
        /// Declared public, but the enclosing class is internal, so these members are reachable no
        /// wider than the class itself.
        /// </summary>
        public LocalizedEulas[] GetLocalizedEulasValue(string valueName)
        {
            return IsValidProperty(valueName) ? GetObjectArrayValue<LocalizedEulas>(valueName) : new LocalizedEulas[0];
        }

        public void SetLocalizedEulasValue(string valueName, LocalizedEulas[] value)
        {
            if (!IsValidProperty(valueName)) { return; }
            SetObjectArrayValue(valueName, value);
        }

        public LocalizedProperties[] GetLocalizedProperties(string valueName)
        {
            return IsValidProperty(valueName) ? GetObjectArrayValue<LocalizedProperties>(valueName) : new LocalizedProperties[0];
        }

        public void SetLocalizedProperties(string valueName, LocalizedProperties[] value)
        {
            if (!IsValidProperty(valueName)) { return; }
            SetObjectArrayValue(valueName, value);
        }

        #endregion

        /// <summary>
        /// Reads ReturnValue directly, without the IsValidProperty check the other getters use, so
        /// there is no fallback to 0 here.
        /// </summary>
        internal int IntReturnValue => _cimObject[ReturnValue].IntegerValue;

        internal IResultObject ExecuteMethod(string methodName, Dictionary<string, object> parameters)
        {
            // The method name and parameters go straight to the wrapped object. The call returns a
            // separate result object rather than this helper.
            return _cimObject.ExecuteMethod(methodName, parameters);
        }

        internal void Put()
        {
            _cimObject.Put();
        }

        internal void Get()
        {
            _cimObject.Get();
        }

        //this method returns an empty array instead of nulls!
        private T[] GetObjectArrayValue<T>(string valueName)
        {
            if (!IsValidProperty(valueName)) { return new T[0]; }
            object[] array;
            try
            {
                array = _cimObject[valueName].ObjectArrayValue;
                // The explicit throw sends a null ObjectArrayValue into the same catch as a
                // failing read, so both end as an empty array.
                if (array == null)
                    throw new NullReferenceException();
            }
            catch (NullReferenceException)
            {
                return new T[0];
            }

            var returnArray = new T[array.Length];
            for (var i = 0; i < array.Length; i++)
            {
                // Each element is cast to T. An element of any other type throws
                // InvalidCastException, which is not caught here.
                returnArray[i] = (T)array[i];
            }
            return returnArray;
        }

        // yes this method takes a strongly typed IList, but sets an untyped array.
        private void SetObjectArrayValue<T>(string valueName, IList<T> value)
        {
            if (!IsValidProperty(valueName)) { return; }
            // value.Count is read before anything is written, so a null list throws and the
            // property is left unchanged. An empty list writes an empty object[].
            var array = new object[value.Count];
            for (var i = 0; i < value.Count; i++)
            {
                array[i] = value[i];
            }
            _cimObject[valueName].ObjectArrayValue = array;
        }

        private bool IsValidProperty(string propertyName)
        {
            // This is the gate that every typed getter and setter passes first. The name must
            // equal an entry in the object's PropertyNames.
            return _cimObject.PropertyNames.Contains(propertyName);
        }
    }
}
