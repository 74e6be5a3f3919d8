/*
 * Controls a launcher that slides its parent between an off-screen anchor and an on-screen anchor
 * and sweeps left and right about local Y. It also fires a shoot animation with a delayed
 * callback. FindOutside must run before InitEjector, because InitEjector snaps the parent to OriTF
 * and registers Update. StartRotate turns on the sweep that Update advances each frame. ExitScreen
 * stops the sweep, zeroes the rotation, moves back and then cancels the update registration.
 */
using System.Linq.Expressions;
using UnityEngine;
using App.Main;
using ILRuntime.Redstone;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5929
{
    /// <summary>
    /// 竹蜻蜓发射器发射器_旋转Widget
    /// </summary>
    public class EjectorRotate_Widget : BaseWidgetWithSObject
    {

        public Transform OriTF { get; private set; }//原始位置
        public Transform ScreenTF { get; private set; }//屏幕位置

        public Transform ShootElfTF { get; private set; }//发射位置

        public Animator Anim { get; private set; }//动画控制器

        TransformCommonMethodWidget _ejectorParentW;//发射器父物体Widget

        [Header("旋转角度")]
        readonly float _limitRotate = 55f;

        [Header("旋转速度")]
        float[] _rotateSpeed = { 25f, 15f };

        public bool isNorSpeed = true;//是否是正常速度

        public bool isStartRotate;//是否开始旋转

        int _level;

        float _limitLeftRotate;//左限制角度

        float _limitRightRotate;//右限制角度
        bool _isLeft = true;//是否向左旋转
        /// <summary>
        /// Kept in the range -180 to 180, so it can be compared with limits that may be negative.
        /// </summary>
        float _currentRotateY;//当前旋转角度
        ITimeHandler _updateHandler;//Update计时器

        public void InitEjector()
        {
            _ejectorParentW = AddWidget<TransformCommonMethodWidget>(transform.parent);
            // The parent starts at the off-screen anchor, so OriTF must already be found.
            _ejectorParentW.transform.position = OriTF.position;
            _updateHandler = ChineseCharacterUtility.AddUpdate(RefSObject, Update);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            ChineseCharacterUtility.CancelUpdate(_updateHandler);
        }

        /// <summary>
        /// 进入屏幕
        /// </summary>
        public void EnterScreen(float time,TweenCallback callback)
        {
            // Kills any move in progress, so an earlier enter or exit cannot pull against this
            // one.
            _ejectorParentW.DOKill();
            _ejectorParentW.DoChangeToTarget(ScreenTF, time, () =>
            {
                callback?.Invoke();
            });
        }

        /// <summary>
        /// 退出屏幕
        /// </summary>
        public void ExitScreen(float time,TweenCallback callback)
        {
            // The sweep stops first, so Update does not turn the launcher while the rotation tween
            // returns it to zero.
            isStartRotate = false;
            _ejectorParentW.DOKill();
            transform.DOLocalRotate(Vector3.zero, 0.3f).OnComplete(() =>
            {
                _ejectorParentW.DoChangeToTarget(OriTF, time, () =>
                {
                    callback?.Invoke();
                    // Once the update is cancelled, StartRotate alone will not move the launcher
                    // again until InitEjector registers Update anew.
                    ChineseCharacterUtility.CancelUpdate(_updateHandler);
                });
            }).SetLink(gameObject);
        }

        /// <summary>
        /// 开始左右旋转
        /// </summary>
        /// <param name="level"></param>
        public void StartRotate(int level)
        {
            isStartRotate = true;
            // Each sweep starts leftward at normal speed. The limits are centered on the current
            // angle, so from 0 they are -55 and 55.
            _isLeft = true;
            SetChangeLevel(true);
            _currentRotateY = transform.localEulerAngles.y;
            _limitLeftRotate = transform.localEulerAngles.y - _limitRotate;
            _limitRightRotate = transform.localEulerAngles.y + _limitRotate;
        }

        public void SetChangeLevel(bool isNormal)
        {
            isNorSpeed = isNormal;
            if (isNorSpeed)
            {
                _level = 0;
            }
            else
            {
                _level = 1;
            }
        }

        /// <summary>
        /// 播放发射动画
        /// </summary>
        /// <param name="callback"></param>
        public void ShootElfAnim(TweenCallback callback)
        {
            // The callback fires 0.1 seconds after the trigger through a timer tied to RefSObject,
            // not when the animation ends.
            Anim.SetTrigger("Shoot");
            Audio.Sound.Play("z_0x5929.seg/audio/sound/sfxcgxztian09301.ogg");
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                callback?.Invoke();
            }, 0.1f);
        }

        void Update(float t)
        {
            if (isStartRotate)
            {
                if (_isLeft && _currentRotateY > _limitLeftRotate)
                {
                    // The left and right blocks run one after another in the same frame, so the
                    // frame that reaches a limit may already step back the other way.
                    transform.localEulerAngles -= new Vector3(0f, Time.deltaTime * _rotateSpeed[_level], 0f);
                    _currentRotateY = transform.localEulerAngles.y;
                    // localEulerAngles gives values from 0 to 360. Stepping left from 0 gives
                    // about 359.6, and this turns it into -0.4, which can reach the -55 limit. At
                    // 25 degrees per second, a full 110-degree sweep takes 4.4 seconds.
                    if (_currentRotateY > 180f)
                    {
                        _currentRotateY -= 360f;
                    }
                    if (_currentRotateY <= _limitLeftRotate)
                    {
                        _isLeft = false;
                    }
                }
                if (!_isLeft && _currentRotateY < _limitRightRotate)
                {
                    transform.localEulerAngles += new Vector3(0f, Time.deltaTime * _rotateSpeed[_level], 0f);
                    _currentRotateY = transform.localEulerAngles.y;
                    if (_currentRotateY > 180f)
                    {
                        _currentRotateY -= 360f;
                    }
                    if (_currentRotateY >= _limitRightRotate)
                    {
                        _isLeft = true;
                    }
                }
            }
        }

        protected EjectorRotate_Widget(UnityEngine.Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // The shoot point and the Animator are found by fixed paths under this transform. A
            // renamed node breaks the lookup.
            ShootElfTF= BaseView.FindObject("汉字新字教学@发射器_汉字天_发射/新字教学-发射器_1/新字教学-发射器_2/新字教学-发射器_3/新字教学-发射器_7/新字教学-发射器_8/新字教学-发射器_9/ShootTarget", transform).transform;
            Anim = BaseView.FindObject("汉字新字教学@发射器_汉字天_发射", transform).GetComponent<Animator>();
        }

        public void FindOutside(Transform outParent)
        {
            // The anchors live outside the launcher, under the given parent, and both must exist
            // before InitEjector or the screen moves run.
            OriTF = BaseView.FindObject("天_小游戏/OrigPos", outParent).transform;
            ScreenTF = BaseView.FindObject("天_小游戏/ScreenPos", outParent).transform;
        }
    }
}
