/*
 * Plain settable string properties describing a server (name, versions, product, brand, time zone,
 * software timestamp), with no behaviour of its own.
 */
namespace PRISALIN.Tools.OpenControllerManager.Services
{
    public class PreAuthenticateResult
    {
        public string ServerName { get; set; }
        public string Version { get; set; }
        public string ApiVersion { get; set; }
        public string Product { get; set; }
        public string Brand { get; set; }
        public string TimeZone { get; set; }
        public string SoftwareVersionTimestamp { get; set; }
    }
}
