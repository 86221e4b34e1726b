using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using PRISALIN.Tools.OpenControllerManager.Services;
using Xunit;

namespace PRISALIN.Tools.OpenControllerManager.Tests
{
    public class SpCoreApiClientTests
    {
        private static ControllerCertificatePins NewPins()
        {
            return new ControllerCertificatePins(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "pins.json"));
        }

        /// <summary>Trust on first use as MainForm does it: refused, then the presented certificate pinned.</summary>
        private static async Task<ControllerCertificatePins> TrustedPins(StandIn controller)
        {
            var pins = NewPins();
            using (var client = new SpCoreApiClient(controller.BaseUri, pins, allowNotPinned: false))
            {
                var refused = await Assert.ThrowsAsync<ControllerCertificateException>(
                    () => client.AuthenticateAsync(StandIn.Username, StandIn.Password));
                Assert.Equal(ControllerCertificateStatus.NotPinned, refused.Status);
                pins.Pin(controller.BaseUri, refused.PresentedCertificate);
            }
            return pins;
        }

        [Fact]
        public async Task PreAuthenticateReadsServerNameAndVersionWithoutAPin()
        {
            using (var controller = new StandIn("127.0.0.21", "Lobby"))
            {
                var pins = NewPins();
                using (var client = new SpCoreApiClient(controller.BaseUri, pins, allowNotPinned: true))
                {
                    var result = await client.PreAuthenticateAsync();

                    Assert.Equal("Lobby server", result.ServerName);
                    Assert.Equal(StandIn.Version, result.Version);
                    Assert.Null(pins.GetPinnedSha256(controller.BaseUri));
                }
            }
        }

        [Fact]
        public async Task SignsInOnlyOverThePinnedCertificateAndWithTheRightPassword()
        {
            using (var controller = new StandIn("127.0.0.22", "Lobby"))
            {
                var pins = await TrustedPins(controller);
                using (var client = new SpCoreApiClient(controller.BaseUri, pins))
                {
                    Assert.False(await client.AuthenticateAsync(StandIn.Username, "wrong"));
                    Assert.False(client.IsAuthenticated);
                    Assert.True(await client.AuthenticateAsync(StandIn.Username, StandIn.Password));
                }

                var otherPins = NewPins();
                otherPins.Pin(controller.BaseUri, new byte[] { 1, 2, 3 });
                using (var client = new SpCoreApiClient(controller.BaseUri, otherPins, allowNotPinned: true))
                {
                    var refused = await Assert.ThrowsAsync<ControllerCertificateException>(
                        () => client.AuthenticateAsync(StandIn.Username, StandIn.Password));
                    Assert.Equal(ControllerCertificateStatus.Mismatch, refused.Status);
                    Assert.Equal(ControllerCertificatePins.Sha256Hex(new byte[] { 1, 2, 3 }), refused.PinnedSha256);
                }
            }
        }

        [Fact]
        public async Task SetsAndReadsBackTheLogLevelOnlyWhenSignedIn()
        {
            using (var controller = new StandIn("127.0.0.23", "Lobby"))
            using (var client = new SpCoreApiClient(controller.BaseUri, await TrustedPins(controller)))
            {
                await Assert.ThrowsAsync<InvalidOperationException>(() => client.GetLogLevelAsync());
                Assert.True(await client.AuthenticateAsync(StandIn.Username, StandIn.Password));
                Assert.Equal("INFO", await client.GetLogLevelAsync());

                Assert.True(await client.SetLogLevelAsync("WARN"));
                Assert.Equal("WARN", await client.GetLogLevelAsync());

                await Assert.ThrowsAsync<HttpRequestException>(() => client.SetLogLevelAsync("LOUD"));
                client.Disconnect();
                await Assert.ThrowsAsync<InvalidOperationException>(() => client.SetLogLevelAsync("INFO"));
            }
        }
    }
}
