 /*
  * Declares a BaseDataAccessor subclass whose only member forwards to the base parameterless
  * constructor.
  */
 #region Using Directives

using System.Data.SqlClient;
using System.Data.SqlServerCe;

#endregion

namespace Torritix.Command.vProOutOfBand.Indications.DataAccess
{
    public class IndicationFilters : BaseDataAccessor
    {
        public IndicationFilters() : base() { }
    }
}
