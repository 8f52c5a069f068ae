namespace ServiceContracts.Sccm {
    // this data object is a subset of the package data, held when getting package info from sccm.
    public struct SccmPackageObjectData {
        public string Description { get; set; }
        public string Name { get; set; }
        public string PkgSourcePath { get; set; }
        public string Version { get; set; }
    }
}
