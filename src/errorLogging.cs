using System;
using System.IO;

namespace PelvaVik
{
    public static class errorLogging
    {
        /// <summary>
        /// Appends the time and the exception's type, message and stack trace to the file, creating
        /// it when missing.
        /// </summary>
        public static void LogError(string file, Exception ex)
        {
            File.AppendAllText(file, DateTime.Now + " " + ex + Environment.NewLine + Environment.NewLine);
        }
    }
}
