// Stand-in for the channel's platform SDK (the store's payment, its ads and partner videos, and its channel data), which
// can't be had here. Payment answers unpaid unless a test's own call (Payment.AnswerPaid(true)) says otherwise; an ad
// or a video answers not watched; the channel data is empty. Each request is recorded in its Requests list.
using System;
using System.Collections.Generic;

namespace ChannelSdk
{
    public static class Payment
    {
        static bool answerPaid;

        // Pay points asked for, in order.
        public static readonly List<int> Requests = new List<int>();

        // For tests only: from now on payments answer paid (true) or unpaid (false).
        public static void AnswerPaid(bool paid) { answerPaid = paid; }

        // Opens the store's payment for a pay point and answers with (payPoint, paid).
        public static void Pay(int payPoint, int position, int levelId, int popType, Action<int, bool> onResult)
        {
            Requests.Add(payPoint);
            onResult(payPoint, answerPaid);
        }
    }

    public static class Ads
    {
        // Ads, pushes and videos asked for, by name, in order.
        public static readonly List<string> Requests = new List<string>();

        // The SDK's promotional popup for a push name: nothing is shown here.
        public static void ShowPush(string pushName, int levelId) { Requests.Add(pushName); }

        // Plays a partner video and answers whether it was watched: not watched.
        public static void PlayVideo(string name, Action<bool> onResult)
        {
            Requests.Add(name);
            onResult(false);
        }
    }

    public static class Channel
    {
        public static string ChannelID = "";
        public static string BlockChannels = "";
    }
}
