/*
 * Base class for sinks that holds the enabled flag, which starts false, and the level threshold,
 * which starts at Debug, and leaves both Log overloads to subclasses.
 */
using System;

namespace LannoLin.Logmail.Logging
{
    public abstract class LoggerSink : ILoggerSink
    {
        public LoggingLevel LogMessagesAboveOrEqualToLevel
        {
            get { return logMessagesAboveOrEqualToLevel; }
            set { logMessagesAboveOrEqualToLevel = value; }
        }

        /// <summary>
        /// Subclasses must switch this on themselves; FileLoggerSink does so in its constructor.
        /// </summary>
        protected bool enabled = false;
        public bool Enabled
        {
            get
            {
                return enabled;
            }
            set
            {
                enabled = value;
            }
        }

        protected LoggingLevel logMessagesAboveOrEqualToLevel = LoggingLevel.Debug;

        public abstract void Log(LoggingLevel level, string moduleMajor, string moduleMinor, string message, bool isRemote);
        public abstract void Log(LoggingLevel level, Exception ex, string moduleMajor, string moduleMinor, bool isRemote);

        public string makeExceptionMessage(Exception e)
        {
            // Expects a non-null exception; the stack trace follows on a new line after a single
            // space.
            return "Exception thrown: " + e.GetType().ToString() + " message: " + e.Message + " trace:\r\n " + e.StackTrace;
        }
    }
}
