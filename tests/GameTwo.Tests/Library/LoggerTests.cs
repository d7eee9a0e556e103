// Calls to Log made in this file are kept as in a library build with only verbose logging.
#define OASE_LOG_VERBOSE
using System.Collections.Generic;
using Tordedex.Library.Log;
using Xunit;

namespace GameTwo.Tests.Library
{
    public class LoggerTests
    {
        private class VerboseLogger : Logger
        {
            public readonly List<object> Lines = new List<object>();
            public VerboseLogger() { UsePrefix = false; LogListener.Add((level, text) => Lines.Add(text)); }
            public void Write(object message) { Log(LogLevel.VERBOSE, message); }
        }

        [Fact]
        public void VerboseLineWithoutPrefixIsWrittenForANullMessage()
        {
            var logger = new VerboseLogger();

            logger.Write(null);

            Assert.Single(logger.Lines);
        }
    }
}
