/*
 * Controls one tappable pomegranate in the mini-game. Init makes it pop in, and a tap triggers
 * OnPointerDown. A correct pomegranate (isOk) plays the pronunciation, moves the character effect
 * onto itself, disables its collider and hands itself to the callback given to Init. A wrong one
 * plays a voice line, hides its first child and restarts a burst effect. MoveToBasket and
 * BlenderRotate animate it afterwards. Init must run first because it sets _thisTrans, and
 * BlenderRotate needs the points set by SetDate.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using App.Main;
using Babybus.Evo.Gestures;
using DG.Tweening.Plugins.Core.PathCore;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x79cb
{
    public class PomegranateController_034 : BaseWidgetWithSObject
    {
        public GameObject MoveToBasketEffect { get; private set; }
        public GameObject CharacterEffect { get; private set; }
        
        /// <summary>
        /// Collider on the first child. It is disabled after a correct tap.
        /// </summary>
        public BoxCollider Box { get; private set; }
        
        /// <summary>
        /// Slot number stored by MoveToBasket.
        /// </summary>
        public int num;

        /// <summary>
        /// Set on every tap, correct or wrong.
        /// </summary>
        public bool isClick;

        public Transform [] trans;
        
        private List<Vector3> _vec3S;

        public bool isOk;
        
        private Transform _thisTrans;

        private Action<Transform,PomegranateController_034> _movePomegranate;

        private Vector3 _uiPos;
        
        protected override void InitFinder()
        {
            base.InitFinder();
            Box = transform.GetChild(0).GetComponent<BoxCollider>();
        }

        protected PomegranateController_034(Transform transform) : base(transform)
        {
        }

        public void FindOutside(Transform outParent)
        {
            MoveToBasketEffect = BaseView.FindObject("书页内容/玻璃缸/石榴放置效果", outParent);
            CharacterEffect = BaseView.FindObject("秋_小游戏/叠字", outParent);
        }
        
        public void Init(Action<Transform,PomegranateController_034> movePomegranate)
        {
            
            _thisTrans = transform;
            Show();
            _movePomegranate = movePomegranate;
            //初始化操作
            if (!ChineseCharacterUtility.IsTV())
            {
                // Only on non-TV devices does pointer-down trigger the tap directly.
                // SetClickCallBack provides a click-based path instead.
                gameObject.OnDown(OnPointerDown);
            }
        }
        
        public void SetClickCallBack(int num, Action<int> clickCallBack)
        {

            this.gameObject.OnClick(() =>
            {
                // Passes null, which is fine because OnPointerDown never reads eventData.
                OnPointerDown(null);
                clickCallBack?.Invoke(num);
            });
        }

        private void Show()
        {
            // Scales to 1.25 over 0.15 s, then back to 1 over 0.3 s with overshoot. Auto-kill is
            // off, so the sequence stays alive until its link to the object ends it.
            DOTween.Sequence().SetLink(gameObject)
                .Append( _thisTrans.DOScale(Vector3.one * 1.25f,0.15f).SetEase(Ease.OutQuad).SetLink(gameObject) )
                .Append( _thisTrans.DOScale(Vector3.one,0.3f).SetEase(Ease.OutBack).SetLink(gameObject) ).SetAutoKill(false);
        }

        public void OnPointerDown(DownEvent eventData)
        {
            Audio.Sound.Play("z_0x79cb.seg/audio/sound/sfxcgxzqiu12301.ogg");
            isClick = true;
            if (isOk)
            {
                AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
                CharacterEffect.SetActive(false);
                // Turning the effect off and back on restarts it at this pomegranate's position.
                CharacterEffect.transform.position = _thisTrans.position;
                CharacterEffect.SetActive(true);
                
                
                Box.enabled = false;
                _movePomegranate?.Invoke(_thisTrans,this);
            }
            else
            {
                Audio.Voice.Play("z_0x79cb.seg/audio/voice/vxzqiu004.ogg");
                // A wrong tap hides the first child, which also carries Box.
                _thisTrans.GetChild(0).gameObject.SetActive(false);
                // Hiding then showing the holders restarts the burst effect on the grandparent
                // object.
                EffectManager.HideHolders("通用爆浆特效", transform.parent.parent.gameObject);
                EffectManager.ShowHolders("通用爆浆特效", transform.parent.parent.gameObject);
                Audio.Sound.Play("z_0x79cb.seg/audio/sound/sfxcgxzqiu12305.ogg");
            }
        }

        /// <summary>
        /// Replaces the CharacterEffect found in FindOutside and stores the path points used by
        /// BlenderRotate.
        /// </summary>
        public void SetDate(GameObject characterEffect, Transform[] pos)
        {
            
            CharacterEffect = characterEffect;
            trans = pos;
        }
        public void MoveToBasket(int num, Action callBack)
        {
            this.num = num;
            _thisTrans.DOScale(0.6f, 0.5f).SetLink(_thisTrans.gameObject);
            // Jumps to its parent's local origin with height 1.2 in one hop over 0.5 s, shrinking
            // to 0.6 at the same time. The landing sound plays before callBack.
            _thisTrans.DOLocalJump(Vector3.zero, 1.2f, 1, 0.5f)
                .SetLink(_thisTrans.gameObject)
                .OnComplete(() =>
                {
                    Audio.Sound.Play("z_0x79cb.seg/audio/sound/sfxcgxzqiu12302.ogg");
                    callBack?.Invoke();
                });
        }

        public void NextState()
        {
            // Wrong pomegranates are deactivated when the state advances, and correct ones stay.
            if (!isOk && null != gameObject)
            {
                gameObject.SetActive(false);
            }
        }


        public void BlenderRotate()
        {
            // The path runs through the points in order and then back in reverse. For example,
            // points A, B, C give A, B, C, C, B, A, ending where it started.
            _vec3S = new List<Vector3>();
            for (int i = 0; i < trans.Length; i++)
            {
                _vec3S.Add(trans[i].position);
            }
            for (int i = trans.Length - 1; i >= 0; i--)
            {
                _vec3S.Add(trans[i].position);
            }
            _thisTrans.DOScale(0, 3).SetLink(_thisTrans.gameObject);
            // The pomegranate follows the path and shrinks to zero over the same 3 s. The last
            // argument is the path resolution.
            _thisTrans.DOPath(_vec3S.ToArray(),3,PathType.Linear,PathMode.Full3D,10)
                .SetEase(Ease.Linear)
                .SetLink(_thisTrans.gameObject);
        }

    }
}
