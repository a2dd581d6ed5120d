namespace BrabeZa.Common.Shared.IO {
    /// <summary>
    /// Named disk areas. The parts name the same place under several names (the services write the
    /// port files under AllUsers, the clients read them under Grpc, Ports or ProgramData; the access
    /// tokens are written under Data and read under Public, PrivateData, Communication, Configuration
    /// or Common), so <see cref="DiskAreaPaths"/> maps every data area to one folder.
    /// </summary>
    public enum DiskArea {
        AllUsers,
        AppLogger,
        ApplicationData,
        BrabeZa,
        Cache,
        Common,
        CommonAppData,
        CommonAssemblyLocation,
        Communication,
        Configuration,
        Data,
        documents,
        FullPath,
        Grpc,
        kAppData,
        Local,
        LocalAppData,
        Logs,
        Ports,
        Private,
        PrivateData,
        ProcessData,
        Program,
        ProgramData,
        ProgramFiles,
        Public,
        Roaming,
        ServiceSettingsRoot,
        Support,
        WindowsCommonResources,
    }
}
