/*
 * Disposable contract for SQL-backed warranty storage: connection setup, saving and filtered
 * reading of warranty sets, deployment, and checks on Configuration Manager service tags,
 * permissions and tables.
 */
using System;
using System.Collections.Generic;
using Torritix.Command.Warranty.Data;

namespace Torritix.Command.Warranty.Storage
{
    public interface ISqlDcwStorage : IDisposable
    {
        void InitializeSqlConnection();

        void SaveDcwWarranty(DcwWarranty dcwWarranty);
        DcwWarranty GetSavedDcwWarranty(DcwFilter filter = DcwFilter.AnyWarranty);

        void Deploy();
        IEnumerable<string> GetConfigurationManagerServiceTags();
        bool CheckConfigurationManagerPermissionsExist();
        bool CheckConfigurationManagerTablesExist();
    }
}
