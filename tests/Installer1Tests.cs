/*
 * xUnit tests that build a temporary install folder holding empty DLL and filter files, point
 * REGSVR32_REGISTRY at a temp file, run Installer1's Install and Commit, and check which paths end
 * up listed in that file. A WinForms timer closes whatever form Commit shows so the test can
 * continue. Each test instance gets its own folder and file, deleted in Dispose.
 */
using System;
using System.Collections;
using System.Configuration.Install;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace CustomActionWin.Tests
{
    public class Installer1Tests : IDisposable
    {
        /// <summary>
        /// The Guid suffix gives each test instance its own folder.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "Install Dir " + Guid.NewGuid().ToString("N"));
        private readonly string registry = Path.GetTempFileName();

        public Installer1Tests()
        {
            Directory.CreateDirectory(folder + "/3rd Party");
            foreach (var name in new[] { "3rd Party/Mp4Writer.dll", "3rd Party/Mp4Splitter.ax", "PushSource.dll" })
            {
                File.WriteAllText(Path.Combine(folder, name), "");
            }
            Environment.SetEnvironmentVariable("REGSVR32_REGISTRY", registry);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
            File.Delete(registry);
        }

        private Form Commit()
        {
            Form seen = null;
            // Ticks only while a message loop runs on this thread, such as a dialog shown by
            // Commit; OpenForms[0] throws if no form is open.
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (sender, e) =>
            {
                timer.Stop();
                seen = Application.OpenForms[0];
                seen.Close();
            };
            timer.Start();
            var installer = new Installer1();
            installer.Context = new InstallContext();
            installer.Context.Parameters["targ"] = folder;
            var savedState = new Hashtable();
            installer.Install(savedState);
            installer.Commit(savedState);
            timer.Dispose();
            return seen;
        }

        private void AssertRegistered(params string[] paths)
        {
            // Polls up to 50 times at 100 ms (about 5 s) until every expected path appears, since
            // registration may finish after Commit returns; the Equal then also rejects extra
            // lines.
            for (var i = 0; i < 50 && !paths.All(File.ReadAllLines(registry).Contains); i++)
            {
                Thread.Sleep(100);
            }
            Assert.Equal(paths.OrderBy(p => p), File.ReadAllLines(registry).OrderBy(p => p));
        }

        [Fact]
        public void CommitRegistersThirdPartySplitterAndOffersDownloadWhenMoveFails()
        {
            var form = Commit();

            AssertRegistered(folder + "/3rd Party/Mp4Writer.dll", folder + "/PushSource.dll", folder + "/3rd Party/Mp4Splitter.ax");
            Assert.IsType<BonjourDownloadBox>(form);
            Assert.Contains(form.Controls.OfType<Label>(), label => label.Text.Contains(folder));
        }

        [Fact]
        public void CommitMovesSplitterIntoSystemFolderAndRegistersItThere()
        {
            File.WriteAllText(Path.Combine(folder, "Mp4Splitter.ax"), "");
            try
            {
                Commit();

                // Expects the splitter to be registered from the root path rather than the install
                // folder, and removed from the install folder.
                AssertRegistered(folder + "/3rd Party/Mp4Writer.dll", folder + "/PushSource.dll", "/Mp4Splitter.ax");
                Assert.False(File.Exists(Path.Combine(folder, "Mp4Splitter.ax")));
            }
            finally
            {
                File.Delete("/Mp4Splitter.ax");
            }
        }
    }
}
