using System;
using Torritix.CommonFramework.Logging;

namespace Torritix.CommonFramework.VersionUtilities
{
    
    /// <summary>
    /// This static class provides various comparison functions for <see cref="Version"/> type objects.
    /// </summary>
    public static class VersionOperators
    {
       /// <summary>
       /// Compares two version objects and determines which one is newer
       /// </summary>
       /// <param name="v1">Version 1</param>
       /// <param name="v2">Version 2</param>
       /// <param name="significantComponents">The number of components to compare</param>
       /// <exception cref="ArgumentNullException">Thrown if either version is null</exception>
       /// <exception cref="ArgumentOutOfRangeException">Thrown if the number of significant components is not between 1 and 4</exception>
       /// <returns>1 if v1 is newer, -1 if v1 is older, 0 if they are equal</returns>
        public static int CompareTo(Version v1, Version v2, int significantComponents)
        {
            int comparisonResult = 0;

            if(v1 == null)
            {
                Log.Write(LogLevelEnum.NORMAL, "VO-CT01", "Error: The \"v1\" input argument is null.");
                throw new ArgumentNullException("v1");
            }
            if(v2 == null)
            {
                Log.Write(LogLevelEnum.NORMAL, "VO-CT02", "Error: The \"v2\" input argument is null.");
                throw new ArgumentNullException("v2");
            }
            // Validation runs before any comparison, so an invalid count throws even when the
            // majors differ.
            if(significantComponents < 1 ||  significantComponents > 4)
            {
                string message = "The \"significantComponents\" argument value " +
                                 string.Format("must be between 1-4. Value is {0}", significantComponents);
                Log.Write(LogLevelEnum.NORMAL, "VO-CT03", "Error: " + message);
                throw new ArgumentOutOfRangeException("significantComponents",message);
            }
            // Major is always compared, whatever significantComponents is.
            if(v1.Major != v2.Major)
            {
                //---------- One component significant ---------
                comparisonResult = (v1.Major > v2.Major) ? 1 : -1;
                return comparisonResult;
            }
            // At this point every compared component is equal, so 0 is returned.
            if (significantComponents == 1)
            {
                return comparisonResult;
            }
            if (v1.Minor!=v2.Minor)
            {
                //---------- Two component significant ---------
                comparisonResult = (v1.Minor > v2.Minor) ? 1 : -1;
                return comparisonResult;
            }
            if (significantComponents == 2)
            {
                return comparisonResult;
            }

            // An unset Build or Revision is -1 in System.Version, so 1.0 compares as older than
            // 1.0.0 when three or more components count.
            if (v1.Build != v2.Build)
            {
                //---------- Three component significant ---------
                comparisonResult = (v1.Build > v2.Build) ? 1 : -1;
                return comparisonResult;
            }
            if (significantComponents == 3)
            {
                return comparisonResult;
            }
            if (v1.Revision != v2.Revision)
            {
                //---------- Four component significant ---------
                comparisonResult = (v1.Revision > v2.Revision) ? 1 : -1;
                return comparisonResult;
            }
            // Reached only when all four components are equal.
            return comparisonResult;
        }
        /// <summary>
        /// Determines if the versions are equal
        /// </summary>
        /// <param name="v1">Version 1</param>
        /// <param name="v2">Version 2</param>
        /// <param name="significantComponents">The number of components to compare</param>
        /// <exception cref="ArgumentNullException">Thrown if either version is null</exception>
        /// <exception cref="ArgumentOutOfRangeException">Thrown if the number of significant components is not between 1 and 4</exception>
        /// <returns>True if are equal, false if not equal</returns>
        public static bool Equals(Version v1, Version v2, int significantComponents)
        {
            return (CompareTo(v1,v2,significantComponents)==0);
        }
        /// <summary>
        /// Determines if the 1st element is newer than the second
        /// </summary>
        /// <param name="v1">Version 1</param>
        /// <param name="v2">Version 2</param>
        /// <param name="significantComponents">The number of components to compare</param>
        /// <exception cref="ArgumentNullException">Thrown if either version is null</exception>
        /// <exception cref="ArgumentOutOfRangeException">Thrown if the number of significant components is not between 1 and 4</exception>
        /// <returns>True if the 1st element is newer than the second, otherwise false</returns>
        public static bool GreaterThan(Version v1, Version v2 , int significantComponents)
        {
            return (CompareTo(v1, v2, significantComponents) == 1);
        }
        /// <summary>
        /// Determines if the 1st element is the same or newer than the second
        /// </summary>
        /// <param name="v1">Version 1</param>
        /// <param name="v2">Version 2</param>
        /// <param name="significantComponents">The number of components to compare</param>
        /// <exception cref="ArgumentNullException">Thrown if either version is null</exception>
        /// <exception cref="ArgumentOutOfRangeException">Thrown if the number of significant components is not between 1 and 4</exception>
        /// <returns>True if the 1st element is the same or newer than the second, otherwise false</returns>
        public static bool GreaterThanOrEqual(Version v1, Version v2, int significantComponents)
        {
            // Calls CompareTo twice, so the argument checks and any error logging can run twice;
            // the result equals CompareTo >= 0.
            return (CompareTo(v1, v2, significantComponents) == 1 || CompareTo(v1, v2, significantComponents) == 0);
        }
        /// <summary>
        /// Determines if the 1st element is older than the second
        /// </summary>
        /// <param name="v1">Version 1</param>
        /// <param name="v2">Version 2</param>
        /// <param name="significantComponents">The number of components to compare</param>
        /// <exception cref="ArgumentNullException">Thrown if either version is null</exception>
        /// <exception cref="ArgumentOutOfRangeException">Thrown if the number of significant components is not between 1 and 4</exception>
        /// <returns>True if the 1st element is older than the second, otherwise false</returns>
        public static bool LessThan(Version v1, Version v2, int significantComponents)
        {
            return (CompareTo(v1, v2, significantComponents) == -1);
        }
        /// <summary>
        /// Determines if the 1st element is the same or older than the second
        /// </summary>
        /// <param name="v1">Version 1</param>
        /// <param name="v2">Version 2</param>
        /// <param name="significantComponents">The number of components to compare</param>
        /// <exception cref="ArgumentNullException">Thrown if either version is null</exception>
        /// <exception cref="ArgumentOutOfRangeException">Thrown if the number of significant components is not between 1 and 4</exception>
        /// <returns>True if the 1st element is the same or older than the second, otherwise false</returns>
        public static bool LessThanOrEqual(Version v1, Version v2, int significantComponents)
        {
            // Same as CompareTo <= 0, with the comparison done twice.
            return (CompareTo(v1, v2, significantComponents) == -1 || CompareTo(v1, v2, significantComponents) == 0);
        }
    }
}
