/*
 * Static front end that fans each log call out to a shared list of sinks, which starts with one
 * FileLoggerSink. Calls pass through a private Log overload that holds a single lock while every
 * sink writes, so lines from different threads are not interleaved. Some overloads derive the
 * module name from the call stack. A global level exists alongside each sink's own level: the
 * four-argument Log checks the global one first, while every other entry point relies on the
 * sinks' own filters.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace LannoLin.Logmail.Logging
{
    public static class Logger
    {
        public static IList<ILoggerSink> Sinks
        {
            // Returns the live list, not a copy; sinks added through it receive later calls, but
            // the lock is held only while logging iterates over it.
            get { return sinks; }
        }

        private static object loglock = new object();
        private static List<ILoggerSink> sinks = new List<ILoggerSink>();

        static Logger()
        {
            // initialize default sinks
            sinks.Add(new FileLoggerSink());
        }

        public static TModel GetSink<TModel>() where TModel : class, ILoggerSink
        {
            foreach (ILoggerSink sink in sinks)
            {
                // Returns the first registered sink whose runtime type is TModel or derives from
                // it, or null if none matches.
                if (typeof(TModel).IsAssignableFrom(sink.GetType()))
                {
                    return sink as TModel;
                }
            }

            return null;
        }
        public static void LogRemote(LoggingLevel level, string message)
        {
            Log(level, null, null, message, true);
        }

        public static void LogMethod(LoggingLevel level, string message)
        {
            string method = "UNKNOWN";
            try
            {
                //General method name: use the second frame, the one above this one:
                for (int i = 1; i < 4; i++)
                {
                    StackFrame calledMethodStackFrame = new StackFrame(i, false);
                    if (calledMethodStackFrame != null)
                    {
                        MethodBase methodBase = calledMethodStackFrame.GetMethod();
                        if (null != methodBase && !methodBase.Name.StartsWith("Log"))
                        {
                            method = methodBase.DeclaringType.Name + "." + methodBase.Name;
                            break;
                        }
                    }
                }
            }
            catch
            {
            }
            Log(level, method, null, message, false);
        }

        /// <summary>
        /// The initial Warning value is not pushed to the sinks, so they keep their own threshold
        /// until the property setter runs; assigning this public field directly also bypasses that
        /// propagation.
        /// </summary>
        public static LoggingLevel _LogMessagesAboveOrEqualToLevel = LoggingLevel.Warning;
        public static LoggingLevel LogMessagesAboveOrEqualToLevel
        {
            get { return _LogMessagesAboveOrEqualToLevel; }
            set
            {
                _LogMessagesAboveOrEqualToLevel = value;
                // Only sinks present at assignment time receive the new level.
                foreach (ILoggerSink sink in Sinks)
                {
                    sink.LogMessagesAboveOrEqualToLevel = _LogMessagesAboveOrEqualToLevel;
                }
            }
        }

        /// <summary>
        /// Logging of message from an specified object.
        /// </summary>
        public static void Log(LoggingLevel level, string moduleMajor, string moduleMinor, string message)
        {
            // The sinks compare again against their own level, so a message must pass both checks.
            if ((int)level > (int)LogMessagesAboveOrEqualToLevel)
                return;

            Log(level, moduleMajor, moduleMinor, message, false);
        }

        private static void Log(LoggingLevel level, string moduleMajor, string moduleMinor, string message, bool isRemote)
        {
            lock (loglock)
            {
                foreach (ILoggerSink sink in sinks)
                {
                    sink.Log(level, moduleMajor, moduleMinor, message, isRemote);
                }
            }
        }

        /// <summary>
        /// Logging of message without specifying any object.
        /// </summary>
        public static void Log(LoggingLevel level, string message)
        {
            Log(level, null, null, message, false);
        }

        /// <summary>
        /// Logging of exception.
        /// </summary>
        public static void Log(LoggingLevel level, System.Exception e)
        {
            lock (loglock)
            {
                foreach (ILoggerSink sink in sinks)
                {
                    sink.Log(level, e, null, null, false);
                }
            }
        }

        /// <summary>
        /// Logging of message with name of class which uses logger.
        /// </summary>
        public static void Log(LoggingLevel level, string moduleMajor, string message)
        {
            Log(level, moduleMajor, null, message, false);
        }

        /// <summary>
        /// Logging of exception folowed by method name.
        /// </summary>
        public static void LogMethodName(LoggingLevel level, System.Exception e)
        {
            // Frame 2 is the caller of LogMethodName (0 is GetMethodName, 1 is LogMethodName); if
            // that caller's name starts with "Log", UNKNOWN is logged, because no further frames
            // are searched.
            Log(level, GetMethodName(2), null, "Exception thrown: " + e.GetType().ToString() + " message: " + e.Message + " trace:\r\n" + e.StackTrace, false);
        }

        /// <summary>
        /// Logging of message folowed by method name.
        /// </summary>
        public static void LogMethodName(LoggingLevel level, string message)
        {
            Log(level, GetMethodName(2), null, message, false);
        }

        private static string GetMethodName(int frameIndex)
        {
            // identify the method name at the given call stack frame
            string method = "UNKNOWN";
            try
            {
                StackFrame calledMethodStackFrame = new StackFrame(frameIndex, false);
                if (calledMethodStackFrame != null)
                {
                    MethodBase methodBase = calledMethodStackFrame.GetMethod();
                    if (null != methodBase && !methodBase.Name.StartsWith("Log"))
                    {
                        method = methodBase.DeclaringType.Name + "." + methodBase.Name;
                    }
                }
            }
            catch
            {

            }
            return method;
        }

        public static void SetLoggingSinksEnabled(bool fileLogEnabled, bool gibraltarLogEnabled, bool eventLogEnabled, bool consoleLogEnabled)
        {
            foreach (ILoggerSink sink in Sinks)
            {
                // Only FileLoggerSink sinks are changed; each receives the file flag as Enabled
                // and the console flag.
                if (sink is FileLoggerSink)
                {
                    sink.Enabled = fileLogEnabled;
                    FileLoggerSink fileSink = (FileLoggerSink)sink;
                    fileSink.enableConsoleLogging = consoleLogEnabled;
                }
            }
        }
    }
}
