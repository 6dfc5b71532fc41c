/*
 * Drives Installer1 outside an installer host, running Install then Commit with one shared
 * saved-state table.
 */
using System;
using System.Collections;
using System.Configuration.Install;

namespace CustomActionWin
{
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            Installer1 installer = new Installer1();
            installer.Context = new InstallContext();
            // args[0] throws IndexOutOfRangeException when no argument is given.
            installer.Context.Parameters["targ"] = args[0];
            Hashtable savedState = new Hashtable();
            installer.Install(savedState);
            installer.Commit(savedState);
        }
    }
}
