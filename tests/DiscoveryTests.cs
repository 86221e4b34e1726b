using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PRISALIN.Tools.OpenControllerManager.Models;
using PRISALIN.Tools.OpenControllerManager.Services;
using Xunit;

namespace PRISALIN.Tools.OpenControllerManager.Tests
{
    public class DiscoveryTests
    {
        private static StandIn Controller(string address, string name, string serial, string devMod, string devUse)
        {
            return new StandIn(address, name, "product.type=z9.spcore", "build.brand=PRISALIN", "build.product=SP-Core",
                "serialNumber=" + serial, "config.id=cfg-" + serial, "spCoreDevMod=" + devMod, "spCoreDevUse=" + devUse);
        }

        [Fact]
        public async Task RaisesEachAnnouncedControllerAndRemovesOneThatStopped()
        {
            using (Controller("127.0.0.11", "Lobby", "SN-11", "IO_CONTROLLER_Z9_SPCORE", "IO_CONTROLLER_PRIMARY"))
            using (new StandIn("127.0.0.13", "Printer", "product.type=printer", "build.brand=PRISALIN", "build.product=SP-Core"))
            using (new StandIn("127.0.0.14", "No brand", "product.type=z9.spcore", "build.product=SP-Core"))
            // Serves on another port and announces its serial number again in a second TXT record.
            using (var annex = new StandIn("127.0.0.15", 8443, "Annex", "product.type=z9.spcore", "build.brand=PRISALIN",
                "build.product=SP-Core", "serialNumber=SN-15", "serialNumber=SN-15-old"))
            using (var warehouse = Controller("127.0.0.12", "Warehouse", "SN-12", "IO_CONTROLLER_Z9_SPCORE_NEXT", "IO_CONTROLLER_SECONDARY"))
            using (var discovery = new SpCoreDiscoveryService())
            {
                var discovered = new List<DiscoveredController>();
                var removed = new List<DiscoveredController>();
                discovery.ControllerDiscovered += (sender, controller) => discovered.Add(controller);
                discovery.ControllerRemoved += (sender, controller) => removed.Add(controller);

                await discovery.StartDiscoveryAsync();

                Assert.Equal(new[] { "127.0.0.11", "127.0.0.12", "127.0.0.15" }, discovered.Select(c => c.HostAddress).OrderBy(a => a));
                var lobby = discovered.Single(c => c.HostAddress == "127.0.0.11");
                Assert.Equal(new[] { "Lobby", "PRISALIN", "SP-Core", "SN-11", "cfg-SN-11", "IO_CONTROLLER_Z9_SPCORE", "IO_CONTROLLER_PRIMARY" },
                    new[] { lobby.Name, lobby.Brand, lobby.Product, lobby.SerialNumber, lobby.ConfigId, lobby.DevMod, lobby.DevUse });
                Assert.Equal("IO_CONTROLLER_SECONDARY", discovered.Single(c => c.Name == "Warehouse").DevUse);
                var annexController = discovered.Single(c => c.Name == "Annex");
                Assert.Equal("SN-15", annexController.SerialNumber);
                Assert.Equal(annex.BaseUri, annexController.BaseUri);

                warehouse.Dispose();
                await discovery.RefreshAsync();

                Assert.Equal(new[] { "127.0.0.12" }, removed.Select(c => c.HostAddress));
            }
        }
    }
}
