using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace CustomActionWin
{
    public class BonjourDownloadBox : Form
    {
        private Label messageLabel;
        private LinkLabel downloadLink;
        private Button okButton;

        private void InitializeComponent(string installPath)
        {
            this.messageLabel = new Label();
            this.downloadLink = new LinkLabel();
            this.okButton = new Button();
            this.messageLabel.Location = new System.Drawing.Point(12, 12);
            this.messageLabel.Size = new System.Drawing.Size(360, 60);
            this.messageLabel.Text = string.Format("Bonjour Service was not found. The program installed in {0} needs it: download and install Bonjour, then start the program again.", installPath);
            this.downloadLink.Location = new System.Drawing.Point(12, 80);
            this.downloadLink.Size = new System.Drawing.Size(200, 20);
            this.downloadLink.Text = "Download Bonjour";
            this.downloadLink.LinkClicked += new LinkLabelLinkClickedEventHandler(this.downloadLink_LinkClicked);
            this.okButton.Location = new System.Drawing.Point(297, 110);
            this.okButton.Text = "OK";
            this.okButton.DialogResult = DialogResult.OK;
            this.AcceptButton = this.okButton;
            this.ClientSize = new System.Drawing.Size(384, 145);
            this.Controls.Add(this.messageLabel);
            this.Controls.Add(this.downloadLink);
            this.Controls.Add(this.okButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Text = "Bonjour";
        }

        public BonjourDownloadBox(string installPath)
        {
            InitializeComponent(installPath);
        }

        private void downloadLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start("http://support.apple.com/kb/DL999");
        }
    }
}
