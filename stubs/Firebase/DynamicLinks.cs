// Stand-in for Firebase Dynamic Links: a link the host opens (StandIn.OpenLink) reaches the subscribers, or the first one to subscribe.
using System;

namespace Firebase.DynamicLinks
{
    public class ReceivedDynamicLink
    {
        public Uri Url { get; internal set; }
    }

    public class ReceivedDynamicLinkEventArgs : EventArgs
    {
        public ReceivedDynamicLink ReceivedDynamicLink { get; internal set; }
    }

    public static class DynamicLinks
    {
        static EventHandler<ReceivedDynamicLinkEventArgs> s_handler;
        static ReceivedDynamicLinkEventArgs s_pending;

        public static event EventHandler<ReceivedDynamicLinkEventArgs> DynamicLinkReceived
        {
            add
            {
                s_handler += value;
                Deliver();
            }
            remove
            {
                s_handler -= value;
            }
        }

        internal static void Receive(string strUrl)
        {
            s_pending = new ReceivedDynamicLinkEventArgs();
            s_pending.ReceivedDynamicLink = new ReceivedDynamicLink();
            // A relative or malformed URL makes new Uri throw UriFormatException, inside
            // StandIn.OpenLink.
            s_pending.ReceivedDynamicLink.Url = new Uri(strUrl);
            Deliver();
        }

        static void Deliver()
        {
            if (s_pending != null && s_handler != null)
            {
                ReceivedDynamicLinkEventArgs args = s_pending;
                s_pending = null;
                s_handler(null, args);
            }
        }
    }
}
