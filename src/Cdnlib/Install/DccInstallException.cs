using System;
using System.Configuration.Install;
using Calbevex.Software.Cdnlib.Util;

namespace Calbevex.Software.Cdnlib.Install
{
    public enum UninstallExceptionValue
    {
        InstallProcessFailed,
        UnexpectedError
    }

    public enum ExecuteProcessExceptionValue
    {
        ExecuteProcess
    }

    /// <summary>
    /// An install failure that writes itself into the install log, when there is one, as it is
    /// created.
    /// </summary>
    public class DccInstallException : InstallException
    {
        public DccInstallException(Enum value, SimpleLogFile logFile, Exception innerException)
            : base(string.Format("{0}: {1}", value, innerException.Message), innerException)
        {
            if (logFile != null)
            {
                logFile.WriteInfo("Error {0}", Message);
            }
        }
    }
}
