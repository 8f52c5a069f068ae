// Stand-in for System.Management: the extended status object (__ExtendedStatus) of a WMI error.
using System.Management.StandIn;

namespace System.Management
{
    public partial class ManagementException
    {
        public ManagementBaseObject ErrorInformation
        {
            get
            {
                var status = new WmiObject("__ExtendedStatus", null);
                status["StatusCode"] = (long)(uint)ErrorCode;
                status["Description"] = Message;
                return new ManagementBaseObject(status);
            }
        }
    }
}
