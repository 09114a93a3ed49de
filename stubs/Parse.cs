// Stand-in for the Parse push SDK: Receive (the host's "push TEXT") raises the notification event.
using System;

namespace Parse
{
	public class ParsePushNotificationEventArgs : EventArgs
	{
		public string StringPayload { get; set; }
	}

	public static class ParsePush
	{
		public static event EventHandler<ParsePushNotificationEventArgs> ParsePushNotificationReceived;

		public static void Receive(string payload)
		{
			ParsePushNotificationReceived?.Invoke(null, new ParsePushNotificationEventArgs { StringPayload = payload });
		}
	}
}
