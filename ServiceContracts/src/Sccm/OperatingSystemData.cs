namespace ServiceContracts.Sccm {
    /// <summary>
    /// One supported ConfigMgr platform: its Windows version, platform name, display annotation and
    /// processor architecture.
    /// </summary>
    public class OperatingSystemData {
        public OperatingSystemData(double version, string name, string annotation, ushort architectureCode) {
            Version = version;
            OsName = name;
            OsAnnotation = annotation;
            ProcessorArchitecture = new ProcessorArchitecture();
            ProcessorArchitecture.SetArchitecture(architectureCode);
        }

        public double Version { get; private set; }
        public string OsName { get; private set; }
        public string OsAnnotation { get; private set; }
        public ProcessorArchitecture ProcessorArchitecture { get; private set; }
    }
}
