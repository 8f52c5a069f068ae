using System;
using System.Linq;

namespace Torritix.Command.vProOutOfBand.Utils.Matching
{
    /// <summary>
    /// Checks a management password against the strong-password rules listed below.
    /// </summary>
    public static class AMTStrongPassword
    {
        #region Constants

        // Strong password rules 
        //  - May not have any of ASCII characters " , :
        //  - Minimum password length 8 characters
        //  - Maximum password length 32 characters
        //  - May not contain characters outside the range of ASCII 0x20-0x7E 
        //  - ASCII 0x5F (underscore) does not count as a special character

        private const int MIN_PASSWORD_LENGTH = 8;
        private const int MAX_PASSWORD_LENGTH = 32;
        private const char MIN_VALID_ASCII_CHARACTER = (char)0x20;
        private const char ASCII_CHAR_DOUBLE_QUOTE = (char)0x22;
        private const char ASCII_CHAR_COMMA = (char)0x2C;
        private const char ASCII_CHAR_ZERO = (char)0x30;
        private const char ASCII_CHAR_NINE = (char)0x39;
        private const char ASCII_CHAR_COLON = (char)0x3A;
        private const char ASCII_CHAR_UPPERCASE_A = (char)0x41;
        private const char ASCII_CHAR_UPPERCASE_Z = (char)0x5A;
        private const char ASCII_CHAR_UNDERSCORE = (char)0x5F;
        private const char ASCII_CHAR_LOWERCASE_A = (char)0x61;
        private const char ASCII_CHAR_LOWERCASE_Z = (char)0x7A;
        private const char MAX_VALID_ASCII_CHARACTER = (char)0x7E;
        #endregion


        /// <summary>
        /// Determines if the given passwordString is an AMT Strong Password
        /// </summary>
        /// <param name="passwordString"></param>
        /// <returns>true if the passwordString is an AMT Strong Password, otherwise false</returns>
        public static bool IsAMTStrongPassword(string passwordString)
        {
            bool hasInvalidCharacters = false;
            int numUppercase = 0;
            int numLowercase = 0;
            int numNumbers = 0;
            int numSpecialCharacters = 0;

            // Null, empty, or a length outside 8 to 32 leaves every count at zero, so the result
            // is false.
            if ((string.IsNullOrEmpty(passwordString) == false)
                && (passwordString.Length >= MIN_PASSWORD_LENGTH && passwordString.Length <= MAX_PASSWORD_LENGTH))
            {
                // If password contains any invalid characters, it is not a strong password
                char[] invalidCharacters = { ASCII_CHAR_DOUBLE_QUOTE, ASCII_CHAR_COMMA, ASCII_CHAR_COLON };

                foreach (char character in passwordString)
                {
                    // If the character is outside the range of valid characters, or is
                    // an invalid character, the password is not considered secure
                    if (character < MIN_VALID_ASCII_CHARACTER || character > MAX_VALID_ASCII_CHARACTER ||
                        invalidCharacters.Contains(character))
                    {
                        hasInvalidCharacters = true;
                        // Counting stops at the first bad character; the result is false
                        // regardless.
                        break;
                    }

                    // Character is valid -- included it in appropriate count
                    if (character >= ASCII_CHAR_LOWERCASE_A && character <= ASCII_CHAR_LOWERCASE_Z)
                    {
                        numLowercase += 1;
                    }
                    else if (character >= ASCII_CHAR_UPPERCASE_A && character <= ASCII_CHAR_UPPERCASE_Z)
                    {
                        numUppercase += 1;
                    }
                    else if (character >= ASCII_CHAR_ZERO && character <= ASCII_CHAR_NINE)
                    {
                        numNumbers += 1;
                    }
                    else if(character != ASCII_CHAR_UNDERSCORE)
                    {
                        numSpecialCharacters += 1;
                    }
                }
            }

            // A strong AMT password contains none of the invalid characters and
            // has at least one uppercase, lowercase, number and special character
            return (!hasInvalidCharacters
                && numLowercase > 0
                && numUppercase > 0
                && numNumbers > 0
                && numSpecialCharacters > 0);
        }
    }
}
