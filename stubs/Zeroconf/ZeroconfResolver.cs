// Stands in for the NuGet package Zeroconf, which is not served here: a one-shot mDNS browse
// (RFC 6762/6763) for ZeroconfResolver.ResolveAsync. DNS messages are built and parsed by the
// DNS package.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using DNS.Protocol;
using DNS.Protocol.ResourceRecords;

namespace Zeroconf
{
    public static class ZeroconfResolver
    {
        private static readonly IPEndPoint MulticastEndPoint = new IPEndPoint(IPAddress.Parse("224.0.0.251"), 5353);

        /// <summary>
        /// Sends one PTR query for the protocol, collects the answers that arrive within scanTime
        /// (or until the token is cancelled) and returns one host per answering service instance.
        /// </summary>
        public static async Task<IReadOnlyList<IZeroconfHost>> ResolveAsync(string protocol, TimeSpan scanTime,
            int retries, int retryDelayMilliseconds, Action<IZeroconfHost> callback,
            CancellationToken cancellationToken)
        {
            var serviceType = protocol.TrimEnd('.');
            var suffix = "." + serviceType;
            var query = new Request { RecursionDesired = false };
            query.Questions.Add(new Question(new Domain(serviceType), RecordType.PTR, RecordClass.IN));

            var records = new List<IResourceRecord>();
            using (var udp = new UdpClient(new IPEndPoint(IPAddress.Any, 0)))
            using (var scan = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
            {
                await SendAsync(udp, query.ToArray(), retries, retryDelayMilliseconds, cancellationToken);
                scan.CancelAfter(scanTime);
                // Closing the socket ends the pending receive once the scan is over.
                using (scan.Token.Register(udp.Close))
                {
                    while (!scan.IsCancellationRequested)
                    {
                        try
                        {
                            var response = Response.FromArray((await udp.ReceiveAsync()).Buffer);
                            records.AddRange(response.AnswerRecords.Concat(response.AdditionalRecords));
                        }
                        catch (Exception e) when (scan.IsCancellationRequested
                            && (e is ObjectDisposedException || e is SocketException))
                        {
                        }
                    }
                }
            }

            var hosts = new List<IZeroconfHost>();
            var instances = records.OfType<PointerResourceRecord>()
                .Where(r => SameName(r.Name, serviceType))
                .Select(r => r.PointerDomainName.ToString())
                .Distinct(StringComparer.OrdinalIgnoreCase);
            foreach (var instance in instances)
            {
                var srv = records.OfType<ServiceResourceRecord>().FirstOrDefault(r => SameName(r.Name, instance));
                if (srv == null)
                    continue;
                var host = new Host
                {
                    DisplayName = instance.EndsWith(suffix, StringComparison.OrdinalIgnoreCase)
                        ? instance.Substring(0, instance.Length - suffix.Length)
                        : instance,
                    IPAddresses = records.OfType<IPAddressResourceRecord>()
                        .Where(r => r.Type == RecordType.A && SameName(r.Name, srv.Target.ToString()))
                        .Select(r => r.IPAddress.ToString())
                        .Distinct()
                        .ToList(),
                    Services = new Dictionary<string, IService>
                    {
                        [protocol] = new Service
                        {
                            Port = srv.Port,
                            Properties = records.OfType<TextResourceRecord>()
                                .Where(r => SameName(r.Name, instance))
                                .Select(r => ToProperties(r.TextData))
                                .ToList()
                        }
                    }
                };
                hosts.Add(host);
                callback?.Invoke(host);
            }
            return hosts;
        }

        private static async Task SendAsync(UdpClient udp, byte[] message, int retries, int retryDelayMilliseconds,
            CancellationToken cancellationToken)
        {
            for (var attempt = 0; ; attempt++)
            {
                try
                {
                    await udp.SendAsync(message, message.Length, MulticastEndPoint);
                    return;
                }
                catch (SocketException) when (attempt < retries)
                {
                    await Task.Delay(retryDelayMilliseconds, cancellationToken);
                }
            }
        }

        private static bool SameName(Domain name, string other)
        {
            return string.Equals(name.ToString(), other, StringComparison.OrdinalIgnoreCase);
        }

        private static IReadOnlyDictionary<string, string> ToProperties(IEnumerable<CharacterString> strings)
        {
            var properties = new Dictionary<string, string>();
            foreach (var text in strings.Select(s => s.ToString()))
            {
                var equals = text.IndexOf('=');
                if (equals < 0)
                    properties[text] = "";
                else
                    properties[text.Substring(0, equals)] = text.Substring(equals + 1);
            }
            return properties;
        }

        private sealed class Host : IZeroconfHost
        {
            public string DisplayName { get; set; }
            public IReadOnlyList<string> IPAddresses { get; set; }
            public IReadOnlyDictionary<string, IService> Services { get; set; }
        }

        private sealed class Service : IService
        {
            public int Port { get; set; }
            public IReadOnlyList<IReadOnlyDictionary<string, string>> Properties { get; set; }
        }
    }
}
