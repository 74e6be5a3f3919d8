/*
 * Runs a map-and-compass interaction step. InitWidget gathers the children of PageItems and starts
 * a random drift on those whose names contain "云". StartInteraction opens the compass window,
 * loads nextTex in the background and starts StartTalk. StartTalk tilts the map, plays voice lines
 * against animator triggers, builds the LeadBoyOutControl, sends SHOW_COMPASS and blinks a
 * pointer, then calls FlipToStartGame, which moves the interaction items onto the page and flips
 * the book. Once the step is in interaction, Start hands control to LeadBoyOutControl, and its
 * completion callback runs EndTalk, which ends with Finish.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using static Hotfix.Audio;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;
using static XPI.Res;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5357
{
    public class Interaction_0x5357_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x5357_Block";

        /// <summary>
        /// Filled in InitWidget with the direct children of PageItems; StartTalk and
        /// FlipToStartGame both walk this list to tilt and untilt the map items.
        /// </summary>
        public List<Transform> mapPageItemList;

        public List<Transform> interactionPageItemList;

        /// <summary>
        /// Null until LoadNextPageTex finishes; FlipToStartGame sends whatever value it holds at
        /// that moment.
        /// </summary>
        public Texture nextTex;

        public LeadBoyOutControl interactionControl;

        /// <summary>
        /// First child of the Pointer object, looked up once on the first StartInteraction and
        /// reused afterwards.
        /// </summary>
        private SpriteRenderer _pointerSprite;

        private Interaction_0x5357_Widget _theInteraction;

        /// <summary>
        /// Created in InitPageItem; FlipToStartGame calls SetInteractionPageInfo on it, so
        /// InitPageItem must have run first.
        /// </summary>
        private PageItemInfo_0x5357 _pageItemInfo;

        public Interaction_0x5357_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x5357_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x5357.seg/prefab/interaction_0x5357.prefab";
            _bookPageTexturePath = "z_0x5357.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();

            // Both fields point at the same widget: the base class reads _interactionWidget, and
            // this class uses the typed _theInteraction.
            _theInteraction = AddWidget<Interaction_0x5357_Widget>(_interactionTrans);
            _interactionWidget = _theInteraction;
            mapPageItemList = new List<Transform>();
            Transform Parents = _interactionWidget.PageItems.transform;
            for (int i = 0; i < Parents.childCount; i++)
            {
                // Each child is added before it is read at index i, so the list index and the
                // child index stay equal.
                mapPageItemList.Add(Parents.GetChild(i));
                if (mapPageItemList[i].name.Contains("云"))
                {
                    AddWidget<FlowCloudWidget>(mapPageItemList[i]).StartRandomFlow();
                }
            }
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            _pageItemInfo = new PageItemInfo_0x5357();
            SendNotification(InteractionStepCmds.PAGE_ITEMS_CONFIGURATION_COMPLETE, _pageItemInfo.pageItemInfoDic,
                _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            _audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5357.z_0x5357_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Assigned after base.InitInteraction, so it overrides any value the base call set.
            _isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            if (null == _pointerSprite)
            {
                _pointerSprite = _theInteraction.Pointer.transform.GetChild(0).GetComponent<SpriteRenderer>();
            }

            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
            AppCore.UI.ShowAsync(UIs.WndCompass0x5357);
            LoadNextPageTex();
        }

        private IEnumerator StartTalk()
        {
            // Moves the camera to the map view; FlipToStartGame and EndTalk send MOVE_TO_ORI_POINT
            // to move it back.
            AppCore.Facade.SendNotification(SceneCameraCmds.MOVE_TO_POINT, _theInteraction.MapCameraPoint);

            for (int i = 0; i < mapPageItemList.Count; i++)
            {
                if (!mapPageItemList[i].name.Contains("草地"))
                {
                    // Tilts every item except those named "草地" to -35 on x over 0.5s;
                    // FlipToStartGame returns them to 0. SetLink kills the tween if the item is
                    // destroyed.
                    mapPageItemList[i].DORotate(new Vector3(-35, -180, 0), 0.5f).SetLink(mapPageItemList[i].gameObject);
                }
            }

            yield return Coro.Wait(0.5f);
            _theInteraction.BoyAnim.SetTrigger("Talk");
            // Waits the full length of the clip before switching the animator back to Idle.
            yield return Coro.Wait(Voice.Play("z_0x5357.seg/audio/voice/vxznan001.ogg").Length);
            _theInteraction.BoyAnim.SetTrigger("Idle");
            
            _theInteraction.Hula.gameObject.SetActive(true);
            Sound.Play("z_0x5357.seg/audio/sound/sfxcgxznan03701.ogg");

            // Must run before FlipToStartGame, because InitObstacles takes child 0 of
            // OriInteractionPageItemParent and FlipToStartGame later moves all of those children
            // away.
            InitInterctionInfo();
            
            yield return Coro.Wait(0.5f);
            _theInteraction.HulaAnim.SetTrigger("Talk");
            float voiceTime = Voice.Play("z_0x5357.seg/audio/voice/vxznan002.ogg").Length;

            yield return Coro.Wait(voiceTime);
            // The compass mediator unboxes the argument as an int and calls PlayCompass(1).
            SendNotification(Interaction_0x5357Cmds.SHOW_COMPASS, 1);
            _theInteraction.HulaAnim.SetTrigger("Idle");

            yield return Coro.Wait(3.5f);
            
            _theInteraction.Pointer.SetActive(true);
            // Blinks in a 1.3s cycle (0.5s fade out, 0.15s hold, 0.5s fade in, 0.15s hold) that
            // loops forever; SetTarget lets the DOKill at the end of StartTalk find the tween.
            DOTween.Sequence().SetLink(_pointerSprite.gameObject)
                .Append(_pointerSprite.DOFade(0, 0.5f).SetEase(Ease.Linear))
                .AppendInterval(0.15f)
                .Append(_pointerSprite.DOFade(1, 0.5f).SetEase(Ease.Linear))
                .AppendInterval(0.15f).SetLoops(-1).SetTarget(_pointerSprite);
            
            _theInteraction.HulaAnim.SetTrigger("Talk");
            yield return Coro.Wait(Voice.Play("z_0x5357.seg/audio/voice/vxznan003.ogg").Length);
            _theInteraction.HulaAnim.SetTrigger("Idle");

            FlipToStartGame();
            
            _theInteraction.Hula.gameObject.SetActive(false);
            AppCore.UI.Close(UIs.WndCompass0x5357);
            _pointerSprite.DOKill(true);
            _theInteraction.Pointer.SetActive(false);
        }

        /// <summary>
        /// Returns the camera and the map tilt to their original state, then moves the interaction
        /// items under PageItems, reconfigures the page items and flips forward.
        /// </summary>
        private void FlipToStartGame()
        {
            AppCore.Facade.SendNotification(SceneCameraCmds.MOVE_TO_ORI_POINT);
            for (int i = 0; i < mapPageItemList.Count; i++)
            {
                if (!mapPageItemList[i].name.Contains("草地"))
                {
                    mapPageItemList[i].DORotate(new Vector3(0, -180, 0), 0.5f).SetLink(mapPageItemList[i].gameObject);
                }
            }

            Transform Parents = _theInteraction.OriInteractionPageItemParent;
            interactionPageItemList = new List<Transform>();
            int childCount = Parents.childCount;
            for (int i = 0; i < childCount; i++)
            {
                // childCount is captured before the loop and index 0 is read every time, because
                // SetParent removes the child from Parents. With 3 children, each of the 3 passes
                // takes the current first child.
                interactionPageItemList.Add(Parents.GetChild(0));
                interactionPageItemList[i].SetParent(_interactionWidget.PageItems.transform);
                interactionPageItemList[i].gameObject.SetActive(true);
                if (interactionPageItemList[i].name.Contains("云"))
                {
                    AddWidget<FlowCloudWidget>(interactionPageItemList[i]).StartRandomFlow();
                }
            }

            // Switches the dictionary to the interaction layout before the configuration notice is
            // resent for the new items.
            _pageItemInfo.SetInteractionPageInfo();
            SendNotification(InteractionStepCmds.PAGE_ITEMS_CONFIGURATION_COMPLETE, _pageItemInfo.pageItemInfoDic,
                _interactionWidget.PageItems);
            // nextTex is null here if the texture load has not finished yet.
            SendNotification(InteractionStepCmds.FLIP_BOOK_FORWARD, nextTex);
        }

        private void InitInterctionInfo()
        {
            interactionControl = AddWidget<LeadBoyOutControl>(_theInteraction.LeadBoyOutObj.transform);
            interactionControl.FindOutside(_theInteraction.transform);
            interactionControl.InitCharacter(_character);
            interactionControl.InitObstacles(_theInteraction.OriInteractionPageItemParent.transform.GetChild(0));
        }

        /// <summary>
        /// While in interaction, the first branch starts LeadBoyOutControl with an end callback and
        /// the scene camera, and returns, so base.Start is skipped.
        /// </summary>
        public override void Start()
        {
            if (_isInInteraction)
            {
                interactionControl.Init(() => { ChineseCharacterUtility.StartCor(RefSObject, EndTalk()); },
                    AppCore.Facade.GetProxy<SceneCameraProxy>(nameof(SceneCameraProxy)).SceneCamera);
                interactionControl.StartInteraction();
                return;
            }

            base.Start();
        }

        private IEnumerator EndTalk()
        {
            AppCore.Facade.SendNotification(SceneCameraCmds.MOVE_TO_ORI_POINT);
            SendNotification(CharacterLearningCmds.SHOW_FINISH_EFFECT);
            // Leaves 1.2s for the finish effect before Finish is called.
            yield return Coro.Wait(1.2f);
            Finish();
        }

        private async void LoadNextPageTex()
        {
            IRes<Texture> res = await AppCore.Res.LoadAsync<Texture>("z_0x5357.seg/texture/nextpage.png", Token);
            // Checked after the await so a block that was destroyed during the load does not
            // assign the texture.
            if (Destroyed)
            {
                return;
            }
            nextTex = res.Result;
        }
        
        public override void ForceFinish()
        {
            base.ForceFinish();
            // Closes the compass window here as well, because StartTalk only closes it at its own
            // end.
            AppCore.UI.Close(UIs.WndCompass0x5357);
        }
    }
}
