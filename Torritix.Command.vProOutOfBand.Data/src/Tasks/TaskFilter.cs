using System;
using System.Collections.Generic;
using mylog = Torritix.CommonFramework.Logging;

namespace Torritix.Command.vProOutOfBand.Data.Tasks
{
    /// <summary>
    /// This class defines filter that can be applied as task targeting criteria.
    /// </summary>
    public class TaskFilter
    {
        /// <summary>
        /// filter pair collection
        /// </summary>
        public IDictionary<FilterType, object> Filter{ get; set; }
       
        /// <summary>
        /// filter pair contructor
        /// </summary>
        public TaskFilter()
        {
            // Starts empty rather than null, so AddFilter and ToString work straight away.
            Filter = new Dictionary<FilterType, object>();
        }

        /// <summary>
        /// filter pair contructor
        /// </summary>
        /// <param name="filterType">this filter pair: enum</param>
        /// <param name="filterValue">this filter pair: value object</param>
        public TaskFilter(FilterType filterType, object filterValue)
        {
            Filter = new Dictionary<FilterType, object>();
            // One value per FilterType; a later AddFilter with the same type throws.
            Filter.Add(filterType, filterValue);
        }

        /// <summary>
        /// add up to N filter pairs
        /// </summary>
        /// <param name="filterType">filter pair: enum</param>
        /// <param name="filterValue">filter pair: value object</param>
        public void AddFilter(FilterType filterType, object filterValue)
        {
            // Dictionary.Add throws ArgumentException if this FilterType is already present, so it
            // never replaces an existing value.
            Filter.Add(filterType, filterValue);
        }

        /// <summary>
        /// Debug dump a comma separated list of values
        /// </summary>
        /// <returns>comma separated filter pairs</returns>
        public override string ToString()
        {
            String filterString = String.Empty;
            int i = 0;
            foreach (FilterType filter in Filter.Keys)
            {
                // The separator goes before every pair except the first, giving for example "A: x,
                // B: y".
                if (i++ > 0) filterString += ", "; 
                filterString += filter.ToString() + ": " + Filter[filter];
            }
            return mylog.Log.CLASS_BEGIN + filterString + mylog.Log.CLASS_END;
        }
    }
}
