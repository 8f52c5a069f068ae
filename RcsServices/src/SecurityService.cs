using System;
using System.Collections.Generic;
using System.Security.Principal;
using System.Runtime.InteropServices;
using System.Security;
using System.DirectoryServices;
using System.DirectoryServices.AccountManagement;
using System.Management;
using System.Linq;
using ServiceContracts;
using ServiceContracts.Rcs;

namespace RcsServices
{
    /// <summary>
    /// Service used to work on RCS security objects
    /// </summary>
    public class SecurityService : ISecurityService
    {

        #region Enums
        /// <summary>
        /// Enums used to create security with ConvertSecurityDescriptorToStringSecurityDescriptor()
        /// </summary>
        public enum SECURITY_INFORMATION : uint
        {
            OWNER_SECURITY_INFORMATION = 1,
            GROUP_SECURITY_INFORMATION = 2,
            DACL_SECURITY_INFORMATION = 4,
            SACL_SECURITY_INFORMATION = 8,
            PROTECTED_DACL_SECURITY_INFORMATION = 0X80000000,
            PROTECTED_SACL_SECURITY_INFORMATION = 0X40000000,
            UNPROTECTED_DACL_SECURITY_INFORMATION = 0X20000000,
            UNPROTECTED_SACL_SECURITY_INFORMATION = 0X10000000
        }
        #endregion

        #region External Calls

        #region Advapi32

        /// <summary>
        /// Converts a string-format security descriptor into a valid, functional security descriptor.
        /// </summary>
        /// <param name="StringSecurityDescriptor">A pointer to a NULL-terminated string that contains the string-format security descriptor to convert.</param>
        /// <param name="StringSDRevision">A DWORD value that specifies the revision level of the string-format security descriptor.</param>
        /// <param name="SecurityDescriptor">Pointer to a variable that receives a pointer to the converted security descriptor.</param>
        /// <param name="SecurityDescriptorSize">Optional pointer to a variable that receives the size, in bytes, of the converted security descriptor.</param>
        /// <returns>true if the function succeeds; otherwise, false</returns>
        [DllImport("Advapi32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        static extern bool ConvertStringSecurityDescriptorToSecurityDescriptor([In] string StringSecurityDescriptor,
                                                                               [In] uint StringSDRevision,
                                                                               out IntPtr SecurityDescriptor,
                                                                               out int SecurityDescriptorSize);

        /// <summary>
        /// Converts a security descriptor to a string format suitable for display, printing, or transmission for debugging.
        /// </summary>
        /// <param name="SecurityDescriptor"> A pointer to the security descriptor to convert.</param>
        /// <param name="RequestedStringSDRevision">The revision level of the security descriptor to be used to perform the conversion.</param>
        /// <param name="SecurityInformation">A DWORD value that identifies the object information to be included in the string—the object's owner, the object's primary group, the object's discretionary access control list (DACL), or the object's system access control list (SACL).</param>
        /// <param name="StringSecurityDescriptor">Pointer to a variable that receives a pointer to a null-terminated string that contains the <see cref="SecurityDescriptor"/>.</param>
        /// <param name="StringSecurityDescriptorLen">Pointer to a variable that receives the length of the returned <see cref="StringSecurityDescriptor"/>, in bytes., unmanaged code used to pull security info off management object.</param>
        /// <returns>true if the function succeeds; otherwise, false.</returns>
        [DllImport("Advapi32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        protected static extern bool ConvertSecurityDescriptorToStringSecurityDescriptor([In] byte[] SecurityDescriptor,
                                                                                         [In] int RequestedStringSDRevision,
                                                                                         [In] SECURITY_INFORMATION SecurityInformation,
                                                                                         out IntPtr StringSecurityDescriptor,
                                                                                         out int StringSecurityDescriptorLen);


        #endregion
        #endregion

        #region Interface Implementation

        /// <summary>
        /// Add or Remove the user to the rcs security objects
        /// </summary>
        /// <param name="user">user to add or remove</param>
        /// <param name="rcsNamespaces">list of rcs namespaces</param>
        /// <param name="addUser">add or remove</param>
        /// <returns>RcsReturnCodes.Successful, RcsReturnCodes.Unsuccessful</returns>
        public RcsReturnCodes AddToOrRemoveFromRcsNamespaces(string user, List<string> rcsNamespaces, bool addUser)
        {
            // Namespaces are processed in order; the first failure throws, and namespaces already
            // changed keep their new descriptor.
            foreach(var rcsNamespace in rcsNamespaces)
            {

                ManagementClass namespaceSecurity = null;
                try
                {
                    namespaceSecurity = GetNamespaceSecurityClass(rcsNamespace);

                    // Add/remove the required user
                    AddToOrRemoveFromRcsNamespace(user, namespaceSecurity, addUser);
                }
                catch (Exception e)
                {
                    // Only the message of the original exception is kept.
                    throw new Exception("Failed to "+(addUser ? "add" : "remove")+" user from rcs namespace " + rcsNamespace + ", error: " + e.Message);
                }
                finally
                {
                    namespaceSecurity.Dispose();
                }
            }

                return RcsReturnCodes.Successful;
        }

        /// <summary>
        ///  Validates that Add or Remove of the user to the rcs security objects had happened properly
        /// </summary>
        /// <param name="user">user to work with</param>
        /// <param name="rcsNamespaces">list of rcs namespaces</param>
        /// <param name="added">add or remove</param>
        /// <returns>RcsReturnCodes.Successful, RcsReturnCodes.Unsuccessful</returns>
        public RcsReturnCodes ValidateRcsPermissionsAddedOrRemoved(string user, List<string> rcsNamespaces, bool added)
        {
            foreach (var rcsNamespace in rcsNamespaces)
            {

                ManagementClass namespaceSecurity = null;
                try
                {
                    namespaceSecurity = GetNamespaceSecurityClass(rcsNamespace);

                    // Validate the add/remove
                    if(!ValidateUserAddedToOrRemovedFromRcsNamespace(user, namespaceSecurity, added))
                    {
                        // Stops at the first namespace that does not match; the rest are not
                        // checked.
                        return RcsReturnCodes.Unsuccessful;
                    }
                }
                catch (Exception e)
                {
                    throw new Exception("Failed to " + (added ? "add" : "remove") + " user from rcs namespace " + rcsNamespace + ", error: " + e.Message);
                }
                finally
                {
                    namespaceSecurity.Dispose();
                }
            }

            return RcsReturnCodes.Successful;
        }

        internal static UserPrincipal GetUserFromUserName(string userName)
        {
            UserPrincipal user = UserPrincipal.Current;
            // A blank name means the current process user.
            if (string.IsNullOrWhiteSpace(userName))
            {
                return UserPrincipal.Current;
            }
            try
            {
                // Only the domain context is searched; FindByIdentity returns null for a name it
                // cannot find, and lookup errors become InvalidOperationException.
                user = UserPrincipal.FindByIdentity(new PrincipalContext(ContextType.Domain), userName);
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException("GetSidFromUserName: failed: " + ex.Message);
            }

            return user;
        }

        #endregion

        #region Private Support Functions

        /// <summary>
        /// Validates that Add or Remove of the user to the rcs ,namespace security objects had happened properly
        /// </summary>
        /// <param name="user">user to work with</param>
        /// <param name="namespaceSecurity">the namespace security class object</param>
        /// <param name="added">add or remove</param>
        /// <returns>true if it was properly added or removed else false</returns>
        bool ValidateUserAddedToOrRemovedFromRcsNamespace(string user, ManagementClass namespaceSecurity, bool added)
        {
            var completeNamespaceSecurityDescriptor = GetNamespaceSecurityDescriptor(namespaceSecurity);
            var sddlForUserAccessToNamespace = GetAllowOrDenyAccessSDDL(user, added);

            string userSid = ";" + FindUserSid(sddlForUserAccessToNamespace) + ")";
            if (completeNamespaceSecurityDescriptor.Contains(userSid))
            {
                var currentUserDescriptor = GetCurrentUserDescriptor(completeNamespaceSecurityDescriptor, userSid);
                if (currentUserDescriptor != null)
                {
                    var descriptorToLookFor = "(" + sddlForUserAccessToNamespace + ")";
                    // Exact text equality, so any difference in allow/deny, flags or rights
                    // letters counts as failure.
                    return currentUserDescriptor == descriptorToLookFor;
                }
            }
            return false;
        }

        /// <summary>
        /// Function associated with doing the work of adding user to wmi. with desired permissions
        /// </summary>
        /// <param name="user">The user(SID corresponding to comma seperated user name and domain name or SID) being added</param>
        /// <param name="namespaceSecurity">Object which should be used to get or set the security descriptor</param>
        /// <param name="addUser">whether to allow or deny the user access</param>
        void AddToOrRemoveFromRcsNamespace(string user, ManagementClass namespaceSecurity, bool addUser)
        {
            var completeNamespaceSecurityDescriptor = GetNamespaceSecurityDescriptor(namespaceSecurity);
            var sddlForUserAccessToNamespace = GetAllowOrDenyAccessSDDL(user, addUser);

            var newCompleteDescriptor = AddOrReplaceUserPartOfCompleteSecurityDescriptor(completeNamespaceSecurityDescriptor, sddlForUserAccessToNamespace);

            SetNewSecurityDescriptorOnNamespace(namespaceSecurity, newCompleteDescriptor);
        }
        
        /// <summary>
        /// Update complete security descriptor with user access rights. If the user is already present in the descriptor, then the user rights are updated
        /// </summary>
        /// <param name="completeNamespaceDescriptor">Complete security descriptor of the namespace</param>
        /// <param name="userDescriptor">User access rights</param>
        /// <returns>Updated namespace security descriptor</returns>
        string AddOrReplaceUserPartOfCompleteSecurityDescriptor(string completeNamespaceDescriptor, string userDescriptor)
        {
            var userSid = ";" + FindUserSid(userDescriptor) + ")";
            // Contains is a plain substring search on the SID text with its entry delimiters.
            if (completeNamespaceDescriptor.Contains(userSid))
            {
                return ReplaceWithUserDescriptor(completeNamespaceDescriptor, userDescriptor, userSid);
            }
            else
            {
                return AddUserDescriptorToCompleteDescriptor(completeNamespaceDescriptor, userDescriptor);
            }
        }

        string AddUserDescriptorToCompleteDescriptor(string completeNamespaceDescriptor, string userDescriptor)
        {
            // The descriptor string holds only the DACL section ("D:..."), so an appended entry
            // lands at the end of the DACL.
            return completeNamespaceDescriptor + "(" + userDescriptor + ")";
        }

        string ReplaceWithUserDescriptor(string completeNamespaceDescriptor, string userDescriptor, string userSid)
        {
            var currentUserDescriptor = GetCurrentUserDescriptor(completeNamespaceDescriptor, userSid);
            if (currentUserDescriptor != null)
            {
                string userDescriptorToReplaceWith = "(" + userDescriptor + ")";

                // Replace swaps every occurrence of that exact entry text.
                return completeNamespaceDescriptor.Replace(currentUserDescriptor, userDescriptorToReplaceWith);
            }
            // Null when no parenthesised entry surrounds the SID.
            return null;
        }

        string GetCurrentUserDescriptor(string completeNamespaceDescriptor, string userSid)
        {
            // Only the first occurrence of the SID is considered.
            var userSidIndex = completeNamespaceDescriptor.IndexOf(userSid);

            // A SID that is not found gives index -1, the backward loop does not run, and null
            // comes back.
            var openParenInd = FindOpenParenthesisPriorTo(completeNamespaceDescriptor, userSidIndex);
            if (openParenInd != -1)
            {
                var closeParenInd = FindCloseParenthesisAfter(completeNamespaceDescriptor, userSidIndex);
                if (closeParenInd != -1)
                {
                    // The result includes both parentheses. With
                    // "D:(A;;CC;;;S-1-5-21-1-2-3-500)(D;;CCDC;;;S-1-5-21-1-2-3-1001)" and the
                    // second SID, the backward and forward scans yield
                    // "(D;;CCDC;;;S-1-5-21-1-2-3-1001)".
                    var currentUserDescriptor = completeNamespaceDescriptor.Substring(openParenInd, closeParenInd - openParenInd + 1);
                    return currentUserDescriptor;
                }
            }
            return null;
        }

        int FindCloseParenthesisAfter(string completeNamespaceDescriptor, int index)
        {
            for(int i = index; i < completeNamespaceDescriptor.Length; i++)
            {
                if(completeNamespaceDescriptor[i] == ')')
                {
                    return i;
                }
            }
            return -1;
        }

        int FindOpenParenthesisPriorTo(string completeNamespaceDescriptor, int index)
        {
            for (int i = index; i >= 0; i--)
            {
                if (completeNamespaceDescriptor[i] == '(')
                {
                    return i;
                }
            }
            return -1;
        }

        string FindUserSid(string userDescriptor)
        {
            // ";;;" separates the rights from the trustee: the rights end in ";" and AceString
            // adds ";;" for the empty GUID fields. From "A;;CCDC;;;S-1-5-21-1-2-3-1001" this
            // returns "S-1-5-21-1-2-3-1001".
            int separatorIndex = userDescriptor.IndexOf(";;;") + 3;
            var containedUserSid = userDescriptor.Substring(separatorIndex);
            return containedUserSid;
        }

        /// <summary>
        /// Function to set a new security descriptor on a namespace
        /// </summary>
        /// <param name="namespaceSecurity">the namespace security class object</param>
        /// <param name="descriptor">the new security descriptor</param>
        void SetNewSecurityDescriptorOnNamespace(ManagementClass namespaceSecurity, string descriptor)
        {
            IntPtr securityDescriptor = IntPtr.Zero;
            try
            {
                int securityDescriptorSize = 0;
                // Revision 1 is the SDDL revision the Win32 conversion functions accept.
                if (!ConvertStringSecurityDescriptorToSecurityDescriptor(descriptor, 1, out securityDescriptor, out securityDescriptorSize))
                {
                    int err = Marshal.GetLastWin32Error();
                    throw new Exception("Failed to convert security descriptor for set: " + err.ToString());
                }

                // SetSD takes the descriptor as a byte array, so the unmanaged buffer is copied
                // out before it is freed in finally.
                byte[] cleanSecurityDescriptor = new byte[securityDescriptorSize];
                Marshal.Copy(securityDescriptor, cleanSecurityDescriptor, 0, securityDescriptorSize);

                ManagementBaseObject set = namespaceSecurity.GetMethodParameters("SetSD");
                set["SD"] = cleanSecurityDescriptor;
                ManagementBaseObject setResult = namespaceSecurity.InvokeMethod("SetSD", set, null);
                // A ReturnValue of 0 means success; any other value is reported as an error.
                if (((uint)setResult["ReturnValue"]) != 0)
                {
                    throw new Exception("Failed to set new security descriptor on rcs namespace, error: " + setResult["ReturnValue"]);
                }
            }
            finally
            {
                FreeUnmanagedMemory(securityDescriptor);
            }
        }

        /// <summary>
        /// Function to get the security descriptor associated with user
        /// </summary>
        /// <param name="user">the user to work with</param>
        /// <param name="allowAccess">whether to allow or deny user the access</param>
        /// <returns>security descriptor string of access rights that we wish to use</returns>
        string GetAllowOrDenyAccessSDDL(string user, bool allowAccess)
        {
            // With allowAccess false this builds a deny entry for the same rights, so "removing" a
            // user writes a D ACE instead of deleting the entry. No recursion means child
            // namespaces are not given the entry.
            AceString AceBuilder = new AceString(
                GetUserFromUserName(user).Sid.Value,
                allowAccess, //ALLOW or DENY
                false);      //dont allow recursion through subContainers

            //Enable permission - required to connect to WMI namespace (WBEM_ENABLE)
            //Execute Method permission - required to execute methods (WBEM_METHOD_EXECUTE)
            //Full Write Repository Permission - required to create classes and instances (WBEM_FULL_WRITE_REP)
            //Partial Write Repository Permission - required to write static instances (WBEM_PARTIAL_WRITE_REP)
            //Provider Write Permission - required to write to providers (WBEM_WRITE_PROVIDER)
            //Remote Access Permission - required to connect and query remotely (WBEM_REMOTE_ACCESS)
            //Read Control permission - required to view the security descriptor (READ_CONTROL)
            return AceBuilder.BuildAceForGivenSecurityRights(AceString.ENABLE |      //ENABLE has to be present, otherwise wont be able to get the namespace security
                                                             AceString.METHOD_EXECUTE |
                                                             AceString.FULL_WRITE_REP |
                                                             AceString.PARTIAL_WRITE_REP |
                                                             AceString.WRITE_PROVIDER |
                                                             AceString.REMOTE_ACCESS |
                                                             AceString.READ_CONTROL);
        }

        /// <summary>
        /// Function to get the complete security descriptor on the namespace
        /// </summary>
        /// <param name="namespaceSecurity">the namespace security class object</param>
        /// <returns>the namespace security descriptor string</returns>
        string GetNamespaceSecurityDescriptor(ManagementClass namespaceSecurity)
        {

            IntPtr securityDescriptor = IntPtr.Zero;
            try
            {
                //Get the security descriptor for the namespace
                ManagementBaseObject get = namespaceSecurity.InvokeMethod("GetSD", null, null);

                if (((uint)get["ReturnValue"]) != 0)
                {
                    throw new Exception("Failed to get security descriptor on rcs namespace, error: " + get["ReturnValue"]);
                }

                int BufferSize = 0;
                // Only DACL information is requested, so the string holds just the "D:" section
                // that the ACE helpers edit.
                if (!ConvertSecurityDescriptorToStringSecurityDescriptor(((byte[])get["SD"]),
                                                                         1,
                                                                         (SECURITY_INFORMATION.DACL_SECURITY_INFORMATION),
                                                                         out securityDescriptor,
                                                                         out BufferSize))
                {
                    int err = Marshal.GetLastWin32Error();
                    throw new Exception("Failure converting security descriptor: " + err.ToString());
                }
                // CharSet.Auto makes the API return a Unicode string, which PtrToStringAuto reads
                // back.
                return Marshal.PtrToStringAuto(securityDescriptor);

            }
            finally
            {
                FreeUnmanagedMemory(securityDescriptor);
            }
        }


        /// <summary>
        /// Function to free unmanaged memory
        /// </summary>
        /// <param name="securityDescriptor">the pointer to the sd</param>
        void FreeUnmanagedMemory(IntPtr securityDescriptor)
        {
            // A pointer the conversion never filled stays IntPtr.Zero, so the call is a no-op in
            // that case.
            if (securityDescriptor != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(securityDescriptor);
                securityDescriptor = IntPtr.Zero;
            }
        }
        
        /// <summary>
        /// Function to get the namespace security class object
        /// </summary>
        /// <param name="rcsNamespace">namespace we're working with</param>
        /// <returns>the namespace security class object</returns>
        ManagementClass GetNamespaceSecurityClass(string rcsNamespace)
        {
            //Get machine name: local only for RCS
            string machineName = Environment.MachineName;
             
            //Connect to namespace
            ManagementScope managementScope = new ManagementScope(@"\\"+machineName+@"\root\"+rcsNamespace);

            //Get the __SystemSecurity class
            ManagementPath securityPath = new ManagementPath("__namespace:__SystemSecurity");

            //Set Pull options
            ObjectGetOptions pullOptions = new ObjectGetOptions(null,
                                                                new TimeSpan(0, 0, 0, 25),
                                                                true);

            //Get the namespace security class from the __SystemSecurity class
            return new ManagementClass(managementScope, securityPath, pullOptions);
        }

        #endregion
    }
}
