/*
 * Runs as an installer class's custom actions and appends progress and errors to a log file under
 * C:\Temp. At commit it first checks the service credentials from the installer parameters against
 * a web endpoint, and a failure there fails the commit. It then grants the Everyone group rights
 * on the install folders and writes the agent settings into options.xml, profiles.xml and
 * UpdaterService.xml; errors in those two steps are logged and do not undo the install. At
 * uninstall it ends running agent processes before the base uninstall. The commit steps read their
 * inputs from Context.Parameters, so the installer must pass InstallDir, MODE and the credential
 * parameters.
 */
using System.ComponentModel;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;
using System.Xml.Linq;
using System.Text.RegularExpressions;
using System.Management;
using System.Windows.Forms;
using Microsoft.Win32;
using System;
using System.Collections.Generic;

namespace CustomActionsPA
{/// <summary>
    /// Summary description for Installer
    /// </summary>
    [RunInstaller(true)]
    public class InstallerPANew : Installer
    {

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// AppendAllText creates a missing log file but not a missing folder, so the folder is made
        /// here before any step writes to the log; CreateDirectory does nothing when the folder
        /// already exists.
        /// </summary>
        public InstallerPANew()
        {
            // This call is required by the Designer.
            InitializeComponent();
            // The log's folder, C:\Temp, may not exist yet.
            Directory.CreateDirectory(Path.GetDirectoryName(@"C:\Temp\ca.log"));
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion

        /// <summary>
        /// Wraps the base install with start, success and failure entries in the log.
        /// </summary>
        public override void Install(System.Collections.IDictionary stateSaver)
        {
            try
            {
                File.AppendAllText(@"C:\Temp\ca.log", "Install started\n");
                base.Install(stateSaver);
                File.AppendAllText(@"C:\Temp\ca.log", "Install succeeded\n");
            }
            catch (Exception ex)
            {
                File.AppendAllText(@"C:\Temp\ca.log",
                    $"Install failed: {ex}\n");
                // Rethrows with the original stack, so the installer framework still sees the
                // failure and rolls the install back; the log entry is only a record.
                throw;
            }
        }

        /// <summary>
        /// The credential check sits outside the try, so its exception fails the commit, while the
        /// folder and settings steps only log their errors.
        /// </summary>
        public override void Commit(System.Collections.IDictionary savedState)
        {
            // оновити глобальну політику протоколів
            System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            // ВИКЛИКАЄМО ЯВНО, А НЕ ЧЕРЕЗ CUSTOM ACTION
            File.AppendAllText(@"C:\Temp\ca.log", "Commit started v2\n");

            // TLS 1.2 is set globally just above so that the HTTPS request in this check can
            // negotiate it.
            ValidateRegCheckCA(savedState);

            try
            {
                // Permissions are set before options.xml is edited; an exception in the first call
                // also skips the second, but the base commit below still runs.
                AssignFolderPriviliges(savedState);
                OptionsXmlCustomizationCA(savedState);
            }
            catch (Exception ex)
            {
                File.AppendAllText(@"C:\Temp\ca.log",
                    $"Commit failed: {ex}\n");
                // DON’T rethrow – so we don’t unravel the install
            }

            // Runs whether or not the customization steps failed.
            base.Commit(savedState);
            File.AppendAllText(@"C:\Temp\ca.log", "Commit finished\n");
        }

        /// <summary>
        /// Only the base rollback runs; nothing that Commit wrote is reverted by this class.
        /// </summary>
        public override void Rollback(System.Collections.IDictionary savedState)
        {
            base.Rollback(savedState);
        }

        public override void Uninstall(System.Collections.IDictionary savedState)
        {
            File.AppendAllText(@"C:\Temp\ca.log", "Uninstall started\n");
            try
            {
                // Agent processes are ended before the base uninstall; a failure is logged and the
                // uninstall goes on.
                KillProcessesCA(savedState);
                // Rule of thumb: last executed is the first in custom actions sequence
            }
            catch (Exception ex)
            {
                File.AppendAllText(@"C:\Temp\ca.log", $"Uninstall failed: {ex}\n");
            }

            base.Uninstall(savedState);
            File.AppendAllText(@"C:\Temp\ca.log", "Uninstall finished\n----------------------------\n");
        }
        /// <summary>
        /// Method performs encrypts message using custom encryption method
        /// </summary>
        /// <param name="input"> Text to be encrypted </param>
        /// <returns> Encrypted text </returns>
        private static string EncryptHyperPass(string input)
        {
            // Walks the input from last to first, XORing each character with 0x13; a result inside
            // 0x41..0x7D is written as is, anything else becomes the marker 0x3D followed by the
            // original, unXORed character. Example: a 3-character input with one character escaped
            // yields 4 output characters, in reverse order.
            char[] inputCharacters = input.ToCharArray();
            // Each escaped character takes two slots, so the output can be up to twice the input
            // length.
            char[] OutputCharacters = new char[1024];

            // Counts the escaped characters so far; added to i it gives the next free slot,
            // because each escape takes one extra slot.
            int nextOutputPosition = 0;
            
            int i;
            for (i = 0; i < inputCharacters.Length; i++)
            {
                char encrypted = (char)(inputCharacters[inputCharacters.Length - i - 1] ^ 0x13);
                bool asciiFlag = false;
                if ((encrypted >= 0x41 && encrypted <= 0x7D))
                {
                    asciiFlag = true;
                }
                if (asciiFlag == false)
                {
                    OutputCharacters[i + nextOutputPosition] = (char)0x3D;
                    OutputCharacters[i + 1 + nextOutputPosition] =
                        inputCharacters[inputCharacters.Length - i - 1];
                    nextOutputPosition++;
                }
                else
                {
                   OutputCharacters[i + nextOutputPosition] = encrypted;
                }
            }
            // The terminating zero follows the last character but lies outside the range copied
            // into the string below.
            OutputCharacters[i + nextOutputPosition] = (char)0x00;

            string output = new string(OutputCharacters, 0, i + nextOutputPosition);

            return output;
        }

        /// <summary>
        /// Hashes the input with the salt text appended using SHA-256, then appends the salt's
        /// UTF-8 bytes to the 32-byte digest and Base64-encodes the result; the same input always
        /// gives the same text. With this 18-byte salt that is 50 bytes, or 68 Base64 characters.
        /// </summary>
        private static string Encrypt256(string input)
        {
            string key = "YOUR_PASSWORD_SALT";
            using (SHA256Managed sha256 = new SHA256Managed())
            {
                var hash = sha256.ComputeHash(Encoding.UTF8.GetBytes(input + key));
                var keyBytes = System.Text.Encoding.UTF8.GetBytes(key);
                byte[] combined = new byte[hash.Length + keyBytes.Length];
                Buffer.BlockCopy(hash, 0, combined, 0, hash.Length);
                Buffer.BlockCopy(keyBytes, 0, combined, hash.Length, keyBytes.Length);
                return Convert.ToBase64String(combined);
            }
        }

        /// <summary>
        /// Method checks Analytics credentials during installation
        /// </summary>
        /// <param name="savedState"></param>
        private void ValidateRegCheckCA(System.Collections.IDictionary savedState)
        {
            // REGISTRATION values starting with auto, such as auto_anonymous, or equal to nocheck
            // skip the online check; both tests lowercase first, so case does not matter.
            var reg_type = Context.Parameters["REGISTRATION"];
            if (reg_type != null)
            {
                if (reg_type.ToLower().IndexOf("auto") == 0 || reg_type.ToLower() == "nocheck")
                    return;
            }

            var s_user = Context.Parameters["ServiceUser"];
            var s_pass = Context.Parameters["ServicePassword"];
            // Only an empty ServiceUser, not a missing one, switches to the username and Password
            // parameters, and the user and password are switched together.
            if (s_user == "")
            {
                s_user = Context.Parameters["username"];
                s_pass = Context.Parameters["Password"];
            }

            var regex = new Regex(@"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,})+)$");
            if (!regex.Match(s_user).Success)
            {
                throw new InstallException("Provided incorrect email.");
            }

            // The body is JSON with Forms authentication; network errors surface as WebException
            // at GetRequestStream or GetResponse and fail the commit.
            var request = (HttpWebRequest)WebRequest.Create("https://service.example/" + "WebAPI/AuthenticationNew");
            request.ContentType = "text/json";
            request.Method = "POST";
            using (var writer = new StreamWriter(request.GetRequestStream()))
            {
                // Backslashes are doubled before quotes are escaped; the reverse order would
                // double the backslash added for each quote. A null password is sent as empty.
                string escapedPass = (s_pass ?? "").Replace("\\", "\\\\").Replace("\"", "\\\"");
                string json = "{\"authenticationMethod\":\"Forms\",\"name\":\"" + s_user + "\",\"password\":\"" + escapedPass + "\"}";
                writer.Write(json);
            }
            // GetResponse throws WebException for error status codes; a success response is
            // accepted only if its body contains token, in any case.
            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            using (StreamReader sr = new StreamReader(response.GetResponseStream()))
            {
                var result = sr.ReadToEnd();
                if (!result.ToLower().Contains("token"))
                {
                    throw new InstallException("Incorrect email or password.");
                }
            }
        }

        /// <summary>
        /// Launch browser to sign in
        /// </summary>
        /// <param name="savedState"></param>
        private void LaunchBrowser(System.Collections.IDictionary savedState)
        {
            // UseShellExecute hands the URL to the shell, which opens it in the default browser
            // instead of treating it as a file to run.
            var url = "https://service.example/" + "www/register/";
            ProcessStartInfo processStart = new ProcessStartInfo(url)
            {
                UseShellExecute = true
            };
            Process.Start(processStart);
        }
        private void KillProcessesCA(System.Collections.IDictionary savedState)
        {
            string[] targetPList = { "TortadorAgent", "PAstate", "TrayNotifier" };
            Process[] processList = Process.GetProcesses();
            // ProcessName has no .exe extension, so the targets are plain names.
            foreach (Process p in processList)
            {
                try
                {
                    foreach (string target in targetPList)
                    {
                        // Matching is by case-sensitive substring, so any process whose name
                        // merely contains a target, for example with a suffix added, is ended too.
                        if (p.ProcessName.IndexOf(target) != -1)
                        {
                            p.Kill();
                            // Waits up to five seconds for the process to end, then carries on
                            // whether or not it has.
                            p.WaitForExit(5000);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Exited or denied: the other processes are still ended.
                    File.AppendAllText(@"C:\Temp\ca.log", $"Ending process {p.Id} failed: {ex.Message}\n");
                }
            }
        }

        /// <summary>
        /// Method updates options.xml file for new build due to installation
        /// </summary>
        /// <param name="savedState"></param>
        private void OptionsXmlCustomizationCA(System.Collections.IDictionary savedState)
        {
            // InstallDir must be given, since Path.Combine throws on null.
            string installDir = Context.Parameters["InstallDir"];
            var optionsPath = Path.Combine(installDir, "options.xml");
            string profilespath = Path.Combine(installDir, "profiles.xml");
            string updateservicepath = Path.Combine(installDir, "UpdaterService.xml");
            if (!Directory.Exists(installDir))
                Directory.CreateDirectory(installDir);

            // This first load only rewrites the log and temp paths and saves; the file is loaded
            // again below for the remaining edits, so these changes are kept.
            XDocument doc = XDocument.Load(optionsPath);
			// changing Log path with the path where the plannsAnalytics is installed
            var _Common = (from xml1 in doc.Descendants( "OPTIONS" ).Elements("COMMON")
                           select xml1).First();

            // Both elements must exist under OPTIONS/COMMON, otherwise the assignment throws
            // NullReferenceException, which Commit logs.
            XElement _LogPath = _Common.Element("LogPath");
            XElement _TempPath = _Common.Element("TempPath");
            _LogPath.Value = _TempPath.Value = installDir;
            // Adds the subfolder with or without a separator depending on a trailing backslash:
            // C:\App\ and C:\App both become C:\App\logs\ and C:\App\temp\.
            _LogPath.Value += (_LogPath.Value.Substring(_LogPath.Value.Length - 1) == @"\") ? "logs\\" : @"\logs\";
            _TempPath.Value += (_TempPath.Value.Substring(_TempPath.Value.Length - 1) == @"\") ? "temp\\" : @"\temp\";

            
            doc.Save(optionsPath);

            
            FileInfo info = new FileInfo(optionsPath);
            if (info.Length >= 0)
            {
                // Update options.xml file - customize user properties
                string set_taskbar_favorite = "no";
                string _server = "https://service.example/";
                var registration = Context.Parameters["REGISTRATION"];
                var enterpriseCode = Context.Parameters["ENTERPRISECODE"];
                var mode = Context.Parameters["MODE"];
                var s_user = Context.Parameters["ServiceUser"];
                var s_pass = Context.Parameters["ServicePassword"];
                var user_id = Context.Parameters["UserID"];
                if (s_user == "")
                {
                    s_user = Context.Parameters["username"];
                    s_pass = Context.Parameters["Password"];
                }

                if (s_pass!="")
                {
                    // Only the Base64 result of Encrypt256 is stored in options.xml, never the
                    // password text; an empty password stays empty.
                    s_pass = Encrypt256(s_pass);
                }

                // Identify agent uniquely
                var searcher = new ManagementObjectSearcher(
                "SELECT * FROM Win32_BaseBoard");
                // If several baseboards are returned the last serial wins; a missing or empty
                // serial becomes a new random GUID, so AgentID then differs on each install.
                var boards = searcher.Get();
                string serial = "";
                foreach (ManagementObject board in boards)
                {
                    serial = (string)board["SerialNumber"];
                }
                if (string.IsNullOrEmpty(serial))
                {
                    Guid guid = Guid.NewGuid();
                    serial = guid.ToString();
                }

                /// Assign AgentID
                XDocument xDoc = XDocument.Load(optionsPath);
                // AgentID must already exist in the template; First throws if it does not.
                xDoc.Descendants("OPTIONS").Elements("PersonalAnalytics").Elements("AgentID").First().Value = serial;

                // A null ENTERPRISECODE also passes this test. REGISTRATION must be present
                // inside, because ToLower is called on it; auto_anonymous additionally adds
                // AnonymousRegistration set to 1.
                if(enterpriseCode != "")
                {
                    xDoc.Descendants("OPTIONS").Elements("PersonalAnalytics").First().Add(new XElement("EnterpriseCode"));
                    xDoc.Descendants("OPTIONS").Elements("PersonalAnalytics").Elements("EnterpriseCode").First().Value = enterpriseCode;
                    if (registration.ToLower() == "auto_anonymous")
                    {
                        xDoc.Descendants("OPTIONS").Elements("PersonalAnalytics").First().Add(new XElement("AnonymousRegistration"));
                        xDoc.Descendants("OPTIONS").Elements("PersonalAnalytics").Elements("AnonymousRegistration").First().Value = "1";
                    }
                }
                // The user entry carries the placeholder ID ToBeFilled and server ID 1;
                // PromptMessages is 0 only when MODE is silent in any case, otherwise 1, and a
                // missing MODE throws at ToLower.
                var user = new XElement("User");
                user.SetAttributeValue("ID", "ToBeFilled");
                user.Add(new XElement("Username", s_user));
                user.Add(new XElement("Password", s_pass));
                user.Add(new XElement("ServerID", "1"));
                if(mode.ToLower() == "silent")
                {
                    user.Add(new XElement("PromptMessages", "0"));
                }
                else
                {
                    user.Add(new XElement("PromptMessages", "1"));
                }
                xDoc.Descendants("OPTIONS").Elements("PersonalAnalytics").First().Add(user);

                // Finds the task named Tray Notifications under the first TASKS element; if none
                // has that name, First throws and the rest of this customization is skipped.
                var tasknode = (from x in xDoc.Descendants("OPTIONS").Elements("TASKS").First().Elements("task")
                                where x.Element("name").Value == "Tray Notifications"
                                select x).First();

                // Only tasks under the first SERVER of the first SERVERS element are visited.
                var serversNode = xDoc.Descendants("OPTIONS").Elements("SERVERS").First().Element("SERVER").Elements("task");
                foreach (XElement serverTask in serversNode)
                {
                    // Errors are swallowed per task, so a server task lacking an ID, Placeholders
                    // or Value element is left as is and the others still update.
                    try
                    {
                        if (serverTask.Attribute("ID").Value == tasknode.Attribute("ID").Value)
                        {
                            // In the server task with the same ID as Tray Notifications, the Value
                            // of placeholder 1 becomes the service URL.
                            serverTask.Element("Placeholders").Elements("Placeholder").Where(x => x.Attribute("ID").Value == "1").First().Element("Value").Value = _server;
                        }
                        else if (set_taskbar_favorite == "yes")
                        {
                            serverTask.Element("LAUNCH").Element("Run").Value = "0";
                        }
                    }
                    catch (Exception) { }
                }

                // OA dates count days as a double, so subtracting 1 marks each server task as last
                // finished one day before now. This loop has no try, so a task without
                // LAUNCH/lastfinishdate stops the customization.
                double d = DateTime.Now.ToOADate() - 1;
                foreach (XElement element in serversNode)
                {
                    element.Element("LAUNCH").Element("lastfinishdate").Value = d.ToString();
                }
                xDoc.Save(optionsPath);

                /// Profiles.xml - customize mail profile user name
                XDocument profilesXml = XDocument.Load(profilespath);
                // Sets the SMTP address of mail profile 1 to the account email; the file is saved
                // inside the loop once per matching profile and not at all if none matches.
                profilesXml.Descendants("PROFILES").Elements("MailSubsystemsSMTP_IMAP").Elements("Profile").ToList<XElement>().ForEach(xElement =>
                {
                    if (xElement.Attribute("ID").Value == "1")
                    {
                        xElement.Elements("SMTP").Elements("SMTPAddress").First().Value = s_user;
                        profilesXml.Save(profilespath);
                    }
                });
            }
            /// UpdateService.xml
            bool update = false;
            // UPDATESCMD takes precedence when non-empty; otherwise UPDATES decides, and only the
            // exact value 1 enables updates.
            var updates_selected = Context.Parameters["UPDATESCMD"];
            if (updates_selected == null || updates_selected == "")
            {
                updates_selected = Context.Parameters["UPDATES"];
            }
            if (updates_selected != null && updates_selected == "1")
            {
                update = true;
            }
            XDocument doc_update = XDocument.Load(updateservicepath);
            var nextscantime = doc_update.Element("OPTIONS").Element("NextScanTime");
            // Enabled updates write 1 and disabled ones 99999; the root must be OPTIONS with a
            // NextScanTime child, or the assignment throws.
            if (update)
            {
                nextscantime.Value = "1";
            }
            else
            {
                nextscantime.Value = "99999";
            }

            doc_update.Save(updateservicepath);
        }

        /// <summary>
        /// Add CA to start agent with every system login
        /// </summary>
        /// <param name="savedState"></param>
        private void StartupRunAnal(System.Collections.IDictionary savedState)
        {
            // The executable name is used as the value name, so running this again overwrites the
            // same entry instead of adding another.
            var fileName = "TortadorAgent.exe";
            string installDir = Context.Parameters["InstallDir"];
            string value = Path.Combine(installDir, fileName);

            // The quotes keep a path with spaces as one token; noservice follows the closing quote
            // as the agent's argument.
            value = "\"" + value + "\"";
            value += " noservice";

            // Writes to the Run key of the account running the installer only, not for every user.
            RegistryKey rkApp = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true);

            if (rkApp != null)
            {
                rkApp.SetValue(fileName, value);
            }
            else
            {
                // If the key is missing it is created and then reopened writable before the value
                // is set.
                rkApp = Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Run");
                rkApp = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true);
                if (rkApp != null)
                {
                    rkApp.SetValue(fileName, value);
                }
            }
        }

        private void StartupStopAnal(System.Collections.IDictionary savedState)
        {
            var fileName = "TortadorAgent.exe";

            RegistryKey rkApp = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true);
            if (rkApp != null)
            {
                // DeleteValue without a flag throws ArgumentException when the entry does not
                // exist, for instance if StartupRunAnal never ran.
                rkApp.DeleteValue(fileName);
            }
        }

        private static SecurityIdentifier GetCurrentUserSID
        {
            // Returns the SID of the account the installer process runs under.
            get { return WindowsIdentity.GetCurrent().User; }
        }

        /// <summary>
        /// Add executable directory to trusted
        /// </summary>
        /// <param name="savedState"></param>
        private void AssignFolderPriviliges(System.Collections.IDictionary savedState)
        {

            List<string> directories_priviliges = new List<string>();
            string installDir = Context.Parameters["InstallDir"];
            // Trailing backslashes are trimmed so the subfolder paths get single separators and
            // the comparison with installDir below matches the first entry exactly.
            installDir = installDir.TrimEnd(new char[] { '\\' });
            directories_priviliges.Add(installDir);
            directories_priviliges.Add(installDir + "\\Temp");
            directories_priviliges.Add(installDir + "\\dc");
            directories_priviliges.Add(installDir + "\\logs");
            directories_priviliges.Add(installDir + "\\backup");
            directories_priviliges.Add(installDir + "\\tasks");

            // Everyone gets read, write, append, attribute, execute and delete rights, inherited
            // by files and subfolders, but not ChangePermissions or TakeOwnership.
            FileSystemAccessRule rule = new FileSystemAccessRule(
                    new SecurityIdentifier(WellKnownSidType.WorldSid, null),
                    FileSystemRights.ReadData | FileSystemRights.WriteData | FileSystemRights.AppendData | FileSystemRights.ReadExtendedAttributes | FileSystemRights.WriteExtendedAttributes | FileSystemRights.ExecuteFile | FileSystemRights.ReadAttributes | FileSystemRights.WriteAttributes | FileSystemRights.Delete | FileSystemRights.ReadPermissions | FileSystemRights.Synchronize,
                    InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit, PropagationFlags.None,
                    AccessControlType.Allow);
            // The install folder holds the program files: Everyone may read and run them, not change them.
            FileSystemAccessRule readRule = new FileSystemAccessRule(
                    new SecurityIdentifier(WellKnownSidType.WorldSid, null),
                    FileSystemRights.ReadAndExecute | FileSystemRights.Synchronize,
                    InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit, PropagationFlags.None,
                    AccessControlType.Allow);

            foreach (var d in directories_priviliges)
            {
                if (string.IsNullOrEmpty(d))
                {
                    continue;
                }

                // Folders that do not exist are skipped rather than created, so a subfolder made
                // later gets only the read rule inherited from the install folder.
                if (!Directory.Exists(d))
                {
                    continue;
                }

                // AddAccessRule merges into the existing ACL, so current entries are kept;
                // SetAccessControl writes it back and needs the right to change the folder's
                // permissions.
                var directorySecurity = Directory.GetAccessControl(d);
                directorySecurity.AddAccessRule(d == installDir ? readRule : rule);
                Directory.SetAccessControl(d, directorySecurity);
            }
        }

        public void ConfigureMailProfile()
        {
            // The outer handler is reached only if logging the inner error itself throws, for
            // example when the log cannot be written; it then shows a message box.
            try
            {
                try
                {
                    var processInfo = new ProcessStartInfo();
                    // Runs MailProfileCreator.exe from the install folder with the arguments
                    // SMTPIMAP IMAP and waits for it with no time limit.
                    var installDirPath = Context.Parameters["InstallDir"].TrimEnd(new char[] { '\\' });
                    processInfo.FileName = installDirPath + "\\" + "MailProfileCreator.exe";
                    processInfo.Arguments = "SMTPIMAP IMAP";
                    using (var p = Process.Start(processInfo))
                    {
                        p.WaitForExit();
                    }
                }
                catch (Exception ex)
                {
                    File.AppendAllText(@"C:\Temp\ca.log", @"mail profile configuration error: " + ex.Message);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Error took place during mail profile configuration. Description: {ex.Message}");
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only on explicit disposal, not from the finalizer
            // path.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }

}
