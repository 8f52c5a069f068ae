/*
 * Extracts the passphrase printed by the storage key creation tool: the text after a fixed label
 * up to, but not including, the first carriage return that follows it. Returns null when either
 * the label or that carriage return is missing.
 */
using System.Security;
using ServiceContracts.Security;

namespace RcsServices
{
    public class DatabaseToolOutputParser : IDatabaseToolOutputParser
    {
        public SecureString ParsePasskeyFromCreateStorageKeyOutput(string storageKeyCommandOutput)
        {
            int startOfPasskeyIndex = GetStartIndexOfPasskey(storageKeyCommandOutput);

            if (startOfPasskeyIndex != -1)
            {
                int endOfPasskeyIndex = GetEndIndexOfPasskey(storageKeyCommandOutput, startOfPasskeyIndex);

                if (endOfPasskeyIndex != -1)
                {
                    // Example: with the 27-character label at 0, start is 27. For "...: abc\r\n"
                    // the \r is at 30, so end is 29 and the length 29 - 27 + 1 = 3 yields "abc".
                    // An empty passphrase gives end = start - 1, length 0 and an empty
                    // SecureString, not null.
                    return storageKeyCommandOutput.Substring(startOfPasskeyIndex, endOfPasskeyIndex - startOfPasskeyIndex + 1).ToSecureString();
                }
            }
            return null;
        }

        private int GetEndIndexOfPasskey(string storageKeyCommandOutput, int passkeyStartIndex)
        {
            string passKeyLastCharacter = "\r";
            // Output with no carriage return after the label, such as text using bare newlines,
            // gives -1 here, and the caller then returns null.
            int endIndex  = storageKeyCommandOutput.IndexOf(passKeyLastCharacter, passkeyStartIndex);

            // If found last character was found, we actually want the second to last
            if (endIndex != -1)
            {
                endIndex--;
            }

            return endIndex;
        }

        private int GetStartIndexOfPasskey(string storageKeyCommandOutput)
        {
            string passKeyIndicator = "Encryption Key Passphrase: ";
            int startIndex = storageKeyCommandOutput.IndexOf(passKeyIndicator);

            if (startIndex != -1)
            {
                startIndex += passKeyIndicator.Length;
            }
            
            return startIndex;
        }
    }
}
