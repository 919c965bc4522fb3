// Stand-in for the maker's shared library Common.Business.Components: only the members this project calls.
using System;
using System.IO;

namespace Common.Business.Components
{
    /// <summary>Appends errors to a log file.</summary>
    public static class CommonLogger
    {
        /// <summary>Appends a timestamped line with the exception to the file.</summary>
        public static void LogToFile(string fileName, Exception ex)
        {
            File.AppendAllText(fileName, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + ex + Environment.NewLine);
        }
    }
}
