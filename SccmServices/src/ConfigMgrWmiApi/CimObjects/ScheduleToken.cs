/*
 * Wraps one SMS_ScheduleToken WMI instance. The constructor creates it on the connection, the
 * properties read and write its durations, GMT flag and start time through a CimPropertyHelper,
 * and Put and Get forward to the helper. Nullable properties become non-null when written.
 */
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using System;

namespace SccmServices.ConfigMgrWmiApi.CimObjects
{
    internal class ScheduleToken
    {
        #region Constant variables

        private const string ClassName = "SMS_ScheduleToken";

        private const string PropertyDayDuration = "DayDuration";
        private const string PropertyHourDuration = "HourDuration";
        private const string PropertyIsGmt = "IsGMT";
        private const string PropertyMinuteDuration = "MinuteDuration";
        private const string PropertyStartTime = "StartTime";

        #endregion

        #region Private variables

        private readonly WqlConnectionManager _wqlConnection;
        private readonly CimPropertyHelper _propertyHelper;

        #endregion

        #region Properties

        /// <summary>
        /// DayDuration, HourDuration and MinuteDuration are separate ints; nothing here combines
        /// them or limits their range, so 0 days, 25 hours and 90 minutes are stored exactly as
        /// given.
        /// </summary>
        internal int DayDuration
        {
            get
            {
                return _propertyHelper.GetIntValue(PropertyDayDuration);
            }
            set
            {
                _propertyHelper.SetIntValue(PropertyDayDuration, value);
            }
        }

        internal int HourDuration
        {
            get
            {
                return _propertyHelper.GetIntValue(PropertyHourDuration);
            }
            set
            {
                _propertyHelper.SetIntValue(PropertyHourDuration, value);
            }
        }

        /// <summary>
        /// Assigning null writes false through GetValueOrDefault, so once written a cleared flag
        /// cannot be told apart from an explicit false.
        /// </summary>
        internal bool? IsGmt
        {
            get
            {
                return _propertyHelper.GetNullableBoolValue(PropertyIsGmt);
            }
            set
            {
                _propertyHelper.SetBoolValue(PropertyIsGmt, value.GetValueOrDefault());
            }
        }

        internal int MinuteDuration
        {
            get
            {
                return _propertyHelper.GetIntValue(PropertyMinuteDuration);
            }
            set
            {
                _propertyHelper.SetIntValue(PropertyMinuteDuration, value);
            }
        }

        /// <summary>
        /// Assigning null writes default(DateTime), which is DateTime.MinValue, not an empty value.
        /// </summary>
        internal DateTime? StartTime
        {
            get
            {
                return _propertyHelper.GetNullableDateTimeValue(PropertyStartTime);
            }
            set
            {
                _propertyHelper.SetDateTimeValue(PropertyStartTime, value.GetValueOrDefault());
            }
        }

        #endregion

        #region Contructors

        /// <summary>
        /// Each token gets a new instance of the class from the connection.
        /// </summary>
        internal ScheduleToken(WqlConnectionManager connection)
        {
            _wqlConnection = connection;
            var result = _wqlConnection.CreateInstance(ClassName);
            _propertyHelper = new CimPropertyHelper(result);
        }

        #endregion

        #region Methdos

        /// <summary>
        /// Put and Get only forward to the helper for the wrapped instance.
        /// </summary>
        internal void Put()
        {
            _propertyHelper.Put();
        }

        internal void Get()
        {
            _propertyHelper.Get();
        }
        #endregion
    }
}
