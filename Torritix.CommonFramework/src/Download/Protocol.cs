/*
 * Https and WebSecure share HTTPS's value, and Local shares SMB's, so they compare equal.
 */
namespace Torritix.CommonFramework.Download
{
    public enum Protocol
    {
        SMB,
        FTP,
        HTTPS,
        FTPPASSTHROUGH,
        Https = HTTPS,
        WebSecure = HTTPS,
        Local = SMB
    }
}
