/*
 * A pooled fruit that, once drawn, is placed on the first waypoint and tweened along a Catmull-Rom
 * path over 3.5 s. When the path ends it hands itself to the caller's callback. The path tween can
 * be paused and resumed, killed, or followed by a shrink that gives the item back through Recycle.
 * ResetItem restores parent, rotation, scale and collider so the same item can be drawn again.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7acb
{
    public class FruitGetPokeItem:ItemInPoolBaseWidget
    {
        public Transform Fruit { get; private set; }
        public Transform OriParent { get; private set; }
        public Collider Coll { get; private set; }
        
        /// <summary>
        /// Seconds for one full path, fixed at 3.5 in Initialize, so a path takes the same time
        /// however long it is.
        /// </summary>
        private float _moveDuration;
        /// <summary>
        /// Scale read once at setup and put back by ResetItem after Hide has shrunk the fruit to
        /// zero.
        /// </summary>
        private Vector3 _oriScale;
        private Tween _moveTween;
        
        public int FruitType { get; set; }
        public int PathIndex { get; set; }
        
        protected FruitGetPokeItem(Transform transform) : base(transform)
        {
        }
        
        protected override void InitFinder()
        {
            base.InitFinder();
            
            Fruit = transform;
            Coll = gameObject.GetComponent<Collider>();
            OriParent = transform.parent;
        }
        
        protected override void Initialize()
        {
            //水果在地板上移动的时间
            _moveDuration = 3.5f;
            
            //记录初始大小
            _oriScale = Fruit.localScale;
        }

        public override void ResetItem()
        {
            // After the base reset, undo what DoPath and Hide changed: back under OriParent,
            // parked at local y -100, unrotated, at its original scale, with the collider on so a
            // poke trigger can detect it again.
            base.ResetItem();
            
            //设置父类
            SetParent(OriParent);
            //设置局部坐标
            Fruit.localPosition = new Vector3(0, -100, 0);
            //设置局部欧拉角
            Fruit.localEulerAngles = Vector3.zero;
            //设置缩放
            Fruit.localScale = _oriScale;
            //设置碰撞器
            Coll.enabled = true;
        }

        public void SetParent(Transform p)
        {
            Fruit.SetParent(p);
        }
        
        /// <summary>
        /// 沿着路径移动
        /// </summary>
        /// <param name="wps">路径的点</param>
        /// <param name="onComplete">回调</param>
        public void DoPath(Vector3[] wps, Action<FruitGetPokeItem> onComplete)
        {
            //设置路径起点的位置让水果出现在路径的起点处
            Fruit.position = wps[0];
            
            //沿着给定的路径移动到结束点，之后执行回调
            _moveTween = Fruit.DOPath(wps, _moveDuration, PathType.CatmullRom).SetEase(Ease.Linear).SetLink(Fruit.gameObject).OnComplete(() =>
            {
                //这个onComplete是管理器的回调
                onComplete(this);
            });
        }

        /// <summary>
        /// 掉落暂停
        /// </summary>
        public void PauseMove()
        {
            // _moveTween is set only by DoPath, so pause and resume need DoPath to have run, and
            // they act on the latest path only.
            _moveTween.Pause();
        }

        /// <summary>
        /// 掉落继续
        /// </summary>
        public void UnpauseMove()
        {
            _moveTween.Play();
        }
        
        /// <summary>
        /// 停止移动
        /// </summary>
        public void StopPath()
        {
            // DOKill stops every tween on this transform, the path and any scale tween alike.
            Fruit.DOKill();
        }

        public void Hide()
        {
            StopPath();
            
            // The path is stopped first so it no longer moves the shrinking fruit. Recycle runs
            // when the 0.2 s shrink completes, and SetLink ties the tween to the object's
            // lifetime.
            Fruit.DOScale(0, 0.2f).SetLink(gameObject).OnComplete(Recycle);
        }
        
    }
}
