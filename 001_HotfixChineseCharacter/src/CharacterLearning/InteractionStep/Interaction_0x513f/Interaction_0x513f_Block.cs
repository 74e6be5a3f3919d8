/*
 * Runs one interaction step. It loads the step's prefab and book page texture and builds the
 * widget with the mini-game controller on it. On start it enables the prop camera, moves the
 * camera to a fixed point, and starts the mini-game. The chain runs through the coroutines
 * StartTalk and MoveCamera and, once the mini-game reports completion, EndTalk, which finishes the
 * step after 0.8 seconds. Only the most recently started coroutine handle is kept, and Finish and
 * ForceFinish remove it.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x513f
{
    using System.Collections;
    using ILRuntime.Redstone;
    using static ILRuntime.Redstone.ILRSCoroutine;
    using UnityEngine;
    using DG.Tweening;

    public class Interaction_0x513f_Block : InteractionBaseBlock
    {
        public const string NAME ="Interaction_0x513f_Block";
        public Son_GameTick gameStepTick;

        private Transform _playCamTran;
        /// <summary>
        /// Two renderers taken from the child model's head and body objects in InitWidget.
        /// </summary>
        private SkinnedMeshRenderer[] _skmrs = new SkinnedMeshRenderer[2];
        /// <summary>
        /// Overwritten at each stage of the coroutine chain, so it always refers to the latest
        /// stage.
        /// </summary>
        private CoroutineID _currentCorutine;

        public bool isShowCharacter = true;
        public float moveCameraTime = 0.5f;

        public Interaction_0x513f_Block(string mediatorName) : base(mediatorName) { }

        public Interaction_0x513f_Block(string mediatorName, BaseView view) : base(mediatorName, view) { }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x513f.seg/prefab/interaction_0x513f.prefab";
            _bookPageTexturePath = "z_0x513f.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();

            _interactionWidget = AddWidget<Interaction_0x513f_Widget>(_interactionTrans);
            // The same widget seen as its concrete type, to reach its child objects.
            Interaction_0x513f_Widget temPfy = _interactionWidget as Interaction_0x513f_Widget;

            // The mini-game controller lives on the SonGame object and receives the widget so it
            // can look up its props.
            gameStepTick = AddWidget<Son_GameTick>(temPfy.SonGame.transform);
            gameStepTick.InitWidget(temPfy);

            _playCamTran = temPfy.PlayCameraPoint.transform;

            _skmrs[0] = temPfy.Shoskmrs0.GetComponent<SkinnedMeshRenderer>();
            _skmrs[1] = temPfy.Shoskmrs1.GetComponent<SkinnedMeshRenderer>();
            for (int i = 0; i < 2; i++)
            {
                // A property block sets _Transitions on each renderer without changing the shared
                // material.
                MaterialPropertyBlock block = new MaterialPropertyBlock();
                block.SetFloat("_Transitions", 1);
                _skmrs[i].SetPropertyBlock(block);
            }
        }
        protected override void InitPageItem()
        {
            base.InitPageItem();
            // Sends the page item settings together with the widget's PageItems.
            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x513f().pageItemInfoDic, (_interactionWidget as Interaction_0x513f_Widget).PageItems);
        }

        protected override void GetAudioReady()
        {
            // Assigns the generated audio resource type for this step before the base preparation
            // runs.
            _audioType = typeof(R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x513f.z_0x513f_seg.audio);
            base.GetAudioReady();
        }
        protected override void InitInteraction()
        {
            base.InitInteraction();
            _isNeedInteractionCharacter = true;
        }
        
        protected override void StartInteraction()
        {
            base.StartInteraction();

            SendNotification("scenecameracmds_enable_prop_camera");


            _currentCorutine = ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
            
        }

        IEnumerator StartTalk()
        {
            // Waits one frame before moving the camera.
            yield return null;
            // Once the camera has arrived, the mini-game starts with FinishPlayPart as its finish
            // callback.
            _currentCorutine = ChineseCharacterUtility.StartCor(RefSObject, MoveCamera(() =>
            {
                gameStepTick.Init(FinishPlayPart);
            }));
        }

        IEnumerator MoveCamera(System.Action callBack)
        {
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", _playCamTran,moveCameraTime);
            // Waits for the same duration that was passed to the camera move, so the callback runs
            // when the move ends.
            yield return Coro.Wait(moveCameraTime);
            callBack?.Invoke();
        }

        private void FinishPlayPart()
        {
            _currentCorutine = ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
        }

        IEnumerator EndTalk()
        {
            yield return Coro.Wait(0.8f);
            Finish();
        }

        public override void Finish()
        {
            // Stops the pending coroutine, if any, before the base finish runs.
            if (_currentCorutine!=null)
            {
                ChineseCharacterUtility.RemoveCor(_currentCorutine);
            }
            base.Finish();
        }

        public override void ForceFinish() 
        {
            if (_currentCorutine != null)
            {
                ChineseCharacterUtility.RemoveCor(_currentCorutine);
            }
            base.ForceFinish();
        }

        protected override void CommonFinish()
        {
            base.CommonFinish();
        }

    }
}
