/*
 * Shows controllers found by a discovery service in a list, lets the user log in to one, and reads
 * or sets that controller's log level. Discovery events add, replace or remove list rows matched
 * by display address, and each added row starts its own pre-authentication call that fills the
 * last two columns. Connecting keeps one API client in _apiClient. UpdateConnectionState works out
 * from that client alone whether the disconnect and log-level controls are enabled. Service events
 * may arrive off the UI thread, so each handler re-invokes itself on the UI thread before touching
 * controls.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;
using log4net;
using PRISALIN.Tools.OpenControllerManager.Models;
using PRISALIN.Tools.OpenControllerManager.Services;

namespace PRISALIN.Tools.OpenControllerManager.Forms
{
    public class MainForm : Form
    {
        /// <summary>
        /// The logger is named after the declaring type, found by reflection, and records
        /// discovery, connection and log-level failures.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Order matters: combo box indexes equal indexes in this array. RefreshLogLevelAsync maps
        /// the controller's level string back to an index with Array.IndexOf, and the constructor's
        /// index 2 selects INFO.
        /// </summary>
        private static readonly string[] LogLevels = { "TRACE", "DEBUG", "INFO", "WARN", "ERROR", "FATAL", "OFF" };

        /// <summary>
        /// Maps raw model codes reported by discovery to display names for the Model column.
        /// Several codes share one name, and lookups use the default case-sensitive comparer, so a
        /// code in another case falls through to the raw text in TranslateDevMod.
        /// </summary>
        private static readonly Dictionary<string, string> DevModNames = new Dictionary<string, string>
        {
            { "IO_CONTROLLER_Z9_SPCORE",                        "PRISALIN SP-Core" },
            { "IO_CONTROLLER_Z9_SPCORE_MDI_DDC2",               "Monitor Dynamics iTRUST UDC" },
            { "IO_CONTROLLER_Z9_SPCORE_TRIDIUM",                "JACE 9000" },
            { "IO_CONTROLLER_Z9_SPCORE_ZK_C5",                  "ZKTeco USA Atlas" },
            { "IO_CONTROLLER_Z9_SPCORE_ZK_C5_1_DOOR",           "ZKTeco USA Atlas 100 (1 Door)" },
            { "IO_CONTROLLER_Z9_SPCORE_ZK_C5_2_DOOR",           "ZKTeco USA Atlas 200 (2 Door)" },
            { "IO_CONTROLLER_Z9_SPCORE_ZK_C5_4_DOOR",           "ZKTeco USA Atlas 400 (4 Door)" },
            { "IO_CONTROLLER_Z9_SPCORE_ZK_INBIO",               "ZKTeco USA Atlas" },
            { "IO_CONTROLLER_Z9_SPCORE_ZK_INBIO_1_DOOR",        "ZKTeco USA Atlas 160 (1 Door)" },
            { "IO_CONTROLLER_Z9_SPCORE_ZK_INBIO_2_DOOR",        "ZKTeco USA Atlas 260 (2 Door)" },
            { "IO_CONTROLLER_Z9_SPCORE_ZK_INBIO_4_DOOR",        "ZKTeco USA Atlas 460 (4 Door)" },
            { "IO_CONTROLLER_Z9_SPCORE_DORMAKABA_BLUE",         "BEST Switch Bridge" },
            { "IO_CONTROLLER_Z9_SPCORE_APOLLO",                 "Azure Access" },
            { "IO_CONTROLLER_Z9_SPCORE_APOLLO_IC2",             "Azure Access IC-2" },
            { "IO_CONTROLLER_Z9_SPCORE_APOLLO_IC4",             "Azure Access IC-4" },
            { "IO_CONTROLLER_Z9_SPCORE_ALLEGION",               "ENGAGE Virtual Controller" },
            { "IO_CONTROLLER_Z9_SPCORE_ASCEND",                 "Ascend" }
        };

        /// <summary>
        /// Four role codes collapse to two labels. For example, IO_CONTROLLER_MASTER shows as
        /// Primary, the same as IO_CONTROLLER_PRIMARY.
        /// </summary>
        private static readonly Dictionary<string, string> DevUseNames = new Dictionary<string, string>
        {
            { "IO_CONTROLLER_PRIMARY",      "Primary" },
            { "IO_CONTROLLER_SECONDARY",    "Secondary" },
            { "IO_CONTROLLER_MASTER",       "Primary" },
            { "IO_CONTROLLER_SLAVE",        "Secondary" }
        };

        /// <summary>
        /// Created once in the constructor and disposed in MainForm_FormClosing.
        /// </summary>
        private readonly SpCoreDiscoveryService _discoveryService;
        /// <summary>
        /// Holds at most one client. It is replaced on every connect attempt and set to null after
        /// a failed attempt or a disconnect, so null means not connected.
        /// </summary>
        private SpCoreApiClient _apiClient;
        /// <summary>
        /// Set only after a successful login and cleared by Disconnect. A failed attempt leaves it
        /// as it was, but UpdateConnectionState reads it only while the client is authenticated.
        /// </summary>
        private DiscoveredController _connectedController;

        public MainForm()
        {
            // Must run first, because the lines below use cboLogLevel and the labels it creates.
            InitializeComponent();

            _discoveryService = new SpCoreDiscoveryService();
            // Handlers are attached here, before MainForm_Load starts discovery, so no early event
            // is missed.
            _discoveryService.ControllerDiscovered += OnControllerDiscovered;
            _discoveryService.ControllerRemoved += OnControllerRemoved;
            _discoveryService.DiscoveryError += OnDiscoveryError;

            cboLogLevel.Items.AddRange(LogLevels);
            cboLogLevel.SelectedIndex = 2; // INFO

            // With _apiClient still null, this shows "(none)" and disables the disconnect and
            // log-level controls.
            UpdateConnectionState();
        }

        /// <summary>
        /// Uses async void because it is an event handler. StartDiscoveryAsync catches its own
        /// exceptions, so none escape here.
        /// </summary>
        private async void MainForm_Load(object sender, EventArgs e)
        {
            await StartDiscoveryAsync();
        }

        private async Task StartDiscoveryAsync()
        {
            try
            {
                lblStatus.Text = "Discovering controllers...";
                await _discoveryService.StartDiscoveryAsync();
                // The count includes rows added by OnControllerDiscovered during the await. Rows
                // that arrive later update the label themselves.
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
                // Invoke blocks until the call has run. The repeated call runs on the UI thread,
                // where InvokeRequired is false.
                Invoke(new Action(() => OnControllerDiscovered(sender, controller)));
                return;
            }

            // Cell order must match the column order set in InitializeComponent. The two "..."
            // cells are SubItems 7 and 8, which the pre-authentication result fills in later.
            var item = new ListViewItem(new[]
            {
                controller.Name,
                controller.DisplayAddress,
                TranslateDevMod(controller.DevMod),
                TranslateDevUse(controller.DevUse),
                controller.Product,
                controller.ConfigId,
                controller.SerialNumber,
                "...",
                "..."
            });
            // Connect, Open in Browser and removal all read the controller back from Tag.
            item.Tag = controller;

            // Remove existing entry with same address
            foreach (ListViewItem existing in lvControllers.Items)
            {
                // Matching by DisplayAddress makes a rediscovered controller replace its row
                // instead of adding a duplicate. The break ends the loop right after changing the
                // collection it is iterating over.
                if (existing.Tag is DiscoveredController dc &&
                    dc.DisplayAddress == controller.DisplayAddress)
                {
                    lvControllers.Items.Remove(existing);
                    break;
                }
            }

            lvControllers.Items.Add(item);
            lblStatus.Text = $"Found {lvControllers.Items.Count} controller(s)";

            // Not awaited: the handler returns at once while the request runs, and the result is
            // written to the item object passed in.
            FetchPreAuthenticateAsync(controller, item);
        }

        /// <summary>
        /// Uses a short-lived client of its own, separate from _apiClient and disposed by the using
        /// block. Success fills Server Name and Version. Any exception marks the row Unavailable.
        /// </summary>
        private async Task FetchPreAuthenticateAsync(DiscoveredController controller, ListViewItem item)
        {
            try
            {
                using (var client = new SpCoreApiClient(controller.BaseUri))
                {
                    var preAuthResult = await client.PreAuthenticateAsync();
                    Logger.Info($"PreAuthenticate success for {controller.Name}: serverName={preAuthResult.ServerName} version={preAuthResult.Version}");
                    // The continuation after the await may or may not be on the UI thread, so both
                    // cases are handled.
                    if (InvokeRequired)
                    {
                        Invoke(new Action(() => UpdatePreAuthColumns(item, preAuthResult)));
                        return;
                    }
                    UpdatePreAuthColumns(item, preAuthResult);
                }
            }
            catch (Exception ex)
            {
                Logger.Warn($"PreAuthenticate failed for {controller.Name}: {ex.Message}");
                if (InvokeRequired)
                {
                    Invoke(new Action(() =>
                    {
                        // Indexes 7 and 8 are the Server Name and Version columns.
                        item.SubItems[7].Text = "Unavailable";
                        item.SubItems[8].Text = "";
                    }));
                    return;
                }
                item.SubItems[7].Text = "Unavailable";
                item.SubItems[8].Text = "";
            }
        }

        private void UpdatePreAuthColumns(ListViewItem item, PreAuthenticateResult result)
        {
            // A null field from the result shows as an empty cell.
            item.SubItems[7].Text = result.ServerName ?? "";
            item.SubItems[8].Text = result.Version ?? "";
        }

        /// <summary>
        /// Uses the same DisplayAddress match as OnControllerDiscovered, so it removes the row that
        /// discovery created or replaced.
        /// </summary>
        private void OnControllerRemoved(object sender, DiscoveredController controller)
        {
            if (InvokeRequired)
            {
                Invoke(new Action(() => OnControllerRemoved(sender, controller)));
                return;
            }

            foreach (ListViewItem existing in lvControllers.Items)
            {
                if (existing.Tag is DiscoveredController dc &&
                    dc.DisplayAddress == controller.DisplayAddress)
                {
                    lvControllers.Items.Remove(existing);
                    break;
                }
            }

            lblStatus.Text = $"Found {lvControllers.Items.Count} controller(s)";
        }

        /// <summary>
        /// Only the status label changes. Rows already in the list stay.
        /// </summary>
        private void OnDiscoveryError(object sender, Exception ex)
        {
            if (InvokeRequired)
            {
                Invoke(new Action(() => OnDiscoveryError(sender, ex)));
                return;
            }

            lblStatus.Text = $"Discovery error: {ex.Message}";
        }

        private async void BtnConnect_Click(object sender, EventArgs e)
        {
            // The list has MultiSelect turned off, so SelectedItems[0] is the only possible
            // selection.
            if (lvControllers.SelectedItems.Count == 0)
            {
                MessageBox.Show("Please select a controller.", "No Selection", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            var selected = lvControllers.SelectedItems[0].Tag as DiscoveredController;
            // A row whose Tag is not a controller is ignored without a message.
            if (selected == null) return;

            await ConnectToControllerAsync(selected);
        }

        private async void BtnConnectManual_Click(object sender, EventArgs e)
        {
            // The manual dialog supplies address, port and credentials. Both credentials are
            // passed on, so ConnectToControllerAsync does not prompt again.
            using (var loginForm = new LoginForm(true, "", DiscoveredController.DefaultPort))
            {
                if (loginForm.ShowDialog(this) == DialogResult.OK)
                {
                    var controller = new DiscoveredController
                    {
                        Name = loginForm.Address,
                        HostAddress = loginForm.Address,
                        Port = loginForm.Port,
                        SerialNumber = ""
                    };
                    await ConnectToControllerAsync(controller, loginForm.Username, loginForm.Password);
                }
            }
        }

        /// <summary>
        /// Prompts for credentials when either one is null, which is the path used for list rows.
        /// </summary>
        private async Task ConnectToControllerAsync(DiscoveredController controller, string username = null, string password = null)
        {
            if (username == null || password == null)
            {
                using (var loginForm = new LoginForm(false, "", DiscoveredController.DefaultPort))
                {
                    // Cancelling returns before any state changes, so an existing connection
                    // stays.
                    if (loginForm.ShowDialog(this) != DialogResult.OK) return;
                    username = loginForm.Username;
                    password = loginForm.Password;
                }
            }

            try
            {
                lblStatus.Text = $"Connecting to {controller.Name}...";
                Cursor = Cursors.WaitCursor;

                // The old client is disposed before the attempt. Trying another controller
                // therefore ends the current session even if the new login fails.
                _apiClient?.Dispose();
                _apiClient = new SpCoreApiClient(controller.BaseUri);

                // A false result and an exception take different paths, but finally runs after
                // both, so the cursor and controls are reset either way.
                bool authenticated = await _apiClient.AuthenticateAsync(username, password);

                if (!authenticated)
                {
                    MessageBox.Show("Authentication failed. Please check your credentials.", "Authentication Failed",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    lblStatus.Text = "Authentication failed";
                    _apiClient?.Dispose();
                    _apiClient = null;
                    return;
                }

                // Set before UpdateConnectionState so the label shows the new controller's name
                // and address.
                _connectedController = controller;
                UpdateConnectionState();
                // Syncs the combo box with the controller's current level. A failure there is only
                // logged and does not undo the connection.
                await RefreshLogLevelAsync();
                lblStatus.Text = $"Connected to {controller.Name}";
            }
            catch (Exception ex)
            {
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
            // The list is cleared first. OnControllerDiscovered events raised during RefreshAsync
            // then repopulate it.
            lvControllers.Items.Clear();
            lblStatus.Text = "Refreshing...";
            await _discoveryService.RefreshAsync();
            lblStatus.Text = $"Found {lvControllers.Items.Count} controller(s)";
        }

        private void BtnDisconnect_Click(object sender, EventArgs e)
        {
            Disconnect();
        }

        private void Disconnect()
        {
            // Disconnect is called before Dispose. The null-conditional calls do nothing when no
            // client exists, so this also works when not connected.
            _apiClient?.Disconnect();
            _apiClient?.Dispose();
            _apiClient = null;
            _connectedController = null;
            UpdateConnectionState();
            lblStatus.Text = "Disconnected";
        }

        private async void BtnSetLogLevel_Click(object sender, EventArgs e)
        {
            // Checked here as well as through the disabled button, because the client can stop
            // being authenticated without UpdateConnectionState running.
            if (_apiClient == null || !_apiClient.IsAuthenticated)
            {
                MessageBox.Show("Not connected.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            var level = cboLogLevel.SelectedItem?.ToString();
            // With a DropDownList style and items added in the constructor, this returns only when
            // nothing is selected.
            if (string.IsNullOrEmpty(level)) return;

            try
            {
                Cursor = Cursors.WaitCursor;
                lblStatus.Text = $"Setting log level to {level}...";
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
            // Returns without a message when not connected, so it can be called from
            // ConnectToControllerAsync and the Refresh button alike.
            if (_apiClient == null || !_apiClient.IsAuthenticated) return;

            try
            {
                Cursor = Cursors.WaitCursor;
                var level = await _apiClient.GetLogLevelAsync();
                // Select matching item in ComboBox
                int idx = Array.IndexOf(LogLevels, level?.ToUpperInvariant());
                if (idx >= 0) cboLogLevel.SelectedIndex = idx;
            }
            catch (Exception ex)
            {
                Logger.Error("Failed to get log level", ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void UpdateConnectionState()
        {
            // The connected state is worked out each time, not stored, so it always follows the
            // current client.
            bool connected = _apiClient != null && _apiClient.IsAuthenticated;
            lblConnected.Text = connected
                ? $"Connected: {_connectedController?.Name} ({_connectedController?.DisplayAddress})"
                : "Connected: (none)";
            btnDisconnect.Enabled = connected;
            cboLogLevel.Enabled = connected;
            btnSetLogLevel.Enabled = connected;
            btnRefreshLogLevel.Enabled = connected;
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Both are disposed without calling Disconnect on the client.
            _discoveryService.Dispose();
            _apiClient?.Dispose();
        }

        private void LvControllers_DoubleClick(object sender, EventArgs e)
        {
            // Double-clicking a row takes the same path as the Connect button, with its selection
            // checks.
            BtnConnect_Click(sender, e);
        }

        private static string TranslateDevMod(string devMod)
        {
            // A null or empty code shows blank. An unlisted code such as "X1" shows as "X1".
            if (string.IsNullOrEmpty(devMod)) return "";
            return DevModNames.TryGetValue(devMod, out var friendly) ? friendly : devMod;
        }

        private static string TranslateDevUse(string devUse)
        {
            if (string.IsNullOrEmpty(devUse)) return "";
            return DevUseNames.TryGetValue(devUse, out var friendly) ? friendly : devUse;
        }

        private void BtnOpenBrowser_Click(object sender, EventArgs e)
        {
            if (lvControllers.SelectedItems.Count == 0)
            {
                MessageBox.Show("Please select a controller.", "No Selection", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            var selected = lvControllers.SelectedItems[0].Tag as DiscoveredController;
            if (selected == null) return;

            try
            {
                // UseShellExecute hands the controller's base URI to the shell, which opens it
                // with the default handler.
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
                {
                    FileName = selected.BaseUri.ToString(),
                    UseShellExecute = true
                });
            }
            catch (Exception ex)
            {
                Logger.Error($"Failed to open browser for {selected.Name}", ex);
                MessageBox.Show($"Failed to open browser: {ex.Message}", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #region Windows Forms Designer

        /// <summary>
        /// Owns designer components released in Dispose. The controls below are children of the
        /// form and its group boxes.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private ListView lvControllers;
        private ColumnHeader colName;
        private ColumnHeader colAddress;
        private ColumnHeader colModel;
        private ColumnHeader colUse;
        private ColumnHeader colProduct;
        private ColumnHeader colId;
        private ColumnHeader colSerial;
        private ColumnHeader colServerName;
        private ColumnHeader colVersion;
        private Button btnConnect;
        private Button btnConnectManual;
        private Button btnOpenBrowser;
        private Button btnRefresh;
        private Label lblConnected;
        private Label lblLogLevel;
        private ComboBox cboLogLevel;
        private Button btnSetLogLevel;
        private Button btnRefreshLogLevel;
        private Button btnDisconnect;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel lblStatus;
        private GroupBox grpControllers;
        private GroupBox grpConnection;

        protected override void Dispose(bool disposing)
        {
            // Components are released only when called from Dispose(), not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The order of the column AddRange call here sets the SubItems indexes that
        /// OnControllerDiscovered and the pre-authentication code rely on.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lvControllers = new System.Windows.Forms.ListView();
            this.colName = new System.Windows.Forms.ColumnHeader();
            this.colAddress = new System.Windows.Forms.ColumnHeader();
            this.colModel = new System.Windows.Forms.ColumnHeader();
            this.colUse = new System.Windows.Forms.ColumnHeader();
            this.colProduct = new System.Windows.Forms.ColumnHeader();
            this.colId = new System.Windows.Forms.ColumnHeader();
            this.colSerial = new System.Windows.Forms.ColumnHeader();
            this.colServerName = new System.Windows.Forms.ColumnHeader();
            this.colVersion = new System.Windows.Forms.ColumnHeader();
            this.btnConnect = new System.Windows.Forms.Button();
            this.btnConnectManual = new System.Windows.Forms.Button();
            this.btnOpenBrowser = new System.Windows.Forms.Button();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.lblConnected = new System.Windows.Forms.Label();
            this.lblLogLevel = new System.Windows.Forms.Label();
            this.cboLogLevel = new System.Windows.Forms.ComboBox();
            this.btnSetLogLevel = new System.Windows.Forms.Button();
            this.btnRefreshLogLevel = new System.Windows.Forms.Button();
            this.btnDisconnect = new System.Windows.Forms.Button();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.lblStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.grpControllers = new System.Windows.Forms.GroupBox();
            this.grpConnection = new System.Windows.Forms.GroupBox();
            this.statusStrip.SuspendLayout();
            this.grpControllers.SuspendLayout();
            this.grpConnection.SuspendLayout();
            this.SuspendLayout();
            // colName
            this.colName.Text = "Name";
            this.colName.Width = 180;
            // colAddress
            this.colAddress.Text = "Address";
            this.colAddress.Width = 100;
            // colModel
            this.colModel.Text = "Model";
            this.colModel.Width = 180;
            // colUse (Primary/Secondary role)
            this.colUse.Text = "Use";
            this.colUse.Width = 70;
            // colProduct
            this.colProduct.Text = "Product";
            this.colProduct.Width = 80;
            // colId
            this.colId.Text = "ID";
            this.colId.Width = 120;
            // colSerial
            this.colSerial.Text = "Serial";
            this.colSerial.Width = 100;
            // colServerName
            this.colServerName.Text = "Server Name";
            this.colServerName.Width = 80;
            // colVersion
            this.colVersion.Text = "Version";
            this.colVersion.Width = 55;
            // lvControllers
            this.lvControllers.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                this.colName,
                this.colAddress,
                this.colModel,
                this.colUse,
                this.colProduct,
                this.colId,
                this.colSerial,
                this.colServerName,
                this.colVersion});
            this.lvControllers.FullRowSelect = true;
            this.lvControllers.GridLines = true;
            this.lvControllers.HideSelection = false;
            this.lvControllers.Location = new System.Drawing.Point(6, 19);
            this.lvControllers.MultiSelect = false;
            this.lvControllers.Name = "lvControllers";
            this.lvControllers.Size = new System.Drawing.Size(1008, 150);
            this.lvControllers.TabIndex = 0;
            this.lvControllers.UseCompatibleStateImageBehavior = false;
            this.lvControllers.View = System.Windows.Forms.View.Details;
            this.lvControllers.DoubleClick += new System.EventHandler(this.LvControllers_DoubleClick);
            // btnOpenBrowser
            this.btnOpenBrowser.Location = new System.Drawing.Point(6, 175);
            this.btnOpenBrowser.Name = "btnOpenBrowser";
            this.btnOpenBrowser.Size = new System.Drawing.Size(100, 23);
            this.btnOpenBrowser.TabIndex = 1;
            this.btnOpenBrowser.Text = "Open in Browser";
            this.btnOpenBrowser.UseVisualStyleBackColor = true;
            this.btnOpenBrowser.Click += new System.EventHandler(this.BtnOpenBrowser_Click);
            // btnConnect
            this.btnConnect.Location = new System.Drawing.Point(112, 175);
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.Size = new System.Drawing.Size(75, 23);
            this.btnConnect.TabIndex = 2;
            this.btnConnect.Text = "Connect";
            this.btnConnect.UseVisualStyleBackColor = true;
            this.btnConnect.Click += new System.EventHandler(this.BtnConnect_Click);
            // btnConnectManual
            this.btnConnectManual.Location = new System.Drawing.Point(193, 175);
            this.btnConnectManual.Name = "btnConnectManual";
            this.btnConnectManual.Size = new System.Drawing.Size(110, 23);
            this.btnConnectManual.TabIndex = 3;
            this.btnConnectManual.Text = "Connect Manual...";
            this.btnConnectManual.UseVisualStyleBackColor = true;
            this.btnConnectManual.Click += new System.EventHandler(this.BtnConnectManual_Click);
            // btnRefresh
            this.btnRefresh.Location = new System.Drawing.Point(939, 175);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(75, 23);
            this.btnRefresh.TabIndex = 4;
            this.btnRefresh.Text = "Refresh";
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new System.EventHandler(this.BtnRefresh_Click);
            // grpControllers
            this.grpControllers.Controls.Add(this.lvControllers);
            this.grpControllers.Controls.Add(this.btnConnect);
            this.grpControllers.Controls.Add(this.btnConnectManual);
            this.grpControllers.Controls.Add(this.btnOpenBrowser);
            this.grpControllers.Controls.Add(this.btnRefresh);
            this.grpControllers.Location = new System.Drawing.Point(12, 12);
            this.grpControllers.Name = "grpControllers";
            this.grpControllers.Size = new System.Drawing.Size(1020, 210);
            this.grpControllers.TabIndex = 0;
            this.grpControllers.TabStop = false;
            this.grpControllers.Text = "Discovered Controllers";
            // lblConnected
            this.lblConnected.AutoSize = true;
            this.lblConnected.Location = new System.Drawing.Point(6, 22);
            this.lblConnected.Name = "lblConnected";
            this.lblConnected.Size = new System.Drawing.Size(91, 13);
            this.lblConnected.Text = "Connected: (none)";
            // lblLogLevel
            this.lblLogLevel.AutoSize = true;
            this.lblLogLevel.Location = new System.Drawing.Point(6, 52);
            this.lblLogLevel.Name = "lblLogLevel";
            this.lblLogLevel.Size = new System.Drawing.Size(57, 13);
            this.lblLogLevel.Text = "Log Level:";
            // cboLogLevel
            this.cboLogLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboLogLevel.FormattingEnabled = true;
            this.cboLogLevel.Location = new System.Drawing.Point(69, 49);
            this.cboLogLevel.Name = "cboLogLevel";
            this.cboLogLevel.Size = new System.Drawing.Size(100, 21);
            this.cboLogLevel.TabIndex = 1;
            // btnSetLogLevel
            this.btnSetLogLevel.Location = new System.Drawing.Point(175, 47);
            this.btnSetLogLevel.Name = "btnSetLogLevel";
            this.btnSetLogLevel.Size = new System.Drawing.Size(75, 23);
            this.btnSetLogLevel.TabIndex = 2;
            this.btnSetLogLevel.Text = "Set Level";
            this.btnSetLogLevel.UseVisualStyleBackColor = true;
            this.btnSetLogLevel.Click += new System.EventHandler(this.BtnSetLogLevel_Click);
            // btnRefreshLogLevel
            this.btnRefreshLogLevel.Location = new System.Drawing.Point(256, 47);
            this.btnRefreshLogLevel.Name = "btnRefreshLogLevel";
            this.btnRefreshLogLevel.Size = new System.Drawing.Size(75, 23);
            this.btnRefreshLogLevel.TabIndex = 3;
            this.btnRefreshLogLevel.Text = "Refresh";
            this.btnRefreshLogLevel.UseVisualStyleBackColor = true;
            this.btnRefreshLogLevel.Click += new System.EventHandler(this.BtnRefreshLogLevel_Click);
            // btnDisconnect
            this.btnDisconnect.Location = new System.Drawing.Point(939, 47);
            this.btnDisconnect.Name = "btnDisconnect";
            this.btnDisconnect.Size = new System.Drawing.Size(75, 23);
            this.btnDisconnect.TabIndex = 4;
            this.btnDisconnect.Text = "Disconnect";
            this.btnDisconnect.UseVisualStyleBackColor = true;
            this.btnDisconnect.Click += new System.EventHandler(this.BtnDisconnect_Click);
            // grpConnection
            this.grpConnection.Controls.Add(this.lblConnected);
            this.grpConnection.Controls.Add(this.lblLogLevel);
            this.grpConnection.Controls.Add(this.cboLogLevel);
            this.grpConnection.Controls.Add(this.btnSetLogLevel);
            this.grpConnection.Controls.Add(this.btnRefreshLogLevel);
            this.grpConnection.Controls.Add(this.btnDisconnect);
            this.grpConnection.Location = new System.Drawing.Point(12, 228);
            this.grpConnection.Name = "grpConnection";
            this.grpConnection.Size = new System.Drawing.Size(1020, 80);
            this.grpConnection.TabIndex = 1;
            this.grpConnection.TabStop = false;
            this.grpConnection.Text = "Connection";
            // statusStrip
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.lblStatus});
            this.statusStrip.Location = new System.Drawing.Point(0, 319);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(1044, 22);
            this.statusStrip.TabIndex = 2;
            // lblStatus
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(39, 17);
            this.lblStatus.Text = "Ready";
            // MainForm
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1044, 341);
            this.Controls.Add(this.grpControllers);
            this.Controls.Add(this.grpConnection);
            this.Controls.Add(this.statusStrip);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "PRISALIN/Open Controller Manager";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.grpControllers.ResumeLayout(false);
            this.grpConnection.ResumeLayout(false);
            this.grpConnection.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
