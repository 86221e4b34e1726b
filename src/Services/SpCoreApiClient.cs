/*
 * Wraps the controller's HTTP API in one RestSharp client whose TLS check accepts a certificate
 * only by its per-controller pin. PreAuthenticateAsync reads server details without a session.
 * AuthenticateAsync stores a session token, which GetLogLevelAsync and SetLogLevelAsync then send
 * as a query parameter; they throw InvalidOperationException until a login has succeeded. The
 * certificate callback and the request methods share _refusedCertificate: the callback records a
 * refusal, and each request turns it into an exception once its response has failed.
 */
using System;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using log4net;
using Newtonsoft.Json;
using RestSharp;

namespace PRISALIN.Tools.OpenControllerManager.Services
{
    /// <summary>
    /// Client for SoundPanel Core (SPCore) API
    /// </summary>
    public class SpCoreApiClient : IDisposable
    {
        private static readonly ILog Logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Sent as the apiClientType query parameter on authenticate only.
        /// </summary>
        private const int ApiClientType = 2;

        private readonly IRestClient _restClient;
        private readonly Uri _baseUrl;
        /// <summary>
        /// Set only by a successful AuthenticateAsync and cleared by Disconnect; IsAuthenticated
        /// and CheckAuthenticated both test it for null or empty.
        /// </summary>
        private string _sessionToken;

        // Certificate pinning for the controller's self-signed certificate (trust on first connect).
        private readonly ControllerCertificatePins _pins;
        /// <summary>
        /// When true, a certificate with no stored pin for this base URL is accepted; when false,
        /// it is refused like any other non-pinned status.
        /// </summary>
        private readonly bool _allowNotPinned;
        /// <summary>
        /// Written from the TLS callback and read, then cleared, by ThrowIfCertificateRefused after
        /// the request completes.
        /// </summary>
        private ControllerCertificateException _refusedCertificate;
        
        public bool IsAuthenticated => !string.IsNullOrEmpty(_sessionToken);
        public Uri BaseUrl => _baseUrl;
        
        public SpCoreApiClient(Uri baseUrl, ControllerCertificatePins pins, bool allowNotPinned = false)
        {
            _baseUrl = baseUrl;
            _pins = pins;
            _allowNotPinned = allowNotPinned;

            // The controller presents a self-signed certificate, so the platform CA chain can never
            // validate. Instead we pin the certificate per controller: the first connection
            // trusts-on-first-use, later connections must present the same certificate.
            var options = new RestClientOptions(baseUrl)
            {
                RemoteCertificateValidationCallback =
                    (sender, certificate, chain, sslPolicyErrors) => ValidateControllerCertificate(certificate)
            };
            // The callback ignores the chain and the policy errors, so trust rests only on the pin
            // check in ValidateControllerCertificate.
            _restClient = new RestClient(options);
        }

        private bool ValidateControllerCertificate(X509Certificate certificate)
        {
            byte[] raw = certificate?.GetRawCertData();
            // No certificate at all is treated as NotPinned, but the raw != null tests below still
            // refuse it, even when _allowNotPinned is true.
            var status = raw == null ? ControllerCertificateStatus.NotPinned : _pins.Check(_baseUrl, raw);

            // Accepts exactly two cases: a present certificate whose status is Pinned, or a
            // present NotPinned one with _allowNotPinned set. Any other status returned by Check
            // falls through to a refusal.
            if (raw != null && status == ControllerCertificateStatus.Pinned
                || raw != null && status == ControllerCertificateStatus.NotPinned && _allowNotPinned)
            {
                return true;
            }

            // Remember the blocked or not trusted certificate so the caller can ask the user
            // and raise a meaningful error.
            _refusedCertificate = new ControllerCertificateException(
                _baseUrl,
                status,
                raw,
                _pins.GetPinnedSha256(_baseUrl));
            Logger.Warn("Refusing connection: " + _refusedCertificate.Message);
            return false;
        }

        private void ThrowIfCertificateRefused(RestResponse response)
        {
            // A recorded refusal is only raised when the response also failed, and the field is
            // cleared before the throw so a later call does not report a stale refusal.
            if (!response.IsSuccessful && _refusedCertificate != null)
            {
                var exception = _refusedCertificate;
                _refusedCertificate = null;
                throw exception;
            }
        }

        /// <summary>
        /// Pre-authenticate to get server information (no session required)
        /// </summary>
        public async Task<PreAuthenticateResult> PreAuthenticateAsync()
        {
            Logger.Info($"PreAuthenticate: baseUrl={_baseUrl}");

            var request = new RestRequest(new Uri(_baseUrl, "preAuthenticate"), Method.Get);
            var response = await _restClient.ExecuteGetAsync(request);
            // Must run before the IsSuccessful check so a certificate refusal surfaces as
            // ControllerCertificateException instead of a generic HttpRequestException.
            ThrowIfCertificateRefused(response);

            if (!response.IsSuccessful)
            {
                throw new HttpRequestException($"PreAuthenticate failed: message={response.ErrorMessage} exception={response.ErrorException}");
            }

            Logger.Debug($"PreAuthenticate response: {response.Content}");
            // Parsed dynamically; every field below is read with null propagation, so a missing
            // property becomes null in the result instead of throwing.
            dynamic result = JsonConvert.DeserializeObject(response.Content);

            var preAuth = new PreAuthenticateResult
            {
                ServerName = result?.evtDevRef?.name?.ToString(),
                Version = result?.softwareVersion?.ToString(),
                ApiVersion = result?.apiVersion?.ToString(),
                Product = result?.product?.ToString(),
                Brand = result?.brand?.ToString(),
                TimeZone = result?.timeZone?.ToString(),
                SoftwareVersionTimestamp = result?.softwareVersionTimestamp?.ToString()
            };

            Logger.Info($"PreAuthenticate result: serverName={preAuth.ServerName}, version={preAuth.Version}, " +
                       $"apiVersion={preAuth.ApiVersion}, product={preAuth.Product}, brand={preAuth.Brand}, timeZone={preAuth.TimeZone}");

            return preAuth;
        }
        
        /// <summary>
        /// Authenticate with username and password
        /// </summary>
        public async Task<bool> AuthenticateAsync(string username, string password)
        {
            Logger.Info($"Authenticating: baseUrl={_baseUrl} username={username}");

            var request = new RestRequest(new Uri(_baseUrl, "authenticate"), Method.Get);
            request.AddQueryParameter("username", username);
            request.AddQueryParameter("password", password);
            // The credentials travel as query parameters of a GET request; the endpoint takes no
            // body.
            request.AddQueryParameter("apiClientType", ApiClientType.ToString());
            
            var response = await _restClient.ExecuteGetAsync(request);
            ThrowIfCertificateRefused(response);

            if (!response.IsSuccessful)
            {
                Logger.Error($"Authentication request failed: message={response.ErrorMessage}");
                throw new HttpRequestException($"Authentication failed: message={response.ErrorMessage} exception={response.ErrorException}");
            }
            
            dynamic result = JsonConvert.DeserializeObject(response.Content);
            
            // An empty or null body makes DeserializeObject return null, which is reported as a
            // failed login rather than an exception.
            if (result == null)
            {
                Logger.Warn("Authentication response was null");
                return false;
            }
            
            // A missing authenticated property counts as false; only a value converting to true
            // goes on to store the token.
            if (!(bool)(result.authenticated?.ToObject<bool>() ?? false))
            {
                Logger.Warn($"Not authenticated: {result}");
                return false;
            }
            
            // The token is kept as text exactly as returned and reused for all later session
            // calls.
            _sessionToken = result.sessionToken?.ToString();
            Logger.Info("Authentication successful");
            return true;
        }
        
        /// <summary>
        /// Get current log level
        /// </summary>
        public async Task<string> GetLogLevelAsync()
        {
            // Throws before any network call if no session token is held.
            CheckAuthenticated();
            Logger.Info("Getting log level");

            var request = new RestRequest(new Uri(_baseUrl, "logLevel/show"), Method.Get);
            request.AddQueryParameter("sessionToken", _sessionToken);
            
            var response = await _restClient.ExecuteGetAsync(request);
            ThrowIfCertificateRefused(response);

            if (!response.IsSuccessful)
            {
                throw new HttpRequestException($"GetLogLevel failed: message={response.ErrorMessage} exception={response.ErrorException}");
            }
            
            dynamic result = JsonConvert.DeserializeObject(response.Content);
            // Uses the logLevel property when the response has one, otherwise the text of the
            // whole parsed value.
            string logLevel = result?.logLevel?.ToString() ?? result?.ToString();
            Logger.Info($"Current log level: {logLevel}");
            return logLevel;
        }
        
        /// <summary>
        /// Set log level (DEBUG, INFO, WARN, ERROR)
        /// </summary>
        public async Task<bool> SetLogLevelAsync(string logLevel)
        {
            CheckAuthenticated();
            Logger.Info($"Setting log level to: {logLevel}");

            var request = new RestRequest(new Uri(_baseUrl, "logLevel/update"), Method.Post);
            request.AddQueryParameter("sessionToken", _sessionToken);
            request.AddQueryParameter("logLevel", logLevel);
            
            // Note: No content-type for this endpoint
            var response = await _restClient.ExecutePostAsync(request);
            ThrowIfCertificateRefused(response);

            if (!response.IsSuccessful)
            {
                throw new HttpRequestException($"SetLogLevel failed: message={response.ErrorMessage} exception={response.ErrorException}");
            }
            
            Logger.Info($"Log level set to: {logLevel}");
            // Returns true on any successful status; the response body is not read or checked.
            return true;
        }
        
        public void Disconnect()
        {
            // Only forgets the token locally; no request reaches the server, so its session is not
            // ended there.
            _sessionToken = null;
            Logger.Info("Disconnected");
        }
        
        private void CheckAuthenticated()
        {
            if (string.IsNullOrEmpty(_sessionToken))
                throw new InvalidOperationException("Not authenticated");
        }
        
        public void Dispose()
        {
            // Releases the underlying RestClient; the instance must not be used for requests
            // afterwards.
            _restClient.Dispose();
        }
    }
}
