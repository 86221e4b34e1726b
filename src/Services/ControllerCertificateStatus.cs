using System.Net.Http;
using System.Net.NetworkInformation;
using System.Net.Security;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json;

namespace PRISALIN.Tools.OpenControllerManager.Services {
public enum ControllerCertificateStatus {
  Pinned,
  NotPinned,
  Mismatch
}
}
