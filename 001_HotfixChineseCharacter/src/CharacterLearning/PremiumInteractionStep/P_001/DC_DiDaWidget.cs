/*
 * Wraps the character's animator, the cream gun and cream animators, and the chocolate-sauce prop,
 * turning calls from the step into animator triggers, direct state plays and local-position
 * tweens. ChangeCreamGun stores the size flag that PlayIdle uses to pick the big or small gun
 * state, so it must run first for the right state.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_001
{
    public class DC_DiDaWidget : BaseWidget
    {
        // 滴答动画组件
        private Animator _didaAnimator;
        // 奶油枪动画组件
        private Animator _creamGunAnimator;
        // 奶油动画组件
        private Animator _creamAnimator;
        // 奶油对象
        private GameObject _cream;
        // 是否是大奶油
        private bool _isBig;
        // 巧克力酱对象
        private GameObject _chocolateSauce;

        protected DC_DiDaWidget(Transform transform) : base(transform)
        {

        }

        protected override void Initialize()
        {
            // The character's Animator sits on this widget's own transform; the gun, cream and
            // sauce are found as named children.
            _didaAnimator = transform.GetComponent<Animator>();
            _creamGunAnimator = transform.Find("汉字@奶油枪_装饰蛋糕互动_NOani_0").GetComponent<Animator>();
            _cream = transform.Find("汉字@奶油_装饰蛋糕互动_NOani_0").gameObject;
            _creamAnimator = _cream.GetComponent<Animator>();
            _chocolateSauce = transform.Find("汉字@巧克力酱_装饰蛋糕互动_NOani_0").gameObject;
        }

        /// <summary>
        /// 滴答弄巧克力酱
        /// </summary>
        public void DoCakeChocolateSauce()
        {            
            gameObject.SetActive(true);
            _chocolateSauce.SetActive(true);

            // The sound plays 0.5 s after the sauce appears, and the sauce hides at 0.85 s. The
            // sequence is linked to the sauce object, not to this widget.
            DOTween.Sequence().AppendInterval(0.5f).AppendCallback(() => 
            { 
                Audio.Sound.Play("p_001.seg/audio/sound/sfxhzjq05097.ogg"); 
            }).AppendInterval(0.35f).AppendCallback(() => 
            { 
                _chocolateSauce.SetActive(false); 
            }).SetLink(_chocolateSauce);
        }

        public void DoMoveRight()
        {
            transform.DOLocalMove(new Vector3(2.8f, 3.4f, -0.087f), 0.5f).SetLink(gameObject);
        }

        public void FlyToCakePoint(bool isBig, Action callback)
        {
            _creamGunAnimator.gameObject.SetActive(true);
            ChangeCreamGun(isBig);
            _didaAnimator.SetTrigger("Move");
            _creamGunAnimator.SetTrigger("Move");
            // The callback fires only when the 0.5 s move finishes; big and small cream each use
            // their own target point.
            transform.DOLocalMove(isBig ? new Vector3(0.02f, 1.8f, -0.4f) : new Vector3(0.035f, 2f, 0.115f), 0.5f).
                OnComplete(() =>
                {
                    callback?.Invoke();
                }).SetLink(gameObject);
        }

        public void SetCreamGunPlay()
        {
            PlayCreamIdle();
            _creamAnimator.SetTrigger("Play");
            _didaAnimator.SetTrigger("Play");
            _creamGunAnimator.SetTrigger("Play");
        }

        public void PlayCreamIdle()
        {
            _creamAnimator.Play("小滴答_装饰蛋糕互动_挤奶油_dj奶油待机");
        }

        public void PlayIdle()
        {
            PlayCreamIdle();
            // Play jumps straight to a state without waiting for trigger transitions; _isBig, set
            // by ChangeCreamGun, picks the gun state.
            _creamGunAnimator.Play(_isBig ? "小滴答_装饰蛋糕互动_奶油枪待机_dj大" : "小滴答_装饰蛋糕互动_奶油枪待机_dj");
            _didaAnimator.Play("小滴答_装饰蛋糕互动_奶油枪待机");
        }

        public void SetCreamGunIdle()
        {
            PlayCreamIdle();
            _creamGunAnimator.SetTrigger("Idle");
            _didaAnimator.SetTrigger("GunIdle");
        }

        public void HideCream()
        {
            _creamAnimator.gameObject.SetActive(false);
        }
        public void ShowCream()
        {
            _creamAnimator.gameObject.SetActive(true);
        }

        public void SetIdle()
        {
            _didaAnimator.SetTrigger("Idle");
            _creamGunAnimator.SetTrigger("Idle");
        }

        public void PlayTalk()
        {
            _didaAnimator.SetTrigger("Talk");
            _creamGunAnimator.SetTrigger("Talk");
        }

        public void PlayHappy()
        {
            Audio.Sound.Play("p_001.seg/audio/sound/sfxhzjq05102.ogg");
            _didaAnimator.SetTrigger("Happy");
        }

        public void MoveBack()
        {
            SetIdle();
            // The gun is hidden after the idle triggers are set; FlyToCakePoint shows it again.
            _creamGunAnimator.gameObject.SetActive(false);
            transform.DOLocalMove(new Vector3(2f, 2.84f, -0.087f), 0.5f).SetLink(gameObject);
        }

        public void ChangeCreamGun(bool isBig)
        {
            _isBig = isBig;
            // The gun and cream animators both get the same IsBig flag, so their clips match.
            _creamGunAnimator.SetBool("IsBig", isBig);
            _creamAnimator.SetBool("IsBig", isBig);
        }
    }
}
