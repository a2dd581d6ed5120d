namespace BrabeZa.Common.Shared.IO {
    /// <summary>
    /// The three services. The clients name them App, Vpn and System, the services AppService,
    /// VpnService and SystemService: both names stand for the same value.
    /// </summary>
    public enum ServiceType {
        AppService,
        VpnService,
        SystemService,
        App = AppService,
        Vpn = VpnService,
        System = SystemService,
    }
}
