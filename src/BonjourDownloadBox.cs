/*
 * Window saying a needed service is missing for the given install folder, with a link that opens a
 * download page.
 */
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace CustomActionWin
{
    public class BonjourDownloadBox : Form
    {
        private Label messageLabel;
        private LinkLabel downloadLink;
        private Button okButton;

        private void InitializeComponent()
        {
            this.messageLabel = new Label();
            this.downloadLink = new LinkLabel();
            this.okButton = new Button();
            this.messageLabel.Location = new Point(12, 12);
            this.messageLabel.Size = new Size(360, 60);
            this.downloadLink.Location = new Point(12, 80);
            this.downloadLink.Size = new Size(200, 20);
            this.downloadLink.Text = "Download Bonjour";
            this.downloadLink.LinkClicked += new LinkLabelLinkClickedEventHandler(this.downloadLink_LinkClicked);
            this.okButton.Location = new Point(297, 110);
            this.okButton.Text = "OK";
            this.okButton.DialogResult = DialogResult.OK;
            this.AcceptButton = this.okButton;
            this.ClientSize = new Size(384, 145);
            this.Controls.Add(this.messageLabel);
            this.Controls.Add(this.downloadLink);
            this.Controls.Add(this.okButton);
            this.Text = "Bonjour";
        }

        public BonjourDownloadBox(string installPath)
        {
            InitializeComponent();
            this.messageLabel.Text = string.Format("Bonjour Service was not found. The program installed in {0} needs it: download and install Bonjour, then start the program again.", installPath);
        }

        private void downloadLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Start may return null when no new process is started, so Dispose is null-guarded.
            Process.Start("http://support.apple.com/kb/DL999")?.Dispose();
        }
    }
}
