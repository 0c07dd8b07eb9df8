// Stand-in for the host of CustomActionsPA, Windows Installer: it does the host's part and no more.
using System.Collections;
using System.Configuration.Install;
using CustomActionsPA;

namespace InstallHost
{
    public class Program
    {
        /// <summary>
        /// Creates the installer with a Context filled from /KEY=value arguments, values as they are,
        /// as the MSI's CustomActionData hands them
        /// </summary>
        public static InstallerPANew Installer(string[] args)
        {
            var context = new InstallContext();
            foreach (var arg in args)
            {
                int equals = arg.IndexOf('=');
                if (arg.StartsWith("/") && equals > 0)
                    context.Parameters[arg.Substring(1, equals - 1)] = arg.Substring(equals + 1);
            }
            return new InstallerPANew { Context = context };
        }

        static void Main(string[] args)
        {
            var installer = Installer(args);
            var state = new Hashtable();
            if (args.Length > 0 && args[0] == "/u")
            {
                installer.Uninstall(state);
                return;
            }
            try
            {
                installer.Install(state);
            }
            catch
            {
                installer.Rollback(state);
                throw;
            }
            installer.Commit(state);
        }
    }
}
