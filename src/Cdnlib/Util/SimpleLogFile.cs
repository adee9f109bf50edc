using System;
using System.IO;

namespace Calbevex.Software.Cdnlib.Util
{
    /// <summary>
    /// A plain text log file: each WriteInfo appends one timestamped line.
    /// </summary>
    public class SimpleLogFile
    {
        private readonly string filePath;

        /// <summary>
        /// Creates the log file, and its folder when missing; an existing log is appended to.
        /// </summary>
        public SimpleLogFile(string folder, string fileName)
        {
            Directory.CreateDirectory(folder);
            filePath = Path.Combine(folder, fileName);
            File.AppendAllText(filePath, "");
        }

        public void WriteInfo(string format, params object[] args)
        {
            File.AppendAllText(filePath, string.Format("{0:yyyy-MM-dd HH:mm:ss} INFO {1}{2}",
                DateTime.Now, string.Format(format, args), Environment.NewLine));
        }
    }
}
