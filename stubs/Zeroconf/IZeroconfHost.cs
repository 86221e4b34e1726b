// Stands in for the NuGet package Zeroconf, which is not served here: the host and service
// members that SpCoreDiscoveryService reads, and nothing else.
using System.Collections.Generic;

namespace Zeroconf
{
    /// <summary>One announced service instance and the addresses of its target host.</summary>
    public interface IZeroconfHost
    {
        string DisplayName { get; }
        IReadOnlyList<string> IPAddresses { get; }
        /// <summary>Keyed by the protocol that was browsed.</summary>
        IReadOnlyDictionary<string, IService> Services { get; }
    }

    public interface IService
    {
        int Port { get; }
        /// <summary>One dictionary per TXT record, from its key=value strings.</summary>
        IReadOnlyList<IReadOnlyDictionary<string, string>> Properties { get; }
    }
}
