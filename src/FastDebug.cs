using Microsoft.Xna.Framework;

namespace Belvinix
{
	static class FastDebug
	{
		static object buffer = "";

		//Writes the message directly.
		public static void Write(object message)
		{
			System.Diagnostics.Debug.Write(message.ToString() + "\n");
		}
		//Writes the buffered message when a different message arrives. Assigns message to buffer.
		public static void Write(object message, bool group)
		{
			// The message is printed only once a different one arrives, so the latest message
			// stays unprinted until then.
			if (buffer.ToString() != message.ToString())
				System.Diagnostics.Debug.Write(buffer.ToString() + "\n");
			buffer = message;
		}
		
	}
}
