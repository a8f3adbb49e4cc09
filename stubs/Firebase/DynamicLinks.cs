// Stand-in for Firebase's Firebase.DynamicLinks (DynamicLinks and its event arguments; service not rebuilt): handlers are kept but no link ever arrives.
using System;

namespace Firebase.DynamicLinks
{
	public sealed class ReceivedDynamicLink
	{
		public Uri Url { get; internal set; }
	}

	public sealed class ReceivedDynamicLinkEventArgs : EventArgs
	{
		public ReceivedDynamicLink ReceivedDynamicLink { get; internal set; }
	}

	public static class DynamicLinks
	{
		public static event EventHandler<ReceivedDynamicLinkEventArgs> DynamicLinkReceived;
	}
}
