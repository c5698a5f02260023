/*
 * Defines a pluggable log destination with an on/off switch, a level threshold and two Log
 * overloads, one for text and one for an exception.
 */
using System;

namespace LannoLin.Logmail.Logging
{
    public interface ILoggerSink
    {
        LoggingLevel LogMessagesAboveOrEqualToLevel { get; set; }
        bool Enabled { get; set; }
        void Log(LoggingLevel level, string moduleMajor, string moduleMinor, string message, bool isRemote);
        void Log(LoggingLevel level, Exception ex, string moduleMajor, string moduleMinor, bool isRemote);
    }

    /// <summary>
    /// Values run from 0 for Always to 5 for Default, in declaration order.
    /// </summary>
    public enum LoggingLevel
    {
        Always,
        Error,
        Warning,
        Info,
        Debug,
        Default
    }
}
