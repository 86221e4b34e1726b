/*
 * Wraps the SP Core REST API on top of RestSharp. PreAuthenticateAsync needs no credentials and
 * reads the server's identity. AuthenticateAsync stores a session token, which GetLogLevelAsync
 * and SetLogLevelAsync then send as a query parameter. That token is the only mutable state:
 * CheckAuthenticated guards the log-level calls on it, and Disconnect clears it. Responses are
 * read as dynamic JSON, and any unsuccessful response becomes an HttpRequestException, while a
 * login the server rejects returns false instead.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using RestSharp;
using Newtonsoft.Json;

namespace PRISALIN.Tools.OpenControllerManager.Services
{
    /// <summary>
    /// Client for SP Core REST API.
    /// Handles authentication and log level management.
    /// </summary>
    public class SpCoreApiClient : IDisposable
    {
        private static readonly log4net.ILog Logger = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Sent as the apiClientType query parameter on every authenticate request.
        /// </summary>
        private const int ApiClientType = 2;

        private readonly IRestClient _restClient;
        private readonly Uri _baseUrl;
        /// <summary>
        /// Null until a successful AuthenticateAsync and again after Disconnect; IsAuthenticated
        /// and CheckAuthenticated both test it for null or empty.
        /// </summary>
        private string? _sessionToken;

        /// <summary>
        /// Gets whether the client is authenticated.
        /// </summary>
        public bool IsAuthenticated => !string.IsNullOrEmpty(_sessionToken);

        /// <summary>
        /// Gets the base URL of the SP Core API.
        /// </summary>
        public Uri BaseUrl => _baseUrl;

        /// <summary>
        /// Initializes a new instance of the <see cref="SpCoreApiClient"/> class.
        /// </summary>
        /// <param name="baseUrl">The base URL of the SP Core API.</param>
        public SpCoreApiClient(Uri baseUrl)
        {
            _baseUrl = baseUrl;

            var options = new RestClientOptions(baseUrl);

            _restClient = new RestClient(options);
        }

        /// <summary>
        /// Gets pre-authentication information from the SP Core.
        /// </summary>
        /// <returns>PreAuthenticate information.</returns>
        public async Task<PreAuthenticateResult> PreAuthenticateAsync()
        {
            Logger.Info($"PreAuthenticate: baseUrl={_baseUrl}");

            // Relative resolution against the base keeps the base's last path segment only if it
            // ends with a slash: a base ending in api/ gives api/preAuthenticate, while one ending
            // in api without the slash replaces that segment with preAuthenticate.
            var request = new RestRequest(new Uri(_baseUrl, "preAuthenticate"), Method.Get);

            var response = await _restClient.ExecuteGetAsync(request);

            // RestSharp reports failure both for transport errors and for non-success status
            // codes, so both cases throw here rather than returning a partial result.
            if (!response.IsSuccessful)
            {
                throw new HttpRequestException(
                    $"PreAuthenticate failed: message={response.ErrorMessage} exception={response.ErrorException}");
            }

            Logger.Debug($"PreAuthenticate response: {response.Content}");

            // The JSON is read as a dynamic object, so a missing property yields null and the
            // null-conditional chain below leaves that result field null instead of throwing.
            dynamic? responseObject = JsonConvert.DeserializeObject(response.Content!);

            var result = new PreAuthenticateResult
            {
                ServerName = responseObject?.evtDevRef?.name?.ToString(),
                Version = responseObject?.softwareVersion?.ToString(),
                ApiVersion = responseObject?.apiVersion?.ToString(),
                Product = responseObject?.product?.ToString(),
                Brand = responseObject?.brand?.ToString(),
                TimeZone = responseObject?.timeZone?.ToString(),
                SoftwareVersionTimestamp = responseObject?.softwareVersionTimestamp?.ToString(),
            };

            Logger.Info($"PreAuthenticate result: serverName={result.ServerName}, version={result.Version}, " +
                       $"apiVersion={result.ApiVersion}, product={result.Product}, brand={result.Brand}, " +
                       $"timeZone={result.TimeZone}");

            return result;
        }

        /// <summary>
        /// Authenticates with the SP Core API.
        /// </summary>
        /// <param name="username">The username.</param>
        /// <param name="password">The password.</param>
        /// <returns>True if authentication was successful.</returns>
        public async Task<bool> AuthenticateAsync(string username, string password)
        {
            Logger.Info($"Authenticating: baseUrl={_baseUrl} username={username}");

            var request = new RestRequest(new Uri(_baseUrl, "authenticate"), Method.Get);

            // The credentials and client type travel as URL-encoded query parameters of a GET
            // request, not in a body.
            request.AddQueryParameter("username", username, encode: true);
            request.AddQueryParameter("password", password, encode: true);
            request.AddQueryParameter("apiClientType", ApiClientType.ToString(), encode: true);

            var response = await _restClient.ExecuteGetAsync(request);

            if (!response.IsSuccessful)
            {
                Logger.Error($"Authentication request failed: message={response.ErrorMessage}");
                throw new HttpRequestException(
                    $"Authentication failed: message={response.ErrorMessage} exception={response.ErrorException}");
            }

            // Only a transport or HTTP failure throws; a successful response that does not grant
            // access is reported as false below.
            dynamic? responseObject = JsonConvert.DeserializeObject(response.Content!);

            if (responseObject == null)
            {
                Logger.Warn("Authentication response was null");
                return false;
            }

            // A missing authenticated property falls back to false, so a body without it is
            // treated as a refusal, for example authenticated true logs in, while an absent or
            // false value returns false.
            if (!(bool)(responseObject.authenticated?.ToObject<bool>() ?? false))
            {
                Logger.Warn($"Not authenticated: {responseObject}");
                return false;
            }

            // If the response lacks sessionToken, the field becomes null, IsAuthenticated stays
            // false and the log-level calls will throw even though this method returns true.
            _sessionToken = responseObject.sessionToken?.ToString();

            Logger.Info("Authentication successful");

            return true;
        }

        /// <summary>
        /// Gets the current log level from the device.
        /// </summary>
        /// <returns>The current log level.</returns>
        public async Task<string> GetLogLevelAsync()
        {
            // Fails fast with InvalidOperationException before any network call when no token is
            // held.
            CheckAuthenticated();

            Logger.Info("Getting log level");

            var request = new RestRequest(new Uri(_baseUrl, "logLevel/show"), Method.Get);

            // The session is identified only by this query parameter on each request.
            request.AddQueryParameter("sessionToken", _sessionToken!, encode: true);

            var response = await _restClient.ExecuteGetAsync(request);

            if (!response.IsSuccessful)
            {
                throw new HttpRequestException(
                    $"GetLogLevel failed: message={response.ErrorMessage} exception={response.ErrorException}");
            }

            dynamic? responseObject = JsonConvert.DeserializeObject(response.Content!);

            // When the body has no logLevel property, the whole response's string form is returned
            // instead, so callers may receive the full JSON text.
            var logLevel = responseObject?.logLevel?.ToString() ?? responseObject?.ToString();

            Logger.Info($"Current log level: {logLevel}");

            return logLevel;
        }

        /// <summary>
        /// Sets the log level on the device.
        /// </summary>
        /// <param name="logLevel">The log level to set.</param>
        /// <returns>True if the log level was set successfully.</returns>
        public async Task<bool> SetLogLevelAsync(string logLevel)
        {
            CheckAuthenticated();

            Logger.Info($"Setting log level to: {logLevel}");

            var request = new RestRequest(new Uri(_baseUrl, "logLevel/update"), Method.Post);

            request.AddQueryParameter("sessionToken", _sessionToken!, encode: true);
            // The level string is passed through unchecked; the server decides whether it is
            // valid.
            request.AddQueryParameter("logLevel", logLevel, encode: true);

            var response = await _restClient.ExecutePostAsync(request);

            if (!response.IsSuccessful)
            {
                throw new HttpRequestException(
                    $"SetLogLevel failed: message={response.ErrorMessage} exception={response.ErrorException}");
            }

            Logger.Info($"Log level set to: {logLevel}");

            // Failure is signalled only by the exception above, so every normal return is true.
            return true;
        }

        /// <summary>
        /// Disconnects from the SP Core API.
        /// </summary>
        public void Disconnect()
        {
            // Only forgets the token locally; no request tells the server, and the client can
            // authenticate again afterwards.
            _sessionToken = null;
            Logger.Info("Disconnected");
        }

        /// <summary>
        /// Checks if the client is authenticated.
        /// </summary>
        private void CheckAuthenticated()
        {
            // Uses the same test as IsAuthenticated, so the two always agree.
            if (string.IsNullOrEmpty(_sessionToken))
            {
                throw new InvalidOperationException("Not authenticated");
            }
        }

        /// <summary>
        /// Disposes resources.
        /// </summary>
        public void Dispose()
        {
            // Releases the underlying RestClient but leaves the session token as it is.
            _restClient?.Dispose();
        }
    }
}
