using System.Collections.Generic;

namespace TaldaNex;

/// <summary>
/// Keeps the add-in's messages in the order they were added and counts them by type.
/// </summary>
internal class Logging
{
	internal List<(MessageType mType, string Message, string Detail)> Messages = new();
	internal LogStats Stats;

	internal void AddMsg(string Message, string Detail, MessageType mType)
	{
		Messages.Add((mType, Message, Detail));
		Stats.MessageCount++;
		if (mType == MessageType.eSeriousError || mType == MessageType.eError) Stats.ErrorCount++;
		else if (mType == MessageType.eWarning) Stats.WarningCount++;
		else if (mType == MessageType.eChange) Stats.ChangeCount++;
	}
}
