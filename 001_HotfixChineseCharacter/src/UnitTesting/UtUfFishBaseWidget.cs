/*
 * Drives one swimming fish in the underwater fishing game. A NavMeshAgent on the root moves along
 * the navmesh, while a separate fish transform, reparented beside the root in Initialize, copies
 * the root's position and turns smoothly toward a look point on each MoveUpdate. A word label
 * follows the fish at a fixed offset and angle. It scales in when a word is set, and only after
 * that does it forward clicks to the registered callback. SetTarget starts a swim, and MoveUpdate
 * sends a notification once the agent arrives. StopSwimming swaps the agent for an obstacle, and
 * ResetFish restores the model pose and speeds.
 */
using App.Main;
using System.Collections;
using System;
using Hotfix;
using UnityEngine;
using static Hotfix.Audio;
using DG.Tweening;
using UnityEngine.AI;
using ILRuntime.Redstone;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;
using System.Collections.Generic;
using ILRuntime.Redstone.UGUIProxies;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.UnitTesting
{


    public class UtUfFishBaseWidget : BaseWidget
    {
        /// <summary>
        /// Animator trigger names used by PlayStruggleAnimation and PlayEscapeAnimation.
        /// </summary>
        protected readonly string _catchStr = "Catch";
        protected readonly string _escape = "Escape";
        public string Word { get { return _word; } }
        public Transform Target { get { return _target; } }
        /// <summary>
        /// _isSwimming gates MoveUpdate, _isFinding makes the arrival notification fire once per
        /// SetTarget, and _canClick gates OnClickItem.
        /// </summary>
        protected bool _isSwimming = false;
        protected bool _isFinding = false;
        protected bool _canClick = false;

        /// <summary> 朝向世界惯向量 </summary>
        protected Vector3 _lookAtWorldUp = Vector3.forward;
        /// <summary>
        /// The point the fish turns toward in MoveUpdate. Initialize seeds it one unit ahead of the
        /// root, and SetTarget places it beyond the target by mirroring the root through it. For
        /// example, a root at (0,0,0) and a target at (2,0,0) give (4,0,0), so the fish keeps
        /// facing its travel direction on arrival.
        /// </summary>
        Vector3 _tempPos;
        private Vector3 _oriFishModelPos;
        private Vector3 _oriFishModelAngle;
        private Vector3 _oriWordAngle;
        private Vector3 _oriWordOffset;
        private float _oriSpeed;
        private float _oriAngularSpeed;
        private AnimationCurve _clickCurve;
        /// <summary>
        /// Resting scale of the word label; ShowRightOrErrorIcon scales back to this, and
        /// UpdateWord uses the same 0.55.
        /// </summary>
        private Vector3 _wordTrOrginScale = new Vector3(0.55f, 0.55f, 0.55f);
        Action<UtUfFishBaseWidget> _clickCallback;
        protected string _word;
        private Transform _target;
        private Transform _rightOrErrorIcon;
        private Sprite _rightSprite;
        private Sprite _errorSprite;
        private bool _isIconShow;

        #region 模型组件
        public Transform fish;
        public Transform fishModel;
        protected Animator _fishAnimator;
        protected Transform _point;
        protected NavMeshAgent _navAgent;
        private NavMeshObstacle _obstacle;
        private Transform _wordTran;
        private SpriteRenderer _wordSpriteRenderer;
        private TMP_Text _text;
        #endregion


        public GameObject _flytowaterEffect;
        protected UtUfFishBaseWidget(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {

            _navAgent = transform.GetComponent<NavMeshAgent>();
            _obstacle = transform.GetComponent<NavMeshObstacle>();
            _point = FindObject("旋转模拟点", transform).transform;
            fish = FindObject("鱼", transform).transform;
            fishModel = FindObject("鱼/模型", transform).transform;
            _fishAnimator = fishModel.GetComponent<Animator>();
            _wordTran = FindObject("字", transform).transform;
            _wordSpriteRenderer = _wordTran.GetComponent<SpriteRenderer>();
            _text = FindObject("Text", _wordTran).GetComponent<TMP_Text>();

            _flytowaterEffect = FindObject("鱼/模型/鱼飞入桶特效", transform);
        }
        protected override void Initialize()
        { //初始化时进行一些必要的设置
            // Detaching the fish lets the root move with the agent while the fish's rotation is
            // smoothed separately in MoveUpdate.
            fish.SetParent(transform.parent); //保证_fish的父节点是_transform Model的父节点
            _tempPos = transform.position + transform.forward;
            _oriFishModelPos = fishModel.localPosition;
            _oriFishModelAngle = fishModel.localEulerAngles;
            // These base speeds are what ResetFish restores after SetTarget has multiplied them.
            _oriSpeed = _navAgent.speed;
            _oriAngularSpeed = _navAgent.angularSpeed;
            // World-space offset and angle of the label relative to the fish. MoveUpdate reapplies
            // both each call, so the label keeps its pose while the fish turns.
            _oriWordOffset = _wordTran.position - fish.position;
            _oriWordAngle = _wordTran.eulerAngles;



            _rightOrErrorIcon = _wordTran.transform.Find("对错图标");

            // The right/wrong icon is optional; when present it starts hidden at zero scale,
            // slightly in front of the label on local z.
            if (_rightOrErrorIcon != null)
            {
                _rightOrErrorIcon.localScale = Vector3.zero;
                _rightOrErrorIcon.localPosition = new Vector3(0, 0, -0.1f);
            }


            // Both the fish body and the label forward clicks to OnClickItem; OnDispose removes
            // the same pair.
            fish.gameObject.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.PointerClick, OnClickItem));
            _wordTran.gameObject.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.PointerClick, OnClickItem));
        }
        protected override void OnDispose()
        {
            fish.gameObject.UnHandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.PointerClick, OnClickItem));
            _wordTran.gameObject.UnHandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.PointerClick, OnClickItem));
        }

        /// <summary> 设置点击回调 </summary>
        public void SetClickCallback(Action<UtUfFishBaseWidget> callback)
        {
            _clickCallback = callback;
        }
        /// <summary> 更新显示的文字 </summary>
        public void UpdateWord(string word)
        {
            // A null or empty word is ignored, leaving the current word and click state unchanged.
            if (string.IsNullOrEmpty(word))
            {
                return;
            }
            _word = word;
            _text.text = word;
            // Clicks stay blocked until the 0.5 s scale-in completes. DOKill stops any running
            // label tween first, so an earlier tween cannot finish later and re-enable clicking.
            _canClick = false;
            _wordSpriteRenderer.color = Color.white;
            ShortcutExtensions.DOKill(_wordTran);
            if (!_wordTran.gameObject.activeInHierarchy)
            {
                _wordTran.gameObject.SetActive(true);
            }

            // Any shown right/wrong icon is hidden and the text restored, so the new word is
            // visible.
            if (_isIconShow)
            {
                _rightOrErrorIcon.localScale = Vector3.zero; _text.transform.localScale = Vector3.one;
                _isIconShow = false;
            }

            _wordTran.localScale = Vector3.zero;
            _wordTran.DOScale(0.55f, 0.5f).OnComplete(() =>
            {
                _canClick = true;
            }).SetLink(_wordTran.gameObject);
        }
        public void HideWord()
        {
            ShortcutExtensions.DOKill(_wordTran);
            // _canClick is left as it is; the label shrinks to zero over 0.5 s and clears the icon
            // state once that finishes.
            _wordTran.DOScale(0, 0.5f).OnComplete(() =>
            {
                if (_isIconShow)
                {
                    _rightOrErrorIcon.localScale = Vector3.zero; _text.transform.localScale = Vector3.one;
                    _isIconShow = false;
                }
            }).SetLink(_wordTran.gameObject);
        }
        public void SetActive(bool isActive)
        {
            gameObject.SetActive(isActive);
            fish.gameObject.SetActive(isActive);
        }
        /// <summary> 设置位置 </summary>
        public void SetPosition(Vector3 pos)
        {
            transform.position = pos;
            fish.position = pos;
        }
        /// <summary> 设置是否可以点击 </summary>
        public void SetCanClick(bool canClick)
        {
            _canClick = canClick;
        }
        public void WordTranDoScale(bool isRight)
        {
            // The click curve is fetched once and cached; without ComplexData a constant-zero
            // curve is used instead.
            if (_clickCurve == null)
            {
                if (AppCore.ComplexData != null)
                {
                    _clickCurve = AppCore.ComplexData.GetCurve(AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy").clickCurve);
                }
                else
                {
                    _clickCurve = AnimationCurve.Constant(0, 1, 0);
                }
            }
            // Colors the label green for right or red for wrong, then grows it to 0.7 over 0.2 s,
            // eased by the click curve.
            if (isRight)
            {
                _wordSpriteRenderer.color = new Color32(132, 210, 93, 255);
            }
            else
            {
                _wordSpriteRenderer.color = new Color32(252, 134, 134, 255);
            }
            _wordTran.DOScale(0.7f, 0.2f).SetEase(_clickCurve).SetLink(_wordTran.gameObject);
        }

        public void OnClickItem(PointerEventData eventData)
        {
            // Clicks are ignored while the label is scaling in or after SetCanClick(false).
            if (!_canClick)
            {
                return;
            }
            _clickCallback?.Invoke(this);
        }
        /// <summary> 设置目标位置，让鱼游向目标 </summary>
        /// <param name="target">目标位置</param>
        /// <param name="speedMultiplier">速度倍率</param>
        public void SetTarget(Transform target, float speedMultiplier = 1)
        {
            _target = target;

            // 确保 NavMeshAgent 可用
            if (!_navAgent.enabled) _navAgent.enabled = true;
            // The agent and obstacle are kept mutually exclusive, so starting a swim turns the
            // obstacle off.
            if (_obstacle.enabled) _obstacle.enabled = false;

            // 设置目标
            _navAgent.speed *= speedMultiplier;
            _navAgent.angularSpeed *= speedMultiplier;
            _navAgent.SetDestination(_target.position);

            _tempPos = _target.position + (_target.position - transform.position);
            _isSwimming = true;
            _isFinding = true;
        }

        /// <summary> 重置鱼的状态 </summary>
        /// <param name="isHideFish">是否隐藏鱼</param>
        public void ResetFish(bool isHideFish)
        {
            _target = null;
            if (isHideFish)
            {
                SetActive(false);
            }
            fishModel.SetParent(fish);
            fishModel.localPosition = _oriFishModelPos;
            fishModel.localEulerAngles = _oriFishModelAngle;
            fishModel.localScale = Vector3.one;
            // These assignments restore the values captured in Initialize, undoing any multiplier
            // from SetTarget.
            _navAgent.speed = _oriSpeed;
            _navAgent.angularSpeed = _oriAngularSpeed;
        }
        /// <summary>
        /// 用于LateUpadte
        /// </summary>
        public void MoveUpdate()
        {
            if (!_isSwimming)
            {
                return;
            }
            _point.LookAt(_tempPos, _lookAtWorldUp);
            // The turn step uses the agent's angularSpeed, so a speed multiplier from SetTarget
            // also speeds up turning.
            fish.rotation = Quaternion.RotateTowards(fish.rotation, _point.rotation, _navAgent.angularSpeed * Time.fixedDeltaTime);
            // The fish copies the root's position, which the agent moves.
            fish.position = transform.position;
            _wordTran.eulerAngles = _oriWordAngle;
            _wordTran.position = fish.position + _oriWordOffset;
            // Arrival is tested only after the path is computed, because remainingDistance is not
            // meaningful while pathPending. Within 0.1 units the flag clears, and the notification
            // carries this fish.
            if (_isFinding && !_navAgent.pathPending && _navAgent.remainingDistance < 0.1f)
            {
                _isFinding = false;
                AppCore.Facade.SendNotification("unittestingunderseafishingcmds_fish_get_target", this);
            }
        }
        /// <summary> 停止游动 </summary>
        public void StopSwimming()
        {
            // Disabling the agent freezes the root, and enabling the obstacle makes other agents
            // route around it.
            _isSwimming = false; _isFinding = false;
            _navAgent.enabled = false;
            _obstacle.enabled = true;
        }
        /// <summary> 面向极杆 </summary>
        public virtual bool LookAtPole(Vector3 pos)
        {
            // Turns at twice the agent's angular speed per frame. Returns true once the fish's
            // forward is within 5 degrees of the direction to pos.
            _point.LookAt(pos, _lookAtWorldUp);
            fish.rotation = Quaternion.RotateTowards(fish.rotation, _point.rotation, _navAgent.angularSpeed * 2 * Time.deltaTime);
            return Vector3.Angle(fish.forward, pos - fish.position) < 5;
        }
        /// <summary> 播放挣扎动画 </summary>
        public void PlayStruggleAnimation()
        {
            _fishAnimator?.SetTrigger(_catchStr);
        }
        /// <summary> 播放逃跑动画 </summary>
        public void PlayEscapeAnimation()
        {
            _fishAnimator?.SetTrigger(_escape);
        }

        /// <summary> 设置初始朝向 </summary>
        public void SetInitialOrientation(Vector3 direction)
        {
            _tempPos = transform.position + direction;
            _point.LookAt(_tempPos, _lookAtWorldUp);
            fish.rotation = _point.rotation;
        }

        /// <summary>
        /// The default escape just waits one frame; UtUfSquidWidget overrides it.
        /// </summary>
        public virtual IEnumerator Escape(UtUfDuobaoWidget duobao)
        {
            yield return null;
        }
        public async void ShowRightOrErrorIcon(bool right)
        {
            // Disposal is checked again after each await, since the widget may be disposed while a
            // sprite loads.
            if (IsDisposed)
                return;
            if (_rightOrErrorIcon == null) return;
            Sprite icon = null;
            // Each sprite is loaded once and cached. A load that yields null returns early and
            // leaves the icon unchanged.
            if (right && _rightSprite == null)
            {
                var res = await AppCore.Res.LoadAsync<Sprite>("unittestingcommon.seg/ui/resui/正确.png", Token, ReleasePolicy.PermanentCache);
                icon = res.Result;
                if (IsDisposed || icon == null)
                    return;
                _rightSprite = icon;
            }
            else if (!right && _errorSprite == null)
            {
                var res = await AppCore.Res.LoadAsync<Sprite>("unittestingcommon.seg/ui/resui/错误.png", Token, ReleasePolicy.PermanentCache);
                icon = res.Result;
                if (IsDisposed || icon == null)
                    return;
                _errorSprite = icon;

            }
            _rightOrErrorIcon.GetComponent<SpriteRenderer>().sprite = right ? _rightSprite : _errorSprite;
            // The text is hidden by zero scale and the icon shown at 0.6. The label then scales to
            // its resting size, and clicking is re-enabled when that finishes.
            _text.transform.localScale = Vector3.zero;

            _rightOrErrorIcon.localScale = new Vector3(0.6f, 0.6f, 0.6f);
            _isIconShow = true;
            _wordTran.DOScale(_wordTrOrginScale, 0.5f).OnComplete(() =>
            {
                SetCanClick(true);

            }).SetLink(_wordTran.gameObject);
        }

        public void HideWordTran()
        {
            _wordTran.gameObject.SetActive(false);
        }
        public void StopWordTranAction()
        {
            _wordTran.DOKill();
        }

        /// <summary>
        /// Each pulse grows the label to pulseScale times its current scale and back, each half
        /// taking duration/2. With the defaults that is 0.15 s up to 1.2x and 0.15 s down, once.
        /// The base scale is read after DOKill, so a label caught mid-animation pulses around that
        /// partial scale.
        /// </summary>
        public void PlayWordTranPulseAnimation(float pulseScale = 1.2f, float duration = 0.3f, int pulses = 1)
        {
            if (_wordTran == null)
                return;

            // 停止之前的动画，避免动画叠加
            ShortcutExtensions.DOKill(_wordTran);

            // 保存原始缩放
            Vector3 originalScale = _wordTran.localScale;

            // 创建脉冲动画序列
            Sequence pulseSequence = DOTween.Sequence();

            // 按照指定的脉冲次数添加动画
            for (int i = 0; i < pulses; i++)
            {
                // 放大动画
                pulseSequence.Append(_wordTran.DOScale(originalScale * pulseScale, duration / 2).SetEase(Ease.OutSine));
                // 恢复原始大小动画
                pulseSequence.Append(_wordTran.DOScale(originalScale, duration / 2).SetEase(Ease.InSine));
            }

            pulseSequence.SetLink(_wordTran.gameObject);
        }
    }


}
