/*
 * A draggable option item: pressing it tilts it, shows and plays an effect on the child of Jet
 * chosen by PreLoad, and starts a looping sound. Dragging holds its local depth fixed, and
 * releasing hides the effect and stops the sound. PreLoad must run before the first press, because
 * DownMethod passes _dryEF to the effect calls. The sound is also stopped when the object is
 * disabled, through a handler that Initialize registers and OnDispose removes.
 */
using App.Main;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x516b
{
    public class OptionItem_SprayWidget : OptionItemObjBaseWidget
    {
        public const string AB = "z_0x516b.seg/prefab/optionitem_spray.prefab";
        private GameObject _dryEF;
        private Vector3 _dragRotate;
        private float _dragPosZ;
        public GameObject Jet { get; private set; }

        protected OptionItem_SprayWidget(Transform transform) : base(transform)
        {

        }
        protected override void InitFinder()
        {
            base.InitFinder();
            Jet = BaseView.FindObject("新汉字-新字教学-汉字八-喷漆/喷嘴", transform);
        }
        protected override void Initialize()
        {
            base.Initialize();
            gameObject.HandleOnDisableEvent(StopLoopAudio);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // The GameObject may already be destroyed by dispose time, and Unity's null check
            // catches that before the handler is removed.
            if (null == gameObject)
            {
                return;
            }
            gameObject.UnHandleOnDisableEvent(StopLoopAudio);
        }
        public override void Init()
        {
            base.Init();
            _downSize = 1.8f;

            _dragRotate = new Vector3(-15, 140, -25);
            _dragPosZ = -200;
        }

        public void PreLoad(int index)
        {
            // Index selects a child of the nozzle object; an index outside its child count makes
            // GetChild throw.
            _dryEF = Jet.transform.GetChild(index).gameObject;
            _dryEF.SetActive(true);
        }

        public override void DownMethod()
        {
            base.DownMethod();
            transform.localEulerAngles = _dragRotate;

            // Show and play both target the child picked in PreLoad, so the effect appears only on
            // that child.
            EffectManager.ShowHolders("喷雾效果", _dryEF);
            EffectManager.PlayHolders("喷雾效果", _dryEF);

            // StopLoopAudio looks up this same clip path, so the two strings must stay identical.
            Audio.Sound.Play("z_0x516b.seg/audio/sound/sfxcgxzba03903.ogg", true);
        }

        public override void DragMethod()
        {
            base.DragMethod();
            // Keeps the x and y set by the base drag and forces z to -200 on every drag update.
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, _dragPosZ);
        }

        public override void UpMethod()
        {
            EffectManager.HideHolders("喷雾效果", _dryEF);

            // The sound stops before base.UpMethod runs.
            StopLoopAudio();
            base.UpMethod();
        }

        public void StopLoopAudio()
        {
            Audio.Sound.GetInfo("z_0x516b.seg/audio/sound/sfxcgxzba03903.ogg")?.Stop(false, true);
        }
    }
}
