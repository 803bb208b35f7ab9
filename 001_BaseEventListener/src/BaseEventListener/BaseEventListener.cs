/*
 * Returns the current local hour, minute or second as an integer for the requested name, and
 * ignores commands.
 */
using System;
using prPlugin;

namespace ListenerPlugin
{
	public class BaseEventListener : prEventListener
	{
		public int GetValue(string name, int iElemID)
		{
			if (name == "Hour")
			{
				return DateTime.Now.Hour;
			}
			if (name == "Minute")
			{
				return DateTime.Now.Minute;
			}
			if (name == "Second")
			{
				return DateTime.Now.Second;
			}
			// Any other name, null included, gives 0, which looks the same as midnight or a zero
			// minute.
			return 0;
		}

		public void CallCommand(string name, int iElemID, int iValue)
		{
		}
	}
}
