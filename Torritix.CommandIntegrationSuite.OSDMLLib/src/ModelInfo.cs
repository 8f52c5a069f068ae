/*
 * Holds a model name with its LOB and SysID strings; the constructor sets all three, and each
 * stays writable afterwards.
 */
namespace Torritix.CommandIntegrationSuite.OSDMLLib
{
    public class ModelInfo
    {
        public ModelInfo(string lob, string model, string systemID)
        {
            LOB = lob;
            Model = model;
            SysID = systemID;
        }
        public string LOB { get; set; }
        public string SysID { get; set; }
        public string Model { get; set; }
    }
}
