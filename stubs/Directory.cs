// Stand-in for Windows folder ACLs, which Mono does not support: for InstallerPANew's code this
// class takes the place of System.IO.Directory, and the Allow rules for Everyone become the
// "others" permission bits of the folder.
using System.Diagnostics;
using System.Security.AccessControl;
using System.Security.Principal;

namespace CustomActionsPA
{
    static class Directory
    {
        public static bool Exists(string path) => System.IO.Directory.Exists(path);

        public static System.IO.DirectoryInfo CreateDirectory(string path) => System.IO.Directory.CreateDirectory(path);

        public static DirectorySecurity GetAccessControl(string path) => new DirectorySecurity();

        public static void SetAccessControl(string path, DirectorySecurity security)
        {
            var everyone = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
            var rights = (FileSystemRights)0;
            foreach (FileSystemAccessRule rule in security.GetAccessRules(true, false, typeof(SecurityIdentifier)))
            {
                if (rule.AccessControlType == AccessControlType.Allow && rule.IdentityReference == everyone)
                    rights |= rule.FileSystemRights;
            }
            string bits = ((rights & FileSystemRights.ReadData) != 0 ? "r" : "")
                + ((rights & FileSystemRights.WriteData) != 0 ? "w" : "")
                + ((rights & FileSystemRights.ExecuteFile) != 0 ? "x" : "");
            if (bits == "")
                return;
            using (var chmod = Process.Start("chmod", "o+" + bits + " \"" + path.Replace('\\', '/') + "\""))
            {
                chmod.WaitForExit();
            }
        }
    }
}
