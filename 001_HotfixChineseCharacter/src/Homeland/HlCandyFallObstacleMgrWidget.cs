/*
 * Drops bomb and tomato obstacles from a set of fall points on a timer and shows a floor marker
 * under each drop. InitData reads the fall points and the floor height once. ReStartInitData
 * resets the hints and the point order before each round. StartFall runs the PlayFall coroutine
 * until StopFall removes it. Each tick picks a point through GetGeneratePos, which walks a
 * reordered list of point indexes and skips any point whose slot in _bombs is filled. Bombs stay
 * recorded in _bombs until their destroy callback or DestroyAll clears them, while tomatoes are
 * not tracked and never block a point.
 */
using DG.Tweening;
using ILRuntime.Redstone;
using System;
using System.Collections;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlCandyFallObstacleMgrWidget : BaseWidget
    {
        public const string AB = "homelandcandysprite.seg/prefab/hlcandyfallobstaclemgr.prefab";
        public GameObject FallPointAll { get; private set; }
        public GameObject ObstacleParent { get; private set; }
        public GameObject OriBomb { get; private set; }
        public GameObject OriTomato { get; private set; }
        public GameObject BombHint { get; private set; }
        public GameObject TomatoHint { get; private set; }

        Transform[] _fallPoints;
        float _floorY;
        /// <summary>
        /// Cursor into _pointIndexes. ReStartInitData sets it to -1 so that the first
        /// GetGeneratePos call moves it to 0.
        /// </summary>
        int _pointIndex;
        /// <summary>
        /// Order in which fall points are visited; each entry is an index into both _fallPoints and
        /// _bombs.
        /// </summary>
        int[] _pointIndexes;
        /// <summary>
        /// Fall point chosen by the last GetGeneratePos call in PlayFall; GenerateBomb stores its
        /// bomb in this slot.
        /// </summary>
        int _selectIndex;
        /// <summary>
        /// One slot per fall point. A non-null slot holds the live bomb dropped there and makes
        /// GetGeneratePos skip that point.
        /// </summary>
        HlCandyBombItemWidget[] _bombs;
        ILRSCoroutine.CoroutineID _fallCoroutine;
        /// <summary>
        /// Set by the first tomato, so only that tomato waits for the voice clip before falling.
        /// </summary>
        bool _hasShowTomatoHintVoice;

        public void InitData()
        {
            // Fall points are the direct children of FallPointAll in hierarchy order, and the
            // index list starts as 0..n-1.
            _fallPoints = new Transform[FallPointAll.transform.childCount];
            _pointIndexes = new int[_fallPoints.Length];
            for (int i = 0; i < _fallPoints.Length; i++)
            {
                _fallPoints[i] = FallPointAll.transform.GetChild(i);
                _pointIndexes[i] = i;
            }
            _bombs = new HlCandyBombItemWidget[_fallPoints.Length];
            // Obstacles fall to this height, and the hints are placed at it.
            _floorY = AppCore.Facade.GetProxy<HlCandySpriteProxy>("HlCandySpriteProxy").floor;

            App.Main.EffectManager.ShowHolders("炸弹提示特效_Holder", BombHint.transform.GetChild(0).gameObject);
            App.Main.EffectManager.ShowHolders("番茄提示特效_Holder", TomatoHint.transform.GetChild(0).gameObject);
        }

        public void ReStartInitData()
        {
            BombHint.SetActive(false);
            TomatoHint.SetActive(false);
            // The visit order is reordered for each round. The cursor restarts at -1 because
            // GetGeneratePos increments it before reading.
            _pointIndexes = ChineseCharacterUtility.OutOfOrder(_pointIndexes);
            _pointIndex = -1;
            _selectIndex = 0;
        }

        public void StartFall()
        {
            // The coroutine id is kept so that StopFall can remove this coroutine.
            _fallCoroutine = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, PlayFall());
        }

        IEnumerator PlayFall()
        {
            HlCandyLevelData levelData = AppCore.Facade.GetProxy<HlCandySpriteProxy>("HlCandySpriteProxy").GetCurrentLevelData();
            float interval = levelData.fallObstacleInterval;
            int type = 0; //炸弹 = 0, 番茄 = 1
            // Seconds an obstacle takes to fall. The loop also waits this long before hiding the
            // hints, so each cycle lasts interval + 1.2 s.
            float fallD = 1.2f;
            while (true)
            {
                yield return Coro.Wait(interval);
                switch (levelData.levelType)
                {
                    // Easy levels drop nothing, but the loop still waits interval + fallD on each
                    // cycle.
                    case HlCandyLollipopLevelType.简单:
                        break;
                    case HlCandyLollipopLevelType.中等:
                        //番茄
                        _selectIndex = GetGeneratePos();
                        // -1 means every fall point holds a bomb, so nothing drops this cycle.
                        if (_selectIndex >= 0)
                        {
                            Vector3 p = _fallPoints[_selectIndex].position;
                            GenerateTomato(p, fallD);
                            // The hint keeps the point's x and z but sits on the floor, marking
                            // where the tomato will land.
                            p.y = _floorY;
                            TomatoHint.transform.position = p;
                            TomatoHint.SetActive(true);
                        }
                        break;
                    case HlCandyLollipopLevelType.困难:
                        // Hard levels alternate bomb and tomato. type flips only when a point was
                        // found, so a skipped cycle retries the same kind.
                        if (type == 0)
                        {
                            //炸弹
                            _selectIndex = GetGeneratePos();
                            if (_selectIndex >= 0)
                            {
                                Vector3 p = _fallPoints[_selectIndex].position;
                                GenerateBomb(p, fallD);
                                p.y = _floorY;
                                BombHint.transform.position = p;
                                BombHint.SetActive(true);
                                type = 1;
                            }
                        }
                        else
                        {
                            //番茄
                            _selectIndex = GetGeneratePos();
                            if (_selectIndex >= 0)
                            {
                                Vector3 p = _fallPoints[_selectIndex].position;
                                GenerateTomato(p, fallD);
                                p.y = _floorY;
                                TomatoHint.transform.position = p;
                                TomatoHint.SetActive(true);
                                type = 0;
                            }
                        }
                        break;
                }
                // Hints stay visible for the fall time and are then both hidden, whichever one was
                // shown.
                yield return Coro.Wait(fallD);
                TomatoHint.SetActive(false);
                BombHint.SetActive(false);
            }
        }

        public void GenerateTomato(Vector3 p, float d)
        {
            // The template is cloned under ObstacleParent, which is also where the templates
            // themselves live.
            GameObject item = UnityEngine.Object.Instantiate(OriTomato, ObstacleParent.transform);
            HlCandyTomatoItemWidget ti = AddWidget<HlCandyTomatoItemWidget>(item.transform);
            ti.InitDestroyCallback(OnTomatoDestroy);
            ti.SetPos(p);
            // Only the first tomato since this widget was created waits for the voice clip's
            // length before falling; later ones fall at once. ReStartInitData does not reset this
            // flag.
            if (!_hasShowTomatoHintVoice)
            {
                _hasShowTomatoHintVoice = true;
                SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
                {
                    ti.Fall(_floorY, d);
                }, Audio.Voice.Play("homelandcandysprite.seg/audio/voice/vjld05016.ogg", false).Length, true);
            }
            else
            {
                ti.Fall(_floorY, d);
            }
        }
        public void GenerateBomb(Vector3 p, float d)
        {
            GameObject item = UnityEngine.Object.Instantiate(OriBomb, ObstacleParent.transform);
            HlCandyBombItemWidget bi = AddWidget<HlCandyBombItemWidget>(item.transform);
            bi.InitDestroyCallback(OnBombDestroy);
            bi.SetPos(p);
            bi.Fall(_floorY, d);
            // Relies on _selectIndex having been set by GetGeneratePos just before this call. The
            // slot stays filled until OnBombDestroy or DestroyAll clears it.
            _bombs[_selectIndex] = bi;
        }

        int GetGeneratePos()
        {
            // Moves to the next position in the visit order; once past the end, a new order is
            // drawn.
            _pointIndex++;
            if (_pointIndex >= _pointIndexes.Length)
            {
                int lastIndex = _pointIndexes[_pointIndexes.Length - 1];
                _pointIndexes = ChineseCharacterUtility.OutOfOrder(_pointIndexes);
                // If the new order would start with the point that ended the last round, that
                // entry is swapped to the end so one point is not used twice in a row. Example: a
                // round ending on 2 with new order [2, 0, 1] becomes [1, 0, 2].
                if (_pointIndexes[0] == lastIndex)
                {
                    _pointIndexes[0] = _pointIndexes[_pointIndexes.Length - 1];
                    _pointIndexes[_pointIndexes.Length - 1] = lastIndex;
                }
                _pointIndex = 0;
            }
            int selectIndex;
            // Scans circularly from the cursor for a point without a bomb. Example: order [2, 0,
            // 1], cursor 1, bomb at point 0. Position 1 (point 0) is taken, so position 2 gives
            // point 1. The cursor itself is not moved to the found position.
            for (int i = 0; i < _pointIndexes.Length; i++)
            {
                selectIndex = (i + _pointIndex) % _pointIndexes.Length;
                if (_bombs[_pointIndexes[selectIndex]] == null)
                {
                    return _pointIndexes[selectIndex];
                }
            }
            // Returned when every point holds a bomb.
            return -1;
        }

        void OnBombDestroy(HlCandyBombItemWidget bi)
        {
            // Frees the bomb's fall point before disposing it, so GetGeneratePos can use that
            // point again.
            for (int i = 0; i < _bombs.Length; i++)
            {
                if (_bombs[i] == bi)
                {
                    _bombs[i] = null;
                    break;
                }
            }
            bi.Dispose(true);
        }

        void OnTomatoDestroy(HlCandyTomatoItemWidget item)
        {
            item.Dispose(true);
        }

        public void DestroyAll()
        {
            // Only tracked bombs are disposed here; tomatoes remain until their own destroy
            // callback runs.
            for (int i = 0; i < _bombs.Length; i++)
            {
                if (_bombs[i] != null)
                {
                    _bombs[i].Dispose(true);
                    _bombs[i] = null;
                }
            }
        }

        public void StopFall()
        {
            // The null check lets StopFall be called when no fall is running, or more than once.
            if (_fallCoroutine != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_fallCoroutine);
                _fallCoroutine = null;
            }
        }

        #region 界面元素绑定

        protected HlCandyFallObstacleMgrWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            FallPointAll = BaseView.FindObject("FallPointAll", transform);
            ObstacleParent = BaseView.FindObject("ObstacleParent", transform);
            // The bomb and tomato templates are children of ObstacleParent, so their clones end up
            // as siblings of them.
            OriBomb = BaseView.FindObject("ObstacleParent/OriBomb", transform);
            OriTomato = BaseView.FindObject("ObstacleParent/OriTomato", transform);
            BombHint = BaseView.FindObject("Hint/BombHint", transform);
            TomatoHint = BaseView.FindObject("Hint/TomatoHint", transform);
        }
        #endregion
    }
}
