/*
 * Drives one fish that a NavMeshAgent steers toward a target, with a word label that can be
 * clicked while it is enabled. The visible fish transform is detached from the agent's transform.
 * Each MoveUpdate copies the agent's position onto it and turns it gradually, and it sends one
 * notification when the agent arrives. UpdateWord, HideWord, WordTranDoScale and
 * ShowRightOrErrorIcon animate the label and switch the _canClick gate that OnClickItem checks
 * before calling the registered callback. Subclasses override Escape to move and hide the model,
 * and ResetFish restores the model's saved local pose afterwards. Initialize uses fields set by
 * InitFinder, so InitFinder must run first.
 */
using System;
using System.Collections;
using App.Main;
using DG.Tweening;
using ILRuntime.Redstone;
using ILRuntime.Redstone.UGUIProxies;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class UtCfFishBaseWidget : BaseWidget
    {
        // 是否开始游动
        protected bool _isSwimming;
        // 是否开始寻找目标
        protected bool _isFinding;
        // 是否可以点击
        protected bool _canClick;
        
        /// <summary>
        /// Point the fish turns to face in MoveUpdate. It starts one unit ahead of the widget.
        /// SetTarget moves it past the target by the same distance again: with the widget at
        /// (0,0,0) and the target at (2,0,0) it becomes (4,0,0), so the fish still has a point
        /// ahead of it when it reaches the target.
        /// </summary>
        private Vector3 _tempPos;
        /// <summary>
        /// The saved model pose lets ResetFish undo what Escape does to the model (detaching,
        /// moving and rotating it).
        /// </summary>
        private Vector3 _oriFishModelPos;
        private Vector3 _oriFishModelAngle;
        private Vector3 _oriWordAngle;
        /// <summary>
        /// World-space offset from the fish to the label, captured once, so that MoveUpdate can
        /// carry the label along without rotating it.
        /// </summary>
        private Vector3 _oriWordOffset;

        private AnimationCurve _clickCurve;
        private Action<UtCfFishBaseWidget> _clickCallback;

        /// <summary>
        /// Animator trigger names used by PlayStruggleAnimation and PlayEscapeAnimation.
        /// </summary>
        protected readonly string _catchStr = "Catch";
        protected readonly string _escape = "Escape";
        protected string _word;
        /// <summary>
        /// Up vector passed to every LookAt on _point. It is protected, so subclasses can change
        /// it.
        /// </summary>
        protected Vector3 _lookAtWorldUp = Vector3.forward;

        private Transform _target;
        /// <summary>
        /// Scale the label returns to after the right or wrong icon appears, the same 0.45 that
        /// UpdateWord tweens to.
        /// </summary>
        private Vector3 _wordTrOrginScale = new Vector3(0.45f, 0.45f, 0.45f);

        private Transform _rightOrErrorIcon;
        private Sprite _rightSprite;
        private Sprite _errorSprite;

        /// <summary>
        /// True while the icon replaces the label text. UpdateWord and HideWord check it to hide
        /// the icon and show the text again.
        /// </summary>
        private bool _isIconShow;

        public string Word
        {
            get { return _word; }
        }

        public Transform Target
        {
            get { return _target; }
        }

        public Transform fish;
        public Transform fishModel;
        protected Animator _fishAnimator;
        protected Transform _point;
        protected NavMeshAgent _navAgent;
        private NavMeshObstacle _obstacle;
        
        private Transform _wordTran;
        private SpriteRenderer _wordSpriteRenderer;
        private TMP_Text _text;

        protected UtCfFishBaseWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            // Making the fish a sibling of the widget stops the agent's own rotation from turning
            // it, so MoveUpdate controls its rotation alone.
            fish.SetParent(transform.parent);
            _tempPos = transform.position + transform.forward;
            _oriFishModelPos = fishModel.localPosition;
            _oriFishModelAngle = fishModel.localEulerAngles;
            _oriWordOffset = _wordTran.position - fish.position;
            _oriWordAngle = _wordTran.eulerAngles;
            // Looked up by child name under the label. It may be null, and ShowRightOrErrorIcon
            // checks for that.
            _rightOrErrorIcon = _wordTran.transform.Find("对错图标");
            if (_rightOrErrorIcon != null)
            {
                // The icon starts hidden at zero scale and sits slightly in front of the label
                // along local z.
                _rightOrErrorIcon.localScale = Vector3.zero;
                _rightOrErrorIcon.localPosition = new Vector3(0, 0, -0.1f);
            }
            // Click handlers are registered only when CheckIsAREnter is false. Otherwise the label
            // is hidden. OnDispose repeats the same check so that it unregisters exactly what was
            // registered.
            if (!AppCore.Facade.GetProxy<UnitTestingProxy>("UnitTestingProxy").CheckIsAREnter())
            {
                fish.gameObject.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.PointerClick, OnClickItem));
                _wordTran.gameObject.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.PointerClick, OnClickItem));
            }
            else
            {
                _wordTran.gameObject.SetActive(false);
            }
        }
        
        protected override void InitFinder()
        {
            _navAgent = transform.GetComponent<NavMeshAgent>();
            _obstacle = transform.GetComponent<NavMeshObstacle>();
            // Every later member depends on these lookups. fish and fishModel are public, but they
            // are overwritten here.
            _point = FindObject("旋转模拟点", transform).transform;
            fish = FindObject("鱼", transform).transform;
            fishModel = FindObject("鱼/模型", transform).transform;
            _fishAnimator = fishModel.GetComponent<Animator>();
            _wordTran = FindObject("字", transform).transform;
            _wordSpriteRenderer = _wordTran.GetComponent<SpriteRenderer>();
            _text = FindObject("Text", _wordTran).GetComponent<TMP_Text>();
        }

        protected override void OnDispose()
        {
            // The Facade is checked before the proxy lookup, because disposal can happen after the
            // Facade has gone.
            if (AppCore.Facade != null)
            {
                if (!AppCore.Facade.GetProxy<UnitTestingProxy>("UnitTestingProxy").CheckIsAREnter())
                {
                    fish.gameObject.UnHandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.PointerClick, OnClickItem));
                    _wordTran.gameObject.UnHandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.PointerClick, OnClickItem));
                }
            }
        }

        public void SetClickCallback(Action<UtCfFishBaseWidget> callback)
        {
            _clickCallback = callback;
        }
        
        public void UpdateWord(string word)
        {
            // A null or empty word is ignored, so the previous word and its click state stay as
            // they are.
            if (string.IsNullOrEmpty(word))
            {
                return;
            }
            _word = word;
            _text.text = word;
            _canClick = false;
            _wordSpriteRenderer.color = Color.white;
            // Killing tweens without completing them stops an earlier tween, such as a pending
            // HideWord, from running its completion callback later.
            _wordTran.DOKill();
            if (!_wordTran.gameObject.activeInHierarchy)
            {
                _wordTran.gameObject.SetActive(true);
            }

            if (_isIconShow)
            {
                _rightOrErrorIcon.localScale = Vector3.zero;
                _text.transform.localScale = Vector3.one;
                _isIconShow = false;
            }
            // Clicks stay blocked while the label grows from 0 to 0.45 over 0.5 seconds. Only the
            // completion callback enables them again.
            _wordTran.localScale = Vector3.zero;
            _wordTran.DOScale(0.45f, 0.5f).SetLink(_wordTran.gameObject).OnComplete(() =>
            {
                _canClick = true;
            });
        }

        public void HideWord()
        {
            _wordTran.DOKill();
            _wordTran.DOScale(0, 0.5f)
                .OnComplete(() =>
                {
                    // The icon is reset only after the shrink completes, so the icon stays visible
                    // while the label shrinks.
                    if (_isIconShow)
                    {
                        _rightOrErrorIcon.localScale = Vector3.zero;
                        _text.transform.localScale = Vector3.one;
                        _isIconShow = false;
                    }
                })
                .SetLink(_wordTran.gameObject);
        }
        
        public void SetActive(bool isActive)
        {
            // The fish must be toggled on its own because Initialize moved it out from under this
            // object. SetPosition does the same for the same reason.
            gameObject.SetActive(isActive);
            fish.gameObject.SetActive(isActive);
        }

        public void SetPosition(Vector3 pos)
        {
            transform.position = pos;
            fish.position = pos;
        }

        public void SetCanClick(bool canClick)
        {
            _canClick = canClick;
        }

        public void WordTranDoScale(bool isRight)
        {
            // The ease curve is fetched once and cached. Without ComplexData it falls back to a
            // curve that is constant at 0, and with that curve the scale tween stays at its start
            // value.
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
            if (isRight)
            {
                // Green tint for a right answer and red tint for a wrong one. UpdateWord resets
                // the color to white.
                _wordSpriteRenderer.color = new Color32(132, 210, 93, 255);
            }
            else
            {
                _wordSpriteRenderer.color = new Color32(252, 134, 134, 255);
            }
            _wordTran.DOScale(0.6f, 0.2f).SetEase(_clickCurve).SetLink(_wordTran.gameObject);
        }

        public void OnClickItem(PointerEventData eventData)
        {
            // Both the fish and the label route clicks here. Clicks are ignored while a label
            // tween is still running.
            if (!_canClick)
            {
                return;
            }
            _clickCallback?.Invoke(this);
        }
        
        public void SetTarget(Transform target)
        {
            _target = target;
            // The obstacle is switched off and the agent on so the fish can move; StopSwimming
            // switches them back. The target must not be null, because its position is read right
            // away.
            if (!_navAgent.enabled)
            {
                _navAgent.enabled = true;
            }
            if (_obstacle.enabled)
            {
                _obstacle.enabled = false;
            }
            _navAgent.SetDestination(_target.position);
            _tempPos = _target.position + (_target.position - this.transform.position);
            _isSwimming = true;
            _isFinding = true;
        }

        public void MoveUpdate()
        {
            if (!_isSwimming)
            {
                return;
            }
            _point.LookAt(_tempPos, _lookAtWorldUp);
            // The turn is capped at angularSpeed × fixedDeltaTime degrees per call. With an
            // angularSpeed of 120 and a fixedDeltaTime of 0.02, that is 2.4 degrees per call.
            fish.rotation = Quaternion.RotateTowards(fish.rotation, _point.rotation, _navAgent.angularSpeed * Time.fixedDeltaTime);
            fish.position = transform.position;
            this._wordTran.eulerAngles = _oriWordAngle;
            _wordTran.position = fish.position + _oriWordOffset;
            // remainingDistance is read only after the path is ready. Clearing _isFinding means
            // the arrival notification is sent only once for each SetTarget.
            if (_isFinding && !_navAgent.pathPending && _navAgent.remainingDistance < 0.1f)
            {
                _isFinding = false;
                AppCore.Facade.SendNotification("unittestingcatchfishcmds_fish_get_target", this);
            }
        }

        public void StopSwimming()
        {
            _isSwimming = false;
            _isFinding = false;
            _navAgent.enabled = false;
            _obstacle.enabled = true;
        }

        public void PlayStruggleAnimation()
        {
            _fishAnimator?.SetTrigger(_catchStr);
        }

        public void PlayEscapeAnimation()
        {
            _fishAnimator?.SetTrigger(_escape);
        }

        /// <summary>
        /// Meant to be called repeatedly. It turns at twice the agent's angular speed per frame and
        /// returns true once the fish's forward direction is within 5 degrees of the direction to
        /// pos.
        /// </summary>
        public virtual bool LookAtPole(Vector3 pos)
        {
            _point.LookAt(pos, _lookAtWorldUp);
            fish.rotation = Quaternion.RotateTowards(fish.rotation, _point.rotation, _navAgent.angularSpeed * 2 * Time.deltaTime);
            return Vector3.Angle(fish.forward, pos - fish.position) < 5f;
        }

        public void ResetFish(bool isHideFish)
        {
            _target = null;
            if (isHideFish)
            {
                SetActive(false);
            }
            // Escape detaches the model and scales it to zero, so the model is put back under the
            // fish and its local pose and scale are restored here.
            fishModel.SetParent(fish);
            fishModel.localPosition = _oriFishModelPos;
            fishModel.localEulerAngles = _oriFishModelAngle;
            fishModel.localScale = Vector3.one;
        }
        
        /// <summary>
        /// The default escape waits one frame and does nothing else.
        /// </summary>
        public virtual IEnumerator Escape(UtCfDuobaoWidget duobao)
        {
            yield return null;
        }

        /// <summary>
        /// Each sprite is loaded on first use and cached. IsDisposed is checked again after each
        /// await, because the widget can be disposed during the load. A failed load returns without
        /// showing anything. The method is async void, so callers cannot await it.
        /// </summary>
        public async void ShowRightOrErrorIcon(bool right)
        {
            if (IsDisposed)
            {
                return;
            }
            if (_rightOrErrorIcon != null)
            {
                Sprite sprite = null;
                if (right)
                {
                    if (_rightSprite == null)
                    {
                        sprite = (await AppCore.Res.LoadAsync<Sprite>("unittestingcommon.seg/ui/resui/正确.png", Token, default(ReleasePolicy))).Result;
                        if (IsDisposed || sprite == null)
                        {
                            return;
                        }
                        _rightSprite = sprite;
                    }
                }
                else
                {
                    if (_errorSprite == null)
                    {
                        sprite = (await AppCore.Res.LoadAsync<Sprite>("unittestingcommon.seg/ui/resui/错误.png", Token, default(ReleasePolicy))).Result;
                        if (IsDisposed || sprite == null)
                        {
                            return;
                        }
                        _errorSprite = sprite;
                    }
                }
                _rightOrErrorIcon.GetComponent<SpriteRenderer>().sprite = right ? _rightSprite : _errorSprite;
                // The text is hidden at zero scale and the icon shown at 0.6. Clicks are enabled
                // again only when the label has tweened back to its original scale.
                _text.transform.localScale = Vector3.zero;
                _rightOrErrorIcon.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                _isIconShow = true;

                _wordTran.DOScale(_wordTrOrginScale, 0.5f).OnComplete(() =>
                {
                    SetCanClick(true);
                }).SetLink(_wordTran.gameObject);
            }
        }

        public void HideWordTran()
        {
            _wordTran.gameObject.SetActive(false);
        }

        public void StopWordTranAction()
        {
            _wordTran.DOKill();
        }
    }
}
