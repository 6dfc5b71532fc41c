/*
 * Runs after installation commits: silently registers the installed COM libraries and filter with
 * regsvr32, then checks that a named Windows service is running, or opens a download dialog when
 * it is not installed. All paths come from the "targ" context parameter.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using System.ComponentModel;
using System.ServiceProcess;
using Microsoft.Win32;

namespace CustomActionWin
{
    /// <summary>
    /// RunInstaller(true) lets installer tooling discover this class and run it as a custom action.
    /// </summary>
    [RunInstaller(true)]
    public class Installer1 : Installer
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        public Installer1()
        {
            InitializeComponent();
        }

        public override void Commit(IDictionary savedState)
        {
            base.Commit(savedState);
            RegCom();
            InstallBonjour();
        }

        private void InstallBonjour()
        {
            // A null result means either the service is not installed or the service list could
            // not be read; both cases lead to the download dialog.
            ServiceController sc = ServiceUtil.GetServiceController("Bonjour Service");
            if (sc == null)
            {
                BonjourDownloadBox bb = new BonjourDownloadBox(GetInstallPath());
                bb.ShowDialog();
            }
            else
            {
                if (sc.Status == ServiceControllerStatus.Stopped)
                {
                    try
                    {
                        sc.Start();
                        // WaitForStatus throws if the service is not running within five seconds,
                        // which reaches the same catch as a failed start.
                        sc.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(0, 0, 5));
                    }
                    catch (Exception)
                    {
                        MessageBox.Show("Unable to start Bonjour service.");
                    }
                }
                sc.Dispose();
            }
        }

        private void RegCom()
        {
            // Process.Start may return null when no new process starts, hence the null-conditional
            // Dispose; regsvr32 is not awaited.
            Process.Start("regsvr32.exe", string.Format("/s \"{0}\\3rd Party\\Mp4Writer.dll\"", GetInstallPath()))?.Dispose();
            Process.Start("regsvr32.exe", string.Format("/s \"{0}\\PushSource.dll\"", GetInstallPath()))?.Dispose();

            string systemFolder = Environment.GetFolderPath(Environment.SpecialFolder.System);
            try
            {
                // File.Move throws if the target already exists or the system folder is not
                // writable; the catch then registers the copy in the "3rd Party" subfolder
                // instead.
                File.Move(string.Format("{0}\\Mp4Splitter.ax", GetInstallPath()), string.Format("{0}\\Mp4Splitter.ax", systemFolder));
                Process.Start("regsvr32.exe", string.Format("/s \"{0}\\Mp4Splitter.ax\"", systemFolder))?.Dispose();
            }
            catch(Exception)
            {
                Process.Start("regsvr32.exe", string.Format("/s \"{0}\\3rd Party\\Mp4Splitter.ax\"", GetInstallPath()))?.Dispose();
            }
        }

        private string GetInstallPath()
        {
            return Context.Parameters["targ"];
        }
    }
}
