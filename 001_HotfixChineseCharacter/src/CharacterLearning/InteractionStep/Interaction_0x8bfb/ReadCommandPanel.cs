/*
 * Drives the prompt panel that shows which fruit icons the player must find among the fruit
 * characters, lights icons green as they are matched, and schedules hints. SetData must run first:
 * it binds the four icon transforms, the two slot layouts and the two materials, and parks the
 * panel 5 units above its rest position so ShowPanel can slide it in. Each round, RefreshPanel
 * picks a layout, clears the per-round lists, chooses the fruits and places them; clicks then feed
 * CheckIsTrueClick, ShowGreenLight or CheckIsFalseClick. The hint timers, the shake loop and the
 * wrong-click voice chain share _unClickUI, _aduioFruitManType and the isPlayWrongAudio flag.
 */
using System;
using System.Collections.Generic;
using Babybus.Evo;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8bfb
{
    public class ReadCommandPanel : BaseWidgetWithSObject
    {
        /// <summary>
        /// Slot transforms of the chosen layout; the i-th shown icon is parented to the i-th slot,
        /// so the layout needs at least as many children as there are icons shown.
        /// </summary>
        private List<Transform> _fruitUIPosList = new List<Transform>();
        private List<Transform> _showFruitUIList = new List<Transform>();
        /// <summary>
        /// Types asked for this round, in the same order as _showFruitUIList, so index i in one
        /// list matches index i in the other.
        /// </summary>
        public List<ReadFruitManType> showFruitTypeList = new List<ReadFruitManType>();
        /// <summary>
        /// Icons already lit green this round; any shown icon missing from this list counts as
        /// unclicked.
        /// </summary>
        private List<Transform> _clickTrueUIList = new List<Transform>();
        private List<ReadFruitManType> _clickTrueFTypeList = new List<ReadFruitManType>();
        /// <summary>
        /// Types reported through CheckIsTrueClick; ShowGuesture points at the first shown type
        /// that is not in here.
        /// </summary>
        private List<ReadFruitManType> _clickOverFTypeList = new List<ReadFruitManType>();


        /// <summary>
        /// RefreshPanel uses layout 0 while vectoryNum is at or below this value and layout 1 above
        /// it.
        /// </summary>
        public int twoTypeComplectNum = 2;
        private List<ReadFruitManType> _allTpyeList = new List<ReadFruitManType>();
        /// <summary>
        /// Types already shown by the guide round or by single-slot rounds; it is not cleared per
        /// round, so single-slot rounds work through all four types before they start picking at
        /// random.
        /// </summary>
        private List<ReadFruitManType> _showOverTypeList = new List<ReadFruitManType>();
        private List<ReadFruitManType> _showOverTypeList1 = new List<ReadFruitManType>();
        /// <summary>
        /// Fixed pairs for rounds with more than one slot; row _showTime is used and then _showTime
        /// advances, so the first such round shows Watermelon and Apple and the second shows Orange
        /// and Peach.
        /// </summary>
        private int[,] _showUIType = new[,] { { (int)ReadFruitManType.Watermelon, (int)ReadFruitManType.Apple }, { (int)ReadFruitManType.Orange, (int)ReadFruitManType.Peach } };
        private List<Transform> _unClickUI = new List<Transform>();
        /// <summary>
        /// Repeat interval handed to InvokeRepeating for the shake hint. ShowUIShake rewrites it,
        /// but the float is passed by value, so a new value only takes effect from the next
        /// InvokeTip call.
        /// </summary>
        public float loopUIShakeTime = 1.2f;
        private List<ITimeHandler> _showUIShakeHandlerList = new List<ITimeHandler>();
        private List<ITimeHandler> _showVoiceHandlerList = new List<ITimeHandler>();

        public Transform[] fruitUI;
        public Transform[] commandUIParent;
        public ReadFruitUIItem[] readFruitUIItems;
        private Vector3 _originPos;
        public Material[] normalGreenMat;
        /// <summary>
        /// Counts the rounds that took the pair path and selects the _showUIType row.
        /// </summary>
        private int _showTime;
        /// <summary>
        /// Fruit named by the wrong-click voice after the generic clip; it starts as Peach, the
        /// fruit of the guide round.
        /// </summary>
        private ReadFruitManType _aduioFruitManType;
        /// <summary>
        /// True while the wrong-click voice chain is playing; it blocks PlayTipVoice and stops a
        /// second chain from starting.
        /// </summary>
        public bool isPlayWrongAudio;
        public Interaction_0x8bfb_Widget widget;
        private ITimeHandler _showGuestureHandler;

        protected ReadCommandPanel(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public void FindOutside(Transform outParent)
        {
        }

        public ReadCommandPanel SetData(Interaction_0x8bfb_Widget widget)
        {
            this.widget = widget;
            fruitUI = new[] { widget.ReaFruitUI0.transform, widget.ReaFruitUI1.transform, widget.ReaFruitUI2.transform, widget.ReaFruitUI3.transform };
            commandUIParent = new[] { widget.ReaCommandUIParent0.transform, widget.ReaCommandUIParent1.transform };
            // Index 0 is the unlit material and index 1 the lit one, which is how IsShowGreen uses
            // them.
            normalGreenMat = new[] { AppCore.Res.Load<Material>("z_0x8bfb.seg/material/sittransparentmat.mat").Result, AppCore.Res.Load<Material>("z_0x8bfb.seg/material/sittransparentmat 1.mat").Result };

            // The items take fruitManType equal to their index just below, so fruitUI[i],
            // readFruitUIItems[i] and type value i all refer to the same fruit.
            readFruitUIItems = new[] { AddWidget<ReadFruitUIItem>(widget.ReaFruitUI0.transform), AddWidget<ReadFruitUIItem>(widget.ReaFruitUI1.transform), AddWidget<ReadFruitUIItem>(widget.ReaFruitUI2.transform), AddWidget<ReadFruitUIItem>(widget.ReaFruitUI3.transform) };
            for (int i = 0; i < readFruitUIItems.Length; i++)
                readFruitUIItems[i].fruitManType = (ReadFruitManType)i;
            _aduioFruitManType = ReadFruitManType.Peach;

            // Type values 0 to 3, the pool that single-slot rounds draw from.
            for (int i = 0; i < 4; i++)
                _allTpyeList.Add((ReadFruitManType)i);
            _showOverTypeList.Clear();

            // Stores the rest position, then raises the panel by 5 units so ShowPanel can slide it
            // down into place and HidePanel can return it to the same height.
            _originPos = transform.localPosition;
            transform.localPosition = _originPos + new Vector3(0, 5, 0);

            // Every icon starts with its child hidden and the unlit material.
            for (int i = 0; i < fruitUI.Length; i++)
            {
                fruitUI[i].GetChild(0).gameObject.SetActive(false);
                IsShowGreen(fruitUI[i].GetChild(0));
            }
            return this;
        }

        public void ShowPanel(float time = 0.3f, TweenCallback callback = null)
        {
            // SetLink ties the tween to the panel's GameObject, so destroying the panel kills the
            // tween and the callback does not run.
            transform.DOLocalMove(_originPos, time).SetLink(transform.gameObject).OnComplete(() =>
            {
                callback?.Invoke();
            });
        }

        public void HidePanel(float time = 0.5f)
        {
            transform.DOLocalMoveY(_originPos.y + 5, time).SetLink(transform.gameObject);
        }

        /// <summary>
        /// Records manType once for each matching shown entry, then builds the list of shown types
        /// not yet recorded; when none remain the callback runs, otherwise the hint timers restart
        /// with a delay of 5. A type that is not on show adds nothing and only restarts the hints.
        /// </summary>
        public void CheckIsTrueClick(ReadFruitManType manType, TweenCallback callback = null)
        {
            for (int i = 0; i < showFruitTypeList.Count; i++)
            {
                if (manType == showFruitTypeList[i])
                {
                    _clickOverFTypeList.Add(manType);
                }
            }

            List<ReadFruitManType> list = new List<ReadFruitManType>();
            foreach (var item in showFruitTypeList)
            {
                if (!_clickOverFTypeList.Contains(item))
                {
                    list.Add(item);
                }
            }

            if (list.Count == 0)
            {
                callback?.Invoke();
            }
            else
            {
                InvokeTip(5);
            }
        }

        /// <summary>
        /// If any shown icon is still unlit, the wrong-click voice names the first one. After the
        /// guide, that icon also shakes at once and the hints restart with a delay of 8 instead of
        /// 5.
        /// </summary>
        public void CheckIsFalseClick()
        {
            _unClickUI.Clear();
            foreach (var ui in _showFruitUIList)
            {
                if (!_clickTrueUIList.Contains(ui))
                {
                    _unClickUI.Add(ui);
                }
            }

            if (_unClickUI.Count != 0)
            {
                PlayFruitTipVoice(_unClickUI[0]);
                if (widget.isGuideOver)
                {
                    ShowUIShake();
                    InvokeTip(8);
                }
            }
        }

        public void ShowGreenLight(ReadFruitManType manType, TweenCallback callback = null)
        {
            // A type is lit at most once per round, because its icon is checked against
            // _clickTrueUIList before it is added.
            for (int i = 0; i < showFruitTypeList.Count; i++)
            {
                if (manType == showFruitTypeList[i])
                {
                    if(!_clickTrueUIList.Contains(_showFruitUIList[i]))
                    {
                        IsShowGreen(_showFruitUIList[i].GetChild(0), true);
                        _clickTrueUIList.Add(_showFruitUIList[i]);
                        _clickTrueFTypeList.Add(showFruitTypeList[i]);
                    }
                }
            }
            

            _unClickUI.Clear();
            foreach(var ui in _showFruitUIList)
            {
                if(!_clickTrueUIList.Contains(ui))
                {
                    _unClickUI.Add(ui);
                }
            }

            // With every icon lit, the panel is marked finished for the widget and any wrong-click
            // voice is stopped before the callback, so the per-fruit clip still queued in
            // PlayFruitTipVoice is skipped.
            if(_unClickUI.Count == 0)
            {
                widget.isOverCurPanel = true;
                StopPlayWrongAudio();
                callback?.Invoke();
            }
            else
            {
                // Otherwise the next wrong-click voice names the first icon that is still unlit.
                for (int i = 0; i < readFruitUIItems.Length; i++)
                {
                    if (readFruitUIItems[i].transform == _unClickUI[0])
                    {
                        _aduioFruitManType = readFruitUIItems[i].fruitManType;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Unlit sets material 0 and hides the child effect. Lit sets material 1 and turns the
        /// child off and then on, which restarts it even if it was already active.
        /// </summary>
        private void IsShowGreen(Transform fruitTf, bool isLight = false)
        {
            var renderer = fruitTf.transform.GetComponent<Renderer>();
            if (isLight)
            {
                renderer.material = normalGreenMat[1];
                fruitTf.GetChild(0).gameObject.SetActive(false);
                fruitTf.GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                renderer.material = normalGreenMat[0];
                fruitTf.GetChild(0).gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Example: with twoTypeComplectNum 2, a vectoryNum of 2 gives layout 0 and a vectoryNum of
        /// 3 gives layout 1. The steps run in this order: slots first, then the per-round lists are
        /// cleared, then the fruits are chosen from that fresh state, then they are placed.
        /// </summary>
        public void RefreshPanel(int vectoryNum, TweenCallback callback = null)
        {
            int index = 1;
            if (vectoryNum <= twoTypeComplectNum)
            {
                index = 0;
            }
            GetShowFruitUIPos(index);
            ResetShowParamer();
            GetShowFruitUI();
            ShowFruitUI(callback);

        }

        private void GetShowFruitUIPos(int numType)
        {
            _fruitUIPosList.Clear();

            for (int i = 0; i < commandUIParent[numType].childCount; i++)
            {
                _fruitUIPosList.Add(commandUIParent[numType].GetChild(i));
            }
        }

        private void ResetShowParamer()
        {
            _showFruitUIList.Clear();
            showFruitTypeList.Clear();
            _clickTrueUIList.Clear();
            _clickTrueFTypeList.Clear();
            _clickOverFTypeList.Clear();
            _unClickUI.Clear();
        }

        private void GetShowFruitUI()
        {
            // Before the guide is over, only fruitUI[2] is shown, with Peach. Peach is marked as
            // shown, so later single-slot rounds skip it, and this path returns without advancing
            // _showTime.
            if (!widget.isGuideOver)
            {
                _showFruitUIList.Add(fruitUI[2]);
                showFruitTypeList.Add(ReadFruitManType.Peach);
                _showOverTypeList.Add(ReadFruitManType.Peach);
                return;
            }
            // A one-slot layout takes the first of the four types not yet shown, in type order,
            // and picks one at random once all four have been shown. Example: after the guide has
            // marked Peach, the next single-slot round takes the lowest type value other than
            // Peach.
            if (_fruitUIPosList.Count == 1)
            {
                List<ReadFruitManType> curTyeList = new List<ReadFruitManType>();
                foreach (var type in _allTpyeList)
                {
                    if (!_showOverTypeList.Contains(type))
                    {
                        curTyeList.Add(type);
                    }
                }
                if (curTyeList.Count != 0)
                {
                    _showFruitUIList.Add(fruitUI[(int)curTyeList[0]]);
                    showFruitTypeList.Add(curTyeList[0]);
                    _showOverTypeList.Add(curTyeList[0]);
                }
                else
                {
                    int ran = UnityEngine.Random.Range(0, _allTpyeList.Count);
                    _showFruitUIList.Add(fruitUI[(int)_allTpyeList[ran]]);
                    showFruitTypeList.Add(_allTpyeList[ran]);
                    _showOverTypeList.Add(_allTpyeList[ran]);
                }
                return;
            }
            else
            {
                // Any layout with more than one slot shows the current _showUIType pair; these
                // types are not added to _showOverTypeList.
                for (int i = 0; i < 2; i++)
                {
                    _showFruitUIList.Add(fruitUI[_showUIType[_showTime, i]]);
                    showFruitTypeList.Add((ReadFruitManType)_showUIType[_showTime, i]);
                }
            }
            _showTime++;
        }

        private void ShowFruitUI(TweenCallback callback = null)
        {
            // Resets all four icons to hidden and unlit. After a delay of 0.1, each shown icon
            // moves into its slot and plays its scale-in.
            for (int i = 0; i < fruitUI.Length; i++)
            {
                fruitUI[i].GetChild(0).gameObject.SetActive(false);
                IsShowGreen(fruitUI[i].GetChild(0));
            }

            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                for (int i = 0; i < _showFruitUIList.Count; i++)
                {
                    _showFruitUIList[i].SetParent(_fruitUIPosList[i]);
                    _showFruitUIList[i].localPosition = Vector3.zero;
                    _showFruitUIList[i].GetChild(0).gameObject.SetActive(true);

                    for (int j = 0; j < readFruitUIItems.Length; j++)
                    {
                        if (readFruitUIItems[j].transform == _showFruitUIList[i])
                        {
                            readFruitUIItems[j].ShowUI();
                            break;
                        }
                    }
                }

                // ResetShowParamer emptied _unClickUI, so this refills it with this round's icons
                // in the order they are shown.
                foreach (var ui in _showFruitUIList)
                {
                    if (!_clickTrueUIList.Contains(ui))
                    {
                        _unClickUI.Add(ui);
                    }
                }

                // Hints start only once the guide is over. The callback follows 0.8 after the
                // icons are placed, which is 0.9 after the call.
                if (widget.isGuideOver)
                    InvokeTip();

                ChineseCharacterUtility.Invoke(RefSObject, () =>
                {
                    callback?.Invoke();
                }, 0.8f);
            }, 0.1f);
        }

        public void InvokeTip(float startTime = 5)
        {
            // Cancels first, so repeated calls never stack timers; on game over the cancel still
            // runs and nothing new is scheduled.
            CancleTip();

            if (widget.isGameOver)
                return;

            // Schedules one gesture after startTime, a shake that repeats every loopUIShakeTime
            // and the reminder voice every 8, all beginning at startTime.
            _showGuestureHandler = ChineseCharacterUtility.Invoke(RefSObject, ShowGuesture, startTime);
            _showUIShakeHandlerList = ChineseCharacterUtility.InvokeRepeating(RefSObject, ShowUIShake, startTime, loopUIShakeTime);
            _showVoiceHandlerList = ChineseCharacterUtility.InvokeRepeating(RefSObject, PlayTipVoice, startTime, 8);
        }

        public void CancleTip()
        {
            ChineseCharacterUtility.CancelInvoke(_showGuestureHandler);
            ChineseCharacterUtility.CancelInvokeRepeating(_showUIShakeHandlerList);
            ChineseCharacterUtility.CancelInvokeRepeating(_showVoiceHandlerList);

            // Also hides any click guide that ShowGuesture has already shown.
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
        }

        public void ShowGuesture()
        {
            // There is nothing to point at once every shown type is lit or the game is over.
            if (_clickTrueFTypeList.Count == showFruitTypeList.Count || widget.isGameOver)
                return;

            List<ReadFruitManType>  list = new List<ReadFruitManType>();
            foreach (var ftype in showFruitTypeList)
            {
                if (!_clickOverFTypeList.Contains(ftype))
                {
                    list.Add(ftype);
                }
            }
            // fruitManItems is indexed by type value, and the hand is placed 0.5 up and 0.2 left
            // of that item.
            var targetPos = widget.fruitManItems[(int)list[0]].transform.position;
            AppCore.Facade.SendNotification("guidecmds_show_click_guide", targetPos + Vector3.up * 0.5f + Vector3.right * -0.2f);
        }

        public void ShowUIShake()
        {
            if (_unClickUI.Count == 0)
                return;

            for (int i = 0; i < readFruitUIItems.Length; i++)
            {
                if (readFruitUIItems[i].transform == _unClickUI[0])
                {
                    // Sets the shake interval to the length of one full shake. Example: a
                    // hintLRCTime of 0.1 and an lRCShakeNum of 3 give 0.1 × 4 × 3 = 1.2, the
                    // default.
                    loopUIShakeTime = readFruitUIItems[i].shakeTipHint.hintLRCTime * 4 * readFruitUIItems[i].shakeTipHint.lRCShakeNum;
                    readFruitUIItems[i].shakeTipHint.LRCShake();
                    break;
                }
            }
        }

        public void PlayTipVoice()
        {
            // Stays silent while the wrong-click chain plays, so the two voices do not overlap.
            if (isPlayWrongAudio)
                return;

            Audio.Voice.Play("z_0x8bfb.seg/audio/voice/vxzdu001.ogg");
        }

        public void PlayFruitTipVoice(Transform ui)
        {
            // The named fruit is updated even when a chain is already running; the fruit clip is
            // chosen only after the generic clip ends, so it names the most recent unclicked
            // fruit.
            for (int i = 0; i < readFruitUIItems.Length; i++)
            {
                if (readFruitUIItems[i].transform == ui)
                {
                    _aduioFruitManType = readFruitUIItems[i].fruitManType;
                    break;
                }
            }

            if (isPlayWrongAudio)
                return;
            // Plays the generic clip, then after its length plays the fruit clip unless the panel
            // has finished in the meantime. The flag is cleared when the fruit clip ends;
            // otherwise only StopPlayWrongAudio clears it.
            isPlayWrongAudio = true;
            float time = Audio.Voice.Play("z_0x8bfb.seg/audio/voice/vxzdu002.ogg").Length;
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                if (!widget.isOverCurPanel)
                {
                    float len = 1;
                    switch (_aduioFruitManType)
                    {
                        case ReadFruitManType.Apple:
                            len = Audio.Voice.Play("z_0x8bfb.seg/audio/voice/vxzdu006.ogg").Length;
                            break;
                        case ReadFruitManType.Orange:
                            len = Audio.Voice.Play("z_0x8bfb.seg/audio/voice/vxzdu007.ogg").Length;
                            break;
                        case ReadFruitManType.Peach:
                            len = Audio.Voice.Play("z_0x8bfb.seg/audio/voice/vxzdu004.ogg").Length;
                            break;
                        // Any type other than Apple, Orange and Peach gets this clip.
                        default:
                            len = Audio.Voice.Play("z_0x8bfb.seg/audio/voice/vxzdu005.ogg").Length;
                            break;
                    }

                    ChineseCharacterUtility.Invoke(RefSObject, () =>
                    {
                        isPlayWrongAudio = false;
                    }, len);
                }
            }, time);
        }

        /// <summary>
        /// Clears the flag and stops each of the five clips the chain can play; the ?. skips any
        /// clip for which GetInfo returns nothing.
        /// </summary>
        public void StopPlayWrongAudio()
        {
            isPlayWrongAudio = false;
            Audio.Voice.GetInfo("z_0x8bfb.seg/audio/voice/vxzdu002.ogg")?.Stop(false, true);
            Audio.Voice.GetInfo("z_0x8bfb.seg/audio/voice/vxzdu004.ogg")?.Stop(false, true);
            Audio.Voice.GetInfo("z_0x8bfb.seg/audio/voice/vxzdu005.ogg")?.Stop(false, true);
            Audio.Voice.GetInfo("z_0x8bfb.seg/audio/voice/vxzdu006.ogg")?.Stop(false, true);
            Audio.Voice.GetInfo("z_0x8bfb.seg/audio/voice/vxzdu007.ogg")?.Stop(false, true);
        }
    }
}
