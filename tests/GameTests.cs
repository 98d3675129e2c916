/*
 * Plays the built game end to end: each test builds the scene or starts an endless run through the
 * SceneTest helpers, drives it with press, release, wait and click commands given to Run, and
 * checks Game's status, labels and shown objects. Some tests start a second run or rebuild the
 * scene to see what carries over. The last three run a Parts example through RunParts and look for
 * lines in its captured console output.
 */
using System;
using System.IO;
using System.Linq;
using Evvezo.CrossPromotion;
using Example;
using Gartaro.Extension;
using Gartaro.RiseUp2;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>One short test a job, through the scene as the start builds it.</summary>
    public class GameTests : SceneTest
    {
        [Fact]
        public void StartScreenShowsTheSavedBestDistance()
        {
            // Saved before Scene.Build, so the start screen must show 42 as it is built; while
            // waiting to start, the player's Char is expected hidden.
            PlayerPrefs.SetInt("BestDistance", 42);
            Scene.Build();

            Assert.Equal(GameStatus.WaitingStart, Game.Status);
            Assert.Equal("42", Text("BestDistance"));
            Assert.False(Game.BalloonPlayer.Char.activeSelf);
        }

        [Fact]
        public void SoundButtonFlipsItsIcons()
        {
            Scene.Build();
            // Each click swaps which of SoundOn and SoundOff is shown, so two clicks return to the
            // starting pair.
            Run("click UIStart.OnSoundButtonClick");
            Assert.True(Shows("SoundOff") && !Shows("SoundOn"));

            Run("click UIStart.OnSoundButtonClick");
            Assert.True(Shows("SoundOn") && !Shows("SoundOff"));
        }

        [Fact]
        public void EndlessRunRisesAndSpawnsColouredPatterns()
        {
            StartEndless();
            var camera = Game.CameraMove.transform;
            var shield = Game.Handle.transform;
            // 540, 960 is the centre of the stub's 1080 by 1920 screen; the gap between camera and
            // shield taken here must hold through 15 s of climbing.
            Run("press 540 960");
            float below = camera.position.y - shield.position.y;
            Run("wait 15");

            Assert.Equal(GameStatus.Playing, Game.Status);
            Assert.Equal(below, camera.position.y - shield.position.y, 3);
            Run("press 540 1060");
            // 10/1920 is the world height of one pixel, 2 * orthographicSize 5 over 1920 pixels,
            // so pressing 100 pixels higher brings the shield about 0.52 units nearer the camera.
            Assert.Equal(below - 100 * 10f / 1920, camera.position.y - shield.position.y, 3);
            Assert.Equal(((int)Game.CameraMove.transform.position.y).ToString(), Text("Distance"));
            Assert.True(int.Parse(Text("Level").Split('/')[0]) >= 1);
            // Three patterns are expected active at once, each with a background colour taken from
            // the level manager's ColorList.
            var patterns = Engine.Components.OfType<MonoBasePattern>().Where(p => p.gameObject.activeInHierarchy).ToList();
            Assert.Equal(3, patterns.Count);
            Assert.All(patterns, p => Assert.Contains(Game.LevelManger.ColorList, c => c.BackgroundColor.Equals(p.Background.color)));
            // The two lowest of the three patterns; every ColorObstacle in them, inactive ones
            // included, must have a shared material set.
            var passed = patterns.OrderBy(p => p.transform.position.y).Take(2).SelectMany(p => p.gameObject.GetComponentsInChildren<ColorObstacle>(true));
            Assert.NotEmpty(passed);
            Assert.All(passed, o => Assert.NotNull(o.GetComponent<Renderer>().sharedMaterial));
        }

        [Fact]
        public void ZonesWakeObstaclesTouchedOnesFallAndWallsRemoveThem()
        {
            StartEndless();
            var gate = Find<RigiObstacleMove>("Gate");
            // Waits add up: the gate is checked at 6 s, the blocker at 20.5 s and again at 22.5 s.
            Run("wait 6");
            Assert.True(gate.enabled);
            Assert.True(gate.transform.position.x > 2);

            Run("wait 14.5");
            var blocker = Find<Rigidbody2D>("Blocker");
            // A gravityScale of 1 means the stub's Physics2D.Step now pulls it down; two seconds
            // later it must be deactivated.
            Assert.Equal(1f, blocker.gravityScale);
            Run("wait 2");
            Assert.False(blocker.gameObject.activeSelf);
        }

        [Fact]
        public void MusicMovesTheSyncObstacles()
        {
            StartEndless();
            var pulse = Find<RigiSyncScale>("Pulse");
            var shaker = Find<RigiSyncMove>("Shaker");
            float shakerX = shaker.transform.position.x;
            // After 7 s of music the first spectrum band must be above zero, the pulse rescaled
            // and the shaker more than 0.1 units left of where it began.
            Run("wait 7");

            Assert.True(SpectrumKernelManager.spects[0] > 0);
            Assert.NotEqual(1f, pulse.transform.localScale.x);
            Assert.True(shaker.transform.position.x < shakerX - 0.1f);
        }

        [Fact]
        public void DeathFromLevelTwoOffersAContinueThatResumesAfterASwipe()
        {
            StartEndless();
            // 22 s into a fresh endless run the player is expected dead, with a continue offered.
            Run("wait 22");
            Assert.Equal(GameStatus.EndedWithContinue, Game.Status);
            Assert.True(Shows("ContinuePopup"));

            Run("click UIContinuePopup.OnContinueButtonClick", "wait 1");
            Assert.True(Game.BalloonPlayer.Char.activeSelf);
            Assert.True(Shows("SwipeToPlay"));
            Swipe();
            float y = Game.CameraMove.transform.position.y;
            Run("wait 1");
            Assert.Equal(GameStatus.Playing, Game.Status);
            Assert.True(Game.CameraMove.transform.position.y > y);

            // With the reward video reported unfinished, clicking continue ends in a give-up
            // instead; the flag is restored before the asserts, so a failing assert cannot leave
            // it false.
            InHouseCrossPromotionHelper.Instance.RewardVideoFinishes = false;
            StartEndless();
            Run("wait 22", "click UIContinuePopup.OnContinueButtonClick", "wait 2");
            InHouseCrossPromotionHelper.Instance.RewardVideoFinishes = true;
            Assert.Equal(GameStatus.EndedWithGiveUp, Game.Status);
            Assert.True(Shows("EndUI"));
        }

        [Fact]
        public void GiveUpShowsTheEndScreenWithItsDistances()
        {
            StartEndless();
            Run("wait 22", "click UIContinuePopup.OnGiveUpButtonClick");

            Assert.Equal(GameStatus.EndedWithGiveUp, Game.Status);
            Assert.True(Shows("EndUI"));
            // The end screen shows the current distance in CurDistanceText and the best one in
            // LastDistanceText.
            Assert.Equal(Game.Player.CurDistance.ToString(), Find<UIEnd>("EndUI").CurDistanceText.text);
            Assert.Equal(Game.Player.BestDistance.ToString(), Find<UIEnd>("EndUI").LastDistanceText.text);
        }

        [Fact]
        public void DeathBeforeLevelTwoGivesUp()
        {
            StartEndless();
            // Holding the pointer near the top edge, 1900 of 1920 pixels, for 8 s ends the run
            // while still on level 1, where no continue is offered.
            Run("press 540 960", "press 540 1900", "wait 8", "release");

            Assert.Equal(GameStatus.EndedWithGiveUp, Game.Status);
            Assert.Equal(1, Game.Player.CurrentLevel);
            Assert.True(Shows("EndUI"));
        }

        [Fact]
        public void EndScreenRestartsAndOpensChallenges()
        {
            StartEndless();
            // Same death as above, then Restart keeps the endless mode and waits for a swipe,
            // after which play starts.
            Run("press 540 960", "press 540 1900", "wait 8", "release", "click UIEnd.OnRestartButtonClick");
            Assert.Equal(GameMode.EndLess, Game.Mode);
            Assert.True(Shows("SwipeToPlay") && Shows("EndLessMode"));
            Swipe();
            Assert.Equal(GameStatus.Playing, Game.Status);

            Run("press 540 960", "press 540 1900", "wait 8", "release", "click UIEnd.OnChallegesButtonClick");
            Assert.Equal(GameMode.Challenge, Game.Mode);
            Assert.True(Shows("ChallengeMode") && Shows("HomeButton"));
        }

        [Fact]
        public void CompletingAChallengeSetsTheNextLevel()
        {
            Scene.Build();
            Run("click UIStart.OnChallegesButtonClick");
            Swipe();
            // 18.5 s is expected to complete the first challenge; the notice holds a line break.
            Run("wait 18.5");
            Assert.Equal("Challenge\nCompleted!", Text("Notice"));
            Assert.Equal(2, Game.Player.ChallengeModeLevel);

            // Two seconds on, the start screen shows challenge 2 and the progress slider is back
            // at 0.
            Run("wait 2");
            Assert.Equal("2", Text("ChallengeLevelStart"));
            Assert.Equal(0f, Find<Slider>("ChallengeProgress").value);
        }

        [Fact]
        public void HomeShowsTheStartScreen()
        {
            Scene.Build();
            Run("click UIStart.OnChallegesButtonClick", "click UIGamePlay.OnHomeButtonClick");

            Assert.True(Shows("StartUI"));
            Assert.False(Shows("GamePlayUI"));
        }

        [Fact]
        public void PauseStopsTheRiseAndResumeGoesOn()
        {
            StartEndless();
            Run("wait 1", "click GameManager.PauseGame");
            float y = Game.CameraMove.transform.position.y;
            // Opening and closing the config popup while paused must not resume: over 2 s the
            // status stays Pausing and the camera does not move.
            Run("click GameManager.OnConfigLick", "click GameUIManager.ShowConfigPopup false", "wait 2");
            Assert.Equal(GameStatus.Pausing, Game.Status);
            Assert.Equal(y, Game.CameraMove.transform.position.y);

            Run("click GameManager.ResumeGame", "wait 1");
            Assert.Equal(GameStatus.Playing, Game.Status);
            Assert.True(Game.CameraMove.transform.position.y > y);
        }

        [Fact]
        public void ConfigSettersTakeEffectAndAreReadBackAtTheNextStart()
        {
            StartEndless();
            Assert.True(Shows("ConfigButton"));
            Run("click GameManager.OnConfigLick");
            Assert.True(Shows("ConfigPopup"));
            // Speed offset 2 is expected to lift the camera 3 units in the next second, checked to
            // one decimal.
            Run("click GameManager.SetSpeedOffset 2", "click GameManager.SetMassOffset 5", "click GameManager.SetGravityOffset 0.5",
                "click GameUIManager.ShowConfigPopup false");
            float y = Game.CameraMove.transform.position.y;
            Run("wait 1");
            Assert.Equal(y + 3, Game.CameraMove.transform.position.y, 1);

            // A new endless run reads the three offsets back and applies mass 5 to the shield's
            // body and gravity 0.5 to every active RigiObstacle.
            StartEndless();
            Assert.Equal(new[] { 2f, 5f, 0.5f }, new[] { Game.SpeedOffset, Game.MassOffset, Game.GravityOffset });
            Assert.Equal(5f, Game.Handle.GetComponent<Rigidbody2D>().mass);
            Assert.All(Engine.Components.OfType<RigiObstacle>().Where(o => o.gameObject.activeInHierarchy), o => Assert.Equal(0.5f, o.GravityReal));
        }

        [Fact]
        public void GamePlayScalerFitsTheDesignWidthToThePhone()
        {
            Scene.Build();

            // The expected level scale for the stub's 1080 by 1920 screen, checked to five
            // decimals.
            Assert.Equal(0.84375f, Game.LevelManger.LevelParent.localScale.x, 5);
        }

        [Fact]
        public void BestDistanceDifficultyAndChallengeLevelCarryOver()
        {
            StartEndless();
            Run("wait 22", "click UIContinuePopup.OnGiveUpButtonClick");
            int best = Game.Player.BestDistance;
            int difficulty = Game.Player.DifficultLevel;
            Run("click UIEnd.OnChallegesButtonClick");
            Swipe();
            Run("wait 18.5");

            // Rebuilding the scene starts over from saved values, which must keep the best
            // distance, the difficulty and challenge level 2.
            Scene.Build();
            Assert.Equal(best.ToString(), Text("BestDistance"));
            Assert.Equal(difficulty, Game.Player.DifficultLevel);
            Assert.Equal(2, Game.Player.ChallengeModeLevel);
        }

        /// <summary>
        /// Runs a Parts example on a reset Engine with Console.Out sent to a StringWriter, so the
        /// stub's Debug output comes back as text; the finally block restores the console even when
        /// the example throws.
        /// </summary>
        static string RunParts(Action part)
        {
            Engine.Reset();
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                part();
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        [Fact]
        public void PartsExamplePlaysAndKeepsAudioManagerVolumes()
        {
            var text = RunParts(Parts.Audio);

            Assert.Contains("music volume read back 1.00", text);
            Assert.Contains("sound playing on 1 sources, music Song playing True", text);
            Assert.Contains("after 1 s, 0 sound sources left", text);
            Assert.Contains("music stopped, playing False", text);
            // Assigning the same path clears the cached keys, so GetFloat reads the file back and
            // proves the volume was saved, not just held in memory.
            PlayerPrefs.Path = PlayerPrefs.Path;
            Assert.Equal(0.4f, PlayerPrefs.GetFloat("parts_music"));

            var audio = AudioManager.Api;
            var tone = AudioClip.Create("Tone", 8000, 1, 8000, false);
            tone.SetData(Enumerable.Range(0, 8000).Select(i => (float)Math.Sin(i)).ToArray(), 0);
            audio.AddAudioClip(tone);
            audio.SetMute(TypeSoundX.Sound, false);
            audio.SetVolume(TypeSoundX.Sound, 0.4f);
            audio.PlayMusic("Tone");
            audio.PlaySound("Tone");
            float[] music = new float[64], sound = new float[64];
            audio.MusicSource.GetSpectrumData(music, 0, FFTWindow.BlackmanHarris);
            // The last active AudioSource under the manager is taken as the one PlaySound used;
            // its 64-band spectrum must match the music source's.
            audio.gameObject.GetComponentsInChildren<AudioSource>(false).Last().GetSpectrumData(sound, 0, FFTWindow.BlackmanHarris);
            Assert.Equal(music, sound);
        }

        [Fact]
        public void PartsExampleMovesHandleMovement2sFollower()
        {
            Assert.Contains("HandleMovement2: follower at (0.00, 10.00, 0.00)", RunParts(Parts.Handle));
        }

        [Fact]
        public void PartsExampleTurnsActRotatorExample()
        {
            Assert.Contains("ActRotatorExample: turned to (0.00, 10.00, 0.00) after 2 s", RunParts(Parts.Rotator));
        }
    }
}
