using System;
using System.ComponentModel;
using System.Reflection;

namespace Torritix.CommonFramework.ExtensionMethods
{
    public static class EnumExtensions
    {
        /// <summary>
        /// Gets the description of the given enum value.
        /// </summary>
        /// <returns> The description, if nothing is found then the enum string representation is returned.</returns>
        /// <param name="enumValue"> The enum value to get the description for.</param>
        public static string GetDescription(this Enum enumValue)
        {
            // Throws NullReferenceException when called on a null enum value.
            var genericEnumType = enumValue.GetType();
            if (!genericEnumType.IsEnum)
            {
                throw new ArgumentException("EnumerationValue must be of Enum type", "enumerationValue");
            }

            // Combined flag values or undefined numbers have no matching member, so they fall
            // through to ToString.
            var memberInfo = genericEnumType.GetMember(enumValue.ToString());
            if (memberInfo != null && memberInfo.Length > 0)
            {
                var attribs = memberInfo[0].GetCustomAttributes(typeof(DescriptionAttribute), false);
                if (attribs != null && attribs.Length > 0)
                {
                    // Only the first DescriptionAttribute is used. Inherited attributes are not
                    // searched.
                    return ((DescriptionAttribute)attribs[0]).Description;
                }
            }

            return enumValue.ToString();
        }
    }
}
