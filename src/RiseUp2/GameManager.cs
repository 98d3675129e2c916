/*
 * Runs one session of the game as a state machine over GameStatus. Awake loads player data and
 * shows the start screen. StartWaitingSwipe prepares a mode and arms swipe detection, and a swipe
 * in Update then starts, restarts or resumes play depending on the status. While playing, the
 * camera height becomes the distance or the challenge progress. EndGame and EmptyEnd stop the
 * camera and either offer a continue or end the run. Continuing plays a reward video and giving up
 * may play an interstitial; both report back through OnAdsClosed, which waits, restores the music
 * volume and then either re-arms the swipe or shows the end screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Evvezo.Utils;
using Gartaro.Extension;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Evvezo.CrossPromotion;

namespace Gartaro.RiseUp2
{
    public class GameManager : MonoBehaviour
    {
        /// <summary>
        /// Static handle set in Awake to the instance that awoke last. Other scripts, including
        /// LevelsManager, read the mode and player data through it.
        /// </summary>
        public static GameManager Api;
        public int MaxLevel = 50;
        /// <summary>
        /// In endless mode EndGame offers a continue only when the reached level (CurrentLevel
        /// minus one) is at least this value. With 2, a death while the counter is at 1 or 2 goes
        /// straight to give-up.
        /// </summary>
        public int LevelCanContinue = 2;
        public GameMode Mode;
        public GameStatus Status;
        public PlayerData Player;

        /// <summary>
        /// When true, Awake replaces the three offsets below with the values saved by the
        /// Set...Offset methods. It falls back to the inspector values when nothing is saved.
        /// </summary>
        public bool UseConfig = false;
        public float SpeedOffset = 1f;
        public float MassOffset = 10f;
        public float GravityOffset = 1f;

        public SpectrumKernelManager Spectrum;
        public CameraMovement CameraMove;
        public HandleMovement Handle;
        public Balloon BalloonPlayer;
        /// <summary>
        /// World-space edges of the main camera view: x is top, y is right, z is bottom and w is
        /// left.
        /// </summary>
        public Vector4 cameraEdges;
        public LevelsManager LevelManger;
        public GameUIManager GameUI;
        public List<AudioClip> AudioClipList;

        /// <summary>
        /// Seconds played in the current endless run. StartGame and ResetGame reset it, and the
        /// End_Game event reports it truncated to an int.
        /// </summary>
        private float timePlay = 0;
        private Vector3 _firstHandlePos;

        /// <summary>
        /// Update reacts to input only while this is true. It is cleared as soon as one swipe is
        /// accepted.
        /// </summary>
        private bool _isWaitingSwipe = false;
        private Vector3 _firstMousePos;
        /// <summary>
        /// Marks that the start point of the current press has already been captured in
        /// _firstMousePos.
        /// </summary>
        private bool _clicked = false;
        /// <summary>
        /// Minimum drag, in world units, between the press start and the current pointer that
        /// counts as a swipe.
        /// </summary>
        private float _swipeDistance = 0.2f;

        /// <summary>
        /// Seconds added every frame since the last interstitial. GiveUpGame compares it with its
        /// threshold and resets it only when it shows an interstitial.
        /// </summary>
        private float ShowAdsTime = 0f;
        /// <summary>
        /// Set by ContinueGame so that the next GiveUpGame measures its threshold from the moment
        /// the reward video was requested instead of using the flat 30.
        /// </summary>
        private bool isShowedRewardAds = false;

        /// <summary>
        /// Describe the ad in flight. isAdsCallbackReceived lets OnAdsClosed act on only the first
        /// callback for each ad request.
        /// </summary>
        private bool isShowInterstitial = false;
        private bool isAdsCallbackReceived = false;

        /// <summary>
        /// Value of ShowAdsTime captured when the reward video was requested.
        /// </summary>
        private float currShowAdsTime;
        private bool isShowReward = false;
        private bool isRewardVideoEnded = false;

        /// <summary>
        /// Give-ups that ended without an interstitial. Once it exceeds 3, the next give-up shows
        /// one whatever the elapsed time, and the count returns to 0.
        /// </summary>
        public int GameCount { get; private set; } = 0;

        /// <summary>
        /// Shuffle state for GetRandomMusic. The queue holds the clip indices still to play this
        /// round, and -1 means no clip has been returned yet.
        /// </summary>
        private int _lastAudioClipIndex = -1;
        private Queue<int> _randomAudioClipList = new Queue<int>();

        private Dictionary<String, object> endGameAnalytic = new Dictionary<string, object>();
        private void Awake()
        {
            Api = this;

            // Player data is loaded before the start screen so that the saved best distance can be
            // shown.
            Player = new PlayerData();
            Player.Load();

            if(UseConfig)
            {
                SpeedOffset = PlayerPrefs.GetFloat("speed_offset", SpeedOffset);
                MassOffset = PlayerPrefs.GetFloat("mass_offset", MassOffset);
                GravityOffset = PlayerPrefs.GetFloat("gravity_offset", GravityOffset);
            }
            
            // The viewport points (0.5,1), (1,0.5), (0.5,0) and (0,0.5) are the midpoints of the
            // top, right, bottom and left edges, so only one coordinate of each is kept.
            cameraEdges = new Vector4(
                            Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 1, 0f)).y,
                            Camera.main.ViewportToWorldPoint(new Vector3(1f, 0.5f, 0f)).x,
                            Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0f, 0f)).y,
                            Camera.main.ViewportToWorldPoint(new Vector3(0f, 0.5f, 0f)).x
            );

            Status = GameStatus.WaitingStart;

            // Turned off here and turned on again by StartWaitingSwipe once a mode is chosen.
            BalloonPlayer.SetChar(false);

            GameUI.StartIU.UpdateDistance(Player.BestDistance);
            GameUI.ShowStartUI();
            AnalyticService.Instance.LogEvent("Game_Start", null, ANALYTIC_MODULE.ALL_EXCLUDE_APPSFLYER);
        }

        private void Update()
        {
            // Distance is sampled only while playing, so pausing or dying freezes the value on
            // screen.
            if(GameManager.Api.Status == GameStatus.Playing)
            {
                this.UpdateDistance(this.CameraMove.transform.position.y);
            }

            // Input is ignored on any frame where the pointer is over a UI element, so tapping
            // buttons does not count as a swipe.
            bool isOverUI = EventSystem.current.IsPointerOverGameObject();
            if(_isWaitingSwipe && !isOverUI)
            {
                if (Input.GetMouseButton(0))
                {
                    Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    // The first held frame records the start point, and later held frames measure
                    // the drag from it. With a threshold of 0.2, a drag from y 1.0 to 1.25
                    // triggers and a drag to 1.1 does not.
                    if (_clicked == false)
                    {
                        _firstMousePos = mousePos;
                        _clicked = true;
                    }else if((mousePos - _firstMousePos).magnitude >= _swipeDistance && _isWaitingSwipe)
                    {
                        // Cleared before acting so that one swipe fires once. It is armed again
                        // only by StartWaitingSwipe or the reward-video path.
                        _isWaitingSwipe = false;
                        switch (Status)
                        {
                            case GameStatus.WaitingStart:
                                StartGame();
                                break;
                            case GameStatus.EndedWithGiveUp:
                                ResetGame();
                                break;
                            // After a watched reward video, play resumes in place: the levels and
                            // the distance are kept rather than reset.
                            case GameStatus.EndedWithContinue:
                                CameraMove.IsStop = false;
                                Status = GameStatus.Playing;
                                GameUI.GamePlayIU.ShowSwipe(false);
                                break;
                        }
                    }
                }
                // Releasing the button lets the next press record a fresh start point.
                if (Input.GetMouseButtonUp(0))
                {
                    _clicked = false;
                }
            }
            // Time.deltaTime is 0 while timeScale is 0, so paused time does not count toward the
            // ad threshold.
            ShowAdsTime += Time.deltaTime;
        }

        private void OnEnable()
        {
        }

        private void OnDisable()
        {
        }

        #region ADS
        /// <summary>
        /// Shared completion callback for both ad types. The delay is 0 for an interstitial or a
        /// finished reward video and 1.5 seconds otherwise; IDelayOnRewardVideoEnd then decides
        /// what to show.
        /// </summary>
        private void OnAdsClosed(bool isSuccess = true)
        {
            // ContinueGame and GiveUpGame clear this flag before requesting an ad, so any later
            // callback for the same ad is ignored.
            if (!isAdsCallbackReceived)
            {
                float delayTime = (isShowInterstitial || (isShowReward && isRewardVideoEnded)) ? 0 : 1.5f;
                isAdsCallbackReceived = true;

                StartCoroutine(IDelayOnRewardVideoEnd(delayTime));
            }
        }

        /// <summary>
        /// Passed with the reward video request. isSuccess decides whether the player gets the
        /// continue.
        /// </summary>
        private void OnAdsRewardWatched(bool isSuccess)
        {
            isRewardVideoEnded = isSuccess;
            OnAdsClosed(isSuccess);
        }

        private void OnRewardVideoEnded()
        {
            isRewardVideoEnded = true;
        }

        /// <summary>
        /// Runs after an ad closes. A finished reward video revives the character and re-arms the
        /// swipe, which Update turns into a resume because Status is still EndedWithContinue. Any
        /// other outcome, an interstitial or an unfinished reward video, ends the run and shows the
        /// end screen.
        /// </summary>
        private IEnumerator IDelayOnRewardVideoEnd(float delayTime)
        {
            yield return new WaitForSeconds(delayTime);
            // Music was muted when the ad was requested.
            SetAudioSourceVolume(1.0f);
            if(isShowReward || isShowInterstitial)
            {
                if (isShowReward && isRewardVideoEnded)
                {
                    isShowReward = false;
                    isRewardVideoEnded = false;
                    BalloonPlayer.SetChar(true);
                    BalloonPlayer.SetCharEffect(true);
                    BalloonPlayer.SetCharIdleAnim();
                    yield return new WaitForSeconds(0.5f);
                    GameUI.GamePlayIU.ShowSwipe(true);
                    _clicked = false;
                    _isWaitingSwipe = true;
                }else
                {
                    isShowInterstitial = false;
                    isShowReward = false;
                    isRewardVideoEnded = false;
                    // Set before the end screen appears so that a later swipe goes to ResetGame.
                    Status = GameStatus.EndedWithGiveUp;
                    GameUI.EndIU.UpdateCurDistance(Player.CurDistance);
                    GameUI.EndIU.UpdateLastDistance(Player.BestDistance);
                    GameUI.ShowEndUI();
                }
            }
        }
        #endregion

        #region GAME

        /// <summary>
        /// Status is WaitingStart only after Awake, so this path runs for the first run of a
        /// session; later runs go through ResetGame. LevelManger.Init registers the prefabs with
        /// the pool and then resets the levels.
        /// </summary>
        public void StartGame()
        {
            if(Status == GameStatus.WaitingStart)
            {
                GameUI.GamePlayIU.ShowSwipe(false);
                GameUI.GamePlayIU.UpdateButonHome(false);
                LevelManger.Init();
                CameraMove.IsStop = false;
                Status = GameStatus.Playing;
                timePlay = 0;

                AnalyticService.Instance.LogEvent("Game_Session", new Dictionary<string, object>
                {
                    { "best_level", Player.BestLevel}
                }, ANALYTIC_MODULE.ALL_EXCLUDE_APPSFLYER);
            }
        }

        /// <summary>
        /// Restart after a give-up, reached through the swipe in Update. Unlike StartGame, it skips
        /// prefab registration and only resets the level generator.
        /// </summary>
        public void ResetGame()
        {
            if (Status == GameStatus.EndedWithGiveUp)
            {
                GameUI.GamePlayIU.ShowSwipe(false);
                GameUI.GamePlayIU.UpdateButonHome(false);
                LevelManger.ResetLevel();
                CameraMove.IsStop = false;
                Status = GameStatus.Playing;
                timePlay = 0;

                AnalyticService.Instance.LogEvent("Game_Session", new Dictionary<string, object>
                {
                    { "best_level", Player.BestLevel}
                }, ANALYTIC_MODULE.ALL_EXCLUDE_APPSFLYER);
            }
        }

        /// <summary>
        /// Stops the camera, decides whether a continue can be offered, saves progress and starts
        /// IProcessEndGame. That coroutine plays the death and then shows the continue popup or
        /// calls GiveUpGame.
        /// </summary>
        public void EndGame()
        {
            if(Status == GameStatus.Playing)
            {
                CameraMove.IsStop = true;
                switch (Mode)
                {
                    case GameMode.EndLess:
                        // The reached level is one less than the spawned-level counter. The same
                        // value is saved and reported as Top_Level.
                        int curLevel = LevelManger.CurrentLevel - 1;
                        
                        if(curLevel >= LevelCanContinue)
                        {
                            Status = GameStatus.EndedWithContinue;
                        }else
                        {
                            Status = GameStatus.EndedWithGiveUp;
                        }
                        // Counts this death against the lose allowance and may lower the
                        // difficulty. The pair is saved so that the next ResetLevel starts from
                        // it.
                        int[] diffLevelEnd = LevelManger.GetDiffLevelEnd();
                        Player.DifficultLevel = diffLevelEnd[0];
                        Player.LoseRemain = diffLevelEnd[1];
                        Player.CurrentLevel = curLevel;
                        Player.SaveData();
                        
                        StartCoroutine(IProcessEndGame());
                        
                        AnalyticService.Instance.LogEvent("End_Game", new Dictionary<string, object>
                        {
                            { "DiePattern",this.LevelManger.GetCurrentLevel()},
                            { "Top_Level",LevelManger.CurrentLevel - 1},
                            { "Time_To_Play",(int)timePlay},
                            { "Pass_Pattern",LevelManger.NamePassPattern},
                            { "Score",Player.CurDistance}
                        }, ANALYTIC_MODULE.ALL_EXCLUDE_APPSFLYER);

                        // Cleared after reporting so that the next run's list of passed patterns
                        // starts empty.
                        LevelManger.NamePassPattern = "";

                        break;
                    // A challenge death always offers a continue. Passing false saves the
                    // challenge level without advancing it.
                    case GameMode.Challenge:
                        Status = GameStatus.EndedWithContinue;

                        Player.ChallengeModeLevel = LevelManger.GetCurChallengeLevel(false);
                        Player.SaveData();
                        StartCoroutine(IProcessEndGame());

                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Ends a run without a death. In challenge mode it advances the saved level and shows the
        /// win screen before preparing the next challenge. In endless mode it only stops the camera
        /// and sets give-up.
        /// </summary>
        public void EmptyEnd()
        {
            if (Status == GameStatus.Playing)
            {
                CameraMove.IsStop = true;
                Status = GameStatus.EndedWithGiveUp;

                if (Mode == GameMode.Challenge)
                {
                    int curLevel = LevelManger.GetCurChallengeLevel(true);
                    bool isMaxLevel = false;
                    // Wraps after the last level. With a configured maximum of 10, finishing level
                    // 9 gives 10, which meets the maximum, so the saved level becomes 1 and the
                    // all-completed screen is shown.
                    if (curLevel >= Singleton<ConfigManager>.Instance.ConfigChallengeModeData.GetMaxLevel())
                    {
                        curLevel = 1;
                        isMaxLevel = true;
                    }

                    Player.ChallengeModeLevel = curLevel;
                    Player.SaveData();

                    StartCoroutine(IProcessEndLevelChallenge(isMaxLevel));
                }
            }
        }

        /// <summary>
        /// Records currShowAdsTime so that the next give-up measures its interstitial threshold
        /// from this moment. Mutes music until the ad callback restores it, and disables obstacles
        /// on the current and old levels before the video.
        /// </summary>
        public void ContinueGame()
        {
            if(Status == GameStatus.EndedWithContinue)
            {
                isShowedRewardAds = true;

                isShowReward = true;
                isRewardVideoEnded = false;
                isAdsCallbackReceived = false;
                currShowAdsTime = ShowAdsTime;
                this.SetAudioSourceVolume(0f);
                LevelManger.Continue();
                InHouseCrossPromotionHelper.Instance.ShowRewardVideoAds(this.OnAdsRewardWatched);
            }
        }

        /// <summary>
        /// The threshold is 30 seconds of accumulated time, or 15 seconds after the last reward
        /// video when one was shown since the previous give-up. More than 3 skipped give-ups force
        /// an interstitial. Example: a reward video at ShowAdsTime 40 gives a threshold of 55, so
        /// giving up at 50 skips the ad and increments GameCount.
        /// </summary>
        public void GiveUpGame()
        {
            float timeShowNewAds = 30;
            if (isShowedRewardAds)
            {
                isShowedRewardAds = false;
                timeShowNewAds = currShowAdsTime + 15;
            }
            if (ShowAdsTime >= timeShowNewAds || this.GameCount > 3)
            {
                ShowAdsTime = 0;
                this.GameCount = 0;
                isShowInterstitial = true;
                isAdsCallbackReceived = false;
                this.SetAudioSourceVolume(0f);
                // The end screen is shown later by IDelayOnRewardVideoEnd, once the ad closes.
                InHouseCrossPromotionHelper.Instance.ShowIntertitialAds(this.OnAdsClosed);
            }
            else
            {
                this.GameCount++;
                Status = GameStatus.EndedWithGiveUp;
                GameUI.EndIU.UpdateCurDistance(Player.CurDistance);
                GameUI.EndIU.UpdateLastDistance(Player.BestDistance);
                GameUI.ShowEndUI();
            }
        }

        /// <summary>
        /// Only valid from Playing. A timeScale of 0 also stops ShowAdsTime from advancing.
        /// </summary>
        public void PauseGame()
        {
            if(Status == GameStatus.Playing)
            {
                Status = GameStatus.Pausing;
                SetTimeScale(0);
            }
        }

        public void ResumeGame()
        {
            if(Status == GameStatus.Pausing)
            {
                Status = GameStatus.Playing;
                SetTimeScale(1);
            }
        }

        /// <summary>
        /// Prepares a fresh board for the chosen mode and arms swipe detection, so the swipe then
        /// calls StartGame or ResetGame according to Status. Live level objects go back to the pool
        /// here, but new ones spawn only when play starts.
        /// </summary>
        public void StartWaitingSwipe(GameMode gameMode)
        {
            Mode = gameMode;
            BalloonPlayer.SetCharEffect(false);
            Handle.ResetPosition();
            CameraMove.ResetFirstPosition();
            // Every ColorObstacle under the balloon is recoloured with the first palette entry.
            var obstacleList = Utils.GetAllWithType<ColorObstacle>(BalloonPlayer.gameObject);
            foreach (ColorObstacle o in obstacleList)
            {
                o.SetColor(LevelManger.ColorList[0]);
            }

            BalloonPlayer.SetChar(true);
            BalloonPlayer.SetCharEffect(true);
            BalloonPlayer.SetCharIdleAnim();

            GameUI.GamePlayIU.SetGameMode(Mode);
            GameUI.GamePlayIU.UpdateChallengeLevel(Player.ChallengeModeLevel, Player.ChallengeModeLevel + 1);

            GameUI.ShowGamePlayUI();
            GameUI.GamePlayIU.ShowSwipe(true);
            GameUI.GamePlayIU.UpdateDistance(0);
            GameUI.GamePlayIU.UpdateLevel(0);
            LevelManger.ResetPattern();

            // Picks a new track for each session through the shuffle in GetRandomMusic.
            Spectrum.SetMusicSource(GetRandomMusic());
            _clicked = false;
            _isWaitingSwipe = true;
        }

        /// <summary>
        /// Endless mode shows the camera height truncated to an int as the distance. Challenge mode
        /// shows the height divided by the precomputed course length, so a height of 1200 on a 1500
        /// course gives 0.8.
        /// </summary>
        public void UpdateDistance(float distance)
        {
            switch (Mode)
            {
                case GameMode.EndLess:
                    Player.CurDistance = (int)distance;
                    GameUI.GamePlayIU.UpdateDistance(Player.CurDistance);
                    if (Status == GameStatus.Playing)
                    {
                        timePlay += Time.deltaTime;
                    }
                    break;
                case GameMode.Challenge:
                    UpdateChallengeProgress(distance / LevelManger.GetTotalDistanceChallenge());
                    break;
                default:
                    break;
            }
        }

        public void UpdateLevelValue(int curLevel)
        {
            GameUI.GamePlayIU.UpdateLevel(curLevel);
        }

        public void UpdateChallengeProgress(float value)
        {
            GameUI.GamePlayIU.UpdateChallengeProgressValue(value);
        }
        public void ShowHome()
        {
            GameUI.StartIU.UpdateDistance(Player.BestDistance);
            GameUI.ShowStartUI();
        }

        /// <summary>
        /// Spawns one level ahead and shifts the current and old slots; see
        /// LevelsManager.SpawnLevel.
        /// </summary>
        public void SpawnNextLevel()
        {
            LevelManger.SpawnLevel();
        }

        #endregion

        #region CONFIG

        public void OnConfigLick()
        {
           
            // Freezes time while the config popup is open. Closing the popup lets it run again unless the game is paused.
            Time.timeScale = 0;
            GameUI.ShowConfigPopup(true);
        }

        /// <summary>
        /// Each setter saves at once so the value persists, but Awake reads it back only when
        /// UseConfig is on.
        /// </summary>
        public void SetSpeedOffset(float speed)
        {
            SpeedOffset = speed;
            PlayerPrefs.SetFloat("speed_offset",SpeedOffset);
            PlayerPrefs.Save();
        }

        public void SetMassOffset(float mass)
        {
            MassOffset = mass;
            PlayerPrefs.SetFloat("mass_offset", MassOffset);
            PlayerPrefs.Save();
        }

        public void SetGravityOffset(float gravity)
        {
            GravityOffset = gravity;
            PlayerPrefs.SetFloat("gravity_offset", GravityOffset);
            PlayerPrefs.Save();
        }

        #endregion


        private void SetTimeScale(float timeScale)
        {
            Time.timeScale = timeScale;
        }
        /// <summary>
        /// Plays every clip once in random order before any repeats. When the queue is refilled,
        /// the clip that just played is left out of that round, so no clip plays twice in a row.
        /// For example, with clips 0–3 and last = 2, the new queue is some order of 0, 1 and 3. A
        /// single-clip list keeps its only clip, so it plays again.
        /// </summary>
        private AudioClip GetRandomMusic()
        {
            if (_randomAudioClipList != null && _randomAudioClipList.Count > 0)
            {
                _lastAudioClipIndex = _randomAudioClipList.Dequeue();
                return AudioClipList[_lastAudioClipIndex];
            }

            if (_randomAudioClipList == null)
            {
                _randomAudioClipList = new Queue<int>();
            }

            List<int> curLevelList = new List<int>();

            for (int i = 0; i < AudioClipList.Count; i++)
            {
                if (_lastAudioClipIndex >= 0 && i == _lastAudioClipIndex && AudioClipList.Count > 1)
                {
                    continue;
                }
                curLevelList.Add(i);
            }

            while (curLevelList.Count > 0)
            {
                int idx = UnityEngine.Random.Range(0, curLevelList.Count);
                _randomAudioClipList.Enqueue(curLevelList[idx]);
                curLevelList.RemoveAt(idx);
            }

            _lastAudioClipIndex = _randomAudioClipList.Dequeue();

            return AudioClipList[_lastAudioClipIndex];
        }

        /// <summary>
        /// Used to mute and restore around ads; only the music source is affected.
        /// </summary>
        private void SetAudioSourceVolume(float volume)
        {
            Spectrum.MusicSource.volume = volume;
        }
        #region COROUTINE
        /// <summary>
        /// Waits for the death coroutine to finish plus another half second. EndGame set Status
        /// before starting this coroutine.
        /// </summary>
        private IEnumerator IProcessEndGame()
        {
            yield return StartCoroutine(BalloonPlayer.IProcessCharDead());
            yield return new WaitForSeconds(0.5f);

            if(Status == GameStatus.EndedWithContinue)
            {
                GameUI.ShowContinuePopup();
            }else
            {
                GiveUpGame();
            }
        }

        /// <summary>
        /// Shows the all-completed variant when the maximum was reached and the saved level wrapped
        /// to 1. After 2 seconds it sets up the next challenge.
        /// </summary>
        private IEnumerator IProcessEndLevelChallenge(bool isMaxLevel)
        {
            if (isMaxLevel)
            {
                GameUI.ChallengeWinUI.UpdateAllChallengeCompleted();
            }
            else
            {
                GameUI.ChallengeWinUI.UpdateChallengeCompleted();
            }
            GameUI.ShowChallengeWinUI();
            yield return new WaitForSeconds(2);

            // Re-arms the swipe in challenge mode. Status is EndedWithGiveUp here, so the swipe
            // goes to ResetGame, which loads the newly saved level.
            StartWaitingSwipe(GameMode.Challenge);
            GameUI.ShowGamePlayUI();
        }
        #endregion
    }
}
