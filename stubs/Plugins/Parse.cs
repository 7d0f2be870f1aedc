// Stand-in for the Parse Unity SDK push API: no server; what it is told goes to Debug.Log.
using System;
using System.Threading.Tasks;
using UnityEngine;

#pragma warning disable CS0067 // never raised here

namespace Parse
{
	public class ParsePushNotificationEventArgs : EventArgs
	{
		public string StringPayload { get; }

		public ParsePushNotificationEventArgs(string payload)
		{
			StringPayload = payload;
		}
	}

	public static class ParsePush
	{
		public static event EventHandler<ParsePushNotificationEventArgs> ParsePushNotificationReceived;

		public static Task UnsubscribeAsync(string channel)
		{
			Debug.Log("Parse: unsubscribed from " + channel);
			return Task.CompletedTask;
		}
	}
}

namespace Parse.Unity
{
}
