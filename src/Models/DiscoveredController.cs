/*
 * Carries one controller found on the network: its announced name, address, port and metadata
 * strings, plus an HTTPS base URI built from the address and port.
 */
using System;

namespace PRISALIN.Tools.OpenControllerManager.Models
{
    public class DiscoveredController
    {
        public const int DefaultPort = 443;

        public string Name { get; set; }
        public string HostAddress { get; set; }
        public int Port { get; set; }
        public string SerialNumber { get; set; }
        public string Brand { get; set; }
        public string Product { get; set; }
        public string ConfigId { get; set; }
        public string DevMod { get; set; }
        public string DevUse { get; set; }

        public Uri BaseUri => new Uri($"https://{HostAddress}:{Port}/");
        public string DisplayAddress => HostAddress;

        public override string ToString()
        {
            return $"{Name} ({DisplayAddress})";
        }
    }
}
