namespace PRISALIN.Tools.OpenControllerManager.Forms
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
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

            // colUse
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

        private System.Windows.Forms.ListView lvControllers;
        private System.Windows.Forms.ColumnHeader colName;
        private System.Windows.Forms.ColumnHeader colAddress;
        private System.Windows.Forms.ColumnHeader colModel;
        private System.Windows.Forms.ColumnHeader colUse;
        private System.Windows.Forms.ColumnHeader colProduct;
        private System.Windows.Forms.ColumnHeader colId;
        private System.Windows.Forms.ColumnHeader colSerial;
        private System.Windows.Forms.ColumnHeader colServerName;
        private System.Windows.Forms.ColumnHeader colVersion;
        private System.Windows.Forms.Button btnConnect;
        private System.Windows.Forms.Button btnConnectManual;
        private System.Windows.Forms.Button btnOpenBrowser;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.Label lblConnected;
        private System.Windows.Forms.Label lblLogLevel;
        private System.Windows.Forms.ComboBox cboLogLevel;
        private System.Windows.Forms.Button btnSetLogLevel;
        private System.Windows.Forms.Button btnRefreshLogLevel;
        private System.Windows.Forms.Button btnDisconnect;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel lblStatus;
        private System.Windows.Forms.GroupBox grpControllers;
        private System.Windows.Forms.GroupBox grpConnection;
    }
}
