using System;
using System.Diagnostics;
using System.Linq;
using Xunit;

// The stand-in controllers all answer the same mDNS browse, so no two tests may run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PRISALIN.Tools.OpenControllerManager.Tests
{
    /// <summary>
    /// Runs one stand-in controller (stubs/SpCoreController, its dll named by the setting
    /// SPCORE_STANDIN) on a loopback address and port until disposed.
    /// </summary>
    internal sealed class StandIn : IDisposable
    {
        public const string Username = "installer";
        public const string Password = "door-4711";
        public const string Version = "7.4.2";

        private readonly Process _process;

        public StandIn(string address, string name, params string[] txt) : this(address, 443, name, txt)
        {
        }

        public StandIn(string address, int port, string name, params string[] txt)
        {
            BaseUri = new Uri($"https://{address}:{port}/");
            var args = $"\"{Environment.GetEnvironmentVariable("SPCORE_STANDIN")}\" --address {address} --port {port} --name \"{name}\""
                + $" --server-name \"{name} server\" --version {Version} --username {Username} --password {Password}"
                + string.Concat(txt.Select(t => $" --txt \"{t}\""));
            _process = Process.Start(new ProcessStartInfo("dotnet", args)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            // It prints "ready" once it serves HTTPS and answers mDNS.
            string line;
            while ((line = _process.StandardOutput.ReadLine()) != null && !line.StartsWith("ready"))
            {
            }
            Assert.NotNull(line);
        }

        public Uri BaseUri { get; }

        public void Dispose()
        {
            if (!_process.HasExited)
                _process.Kill();
            _process.WaitForExit();
        }
    }
}
