/*
 * Runs one character-learning interaction step. It sorts the prefab's page items into a map set
 * and an interaction set, then plays a timed intro with camera moves, voices, a compass window and
 * a blinking pointer. It then flips the book and hands play to a WalkToEastControl. StartTalk
 * creates interactionControl, which the tap handler and Start's interaction branch both need. When
 * the control reports completion, EndTalk shows the finish effect and calls Finish. The compass
 * window closes at the end of the intro or on ForceFinish, and the progress bar closes in
 * CommonFinish.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Babybus.Evo.AssetToolkit;
using static Hotfix.Audio;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e1c;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e1c
{
    public class Interaction_0x4e1c_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x4e1c_Block";

        /// <summary>
        /// Direct children of PageItems whose names lack the substring "草地", filled in InitWidget.
        /// They are tilted during the intro and turned back when the book flips.
        /// </summary>
        public List<Transform> mapPageItemList;

        /// <summary>
        /// All children of OriInteractionPageItemParent, in sibling order. FlipToStartGame moves
        /// them under PageItems, and Start treats every item from index 8 on as a pass item.
        /// </summary>
        public List<Transform> interactionPageItemList;

        public WalkToEastControl interactionControl;
        private SpriteRenderer _pointerSprite;

        private Interaction_0x4e1c_Widget _theInteractionWidget;

        /// <summary>
        /// Filled asynchronously by LoadNextPageTex and handed to the book-flip notification in
        /// FlipToStartGame.
        /// </summary>
        public Texture nextTex;

        /// <summary>
        /// Created in InitPageItem and switched to the interaction layout by FlipToStartGame; both
        /// configuration notifications send its dictionary.
        /// </summary>
        private PageItemInfo_0x4e1c _pageItemInfo;

        public Interaction_0x4e1c_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x4e1c_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x4e1c.seg/prefab/interaction_0x4e1c.prefab";
            _bookPageTexturePath = "z_0x4e1c.seg/texture/bookpage.png";
        }

        public override List<string> ListenNotices()
        {
            // The screen-tap notice is appended after the base call, to the same list the base
            // works on, and that list is returned.
            base.ListenNotices();
            _listenNotices.Add("screendowncmds_down_screen_event_triggered");
            return _listenNotices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
            switch (name)
            {
                case "screendowncmds_down_screen_event_triggered":
                    // interactionControl is only created near the end of StartTalk, so a tap
                    // notified before then is ignored.
                    if (interactionControl != null)
                    {
                        interactionControl.OnTouch();
                    }
                    break;
            }
        }

        protected override void InitWidget()
        {
            base.InitWidget();

            _theInteractionWidget = AddWidget<Interaction_0x4e1c_Widget>(_interactionTrans);
            _interactionWidget = _theInteractionWidget;

            // A fresh list is built on every call. Any kept name that also contains "云" gets a
            // FlowCloudWidget that starts drifting right away.
            mapPageItemList = new List<Transform>();
            Transform item = _theInteractionWidget.PageItems.transform;
            for (int i = 0; i < item.childCount; i++)
            {
                Transform p = item.GetChild(i);
                if (!p.name.Contains("草地"))
                {
                    mapPageItemList.Add(p);
                    if (p.name.Contains("云"))
                    {
                        AddWidget<FlowCloudWidget>(p).StartRandomFlow();
                    }
                }
            }

            interactionPageItemList = new List<Transform>();
            item = _theInteractionWidget.OriInteractionPageItemParent;
            for (int i = 0; i < item.childCount; i++)
            {
                interactionPageItemList.Add(item.GetChild(i));
            }

            // Started without awaiting, so InitWidget returns before nextTex is set.
            LoadNextPageTex();
        }

        private async void LoadNextPageTex()
        {
            string path = "z_0x4e1c.seg/texture/nextpage.png";
            var texRes = await AppCore.Res.LoadAsync<Texture>(path, Token);
            // The block may be torn down while the load is pending; returning here keeps a
            // destroyed block from storing the texture.
            if (Destroyed)
            {
                return;
            }

            nextTex = texRes.Result;
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            _pageItemInfo = new PageItemInfo_0x4e1c();
            // Sends the first layout with PageItems as the root; FlipToStartGame sends the same
            // notice again after switching the layout.
            SendNotification(
                "interactionstepcmds_page_items_configuration_complete",
                _pageItemInfo.pageItemInfoDic,
                _interactionWidget.PageItems
            );
        }

        protected override void GetAudioReady()
        {
            // Assigned before the base call so the value is already in place when the base method
            // runs.
            _audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep
                .Interaction_0x4e1c.z_0x4e1c_seg.audio);
            base.GetAudioReady();
        }

        #region Interaction

        protected override void InitInteraction()
        {
            base.InitInteraction();

            _isNeedInteractionCharacter = false;
            // Cached once: the sprite is the first child of Pointer, and later calls reuse it.
            if (null == _pointerSprite)
            {
                _pointerSprite = _theInteractionWidget.Pointer.transform.GetChild(0).GetComponent<SpriteRenderer>();
            }
            // Opened here and closed in CommonFinish; its target count is supplied at the end of
            // StartTalk.
            AppCore.UI.ShowAsync(UIs.WndCursorProgressBar);
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            AppCore.UI.ShowAsync(UIs.WndCompass0x4e1c);
            // The intro runs as a coroutine owned by RefSObject, so StartInteraction returns at
            // once.
            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }

        private IEnumerator StartTalk()
        {
            // After a 0.2 s pause, the camera moves to MapCameraPoint while every map item tilts
            // to (-35, -180, 0) over 0.5 s. The following 0.5 s wait matches that tween.
            yield return Coro.Wait(0.2f);
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", _theInteractionWidget.MapCameraPoint);
            for (int i = 0; i < mapPageItemList.Count; i++)
            {
                mapPageItemList[i].DORotate(new Vector3(-35, -180, 0), 0.5f).SetLink(mapPageItemList[i].gameObject);
            }

            yield return Coro.Wait(0.5f);
            _theInteractionWidget.BoyAnim.SetTrigger("Talk");
            // Each voice wait uses the clip's length, so the speaker stays in Talk exactly as long
            // as the line plays.
            yield return Coro.Wait(Voice.Play("z_0x4e1c.seg/audio/voice/vxzdong001.ogg").Length);

            //出现呼啦圈
            _theInteractionWidget.BoyAnim.SetTrigger("Idle");
            _theInteractionWidget.Hula.gameObject.SetActive(true);
            Sound.Play("z_0x4e1c.seg/audio/sound/sfxcgxzdong03601.ogg");
            yield return Coro.Wait(0.5f);
            _theInteractionWidget.HulaAnim.SetTrigger("Talk");
            float t1 = Voice.Play("z_0x4e1c.seg/audio/voice/vxzdong002.ogg").Length;
            yield return Coro.Wait(t1);
            // The mediator passes the 3 to CompassControl.PlayCompass, and a fixed 3.5 s wait
            // follows before the pointer appears.
            SendNotification("interaction_0x4e1ccmds_show_compass",3);
            _theInteractionWidget.HulaAnim.SetTrigger("Idle");

            yield return Coro.Wait(3.5f);
            _theInteractionWidget.Pointer.SetActive(true);
            // Endless blink: fade out 0.5 s, hold 0.15 s, fade in 0.5 s, hold 0.15 s, so one cycle
            // lasts 1.3 s. SetTarget on the sprite is what lets the later
            // _pointerSprite.DOKill(true) stop it.
            DOTween.Sequence()
                .SetLink(_pointerSprite.gameObject)
                .Append(_pointerSprite.DOFade(0, 0.5f).SetEase(Ease.Linear))
                .AppendInterval(0.15f)
                .Append(_pointerSprite.DOFade(1, 0.5f).SetEase(Ease.Linear))
                .AppendInterval(0.15f)
                .SetLoops(-1)
                .SetTarget(_pointerSprite);

            _theInteractionWidget.HulaAnim.SetTrigger("Talk");
            yield return Coro.Wait(Voice.Play("z_0x4e1c.seg/audio/voice/vxzdong003.ogg").Length);
            _theInteractionWidget.HulaAnim.SetTrigger("Idle");

            // Created only after the last intro voice. The book is flipped before the hula hoop,
            // compass and pointer are cleared.
            interactionControl = AddWidget<WalkToEastControl>(_theInteractionWidget.WalkToWest.transform);
            interactionControl.FindOutside(_theInteractionWidget.transform);
            FlipToStartGame();

            _theInteractionWidget.Hula.gameObject.SetActive(false);
            AppCore.UI.Close(UIs.WndCompass0x4e1c);
            _pointerSprite.DOKill(true);
            _theInteractionWidget.Pointer.SetActive(false);
            // Hands the control's target count and the cursor icon path to the progress bar opened
            // in InitInteraction.
            SendNotification("interactionstepcmds_init_cursor_progress_bar", interactionControl.GetTargetCount(),"z_0x4e1c.seg/ui/cursoricon.png");
        }

        private void FlipToStartGame()
        {
            // Items are reparented before SetInteractionPageInfo and the configuration notice, so
            // the notice goes out with them already under PageItems. Names containing "云" get
            // their own FlowCloudWidget.
            for (int i = 0; i < interactionPageItemList.Count; i++)
            {
                interactionPageItemList[i].SetParent(_theInteractionWidget.PageItems.transform);
                if (interactionPageItemList[i].name.Contains("云"))
                {
                    AddWidget<FlowCloudWidget>(interactionPageItemList[i]).StartRandomFlow();
                }
            }
            _pageItemInfo.SetInteractionPageInfo();
            SendNotification(
                "interactionstepcmds_page_items_configuration_complete",
                _pageItemInfo.pageItemInfoDic,
                _interactionWidget.PageItems
            );
            SendNotification("interactionstepcmds_flip_book_forward", nextTex);
            AppCore.Facade.SendNotification("scenecameracmds_move_to_ori_point");
            // Undoes the intro tilt, returning map items to (0, -180, 0) over 0.5 s while the
            // camera goes back to its original point.
            for (int i = 0; i < mapPageItemList.Count; i++)
            {
                mapPageItemList[i].DORotate(new Vector3(0, -180, 0), 0.5f).SetLink(mapPageItemList[i].gameObject);
            }
        }

        public override void Start()
        {
            // Interaction mode bypasses base.Start and drives WalkToEastControl instead, which
            // needs StartTalk to have created interactionControl.
            if (_isInInteraction)
            {
                // The first eight interaction items are skipped; for example, with 12 items the
                // array holds items 8 to 11. With fewer than eight items the length is negative
                // and the array constructor throws.
                Transform[] pTrans = new Transform[interactionPageItemList.Count - 8];
                for (int i = 0; i < pTrans.Length; i++)
                {
                    pTrans[i] = interactionPageItemList[i + 8];
                }

                interactionControl.InitPassItems(pTrans);

                // Every direct child of Ground is passed as the other items, in sibling order.
                Transform gt = _theInteractionWidget.Ground.transform;
                pTrans = new Transform[gt.childCount];
                for (int i = 0; i < pTrans.Length; i++)
                {
                    pTrans[i] = gt.GetChild(i);
                }

                interactionControl.InitOhterItems(pTrans);
                interactionControl.Init(
                    () =>
                    {
                        // Completion callback given to the control; it starts EndTalk on
                        // RefSObject.
                        ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
                    },
                    _character,_theInteractionWidget.CharacterEffect);

                interactionControl.StartInteraction();
                return;
            }

            base.Start();
        }

        private IEnumerator EndTalk()
        {
            // Finish effect, a 1 s pause, then Ground is hidden before Finish ends the step.
            SendNotification("characterlearningcmds_show_finish_effect");
            yield return Coro.Wait(1f);
            _theInteractionWidget.Ground.SetActive(false);
            Finish();
        }

        #endregion

        #region Dispose

        public override void ForceFinish()
        {
            base.ForceFinish();
            // Closes the compass after the base force-finish, because the intro coroutine that
            // normally closes it may not have reached that point.
            AppCore.UI.Close(UIs.WndCompass0x4e1c);
        }

        protected override void CommonFinish()
        {
            base.CommonFinish();
            // Closes the progress bar opened in InitInteraction.
            AppCore.UI.Close(UIs.WndCursorProgressBar);
        }

        #endregion
    }
}
