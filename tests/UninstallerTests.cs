/*
 * Runs the removal installer's Uninstall the way the host does, against a fresh temp folder and
 * with stub commands first on PATH, then checks the install log it leaves. The folder holds both
 * the service state file and, in most tests, the log. Dispose deletes it after each test. The
 * tests cover stopping and deleting the service, carrying on when the service is absent or the
 * commands cannot start, running with no log folder, failing with no context, and the version
 * attributes.
 */
using System;
using System.Collections;
using System.Configuration.Install;
using System.IO;
using System.Reflection;
using Calbevex.Software.Cdnlib.Install;
using Xunit;

namespace Calbevex.DccLS_Uninstall.Tests
{
    public class UninstallerTests : IDisposable
    {
        /// <summary>
        /// Climbs four folders up from the test output folder, so it depends on the build output
        /// layout.
        /// </summary>
        private static readonly string Stubs = Path.GetFullPath(Path.Combine(
            AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "stubs"));
        /// <summary>
        /// xUnit builds a new instance per test, so each test gets its own empty random folder.
        /// </summary>
        private readonly string folder = Directory.CreateDirectory(
            Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        public void Dispose()
        {
            // Recursive, so the log, the service file and the nested install folder go with it.
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Runs Uninstall as the host does, for an assembly in assemblyFolder, with the DccLS
        /// service in the given state (none when null) and pathFirst first on PATH; returns the
        /// install log, or null when there is none.
        /// </summary>
        private string Uninstall(string assemblyFolder, string pathFirst, string serviceState)
        {
            Environment.SetEnvironmentVariable("SERVICES_DIR", folder);
            // The service state is a file named DccLS in SERVICES_DIR; with null no file is
            // written, so the service looks absent.
            if (serviceState != null) File.WriteAllText(Path.Combine(folder, "DccLS"), serviceState);
            string path = Environment.GetEnvironmentVariable("PATH");
            // Prepending makes net and sc in pathFirst win over same-named commands later on PATH.
            Environment.SetEnvironmentVariable("PATH", pathFirst + Path.PathSeparator + path);
            try
            {
                Uninstaller1 uninstaller = new Uninstaller1();
                uninstaller.Context = new InstallContext(null, new string[0]);
                uninstaller.Context.Parameters["assemblypath"] =
                    Path.Combine(assemblyFolder, "DccLS_Uninstall.dll");
                uninstaller.Uninstall(new Hashtable());
            }
            finally
            {
                // Restored in finally, so a throwing Uninstall does not leak the stub path into
                // later tests.
                Environment.SetEnvironmentVariable("PATH", path);
            }
            // The log is sought under assemblyFolder plus \install; a missing file yields null,
            // which the log-folder test expects.
            string log = Path.Combine(assemblyFolder + @"\install", "InstallLog.txt");
            return File.Exists(log) ? File.ReadAllText(log) : null;
        }

        [Fact]
        public void UninstallStopsAndDeletesDccLS()
        {
            string log = Uninstall(folder, Stubs, "RUNNING");
            Assert.False(File.Exists(Path.Combine(folder, "DccLS")));
            Assert.Contains("Execute command: \"net\" stop DccLS", log);
            Assert.Contains("output line: The DccLS service was stopped successfully.", log);
            Assert.Contains("Execute command: \"sc\" delete DccLS", log);
            Assert.Contains("output line: DeleteService SUCCESS", log);
        }

        [Fact]
        public void UninstallGoesOnWhenDccLSIsGone()
        {
            string log = Uninstall(folder, Stubs, null);
            Assert.Contains("output line: The DccLS service is not installed.", log);
            Assert.Contains("output line: DeleteService FAILED: the DccLS service does not exist.", log);
        }

        [Fact]
        public void UninstallLogsTheErrorWhenNetAndScCannotBeStarted()
        {
            // folder holds no net or sc, so starting them is expected to fail and be logged as
            // ExecuteProcess, yet the sc delete step must still run.
            string log = Uninstall(folder, folder, "RUNNING");
            Assert.Contains("Error ExecuteProcess: ", log);
            Assert.Contains("Execute command: \"sc\" delete DccLS", log);
        }

        [Fact]
        public void UninstallDeletesDccLSWhenTheLogFolderCannotBeCreated()
        {
            // A regular file used as a parent makes the log folder impossible to create; removal
            // must still delete the service.
            string regularFile = Path.Combine(folder, "file");
            File.WriteAllText(regularFile, "");
            Assert.Null(Uninstall(Path.Combine(regularFile, "bin"), Stubs, "RUNNING"));
            Assert.False(File.Exists(Path.Combine(folder, "DccLS")));
        }

        [Fact]
        public void UninstallWithoutContextLeavesAsDccInstallException()
        {
            // With no Context set, the message is "UnexpectedError: " followed by the inner
            // NullReferenceException text, as DccInstallException formats it.
            DccInstallException e = Assert.Throws<DccInstallException>(
                () => new Uninstaller1().Uninstall(new Hashtable()));
            // Mono's InstallException drops its inner exception, so the message carries the error.
            Assert.StartsWith("UnexpectedError: Object reference not set", e.Message);
        }

        [Fact]
        public void AssemblyCarriesVersionInfo()
        {
            Assembly assembly = typeof(Uninstaller1).Assembly;
            // AssemblyInfo takes both attributes from VersionInfo.
            Assert.Equal(VersionInfo.Version, assembly.GetName().Version.ToString());
            Assert.Equal(VersionInfo.ProductName,
                assembly.GetCustomAttribute<AssemblyProductAttribute>().Product);
        }
    }
}
