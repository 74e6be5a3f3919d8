/*
 * Runs the drag-the-hole game: the player drags a hole that swallows physics items, and the game
 * ends when the fall count reaches the item count. Initialize wraps scene items under "PageItems"
 * and the hole; Init stores callbacks and builds a paused 8 s hint loop; StartInteraction enables
 * items, hole and guide after a delay. Pressing the hole hides the guide and pauses the hint, and
 * releasing it restarts the hint. Each fall updates the level list, may grow the hole and retarget
 * the guide, and plays throttled effects. The last fall stops dragging and calls the finish
 * callback.
 */
using static Hotfix.AppCore;
using DG.Tweening;
using ILRuntime.Redstone;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x91cc
{
    [Serializable]
    public class FallIntoHoleLevleItems
    {
        public float gainOffset;
        public List<FallIntoHoleItem> fallItems = new List<FallIntoHoleItem>();
    }
    public class DragHoleSwallowAllControlBase : BaseWidgetWithSObject
    {
        public HoleControl hole;

        public List<FallIntoHoleItem> fallItemList;
        public List<FallIntoHoleItem> addFallItemList;
        public Transform GuideItem { get; private set; }
        public Transform EndPoint { get; private set; }

        public List<FallIntoHoleLevleItems> levels = new List<FallIntoHoleLevleItems>();

        public bool isNeedGuide = true;
        
        private int _currentLevel;
        private Vector3 _oriHolePos;

        private int _currentFallCount;

        private Action _finish;
        private Action _onFall;

        private bool _isGuideShow;

        private Tween _hintTween;
        private string _hintAudioKey;

        private bool _isPlayingFallEffect;

        public bool isForceQuit;

        protected DragHoleSwallowAllControlBase(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            fallItemList = new List<FallIntoHoleItem>();
            addFallItemList = new List<FallIntoHoleItem>();
            Transform parent = GameObject.Find("PageItems").transform;
            List<FallIntoHoleItem> objs = new List<FallIntoHoleItem>();
            // Fall depth per item, indexed by child position minus one. Child 3 gets 1.5, so it
            // counts as fallen once it is below y = -1.5. The eight entries cover children 1 to 8.
            float[] fallDis = new float[]{ 1.2f,1.2f,1.5f,1.2f,0.3f,0.2f,0.2f,0.2f };
            // Starts at 1, so the first child of "PageItems" is never wrapped.
            for (int i = 1; i < parent.childCount; i++)
            {
                FallIntoHoleItem item = AddWidget<FallIntoHoleItem>(parent.GetChild(i));
                item.fallDis = fallDis[i-1];
                fallItemList.Add(item);
                objs.Add(item);
            }
            addFallItemList = new List<FallIntoHoleItem>();

            // A single level holds every item, with gainOffset 0. Its list is objs, a list
            // separate from fallItemList, so removals in OnItemFall leave fallItemList and its
            // count unchanged.
            levels = new List<FallIntoHoleLevleItems>();
            levels.Add(new FallIntoHoleLevleItems()
            {
                fallItems = objs
            });

            hole = AddWidget<HoleControl>(transform.GetChild(0));
        }
        protected override void InitFinder()
        {
            base.InitFinder();
            EndPoint = BaseView.FindObject("洞EndPoint", transform).transform;
            GuideItem = GameObject.Find("新汉字-新字教学-第24课场景-蜡笔-粉").transform;
        }

        public void Init(Action finish, Action onFall, string hintAudioKey)
        {
            _finish = finish;
            _onFall = onFall;
            _oriHolePos = hole.Hole.position;
            _hintAudioKey = hintAudioKey;

            // Every 8 s while playing, the loop replays the hint voice and shows the drag guide,
            // but only once isNeedGuide is false, that is after the first fall. It loops forever,
            // is kept alive so Goto can restart it, and starts paused.
            Sequence q = DOTween.Sequence().SetLink(gameObject).AppendInterval(8).AppendCallback(delegate
            {
                if (!isNeedGuide)
                {
                    ShowGuide();
                }

                Audio.Voice.Play(_hintAudioKey);
            }).SetLoops(-1).SetAutoKill(false).Pause();

            _hintTween = q;
            
        }

        public void StartInteraction(float delay = 0.4f)
        {
            for (int i = 0; i < fallItemList.Count; i++)
            {
                if (fallItemList[i] != null)
                {
                    ChineseCharacterUtility.ChangeLayer(fallItemList[i].transform, 12);
                }
            }
            hole.Show();
            BaseView.FindObject("[实时相机投影]", transform.parent).SetActive(true);
            // Everything below waits for the delay; BoxSwallowAllControl passes 0.7 so it lines up
            // with the camera move.
            WaitToFireAciton(delay, () =>
            {
                for (int i = 0; i < addFallItemList.Count; i++)
                {
                    addFallItemList[i].InitFallItem(OnItemFall);
                    addFallItemList[i].Show();
                }
                for (int i = 0; i < fallItemList.Count; i++)
                {
                    fallItemList[i].InitFallItem(OnItemFall);
                    fallItemList[i].StartWork();
                }

                // The hole callbacks cover pressing and releasing the hole, and an item coming
                // under the hole or leaving it.
                hole.InitHole(GetMainCamera(), transform,OnDownHole, OnUpHole, OnUnderItem, OnLeaveItem);
                hole.SetDragable(true);

                if (isNeedGuide)
                {
                    ShowGuide();
                    Audio.Voice.Play(_hintAudioKey);
                    // Restarts the hint loop from its beginning, so the next hint comes 8 s later.
                    _hintTween.Goto(0, true);
                }
            });
        }

        private Camera GetMainCamera()
        {
            return AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").mainCameraWidget.Self_Camera;
        }

        private void ShowGuide()
        {
            // Prevents a second show notification while a guide is up; OnDownHole clears the flag.
            if (_isGuideShow)
            {
                return;
            }

            // Each world point is projected to the screen by the main scene camera and back into
            // the UI camera's world with z set to 0. The guide therefore draws on the UI from the
            // hole to the current guide item.
            Vector3 wPos1 = AppCore.UI.UICamera.ScreenToWorldPoint(GetMainCamera().WorldToScreenPoint(hole.Hole.position)); wPos1.z = 0;
            Vector3 wPos2 = AppCore.UI.UICamera.ScreenToWorldPoint(GetMainCamera().WorldToScreenPoint(GuideItem.position)); wPos2.z = 0;
            AppCore.Facade.SendNotification("guidecmds_show_drag_guide", wPos1, wPos2, true);
            _isGuideShow = true;
        }

        private void OnDownHole()
        {
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            _isGuideShow = false;
            _hintTween.Pause();
            // Rewinding to 0 without playing means the 8 s wait starts over when the hold ends.
            _hintTween.Goto(0, false);
            Audio.Voice.StopAll(false, true);
        }
        private void OnUpHole()
        {
            hole.StopMove();
            // Hints are restarted only while items remain.
            if (_currentFallCount < fallItemList.Count + addFallItemList.Count)
            {
                if (null != _hintTween)
                {
                    _hintTween.Goto(0, true);
                }
                if (isNeedGuide)
                {
                    ShowGuide();
                }
            }
        }
        private void OnItemFall(FallIntoHoleItem item)
        {
            // A forced quit drops the fall entirely: counts, effects and callbacks are all
            // skipped.
            if (isForceQuit)
            {
                return;
            }
            // Cleared for good on the first fall. From then on, releasing the hole no longer shows
            // the guide, and only the hint loop does.
            isNeedGuide = false;
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            levels[_currentLevel].fallItems.Remove(item);
            // With eight items in the single level, the eighth fall empties the list, the hole
            // grows by 0 and _currentLevel becomes 1, equal to levels.Count.
            if (levels[_currentLevel].fallItems.Count == 0)
            {
                hole.GoBigger(levels[_currentLevel].gainOffset);
                _currentLevel++;
            }

            // Retargets only while the level index is in range. If the current level still has
            // items, the new target is its first remaining item.
            if (item.ItemTrans == GuideItem && _currentLevel < levels.Count)
            {
                GuideItem = levels[_currentLevel].fallItems[0].ItemTrans;
            }

            _currentFallCount++;
            
            // Throttles the character effect, the fall effect and the pronunciation to one start
            // per 0.5 s, however many items fall in that window. Turning each effect off and then
            // on restarts it.
            if (!_isPlayingFallEffect)
            {
                hole.CharacterEffect.gameObject.SetActive(false);
                hole.CharacterEffect.position = hole.Hole.position;
                hole.CharacterEffect.gameObject.SetActive(true);
                AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
                hole.FallIntoEffect.SetActive(false);
                hole.FallIntoEffect.SetActive(true);
                _isPlayingFallEffect = true;
                ChineseCharacterUtility.Invoke(RefSObject, 0.5f, () =>
                {
                    _isPlayingFallEffect = false;
                });
            }

            // The total counts both lists. PlayFinish runs before _onFall, so for the last item
            // the finish callback fires before the fall sound callback.
            if (_currentFallCount >= fallItemList.Count + addFallItemList.Count)
            {
                PlayFinish();
            }

            _onFall?.Invoke();
        }

        private void OnUnderItem(FallIntoHoleItem item)
        {
            // Items under the hole that are not in the current level's list drop to half alpha;
            // OnLeaveItem restores them to 1.
            if (!levels[_currentLevel].fallItems.Contains(item))
            {
                item.ChangeTo(0.5f);
            }
        }

        private void OnLeaveItem(FallIntoHoleItem item)
        {
            item.ChangeTo(1);
        }

        private void PlayFinish()
        {
            _hintTween?.Kill();
            _hintTween = null;
            hole.SetDragable(false);
            _finish?.Invoke();
        }

        /// <summary>
        /// Without an end point, the hole returns to the position Init recorded. The return value
        /// is whatever hole.Goto gives back.
        /// </summary>
        public float MoveToEndPos()
        {
            if (null == EndPoint)
            {
                return hole.Goto(_oriHolePos, 4);
            }
            return hole.Goto(EndPoint.position, 4);
        }

        public void ScaleHole(float s, float d = 0.3f)
        {
            hole.GoScale(s, d);
        }

        private ILRuntime.Redstone.ILRSCoroutine.CoroutineID WaitToFireAciton(float d, Action ac)
        {
            return ChineseCharacterUtility.StartCor(RefSObject, WaitToActon(d, ac));
        }
        private IEnumerator WaitToActon(float d, Action ac)
        {
            yield return Coro.Wait(d);
            ac?.Invoke();
        }

        /// <summary>
        /// Kills the hint loop and returns each item to kinematic and layer 0, undoing the layer 12
        /// set in StartInteraction.
        /// </summary>
        private void OnDisable()
        {
            if (null != _hintTween)
            {
                _hintTween.Kill();
                _hintTween = null;
            }
            for (int i = 0; i < fallItemList.Count; i++)
            {
                if (fallItemList[i] != null)
                {
                    fallItemList[i].StopWork();
                    ChineseCharacterUtility.ChangeLayer(fallItemList[i].transform, 0);
                }
            }
        }
    }
}
