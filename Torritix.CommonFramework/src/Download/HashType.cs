/*
 * Hash algorithms by implicit value, from MD5 at 0 through SHA512 at 4.
 */
namespace Torritix.CommonFramework.Download
{
    public enum HashType
    {
        MD5,
        SHA1,
        SHA256,
        SHA384,
        SHA512
    }
}
