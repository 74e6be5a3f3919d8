/*
 * A dark-cloud hit target built on HitTargetItemBase that bursts when pressed. LoadCharacter
 * prepares the character effect the same way CloudItem does. OnPointerDown plays a voice line and
 * runs a short sequence: a scale-up, then the burst effect, then hiding the visual and starting a
 * recycle coroutine. ResetItem undoes the press scale, and OnDispose removes both recycle
 * coroutines.
 */
using Babybus.Evo.Gestures;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e91
{
    public class DarkCloudItem : HitTargetItemBase
    {
        public Transform ItemTrans { get; private set; }
        public Collider Coll { get; private set; }
        public GameObject ShowItemObj { get; private set; }
        public GameObject HitEffectObj { get; private set; }
        
        /// <summary>
        /// Holds the recycle coroutine started by HideCloud, separate from the base's
        /// _waitToRecycleCor. Both are removed in OnDispose.
        /// </summary>
        ILRuntime.Redstone.ILRSCoroutine.CoroutineID _recycleCor;
        
        protected override void Initialize()
        {
            itemTrans = transform;
            coll = Coll;
            showItemObj = ShowItemObj;
            base.Initialize();
        }

        public override void LoadCharacter(string character)
        {
            // Child 1 is activated and becomes the parent of the loaded effect instance. That
            // instance replaces _characterEffect and stays inactive until PlayEffect.
            _characterEffect = transform.GetChild(1).gameObject;
            _characterEffect.SetActive(true);
            var prefab = AppCore.Res.Load<GameObject>("_segment#interaction/prefab/charactereffect.prefab", XPI.Res.ReleasePolicy.Default).Result;
            _characterEffect = Object.Instantiate(prefab, transform.GetChild(1));
            var effectWidget = AddWidget<CharacterEffectWidget>(_characterEffect.transform);
            effectWidget.GetCharacterEffect(character, CharacterEffectType.叠字);
            effectWidget.SetFaceColor(ColorType.红色);
            effectWidget.SetOutLineColor(Color.white);
            _characterEffect.SetActive(false);
        }
        
        public override void OnPointerDown(DragEvent3D eventData)
        {
            base.OnPointerDown(eventData);
            // Timeline: the scale to 1.2 lasts 0.1 s. PlayEffect fires at 0.06 s, mid-scale, and
            // HideCloud fires at 0.13 s, after the scale ends. Linking to the item's object stops
            // the sequence if that object is destroyed.
            var sequence = DOTween.Sequence().SetLink(ItemTrans.gameObject);
            Audio.Voice.Play("z_0x4e91.seg/audio/voice/vxzyun008.ogg", false);

            sequence
                .Append(ItemTrans.DOScale(1.2f, 0.1f).SetLink(ItemTrans.gameObject))
                .InsertCallback(0.06f, PlayEffect)
                .InsertCallback(0.13f, HideCloud);
        }

        void PlayEffect()
        {
            AppCore.Facade.SendNotification("scenecameracmds_shack_camera");
            // Switching the effect off and then on re-enables it even if it is still active from
            // an earlier press.
            _characterEffect.SetActive(false);
            _characterEffect.SetActive(true);
            App.Main.EffectManager.PlayHolders("通用炸弹爆炸", HitEffectObj);
            Audio.Sound.Play("z_0x4e91.seg/audio/sound/sfxcgxzyun02003.ogg",false);
        }

        void HideCloud()
        {
            ShowItemObj.SetActive(false);
            // The base's wait-to-hide coroutine is removed before the recycle coroutine starts, so
            // only the recycle wait stays pending.
            if (_waitToHideCor != null) { ChineseCharacterUtility.RemoveCor(_waitToHideCor); }
            _recycleCor = ChineseCharacterUtility.StartCor(RefSObject, WaitToRecycle());
        }

        public override void ResetItem()
        {
            base.ResetItem();
            // The press sequence leaves the item at scale 1.2, and this puts it back to 1 for
            // reuse.
            ItemTrans.localScale = Vector3.one;
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            if (_waitToRecycleCor != null) { ChineseCharacterUtility.RemoveCor(_waitToRecycleCor); }
            if(_recycleCor!=null) { ChineseCharacterUtility.RemoveCor(_recycleCor); }
        }

        protected DarkCloudItem(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            ItemTrans = transform;
            itemPointObj = BaseView.FindObject("汉字新字教学@乌云_NOani_0/Point001/Point002/Point003", transform);
            Coll = BaseView.FindObject("汉字新字教学@乌云_NOani_0/新汉字-新字教学-第6课道具-乌云", transform).GetComponent<Collider>();
            ShowItemObj = BaseView.FindObject("汉字新字教学@乌云_NOani_0",transform);
            HitEffectObj = BaseView.FindObject("通用炸弹爆炸",transform);
        }
        
        public void FindOutside(Transform outParent)
        {
            
        }
    }
}
