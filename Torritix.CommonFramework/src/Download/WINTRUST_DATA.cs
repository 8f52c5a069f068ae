using System;

namespace Torritix.CommonFramework.Download
{
    /// <summary>
    /// Native WinVerifyTrust data layout; cbStruct holds the structure size and fields must keep
    /// their order. pFile and pSignatureSettings point at unmanaged copies of their structures.
    /// </summary>
    public struct WINTRUST_DATA
    {
        public int cbStruct;
        public IntPtr pPolicyCallbackData;
        public IntPtr pSIPClientData;
        public Int32 dwUIChoice;
        public Int32 fdwRevocationChecks;
        public Int32 dwUnionChoice;
        public IntPtr pFile;
        public Int32 dwStateAction;
        public IntPtr hWVTStateData;
        public IntPtr pwszURLReference;
        public Int32 dwProvFlags;
        public Int32 dwUIContext;
        public IntPtr pSignatureSettings;
    }
}
