/*
 * Keeps trust-on-first-use pins for controller certificates as a JSON map from lowercase host:port
 * to the uppercase hex SHA-256 of the raw certificate. The map is loaded once in the constructor
 * and rewritten in full on each Pin. Check compares a presented certificate with its pin and
 * reports NotPinned, Pinned or Mismatch. The exception type carries both fingerprints and builds a
 * message showing them colon-separated. A lock guards the map across lookups and writes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using log4net;
using Newtonsoft.Json;

namespace PRISALIN.Tools.OpenControllerManager.Services
{
    /// <summary>
    /// Trust-on-first-use pins for controller certificates, stored as SHA-256
    /// fingerprints per controller.
    /// </summary>
    public class ControllerCertificatePins
    {
        /// <summary>
        /// Per-user location under the local application data folder.
        /// </summary>
        public static string DefaultPath
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                    "PRISALIN", "OpenControllerManager", "controller-certificate-pins.json");
            }
        }

        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private readonly object _lock = new object();

        private readonly string _path;
        /// <summary>
        /// Keys come from ControllerKey and values from Sha256Hex, which gives 64 uppercase hex
        /// characters with no separators.
        /// </summary>
        private readonly Dictionary<string, string> _sha256ByController;

        public ControllerCertificatePins(string path)
        {
            _path = path;
            _sha256ByController = Load(path);
        }

        /// <summary>
        /// A missing file gives an empty map, and JSON null also does through the ?? fallback. Only
        /// JsonException is caught, so I/O errors propagate out of the constructor.
        /// </summary>
        private static Dictionary<string, string> Load(string path)
        {
            if (!File.Exists(path))
                return new Dictionary<string, string>();
            try
            {
                return JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path))
                    ?? new Dictionary<string, string>();
            }
            catch (JsonException e)
            {
                // a corrupt store must not wedge the app: a missing pin is just trust-on-first-use again
                string backup = path + ".corrupt";
                Logger.Warn("Controller certificate pins file " + path + " is unreadable; moved to "
                    + backup + ", starting with no trusted controller certificates", e);
                // Any earlier backup is deleted first because File.Move fails when the destination
                // already exists.
                File.Delete(backup);
                File.Move(path, backup);
                return new Dictionary<string, string>();
            }
        }

        /// <summary>One pinned certificate per controller (host:port).</summary>
        public static string ControllerKey(Uri baseUrl)
        {
            return string.Format("{0}:{1}", baseUrl.Host.ToLowerInvariant(), baseUrl.Port);
        }

        public string GetPinnedSha256(Uri baseUrl)
        {
            lock (_lock)
            {
                return _sha256ByController.TryGetValue(ControllerKey(baseUrl), out var sha256) ? sha256 : null;
            }
        }

        public ControllerCertificateStatus Check(Uri baseUrl, byte[] rawCertificate)
        {
            var pinned = GetPinnedSha256(baseUrl);
            if (pinned == null)
                return ControllerCertificateStatus.NotPinned;
            // The comparison ignores case, so a lowercase fingerprint edited into the file still
            // matches the uppercase hex computed here.
            return string.Equals(pinned, Sha256Hex(rawCertificate), StringComparison.OrdinalIgnoreCase)
                ? ControllerCertificateStatus.Pinned
                : ControllerCertificateStatus.Mismatch;
        }

        public void Pin(Uri baseUrl, byte[] rawCertificate)
        {
            lock (_lock)
            {
                // This replaces any earlier pin for the same key. The whole map is written while
                // the lock is held, so concurrent Pin calls cannot interleave their file writes.
                _sha256ByController[ControllerKey(baseUrl)] = Sha256Hex(rawCertificate);
                Directory.CreateDirectory(Path.GetDirectoryName(_path));
                File.WriteAllText(_path, JsonConvert.SerializeObject(_sha256ByController, Formatting.Indented));
            }
        }

        public static string Sha256Hex(byte[] bytes)
        {
            // BitConverter yields "AB-CD-...", so removing the dashes leaves uppercase hex with
            // two characters per byte.
            using (var sha = SHA256.Create())
                return BitConverter.ToString(sha.ComputeHash(bytes)).Replace("-", "");
        }

        public static string FormatFingerprint(string sha256Hex)
        {
            if (sha256Hex == null)
                return "none";
            var pairs = new List<string>();
            // Example: "ABCDEF" becomes "AB:CD:EF". A trailing odd character is dropped because
            // the loop needs both characters of a pair.
            for (int i = 0; i + 1 < sha256Hex.Length; i += 2)
                pairs.Add(sha256Hex.Substring(i, 2));
            return string.Join(":", pairs);
        }
    }

    public class ControllerCertificateException : Exception
    {
        public Uri BaseUrl { get; }
        public ControllerCertificateStatus Status { get; }
        public byte[] PresentedCertificate { get; }
        public string PresentedSha256 { get; }
        public string PinnedSha256 { get; }

        public ControllerCertificateException(Uri baseUrl, ControllerCertificateStatus status,
            byte[] presentedCertificate, string pinnedSha256) : base(BuildMessage(baseUrl, status, presentedCertificate, pinnedSha256))
        {
            BaseUrl = baseUrl;
            Status = status;
            PresentedCertificate = presentedCertificate;
            // A null certificate leaves PresentedSha256 null instead of hashing.
            PresentedSha256 = presentedCertificate == null ? null : ControllerCertificatePins.Sha256Hex(presentedCertificate);
            PinnedSha256 = pinnedSha256;
        }

        private static string BuildMessage(Uri baseUrl, ControllerCertificateStatus status,
            byte[] presentedCertificate, string pinnedSha256)
        {
            var controller = ControllerCertificatePins.ControllerKey(baseUrl);
            // The no-certificate wording applies whatever the status is. Any status other than
            // Mismatch gets the not-yet-trusted wording below.
            if (presentedCertificate == null)
                return "The controller at " + controller + " presented no certificate";
            var presented = ControllerCertificatePins.FormatFingerprint(ControllerCertificatePins.Sha256Hex(presentedCertificate));
            return status == ControllerCertificateStatus.Mismatch
                ? "The controller at " + controller + " presented a certificate (SHA-256 " + presented
                    + ") other than the one trusted for it (SHA-256 " + ControllerCertificatePins.FormatFingerprint(pinnedSha256) + ")"
                : "The controller at " + controller + " presented a certificate (SHA-256 " + presented
                    + ") that has not been trusted yet";
        }
    }
}
