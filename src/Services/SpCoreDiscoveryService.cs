/*
 * Finds SP-Core controllers by browsing the mDNS service type _http._tcp.local. through Zeroconf
 * and keeps them in a dictionary keyed by address and port. StartDiscoveryAsync and RefreshAsync
 * both run DiscoverAsync, which resolves hosts and hands each to ProcessHost, where services are
 * filtered by their TXT properties and stored as DiscoveredController objects. New keys raise
 * ControllerDiscovered, and keys missing after a refresh raise ControllerRemoved. Scan failures
 * raise DiscoveryError instead of propagating.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using log4net;
using PRISALIN.Tools.OpenControllerManager.Models;
using Zeroconf;

namespace PRISALIN.Tools.OpenControllerManager.Services
{
    public class SpCoreDiscoveryService : IDisposable
    {
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private const string ServiceType = "_http._tcp.local.";
        private const string ProductTypeKey = "product.type";
        private const string ProductTypeValue = "z9.spcore";
        private const string BrandKey = "build.brand";
        private const string ProductKey = "build.product";
        private const string SerialNumberKey = "serialNumber";
        private const string ConfigIdKey = "config.id";
        private const string DevModKey = "spCoreDevMod";
        private const string DevUseKey = "spCoreDevUse";

        /// <summary>
        /// Keyed by "&lt;address&gt;:&lt;port&gt;", so one host announcing two ports yields two
        /// entries, and a rescan of the same endpoint replaces rather than adds.
        /// </summary>
        private readonly ConcurrentDictionary<string, DiscoveredController> _controllers = new ConcurrentDictionary<string, DiscoveredController>();
        /// <summary>
        /// Created by StartDiscoveryAsync; while it is null, scans run with CancellationToken.None
        /// and cannot be cancelled.
        /// </summary>
        private CancellationTokenSource _cts;
        private bool _isRunning;

        public event EventHandler<DiscoveredController> ControllerDiscovered;
        public event EventHandler<DiscoveredController> ControllerRemoved;
        public event EventHandler<Exception> DiscoveryError;

        public IEnumerable<DiscoveredController> Controllers => _controllers.Values.ToList();
        public bool IsRunning => _isRunning;

        public async Task StartDiscoveryAsync()
        {
            // A second call while running returns at once; only StopDiscovery clears the flag, so
            // finishing a scan does not.
            if (_isRunning) return;

            _isRunning = true;
            _cts = new CancellationTokenSource();

            Logger.Info("Starting mDNS discovery for SP-Core controllers");

            try
            {
                await DiscoverAsync();
            }
            catch (Exception ex)
            {
                Logger.Error("Discovery error", ex);
                // Exceptions from the scan, including ones thrown by event handlers, are logged
                // and reported here rather than rethrown, so the returned task completes normally.
                DiscoveryError?.Invoke(this, ex);
            }
        }

        public void StopDiscovery()
        {
            Logger.Info("Stopping mDNS discovery");
            _isRunning = false;
            // Cancelling signals the token passed to any running scan; the source is then disposed
            // and nulled so the next StartDiscoveryAsync creates a fresh one.
            _cts?.Cancel();
            _cts?.Dispose();
            _cts = null;
        }

        public async Task RefreshAsync()
        {
            Logger.Info("Refreshing discovery");

            // The snapshot lets the post-scan comparison see which keys disappeared; clearing
            // first also makes every controller found again raise ControllerDiscovered a second
            // time.
            var previousControllers = new Dictionary<string, DiscoveredController>(_controllers);
            _controllers.Clear();

            try
            {
                await DiscoverAsync();

                // Removals are reported only after the whole scan finishes. If the scan throws,
                // none are reported and the snapshot's controllers are put back.
                foreach (var kvp in previousControllers)
                {
                    if (!_controllers.ContainsKey(kvp.Key))
                    {
                        Logger.Info($"Controller removed: {kvp.Value.Name}");
                        ControllerRemoved?.Invoke(this, kvp.Value);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Refresh error", ex);
                foreach (var kvp in previousControllers)
                {
                    // TryAdd keeps any entry the partial scan already stored under the same key,
                    // so restored entries never overwrite fresher ones.
                    _controllers.TryAdd(kvp.Key, kvp.Value);
                }
                DiscoveryError?.Invoke(this, ex);
            }
        }

        private async Task DiscoverAsync()
        {
            // Scan time is 5 seconds, with 2 retries 2000 ms apart; no per-host callback is given,
            // so hosts are processed only after the resolve completes.
            var hosts = await ZeroconfResolver.ResolveAsync(
                ServiceType,
                TimeSpan.FromSeconds(5),
                2,
                2000,
                null,
                _cts?.Token ?? CancellationToken.None
            );

            foreach (var host in hosts)
            {
                ProcessHost(host);
            }
        }

        private void ProcessHost(IZeroconfHost host)
        {
            foreach (var service in host.Services.Values)
            {
                // A key announced in more than one TXT record keeps its first value (RFC 6763,
                // section 6.4).
                var properties = service.Properties
                    .SelectMany(p => p)
                    .GroupBy(p => p.Key)
                    .ToDictionary(k => k.Key, v => v.First().Value);

                if (!properties.TryGetValue(ProductTypeKey, out var productType) ||
                    productType != ProductTypeValue)
                {
                    continue;
                }

                properties.TryGetValue(BrandKey, out var brand);
                properties.TryGetValue(ProductKey, out var product);

                // Services missing either brand or product are skipped even when product.type
                // matches; the remaining keys are optional and default to empty strings.
                if (string.IsNullOrEmpty(brand) || string.IsNullOrEmpty(product))
                {
                    continue;
                }

                properties.TryGetValue(SerialNumberKey, out var serialNumber);
                properties.TryGetValue(ConfigIdKey, out var configId);
                properties.TryGetValue(DevModKey, out var devMod);
                properties.TryGetValue(DevUseKey, out var devUse);

                // Uses the first listed address; with none, the display name stands in as the
                // host, so the key and BaseUri use that name.
                var ipAddress = host.IPAddresses.FirstOrDefault() ?? host.DisplayName;
                var port = service.Port;

                var controller = new DiscoveredController
                {
                    Name = host.DisplayName,
                    HostAddress = ipAddress,
                    Port = port,
                    SerialNumber = serialNumber ?? "",
                    Brand = brand,
                    Product = product,
                    ConfigId = configId ?? "",
                    DevMod = devMod ?? "",
                    DevUse = devUse ?? ""
                };

                var key = $"{ipAddress}:{port}";

                // Only a new key is announced and logged; a key already present, from an earlier
                // scan or a duplicate within this one, is overwritten silently.
                if (_controllers.TryAdd(key, controller))
                {
                    Logger.Info($"Controller discovered: {controller.Name} at {controller.DisplayAddress}");
                    Logger.Info($"  mDNS properties: brand={brand}, product={product}, serialNumber={serialNumber}, configId={configId}, devMod={devMod}, devUse={devUse}");
                    foreach (var prop in properties)
                    {
                        Logger.Debug($"  mDNS[{prop.Key}]={prop.Value}");
                    }
                    ControllerDiscovered?.Invoke(this, controller);
                }
                else
                {
                    _controllers[key] = controller;
                }
            }
        }

        public void Dispose()
        {
            StopDiscovery();
            // StopDiscovery cancels any scan first; clearing afterwards leaves Controllers empty
            // without raising ControllerRemoved.
            _controllers.Clear();
        }
    }
}
