/*
 * Makes a piano key under the train react when the train head passes over it. A box trigger on the
 * key watches for a collider whose name contains the checked string. On enter, the key's parent
 * sinks 0.1 units over 0.2 s, and a press effect and a key-specific sound play. On exit, the
 * parent rises back. The sound type comes from the digit found in the object's name.
 */
using DG.Tweening;
using App.Main;
using UnityEngine;
using XPI;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x957f
{
    public class LongJeanItem : BaseWidgetWithSObject
    {
        public LongJeanType jeanType;

        private Transform _parent;
        private GameObject _jeanEF;

        private float _time = 1;
        private bool _isPlayEF;

        private BoxTriggerWidget _triggerWidget;

        private ITimeHandler _delay;

        protected override void Initialize()
        {
            base.Initialize();
            _triggerWidget = AddWidget<BoxTriggerWidget>(transform);
            _triggerWidget.Init(OnTriggerEnter, OnTriggerExit, null);
            _parent = transform.parent;
            // The press effect is the parent's second child, a sibling of the trigger object.
            _jeanEF = transform.parent.GetChild(1).gameObject;
            InitType();
        }

        void InitType()
        {
            // Digits are tested in order 1 to 5, so the first match wins: a name containing both
            // "1" and "3" becomes the "1" type. A name with none of these digits gets the default
            // type.
            if (transform.name.Contains("1"))
            {
                jeanType = LongJeanType.蓝绿色;
            }
            else if (transform.name.Contains("2"))
            {
                jeanType = LongJeanType.深绿;
            }
            else if (transform.name.Contains("3"))
            {
                jeanType = LongJeanType.浅绿;
            }
            else if (transform.name.Contains("4"))
            {
                jeanType = LongJeanType.橙色;
            }
            else if (transform.name.Contains("5"))
            {
                jeanType = LongJeanType.红色;
            }
            else
            {
                jeanType = LongJeanType.蓝色;
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.transform.name.Contains("火车头"))
            {
                ShowJeanEF();
                // Each new tween first kills the running one, so enter and exit tweens never fight
                // over the Y position. SetLink ties the tween to the parent's lifetime.
                _parent.DOKill();
                _parent.DOLocalMoveY(-0.1f, 0.2f).SetLink(_parent.gameObject);
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (other.transform.name.Contains("火车头"))
            {
                _parent.DOKill();
                _parent.DOLocalMoveY(0, 0.2f).SetLink(_parent.gameObject);
            }
        }

        public void ShowJeanEF()
        {
            // For _time seconds (1 s) after a press, further presses skip both the effect and the
            // sound, so a head lingering on the key plays it only once.
            if (_isPlayEF)
            {
                return;
            }

            EffectManager.ShowHolders("琴键按压特效", _jeanEF);
            _isPlayEF = true;
            PlayJeanAudio();
            _delay = ChineseCharacterUtility.Invoke(RefSObject, delegate
            {
                EffectManager.HideHolders("琴键按压特效", _jeanEF);
                _isPlayEF = false;
            }, _time);
        }

        private void PlayJeanAudio()
        {
            switch (jeanType)
            {
                case LongJeanType.蓝色: Audio.Sound.Play("z_0x957f.seg/audio/sound/sfxcgxzchang14804.ogg"); break;
                case LongJeanType.蓝绿色: Audio.Sound.Play("z_0x957f.seg/audio/sound/sfxcgxzchang14805.ogg"); break;
                case LongJeanType.深绿: Audio.Sound.Play("z_0x957f.seg/audio/sound/sfxcgxzchang14806.ogg"); break;
                case LongJeanType.浅绿: Audio.Sound.Play("z_0x957f.seg/audio/sound/sfxcgxzchang14807.ogg"); break;
                case LongJeanType.橙色: Audio.Sound.Play("z_0x957f.seg/audio/sound/sfxcgxzchang14808.ogg"); break;
                case LongJeanType.红色: Audio.Sound.Play("z_0x957f.seg/audio/sound/sfxcgxzchang14809.ogg"); break;
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            if (_delay != null)
            {
                ChineseCharacterUtility.CancelInvoke(_delay);
            }
        }

        protected LongJeanItem(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public void FindOutside(Transform outParent)
        {
        }
    }
}
