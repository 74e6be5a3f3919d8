/*
 * Moves the gift ball back and forth along x and tracks whether it is in the window where a tap
 * counts as a hit. BeginMove builds a looping DOTween sequence once and restarts it on later
 * calls; its OnUpdate recomputes _isHitState every frame. CheckState reads that flag and, on a
 * hit, pauses the motion and plays the open animation and effects. These hide the ball 1.6 s later
 * until ToyBallDown shows it again.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 玩具控制类
/// </summary>

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x73a9
{
    public class ToyController_041 : BaseWidgetWithSObject
    {
        public Animator Anim { get; private set; }

        private Transform _thisTrans; //获取自己transform

        /// <summary>
        /// Recomputed only while the sequence plays. StopMove freezes it at its last value until
        /// Open clears it.
        /// </summary>
        private bool _isHitState; //是否处于可击中状态
        private bool _isMoveRight; //是否正在向右移动
        private Tween _moveT; //移动左右的动画器


        protected ToyController_041(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            _thisTrans = transform;
        }

        /// <summary>
        /// 玩具球落下
        /// </summary>
        public void ToyBallDown()
        {
            Audio.Sound.Play("globalassets.seg/audio/sound/sfxcgty01013.ogg");

            // Places the ball at x -3, the left end of the BeginMove path.
            _thisTrans.position = new Vector3(-3, 0, 0);
            gameObject.SetActive(true);
            Anim.enabled = true;
        }

        public void BeginMove()
        {
            if (_moveT == null)
            {
                // Moves linearly from x -3 to 3 over 5 s, then back over 5 s, looping forever,
                // which is 1.2 units per second. The first callback of each loop sets _isMoveRight
                // and the middle one clears it.
                _moveT = DOTween.Sequence().SetLink(gameObject)
                    //开始向右移动
                    .AppendCallback(() =>
                    {
                        _isMoveRight = true;
                    })
                    .Append(_thisTrans.DOMoveX(3, 5).SetEase(Ease.Linear).SetLink(gameObject))
                    //开始向左移动
                    .AppendCallback(() =>
                    {
                        _isMoveRight = false;
                    })
                    .Append(_thisTrans.DOMoveX(-3, 5).SetEase(Ease.Linear).SetLink(gameObject))
                    .SetLoops(-1).OnUpdate(() =>
                    {
                        var x = _thisTrans.position.x;
                        // The hit window depends on direction: x between -1 and 0.5 when moving
                        // right, and between -0.5 and 1 when moving left. Each is 1.5 units wide,
                        // so it stays open for 1.25 s per pass.
                        if ((x > -1 && x < 0.5 && _isMoveRight) || (_thisTrans.position.x > -0.5 && _thisTrans.position.x < 1 && _isMoveRight == false))
                        {
                            _isHitState = true;
                        }
                        else
                        {
                            _isHitState = false;
                        }
                    });
            }
            else
            {
                // On later rounds the existing sequence is rewound and played again instead of
                // being rebuilt.
                _moveT.Restart(true);
                _moveT?.PlayForward();
            }
        }

        /// <summary>
        /// 是否许可敲击
        /// </summary>
        /// <returns>是否可以敲击玩偶</returns>
        public bool CheckState()
        {
            // Pausing here keeps the ball where it was hit. The returned flag is the value from
            // the last update.
            if (_isHitState)
            {
                StopMove();
                Open();
            }

            return _isHitState;
        }

        /// <summary>
        /// 打开玩具球
        /// </summary>
        private void Open()
        {
            PlayAnimState("open");

            ChineseCharacterUtility.Invoke(RefSObject, 0.5f, () =>
            {
                Audio.Sound.Play("z_0x73a9.seg/audio/sound/sfxcgxzwan15702.ogg");
            });

            App.Main.EffectManager.ShowHolders("礼物球光晕特效左", gameObject);
            App.Main.EffectManager.ShowHolders("礼物球光晕特效右", gameObject);
            App.Main.EffectManager.ShowHolders("礼物球光晕特效", gameObject);

            // After 1.6 s the ball is hidden with its animator off and its three glow effects
            // removed. The 0.5 s sound above plays in between.
            ChineseCharacterUtility.Invoke(RefSObject, 1.6f, () =>
            {
                Anim.enabled = false;
                _isHitState = false;
                gameObject.SetActive(false);

                App.Main.EffectManager.HideHolders("礼物球光晕特效左", gameObject);
                App.Main.EffectManager.HideHolders("礼物球光晕特效右", gameObject);
                App.Main.EffectManager.HideHolders("礼物球光晕特效", gameObject);
            });
        }

        /// <summary>
        /// 播放动画
        /// </summary>
        private void PlayAnimState(string stateName)
        {
            Anim.SetTrigger(stateName);
        }

        /// <summary>
        /// 停止移动
        /// </summary>
        public void StopMove()
        {
            _moveT?.Pause();
        }

        /// <summary>
        /// 继续移动
        /// </summary>
        public void ContinueMove()
        {
            _moveT?.PlayForward();
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Anim = BaseView.FindObject("汉字新字教学@礼物球_NOani_0", transform).GetComponent<Animator>();
        }

        public void FindOutside(Transform outParent)
        {
        }
    }
}
