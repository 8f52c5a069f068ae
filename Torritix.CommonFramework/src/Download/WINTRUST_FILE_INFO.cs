/*
 * Mirrors the WinTrust file info; cbStruct must hold this structure's size before native use.
 */
using System;

namespace Torritix.CommonFramework.Download
{
    public struct WINTRUST_FILE_INFO
    {
        public int cbStruct;
        public IntPtr pcwszFilePath;
        public IntPtr hFile;
        public IntPtr pgKnownSubject;
    }
}
