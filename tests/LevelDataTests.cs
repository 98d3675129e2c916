using System.Collections.Generic;
using Evvezo.Utils;
using Gartaro.RiseUp2;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class LevelDataTests
    {
        [Fact]
        public void RecentPatternsAreLeftOutOfAPickUntilAllAreRecent()
        {
            var data = Singleton<ConfigManager>.Instance.ConfigLevelRandomData;

            Assert.Equal(new List<string> { "Easy2" }, data.GetLevelListByDiff(1, new List<string> { "Easy1", "Mid1" }));
            Assert.Equal(new List<string> { "Easy1", "Easy2" }, data.GetLevelListByDiff(1, new List<string> { "Easy2", "Easy1" }));
            Assert.Equal(new List<string> { "Bonus1" }, data.GetOtherPoolList(new List<string> { "Bonus2" }));
        }
    }
}
