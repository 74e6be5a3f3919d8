/*
 * Drives one juice cup: it places the cup at a slot, raises its fill as juice is added, and drains
 * it while a straw animates. The fill level is the "_high" float on the cup's renderer, and the
 * ice block (child 0) and the pour effect move up with it. Straw length is the "_Grow" float on
 * the straw renderer. InitCup must run before AddJuice or DrinkOver, because it assigns
 * _juiceRender, _iceBlockTF and _strawRender. Each new fill or drain kills the previous juice and
 * ice tweens so that two tweens never drive the same value.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Serialization;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class MakeDrinkJuiceItemWidget : BaseWidget
    {
        public GameObject AddJuiceEF { get;private set; }
        public GameObject Straw { get;private set; }
        public WriteJuiceType writeJuiceType;//果汁的类型

        /// <summary>
        /// Initialize fills this from children 1 and 2 of the cup; InitCup takes child 0 as the ice
        /// block.
        /// </summary>
        private GameObject[] _juiceDecorations = new GameObject[3] ;//果汁装饰物 stick，cherry，orange

        private Renderer _juiceRender;
        
        private Transform _iceBlockTF;//冰块的transform 用于改变果汁的等级
        private Renderer _strawRender;//吸管表现renderer 用于吸管改变


        
        /// <summary>
        /// Base local Y for the ice block and the pour effect; fill offsets are added on top of it
        /// in AddJuice.
        /// </summary>
        private float _iceBlockOriY;//冰块的初始位置
        
        private Tween _juiceTween;//改变果汁的tween
        private Tween _strawTween;//改变吸管的tween

        /// <summary>
        /// Number of straw sip loops in DrinkOver; the drink time is divided by it to get each
        /// sip's length and the delay before draining starts.
        /// </summary>
        private int _strawDrinkNum = 6;//一个吸管的个数

        private Transform _drinkPosParent;//喝果汁时的位置
        protected MakeDrinkJuiceItemWidget(Transform transform)
            : base(transform)
        {
            
        }

        #region 初始化
        protected override void Initialize()
        {
            base.Initialize();
            for (int i = 1; i < 3; i++)
            {
                _juiceDecorations[i-1] = transform.GetChild(i).gameObject;
            }
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            AddJuiceEF = BaseView.FindObject("果汁特效", this.transform);
            Straw = BaseView.FindObject("新字教学-写字果汁-吸管", this.transform);
        }

        #region 杯子相关

        public void InitCup(WriteJuiceType type,Transform cupPosTf)
        {
            AddJuiceEF.SetActive(false);
            // Puts the pour effect back at the base height, so a reused cup starts with the effect
            // at the bottom.
            AddJuiceEF.transform.localPosition = new Vector3(AddJuiceEF.transform.localPosition.x, _iceBlockOriY, AddJuiceEF.transform.localPosition.z);
            this.writeJuiceType = type;
            transform.position = cupPosTf.position;
            transform.rotation = cupPosTf.rotation;
            transform.localScale = cupPosTf.localScale;

            _iceBlockTF = transform.GetChild(0);
            _iceBlockTF.localPosition = new Vector3(_iceBlockTF.localPosition.x,
                _iceBlockOriY,
                _iceBlockTF.localPosition.z);


            // One property block serves both renderers: it is re-read from each renderer before
            // that renderer's float is set. _high 0 means an empty cup and _Grow 1 means a
            // full-length straw.
            MaterialPropertyBlock materialPropertyBlock = new MaterialPropertyBlock();
            
            _juiceRender = transform.GetComponent<Renderer>();
            _juiceRender.GetPropertyBlock(materialPropertyBlock);
            materialPropertyBlock.SetFloat("_high", 0);
            _juiceRender.SetPropertyBlock(materialPropertyBlock);

            _strawRender = Straw.GetComponent<Renderer>();
            _strawRender.GetPropertyBlock(materialPropertyBlock);
            materialPropertyBlock.SetFloat("_Grow",1);
            _strawRender.SetPropertyBlock(materialPropertyBlock);
        }
        #endregion
        #endregion
        
        #region 果汁相关
        /// <summary>
        /// 加果汁
        /// </summary>
        /// <param name="num">要加到几份</param>
        /// <returns></returns>
        public float AddJuice(int num)
        {
            // Valid portions are 0 to 7; anything else changes nothing and returns a duration of
            // 0.
            if (num > 7 || num < 0)
            {
                return 0;
            }

            MaterialPropertyBlock materialPropertyBlock = new MaterialPropertyBlock();
            _juiceRender.GetPropertyBlock(materialPropertyBlock);
            float currHigh = materialPropertyBlock.GetFloat("_high");
            // Each portion is 0.08 of _high, and the rise takes twice its size in seconds. For
            // example, going from 0.16 to num 5 (0.4) lasts (0.4 - 0.16) * 2 = 0.48 s.
            float duringTime = (num * 0.08f - currHigh) * 2f;
            PlayAddJuiceEffect(num,duringTime);

            _juiceTween?.Kill();
            _iceBlockTF.DOKill();
            // Tweens from the level read above to the target and writes the block on every step;
            // SetLink kills the tween along with the cup object.
            _juiceTween = DOTween.To(() => currHigh, ((x) =>
            {
                materialPropertyBlock.SetFloat("_high", x);
                _juiceRender.SetPropertyBlock(materialPropertyBlock);
            }), num * 0.08f, duringTime).SetLink(gameObject).SetEase(Ease.Linear);
            // The ice rises 0.065 per portion over the same duration, so it stays in step with the
            // liquid. For example, num 3 ends at base + 0.195.
            _iceBlockTF.DOLocalMoveY(_iceBlockOriY + num * 0.065f, duringTime).SetLink(_iceBlockTF.gameObject)
                .SetEase(Ease.Linear);
            // The duration is returned so the caller can wait until the fill finishes.
            return duringTime;
        }

        private void PlayAddJuiceEffect(int num,float time)
        {
            // Turning the effect off and then on restarts it even if it is already showing.
            AddJuiceEF.SetActive(false);
            AddJuiceEF.SetActive(true);
            AddJuiceEF.transform.DOKill();
            
            // Moves the effect to the same num * 0.08 target as the fill level, over the same
            // time.
            AddJuiceEF.transform.DOLocalMoveY(num * 0.08f, time).SetLink(AddJuiceEF)
                .SetEase(Ease.Linear);
        }

        /// <summary>
        /// 果汁喝完
        /// </summary>
        /// <param name="time">喝一个的时间</param>
        public void DrinkOver(float time)
        {
            MaterialPropertyBlock materialPropertyBlock = new MaterialPropertyBlock();
            _juiceRender.GetPropertyBlock(materialPropertyBlock);
            float currHigh = materialPropertyBlock.GetFloat("_high");
            _juiceTween?.Kill();
            _iceBlockTF.DOKill();
            // Drains from the current level to 0, but only after one sip's length has passed. For
            // example, time 3 with 6 sips waits 0.5 s.
            _juiceTween = DOTween.To(() => currHigh, ((x) =>
            {
                materialPropertyBlock.SetFloat("_high", x);
                _juiceRender.SetPropertyBlock(materialPropertyBlock);
            }), 0, time).SetDelay(time/_strawDrinkNum).SetLink(gameObject);

            // The ice gets back to base in time - 1 seconds after the same delay; with time 3 it
            // takes 2 s.
            _iceBlockTF.DOLocalMoveY(_iceBlockOriY, time-1f).SetDelay(time / _strawDrinkNum)
                .SetLink(_iceBlockTF.gameObject).SetEase(Ease.Linear);
            StrawJuice(time);
        }
        /// <summary>
        ///  吸管吸果汁
        /// </summary>
        /// <param name="time"></param>
        private void StrawJuice(float time)
        {
            MaterialPropertyBlock materialPropertyBlock = new MaterialPropertyBlock();
            _strawRender.GetPropertyBlock(materialPropertyBlock);
            _strawTween?.Kill();
            
            // Each loop shrinks the straw from 1 to 0.06 over time / _strawDrinkNum, and the loop
            // repeats _strawDrinkNum times. OnComplete then restores full length. For example,
            // time 3 gives six sips of 0.5 s.
            _strawTween = DOTween.To(() =>1, ((x) =>
            {
                materialPropertyBlock.SetFloat("_Grow", x);
                _strawRender.SetPropertyBlock(materialPropertyBlock);
            }), 0.06f, time/_strawDrinkNum).SetLink(Straw).SetEase(Ease.Linear).SetLoops(_strawDrinkNum).OnComplete(() => {
                materialPropertyBlock.SetFloat("_Grow",1);
                _strawRender.SetPropertyBlock(materialPropertyBlock);                    
            });
        }

        public void SetDrinkPosParent(Transform parent)
        {
            _drinkPosParent = parent;
            // Moves the cup to the parent's pose over 0.45 s. Only after it arrives is the cup
            // parented and the parent's Animator turned on, which requires the parent to have an
            // Animator.
            DoChangeToTarget(this.transform, parent, 0.45f,
                complete: () =>
                {
                    this.transform.SetParent(parent);
                    parent.GetComponent<Animator>().enabled = true;
                });
        }

        public void HideJuice()
        {
            if (_drinkPosParent != null)
            {
                // The null check covers cups that were never given a drink position. The Animator
                // is turned off first so it no longer drives the cup while it shrinks to zero over
                // 0.3 s.
                _drinkPosParent.GetComponent<Animator>().enabled = false;
            }
            transform.DOScale(0, 0.3f).SetLink(gameObject);
        }
        #endregion

        #region 公共方法

        /// <summary>
        /// 改变到目标
        /// </summary>
        /// <param name="tf"></param>
        /// <param name="target"></param>
        /// <param name="time"></param>
        /// <param name="complete"></param>
        /// <param name="moveEase"></param>
        /// <param name="rotateEase"></param>
        /// <param name="scaleEase"></param>
        /// <returns></returns>
        public Sequence DoChangeToTarget(Transform tf, Transform target, float time, TweenCallback complete = null, Ease moveEase = Ease.Unset, Ease rotateEase = Ease.Unset, Ease scaleEase = Ease.Unset)
        {
            // Move, rotate and scale are joined and so run at the same time, and the callback runs
            // after all three. Ease.Unset leaves each tween on its default ease.
            var seq = DOTween.Sequence().SetLink(tf.gameObject);
            seq.Append(tf.DOMove(target.position, time).SetEase(moveEase));
            seq.Join(tf.DORotateQuaternion(target.rotation, time).SetEase(rotateEase));
            seq.Join(tf.DOScale(target.localScale, time).SetEase(scaleEase));
            if (complete != null)
                seq.AppendCallback(complete);
            return seq;
        }
        #endregion
    }
}
