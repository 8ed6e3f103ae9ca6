/*
 * Defines a log that keeps typed entries in an EventList, so adding an entry raises DataChanged
 * for listeners. Each entry carries a creation timestamp, a message and a fixed color per kind:
 * red for errors, blue for messages, yellow for warnings.
 */
using System;
using System.Drawing;

namespace Fiskal.Logs
{
    public class ErrorLog : Log<LogError>
    {
        public ErrorLog( string logFile ) : base( logFile )
        {
        }
    }

    public class Log<T> where T : LogEntry
    {
        public LogEntryList<T> Entries { get; } = new LogEntryList<T>();

        private string logFile;

        public Log( string logFile )
        {
            this.logFile = logFile;
        }

        public virtual void AddEntry( T entry )
        {
            Entries.Add(entry);
        }
    }

    public abstract class LogEntry
    {
        public abstract Color Color { get; }

        public string Message
        {
            get => message;
            // Null assignments are ignored, so Message keeps its previous value and starts as "".
            protected set { if (value != null) message = value; }
        }

        public DateTime TimeStamp { get => dt; protected set => dt = value; }

        /// <summary>
        /// Set when the entry object is created; TimeStamp reads and writes this same field.
        /// </summary>
        private DateTime dt = DateTime.Now;
        private string message = "";

        public override string ToString()
        {
            return $"{dt.ToString()}: {Message}";
        }
    }

    public class LogEntryList<T> : List.EventList<T> where T : LogEntry
    {
    }

    public class LogError : LogEntry
    {
        public int ErrorCode { get; }

        public LogError( int errorCode, string message )
        {
            ErrorCode = errorCode;
            Message = message;
        }

        public override Color Color => Color.Red;

        public override string ToString()
        {
            // Prefixes the base text with the code. For example, code 5 gives "(Error 5)
            // <timestamp>: <message>".
            return string.Format("(Error {0}) {1}", ErrorCode, base.ToString());
        }
    }

    public class LogMessage : LogEntry
    {
        public LogMessage( string message )
        {
            Message = message;
        }

        public override Color Color => Color.Blue;
    }

    public class LogWarning : LogEntry
    {
        public LogWarning( string message )
        {
            Message = message;
        }

        public override Color Color => Color.Yellow;
    }
}
