/*
 * Defines logging calls at four severities, each taking an optional prefix, with warnings and
 * errors also taking an optional exception.
 */
using System;

namespace Britelio.Logging
{
    /// <summary>
    /// Each level is a distinct bit, so levels can be combined bitwise; All sets all sixteen bits
    /// of the ushort and so covers every level.
    /// </summary>
    public enum LogLevel : ushort
    {
        Debug = 1,
        Info = 2,
        Warning = 4,
        Error = 8,
        All = 0xFFFF
    }

    public interface ILogger
    {
        void Debug(string debugMessage);
        void Debug(string prefix, string debugMessage);

        void Info(string infoMessage);
        void Info(string prefix, string infoMessage);

        void Warning(string warningMessage);
        void Warning(string prefix, string warningMessage);
        void Warning(string warningMessage, Exception exception);
        void Warning(string prefix, string warningMessage, Exception exception);

        void Error(string errorMessage);
        void Error(string prefix, string errorMessage);
        void Error(string errorMessage, Exception exception);
        void Error(string prefix, string errorMessage, Exception exception);
    }
}
