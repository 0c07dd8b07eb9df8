/*
 * Tests InstallerPANew by building it through InstallHost.Program.Installer, as the host does,
 * then running Install, Commit, Rollback, Uninstall or ConfigureMailProfile and checking the
 * files, folder modes, processes and log that remain. xUnit makes a new instance for each test, so
 * every test gets its own random temp folder holding the three shipped XML files, which Dispose
 * deletes. LogAfter shows a test only the log text its own action appended.
 */
using System;
using System.Collections;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using CustomActionsPA;
using Xunit;

namespace Tests
{
    // The installer's Context is filled as examples/InstallHost fills it from the MSI's parameters;
    // the install folder holds the XML files that PAlogin's build ships.
    public class InstallerTests : IDisposable
    {
        const string Log = @"C:\Temp\ca.log";
        readonly string installDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public InstallerTests()
        {
            Directory.CreateDirectory("C:/Temp");
            Directory.CreateDirectory(installDir);
            foreach (var file in new[] { "options.xml", "profiles.xml", "UpdaterService.xml" })
                File.Copy(file, Path.Combine(installDir, file));
        }

        public void Dispose() => Directory.Delete(installDir, true);

        // Later arguments take the place of the defaults of the same name.
        InstallerPANew Installer(params string[] args) => InstallHost.Program.Installer(new[]
        {
            "/InstallDir=" + installDir + "\\", "/REGISTRATION=auto_anonymous", "/ENTERPRISECODE=ACME-1",
            "/MODE=silent", "/ServiceUser=ann@example.com", "/ServicePassword=secret",
            "/username=bob@example.com", "/Password=hunter2", "/UserID=", "/UPDATES=1"
        }.Concat(args).ToArray());

        static void InstallAndCommit(InstallerPANew installer)
        {
            var state = new Hashtable();
            installer.Install(state);
            installer.Commit(state);
        }

        static string LogAfter(Action action)
        {
            // The length before the action marks where the action's text begins; a log that does
            // not exist yet counts as empty, so all of it is returned.
            long length = File.Exists(Log) ? new FileInfo(Log).Length : 0;
            action();
            using (var log = File.OpenRead(Log))
            {
                log.Position = length;
                return new StreamReader(log).ReadToEnd();
            }
        }

        XElement Load(string file) => XElement.Load(Path.Combine(installDir, file));

        [Fact]
        public void InstallLogsItsSuccess()
        {
            // Deletes the folder the constructor made, so Install has to run without it and still
            // log its success.
            Directory.Delete("C:/Temp", true);
            Assert.Contains("Install succeeded", LogAfter(() => Installer().Install(new Hashtable())));
        }

        [Fact]
        public void CommitOpensTheFoldersAndCustomizesTheFiles()
        {
            var logs = Path.Combine(installDir, "logs");
            Directory.CreateDirectory(logs);
            // Closing both folders to everyone but the owner makes the later modes show exactly
            // what Commit adds for others.
            PAloginTests.Output("chmod", "700 " + installDir + " " + logs);

            InstallAndCommit(Installer());

            Assert.Equal("705\n707\n", PAloginTests.Output("stat", "-c %a " + installDir + " " + logs).output);
            var options = Load("options.xml");
            // The InstallDir default ends in a backslash, and the expected paths continue it with
            // backslashes.
            Assert.Equal(installDir + "\\logs\\", options.Element("COMMON").Element("LogPath").Value);
            Assert.Equal(installDir + "\\temp\\", options.Element("COMMON").Element("TempPath").Value);
            var analytics = options.Element("PersonalAnalytics");
            Assert.NotEqual("", analytics.Element("AgentID").Value);
            Assert.Equal("ACME-1", analytics.Element("EnterpriseCode").Value);
            Assert.Equal("1", analytics.Element("AnonymousRegistration").Value);
            var user = analytics.Element("User");
            Assert.Equal("ann@example.com", user.Element("Username").Value);
            // The stored password must be neither empty nor the plain ServicePassword.
            Assert.DoesNotContain(user.Element("Password").Value, new[] { "", "secret" });
            Assert.Equal("1", user.Element("ServerID").Value);
            Assert.Equal("0", user.Element("PromptMessages").Value);
            var serverTask = options.Element("SERVERS").Element("SERVER").Element("task");
            Assert.Equal("https://service.example/", serverTask.Element("Placeholders").Element("Placeholder").Element("Value").Value);
            Assert.NotEqual("", serverTask.Element("LAUNCH").Element("lastfinishdate").Value);
            Assert.Equal("ann@example.com", Load("profiles.xml").Descendants("SMTPAddress").Single().Value);
            Assert.Equal("1", Load("UpdaterService.xml").Element("NextScanTime").Value);
        }

        [Fact]
        public void CommitFollowsTheOtherParameters()
        {
            InstallAndCommit(Installer("/ENTERPRISECODE=", "/ServiceUser=", "/MODE=full", "/UPDATES="));

            var analytics = Load("options.xml").Element("PersonalAnalytics");
            // An empty enterprise code leaves out both elements rather than writing them empty.
            Assert.Null(analytics.Element("EnterpriseCode"));
            Assert.Null(analytics.Element("AnonymousRegistration"));
            // With ServiceUser empty, the username parameter is used for the account and for the
            // mail profile.
            Assert.Equal("bob@example.com", analytics.Element("User").Element("Username").Value);
            Assert.Equal("1", analytics.Element("User").Element("PromptMessages").Value);
            Assert.Equal("bob@example.com", Load("profiles.xml").Descendants("SMTPAddress").Single().Value);
            Assert.Equal("99999", Load("UpdaterService.xml").Element("NextScanTime").Value);
        }

        // The account of stubs/sign-in/accounts, checked by the sign-in stand-in.
        [Fact]
        public void CommitPassesTheRegistrationCheckWithTheAccount()
        {
            // An empty REGISTRATION, instead of auto_anonymous, makes Commit run the registration
            // check with the default ServiceUser and ServicePassword.
            InstallAndCommit(Installer("/REGISTRATION="));

            Assert.Equal("ann@example.com", Load("options.xml").Element("PersonalAnalytics").Element("User").Element("Username").Value);
        }

        [Theory]
        [InlineData("ann.example.com", "secret", "Provided incorrect email.")]
        [InlineData("ann@example.com", "wrong", "Incorrect email or password.")]
        [InlineData("ann@example.info", "secret", "Incorrect email or password.")]
        public void CommitRefusesWhatTheRegistrationCheckRejects(string user, string password, string message)
        {
            var installer = Installer("/REGISTRATION=", "/ServiceUser=" + user, "/ServicePassword=" + password);

            // The refusal reaches the caller as an InstallException that carries the check's
            // message.
            Assert.Equal(message, Assert.Throws<InstallException>(() => InstallAndCommit(installer)).Message);
            // The shipped file's empty NextScanTime is unchanged, so the refusal came before
            // UpdaterService.xml was customized.
            Assert.Equal("", Load("UpdaterService.xml").Element("NextScanTime").Value);
        }

        // Mono's base.Rollback does nothing; the .NET Framework's refuses a state that Install did not fill.
        [Fact]
        public void RollbackTakesTheStateOfInstall()
        {
            var installer = Installer();
            var state = new Hashtable();
            installer.Install(state);

            Assert.Null(Record.Exception(() => installer.Rollback(state)));
        }

        [Fact]
        public void UninstallEndsTheTrayNotifier()
        {
            var tray = Path.Combine(installDir, "TrayNotifier");
            // /bin/sleep under the notifier's name gives a process that keeps running for 60
            // seconds unless Uninstall ends it.
            File.Copy("/bin/sleep", tray);
            using (var process = Process.Start(new ProcessStartInfo(tray, "60") { UseShellExecute = false }))
            {
                Assert.Contains("Uninstall finished", LogAfter(() => Installer().Uninstall(new Hashtable())));
                // True only if the process exited within five seconds.
                Assert.True(process.WaitForExit(5000));
            }
        }

        [Fact]
        public void ConfigureMailProfileRunsTheCreator()
        {
            File.Copy("MailProfileCreator.exe", Path.Combine(installDir, "MailProfileCreator.exe"));

            Installer().ConfigureMailProfile();

            Assert.Equal("SMTPIMAP IMAP\n", File.ReadAllText(Path.Combine(installDir, "mailprofile.log")));
        }

        [Fact]
        public void ConfigureMailProfileLogsAMissingCreator()
        {
            // Nothing is copied, so the install folder has no creator; the call must log the error
            // rather than throw, or LogAfter would pass the exception on.
            Assert.Contains("mail profile configuration error", LogAfter(() => Installer().ConfigureMailProfile()));
        }
    }
}
