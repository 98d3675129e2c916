// Stand-ins for the ad and analytics services (not the services): each prints what it was asked;
// an ad calls back at once as if it ran to its end (a reward video is skipped only when a test's
// own call says so).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Evvezo.CrossPromotion
{
    public class InHouseCrossPromotionHelper
    {
        public static readonly InHouseCrossPromotionHelper Instance = new InHouseCrossPromotionHelper();
        public bool RewardVideoFinishes = true;

        public void ShowRewardVideoAds(Action<bool> onFinished)
        {
            Console.WriteLine("[ads] reward video shown");
            onFinished(RewardVideoFinishes);
        }

        public void ShowIntertitialAds(Action<bool> onClosed)
        {
            Console.WriteLine("[ads] interstitial shown");
            onClosed(true);
        }
    }

    public enum ANALYTIC_MODULE { ALL_EXCLUDE_APPSFLYER }

    public class AnalyticService
    {
        public static readonly AnalyticService Instance = new AnalyticService();

        public void LogEvent(string name, Dictionary<string, object> parameters, ANALYTIC_MODULE module)
        {
            var text = parameters == null ? "" : string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value));
            Console.WriteLine("[analytics] " + name + " " + text);
        }
    }
}
