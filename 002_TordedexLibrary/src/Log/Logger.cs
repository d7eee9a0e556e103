/*
 * Sends log messages from static severity methods, each switchable at build time, through one
 * shared Logger created on first use. Each message is formatted as the local timestamp, " - ", an
 * optional padded severity tag and the message. The line goes to the debug output, then the
 * console, then every registered listener in the order they were added. Verbose briefly turns the
 * prefix setting off for its own call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Tordedex.Library.Log
{
    public class Logger
    {
        protected List<Action<LogLevel, object>> LogListener; 

        /// <summary>
        /// Enables a log prefix that contains the log level (e.g. INFO or FATAL)
        /// </summary>
        public bool UsePrefix { get; set; }

        /// <summary>
        /// Created on first use by GetInstance, and shared by all the static methods, so the
        /// listener list and UsePrefix apply to every caller.
        /// </summary>
        private static Logger _instance;

        protected Logger()
        {
            UsePrefix = true;

            LogListener = new List<Action<LogLevel, object>>();
        }

        [Conditional("OASE_LOG_VERBOSE")]
        public static void Verbose(object Message)
        {
            // Verbose lines carry no level tag. The old setting is saved and put back so later
            // calls keep the caller's choice.
            var oldValue = GetInstance().UsePrefix;

            GetInstance().UsePrefix = false;
            GetInstance().Log(LogLevel.VERBOSE, Message);
            GetInstance().UsePrefix = oldValue;
        }

        [Conditional("OASE_LOG_DEBUG")]
        public static void Debug(object Message)
        {
            GetInstance().Log(LogLevel.DEBUG, Message);
        }

        [Conditional("OASE_LOG_INFO")]
        public static void Info(object Message)
        {
            GetInstance().Log(LogLevel.INFO, Message);
        }

        [Conditional("OASE_LOG_WARNING")]
        public static void Warning(object Message)
        {
            GetInstance().Log(LogLevel.WARN, Message);
        }

        [Conditional("OASE_LOG_ERROR")]
        public static void Error(object Message)
        {
            GetInstance().Log(LogLevel.ERROR, Message);
        }

        [Conditional("OASE_LOG_FATAL")]
        public static void Fatal(object Message)
        {
            GetInstance().Log(LogLevel.FATAL, Message);
        }

        public static void AddListener(Action<LogLevel, object> listener)
        {
            GetInstance().LogListener.Add(listener); 
        }

        protected static Logger GetInstance()
        {
            return _instance ?? (_instance = new Logger());
        }

        /// <summary>
        /// Each tag is padded to twelve characters so the message text lines up across levels.
        /// </summary>
        protected internal static Dictionary<LogLevel, string> LogLevelPrefix = new Dictionary<LogLevel, string>()
        {
            {LogLevel.VERBOSE, "[VERBOSE]   "},
            {LogLevel.DEBUG, "[DEBUG]     "},
            {LogLevel.INFO, "[INFO]      "},
            {LogLevel.WARN, "[WARNING]   "},
            {LogLevel.ERROR, "[ERROR]     "},
            {LogLevel.FATAL, "[FATAL]     "},
        };

        /// <summary>
        /// Calls to Log are kept only where at least one of these symbols is defined at compile
        /// time.
        /// </summary>
        [Conditional("OASE_LOG_VERBOSE"), Conditional("OASE_LOG_DEBUG"), Conditional("OASE_LOG_INFO"), Conditional("OASE_LOG_WARNING"), Conditional("OASE_LOG_ERROR"), Conditional("OASE_LOG_FATAL")]
        protected internal void Log(LogLevel level, object message)
        {
            // With a prefix, the message is joined by string concatenation, so a null message
            // gives an empty suffix. Without a prefix, Convert.ToString gives the same empty text.
            var text = DateTimeOffset.Now + " - " + (UsePrefix ? (LogLevelPrefix[level] + message) : Convert.ToString(message));

            System.Diagnostics.Debug.WriteLine(text);
            System.Console.WriteLine(text);

            // Listeners receive the fully formatted line, not the raw message.
            foreach (var listener in LogListener) listener(level, text); 
        }
    }
}
