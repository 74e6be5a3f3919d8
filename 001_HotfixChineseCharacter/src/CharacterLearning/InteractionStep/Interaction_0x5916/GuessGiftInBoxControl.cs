/*
 * Runs a guess-the-gift-in-box game over several rounds. Boxes open, a target gift and a decoy
 * drop into two of them, and the boxes close. The player then taps boxes until the target is
 * found. Initialize builds the box, gift and child lists from scene children. Init must run after
 * it to shuffle decoys, build the walk-in path and load the character effect, and StartInteraciton
 * then runs PlayInteractionCor. OnDownBox handles each tap and starts PlayGuessRight on the target
 * box. PlayGuessRight hands the gift to the current child, then either starts the next round or
 * invokes the finish callback.
 */
using Babybus.Evo.RemoteControl;
using DG.Tweening;
using ILRuntime.Redstone;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static XPI.Aud;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5916
{
    public class GuessGiftInBoxControl : BaseWidgetWithSObject
    {
        /// <summary>
        /// Filled from Boxslist in reverse child order, so boxList[0] is the last child, and each
        /// box's InitBox index matches its list position.
        /// </summary>
        public List<GiftBoxItem> boxList;
        /// <summary>
        /// The first three children of Giftslist, one per round, indexed by _roudIndex; its count
        /// sets how many rounds are played.
        /// </summary>
        public List<GiftItem> targetGiftList;
        /// <summary>
        /// Decoys from Giftslist child index 3 onward, shuffled in Init and indexed by _roudIndex.
        /// </summary>
        public List<GiftItem> otherGiftList;
        /// <summary>
        /// One child per round, indexed by _roudIndex; InserChild can put an extra child at the
        /// front.
        /// </summary>
        public List<ChildAskForGiftControl> childList;

        public Transform ChildPoint { get; private set; }
        public Transform ChildWalkInPathPointParent { get; private set; }
        public Transform CameraPoint { get; private set; }

        public GameObject CharacterEffect { get; private set; }
        [Header("角色移动时间")]
        public float[] moveDurations = new float[] { 2.3f, 2f };
        public Transform Boxslist { get; private set; }
        public Transform Giftslist { get; private set; }

        /// <summary>
        /// Walk-in path points followed by ChildPoint as the final destination.
        /// </summary>
        private Vector3[] _childWalkInPathPoints;
        /// <summary>
        /// Current round, advanced only in PlayGuessRight after a correct guess.
        /// </summary>
        private int _roudIndex;
        private Action _finish;
        /// <summary>
        /// Box holding this round's target gift; ShowGuide places the click guide above it.
        /// </summary>
        private int _targetBoxIndex;
        /// <summary>
        /// Cleared by the first tap; while still set after the round-0 prompt, the looping hint
        /// starts and, on TV, focus goes to boxList[0].
        /// </summary>
        public bool isNeedGuide = true;
        /// <summary>
        /// Blocks repeat guide notifications until OnDownBox resets it.
        /// </summary>
        private bool _isShowGuide = false;
        public string character;
        private bool _isTV;
        /// <summary>
        /// Lets UnbindTVButton send remove_buttons only once per BindTVButton.
        /// </summary>
        private bool _isBindTVButton;
        private AudioHintManagerWidget _audioHintManager;
        /// <summary>
        /// Round-0 prompt voice, stopped by OnDownBox if the player taps while it still plays.
        /// </summary>
        private IAudioPlaybackInfo _tipvoice;

        //生命周期
        protected override void Initialize()
        {
            base.Initialize();

            boxList = new List<GiftBoxItem>();
            targetGiftList = new List<GiftItem>();
            otherGiftList = new List<GiftItem>();
            childList = new List<ChildAskForGiftControl>();

            // Reverse iteration sets the list order described on boxList.
            for (int i = Boxslist.childCount - 1; i >= 0; i--)
            {
                boxList.Add(AddWidget<GiftBoxItem>(Boxslist.GetChild(i)));
            }

            for (int i = 0; i < Giftslist.childCount; i++)
            {
                // Children 0 to 2 become target gifts and the rest become decoys.
                if (i > 2)
                    otherGiftList.Add(AddWidget<GiftItem>(Giftslist.GetChild(i)));
                else
                    targetGiftList.Add(AddWidget<GiftItem>(Giftslist.GetChild(i)));
            }

            // Starts at 1, so ChildPoint's first child is not treated as a round child.
            for (int i = 1; i < ChildPoint.childCount; i++)
            {
                childList.Add(AddWidget<ChildAskForGiftControl>(ChildPoint.GetChild(i)));
            }

            for (int i = 0; i < boxList.Count; i++)
            {
                // Each box gets its index and OnDownBox as its tap callback.
                boxList[i].InitBox(i, OnDownBox);
            }

            // Closing the image box window is tied to this object's destruction.
            gameObject.HandleOnDestroyEvent(Destroy);

            _audioHintManager = AddWidget<AudioHintManagerWidget>(transform);

            _isTV = ChineseCharacterUtility.IsTV();
        }

        private void Destroy()
        {
            AppCore.UI.Close(UIs.WndImageBox0x5916);
        }

        public void InserChild(ChildAskForGiftControl item)
        {
            childList.Insert(0, item);
        }

        public void Init(Action finish)
        {
            _finish = finish;
            ChineseCharacterUtility.OutOfOrder(otherGiftList);

            // One slot longer than the path children so ChildPoint fits at the end; with 3 path
            // points, slots 0 to 2 hold them and slot 3 holds ChildPoint.
            _childWalkInPathPoints = new Vector3[ChildWalkInPathPointParent.childCount + 1];
            for (int i = 0; i < ChildWalkInPathPointParent.childCount; i++)
            {
                _childWalkInPathPoints[i] = ChildWalkInPathPointParent.GetChild(i).position;
            }
            _childWalkInPathPoints[_childWalkInPathPoints.Length - 1] = ChildPoint.position;

            LoadCharacterEffect();
        }

        public void StartInteraciton()
        {
            ChineseCharacterUtility.StartCor(RefSObject, PlayInteractionCor());
        }

        public void Show()
        {
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", CameraPoint, 0.5f);
            for (int i = 0; i < boxList.Count; i++)
            {
                boxList[i].Show();
            }
            Audio.Sound.Play("z_0x5916.seg/audio/sound/sfxcgxzwai08507.ogg", false);
        }

        async void LoadCharacterEffect()
        {
            AppCore.Facade.SendNotification("scenecameracmds_enable_prop_camera");
            // The holder stays active while the prefab loads and is hidden once the effect is
            // built; PlayGuessRight shows it again.
            CharacterEffect.SetActive(true);
            // Loading is tied to Token, and a null result skips building the effect.
            IRes<GameObject> effect = await AppCore.Res.LoadAsync<GameObject>("_segment#interaction/prefab/charactereffect.prefab", Token);
            if (effect != null)
            {
                GameObject spring = GameObject.Instantiate(effect.Result, CharacterEffect.transform);
                CharacterEffectWidget c = AddWidget<CharacterEffectWidget>(spring.transform);
                c.GetCharacterEffect(character, CharacterEffectType.少位移字);
                c.SetFaceColor(Color.white);
                c.SetOutLineColor(ColorType.蓝色);
                CharacterEffect.SetActive(false);
            }
        }

        private void ShowGuide()
        {
            if (_isShowGuide)
                return;
            // Places the guide 1 unit above the target box.
            AppCore.Facade.SendNotification("guidecmds_show_click_guide", boxList[_targetBoxIndex].Box.position + Vector3.up * 1f);
            _isShowGuide = true;
        }

        public IEnumerator PlayInteractionCor()
        {
            for (int i = 0; i < boxList.Count; i++)
            {
                boxList[i].Open();
            }

            // Gives the opening animation time before gifts drop in.
            yield return Coro.Wait(1f);

            List<int> boxIndexList = GetHideGiftBoxIndex();
            // Round 0 keeps the order {0, 1}, so the round-0 target is always box 0, the same box
            // SetDefaultButton focuses.
            if (_roudIndex != 0)
                ChineseCharacterUtility.OutOfOrder(boxIndexList);
            // 将随机结果中的第一个作为目标盒子索引
            _targetBoxIndex = boxIndexList[0];
            // Index 0 gets the target gift, and every later index gets otherGiftList[_roudIndex].
            // Each gift takes 1.2 + 0.3 + 0.3 = 1.8 seconds.
            for (int i = 0; i < boxIndexList.Count; i++)
            {
                Audio.Sound.Play("z_0x5916.seg/audio/sound/sfxcgxzwai08501.ogg", false);
                GiftItem gift = i == 0 ? targetGiftList[_roudIndex] : otherGiftList[_roudIndex];
                boxList[boxIndexList[i]].SetGift(gift);
                // Boxes 0 and 1 lift their gift 1.5 units, and boxes 2 and up lift it 1 unit.
                gift.upDis = boxIndexList[i] > 1 ? 1f : 1.5f;
                gift.Gift.Translate(Vector3.up * gift.upDis);
                gift.Gift.localScale = Vector3.one * 1.3f;
                // From() makes the gift grow from zero to the 1.3 scale just set.
                gift.Gift.DOScale(0, 0.2f).SetLink(gift.gameObject).From();
                gift.ShowEffect(true);
                yield return Coro.Wait(1.2f);
                // The gift drops back to its local origin inside the box and returns to normal
                // scale.
                gift.Gift.DOLocalMove(Vector3.zero, 0.3f).SetEase(Ease.Linear).SetLink(gift.gameObject);
                gift.Gift.DOScale(Vector3.one, 0.3f).SetEase(Ease.Linear).SetLink(gift.gameObject);
                yield return Coro.Wait(0.3f);
                gift.ShowEffect(false);
                boxList[boxIndexList[i]].PlayGetGift(true);
                yield return Coro.Wait(0.3f);
            }

            // Only the first round has the child speak before the boxes close; later rounds just
            // wait 2 seconds.
            if (_roudIndex == 0)
            {
                childList[0].PlayTalk();
                yield return Coro.Wait(Audio.Voice.Play("z_0x5916.seg/audio/voice/vxzwai004.ogg", false).Length);
                childList[0].PlayIdle();
                yield return Coro.Wait(1f);
            }
            else
            {
                yield return Coro.Wait(2);
            }

            for (int i = 0; i < boxList.Count; i++)
            {
                boxList[i].Close();
            }
            AppCore.UI.ShowAsync(UIs.WndImageBox0x5916);
            yield return Coro.Wait(0.8f);
            // The window gets the target gift object and round index, so it can show which gift to
            // find.
            AppCore.Facade.SendNotification("interaction_0x5916cmds_show_imagebox", targetGiftList[_roudIndex].gameObject, _roudIndex);
            yield return Coro.Wait(0.3f);
            // Taps are enabled only here, after every placing and closing animation has finished.
            for (int i = 0; i < boxList.Count; i++)
            {
                boxList[i].isWork = true;
            }
            BindTVButton();
            // The hint manager calls ShowGuide when its hint fires.
            _audioHintManager.SetHintCallback(ShowGuide);
            if (_roudIndex == 0)
            {
                childList[_roudIndex].PlayTalk();
                _tipvoice = Audio.Voice.Play("z_0x5916.seg/audio/voice/vxzwai005.ogg", false);
                yield return Coro.Wait(_tipvoice.Length);
                if (isNeedGuide)
                {
                    childList[_roudIndex].PlayIdle();
                    _audioHintManager.StartHint("z_0x5916.seg/audio/voice/vxzwai003.ogg", 0);
                }
            }
            else
            {
                // In later rounds the prompt plays at once, and its length is passed to StartHint.
                _audioHintManager.StartHint("z_0x5916.seg/audio/voice/vxzwai003.ogg", Audio.Voice.Play("z_0x5916.seg/audio/voice/vxzwai003.ogg", false).Length);
            }
            if (isNeedGuide)
            {
                SetDefaultButton(boxList[0]);
            }
        }

        private IEnumerator PlayGuessRight(GiftBoxItem box)
        {
            yield return Coro.Wait(1.2f);
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            CharacterEffect.SetActive(true);

            Transform giftTran = targetGiftList[_roudIndex].transform;
            var moves = new Vector3[3];
            moves[0] = giftTran.position;
            moves[2] = childList[_roudIndex].TempGiftPoint.position;
            // The control point sits halfway between gift and hand, raised 1.5 units. A gift at
            // (0,0,0) going to (2,0,0) arcs through (1,1.5,0).
            moves[1] = moves[0] + (moves[2] - moves[0]) * 0.5f + Vector3.up * 1.5f;
            giftTran.DOPath(moves, 0.8f, PathType.CatmullRom, PathMode.Full3D, 18).SetEase(Ease.Linear).SetLink(giftTran.gameObject);

            Audio.Sound.Play("z_0x5916.seg/audio/sound/sfxcgxzwai08508.ogg", false);
            yield return Coro.Wait(0.3f);
            box.gift.ShowTailEffectObj.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
            box.gift.ShowTailEffectObj.transform.GetChild(0).GetChild(1).gameObject.SetActive(false);

            GiftItem gift = box.gift;
            // Clearing the box's gift marks it empty, so GetHideGiftBoxIndex treats it as free in
            // later rounds.
            box.gift = null;
            childList[_roudIndex].PlayHold();
            yield return Coro.Wait(0.5f);

            // 把礼物转移到小孩手上
            float lossyScaleX = giftTran.lossyScale.x;
            giftTran.SetParent(childList[_roudIndex].GiftPoint);
            giftTran.DOLocalMove(new Vector3(0, -0.14f, 0), 0.1f).SetEase(Ease.Linear).SetLink(giftTran.gameObject);
            giftTran.localScale = Vector3.one * lossyScaleX * 0.5f;
            gift.ShowTailEffect(false);

            yield return Coro.Wait(_roudIndex == 1 ? 3f : 2.4f);
            // With three target gifts, the finish path runs when _roudIndex reaches 2.
            if (_roudIndex >= targetGiftList.Count - 1)
            {
                childList[_roudIndex].PlayHoldTalk();
                yield return Coro.Wait(Audio.Voice.Play("z_0x5916.seg/audio/voice/vxzwai002.ogg", false).Length);
                childList[_roudIndex].PlayHoldIdle();
                yield return Coro.Wait(0.5f);
                childList[_roudIndex].Hide(true);
                AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
                yield return Coro.Wait(0.5f);
                _finish?.Invoke();
            }
            else
            {
                yield return Coro.Wait(0.3f);
                childList[_roudIndex].Hide(true);
                // The round advances before the next child walks in, so moveDurations[_roudIndex -
                // 1] picks that child's duration.
                _roudIndex++;
                childList[_roudIndex].Show();
                childList[_roudIndex].DoPath(_childWalkInPathPoints, moveDurations[_roudIndex - 1]);
                yield return Coro.Wait(moveDurations[_roudIndex - 1]);
                childList[_roudIndex].TurnBack();
                childList[_roudIndex].PlayIdle();

                yield return Coro.Wait(0.5f);
                // Each round is a fresh coroutine started from the end of the previous one.
                ChineseCharacterUtility.StartCor(RefSObject, PlayInteractionCor());
            }
        }

        /// <summary>
        /// Picks the boxes for this round's gifts, with the target's box first.
        /// </summary>
        private List<int> GetHideGiftBoxIndex()
        {
            if (_roudIndex == 0)
            {
                // Fixed boxes in round 0.
                return new List<int> { 0, 1 };
            }
            else if (1 == _roudIndex)
            {
                // Box 0 is emptied once round 0's target is taken, so this picks {0, 2} or {1, 3}
                // by whether it still holds a gift.
                if (boxList[0].gift == null)
                    return new List<int> { 0, 2 };
                else
                    return new List<int> { 1, 3 };
            }

            // 默认情况
            List<int> result = new List<int>();
            // From round 2 on, every empty box is returned, and the caller shuffles them.
            for (int i = 0; i < boxList.Count; i++)
            {
                if (boxList[i].gift == null)
                    result.Add(i);
            }
            return result;
        }

        private void OnDownBox(GiftBoxItem box)
        {
            if (_tipvoice.IsPlaying)
            {
                childList[_roudIndex].PlayIdle();
                _tipvoice?.Stop(false, true);
            }
            // Every tap stops the hint and guide and turns off the first-round guide.
            _audioHintManager.StopHint(false);
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            _isShowGuide = false;
            isNeedGuide = false;
            // Only the tapped box is disabled; PlayInteractionCor re-enables all boxes next round.
            box.isWork = false;
            box.Open();
            // An empty box: round 0 shows the guide and replays the prompt, and later rounds
            // restart the hint with no clip.
            if (box.gift == null)
            {
                if (_roudIndex == 0)
                {
                    ShowGuide();
                    float length = Audio.Voice.Play("z_0x5916.seg/audio/voice/vxzwai003.ogg", false).Length;
                    _audioHintManager.StartHint("z_0x5916.seg/audio/voice/vxzwai003.ogg", length);
                }
                else
                {
                    _audioHintManager.StartHint(null, 0);
                }
                box.PlayWrongEffect();
                childList[_roudIndex].PlayDisappointed();
            }
            else if (box.gift == targetGiftList[_roudIndex])
            {
                // A correct guess locks every box and removes TV buttons, so no further taps are
                // handled while PlayGuessRight runs.
                UnbindTVButton();
                AppCore.Facade.SendNotification("interaction_0x5916cmds_hide_imagebox");
                box.gift.ShowTailEffect(true);
                for (int i = 0; i < boxList.Count; i++)
                {
                    boxList[i].isWork = false;
                }
                ChineseCharacterUtility.StartCor(RefSObject, PlayGuessRight(box));
                CharacterEffect.SetActive(false);
                // The effect moves 1 unit above the chosen box while hidden; PlayGuessRight shows
                // it after 1.2 seconds.
                CharacterEffect.transform.position = box.Box.position + Vector3.up * 1f;

                if (_isTV)
                {
                    RemoteControlManager.IsShowCursor = false;
                }
            }
            else
            {
                box.PlayWrongEffect();
                childList[_roudIndex].PlayDisappointed();
                // A decoy plays its hint, then its box plays PlayGetGift(false) when the hint
                // ends.
                box.gift.PlayHint(() =>
                {
                    box.PlayGetGift(false);
                });

                if (_roudIndex == 0)
                {
                    ShowGuide();
                    float length = Audio.Voice.Play("z_0x5916.seg/audio/voice/vxzwai003.ogg", false).Length;
                    _audioHintManager.StartHint("z_0x5916.seg/audio/voice/vxzwai003.ogg", length);
                }
                else
                {
                    _audioHintManager.StartHint(null, 0);
                }
            }
        }

        //按键
        protected override void OnDispose()
        {
            base.OnDispose();
            // Both TV registrations are removed when the widget is disposed.
            RemoveButtonConfig();
            UnbindTVButton();
        }

        private void BindTVButton()
        {
            if (_isTV)
            {
                _isBindTVButton = true;
                // Each call adds a new RemoteControlItemConfig component. Each box is anchored at
                // its GiftPoint, and the config is sent before the buttons.
                var buttonConfig = gameObject.AddComponent<RemoteControlItemConfig>();
                List<GameObject> items = new List<GameObject>();
                for (int i = 0; i < boxList.Count; i++)
                {
                    RemoteControlItemConfigInfo configInfo = new RemoteControlItemConfigInfo();
                    configInfo.item = boxList[i].gameObject;
                    configInfo.anchor = boxList[i].GiftPoint.gameObject;
                    buttonConfig.configs.Add(configInfo);
                    items.Add(configInfo.item);
                }
                AppCore.Facade.SendNotification("tvremotecontrollercmds_add_item_config", TVRemoteProxy.DefaultManifestName, buttonConfig);
                AppCore.Facade.SendNotification("tvremotecontrollercmds_add_buttons", TVRemoteProxy.DefaultManifestName, items.ToArray());
            }
        }

        private void RemoveButtonConfig()
        {
            if (_isTV)
            {
                AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_item_config", TVRemoteProxy.DefaultManifestName);
            }
        }

        private void UnbindTVButton()
        {
            if (_isTV)
            {
                if (!_isBindTVButton)
                    return;
                _isBindTVButton = false;

                List<GameObject> items = new List<GameObject>();
                for (int i = 0; i < boxList.Count; i++)
                {
                    items.Add(boxList[i].gameObject);
                }

                AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_buttons", TVRemoteProxy.DefaultManifestName, items.ToArray());
            }
        }

        /// <summary>
        /// Removes one box's button without clearing _isBindTVButton.
        /// </summary>
        private void UnbindTVButton(GiftBoxItem item)
        {
            if (_isTV)
            {
                if (!_isBindTVButton)
                    return;

                AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_button", TVRemoteProxy.DefaultManifestName, item.gameObject);
            }
        }

        private void SetDefaultButton(GiftBoxItem item)
        {
            if (_isTV)
            {
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item", TVRemoteProxy.DefaultManifestName, item.gameObject);
                // The cursor shown here is hidden again in OnDownBox after a correct guess.
                RemoteControlManager.IsShowCursor = true;
            }
        }

        //初始化
        protected GuessGiftInBoxControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();

            // These children must exist, since Initialize and Init use the found transforms
            // directly.
            ChildPoint = BaseView.FindObject("角色点", transform).transform;
            ChildWalkInPathPointParent = BaseView.FindObject("角色进入路径点", transform).transform;
            CameraPoint = BaseView.FindObject("相机点", transform).transform;
            CharacterEffect = BaseView.FindObject("字特效", transform);
            Boxslist = BaseView.FindObject("盒子们", transform).transform;
            Giftslist = BaseView.FindObject("礼物", transform).transform;
        }

        public void FindOutside(Transform outParent)
        {
        }
    }
}
