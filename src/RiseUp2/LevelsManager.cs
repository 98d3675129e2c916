/*
 * Builds the vertical stack of level patterns from pooled prefabs with three live slots: _oldLevel
 * below, _curLevel in play and _newLevel spawned ahead. Each spawn shifts the slots up, returns
 * the oldest pattern to the pool and places a new one LevelSizeY above the previous one. Endless
 * mode picks patterns from a difficulty schedule that rises after enough passes, while a death
 * lowers the difficulty saved for the next run. Challenge mode plays a fixed pattern list and then
 * one empty pattern. ResetLevel must run first to load the config and to reset the position, the
 * counter and the colour queue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Evvezo.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Gartaro.RiseUp2
{
    public class LevelsManager : MonoBehaviour
    {
        /// <summary>
        /// Number of levels spawned this run; the newest pattern shows this number.
        /// </summary>
        public int CurrentLevel = 0;
        /// <summary>
        /// The first pattern is placed at local y FirstPosY, and each later one is placed
        /// LevelSizeY higher.
        /// </summary>
        public float FirstPosY = 0;
        public float LevelSizeY = 0;
        public List<ColorData> ColorList;
        [HideInInspector]
        public string NamePassPattern = string.Empty;
        public GameObject[] levelPrefabs;
        public Transform LevelParent;
        public ObjectPool Pool;

        public SpriteRenderer BackgroundStart;
        public SpriteRenderer WaveStart;
        public GameObject EndLevelStart;

        public GameObject Handle;

        private Vector2 _nextLevelPos;
        GameObject _newLevel;
        GameObject _curLevel;
        GameObject _oldLevel;

        /// <summary>
        /// Shuffled palette indices still to use this round, refilled by RandomLevelColor.
        /// </summary>
        private Queue<int> _levelColorList;
        private int _lastLevelColor = 0;
        private Vector3 _firstHandlePosition;

        private LevelRandomData _levelRandomData;
        private ChallengeModeData _challengeModeData;
        /// <summary>
        /// Endless difficulty state. _curDiffLevel selects the LevelData schedule and _curDiffIndex
        /// is the position in its DifficultyList. The win and lose counters are the passes left
        /// before moving up and the deaths left before moving down. _curRealDiffLevel is the
        /// difficulty stamped on the pattern in play.
        /// </summary>
        private int _curWinRemain = 0;
        private int _curLoseRemain = 0;
        private int _curDiffIndex = 0;
        private int _curDiffLevel = 0;
        private int _curRealDiffLevel = 0;

        /// <summary>
        /// The last four pattern names at most, handed to the pool lookups.
        /// </summary>
        private List<string> _curLevelRandomedList;

        private int _curChallengeModelevel = 0;
        /// <summary>
        /// Patterns remaining in this challenge, taken from the front.
        /// </summary>
        private List<string> _challengePatternList;
        private bool _isEndChallenge;

        /// <summary>
        /// Course length for the progress bar: the pattern count times LevelSizeY plus FirstPosY.
        /// For example, 5 patterns of 300 starting at 100 give 1600.
        /// </summary>
        private float _totalDistanceChallenge = 0;

        /// <summary>
        /// Registers every prefab with the pool and records the handle's start position, then
        /// resets.
        /// </summary>
        public void Init()
        {
            foreach (GameObject go in levelPrefabs)
            {
                Pool.AddPrefab(go);
            }
            // Must be captured before ResetLevel, which writes this position back to the handle.
            this._firstHandlePosition = this.Handle.transform.position;
            ResetLevel();
        }
        public void ResetLevel()
        {
            switch (GameManager.Api.Mode)
            {
                case GameMode.EndLess:
                    _levelRandomData = Singleton<ConfigManager>.Instance.ConfigLevelRandomData;
                    _curDiffLevel = GameManager.Api.Player.DifficultLevel;
                    _curLoseRemain = GameManager.Api.Player.LoseRemain;
                    _curLevelRandomedList = new List<string>();
                    
                    // A saved value of zero or less means nothing was stored, so the config
                    // default is used. The result is then clamped into the configured range.
                    if(_curDiffLevel <= 0)
                    {
                        _curDiffLevel = _levelRandomData.CurDiffDefault;
                    }
                    _curDiffLevel = Mathf.Clamp(_curDiffLevel, _levelRandomData.MinLevel, _levelRandomData.MaxLevel);
                    // The win allowance always restarts from config, while a positive saved lose
                    // allowance carries over between runs.
                    _curWinRemain = _levelRandomData.GetLevelData(_curDiffLevel).WinToUpdrage;

                    if(_curLoseRemain <= 0)
                    {
                        _curLoseRemain = _levelRandomData.GetLevelData(_curDiffLevel).LoseToDowndrage;
                    }

                    break;
                case GameMode.Challenge:
                    _challengeModeData = Singleton<ConfigManager>.Instance.ConfigChallengeModeData;
                    _curChallengeModelevel = GameManager.Api.Player.ChallengeModeLevel;
                    _isEndChallenge = false;
                    _challengePatternList = new List<string>(_challengeModeData.GetChallengeParttenByLevel(_curChallengeModelevel).Patterns);
                    _totalDistanceChallenge = _challengePatternList.Count * LevelSizeY + FirstPosY;

                    break;
                default:
                    break;
            }

            this.CurrentLevel = 0;
            this._lastLevelColor = 0;
            this._nextLevelPos = new Vector2(0, this.FirstPosY);
            this.EndLevelStart.tag = "LevelEnd";
            this.Handle.transform.position = this._firstHandlePosition;

            RandomLevelColor();
            SpawnLevel();
        }

        /// <summary>
        /// Returns all three live patterns to the pool and clears the slots, so the next spawn
        /// starts from nothing.
        /// </summary>
        public void ResetPattern()
        {
            if (this._newLevel != null)
            {
                this.Pool.Add(this._newLevel);
            }
            if (this._curLevel != null)
            {
                this.Pool.Add(this._curLevel);

            }
            if (this._oldLevel != null)
            {
                this.Pool.Add(this._oldLevel);

            }
            this._newLevel = null;
            this._curLevel = null;
            this._oldLevel = null;
        }

        public void SpawnLevel()
        {
            switch (GameManager.Api.Mode)
            {
                case GameMode.EndLess:
                    SpawnEndLess();
                    break;
                case GameMode.Challenge:
                    SpawnChallengeMode();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Disables obstacles in the current and old patterns before a revive; the pattern ahead
        /// keeps its obstacles.
        /// </summary>
        public void Continue()
        {
            if (_oldLevel != null)
            {
                MonoBasePattern pat1 = _oldLevel.GetComponent<MonoBasePattern>();
                if(pat1 != null)
                {
                    pat1.DisableAllObstacle();
                }
            }
            if (_curLevel != null)
            {
                MonoBasePattern pat2 = _curLevel.GetComponent<MonoBasePattern>();
                if (pat2 != null)
                {
                    pat2.DisableAllObstacle();
                }
            }
        }

        public string GetCurrentLevel()
        {
            if(_curLevel == null)
            {
                return "Something wrong with Level";
            }
            return this._curLevel.name + "";
        }

        /// <summary>
        /// Records one death. The lose allowance drops by one, and once it reaches zero the
        /// difficulty of the pattern in play drops by one, but not below MinLevel. Example: a lose
        /// allowance of 1 at real level 4 returns {3, 0}, and the next ResetLevel reloads the
        /// allowance from config because it is 0.
        /// </summary>
        public int[] GetDiffLevelEnd()
        {
            this._curLoseRemain--;
            if(this._curLoseRemain <= 0)
            {
                this._curRealDiffLevel--;
                if(this._curRealDiffLevel < this._levelRandomData.MinLevel)
                {
                    this._curRealDiffLevel = this._levelRandomData.MinLevel;
                }
            }
            return new int[] { this._curRealDiffLevel, this._curLoseRemain };
        }

        /// <summary>
        /// Order matters. The current slot's name is logged as passed, then the slots shift: old
        /// goes to the pool, current becomes old and new becomes current. Only after that is a new
        /// pattern pulled and placed.
        /// </summary>
        private void SpawnEndLess()
        {
            if (_curLevel != null)
            {
                if (this.NamePassPattern == String.Empty)
                {
                    this.NamePassPattern += this.GetCurrentLevel();
                }else
                {
                    this.NamePassPattern = this.NamePassPattern + "," + this.GetCurrentLevel();
                }
            }
            
            // Shows the counter before the increment, so the first spawn displays 0.
            GameManager.Api.UpdateLevelValue(this.CurrentLevel);
            this.CurrentLevel++;

            if (_curLevel != null)
            {
                if (_oldLevel != null)
                {
                    this.Pool.Add(_oldLevel);
                }
                _oldLevel = _curLevel;
                Utils.SetOrderLayerWithoutRigid2D(_oldLevel, "OldLevel");
            }
            if (_newLevel != null)
            {
                _curLevel = _newLevel;
                Utils.SetOrderLayerWithoutRigid2D(_curLevel, "CurrentLevel");
                MonoBasePattern comp = _curLevel.GetComponent<MonoBasePattern>();
                if (comp != null)
                {
                    comp.SetObstacleColor();
                    // The pattern now in play carries the difficulty it was spawned with, so a
                    // death lowers the difficulty from that value.
                    this._curRealDiffLevel = comp.CurDiffLevel;
                }
            }
            // The index is remembered so that the next colour refill skips it.
            int colorIdx = this._lastLevelColor = this._levelColorList.Dequeue();
            string randomLevelName = GetRandomLevelName();

            _newLevel = this.Pool.Get(randomLevelName, false, LevelParent, false);
            _newLevel.transform.localScale = Vector3.one;
            _newLevel.transform.localPosition = this._nextLevelPos;

            MonoBasePattern mono = _newLevel.GetComponent<MonoBasePattern>();
            if (mono != null)
            {
                mono.SetColorData(ColorList[colorIdx]);
                mono.SetBackgroundColor();
                mono.SetWaveColor();
                mono.Reset();
                // Stamped after GetRandomLevelName, which may already have raised _curDiffLevel
                // for this pick.
                mono.CurDiffLevel = this._curDiffLevel;
            }

            // Every prefab needs a LevelUI/LevelNr child with a Text. The label uses the
            // incremented counter, so the first pattern reads 1.
            _newLevel.transform.Find("LevelUI").Find("LevelNr").GetComponent<Text>().text = CurrentLevel.ToString();

            Utils.SetOrderLayerWithoutRigid2D(_newLevel, "NewLevel");
            _newLevel.SetActive(true);

            this._nextLevelPos = new Vector2(this._nextLevelPos.x, this._nextLevelPos.y + LevelSizeY);
            // Refills the colour queue if this spawn emptied it.
            RandomLevelColor();
        }

        

        /// <summary>
        /// Steps through the current difficulty's DifficultyList one entry per spawn: an entry of 0
        /// picks from the other pool, and any other value picks from that difficulty's list.
        /// Reaching DiffPassToUpdrage counts one pass. When the passes run out, the difficulty
        /// rises one step, capped at MaxLevel, and both allowances reload. At the end of the list
        /// the index wraps to 0.
        /// </summary>
        private string GetRandomLevelName()
        {
            string result = string.Empty;
            // A difficulty above MaxLevel makes one pick from the other pool and is then clamped
            // back to MaxLevel.
            if (this._curDiffLevel > this._levelRandomData.MaxLevel)
            {
                List<string> otherPoolList = this._levelRandomData.GetOtherPoolList(this._curLevelRandomedList);
                result = otherPoolList[UnityEngine.Random.Range(0, otherPoolList.Count)];
                this._curDiffLevel = this._levelRandomData.MaxLevel;

                AddCurLevelPatternsList(result);

                return result;
            }

            LevelData level = this._levelRandomData.GetLevelData(this._curDiffLevel);
            var diffIndex = level.DifficultyList[this._curDiffIndex];
            if (diffIndex == 0)
            {
                List<string> otherPoolList = this._levelRandomData.GetOtherPoolList(this._curLevelRandomedList);
                result = otherPoolList[UnityEngine.Random.Range(0, otherPoolList.Count)];
            }
            else
            {
                List<string> difficultyList = this._levelRandomData.GetLevelListByDiff(diffIndex, this._curLevelRandomedList);
                result = difficultyList[UnityEngine.Random.Range(0, difficultyList.Count)];
            }
            
            // With a list of 4 entries and DiffPassToUpdrage 2, the pick at index 1 counts a pass
            // and the pick at index 3 wraps the index to 0.
            if (this._curDiffIndex + 1 == level.DifficultyList.Count)
            {
                this._curDiffIndex = 0;
            }else
            {
                if(this._curDiffIndex + 1 == level.DiffPassToUpdrage)
                {
                    // With one pass or fewer left, this pass moves up a level instead of
                    // decrementing the counter.
                    if(this._curWinRemain <= 1)
                    {
                        this._curDiffLevel++;
                        if(this._curDiffLevel > this._levelRandomData.MaxLevel)
                        {
                            this._curDiffLevel = this._levelRandomData.MaxLevel;
                        }
                        this._curWinRemain = this._levelRandomData.GetLevelData(this._curDiffLevel).WinToUpdrage;
                        this._curLoseRemain = this._levelRandomData.GetLevelData(this._curDiffLevel).LoseToDowndrage;
                    }
                    else
                    {
                        this._curWinRemain -= 1;
                    }
                }
                this._curDiffIndex = this._curDiffIndex + 1;
            }

            AddCurLevelPatternsList(result);

            return result;
        }

        /// <summary>
        /// Keeps a sliding window of the last four picks; the oldest is dropped when a fifth is
        /// added.
        /// </summary>
        private void AddCurLevelPatternsList(string levelName)
        {
            this._curLevelRandomedList.Add(levelName);
            if (this._curLevelRandomedList.Count > 4)
            {
                this._curLevelRandomedList.RemoveAt(0);
            }
        }

        /// <summary>
        /// With isWin the level advances by one, capped at the configured maximum. Without it, the
        /// level is returned unchanged.
        /// </summary>
        public int GetCurChallengeLevel(bool isWin)
        {
            if (isWin)
            {
                this._curChallengeModelevel++;
                if (this._curChallengeModelevel > this._challengeModeData.GetMaxLevel())
                {
                    this._curChallengeModelevel = this._challengeModeData.GetMaxLevel();
                }
            }

            return this._curChallengeModelevel;
        }

        public float GetTotalDistanceChallenge()
        {
            return _totalDistanceChallenge;
        }

        /// <summary>
        /// Same slot shift as endless mode, without the passed-pattern log or the difficulty stamp.
        /// After the list runs out, one TheEmpty pattern is spawned, and later calls only shift the
        /// slots.
        /// </summary>
        private void SpawnChallengeMode()
        {
            this.CurrentLevel++;

            if (_curLevel != null)
            {
                if (_oldLevel != null)
                {
                    this.Pool.Add(_oldLevel);
                }
                _oldLevel = _curLevel;
                Utils.SetOrderLayerWithoutRigid2D(_oldLevel, "OldLevel");
            }
            if (_newLevel != null)
            {
                _curLevel = _newLevel;
                Utils.SetOrderLayerWithoutRigid2D(_curLevel, "CurrentLevel");
                MonoBasePattern comp = _curLevel.GetComponent<MonoBasePattern>();
                if (comp != null)
                {
                    comp.SetObstacleColor();
                }
            }

            if (!this._isEndChallenge)
            {
                int colorIdx = this._lastLevelColor = this._levelColorList.Dequeue();
                string randomLevelName = GetRandomChallengeMode();

                _newLevel = this.Pool.Get(randomLevelName, false, LevelParent, false);
                _newLevel.transform.localScale = Vector3.one;
                _newLevel.transform.localPosition = this._nextLevelPos;

                MonoBasePattern mono = _newLevel.GetComponent<MonoBasePattern>();
                if (mono != null)
                {
                    mono.SetColorData(ColorList[colorIdx]);
                    mono.SetBackgroundColor();
                    mono.SetWaveColor();
                    mono.Reset();
                }

                _newLevel.transform.Find("LevelUI").Find("LevelNr").GetComponent<Text>().text = CurrentLevel.ToString();

                Utils.SetOrderLayerWithoutRigid2D(_newLevel, "NewLevel");
                _newLevel.SetActive(true);

                this._nextLevelPos = new Vector2(this._nextLevelPos.x, this._nextLevelPos.y + LevelSizeY);
            }

            RandomLevelColor();
        }

        private string GetRandomChallengeMode()
        {
            // An empty list marks the challenge finished. The returned name is the final pattern
            // spawned.
            if(this._challengePatternList.Count == 0)
            {
                this._isEndChallenge = true;
                return "TheEmpty";
            }
            string result = this._challengePatternList[0];
            this._challengePatternList.RemoveAt(0);
            return result;
        }

        /// <summary>
        /// Refills only when the queue is empty, so every colour is used once per round. The last
        /// colour used is left out of the refill so it does not repeat across rounds. A single
        /// colour is kept, so it is used again.
        /// </summary>
        private void RandomLevelColor()
        {
            if (_levelColorList != null && _levelColorList.Count > 0)
            {
                return;
            }

            if (_levelColorList == null)
            {
                _levelColorList = new Queue<int>();
            }

            List<int> curLevelList = new List<int>();

            for (int i = 0; i < ColorList.Count; i++)
            {
                // ResetLevel sets _lastLevelColor to 0 before refilling, so with more than one
                // colour, index 0 is left out of each run's first round as well.
                if (_lastLevelColor >= 0 && i == _lastLevelColor && ColorList.Count > 1)
                {
                    continue;
                }
                curLevelList.Add(i);
            }

            while (curLevelList.Count > 0)
            {
                int idx = UnityEngine.Random.Range(0, curLevelList.Count);
                _levelColorList.Enqueue(curLevelList[idx]);
                curLevelList.RemoveAt(idx);
            }
        }

    }
}
