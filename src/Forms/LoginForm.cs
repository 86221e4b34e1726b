using System.Windows.Forms;

namespace PRISALIN.Tools.OpenControllerManager.Forms
{
    /// <summary>
    /// Asks for the credentials of a controller, and for manual connect also its address and port.
    /// The values are handed on as entered.
    /// </summary>
    public partial class LoginForm : Form
    {
        public LoginForm(bool showAddress, string address, int port)
        {
            InitializeComponent();

            // A discovered controller already has its address, so only the credentials are asked.
            lblAddress.Visible = txtAddress.Visible = showAddress;
            lblPort.Visible = numPort.Visible = showAddress;
            txtAddress.Text = address;
            numPort.Value = port;
        }

        public string Address => txtAddress.Text;
        public int Port => (int)numPort.Value;
        public string Username => txtUsername.Text;
        public string Password => txtPassword.Text;
    }
}
