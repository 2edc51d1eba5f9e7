/*
 * Holds message, error, warning and change tallies alongside an enum of message kinds numbered
 * zero to six.
 */
namespace TaldaNex;

public struct LogStats
{
	internal int MessageCount;
	internal int ErrorCount;
	internal int WarningCount;
	internal int ChangeCount;
}

internal enum MessageType
{
	eSeriousError = 0,
	eError = 1,
	eWarning = 2,
	eSummary = 3,
	eInformation = 4,
	eChange = 5,
	eDebug = 6,
}
