/*
 * Starts the Windows Forms app. It configures log4net from a config file beside the executable
 * when that file exists, then logs startup and runs MainForm on the STA thread. An exception
 * escaping the message loop becomes a fatal log entry and an error dialog, and exit is logged
 * either way.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using log4net;
using PRISALIN.Tools.OpenControllerManager.Forms;

namespace PRISALIN.Tools.OpenControllerManager
{
    internal static class Program
    {
        private static readonly ILog Logger =
            LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        [STAThread]
        private static void Main()
        {
            // log4net needs configuring before first use or it discards everything
            var log4netConfig = Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                "PRISALIN.Tools.OpenControllerManager.log4net.config");
            if (File.Exists(log4netConfig))
                log4net.Config.XmlConfigurator.Configure(new FileInfo(log4netConfig));

            Logger.Info("Open Controller Manager starting");

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Only exceptions that escape Application.Run reach this catch, and Main still returns
            // normally after showing the dialog.
            try
            {
                Application.Run(new MainForm());
            }
            catch (Exception e)
            {
                Logger.Fatal("Unhandled exception", e);
                MessageBox.Show("An error occurred: " + e.Message, "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            Logger.Info("Open Controller Manager exiting");
        }
    }
}
