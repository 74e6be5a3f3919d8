/*
 * Drives one flower that grows each time a sun reaches it. The controller counts levels in two
 * ways, with different timing: UpLevel raises state and isGrownUp as soon as a sun is released,
 * and PlayGrow advances _actCount when the sun arrives. PlayGrow triggers the animator, tints the
 * leaf material one step toward green and plays a short squash. After the last grow step, a
 * polling coroutine waits for the animator to reach "开花完成" and then fires the grown-up callback
 * once. ForceToGrownUp jumps straight to that state, so a poll that is still running finishes on
 * its next check.
 */
using System;
using System.Collections;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x65e5
{
    public class SunFlowerControlWidget : BaseWidget
    {
        public Transform FlowerTrans { get; private set; }
        public Animator Anim { get; private set; }
        public Transform SunTouchPoint { get; private set; }

        public SkinnedMeshRenderer Renderer { get; private set; }

        /// <summary>
        /// Logical level, raised by UpLevel and capped at grounUpCount. The controller reads
        /// isGrownUp to choose which flower a released sun will target.
        /// </summary>
        public int state;
        public int grounUpCount = 2;
        public bool isGrownUp = false;
        /// <summary>
        /// Count of grow animations actually played. It trails state until each sun finishes its
        /// flight.
        /// </summary>
        private int _actCount;

        private Action _onGrownUp;

        private bool _isInvoked;
        private ILRSCoroutine.CoroutineID _waitCor;


        private Material[] _mats;

        private Color _leafStartColor;
        private Color _leafEndColor;
        
        private ISObject _refObj;

        private Vector3 _oriScale;

        /// <summary>
        /// Uses Renderer and FlowerTrans, which must already be set by InitFinder. The leaf tint
        /// starts at white and _oriScale records the rest scale used by the squash.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            _leafStartColor = Color.white;
            _leafEndColor = new Color(0.08552865f, 0.5849056f, 0.2156863f, 1);
            _mats = Renderer.materials;
            _mats[0].SetColor("_Color", _leafStartColor);
            _refObj = new SObjectInternal();
            _oriScale = FlowerTrans.localScale;
        }

        protected SunFlowerControlWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            FlowerTrans = transform;
            Anim = BaseView.FindObject("花_汉字-日_NOani_0",transform).GetComponent<Animator>();
            SunTouchPoint = BaseView.FindObject("阳光消失点",transform).transform;
            Renderer = BaseView.FindObject("花_汉字-日_NOani_0/向日葵",transform).GetComponent<SkinnedMeshRenderer>();
        }

        public void SetGrownUpCallback(Action cb)
        {
            _onGrownUp = cb;
        }

        /// <summary>
        /// Runs when a sun is released, before it arrives. This lets the next release already see
        /// the flower as full.
        /// </summary>
        public void UpLevel() 
        {
            if (state < grounUpCount)
            {
                state += 1;
                isGrownUp = state >= grounUpCount;
            }
        }

        /// <summary>
        /// Calls beyond grounUpCount are ignored. The _waitCor check keeps more than one polling
        /// coroutine from starting.
        /// </summary>
        public void PlayGrow()
        {
            if (_actCount < grounUpCount)
            {
                _actCount += 1;
                Anim.SetTrigger("Grow");
                if (_actCount == grounUpCount && !_isInvoked)
                {
                    if(_waitCor == null)
                        _waitCor = _refObj.StartCor(WaitToCallback());
                }
                //1阶变色
                Color target =  _leafStartColor + (_leafEndColor - _leafStartColor)/grounUpCount * _actCount;
                // Example with grounUpCount 2: the first call tints to about (0.543, 0.792,
                // 0.608), halfway between white and the leaf colour, and the second call reaches
                // the end colour exactly.
                DOTween.To(() => _mats[0].GetColor("_Color"),
                    x => _mats[0].SetColor("_Color", x),
                    target, 0.5f).SetLink(this.gameObject);
                //抖动
                FlowerTrans.DOKill(true);
                Sequence se = DOTween.Sequence();
                se.Append(FlowerTrans.DOScale(new Vector3(_oriScale.x,1.5f,_oriScale.y),0.07f).SetEase(Ease.Linear));
                se.Append(FlowerTrans.DOScale(_oriScale, 0.12f).SetEase(Ease.Linear));
                se.SetLink(FlowerTrans.gameObject).SetTarget(FlowerTrans);
            }
        }
        
        IEnumerator WaitToCallback()
        {
            // Polls animator layer 0 every 0.1 s. The callback runs before _isInvoked is set, so
            // it fires exactly once.
            while (!_isInvoked)
            {
                if(Anim.GetCurrentAnimatorStateInfo(0).IsName("开花完成"))
                {
                    GrownUp();
                    _isInvoked = true;
                    yield break;
                }
                yield return Coro.Wait(0.1f);
            }
        }

        private void GrownUp()
        {
            _onGrownUp?.Invoke();
        }

        /// <summary>
        /// Does not call the callback itself. The pending poll picks up the state within 0.1 s.
        /// </summary>
        public void ForceToGrownUp()
        {
            if (!Anim.GetCurrentAnimatorStateInfo(0).IsName("开花完成"))
            {
                Anim.Play("开花完成");
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            ((IDisposable)_refObj)?.Dispose();
        }
    }
}
