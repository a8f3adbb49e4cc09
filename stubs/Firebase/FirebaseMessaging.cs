// Stand-in for Firebase's Firebase.Messaging (FirebaseMessaging and its event arguments; push service not rebuilt): handlers are kept but no token or message ever arrives.
using System;

namespace Firebase.Messaging
{
	public class FirebaseMessage
	{
		public string From { get; internal set; }
	}

	public sealed class TokenReceivedEventArgs : EventArgs
	{
		public string Token { get; internal set; }
	}

	public sealed class MessageReceivedEventArgs : EventArgs
	{
		public FirebaseMessage Message { get; internal set; }
	}

	public static class FirebaseMessaging
	{
		public static event EventHandler<TokenReceivedEventArgs> TokenReceived;

		public static event EventHandler<MessageReceivedEventArgs> MessageReceived;
	}
}
