/*
 * Runs one bandage slot. It keeps three child objects as vessels and waits for a dragged option.
 * When the option's first child name is found inside a vessel name, it plays a sound and tweens
 * the option over that vessel. It then hides the option, shows the vessel with a scale pulse,
 * restarts the character effect and reports `num` through the hit callback. `FindOutside` must run
 * before a match completes, because the completion code uses `CharacterEffect`. `Init` supplies
 * the callback that `ShowCharacterEffect` invokes.
 */
using System;
using Babybus.Evo.Gestures;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using App.Main;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8db3
{
    public class AdhasiveBandageController : BaseWidgetWithSObject
    {
        public string boxBaseName = "bandage";
        public string vesBoxName = "bandage1";

        public UnityEngine.GameObject[] vessels;
        
        public OptionCtrlImp oPCtrl;

        public Transform[] options;

        public GameObject BandageEffect { private set; get; }
        public GameObject CharacterEffect { private set; get; }
        public Camera UIcam { private set; get; }

        public int num;//索引

        public bool isBandage = false;
        
        private Action<int> _hitCallBack;
        private Action<OptionItemObjBaseWidget,int> _checkCallBack;
        
        protected AdhasiveBandageController(UnityEngine.Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            // The vessels are children 1 to 3 only. Child 0 is left out; the block renames it to
            // "已贴" once a bandage is placed on this slot.
            vessels = new GameObject[3];
            vessels[0] = transform.GetChild(1).gameObject;
            vessels[1] = transform.GetChild(2).gameObject;
            vessels[2] = transform.GetChild(3).gameObject;
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
        
        public void Init(Action<int> hitCallBack,Action<OptionItemObjBaseWidget,int> checkCallBack)
        {
            _ = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").mainCameraWidget.Self_Camera;
            _hitCallBack = hitCallBack;
            _checkCallBack = checkCallBack;
        }

        public void FindOutside(Transform outParent)
        {
            CharacterEffect = BaseView.FindObject("字特效", outParent);
        }
        
        //物体动画
        public void RightAction(GameObject optionitem)
        {
            if (optionitem == null) return;
            foreach (var item in vessels)
            {
                // A vessel matches when its name contains the option's first-child name with
                // "(Clone)" removed. For example, an option child named "bandage(Clone)" becomes
                // "bandage", which matches a vessel named "bandage1".
                if(item.name.Contains(optionitem.transform.GetChild(0).name.Replace("(Clone)","")))
                {
                    Audio.Sound.Play("z_0x8db3.seg/audio/sound/sfxcgxzzu05901.ogg");//合体成功的音效
                    // This flag is set as soon as a match is found, before the move tween
                    // finishes.
                    isBandage = true;
                    CheckAndMove(optionitem,item,()=>
                    {
                        item.SetActive(true);
                        ShowCharacterEffect();
                        // This makes a quick pulse: the vessel scales to 1.25 over 0.1 s, then the
                        // delayed tween takes it down to 0.7 over 0.08 s. SetLink ties both tweens
                        // to this controller's GameObject.
                        item.transform.DOScale(1.25f, 0.1f).SetEase(Ease.Linear).SetLink(gameObject);
                        item.transform.DOScale(0.7f, 0.08f).SetEase(Ease.OutFlash).SetDelay(0.1f).SetLink(gameObject);
                        
                        AppCore.Facade.SendNotification("interactionstepcmds_enable_common_options");
                        // Places the character effect one world unit above the matched vessel.
                        CharacterEffect.transform.position = item.transform.position + new Vector3(0, 1, 0);
                    });
                    // Only the first vessel whose name matches is used.
                    break;
                }
            }
        }

        //物体检查移动方法
        private void CheckAndMove(GameObject optionitem,GameObject item,Action callBack)
        {
            var sceneCameraProxy = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");
            var mainCamera = sceneCameraProxy.mainCameraWidget.Self_Camera;
            // Projects the vessel's world position to the screen through the main scene camera,
            // then back into the UI camera's world, so the UI option ends up drawn over the
            // vessel.
            Vector3 targetPos = AppCore.UI.uiCamera.ScreenToWorldPoint(mainCamera.WorldToScreenPoint(item.transform.position));
            optionitem.transform.DOMove(targetPos, 0.3f).SetLink(gameObject).OnComplete(() =>
            {
                // The option is hidden before the callback runs, so the vessel appears in its
                // place.
                optionitem.SetActive(false);
                callBack?.Invoke();
            });
        }

        
        private void OnSelectNone(int index)
        {
        }

        private void OnSelect(int index)
        {
        }
        
        private void OnHit(int index)
        {

        }

        //出现字后的声音与特效
        private void ShowCharacterEffect()
        {
            // Turning the effect off before turning it back on restarts it when it is already
            // showing.
            if (CharacterEffect.activeSelf)
            {
                CharacterEffect.SetActive(false);
            }
            CharacterEffect.SetActive(true);
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            // Reports this controller's `num` index to the callback given in `Init`.
            _hitCallBack?.Invoke(num);
        }

        public void SetTVOnClick()
        {
            gameObject.OnClick(()=>
            {
                // This passes null, and RightAction returns at once for a null option.
                RightAction(null);
            });
        }
    }
}
