/*
 * Runs the main window: it lists controllers found by a discovery service, fills in each row with
 * a background pre-authentication call, and lets the operator log in to one controller at a time
 * to read or change its log level. Discovery events can arrive on other threads, so each handler
 * first marshals itself to the UI thread, where rows are matched by display address. Connecting
 * goes through a trust-on-first-use loop that pins a controller's certificate once the operator
 * accepts its fingerprint. The single _apiClient field holds the connection state, and
 * UpdateConnectionState derives the label and enabled controls from it after connect and
 * disconnect.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows.Forms;
using log4net;
using PRISALIN.Tools.OpenControllerManager.Models;
using PRISALIN.Tools.OpenControllerManager.Services;

namespace PRISALIN.Tools.OpenControllerManager.Forms
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// One log4net logger for the class, named after the type that declares this field.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        // Trust-on-first-use pins for controller TLS certificates.
        private readonly ControllerCertificatePins _certificatePins =
            new ControllerCertificatePins(ControllerCertificatePins.DefaultPath);

        /// <summary>
        /// Created once in the constructor and disposed when the form closes; its events drive
        /// every change to the list.
        /// </summary>
        private readonly SpCoreDiscoveryService _discoveryService;
        /// <summary>
        /// The one authenticated session, or null. Each connect attempt disposes and replaces it,
        /// so a failed attempt also ends any earlier session.
        /// </summary>
        private SpCoreApiClient _apiClient;
        /// <summary>
        /// Used only for the label text; whether the form counts as connected is decided from
        /// _apiClient.
        /// </summary>
        private DiscoveredController _connectedController;

        /// <summary>
        /// The order matters: combo box indices equal array indices, which the constructor (index 2
        /// is INFO) and RefreshLogLevelAsync both depend on.
        /// </summary>
        private static readonly string[] LogLevels = new[]
        {
            "TRACE", "DEBUG", "INFO", "WARN", "ERROR", "FATAL", "OFF"
        };

        /// <summary>
        /// Mapping of devMod values to friendly model names
        /// </summary>
        private static readonly Dictionary<string, string> DevModNames = new Dictionary<string, string>
        {
            { "IO_CONTROLLER_Z9_SPCORE", "PRISALIN SP-Core" },
            { "IO_CONTROLLER_Z9_SPCORE_MDI_DDC2", "Monitor Dynamics iTRUST UDC" },
            { "IO_CONTROLLER_Z9_SPCORE_TRIDIUM", "JACE 9000" },
            { "IO_CONTROLLER_Z9_SPCORE_ZK_C5", "ZKTeco USA Atlas" },
            { "IO_CONTROLLER_Z9_SPCORE_ZK_C5_1_DOOR", "ZKTeco USA Atlas 100 (1 Door)" },
            { "IO_CONTROLLER_Z9_SPCORE_ZK_C5_2_DOOR", "ZKTeco USA Atlas 200 (2 Door)" },
            { "IO_CONTROLLER_Z9_SPCORE_ZK_C5_4_DOOR", "ZKTeco USA Atlas 400 (4 Door)" },
            { "IO_CONTROLLER_Z9_SPCORE_ZK_INBIO", "ZKTeco USA Atlas" },
            { "IO_CONTROLLER_Z9_SPCORE_ZK_INBIO_1_DOOR", "ZKTeco USA Atlas 160 (1 Door)" },
            { "IO_CONTROLLER_Z9_SPCORE_ZK_INBIO_2_DOOR", "ZKTeco USA Atlas 260 (2 Door)" },
            { "IO_CONTROLLER_Z9_SPCORE_ZK_INBIO_4_DOOR", "ZKTeco USA Atlas 460 (4 Door)" },
            { "IO_CONTROLLER_Z9_SPCORE_DORMAKABA_BLUE", "BEST Switch Bridge" },
            { "IO_CONTROLLER_Z9_SPCORE_APOLLO", "Azure Access" },
            { "IO_CONTROLLER_Z9_SPCORE_APOLLO_IC2", "Azure Access IC-2" },
            { "IO_CONTROLLER_Z9_SPCORE_APOLLO_IC4", "Azure Access IC-4" },
            { "IO_CONTROLLER_Z9_SPCORE_ALLEGION", "ENGAGE Virtual Controller" },
            { "IO_CONTROLLER_Z9_SPCORE_ASCEND", "Ascend" }
        };

        /// <summary>
        /// Both code pairs map to the same two labels, so either form of the code a controller
        /// reports shows as Primary or Secondary.
        /// </summary>
        private static readonly Dictionary<string, string> DevUseNames = new Dictionary<string, string>
        {
            { "IO_CONTROLLER_PRIMARY", "Primary" },
            { "IO_CONTROLLER_SECONDARY", "Secondary" },
            { "IO_CONTROLLER_MASTER", "Primary" },
            { "IO_CONTROLLER_SLAVE", "Secondary" }
        };

        public MainForm()
        {
            // Must run first, because the lines below fill and read controls that it creates.
            InitializeComponent();

            _discoveryService = new SpCoreDiscoveryService();
            // Handlers are attached here, before MainForm_Load starts discovery, so no early event
            // is missed.
            _discoveryService.ControllerDiscovered += OnControllerDiscovered;
            _discoveryService.ControllerRemoved += OnControllerRemoved;
            _discoveryService.DiscoveryError += OnDiscoveryError;

            // The combo box uses DropDownList style, so its selection is always one of these
            // strings or nothing.
            cboLogLevel.Items.AddRange(LogLevels);
            cboLogLevel.SelectedIndex = 2; // INFO

            // _apiClient is still null here, so this disables the connection controls and shows
            // "(none)".
            UpdateConnectionState();
        }

        private async void MainForm_Load(object sender, EventArgs e)
        {
            // StartDiscoveryAsync handles its own errors, so nothing escapes this async void
            // handler.
            await StartDiscoveryAsync();
        }

        private async Task StartDiscoveryAsync()
        {
            try
            {
                lblStatus.Text = "Discovering controllers...";
                await _discoveryService.StartDiscoveryAsync();
                // The count is of rows present when the start call returns; rows added later by
                // events update the status themselves.
                lblStatus.Text = $"Found {lvControllers.Items.Count} controller(s)";
            }
            catch (Exception ex)
            {
                Logger.Error("Discovery failed", ex);
                lblStatus.Text = "Discovery failed";
                MessageBox.Show($"Discovery failed: {ex.Message}", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void OnControllerDiscovered(object sender, DiscoveredController controller)
        {
            if (InvokeRequired)
            {
                // Runs the same method again on the UI thread, where InvokeRequired is false, and
                // returns so the body does not also run on the caller's thread.
                Invoke(new Action(() => OnControllerDiscovered(sender, controller)));
                return;
            }

            // Create list item with discovery data, preAuthenticate fields as placeholders
            var item = new ListViewItem(new[]
            {
                controller.Name ?? "",
                controller.DisplayAddress,
                TranslateDevMod(controller.DevMod),
                TranslateDevUse(controller.DevUse),
                controller.Product ?? "",
                controller.ConfigId ?? "",
                controller.SerialNumber ?? "",
                "...", // Server Name placeholder
                "..."  // Version placeholder
            })
            {
                // The Tag holds the controller so selection, removal and connect can get back from
                // a row to its data.
                Tag = controller
            };

            // Check if this controller (or an older name from same address) already exists
            foreach (ListViewItem existingItem in lvControllers.Items)
            {
                // Rows are matched by DisplayAddress, not by name. If a controller is announced
                // again under a new name from the same address, its old row is removed and the new
                // one is appended at the end.
                var existing = existingItem.Tag as DiscoveredController;
                if (existing != null && existing.DisplayAddress == controller.DisplayAddress)
                {
                    lvControllers.Items.Remove(existingItem);
                    // The loop stops right after the removal, so the collection is not enumerated
                    // again after it changed.
                    break;
                }
            }

            lvControllers.Items.Add(item);
            // Each announcement updates the status count, so it stays right between explicit
            // refreshes.
            lblStatus.Text = $"Found {lvControllers.Items.Count} controller(s)";

            // Background task: fetch preAuthenticate info
            _ = FetchPreAuthenticateAsync(controller, item);
        }

        /// <summary>
        /// Fills the Server Name and Version columns for one row. It is started without being
        /// awaited, so every error is caught here and shown in the row instead of being thrown.
        /// </summary>
        private async Task FetchPreAuthenticateAsync(DiscoveredController controller, ListViewItem item)
        {
            try
            {
                // A short-lived client separate from _apiClient that takes no credentials;
                // allowNotPinned: true lets controllers that have no pin yet still answer, and the
                // using block disposes it once the row is updated.
                using (var client = new SpCoreApiClient(controller.BaseUri, _certificatePins, allowNotPinned: true))
                {
                    var result = await client.PreAuthenticateAsync();

                    Logger.Info($"PreAuthenticate success for {controller.Name}: serverName={result.ServerName} version={result.Version}");

                    // Update the ListViewItem on the UI thread
                    if (InvokeRequired)
                    {
                        // After the await this may run on another thread, so the row update is
                        // marshalled when needed.
                        Invoke(new Action(() => UpdatePreAuthColumns(item, result)));
                    }
                    else
                    {
                        UpdatePreAuthColumns(item, result);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Warn($"PreAuthenticate failed for {controller.Name}: {ex.Message}");

                // A certificate failure gets its own column text so the
                // operator can tell a changed certificate from a plain network error.
                var unavailableText = ex is ControllerCertificateException
                    ? "Certificate changed"
                    : "Unavailable";

                // The same thread check as the success path, because a failure can also be
                // reported off the UI thread.
                if (InvokeRequired)
                {
                    Invoke(new Action(() =>
                    {
                        // Index 7 is the eighth string in the row array, the Server Name column;
                        // index 8 is Version, cleared so the "..." placeholder does not stay.
                        item.SubItems[7].Text = unavailableText;
                        item.SubItems[8].Text = "";
                    }));
                }
                else
                {
                    item.SubItems[7].Text = unavailableText;
                    item.SubItems[8].Text = "";
                }
            }
        }

        /// <summary>
        /// Opens an authenticated session to the controller with trust-on-first-use
        /// for its certificate: a first-seen or changed certificate outcome prompts
        /// the operator and, once accepted, is pinned so the next connect to the
        /// same controller verifies against it.
        /// Returns null when the operator did not trust the certificate — the caller
        /// must then stop, never falling back to an unpinned/trust-all connection.
        /// </summary>
        private async Task<bool?> AuthenticateTrustingCertificateAsync(
            DiscoveredController controller, string username, string password)
        {
            // Runs at most twice in the usual case: an attempt that fails on the certificate,
            // then, once the operator accepts it, a retry against the new pin.
            while (true)
            {
                // Drops any earlier session first; allowNotPinned: false means an unknown or
                // changed certificate raises instead of connecting.
                _apiClient?.Dispose();
                _apiClient = new SpCoreApiClient(controller.BaseUri, _certificatePins, allowNotPinned: false);
                try
                {
                    // The bool from the client (true when logged in, false when the credentials
                    // are refused) is passed straight to the caller.
                    return await _apiClient.AuthenticateAsync(username, password);
                }
                catch (ControllerCertificateException certEx) when (certEx.PresentedCertificate != null)
                {
                    // The failed client is disposed and cleared before the dialog opens, so if the
                    // operator declines, the caller finds no client and shows not connected.
                    _apiClient.Dispose();
                    _apiClient = null;

                    // Errors without a presented certificate do not match the filter and reach the
                    // caller's catch block unchanged.
                    if (!ConfirmTrustCertificate(controller, certEx))
                    {
                        return null;
                    }

                    // Pin the presented certificate and retry the full login flow so
                    // it completes over the now-verified TLS connection.
                    _certificatePins.Pin(controller.BaseUri, certEx.PresentedCertificate);
                    // Logs the pin key and fingerprint so each trust decision can be traced later.
                    Logger.Info($"Operator trusted the certificate of {ControllerCertificatePins.ControllerKey(controller.BaseUri)} (SHA-256 {certEx.PresentedSha256})");
                }
            }
        }

        /// <summary>
        /// Returns true only when the operator clicks Yes. Button2 (No) is the default in both
        /// dialogs, so pressing Enter declines.
        /// </summary>
        private bool ConfirmTrustCertificate(DiscoveredController controller, ControllerCertificateException ex)
        {
            // The same key the pin store uses, shown so the operator can see which entry is being
            // trusted or replaced.
            var key = ControllerCertificatePins.ControllerKey(controller.BaseUri);
            var presented = ControllerCertificatePins.FormatFingerprint(ex.PresentedSha256);

            string message;
            // Only Mismatch gets the warning text with both fingerprints; every other status is
            // treated as a first connection.
            if (ex.Status == ControllerCertificateStatus.Mismatch)
            {
                message =
                    $"WARNING: the controller at {key} presented a different certificate than the one trusted for it.\n\n" +
                    $"Trusted:   {ControllerCertificatePins.FormatFingerprint(ex.PinnedSha256)}\n" +
                    $"Presented: {presented}\n\n" +
                    "Someone on the network may be impersonating the controller to capture its login. Nothing has been sent.\n\n" +
                    "Replace the trusted certificate only if you know the controller's certificate changed (factory reset, " +
                    "certificate import) and the new SHA-256 fingerprint matches the certificate the controller's web page " +
                    "shows in your browser.\n\n" +
                    "Replace the trusted certificate and connect?";

                return MessageBox.Show(
                    this,
                    message,
                    "Controller Certificate Changed",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button2) == DialogResult.Yes;
            }

            // Reached for any status other than Mismatch; only the presented fingerprint exists to
            // show.
            message =
                $"First connection to the controller at {key}.\n\n" +
                $"Its certificate's SHA-256 fingerprint is:\n{presented}\n\n" +
                "Check that it matches the certificate the controller's web page shows in your browser before trusting it. " +
                "The tool will then connect to this controller only while it presents this certificate.\n\n" +
                "Trust this certificate and connect?";

            return MessageBox.Show(
                this,
                message,
                "Trust Controller Certificate",
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question,
                MessageBoxDefaultButton.Button2) == DialogResult.Yes;
        }

        private void UpdatePreAuthColumns(ListViewItem item, PreAuthenticateResult result)
        {
            // A null from the controller becomes an empty cell rather than leaving "..." in place.
            item.SubItems[7].Text = result.ServerName ?? "";
            item.SubItems[8].Text = result.Version ?? "";
        }

        private void OnControllerRemoved(object sender, DiscoveredController controller)
        {
            if (InvokeRequired)
            {
                // Marshals to the UI thread in the same way as OnControllerDiscovered.
                Invoke(new Action(() => OnControllerRemoved(sender, controller)));
                return;
            }

            foreach (ListViewItem item in lvControllers.Items)
            {
                var itemController = item.Tag as DiscoveredController;
                // Matching by DisplayAddress removes whichever row currently holds that address,
                // even if it was added under another name.
                if (itemController != null && itemController.DisplayAddress == controller.DisplayAddress)
                {
                    lvControllers.Items.Remove(item);
                    break;
                }
            }

            // Updated even when no row matched, so the count is always refreshed.
            lblStatus.Text = $"Found {lvControllers.Items.Count} controller(s)";
        }

        private void OnDiscoveryError(object sender, Exception ex)
        {
            if (InvokeRequired)
            {
                Invoke(new Action(() => OnDiscoveryError(sender, ex)));
                return;
            }

            // Shown only in the status bar: discovery keeps running, and no dialog interrupts the
            // operator.
            lblStatus.Text = $"Discovery error: {ex.Message}";
        }

        private async void BtnConnect_Click(object sender, EventArgs e)
        {
            if (lvControllers.SelectedItems.Count == 0)
            {
                MessageBox.Show("Please select a controller.", "No Selection", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // MultiSelect is off, so the first selected item is the only one.
            var controller = lvControllers.SelectedItems[0].Tag as DiscoveredController;
            if (controller == null) return;

            // No credentials are passed, so ConnectToControllerAsync asks for them itself.
            await ConnectToControllerAsync(controller);
        }

        private async void BtnConnectManual_Click(object sender, EventArgs e)
        {
            // The port field starts at the controller default port; the address starts empty.
            using (var loginForm = new LoginForm(true, "", DiscoveredController.DefaultPort))
            {
                if (loginForm.ShowDialog(this) == DialogResult.OK)
                {
                    // Name is set to the typed address so status and label texts have something to
                    // show; there is no discovery data for a manual entry.
                    var manualController = new DiscoveredController
                    {
                        Name = loginForm.Address,
                        HostAddress = loginForm.Address,
                        Port = loginForm.Port,
                        SerialNumber = ""
                    };

                    // Connect directly with manual login so we don't pop up a second credentials dialog
                    await ConnectToControllerAsync(manualController, loginForm.Username, loginForm.Password);
                }
            }
        }

        /// <summary>
        /// Prompts for credentials only when either one is null, so empty strings from the manual
        /// dialog skip a second prompt. If that prompt is cancelled it returns before the try
        /// block, so the cursor and status are never changed.
        /// </summary>
        private async Task ConnectToControllerAsync(DiscoveredController controller, string username = null, string password = null)
        {
            if (username == null || password == null)
            {
                using (var loginForm = new LoginForm(false, "", DiscoveredController.DefaultPort))
                {
                    if (loginForm.ShowDialog(this) != DialogResult.OK)
                    {
                        return;
                    }
                    username = loginForm.Username;
                    password = loginForm.Password;
                }
            }

            try
            {
                // From here on, every exit runs the finally block, which restores the cursor and
                // recomputes the connected state.
                lblStatus.Text = $"Connecting to {controller.Name}...";
                Cursor = Cursors.WaitCursor;

                // Three outcomes: null means the certificate was declined, false means the
                // credentials were refused, and true means logged in. Any other error is thrown
                // into the catch block below.
                var authenticated = await AuthenticateTrustingCertificateAsync(controller, username, password);

                // No dialog here; the operator has just declined in the certificate prompt, and
                // _apiClient is already null.
                if (authenticated == null)
                {
                    lblStatus.Text = "Not connected: controller certificate not trusted";
                    return;
                }

                if (authenticated == false)
                {
                    MessageBox.Show("Authentication failed. Please check your credentials.", "Authentication Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    lblStatus.Text = "Authentication failed";
                    // The refused client is disposed so UpdateConnectionState in finally shows not
                    // connected.
                    _apiClient?.Dispose();
                    _apiClient = null;
                    return;
                }

                _connectedController = controller;
                // Enables the log-level controls before the read below, which itself only runs on
                // an authenticated client.
                UpdateConnectionState();

                // Fetch current log level
                await RefreshLogLevelAsync();

                lblStatus.Text = $"Connected to {controller.Name}";
            }
            catch (Exception ex)
            {
                // Covers network and protocol errors, and certificate errors that carry no
                // presented certificate.
                Logger.Error($"Connection failed to {controller.Name}", ex);
                MessageBox.Show($"Connection failed: {ex.Message}", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                lblStatus.Text = "Connection failed";
                _apiClient?.Dispose();
                _apiClient = null;
            }
            finally
            {
                Cursor = Cursors.Default;
                // A failed attempt has also dropped the previous client, so the label and controls
                // are updated on every outcome.
                UpdateConnectionState();
            }
        }

        private async void BtnRefresh_Click(object sender, EventArgs e)
        {
            // The list is cleared first, so afterwards it holds only the controllers announced
            // during or after this refresh.
            lvControllers.Items.Clear();
            lblStatus.Text = "Refreshing...";
            await _discoveryService.RefreshAsync();
            // Counts the rows present when RefreshAsync returns.
            lblStatus.Text = $"Found {lvControllers.Items.Count} controller(s)";
        }

        private void BtnDisconnect_Click(object sender, EventArgs e)
        {
            Disconnect();
        }

        private void Disconnect()
        {
            // The null-conditional calls make this a no-op on the client when nothing is
            // connected; the label and status still reset.
            _apiClient?.Disconnect();
            _apiClient?.Dispose();
            _apiClient = null;
            _connectedController = null;
            UpdateConnectionState();
            lblStatus.Text = "Disconnected";
        }

        private async void BtnSetLogLevel_Click(object sender, EventArgs e)
        {
            // A guard as well as the disabled button, since the client's state can change between
            // updates.
            if (_apiClient == null || !_apiClient.IsAuthenticated)
            {
                MessageBox.Show("Not connected.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            var level = cboLogLevel.SelectedItem?.ToString();
            // Empty or null only when nothing is selected in the combo box.
            if (string.IsNullOrEmpty(level)) return;

            try
            {
                Cursor = Cursors.WaitCursor;
                lblStatus.Text = $"Setting log level to {level}...";

                // The level string is sent exactly as listed in LogLevels, for example "WARN".
                await _apiClient.SetLogLevelAsync(level);

                lblStatus.Text = $"Log level set to {level}";
            }
            catch (Exception ex)
            {
                Logger.Error("Failed to set log level", ex);
                MessageBox.Show($"Failed to set log level: {ex.Message}", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                lblStatus.Text = "Failed to set log level";
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private async void BtnRefreshLogLevel_Click(object sender, EventArgs e)
        {
            await RefreshLogLevelAsync();
        }

        private async Task RefreshLogLevelAsync()
        {
            // Quietly does nothing when not logged in, because the connect path calls it too.
            if (_apiClient == null || !_apiClient.IsAuthenticated)
            {
                return;
            }

            try
            {
                Cursor = Cursors.WaitCursor;
                var currentLevel = await _apiClient.GetLogLevelAsync();

                // Find matching item in combo box
                var index = Array.IndexOf(LogLevels, currentLevel?.ToUpperInvariant());
                if (index >= 0)
                {
                    cboLogLevel.SelectedIndex = index;
                }
            }
            catch (Exception ex)
            {
                // Only logged; a failed read leaves the combo box as it was and shows no dialog.
                Logger.Error("Failed to get log level", ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void UpdateConnectionState()
        {
            // Derived only from the client, so a stale _connectedController after a failed connect
            // still shows as not connected.
            var isConnected = _apiClient != null && _apiClient.IsAuthenticated;

            lblConnected.Text = isConnected
                ? $"Connected: {_connectedController?.Name} ({_connectedController?.DisplayAddress})"
                : "Connected: (none)";

            btnDisconnect.Enabled = isConnected;
            cboLogLevel.Enabled = isConnected;
            btnSetLogLevel.Enabled = isConnected;
            btnRefreshLogLevel.Enabled = isConnected;
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Disposes both objects; the list and controls are not updated because the form is
            // closing.
            _discoveryService.Dispose();
            _apiClient?.Dispose();
        }

        /// <summary>
        /// Reuses the Connect handler, including its selection checks and login prompt.
        /// </summary>
        private void LvControllers_DoubleClick(object sender, EventArgs e)
        {
            // Double-click to connect
            BtnConnect_Click(sender, e);
        }

        /// <summary>
        /// Translates a devMod code to a friendly model name
        /// </summary>
        private static string TranslateDevMod(string devMod)
        {
            // Null or empty codes show as a blank cell.
            if (string.IsNullOrEmpty(devMod))
            {
                return "";
            }

            // Lookup is case-sensitive with the default comparer; an unknown code is shown
            // unchanged instead of being dropped.
            return DevModNames.TryGetValue(devMod, out var name) ? name : devMod;
        }

        /// <summary>
        /// Translates a devUse code to a friendly name
        /// </summary>
        private static string TranslateDevUse(string devUse)
        {
            // Null or empty codes show as a blank cell.
            if (string.IsNullOrEmpty(devUse))
            {
                return "";
            }

            // For example "IO_CONTROLLER_MASTER" shows as "Primary"; an unknown code is shown as
            // it is.
            return DevUseNames.TryGetValue(devUse, out var name) ? name : devUse;
        }

        private void BtnOpenBrowser_Click(object sender, EventArgs e)
        {
            if (lvControllers.SelectedItems.Count == 0)
            {
                MessageBox.Show("Please select a controller.", "No Selection", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The same selection handling as BtnConnect_Click.
            var controller = lvControllers.SelectedItems[0].Tag as DiscoveredController;
            if (controller == null) return;

            try
            {
                // Shell execute hands the controller's base URI to the system's default handler,
                // which is normally the browser. On Unix, Mono's shell execute never runs xdg-open,
                // so the URI goes to xdg-open directly.
                Process.Start(Environment.OSVersion.Platform == PlatformID.Unix
                    ? new ProcessStartInfo("xdg-open", controller.BaseUri.ToString()) { UseShellExecute = false }
                    : new ProcessStartInfo
                    {
                        FileName = controller.BaseUri.ToString(),
                        UseShellExecute = true
                    });
            }
            catch (Exception ex)
            {
                // Errors from starting the process are logged and shown; the list and connection
                // state are unchanged.
                Logger.Error($"Failed to open browser for {controller.Name}", ex);
                MessageBox.Show($"Failed to open browser: {ex.Message}", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
