/*
 * Defines three controller certificate status values; Pinned is zero, so it is the default.
 */
namespace PRISALIN.Tools.OpenControllerManager.Services {
public enum ControllerCertificateStatus {
  Pinned,
  NotPinned,
  Mismatch
}
}
