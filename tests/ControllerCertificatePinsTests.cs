using System;
using System.IO;
using PRISALIN.Tools.OpenControllerManager.Services;
using Xunit;

namespace PRISALIN.Tools.OpenControllerManager.Tests
{
    public class ControllerCertificatePinsTests
    {
        private static readonly Uri Controller = new Uri("https://127.0.0.31:443/");
        private readonly string _path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "pins.json");

        [Fact]
        public void APinIsFoundAgainFromTheSameFile()
        {
            var certificate = new byte[] { 48, 130, 1, 10 };
            new ControllerCertificatePins(_path).Pin(Controller, certificate);

            var reloaded = new ControllerCertificatePins(_path);

            Assert.Equal(ControllerCertificateStatus.Pinned, reloaded.Check(new Uri("https://127.0.0.31/"), certificate));
            Assert.Equal(ControllerCertificateStatus.Mismatch, reloaded.Check(Controller, new byte[] { 1 }));
            Assert.Equal(ControllerCertificateStatus.NotPinned, reloaded.Check(new Uri("https://127.0.0.32/"), certificate));
        }

        [Fact]
        public void AnUnreadableFileIsMovedAsideAndTheStoreStartsEmpty()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(_path));
            File.WriteAllText(_path, "{ not json");

            var pins = new ControllerCertificatePins(_path);

            Assert.Null(pins.GetPinnedSha256(Controller));
            Assert.False(File.Exists(_path));
            Assert.Equal("{ not json", File.ReadAllText(_path + ".corrupt"));
        }
    }
}
