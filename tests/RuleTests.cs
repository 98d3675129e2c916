/*
 * Checks single rules beneath the game tests: difficulty steps, pattern, colour and music picks,
 * when GameCount resets, the continue countdown, challenge wrap-around, wall removal, trigger
 * zones, the moving and music-driven obstacles and the object pool. Several tests skip the scene,
 * reset Engine and build bare bodies with Body, feeding the music-driven scripts through Spectrum
 * and letting time pass with Run waits.
 */
using System.Collections.Generic;
using System.Linq;
using Evvezo.Utils;
using Example;
using Gartaro.Extension;
using Gartaro.RiseUp2;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The rules and branches that the jobs rest on.</summary>
    public class RuleTests : SceneTest
    {
        /// <summary>
        /// The highest active pattern, which the tests treat as the one spawned last.
        /// </summary>
        static MonoBasePattern Newest()
        {
            return Engine.Components.OfType<MonoBasePattern>().Where(p => p.gameObject.activeInHierarchy)
                .OrderBy(p => p.transform.position.y).Last();
        }

        /// <summary>
        /// An Obstacle-tagged body with a 0.5 box; with gravity 0 and no velocity, the stub's
        /// Physics2D.Step leaves it where it is put.
        /// </summary>
        static GameObject Body(string name, float x, float y, float gravity)
        {
            var go = new GameObject(name) { tag = "Obstacle" };
            go.transform.position = new Vector3(x, y, 0);
            go.AddComponent<Rigidbody2D>().gravityScale = gravity;
            go.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
            return go;
        }

        /// <summary>
        /// Replaces the whole array, so bands other than the first read 0 until something writes
        /// them.
        /// </summary>
        static void Spectrum(float first)
        {
            SpectrumKernelManager.spects = new float[256];
            SpectrumKernelManager.spects[0] = first;
        }

        [Fact]
        public void DifficultyGoesUpAfterItsWinsAndDownAfterItsLossesWithinRange()
        {
            var levels = StartEndless();
            // Four spawns after the start keep difficulty 1 and the fifth raises it to 2; from a
            // saved 3, four spawns still give 3.
            for (int i = 0; i < 4; i++) levels.SpawnLevel();
            Assert.Equal(1, Newest().CurDiffLevel);
            levels.SpawnLevel();
            Assert.Equal(2, Newest().CurDiffLevel);

            PlayerPrefs.SetInt("DifficultLevel", 3);
            levels = StartEndless();
            for (int i = 0; i < 4; i++) levels.SpawnLevel();
            Assert.Equal(3, Newest().CurDiffLevel);

            PlayerPrefs.SetInt("DifficultLevel", 2);
            PlayerPrefs.SetInt("LoseRemain", 2);
            levels = StartEndless();
            // With difficulty 2 and two losses remaining, successive calls return a second value
            // of 1, 0, -1; the difficulty is 2 at 1, drops to 1 at 0 and goes no lower after.
            levels.SpawnLevel();
            Assert.Equal(new[] { 2, 1 }, levels.GetDiffLevelEnd());
            Assert.Equal(new[] { 1, 0 }, levels.GetDiffLevelEnd());
            Assert.Equal(new[] { 1, -1 }, levels.GetDiffLevelEnd());
        }

        [Fact]
        public void RecentPatternsAreLeftOutOfAPickUntilAllAreRecent()
        {
            var data = Singleton<ConfigManager>.Instance.ConfigLevelRandomData;

            // Easy1 is recent, so only Easy2 is left for difficulty 1; when both are recent, the
            // full list comes back in its own order, not the recent order.
            Assert.Equal(new List<string> { "Easy2" }, data.GetLevelListByDiff(1, new List<string> { "Easy1", "Mid1" }));
            Assert.Equal(new List<string> { "Easy1", "Easy2" }, data.GetLevelListByDiff(1, new List<string> { "Easy2", "Easy1" }));
            Assert.Equal(new List<string> { "Bonus1" }, data.GetOtherPoolList(new List<string> { "Bonus2" }));
        }

        [Fact]
        public void ColoursAndMusicNeverRepeatTheLastOneAcrossARefill()
        {
            // Thirteen samples, the first run plus twelve spawns, each compared with the one
            // before; a new clip is read after every StartWaitingSwipe.
            var levels = StartEndless();
            var colours = new List<Color> { Newest().Background.color };
            var clips = new List<AudioClip> { Game.Spectrum.MusicSource.clip };
            for (int i = 0; i < 12; i++)
            {
                levels.SpawnLevel();
                colours.Add(Newest().Background.color);
                Game.StartWaitingSwipe(GameMode.EndLess);
                clips.Add(Game.Spectrum.MusicSource.clip);
            }

            for (int i = 1; i < colours.Count; i++)
            {
                Assert.NotEqual(colours[i - 1], colours[i]);
                Assert.NotSame(clips[i - 1], clips[i]);
            }
        }

        [Fact]
        public void InterstitialAfter30SecondsOr15AfterARewardOrMoreThanThreeGiveUps()
        {
            Scene.Build();
            // Give-ups one to four count up and the fifth resets GameCount to 0; below, after 31 s
            // of play or 16 s after a continue, one give-up resets it too.
            for (int i = 1; i <= 4; i++)
            {
                Game.GiveUpGame();
                Assert.Equal(i, Game.GameCount);
            }
            Game.GiveUpGame();
            Assert.Equal(0, Game.GameCount);

            Scene.Build();
            Run("wait 31");
            Game.GiveUpGame();
            Assert.Equal(0, Game.GameCount);

            Scene.Build();
            Run("wait 1");
            // The status is set by hand as after a death with a continue, so ContinueGame has one
            // to take up.
            Game.Status = GameStatus.EndedWithContinue;
            Game.ContinueGame();
            Run("wait 16");
            Game.GiveUpGame();
            Assert.Equal(0, Game.GameCount);
        }

        [Fact]
        public void ContinueCountdownGivesUpOnce()
        {
            Scene.Build();
            Game.GameUI.ShowContinuePopup();
            // The popup's countdown runs out within 4 s and gives up exactly once: GameCount 1,
            // popup hidden.
            Run("wait 4");

            Assert.Equal(1, Game.GameCount);
            Assert.Equal(GameStatus.EndedWithGiveUp, Game.Status);
            Assert.False(Shows("ContinuePopup"));
        }

        [Fact]
        public void ChallengeLevelGoesUpAndWrapsAfterTheLast()
        {
            Scene.Build();
            Run("click UIStart.OnChallegesButtonClick");
            Swipe();
            Game.EmptyEnd();
            Assert.Equal(2, Game.Player.ChallengeModeLevel);
            Assert.Equal(UIChallengeWin.COMPTELETED, Game.GameUI.ChallengeWinUI.NoticeText.text);

            // Reset to Playing by hand before the second EmptyEnd, which wraps the level from 2
            // back to 1 with the all-completed notice.
            Game.Status = GameStatus.Playing;
            Game.EmptyEnd();
            Assert.Equal(1, Game.Player.ChallengeModeLevel);
            Assert.Equal(UIChallengeWin.COMPTELETED_ALL, Game.GameUI.ChallengeWinUI.NoticeText.text);
        }

        [Fact]
        public void WallsRemoveOnlyWhatLeavesOutwardAndTheTopOnlyFallingBodies()
        {
            Scene.Build();
            Run("wait 0.1");
            var outward = Body("Out", 0, -8, 0);
            var inward = Body("In", 1, -8, 0);
            var still = Body("Still", 0, 8, 0);
            var falling = Body("Falling", 1, 8, 1);
            Run("wait 0.05");
            // Out moves from -8 to -9.5 and In from -8 to -6.5, so only Out leaves outward at the
            // bottom; at the top, Still has gravity 0 and Falling gravity 1, and only Falling is
            // removed.
            outward.transform.position = new Vector3(0, -9.5f, 0);
            inward.transform.position = new Vector3(1, -6.5f, 0);
            still.transform.position = new Vector3(0, 9.5f, 0);
            falling.transform.position = new Vector3(1, 9.5f, 0);
            Run("wait 0.05");

            Assert.False(outward.activeSelf);
            Assert.True(inward.activeSelf);
            Assert.True(still.activeSelf);
            Assert.False(falling.activeSelf);
        }

        [Fact]
        public void TriggerObstacleFiresOncePerEnableAndOnlyForThePlayer()
        {
            Engine.Reset();
            var zone = new GameObject("Zone").AddComponent<TriggerObstacle>();
            zone.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
            var target = new GameObject("Target").AddComponent<RigiObstacleDefault>();
            target.enabled = false;
            zone.ObstacleList.Add(target);
            // The visitor's box is 0.5 wide and the zone's 1, so the extents add to 0.25 + 0.5 =
            // 0.75: at the origin they overlap, at y 3 they do not.
            var visitor = Body("Visitor", 0, 3, 0);
            visitor.tag = "Untagged";

            void Visit()
            {
                visitor.transform.position = Vector3.zero;
                Run("wait 0.05");
                visitor.transform.position = new Vector3(0, 3, 0);
                Run("wait 0.05");
            }

            // An untagged visitor wakes nothing; as Player it enables the target once, a second
            // visit after disabling it does not, and deactivating and reactivating the zone arms
            // it again.
            Visit();
            Assert.False(target.enabled);
            visitor.tag = "Player";
            Visit();
            Assert.True(target.enabled);
            target.enabled = false;
            Visit();
            Assert.False(target.enabled);
            zone.gameObject.SetActive(false);
            zone.gameObject.SetActive(true);
            Visit();
            Assert.True(target.enabled);
        }

        [Fact]
        public void RigiObstacleMoveTurnsBackWhenLoopingElseStops()
        {
            Engine.Reset();
            var root = new GameObject("Pattern");
            // The root stays inactive until both movers are set up, so they start with these
            // fields when it is activated.
            root.SetActive(false);
            var looping = Body("Looping", 0, 0, 0).AddComponent<RigiObstacleMove>();
            var once = Body("Once", 0, 5, 0).AddComponent<RigiObstacleMove>();
            looping.transform.SetParent(root.transform);
            once.transform.SetParent(root.transform);
            looping.Direction = once.Direction = Vector3.right;
            looping.Distance = once.Distance = 1;
            once.IsLoop = false;
            root.SetActive(true);
            Run("wait 1.5");

            // After 1.5 s the looping mover has reached 1 and turned back to 0.5, while the other
            // stops at 1.
            Assert.Equal(0.5f, looping.transform.position.x, 1);
            Assert.Equal(1f, once.transform.position.x, 1);
        }

        [Fact]
        public void RigiObstacleRotationStartsFromItsAngleAndStopsPastMaxAngleEitherWay()
        {
            Engine.Reset();
            var left = Body("Left", 0, 0, 0);
            var right = Body("Right", 0, 5, 0);
            foreach (var body in new[] { left, right })
            {
                // Both start at 90 degrees with MaxAngle 30: Left must end just past 120 and Right
                // just past 60, within two degrees.
                body.transform.eulerAngles = new Vector3(0, 0, 90);
                var rotation = body.AddComponent<RigiObstacleRotation>();
                rotation.Speed = 0.1f;
                rotation.MaxAngle = 30;
                rotation.Direction = body == left ? RigiObstacleRotation.RotaDirection.Left : RigiObstacleRotation.RotaDirection.Right;
            }
            Run("wait 2");

            Assert.InRange(left.GetComponent<Rigidbody2D>().rotation, 120, 122);
            Assert.InRange(right.GetComponent<Rigidbody2D>().rotation, 58, 60);
        }

        [Fact]
        public void RigiSyncRotateStartsFromItsAngleAndSettlesOnItsTarget()
        {
            Engine.Reset();
            var body = Body("Swing", 0, 0, 0);
            body.transform.eulerAngles = new Vector3(0, 0, 90);
            // Band 0 at 0.02 for one short wait, then silence; the swing must settle 30 degrees on
            // from its 90, at 120.
            Spectrum(0.02f);
            body.AddComponent<RigiSyncRotate>();
            Run("wait 0.05");
            Spectrum(0);
            Run("wait 3");

            Assert.Equal(120f, body.GetComponent<Rigidbody2D>().rotation, 1);
        }

        [Fact]
        public void RigiSyncMoveLineFollowsItsLegsByTheMusic()
        {
            Engine.Reset();
            var body = Body("Walker", 0, 0, 0);
            var line = body.AddComponent<RigiSyncMoveLine>();
            line.MoveLiseList = new List<RigiSyncMoveLine.MoveLineInfo>
            {
                new RigiSyncMoveLine.MoveLineInfo { Direction = Vector3.right, Distance = 1 },
                new RigiSyncMoveLine.MoveLineInfo { Direction = Vector3.up * 2, Distance = 1 },
            };
            // The second leg's Direction is (0, 2), not unit length; with band 0 at 0.015 the
            // walker is expected at exactly (1, 0.5, 0) after 2 s.
            Spectrum(0.015f);
            Run("wait 2");

            Assert.Equal(new Vector3(1, 0.5f, 0), body.transform.position);
        }

        [Fact]
        public void ObjectPoolReusesAReturnedCopy()
        {
            Engine.Reset();
            var pool = new GameObject("Pool").AddComponent<ObjectPool>();
            var prefab = new GameObject("Thing");
            prefab.SetActive(false);
            pool.AddPrefab(prefab);

            // A Get with true gives an active copy, not the prefab; Add deactivates and keeps it,
            // the next Get hands that copy back and a further Get makes another.
            var copy = pool.Get("Thing", true, null, false);
            Assert.NotSame(prefab, copy);
            Assert.True(copy.activeSelf);
            pool.Add(copy);
            Assert.False(copy.activeSelf);
            Assert.Same(copy, pool.Get("Thing", false, null, false));
            Assert.NotSame(copy, pool.Get("Thing", false, null, false));
        }
    }
}
