/*
 * Spawns wool tufts on the sheep over three rounds, each described by a GenerateSheepHairRule.
 * InitTrans supplies the spawn points and six tufts and hooks Start, which registers the hide
 * callbacks and snap-hides every tuft. StartGenerate adds the round's target to a running
 * threshold and loops ShowHair batches. CheckLevelUp is fed a count and moves to the next round
 * once the threshold is exceeded. After the last round all tufts are hidden, and the finish
 * callback fires once no tuft is showing.
 */
using System.Collections;
using System.Collections.Generic;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7f8a
{
    /// <summary>
    /// Settings for one round: target count, seconds between batches, each tuft's auto-hide time,
    /// tufts per batch, and the pause between tufts within a batch.
    /// </summary>
    public class GenerateSheepHairRule
    {
        [Header("目标数")]
        public int targetCount = 1;
        [Header("间隔时间")]
        public float interval = 0.7f;
        [Header("展示时间")]
        public float showDuration = 0.7f;
        [Header("冒出羊毛数")]
        public int showCount = 1;
        [Header("单个羊毛显示间隔时间")]
        public float showInterval;
    }

    public class SheepHairGenerator:BaseWidgetWithSObject
    {
        public Transform HairOriParent { get; private set; }
        
        public GenerateSheepHairRule[] ruleList;
        public Transform[] hairPointList;
        public SheepHair[] hairList;
        public SheepHair guideHair;

        /// <summary>
        /// Incremented for each tuft shown while it is at most showSoundLimitCount, and decremented
        /// 1 s later. Because the check uses &lt;=, a limit of 3 lets it reach 4.
        /// </summary>
        private int _soundCount;

        public int showSoundLimitCount = 3;

        /// <summary>
        /// Index into ruleList. It reaches 3 after the final round, and only then can
        /// CheckHairCount return true.
        /// </summary>
        private int _currentRound;

        private ILRSCoroutine.CoroutineID _generateCor;

        private bool _isHairStopAutoHide;

        /// <summary>
        /// Cumulative targets: 2 after round 0, 5 after round 1, 7 after round 2.
        /// </summary>
        private int _levelUpCount = 0;

        private Transform _lastGenerateHairPoint = null;

        private System.Action _finishCallback;

        /// <summary>
        /// Tufts currently up; OnBeforeHairHide removes each one as it starts hiding.
        /// </summary>
        private List<SheepHair> _showingHairList;

        protected SheepHairGenerator(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            HairOriParent = transform;
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Round 2 shows one tuft per batch and uses a showInterval of -1.
            ruleList = new GenerateSheepHairRule[3];
            //冒出时间，2秒
            SetRules(0, 2, 1.5f, 2f, 2, 0.1f);
            SetRules(1, 3, 1.5f, 2f, 2, 0.1f);
            SetRules(2, 2, 1.2f, 2f, 1, -1);
            _showingHairList = new List<SheepHair>();
        }

        public void InitTrans(Transform[] hairTrans,SheepHair[] hairs)
        {
            hairPointList = hairTrans;
            // Exactly the first six tufts are copied, so hairs must hold at least six.
            hairList = new SheepHair[6];
            for (int i = 0; i < 6; i++)
            {
                hairList[i] = hairs[i];
            }
            // Start is hooked only here, so the callbacks and the initial snap-hide happen after
            // InitTrans has supplied the tufts.
            gameObject.HandleStartEvent(Start);
        }

        private void SetRules(int index,int rTargetCount,float rInterval,float rShowDration,int rShowCount,float rShowInterval)
        {
            ruleList[index] = new GenerateSheepHairRule()
            {
                targetCount = rTargetCount,
                interval = rInterval,
                showDuration = rShowDration,
                showCount = rShowCount,
                showInterval = rShowInterval
            };
        }

        public void SetFinishCallback(System.Action finishCallback)
        {
            _finishCallback = finishCallback;
        }
        
        private void Start()
        {
            for (int i = 0; i < hairList.Length; i++)
            {
                hairList[i].SetHideCallback(OnHairHide,OnBeforeHairHide);
                // The hide callbacks are already set, so each tuft goes back under HairOriParent.
                // CheckHairCount stays false here because _currentRound is below 3.
                hairList[i].Hide(true);
            }
            transform.localScale = Vector3.one;
        }

        private void OnBeforeHairHide(SheepHair obj)
        {
            _showingHairList.Remove(obj);
        }

        public void ShowGuideHair()
        {
            // The guide reuses the first showing tuft and stops its auto-hide. Otherwise it pops
            // hairList[3] at point 5 with no auto-hide and starts the endless z pulse. hairList is
            // shuffled by GetRandomHair, so index 3 can be any tuft.
            _lastGenerateHairPoint = hairPointList[5];
            if (_showingHairList.Count>0)
            {
                guideHair = _showingHairList[0];
                guideHair.StopWait();
            }
            else
            {
                guideHair = hairList[3];
                guideHair.Show(-1, () =>
                {
                    guideHair.ScaleHair();
                });
                guideHair.SetToPoint(_lastGenerateHairPoint);
            }
            // The integer Random.Range excludes its upper bound, so i is 0, 1 or 2 and one of
            // three clips plays.
            int i = Random.Range(0, 3);
            string path = "";
            switch (i)
            {
                case 0:
                    path = "z_0x7f8a.seg/audio/sound/sfxcgxzyang01101.ogg";
                    break;
                case 1:
                    path = "z_0x7f8a.seg/audio/sound/sfxcgxzyang01102.ogg";
                    break;
                case 2:
                    path = "z_0x7f8a.seg/audio/sound/sfxcgxzyang01103.ogg";
                    break;
            }
            Audio.Sound.Play(path);
        }

        public void StartGenerate()
        {
            StopGenerate();
            // Example: starting round 0 raises the threshold from 0 to 2.
            _levelUpCount += ruleList[_currentRound].targetCount;
            _generateCor = ChineseCharacterUtility.StartCor(RefSObject, GenerateHair());
        }

        public int CheckLevelUp(int count)
        {
            // The count must exceed the threshold: 3 to leave round 0, 6 to leave round 1, and 8
            // to leave round 2.
            if (count>=_levelUpCount+1)
            {
                StopGenerate();
                _currentRound++;
                // After the last round every tuft is told to hide, and _isHairStopAutoHide keeps
                // this from repeating.
                if (_currentRound>=ruleList.Length)
                {
                    if (!_isHairStopAutoHide)
                    {
                        for (int i = 0; i < hairList.Length; i++)
                        {
                            hairList[i].Hide();
                        }
                        _isHairStopAutoHide = true;
                    }
                }
                else
                {
                    StartGenerate();
                }
                // Returns the new round index (1, 2 or 3), or -1 when the count is still below the
                // threshold.
                return _currentRound;
            }

            return -1;
        }

        /// <summary>
        /// If a tuft other than the guide was hit, the guide resumes its auto-hide timer. guideHair
        /// is cleared in both cases.
        /// </summary>
        public void CheckGuideHair(SheepHair hair)
        {
            if (guideHair==null)
            {
                return;
            }

            if (guideHair!=hair)
            {
                guideHair.StartWait();
            }

            guideHair = null;
        }

        public bool CheckHairCount()
        {
            if (_currentRound>=ruleList.Length)
            {
                for (int i = 0; i < hairList.Length; i++)
                {
                    if (hairList[i].isShow)
                    {
                        return false;
                    }
                }
                return true;
            }

            return false;
        }
        
        /// <summary>
        /// Removes every coroutine on this object, including unfinished ShowHair batches and
        /// pending WaitShowSoundEnd timers.
        /// </summary>
        private void StopGenerate()
        {
            ChineseCharacterUtility.RemoveAllCor(RefSObject);
        }
        
        /// <summary>
        /// Never ends by itself; only StopGenerate or disposal stops it.
        /// </summary>
        private IEnumerator GenerateHair()
        {
            while (true)
            {
                ChineseCharacterUtility.StartCor(RefSObject, ShowHair());
                // The round is read on every pass, so a round change affects the next wait.
                yield return Coro.Wait(ruleList[_currentRound].interval);
            }
        }

        private IEnumerator ShowHair()
        {
            for (int i = 0; i < ruleList[_currentRound].showCount; i++)
            {
                SheepHair hair = GetRandomHair();
                _lastGenerateHairPoint = GetRandomPoint();
                // When no free tuft or point exists, that tuft is skipped without waiting, so the
                // batch ends early.
                if (hair!=null && _lastGenerateHairPoint!=null)
                {
                    hair.SetToPoint(_lastGenerateHairPoint);
                    hair.Show(ruleList[_currentRound].showDuration);
                    if (_soundCount <= showSoundLimitCount)
                    {
                        int r = Random.Range(0, 3);
                        _soundCount++;
                        ChineseCharacterUtility.StartCor(RefSObject, WaitShowSoundEnd(1));
                    }
                    _showingHairList.Add(hair);
                    yield return Coro.Wait(ruleList[_currentRound].showInterval); 
                }
            }
        }

        private IEnumerator WaitShowSoundEnd(float d)
        {
            yield return Coro.Wait(d);
            _soundCount--;
        }
        
        private SheepHair GetRandomHair()
        {
            // The shuffle is done in place, so hairList keeps the new order afterwards.
            ChineseCharacterUtility.OutOfOrder(hairList);
            for (int i = 0; i < hairList.Length; i++)
            {
                if (!hairList[i].isShow)
                {
                    return hairList[i];
                }
            }
            return null;
        }

        /// <summary>
        /// A point is free if it has no child and differs from the last one used. The last point is
        /// the fallback if it is empty. With all six points occupied the result is null.
        /// </summary>
        private Transform GetRandomPoint()
        {
            ChineseCharacterUtility.OutOfOrder(hairPointList);
            for (int i = 0; i < hairPointList.Length; i++)
            {
                if (hairPointList[i].childCount==0 && hairPointList[i]!=_lastGenerateHairPoint)
                {
                    return hairPointList[i];
                }
            }

            if (_lastGenerateHairPoint!=null && _lastGenerateHairPoint.childCount==0)
            {
                return _lastGenerateHairPoint;
            }
            return null;
        }

        private void OnHairHide(SheepHair hair)
        {
            // Moving the tuft back under HairOriParent empties its point for GetRandomPoint.
            hair.SetToPoint(HairOriParent);
            if (CheckHairCount())
            {
                // The callback is cleared before it is invoked, so the finish callback fires at
                // most once.
                System.Action finishCallback = _finishCallback;
                _finishCallback = null;
                finishCallback?.Invoke();
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            ChineseCharacterUtility.RemoveAllCor(RefSObject);
        }

        public void FindOutside(Transform outParent)
        {

        }
    }
}
