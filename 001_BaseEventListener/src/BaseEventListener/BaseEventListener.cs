using System;
using prPlugin;

namespace ListenerPlugin
{
	public class BaseEventListener : prEventListener
	{
		public int GetValue(string name, int iElemID)
		{
			string text = name;
			if (text != null)
			{
				if (text == "Hour")
				{
					return DateTime.Now.Hour;
				}
				if (text == "Minute")
				{
					return DateTime.Now.Minute;
				}
				if (text == "Second")
				{
					return DateTime.Now.Second;
				}
			}
			return 0;
		}

		public void CallCommand(string name, int iElemID, int iValue)
		{
		}
	}
}
