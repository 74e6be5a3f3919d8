/*
 * Runs one interaction step: an intro dialogue over the map, a swap to an interaction set of page
 * items, a movement control, a flip back to the map, and a closing line that ends in Finish.
 * InitWidget gathers the scene children into lists. InitInteraction creates the control, and
 * StartInteraction launches the StartTalk coroutine. StartTalk ends in FlipToStartGame, which
 * moves the interaction items onto the page and sends the forward flip. After that, Start hands
 * work to the control, whose callback runs FlipBack, and a later Start with the control finished
 * runs EndTalk. nextTex and lastTex are loaded asynchronously and passed with the flip notices.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.ConstrainedExecution;
using Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x897f;
using UnityEngine;
using ILRuntime.Redstone;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x897f
{
    public class Interaction_0x897f_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x897f_Block";
        /// <summary>
        /// Filled in InitWidget with the children of the widget's PageItems whose name does not
        /// contain 草地; StartTalk and FlipToStartGame tilt these items.
        /// </summary>
        public List<Transform> mapPageItemList;
        /// <summary>
        /// Children of OriInteractionPageItemParent, captured in InitWidget, reparented in
        /// FlipToStartGame and handed to the control in Start.
        /// </summary>
        public List<Transform> interactionPageItemList;
        /// <summary>
        /// Built at the end of FlipToStartGame from GetBackPageItemPoint's children; FlipBack and
        /// EndTalk both read it, so FlipToStartGame must have run first.
        /// </summary>
        public List<Transform> backMapPageItemList;
        /// <summary>
        /// Set by LoadNextPageTex, which StartTalk starts 3.5 s plus one voice clip before
        /// FlipToStartGame sends this texture with the forward flip.
        /// </summary>
        public Texture nextTex;
        /// <summary>
        /// Set by LoadLastPageTex from FlipToStartGame; FlipBack sends it with the second forward
        /// flip.
        /// </summary>
        public Texture lastTex;
        /// <summary>
        /// Created in InitInteraction; HandleNotices forwards the screen-down notice to it, so it
        /// has to exist before that notice arrives.
        /// </summary>
        public JumpToWestControl interactionControl;
        /// <summary>
        /// SpriteRenderer on the first child of the widget's Pointer, cached once in InitWidget and
        /// faded in a loop during StartTalk.
        /// </summary>
        SpriteRenderer _pointerSprite;
        Interaction_0x897f_Widget _theInteractionWidget;
        PageItemInfo_0x897f _pageItemInfo;
        public Interaction_0x897f_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x897f_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x897f.seg/prefab/interaction_0x897f.prefab";
            _bookPageTexturePath = "z_0x897f.seg/texture/bookpage.png";
        }

        /// <summary>
        /// Calls the base first, then adds the screen-down notice to _listenNotices and returns
        /// that list.
        /// </summary>
        public override List<string> ListenNotices()
        {
            base.ListenNotices();

            _listenNotices.Add("screendowncmds_down_screen_event_triggered");

            return _listenNotices;
        }

        /// <summary>
        /// Base handling runs for every notice; the screen-down notice is also forwarded to the
        /// control's OnDown.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
            if (name == "screendowncmds_down_screen_event_triggered")
            {
                interactionControl.OnDown();
            }
        }

        protected override void InitWidget()
        {
            base.InitWidget();

            // The typed widget is kept here and also stored in the base field so base code works
            // with the same instance.
            _theInteractionWidget = AddWidget<Interaction_0x897f_Widget>(_interactionTrans);
            _interactionWidget = _theInteractionWidget;

            //草地|船|云|灯笼|山脉|莲花a|莲花b|莲花c
            if (null == _pointerSprite)
            {
                _pointerSprite = _theInteractionWidget.Pointer.transform.GetChild(0).GetComponent<SpriteRenderer>();
            }

            mapPageItemList = new List<Transform>();
            Transform mapPageItemParent = _theInteractionWidget.PageItems.transform;
            Transform item;
            for (int i = 0; i < mapPageItemParent.childCount; i++)
            {
                item = mapPageItemParent.GetChild(i);
                // Items named with 草地 never enter mapPageItemList, so they are never tilted later.
                if (!item.name.Contains("草地"))
                {
                    mapPageItemList.Add(item);

                    // Items named with 云 get a FlowCloudWidget that starts drifting at once.
                    if (item.name.Contains("云"))
                    {
                        AddWidget<FlowCloudWidget>(item).StartRandomFlow();
                    }
                }
            }

            // Captured while still under their original parent; FlipToStartGame later moves them
            // under PageItems.
            interactionPageItemList = new List<Transform>();
            Transform theInteractionPageItemParent = _theInteractionWidget.OriInteractionPageItemParent;
            for (int i = 0; i < theInteractionPageItemParent.childCount; i++)
            {
                interactionPageItemList.Add(theInteractionPageItemParent.GetChild(i));
            }
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();

            // The constructor builds the first configuration, which is published together with the
            // PageItems object.
            _pageItemInfo = new PageItemInfo_0x897f();
            SendNotification("interactionstepcmds_page_items_configuration_complete", _pageItemInfo.pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // Set before the base call so that call sees this step's audio type.
            _audioType = typeof(z_0x897f_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();

            _isNeedInteractionCharacter = false;

            interactionControl = AddWidget<JumpToWestControl>(_theInteractionWidget.GoToWest.transform);
            interactionControl.FindOutside(_interactionTrans);
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();

            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }

        /// <summary>
        /// Camera moves to the map point and map items tilt to X -35 over 0.5 s. Each voice line
        /// holds its Talk trigger for the clip's Length, and the compass receives argument 2 before
        /// the pointer loop and the flip.
        /// </summary>
        IEnumerator StartTalk()
        {
            yield return Coro.Wait(0.2f);
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", _theInteractionWidget.MapCameraPoint);

            for (int i = 0; i < mapPageItemList.Count; i++)
            {
                if (!mapPageItemList[i].name.Contains("草地"))
                {
                    // Absolute rotation; FlipToStartGame later rotates the same items to X 0 with
                    // Y kept at -180.
                    mapPageItemList[i].DORotate(new Vector3(-35, -180, 0), 0.5f).SetLink(mapPageItemList[i].gameObject);
                }
            }

            AppCore.UI.ShowAsync(UIs.WndCompass0x897f);

            yield return Coro.Wait(0.5f);
            _theInteractionWidget.BoyAnim.SetTrigger("Talk");
            yield return Coro.Wait(Audio.Voice.Play("z_0x897f.seg/audio/voice/vxzxi001.ogg").Length);
            _theInteractionWidget.BoyAnim.SetTrigger("Idle");

            _theInteractionWidget.Hula.gameObject.SetActive(true);
            Audio.Sound.Play("z_0x897f.seg/audio/sound/sfxcgxzdong04001.ogg");
            yield return Coro.Wait(0.5f);

            _theInteractionWidget.HulaAnim.SetTrigger("Talk");
            float len;
            len = Audio.Voice.Play("z_0x897f.seg/audio/voice/vxzxi002.ogg").Length;
            yield return Coro.Wait(len);
            _theInteractionWidget.HulaAnim.SetTrigger("Idle");

            SendNotification("interaction_0x897fcmds_show_compass", 2);

            // Starting the load here gives nextTex the 3.5 s wait plus the third voice line to
            // arrive before FlipToStartGame sends it.
            LoadNextPageTex();
            yield return Coro.Wait(3.5f);
            _theInteractionWidget.Pointer.SetActive(true);

            Sequence seq = DOTween.Sequence();
            seq.SetLink(_pointerSprite.gameObject);
            // One cycle fades out over 0.5 s, pauses 0.15 s, fades in over 0.5 s and pauses 0.15
            // s, which is 1.3 s; SetLoops(-1) repeats it until the DOKill below, and SetTarget
            // ties it to _pointerSprite for that DOKill.
            seq.Append(_pointerSprite.DOFade(0, 0.5f).SetEase(Ease.Linear)).AppendInterval(0.15f).Append(_pointerSprite.DOFade(1, 0.5f).SetEase(Ease.Linear)).AppendInterval(0.15f).SetLoops(-1).SetTarget(_pointerSprite);

            _theInteractionWidget.HulaAnim.SetTrigger("Talk");
            yield return Coro.Wait(Audio.Voice.Play("z_0x897f.seg/audio/voice/vxzxi003.ogg").Length);
            _theInteractionWidget.HulaAnim.SetTrigger("Idle");

            // The flip runs before Hula is hidden and the compass window closes.
            FlipToStartGame();
            _theInteractionWidget.Hula.gameObject.SetActive(false);
            AppCore.UI.Close(UIs.WndCompass0x897f);
            // DOKill(true) completes the loop before killing it, so the pointer is left at the end
            // value of the running tween.
            _pointerSprite.DOKill(true);
            _theInteractionWidget.Pointer.SetActive(false);
        }

        /// <summary>
        /// Reparents and shows the interaction items, switches the configuration to the interaction
        /// set and republishes it, then flips with nextTex. It also returns the camera, untilts the
        /// map items, starts loading lastTex and records the back-map children.
        /// </summary>
        void FlipToStartGame()
        {
            for (int i = 0; i < interactionPageItemList.Count; i++)
            {
                interactionPageItemList[i].SetParent(_interactionWidget.PageItems.transform);
                interactionPageItemList[i].gameObject.SetActive(true);
                // Items named with 莲花 get the same drifting widget as the clouds.
                if (interactionPageItemList[i].name.Contains("莲花"))
                {
                    AddWidget<FlowCloudWidget>(interactionPageItemList[i]).StartRandomFlow();
                }
            }


            // Published after the reparenting above, so PageItems already holds the interaction
            // items when the configuration is sent.
            _pageItemInfo.SetInteractionPageInfo();
            SendNotification("interactionstepcmds_page_items_configuration_complete", _pageItemInfo.pageItemInfoDic, _interactionWidget.PageItems);

            SendNotification("interactionstepcmds_flip_book_forward", nextTex);

            AppCore.Facade.SendNotification("scenecameracmds_move_to_ori_point");
            for (int i = 0; i < mapPageItemList.Count; i++)
            {
                if (!mapPageItemList[i].name.Contains("草地"))
                {
                    mapPageItemList[i].DORotate(new Vector3(0, -180, 0), 0.5f).SetLink(mapPageItemList[i].gameObject);
                }
            }


            LoadLastPageTex();
            backMapPageItemList = new List<Transform>();
            Transform backMapPageItemParent = _theInteractionWidget.GetBackPageItemPoint();
            for (int i = 0; i < backMapPageItemParent.childCount; i++)
            {
                backMapPageItemList.Add(backMapPageItemParent.GetChild(i));
            }
        }

        /// <summary>
        /// In the interaction phase a finished control leads to EndTalk. Otherwise the control is
        /// set up again with the interaction items, and its callback starts FlipBack. Outside that
        /// phase the base Start runs.
        /// </summary>
        public override void Start()
        {
            if (_isInInteraction)
            {
                if (interactionControl.isFinished)
                {
                    ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
                }
                else
                {
                    interactionControl.FindOutside(_interactionTrans);
                    interactionControl.InitMoveItems(interactionPageItemList);
                    interactionControl.Init(() =>
                    {
                        ChineseCharacterUtility.StartCor(RefSObject, FlipBack());
                    }, _theInteractionWidget.BoyToWest.transform, _interactionTrans, _character);
                    interactionControl.StartInteraction();
                }

            }
            else
            {
                base.Start();
            }
        }

        /// <summary>
        /// Nothing awaits this method; the Destroyed check drops the result if the block was torn
        /// down while loading, leaving nextTex unchanged.
        /// </summary>
        async void LoadNextPageTex()
        {
            var res = await AppCore.Res.LoadAsync<Texture>("z_0x897f.seg/texture/nextpage.png", Token);
            if (Destroyed)
            {
                return;
            }

            nextTex = res.Result;
        }

        async void LoadLastPageTex()
        {
            // Same path as _bookPageTexturePath, so the flip back shows that page texture.
            var res = await AppCore.Res.LoadAsync<Texture>("z_0x897f.seg/texture/bookpage.png", Token);
            if (Destroyed)
            {
                return;
            }

            lastTex = res.Result;
        }

        /// <summary>
        /// Runs from the control's callback. It rebuilds the back map, hides the control's items
        /// and moves the camera to the map. After 0.5 s it puts the back-map items on the page,
        /// tilts them, restores the first configuration and flips with lastTex.
        /// </summary>
        IEnumerator FlipBack()
        {
            _theInteractionWidget.InitBackMap();
            interactionControl.HideAll();

            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", _theInteractionWidget.MapCameraPoint);

            yield return Coro.Wait(0.5f);

            for (int i = 0; i < backMapPageItemList.Count; i++)
            {
                backMapPageItemList[i].SetParent(_interactionWidget.PageItems.transform);
                backMapPageItemList[i].gameObject.SetActive(true);

                // MapBoy is placed at TargetPoint only if backMapPageItemList has at least one
                // item.
                _theInteractionWidget.MapBoy.position = _theInteractionWidget.TargetPoint.position;

                if (!backMapPageItemList[i].name.Contains("草地"))
                {
                    // Tilts to X -35 in 0.3 s, faster than the 0.5 s tilt in StartTalk.
                    backMapPageItemList[i].DORotate(new Vector3(-35, -180, 0), 0.3f).SetLink(backMapPageItemList[i].gameObject);
                }
            }

            // Returns pageItemInfoDic to the first-page configuration before the second forward
            // flip.
            _pageItemInfo.SetPageItemInfo();
            SendNotification("interactionstepcmds_page_items_configuration_complete", _pageItemInfo.pageItemInfoDic, _interactionWidget.PageItems);
            SendNotification("interactionstepcmds_flip_book_forward", lastTex);
        }

        /// <summary>
        /// Plays the closing line, shows the finish effect, hides MapBoy, returns the camera and
        /// untilts the back-map items, then calls Finish.
        /// </summary>
        IEnumerator EndTalk()
        {
            _theInteractionWidget.BoyAnim.SetTrigger("Idle");
            yield return Coro.Wait(0.3f);
            _theInteractionWidget.BoyAnim.SetTrigger("Talk");
            yield return Coro.Wait(Audio.Voice.Play("z_0x897f.seg/audio/voice/vxzxi004.ogg").Length);
            _theInteractionWidget.BoyAnim.SetTrigger("Idle");
            SendNotification("characterlearningcmds_show_finish_effect");

            yield return Coro.Wait(0.5f);
            _theInteractionWidget.MapBoy.gameObject.SetActive(false);

            AppCore.Facade.SendNotification("scenecameracmds_move_to_ori_point");
            // This loop counts over and indexes backMapPageItemList.
            for (int i = 0; i < backMapPageItemList.Count; i++)
            {
                if (!backMapPageItemList[i].name.Contains("草地"))
                {
                    // Relative turn of +35 on X, undoing FlipBack's -35 tilt once that tween has
                    // ended; the blendable form lets it combine with other rotation tweens.
                    backMapPageItemList[i].DOBlendableLocalRotateBy(new Vector3(35, 0, 0), 0.5f).SetLink(backMapPageItemList[i].gameObject);
                }
            }

            // 0.8 s covers the 0.5 s rotation before Finish.
            yield return Coro.Wait(0.8f);
            Finish();
        }

        /// <summary>
        /// Also closes the compass window, which StartTalk only closes at its end.
        /// </summary>
        public override void ForceFinish()
        {
            base.ForceFinish();
            AppCore.UI.Close(UIs.WndCompass0x897f);
        }
    }
}
