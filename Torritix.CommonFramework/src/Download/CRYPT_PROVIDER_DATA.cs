/*
 * Mirrors the WinTrust provider data structure that a trust provider fills while checking a
 * signature. Field order and sizes must match the native layout, so reordering or retyping a field
 * shifts every later offset.
 */
using System;
using System.Runtime.InteropServices.ComTypes;

namespace Torritix.CommonFramework.Download
{
    public struct CRYPT_PROVIDER_DATA
    {
        public Int32 cbStruct;
        public IntPtr pWintrustData;
        /// <summary>
        /// A Boolean inside a struct marshals by default as a four-byte Win32 BOOL, matching the
        /// native field.
        /// </summary>
        public Boolean fOpenedFile;
        public IntPtr hWndParent;
        public IntPtr pgActionID;
        public IntPtr hProv;
        public Int32 dwError;
        public Int32 dwRegSecuritySettings;
        public Int32 dwRegPolicySettings;
        public IntPtr psPfns;
        public Int32 cdwTrustStepErrors;
        public IntPtr padwTrustStepErrors;
        public Int32 chStores;
        public IntPtr pahStores;
        public Int32 dwEncoding;
        public IntPtr hMsg;
        /// <summary>
        /// csSigners gives how many CRYPT_PROVIDER_SGNR records pasSigners points to.
        /// </summary>
        public Int32 csSigners;
        public IntPtr pasSigners;
        public Int32 csProvPrivData;
        public IntPtr pasProvPrivData;
        public Int32 dwSubjectChoice;
        public IntPtr pPDSip;
        public IntPtr pszUsageOID;
        public Boolean fRecallWithState;
        /// <summary>
        /// FILETIME here is two 32-bit halves of a 64-bit time value.
        /// </summary>
        public FILETIME sftSystemTime;
        public IntPtr pszCTLSignerUsageOID;
        public Int32 dwProvFlags;
        public Int32 dwFinalError;
        public IntPtr pRequestUsage;
        public Int32 dwTrustPubSettings;
        public Int32 dwUIStateFlags;
    };
}
