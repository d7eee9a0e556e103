/*
 * Log severities, numbered in declaration order from VERBOSE at 0 up to FATAL at 5.
 */
namespace Tordedex.Library.Log
{
	public enum LogLevel
	{
		VERBOSE,
		DEBUG,
		INFO,
		WARN,
		ERROR,
		FATAL
	}
}
