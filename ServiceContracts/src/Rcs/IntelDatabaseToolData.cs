/*
 * Path of the database tool executable and a key file name.
 */
namespace ServiceContracts.Rcs {
    public struct IntelDatabaseToolData {
        public string DatabaseToolExeFilePath { get; set; }
        public string KeyFileName { get; set; }
    }
}
