/*
 * Removes the DccLS Windows service when the assembly is uninstalled through the .NET installer
 * framework. Uninstall runs the base uninstall, tries to open a log file next to the assembly,
 * then stops the service with net and deletes it with sc, each through ExecuteProcess. Logging is
 * optional throughout, and a null log file just skips writes. Command failures are swallowed, so
 * uninstall continues even if the service is already gone, while other errors leave as
 * DccInstallException.
 */
using System;
using System.Collections;
using System.Configuration.Install;
using Calbevex.Software.Cdnlib.Install;
using Calbevex.Software.Cdnlib.Util;
using System.Diagnostics;
using System.IO;
using System.ComponentModel;

namespace Calbevex.DccLS_Uninstall
{
    [RunInstaller(true)]
    public class Uninstaller1 : Installer
    {
        /// <summary>
        /// Service name passed to both net stop and sc delete.
        /// </summary>
        private const string DccLS = "DccLS";
        private IContainer components;
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion
        public Uninstaller1()
        {
            InitializeComponent();
        }


        public override void Uninstall(IDictionary savedState)
        {
            SimpleLogFile logFile = null;
            try
            {
                // The assemblypath context parameter holds the installed assembly's full path, and
                // its folder is the base for the log directory: C:\App\x.dll gives C:\App\install.
                string uninstallPath = Path.GetDirectoryName(Context.Parameters["assemblypath"]);
                base.Uninstall(savedState);
                try
                {
                    // create install log file
                    logFile = new SimpleLogFile(uninstallPath + @"\install", "InstallLog.txt");
                }
                catch (Exception)
                {
                    // no installation logging available: ignore exceptions
                }
                UninstallService(DccLS, logFile);
            }
            catch (DccInstallException)
            {
                // Errors that are already DccInstallException pass through unchanged, so they are
                // not wrapped twice.
                throw;
            }
            catch (InstallException ie)
            {
                new DccInstallException(UninstallExceptionValue.InstallProcessFailed,
                    logFile, ie);
                throw;
            }
            catch (Exception e)
            {
                // Any other error is wrapped along with the log file, which is still null if it
                // could not be created.
                throw new DccInstallException(UninstallExceptionValue.UnexpectedError,
                    logFile, e);
            }
        }

        private void StopService(string serviceName, SimpleLogFile logFile)
        {
            ExecuteProcess(
                "net", string.Format("stop {0}", serviceName),
                logFile, false);
        }

        private void UninstallService(string serviceName, SimpleLogFile logFile)
        {
            // Stopping comes first because sc delete on a running service only marks it for
            // deletion until it stops.
            StopService(serviceName, logFile);
            ExecuteProcess(
                "sc", string.Format("delete {0}", serviceName),
                logFile, false);
        }

        private string[] ExecuteProcess(string programToExecute,
            string commandLineArguments, SimpleLogFile logFile, bool throwOnFailure)
        {
            try
            {
                // Quoting keeps a program path that contains spaces as a single file name.
                programToExecute = string.Format("\"{0}\"", programToExecute);
                if (logFile != null)
                {
                    logFile.WriteInfo(
                        "Execute command: {0} {1}",
                        programToExecute, commandLineArguments);
                }

                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.UseShellExecute = false;
                startInfo.RedirectStandardOutput = true;
                startInfo.FileName = programToExecute;
                startInfo.Arguments = commandLineArguments;
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                Process process = Process.Start(startInfo);
                string[] output;
                try
                {
                    // Output is read to the end before WaitForExit, so the child cannot block on a
                    // full pipe while this thread waits.
                    string result = process.StandardOutput.ReadToEnd();
                    process.WaitForExit();
                    // Splitting on '\n' leaves any '\r' on each line; the trim below drops blank
                    // lines and the empty last entry.
                    output = result.Split('\n');
                }
                finally
                {
                    if (process != null)
                        process.Dispose();
                }

                if (logFile != null)
                {
                    foreach (string line in output)
                    {
                        if (line.Trim() != "")
                        {
                            logFile.WriteInfo("output line: {0}", line);
                        }
                    }
                }
                return output;
            }
            catch (Exception e)
            {
                DccInstallException die = new DccInstallException(
                    ExecuteProcessExceptionValue.ExecuteProcess, logFile, e);
                // Only exceptions count as failure, because the exit code is not checked. With
                // throwOnFailure false, as both callers pass, a failure returns null.
                if (throwOnFailure) throw die;
                return null;
            }
        }

    }
}
