/*
 * Drives one pooled shooting target: a character model that rises into view, may slide sideways,
 * and reacts when it is hit. InitFixedPosTarget, InitMoveTarget and InitEndTarget each reset the
 * object through ResetCommonMethod and then start their own DOTween motion. Unhit targets leave
 * through NoWearHideMethod, and hit ones go through WearHat. Both paths end in HideEvent, which
 * resets the transform, notifies the owner through the removal callback and returns the object to
 * the pool. _hatsType == None marks a target that has not been hit yet, and every new motion first
 * kills the transform's tweens.
 */
using System;
using ILRuntime.Redstone;
using UnityEngine;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5343
{
    /// <summary>
    /// 射击目标部件
    /// </summary>
    public class ShootTargetWidget : ItemInPoolBaseWidget
    {
        /// <summary>
        /// 帽子三件套
        /// </summary>
        private GameObject[] _hats;

        /// <summary>
        /// 是否为步骤一的引导
        /// </summary>
        private bool _isGuideOne = false;

        /// <summary>
        /// 帽子类型
        /// </summary>
        private Qian_HatsType _hatsType = Qian_HatsType.None;

        /// <summary>
        /// 移动时间
        /// </summary>
        private float _moveTime = 2;

        /// <summary>
        /// 移动范围
        /// </summary>
        private float _moveXDis = 6.4f;

        /// <summary>
        /// 移出列表回调
        /// </summary>
        private Action<ShootTargetWidget> _removeListAC;

        /// <summary>
        /// 动画对象
        /// </summary>
        private Animator _anim;

        /// <summary>
        /// 碰撞器
        /// </summary>
        private Collider _collider;

        /// <summary>
        /// 穿帽子特效
        /// </summary>
        private GameObject _wearEff;


        /// <summary>
        /// 讲话特效
        /// </summary>
        private GameObject _characterEffect;

        /// <summary>
        /// 文字特效
        /// </summary>
        private CharacterEffectWidget _characterEffectWidget;

        /// <summary>
        /// 讲话的特效obj
        /// </summary>
        public GameObject CharacterEffect { get; set; }

        protected ShootTargetWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        protected override void Initialize()
        {
            base.Initialize();

            //初始化各种组件
            _anim = transform.GetChild(0).GetComponent<Animator>();
            _collider = transform.GetComponent<Collider>();
            CharacterEffect = BaseView.FindObject("CharacterEffect", this.transform);

            // This assumes a fixed child layout under the Animator object: children 2–4 are the
            // three hats, and child 1's child 1 is the hat-wearing effect.
            _hats = new GameObject[3];
            _hats[0] = _anim.transform.GetChild(2).gameObject;
            _hats[1] = _anim.transform.GetChild(3).gameObject;
            _hats[2] = _anim.transform.GetChild(4).gameObject;

            _wearEff = _anim.transform.GetChild(1).GetChild(1).gameObject;
        }

        /// <summary>
        /// 初始讲话特效
        /// </summary>
        /// <param name="character"></param>
        public void LoadCharacterEffect(string character, int characterType)
        {
            // The effect prefab is loaded synchronously through .Result and instantiated only once
            // per widget, so a reused widget keeps its first character text and later calls only
            // recolour it.
            if (_characterEffect == null)
            {
                CharacterEffect.SetActive(true);
                var effectPerfab = AppCore.Res.Load<GameObject>("_segment#interaction/prefab/charactereffect.prefab").Result;
                _characterEffect = UnityEngine.Object.Instantiate(effectPerfab, CharacterEffect.transform);
                _characterEffectWidget = AddWidget<CharacterEffectWidget>(_characterEffect.transform);
                _characterEffectWidget.GetCharacterEffect(character, CharacterEffectType.叠字);
            }


            if (_characterEffectWidget != null)
            {
                // Values 0–3 pick 黄色, 橙色, 蓝色 and 粉色 in that order, and any other value, for
                // example 5, gives 深紫色; the outline is white in every case.
                switch (characterType)
                {
                    case 0:
                        _characterEffectWidget.SetFaceColor(ColorType.黄色);
                        _characterEffectWidget.SetOutLineColor(Color.white);
                        break;
                    case 1:
                        _characterEffectWidget.SetFaceColor(ColorType.橙色);
                        _characterEffectWidget.SetOutLineColor(Color.white);
                        break;
                    case 2:
                        _characterEffectWidget.SetFaceColor(ColorType.蓝色);
                        _characterEffectWidget.SetOutLineColor(Color.white);
                        break;
                    case 3:
                        _characterEffectWidget.SetFaceColor(ColorType.粉色);
                        _characterEffectWidget.SetOutLineColor(Color.white);
                        break;
                    default:
                        _characterEffectWidget.SetFaceColor(ColorType.深紫色);
                        _characterEffectWidget.SetOutLineColor(Color.white);
                        break;
                }
                // The effect stays hidden until PlayCharacterEFandAudio toggles it on.
                _characterEffect.SetActive(false);
            }


        }
        /// <summary>
        /// 播放对白动画
        /// </summary>
        public void SetAnim(string actName)
        {
            _anim.SetTrigger(actName);
        }
        /// <summary>
        /// 初始化固定位置的目标-指导课程时
        /// </summary>
        /// <param name="originTF"></param>
        /// <param name="action"></param>
        /// <param name="isGuide"></param>
        public void InitFixedPosTarget(Transform originTF, Action<ShootTargetWidget> action, bool isGuide = false)
        {
            _isGuideOne = isGuide;
            ResetCommonMethod(originTF, action);
            // Rises from y = -2 to 0 in 0.5 s; SetLink ties the tween to the GameObject's
            // lifetime, and only guide targets play Speak when they arrive.
            transform.DOLocalMoveY(0, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
            {

                if (_isGuideOne)
                {
                    _anim.SetTrigger("Speak");
                }

            }).SetLink(gameObject);
        }
        /// <summary>
        /// 初始化移动的目标
        /// </summary>
        /// <param name="originTF"></param>
        /// <param name="moveTime"></param>
        /// <param name="isToLeft"></param>
        /// <param name="action"></param>
        public void InitMoveTarget(Transform originTF, float moveTime, bool isToLeft, Action<ShootTargetWidget> action)
        {
            _isGuideOne = false;
            ResetCommonMethod(originTF, action);
            _moveTime = moveTime;
            // The distance is reset to 6.4 on every call because an earlier use may have left it
            // negated; isToLeft == false gives a target x of -6.4.
            _moveXDis = 6.4f;
            if (isToLeft == false)
            {
                _moveXDis = -_moveXDis;
            }
            ShowMethod();


        }
        /// <summary>
        /// 重置方法
        /// </summary>
        /// <param name="originTF"></param>
        /// <param name="action"></param>
        private void ResetCommonMethod(Transform originTF, Action<ShootTargetWidget> action)
        {
            // Kills any tweens left from the previous pooled use, then parks the target at local y
            // = -2, the starting point for every entry tween.
            transform.DOKill();
            transform.SetParent(originTF);
            //重置位置
            transform.localPosition = new Vector3(0, -2, 0);
            gameObject.SetActive(true);
            transform.localScale = Vector3.one;

            //碰撞
            _collider.enabled = true;
            //帽子显示重置
            _hatsType = Qian_HatsType.None;
            HideAllHats();
            _removeListAC = action;


        }
        /// <summary>
        /// 进入结算画面
        /// </summary>
        /// <param name="originTF"></param>
        public void InitEndTarget(Transform originTF, Qian_HatsType hatsType)
        {
            _isGuideOne = false;
            // The null callback means HideEvent notifies no list for an end target, and the hat
            // shown here leaves _hatsType at None.
            ResetCommonMethod(originTF, null);
            //显示帽子
            WearHatType(hatsType);


            transform.DOLocalMoveY(0, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
            {
                SetAnim("Speak");

            }).SetLink(gameObject);



        }
        /// <summary>
        /// 显示操作
        /// </summary>
        public void ShowMethod(bool isSnap = true)
        {
            transform.DOKill();
            if (isSnap)
            {
                //进入
                transform.DOLocalMoveY(0, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    transform.DOLocalMoveX(_moveXDis, _moveTime).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        NoWearHideMethod();
                    }).SetLink(gameObject);
                }).SetLink(gameObject);
            }
            else
            {
                // Without isSnap, no motion starts, because the tweens were just killed; only the
                // scale is restored.
                transform.localScale = new Vector3(1, 1, 1);
            }


        }
        /// <summary>
        /// 穿帽子已经出界之后
        /// </summary>
        public void AddSpeadMethod()
        {
            transform.DOKill();
            // Continues to the same edge at a fixed speed of 1.83 units per second. For example,
            // from x = 0 to 6.4 the move takes 6.4 / 1.83 ≈ 3.5 s, whatever _moveTime was.
            float valueFixedPosDis = System.Math.Abs(transform.localPosition.x - _moveXDis);
            transform.DOLocalMoveX(_moveXDis, System.Math.Abs(valueFixedPosDis) / 1.83f).SetEase(Ease.Linear).OnComplete(() =>
            {
                NoWearHideMethod();
            }).SetLink(gameObject);
        }

        #region 隐藏部分


        /// <summary>
        /// 没穿帽子-超过移动边界
        /// </summary>
        public void NoWearHideMethod()
        {
            transform.DOKill();
            // The collider is turned off before the 0.5 s drop back to y = -2, so a leaving target
            // can no longer be hit.
            _collider.enabled = false;
            //退出
            transform.DOLocalMoveY(-2, 0.5f).OnComplete(() =>
            {
                HideEvent();
            }).SetLink(gameObject);
        }
        /// <summary>
        /// 不在画面内
        /// </summary>
        private void HideEvent()
        {
            transform.DOKill();


            //将Box的位置归零
            transform.localScale = new Vector3(1, 1, 1);
            transform.localPosition = new Vector3(0, -2, 0);
            // Child 0 must be rescaled because WearHat shrinks it to zero.
            transform.GetChild(0).localScale = new Vector3(1, 1, 1);
            App.Main.EffectManager.HideHolders("带中帽子", _wearEff);
            App.Main.EffectManager.HideHolders("通用变身效果", this.gameObject);
            _moveXDis = 6.4f;


            // The object is deactivated right after, so the removal callback and Recycle run once
            // per visible cycle; a later HideEvent on the inactive object only repeats the resets.
            if (this.gameObject.activeSelf)
            {
                _removeListAC?.Invoke(this);
                Recycle();
                gameObject.SetActive(false);
            }

        }

        /// <summary>
        /// 隐藏所有帽子
        /// </summary>
        public void HideAllHats()
        {
            for (int i = 0; i < _hats.Length; i++)
            {
                _hats[i].SetActive(false);
            }
        }
        #endregion


        /// <summary>
        /// 被射中
        /// </summary>
        public void WearHat(Qian_HatsType hatsType, TweenCallback callback = null)
        {
            // Only the first hit counts: the hat type is recorded and the collider is disabled at
            // once.
            if (_hatsType == Qian_HatsType.None)
            {
                Audio.Sound.Play("z_0x5343.seg/audio/sound/sfxcgxzqian03402.ogg");

                _collider.enabled = false;
                _hatsType = hatsType;
                //显示帽子
                HideAllHats();
                WearHatType(hatsType);
                App.Main.EffectManager.ShowHolders("带中帽子", _wearEff);
                // The particle renderer borrows the mesh of the hat at index (int)hatsType, so the
                // burst takes the shape of the worn hat.
                _wearEff.transform.GetChild(0).Find("effect/Eff_maozi").GetComponent<ParticleSystemRenderer>().mesh = _hats[(int)hatsType].GetComponent<SkinnedMeshRenderer>().sharedMesh;
                //开局穿帽子动画
                _anim.SetTrigger("Happy");
                //等一点，让动作播放一下
                RefSObject.Invoke(() =>
                {
                    // After 0.5 s the transform continues only if no reset has set the type back
                    // to None in the meantime. It shrinks child 0 to zero in 0.3 s, plays the
                    // character effect, and calls HideEvent 1 s later, about 1.8 s after the hit.
                    if (_hatsType != Qian_HatsType.None)
                    {
                        transform.DOKill();
                        App.Main.EffectManager.ShowHolders("通用变身效果", this.gameObject);
                        //播放讲话音效，播放讲话特效
                        transform.GetChild(0).DOScale(Vector3.zero, 0.3f).OnComplete(() =>
                        {
                            PlayCharacterEFandAudio();
                            RefSObject.Invoke(HideEvent, 1f);
                        }).SetLink(transform.GetChild(0).gameObject);

                    }

                }, 0.5f);

            }


        }

        public void PlayCharacterEFandAudio()
        {
            // Toggling the effect off and then on restarts it; LoadCharacterEffect must have run
            // first, or _characterEffect is null here.
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            _characterEffect.SetActive(false);
            _characterEffect.SetActive(true);
            //由于技术原因，需要单独处理一遍，让特效始终朝向相机
            Camera cam = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
            // The effect's rotation is copied from the scene camera so that it faces the camera.
            _characterEffect.transform.rotation = cam.transform.rotation;
        }




        /// <summary>
        /// 显示对应帽子
        /// </summary>
        /// <param name="hatsType"></param>
        private void WearHatType(Qian_HatsType hatsType)
        {
            // None, or any other unlisted value, shows no hat. Callers hide the hats first,
            // WearHat directly and InitEndTarget through ResetCommonMethod, so only one hat is
            // visible.
            switch (hatsType)
            {
                case Qian_HatsType.Pink:
                    _hats[0].SetActive(true);
                    break;
                case Qian_HatsType.Blue:
                    _hats[1].SetActive(true);
                    break;
                case Qian_HatsType.Yellow:
                    _hats[2].SetActive(true);
                    break;

            }
        }

    }
}
