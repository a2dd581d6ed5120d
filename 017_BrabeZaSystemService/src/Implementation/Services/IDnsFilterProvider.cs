namespace BrabeZa.SystemService.Implementation.Services
{
    /// <summary>
    /// Holds the handles of the VPN DNS exception filters between AllowXvDns and BlockXvDns.
    /// </summary>
    public interface IDnsFilterProvider
    {
        int DnsFilter1 { get; set; }
        int DnsFilter2 { get; set; }
        int ErrorCode { get; set; }

        void Clear();
    }
}
