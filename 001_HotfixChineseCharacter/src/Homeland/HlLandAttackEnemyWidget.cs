/*
 * Controls a small enemy that walks toward a wall in a set number of X steps and then plays a wall
 * attack with its own effect animator. InitEnemy sets the hp, step count and step size. Each
 * MoveForward counts a step, and once the count reaches moveCount the finished move starts
 * PlayAttackWall. HitEnemy stops the wall attack, hides the model at zero hp, and otherwise
 * resumes the attack after the hit delay if the enemy is already at the end. SetBuildingState
 * snaps the enemy under a given parent and starts the attack there.
 */
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using App.Main;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlLandAttackEnemyWidget : HlLandEnemyBaseWidget
    {
        private Vector3 _oriPos;
        private int _moveCount;
        private float _moveDelta;
        private float _currentPosX;
        /// <summary>
        /// Counts the steps taken since InitEnemy; GetLeftStep and CheckIsMoveEnd compare it with
        /// _moveCount.
        /// </summary>
        private int _currentMoveCount;

        private GameObject _attackWallEffect;
        private Animator _attackAnimator;
        private Transform _hitPoint;

        /// <summary>
        /// 初始化enemy
        /// </summary>
        /// <param name="endPosX"></param>
        /// <param name="moveCount"></param>
        public void InitEnemy(float endPosX, int moveCount, int hp)
        {
            _hp = hp;
            _hpWidget.InitHp(_hp);
            _moveCount = moveCount;
            _currentMoveCount = 0;
            _oriPos = transform.position;
            // With _oriPos.x 0, endPosX -6 and moveCount 3, each step is -2. moveCount must not be
            // zero.
            _moveDelta = (endPosX - _oriPos.x) / moveCount;
            _currentPosX = _oriPos.x;
            // A zero-duration relative shift of 2 units along +X, so MoveToStartPoint walks the
            // enemy back to _oriPos.
            transform.DOMoveX(2, 0).SetRelative().SetLink(gameObject);
            gameObject.SetActive(true);
        }


        /// <summary>
        /// 移动到起跑线
        /// </summary>
        public void MoveToStartPoint(float moveTime)
        {
            _hpWidget.ShowHp();
            PlayWalk();
            transform.DOMove(_oriPos, moveTime).SetLink(gameObject).OnComplete(StopWalk);
        }

        /// <summary>
        /// 向前移动一次
        /// </summary>
        public void MoveForward(float moveTime)
        {
            _currentMoveCount++;
            PlayWalk();
            transform.DOKill();
            _currentPosX += _moveDelta;
            // DOTween keeps only the last OnComplete callback, so the lambda is the one that runs,
            // and it calls StopWalk itself.
            transform.DOMoveX(_currentPosX, moveTime).SetLink(gameObject).OnComplete(StopWalk).OnComplete(() =>
            {
                StopWalk();
                if (CheckIsMoveEnd())
                {
                    // The wall attack starts only after the final step's move has finished.
                    PlayAttackWall();
                }
            }
            );

        }

        /// <summary>
        /// 移动到墙
        /// </summary>
        public void MoveToWall(float moveTime)
        {
            StopAttackWall();
            _hpWidget.HideHp();
            StopWalk();
            PlayRun();
            transform.DOKill();
            transform.DOMoveX(-4, moveTime).SetRelative().SetLink(gameObject).OnComplete(StopRun);
        }


        public override int GetLeftStep()
        {
            // For example, a moveCount of 3 after one step gives 2.
            return _moveCount - _currentMoveCount;
        }

        public bool CheckIsMoveEnd()
        {
            Log.Info($"CheckIsMoveEnd 判断当小怪移动次：{_currentMoveCount}目标移动次数：{_moveCount} ");
            // The >= means any step past the last one still counts as the end.
            return _currentMoveCount >= _moveCount;
        }

        public override float HitEnemy()
        {
            StopAttackWall();
            base.HitEnemy();
            float hitDelay = GetHitTime() + 0.1f;
            PlayAttacked();
            // At or below zero hp the model and shadow are hidden at once instead of playing an
            // exit.
            if (_hp <= 0)
            {
                _animator.gameObject.SetActive(false);
                _shadow.SetActive(false);
            }
            else
            {
                if (CheckIsMoveEnd())
                {
                    // The attack resumes after the same delay that is returned to the caller;
                    // PlayAttackWall checks for death again when the timeout fires.
                    SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, PlayAttackWall, hitDelay);
                }
            }
            return hitDelay;
        }


        public override float GetHitTime()
        {
            return 0.933f;
        }
        public override Vector3 GetEnemyPos(HlLandAttackWidget.AttackBulletType bulletType)
        {
            if (bulletType == HlLandAttackWidget.AttackBulletType.平底锅)
            {
                return BaseView.FindObject("PotPoint", transform).transform.position;
            }
            else if (bulletType == HlLandAttackWidget.AttackBulletType.射线)
            {
                return BaseView.FindObject("RayPoint", transform).transform.position;
            }
            else if (bulletType == HlLandAttackWidget.AttackBulletType.大拳头)
            {
                return BaseView.FindObject("FistPoint", transform).transform.position;
            }
            else
            {
                return _hitPoint.position;
            }
        }

        public override void ChangeMatAfterFlash(float delayRecoverTime)
        {
            base.ChangeMatAfterFlash(delayRecoverTime);
            if (_skinnedMeshRenderers == null)
            {
                _skinnedMeshRenderers = new List<SkinnedMeshRenderer>();
                string parent = "小笨熊/汉字@小笨熊1_NOani_0/小笨熊1";
                // The spawn transform's name picks the model: one name selects the second model,
                // and every other name selects the first.
                if (transform.name == "生成点位1")
                {
                    parent = "小笨熊/汉字@小笨熊2_NOani_0/小笨熊2";
                }
                _skinnedMeshRenderers.Add(BaseView.FindObject(parent, transform).GetComponent<SkinnedMeshRenderer>());
                _changeBlock = new MaterialPropertyBlock();
            }
            if (_changeCor != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_changeCor);
            }
            _changeCor = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, TransitionColorOverTime(delayRecoverTime, 0.5f));//0.5微浮动到100透明度
        }

        public void SetBuildingState(Transform parent)
        {
            // A dead enemy is neither moved nor set attacking.
            if (CheckIsDie())
            {
                return;
            }
            transform.DOKill();
            transform.SetParent(parent);
            // Snaps the enemy to the parent's origin with identity rotation and scale.
            transform.LocalIdentity();
            PlayAttackWall();
        }

        protected override void PlayAttackWall()
        {
            if (CheckIsDie())
            {
                return;
            }
            ShowEnemy();
            base.PlayAttackWall();
            // The effect holder is found and shown on the first attack only; later calls just
            // retrigger its animator.
            if (_attackAnimator == null)
            {
                _attackWallEffect = BaseView.FindObject("小熊破坏特效_EffectHolder", transform);
                App.Main.EffectManager.ShowHolders(_attackWallEffect.name, _attackWallEffect);
                _attackAnimator = BaseView.FindObject("小熊破坏特效_EffectHolder/小熊破坏特效(Clone)", transform).GetComponent<Animator>();
                _attackWallEffect.SetActive(true);
            }

            _attackAnimator.SetTrigger("出现");
        }

        protected override void StopAttackWall()
        {
            base.StopAttackWall();
            // Before the first wall attack there is no effect animator, so nothing is triggered.
            if (_attackAnimator != null)
            {
                _attackAnimator.SetTrigger("消失");
            }
        }

        protected HlLandAttackEnemyWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // The model animator is the first child of the root; the root's own animator is kept
            // separately.
            _animator = BaseView.FindObject("小笨熊", transform).transform.GetChild(0).GetComponent<Animator>();
            _hitPoint = BaseView.FindObject("HitPoint", transform).transform;
            _sprcialAniamtor = BaseView.FindObject("小笨熊", transform).GetComponent<Animator>();
        }
    }
}
