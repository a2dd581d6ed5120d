/*
 * Mutable holder for two DNS filter values and an error code, which Clear resets together to zero.
 */
namespace BrabeZa.SystemService.Implementation.Services
{
    public class DnsFilterProvider : IDnsFilterProvider
    {
        public int DnsFilter1 { get; set; }
        public int DnsFilter2 { get; set; }
        public int ErrorCode { get; set; }

        public void Clear()
        {
            DnsFilter1 = 0;
            DnsFilter2 = 0;
            ErrorCode = 0;
        }
    }
}
