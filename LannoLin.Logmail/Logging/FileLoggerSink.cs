/*
 * Writes formatted log lines to a text file, appending and flushing one line per call and
 * optionally echoing it to the console. The file path is static and so shared by every instance: a
 * fixed name plus an optional suffix, in a forced directory if one was set, otherwise next to the
 * process executable. The writer is opened lazily on the first accepted message and reopened after
 * SetDirectory or after any write failure. The file size is checked only at that opening, and an
 * oversized file is rotated to a single .old copy.
 */
using System;
using System.IO;
using System.Diagnostics;

namespace LannoLin.Logmail.Logging
{
    public class FileLoggerSink : LoggerSink
    {
        // transient fields:
        private StreamWriter logfile;
        /// <summary>
        /// 100 MiB, i.e. 104,857,600 bytes; it is compared only when the file is opened, so a file
        /// kept open can grow past it.
        /// </summary>
        private readonly long MaximumFileSize = 1024 * 1024 * 100;

        public bool enableConsoleLogging {get;set;}

        public FileLoggerSink()
            : base()
        {
            this.enableConsoleLogging = false;
            this.enabled = true;
        }

        private static string logfileSuffix = "";
        private static string forcedLogDirectory = "";
        public static string LogFileName
        {
            // With suffix "_2" and no forced directory this yields logfile_2.txt in the
            // executable's folder.
            get { return string.IsNullOrEmpty(forcedLogDirectory) ? Path.Combine(Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName), "logfile" + logfileSuffix + ".txt") : Path.Combine(forcedLogDirectory, "logfile" + logfileSuffix + ".txt"); }
        }
        public static string LogFileSuffix
        {
            get { return logfileSuffix; }
            set { logfileSuffix = value; }
        }

        public void SetDirectory(string path)
        {
            forcedLogDirectory = path;

            //force regeneration of log file
            if (logfile != null)
            {
                logfile.Close();
                logfile = null;
            }
        }

        /// <summary>
        /// Real meat of the code: this method is called when logging is 
        /// requested by the client.
        /// </summary>
        public override void Log(LoggingLevel level, string moduleMajor, string moduleMinor, string message, bool isRemote)
        {
            if (!enabled)
            {
                return;
            }
            // The threshold comes from the base class and defaults to Debug; any level whose
            // numeric value is greater is dropped.
            if ((int)level > (int)logMessagesAboveOrEqualToLevel)
                return;

            try
            {
                string mod = string.Empty;
                if (!string.IsNullOrEmpty(moduleMajor))
                {
                    mod += moduleMajor;
                }
                if (!string.IsNullOrEmpty(moduleMinor))
                {
                    mod += "[" + moduleMinor + "]";
                }
                string threadID = AppDomain.GetCurrentThreadId().ToString("D8");
                string logMessage = string.Empty;
                if (!isRemote)
                {
                    // Local lines carry the sortable timestamp, the thread id zero-padded to eight
                    // digits (1234 gives 00001234), the upper-cased level and the module, e.g.
                    // T00001234 WARNING Mail[Save]: text; remote lines put REMOTE in place of the
                    // thread and module.
                    logMessage = DateTime.Now.ToString("s") + " T" + threadID + " " + level.ToString().ToUpper() + " " + mod + ": " + message;
                }
                else
                {
                    logMessage = DateTime.Now.ToString("s") + " REMOTE " + level.ToString().ToUpper() + " " + message;
                }

                if (enableConsoleLogging)
                {
                    Console.WriteLine(logMessage);
                }

                // no matter if console logging or not, the body below should be executed to write the messages to file:
                if (logfile == null)
                {
                    logfile = OpenLogFile();
                }

                logfile.WriteLine(logMessage);
                logfile.Flush();
            }
            catch
            {
                // Any failure drops the message and discards the writer, so the next call reopens
                // the file instead of reusing a broken stream.
                if (logfile != null)
                {
                    logfile.Dispose();
                    logfile = null;
                }
            }
        }
        public override void Log(LoggingLevel level, Exception ex, string moduleMajor, string moduleMinor, bool isRemote)
        {
            this.Log(level, moduleMajor, moduleMinor, this.makeExceptionMessage(ex), isRemote);
        }

        /// <summary>
        /// Checks the log file size before opening and if bigger than
        /// the one specified in MaximumFileSize will rename it and
        /// create a new one.
        /// </summary>
        private StreamWriter OpenLogFile()
        {
            string logFileName = LogFileName;
            try
            {
                var fileInfo = new System.IO.FileInfo(logFileName);

                // FileInfo.Length throws when the file does not exist yet; the empty catch
                // swallows that, and AppendText below creates the file.
                if (fileInfo.Length > MaximumFileSize)
                {
                    string oldFileName = logFileName + ".old";
                    // The previous .old copy is deleted first because File.Move fails when the
                    // destination already exists.
                    if (File.Exists(oldFileName))
                    {
                        File.Delete(oldFileName);
                    }

                    File.Move(logFileName, oldFileName);
                }
            }
            catch
            {
            }

            return File.AppendText(logFileName);
        }
    }
}
