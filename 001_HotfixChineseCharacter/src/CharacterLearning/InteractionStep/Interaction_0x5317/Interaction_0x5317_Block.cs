/*
 * Runs a lesson step in three stages: a spoken intro over a tilted map scene, a compass window,
 * and then a book flip to an interactive page driven by a WalkToNorthControl. InitWidget collects
 * the map items, adds drifting clouds and starts loading the next page texture. StartInteraction
 * adds the control and runs the StartTalk coroutine, which plays the voices in order, builds the
 * rock and flip data, blinks a pointer and calls FlipToStartGame to move the interaction items
 * onto the page. Start in interaction mode hands control to WalkToNorthControl, and its completion
 * callback runs EndTalk and then Finish.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using static XPI.Res;
using Babybus.CodingTools;
using Babybus.Evo;
using static Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5317.z_0x5317_seg;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5317
{
    public class Interaction_0x5317_Block : InteractionBaseBlock
    {
        public new const string NAME = "Interaction_0x5317_Block";

        public Interaction_0x5317_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x5317_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        /// <summary>
        /// Children of the widget's PageItems, in child order, collected in InitWidget; StartTalk
        /// tilts every entry whose name lacks "草地" and FlipToStartGame rotates those entries back.
        /// </summary>
        public List<Transform> mapPageItemList;

        /// <summary>
        /// Filled by InitInteractionInfos in child order from OriInteractionPageItemParent; the
        /// flip groups are taken by index from this list, so the child order of that parent
        /// matters.
        /// </summary>
        public List<Transform> interactionPageItemList;

        /// <summary>
        /// Stays null until LoadNextPageTex completes; FlipToStartGame sends it with
        /// FLIP_BOOK_FORWARD.
        /// </summary>
        public Texture nextTex;

        /// <summary>
        /// Created in StartInteraction. StartTalk later gives it the rocks and flip groups, and
        /// Start gives it the completion callback.
        /// </summary>
        public WalkToNorthControl interactionControl;

        /// <summary>
        /// Cached sprite on the first child of Pointer; the looping fade in StartTalk is targeted
        /// at it, which lets DOKill on this sprite stop the loop.
        /// </summary>
        private SpriteRenderer _pointerSprite;

        private Interaction_0x5317_Widget _theInteractionWidget;

        /// <summary>
        /// Built in InitPageItem; FlipToStartGame calls SetInteractionPageInfo on it and then
        /// resends the same dictionary.
        /// </summary>
        private PageItemInfo_0x5317 _pageItemInfo;

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x5317.seg/prefab/interaction_0x5317.prefab";
            _bookPageTexturePath = "z_0x5317.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            _theInteractionWidget = AddWidget<Interaction_0x5317_Widget>(_interactionTrans);
            _interactionWidget = _theInteractionWidget;

            // Starts the texture load without waiting for it; nextTex is assigned only when the
            // load finishes.
            LoadNextPageTex();

            mapPageItemList = new List<Transform>();
            var itemParent = _theInteractionWidget.PageItems.transform;
            for (int i = 0; i < itemParent.childCount; i++)
            {
                mapPageItemList.Add(itemParent.GetChild(i));

                // Each child whose name contains "云" also gets a FlowCloudWidget that starts
                // drifting at once.
                if (mapPageItemList[i].name.Contains("云"))
                {
                    AddWidget<FlowCloudWidget>(mapPageItemList[i]).StartRandomFlow();
                }
            }
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            _pageItemInfo = new PageItemInfo_0x5317();
            SendNotification(InteractionStepCmds.PAGE_ITEMS_CONFIGURATION_COMPLETE,
                _pageItemInfo.pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            _audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5317.z_0x5317_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            _isNeedInteractionCharacter = false;
            // The sprite is looked up only once and then kept, so a later InitInteraction reuses
            // the same reference.
            if (null == _pointerSprite)
            {
                _pointerSprite = _theInteractionWidget.Pointer.transform.GetChild(0).GetComponent<SpriteRenderer>();
            }
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
            AppCore.UI.ShowAsync(UIs.WndCompass0x5317);
            interactionControl = AddWidget<WalkToNorthControl>(_theInteractionWidget.GotoNorth.transform);
        }

        private IEnumerator StartTalk()
        {
            AppCore.Facade.SendNotification(SceneCameraCmds.MOVE_TO_POINT, _theInteractionWidget.MapCameraPoint);
            // Tilts every map item except those named with "草地" to x = -35 over 0.5 s;
            // FlipToStartGame later turns them back to x = 0.
            for (int i = 0; i < mapPageItemList.Count; i++)
            {
                //排除地面
                if (!mapPageItemList[i].name.Contains("草地"))
                {
                    mapPageItemList[i].DORotate(new Vector3(-35, -180, 0), 0.5f).SetLink(mapPageItemList[i]
                        .gameObject);
                }
            }

            _theInteractionWidget.BoyAnim.SetTrigger("Talk");
            // The wait uses the clip length that Play returns, so the Idle trigger fires when the
            // line ends.
            yield return Coro.Wait(Audio.Voice.Play("z_0x5317.seg/audio/voice/vxzbei001.ogg").Length);

            _theInteractionWidget.BoyAnim.SetTrigger("Idle");
            _theInteractionWidget.Hula.gameObject.SetActive(true);
            Audio.Sound.Play("z_0x5317.seg/audio/sound/sfxcgxzdong03601.ogg");
            yield return Coro.Wait(0.5f);

            _theInteractionWidget.HulaAnim.SetTrigger("Talk");
            var d = Audio.Voice.Play("z_0x5317.seg/audio/voice/vxzbei002.ogg").Length;
            yield return Coro.Wait(d);

            _theInteractionWidget.HulaAnim.SetTrigger("Idle");
            // UI_Wnd_Compass0x5317Mediator passes this 0 to CompassControl.PlayCompass; the fixed
            // 3.5 s wait below gives the compass time to play before the next step.
            SendNotification("interaction_0x4e1ccmds_show_compass", 0);
            yield return Coro.Wait(3.5f);

            InitInteractionInfos();
            _theInteractionWidget.Pointer.SetActive(true);

            // Blinks the pointer with a fade-out of 0.5 s, a 0.15 s hold, a fade-in of 0.5 s and
            // another 0.15 s hold. This 1.3 s cycle loops without end until the DOKill at the end
            // of this coroutine.
            DOTween.Sequence().SetLink(_pointerSprite.gameObject)
                .Append(_pointerSprite.DOFade(0, 0.5f).SetEase(Ease.Linear))
                .AppendInterval(0.15f)
                .Append(_pointerSprite.DOFade(1, 0.5f).SetEase(Ease.Linear))
                .AppendInterval(0.15f)
                .SetLoops(-1).SetTarget(_pointerSprite);

            _theInteractionWidget.HulaAnim.SetTrigger("Talk");
            d = Audio.Voice.Play("z_0x5317.seg/audio/voice/vxzbei004.ogg").Length;
            yield return Coro.Wait(d);

            _theInteractionWidget.HulaAnim.SetTrigger("Idle");

            // Moves the page to the interaction layout before Hula is hidden and the compass
            // window is closed.
            FlipToStartGame();

            _theInteractionWidget.Hula.gameObject.SetActive(false);
            AppCore.UI.Close(UIs.WndCompass0x5317);

            _pointerSprite.DOKill(true);
            _theInteractionWidget.Pointer.SetActive(false);
        }

        private void InitInteractionInfos()
        {
            interactionPageItemList = new List<Transform>();
            List<Transform> rockList = new List<Transform>();
            for (int i = 0; i < _theInteractionWidget.OriInteractionPageItemParent.childCount; i++)
            {
                interactionPageItemList.Add(_theInteractionWidget.OriInteractionPageItemParent.GetChild(i));
                if (interactionPageItemList[i].name.Contains("石头北"))
                {
                    rockList.Add(interactionPageItemList[i]);
                }
            }

            // Rocks are collected in child order and then reversed. Children named with "石头北" at
            // indices 3, 7 and 10 therefore reach InitRocks as 10, 7, 3.
            rockList.Reverse();
            interactionControl.InitRocks(rockList.ToArray());

            // Splits the items by index into four flip groups: 0–3, 4–7, 8–11 and 12–19. The
            // parent needs at least 20 children, or the indexing throws.
            var flipInfoList = new List<List<Transform>>();
            var list = new List<Transform>();

            for (int i = 0; i < 4; i++)
            {
                list.Add(interactionPageItemList[i]);
            }

            flipInfoList.Add(list);

            list = new List<Transform>();
            for (int i = 0; i < 4; i++)
            {
                list.Add(interactionPageItemList[i + 4]);
            }
            flipInfoList.Add(list);

            list = new List<Transform>();
            for (int i = 0; i < 4; i++)
            {
                list.Add(interactionPageItemList[i + 8]);
            }
            flipInfoList.Add(list);

            list = new List<Transform>();
            for (int i = 0; i < 8; i++)
            {
                list.Add(interactionPageItemList[i + 12]);
            }
            flipInfoList.Add(list);

            interactionControl.InitFlips(flipInfoList);
        }

        private void FlipToStartGame()
        {
            AppCore.Facade.SendNotification(SceneCameraCmds.MOVE_TO_ORI_POINT);
            for (int i = 0; i < interactionPageItemList.Count; i++)
            {
                // Moves each interaction item under the page's PageItems and makes it visible.
                // Items named with "云" get drifting clouds, the same as the map items do.
                interactionPageItemList[i].SetParent(_interactionWidget.PageItems.transform);
                interactionPageItemList[i].gameObject.SetActive(true);
                
                if (interactionPageItemList[i].name.Contains("云"))
                {
                    AddWidget<FlowCloudWidget>(interactionPageItemList[i]).StartRandomFlow();
                }
            }

            // SetInteractionPageInfo is called first, so the notification sends the dictionary as
            // that call has set it.
            _pageItemInfo.SetInteractionPageInfo();
            SendNotification(InteractionStepCmds.PAGE_ITEMS_CONFIGURATION_COMPLETE,
                _pageItemInfo.pageItemInfoDic, _interactionWidget.PageItems);

            SendNotification(InteractionStepCmds.FLIP_BOOK_FORWARD, nextTex);
            // Reverses the -35° tilt applied at the start of StartTalk, rotating those items back
            // to x = 0 over 0.5 s.
            for (int i = 0; i < mapPageItemList.Count; i++)
            {
                //排除地面
                if (!mapPageItemList[i].name.Contains("草地"))
                {
                    mapPageItemList[i].DORotate(new Vector3(0, -180, 0), 0.5f).SetLink(mapPageItemList[i]
                        .gameObject);
                }
            }
        }

        public override void Start()
        {
            // In interaction mode the walking game takes over, and EndTalk runs only through the
            // callback passed to interactionControl.Init.
            if (_isInInteraction)
            {
                interactionControl.Init(() =>
                {
                    ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
                }, _character, _theInteractionWidget.InteractionBoy.transform);

                interactionControl.StartInteraction();
            }
            else
            {
                base.Start();
            }
        }

        private IEnumerator EndTalk()
        {
            SendNotification(CharacterLearningCmds.SHOW_FINISH_EFFECT);
            // Gives the finish effect 1.2 s before Finish ends the step.
            yield return Coro.Wait(1.2f);

            Finish();
        }


        /// <summary>
        /// This method is async void, so callers cannot await it. The Destroyed check throws away
        /// the result if the block was destroyed during the load.
        /// </summary>
        private async void LoadNextPageTex()
        {
            var res = await AppCore.Res.LoadAsync<Texture>("z_0x5317.seg/texture/nextpage.png", Token);
            if (Destroyed)
            {
                return;
            }

            nextTex = res.Result;
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
            // Also closes the compass window, which would otherwise close only at the end of
            // StartTalk.
            AppCore.UI.Close(UIs.WndCompass0x5317);
        }
    }
}
