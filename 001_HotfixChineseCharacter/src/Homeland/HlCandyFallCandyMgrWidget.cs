/*
 * Generates and drops rounds of candies for the level held by HlCandySpriteProxy. InitData caches
 * fall points and candy templates, and SetTexes supplies one character and texture per round.
 * PrepareCandy reads the round sizes and starts building the first round; StartFall then runs
 * PlayFall, which shows each prepared round and triggers preparation of the next. Generation and
 * falling meet through _isFinishGenerate and _roundCandyList. PrepareCandy must come before
 * StartFall because PlayFall reads _rounds.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ILRuntime.Redstone;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.Homeland
{


    public class HlCandyFallCandyMgrWidget : BaseWidget
    {
        /// <summary>
        /// While true, PlayFall holds after showing a round until the flag is cleared.
        /// </summary>
        public bool isWaitGuide=false;

        public const string AB = "homelandcandysprite.seg/prefab/hlcandyfallcandymgr.prefab";

        public void InitData()
        {
            _candyProxy = AppCore.Facade.GetProxy<HlCandySpriteProxy>("HlCandySpriteProxy");
            // Child 0 of FallPointAll is the center point, and it also stays in the list of fall
            // points.
            _fallPoints = new Transform[FallPointAll.transform.childCount];
            _centerPoint = FallPointAll.transform.GetChild(0);
            for (int i = 0; i < _fallPoints.Length; i++)
            {
                _fallPoints[i] = FallPointAll.transform.GetChild(i);
            }

            // Child 0 of CandyPool is the lollipop template, and every other child is a normal
            // candy template.
            _oriLollipop = CandyPool.transform.GetChild(0).gameObject;
            _oriCandys = new GameObject[CandyPool.transform.childCount-1];
            for (int i = 0; i < _oriCandys.Length; i++)
            {
                _oriCandys[i] = CandyPool.transform.GetChild(i + 1).gameObject;
            }

            _fallItemParent = transform;
        }

        public Vector3 GetCenterPointPos()
        {
            return _centerPoint.position;
        }

        public void ReStartInitData()
        {
            _isFirst = true;
        }

        public void PrepareCandy()
        {
            HlCandyLevelData currentLevelData = _candyProxy.GetCurrentLevelData();
            _rounds = currentLevelData.fallCandyRounds;
            _intervals = currentLevelData.fallCandyIntervals;
            _texIndex = 0;

            XPI.Log.Info($"------------第一 00 ----{_cTexes.Length} : {_characters.Length} : {_texIndex}--------");

            // Example: fallCandyRounds {5, 6} prepares 5 items now and 6 when PlayFall reaches the
            // second round.
            _prepareCoroutine = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, PrepareCandy(_rounds[0]));
        }

        IEnumerator PrepareCandy(int count)
        {
            _isFinishGenerate = false;
            
            // Generation waits until SetTexes has run, since the lollipop needs a character and a
            // texture.
            while (!_isCharactersRerady)
            {
                yield return null;
            }

            
            int fallCount = 0;
            _currentGenerateP = GetGeneratePoint();
            _roundCandyList = new List<HlCandyCandyItemWidget>();
            // Builds count - 1 normal candies 0.1 s apart within a unit circle around the chosen
            // point, hidden and registered with the proxy; the last slot goes to the lollipop.
            // Example: count 5 gives 4 candies and 1 lollipop, while count 1 gives only the
            // lollipop.
            while (fallCount<count-1)
            {
                fallCount++;
                Vector2 d = UnityEngine.Random.insideUnitCircle;
                Vector3 p = _currentGenerateP.position + new Vector3(d.x, 0f, d.y);
                HlCandyCandyItemWidget candyItem = AddWidget<HlCandyCandyItemWidget>(GetNormalCandy().transform);
                candyItem.candy.position = p;
                candyItem.Hide();
                _candyProxy.AddCandy(candyItem);
                _roundCandyList.Add(candyItem);

                yield return Coro.Wait(0.1f);
            }

            Vector2 d2 = UnityEngine.Random.insideUnitCircle;
            Vector3 p2 = _currentGenerateP.position + new Vector3(d2.x, 0f, d2.y);
            HlCandyCandyItemWidget lollipopItem = AddWidget<HlCandyCandyItemWidget>(GetLollipop().transform);
            
            lollipopItem.Init(_characters[_texIndex], _cTexes[_texIndex]);
            lollipopItem.candy.position = p2;
            lollipopItem.Hide();
            _candyProxy.AddCandy(lollipopItem);
            _roundCandyList.Add(lollipopItem);
            // One entry of _characters and _cTexes is used per round, so both need at least as
            // many entries as there are rounds.
            _texIndex++;
            _isFinishGenerate = true;
        }

        public void SetTexes(string[] cs, UnityEngine.Texture[] ts)
        {
            _texIndex = 0;
            _cTexes = ts;
            _characters = cs;
            for (int i = 0; i < _characters.Length; i++)
            {
                XPI.Log.Info("当前选中字库：" + _characters[i]);
            }
            _isCharactersRerady = true;
        }

        public void StartFall()
        {
            _fallCoroutine = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, PlayFall());
        }

        IEnumerator PlayFall()
        {
            for (int fallRound = 0; fallRound < _rounds.Length; fallRound++)
            {
                Audio.Sound.Play("homelandcandysprite.seg/audio/sound/sfxcgjld05005.ogg", false);
                XPI.Log.Info("预留落点提示特效");
                // The hint sits at floor height under the point chosen by the most recent
                // PrepareCandy.
                CandyFallHint.transform.position = new Vector3(_currentGenerateP.position.x, _candyProxy.floor, _currentGenerateP.position.z);
                App.Main.EffectManager.ShowHolders("糖果掉落点效果_Holder", CandyFallHint.transform.GetChild(0).gameObject);
                
                while (!_isFinishGenerate)
                {
                    yield return null;
                }

                // Candies appear one per frame rather than all at once.
                for (int i = 0; i < _roundCandyList.Count; i++)
                {
                    _roundCandyList[i].Show();
                    yield return null;
                }
                _roundCandyList.Clear();

                yield return Coro.Wait(1.2f);

                while (isWaitGuide)
                {
                    yield return null;
                }

                // A round lasts its interval after generation: 1.2 + 0.5 + (interval - 1.7), or
                // 1.2 + (interval - 1.2) for the last round, plus show frames and any guide wait.
                // Example: interval 5 waits 1.2, 0.5 and 3.3 s, with the next round prepared
                // during this gap.
                if (fallRound + 1 < _rounds.Length)
                {
                    yield return Coro.Wait(0.5f);
                    XPI.Log.Info($"------------第二----{_cTexes.Length} : {_characters.Length} : {_texIndex}--------");
                    _prepareCoroutine = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, PrepareCandy(_rounds[fallRound + 1]));
                    yield return Coro.Wait(_intervals[fallRound]- 1.7f);
                }
                else
                {
                    yield return Coro.Wait(_intervals[fallRound] - 1.2f);
                }
            }

            // Cleared so a later PrepareCandy waits for fresh SetTexes data.
            _isCharactersRerady = false;
            
        }

        /// <summary>
        /// Returns the center on the first call after ReStartInitData, then walks _fallPoints in
        /// their reordered order. Each time the list is reordered, the point just used is swapped
        /// out of slot 0 so the same point is not picked twice in a row. Example: after center C,
        /// an order [C, A, B] becomes [B, A, C].
        /// </summary>
        Transform GetGeneratePoint()
        {
            if (_isFirst)
            {
                _isFirst = false;
                _fallPoints = ChineseCharacterUtility.OutOfOrder(_fallPoints);
                if(_fallPoints[0]== _centerPoint)
                {
                    _fallPoints[0] = _fallPoints[_fallPoints.Length-1];
                    _fallPoints[_fallPoints.Length - 1] = _centerPoint;
                }
                
                return _centerPoint;
            }
            if (_fallPointIndex >= _fallPoints.Length)
            {
                Transform t = _fallPoints[_fallPoints.Length - 1];
                _fallPoints = ChineseCharacterUtility.OutOfOrder(_fallPoints);
                if (_fallPoints[0] == t)
                {
                    _fallPoints[0] = _fallPoints[_fallPoints.Length - 1];
                    _fallPoints[_fallPoints.Length - 1] = t;
                }
                _fallPointIndex = 0;
            }
            return _fallPoints[_fallPointIndex++];
        }

        GameObject GetNormalCandy()
        {
            // Templates are used round-robin; with three templates the indices go 0, 1, 2, 0.
            if (_candyTypeIndex >= _oriCandys.Length)
            {
                _candyTypeIndex = 0;
            }
            return GameObject.Instantiate(_oriCandys[_candyTypeIndex++], _fallItemParent);
        }

        GameObject GetLollipop()
        {
            return GameObject.Instantiate(_oriLollipop, _fallItemParent);
        }

        public void StopFall()
        {
            // Only the fall coroutine is removed, and its id is cleared so a second call does
            // nothing.
            if (_fallCoroutine != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_fallCoroutine);
                _fallCoroutine = null;
            }

        }

        public void DestroyAll()
        {
            _candyProxy.DestroyCandy();
        }

        int _fallPointIndex;
        int _candyTypeIndex;
        bool _isFirst;

        HlCandySpriteProxy _candyProxy;
        Texture[] _cTexes;
        string[] _characters;
        int _texIndex;

        Transform _currentGenerateP;

        int[] _rounds;
        float[] _intervals;

        List<HlCandyCandyItemWidget> _roundCandyList;

        bool _isFinishGenerate;
        bool _isCharactersRerady;

        #region AUTO_GENERATE
        public UnityEngine.GameObject FallPointAll { get; private set; }
        public UnityEngine.GameObject CandyPool { get; private set; }
        public UnityEngine.GameObject CandyFallHint { get; private set; }
        #endregion

        protected HlCandyFallCandyMgrWidget(Transform transform) : base(transform)
        {
        }

        Transform[] _fallPoints;
        Transform _centerPoint;
        GameObject[] _oriCandys;
        GameObject _oriLollipop;
        Transform _fallItemParent;

        ILRSCoroutine.CoroutineID _prepareCoroutine;
        ILRSCoroutine.CoroutineID _fallCoroutine;

        #region AUTO_GENERATE
        protected override void InitFinder()
        {
            base.InitFinder();
            FallPointAll = FindObject("FallPointAll", transform);
            CandyPool = FindObject("CandyPool", transform);
            CandyFallHint = FindObject("CandyFallHint", transform);
        }


        #endregion
    }
}
