/*
 * Lets the player drag a seasoning tool over the barbecue. While the tool's local x lies strictly
 * inside the range in _bbqArea, it runs a squeeze animation, an effect and a looping sound, and
 * schedules calls to ParkProxy.buildingBbqWidget.PutSeasoning. Leaving the range, or ending the
 * drag, stops all of these. Releasing the tool tweens it back to the pose recorded in Initialize,
 * with its collider shut until the move finishes. SetSeasoningData must run before any drag,
 * because the area handlers use the animator and effect it looks up.
 */
using DG.Tweening;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlParkBbqSeasoningWidget : HlParkToolBaseWidget
    {
        BbqSeasoningType _seasoningType;
        private UnityEngine.Animator _animator;
        private UnityEngine.GameObject _pullEffect;
        private UnityEngine.GameObject _shadow;

        private UnityEngine.Vector3 _oriLocalAngle;

        /// <summary>
        /// Not a point: x is the lower bound and y the upper bound of _dragTrans.localPosition.x
        /// for the barbecue area.
        /// </summary>
        UnityEngine.Vector2 _bbqArea = new UnityEngine.Vector2(-1f, 1.02f);

        /// <summary>
        /// Keeps EnterBbqArea and ExitBbqArea to one run per crossing instead of one per drag
        /// frame.
        /// </summary>
        bool _isInBbqArea;
        /// <summary>
        /// 循环播放某种烤肉音效的时间Handle
        /// </summary>
        ILRuntime.Redstone.ITimeHandler _showEffectTime;
        /// <summary>
        /// 正常情况下播放烤肉音效的句柄
        /// </summary>
        private XPI.Aud.IAudioPlaybackInfo _normalLoopInfo;

        protected HlParkBbqSeasoningWidget(UnityEngine.Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            InitNormalData();
            SetInputLimit(LimitAreaType.烧烤区);
            _shadow = BaseView.FindObject("调料投影", transform);

            // The rest pose is captured once here; RemoveDragState tweens back to it after every
            // release.
            _oriLocalPos = _dragTrans.localPosition;
            _oriScale = _dragTrans.localScale;
            _oriLocalAngle = _dragTrans.localEulerAngles;

        }

        public void SetSeasoningData(BbqSeasoningType seasoningType)
        {
            _dragOffset = new UnityEngine.Vector3(-0.1f, 0.1f, 0);
            _seasoningType = seasoningType;
            // Picks the animator and effect holder by seasoning type. Sounds in EnterBbqArea are
            // chosen by the same type.
            switch (seasoningType)
            {
                case BbqSeasoningType.公园_烧烤区_蜂蜜:
                    _animator = BaseView.FindObject("汉字@蜂蜜_NOani_0", transform).GetComponent<UnityEngine.Animator>();
                    _pullEffect = BaseView.FindObject("汉字@蜂蜜_NOani_0" + "/fengmi_1/fengmi_2/tx_point001/蜂蜜汁效果_Holder", transform);
                    break;
                case BbqSeasoningType.公园_烧烤区_黑胡椒粉:
                    _animator = BaseView.FindObject("汉字@黑胡椒粉_NOani_0", transform).GetComponent<UnityEngine.Animator>();
                    _pullEffect = BaseView.FindObject("汉字@黑胡椒粉_NOani_0" + "/heihujiao_1/heihujiao_2/tx_point001/撒黑胡椒效果_Holder", transform);
                    break;
                default:
                    break;
            }
            App.Main.EffectManager.ShowHolders(_pullEffect.name, _pullEffect);
            SetIsCanDrag(true);
        }

        protected override void ClickDown(UnityEngine.EventSystems.PointerEventData data)
        {
            if (!CheckIsCanInteractive()) return;
            base.ClickDown(data);
            _isClicking = true;
            SetDragState();
        }

        protected override void ClickUp(UnityEngine.EventSystems.PointerEventData data)
        {
            // Set false by BeginDrag once a press turns into a drag, so a release after dragging
            // skips this and EndDrag restores the pose instead.
            if (!_isClicking) return;
            base.ClickUp(data);
            _isClicking = false;
            RemoveDragState(false);
        }

        protected override void BeginDrag(UnityEngine.EventSystems.PointerEventData data)
        {
            if (!CheckIsCanInteractive()) return;
            // After ClickDown the drag state is already set, so only the flag is cleared. A drag
            // that starts without a recorded press sets the drag state here.
            if (_isClicking)
            {
                _isClicking = false;
            }
            else
            {
                SetDragState();
            }
            _shadow.SetActive(false);
            // Passes the seasoning's enum name, with the park building type, to ReadToolName.
            AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy")
                .ReadToolName(_seasoningType.ToString(), HlBuildingType.公园, false);
            _isDraging = true;
        }

        protected override void OnDragAction(UnityEngine.Vector3 pos)
        {
            base.OnDragAction(pos);
            // Both bounds are strict. For example, x = 0.5 enters; x = -1 or x = 1.1 exits.
            if (_dragTrans.localPosition.x > _bbqArea.x && _dragTrans.localPosition.x < _bbqArea.y)
            {
                EnterBbqArea();
            }
            else
            {
                ExitBbqArea();
            }
        }
        private void EnterBbqArea()
        {
            if (_isInBbqArea) return;
            _isInBbqArea = true;
            _pullEffect.SetActive(true);
            _animator.SetBool("开挤", true);
            //调料名称对应音效组
            XPI.Log.Info("EnterBbqArea");
            //根据酱料类型，循环
            switch (_seasoningType)
            {
                case BbqSeasoningType.公园_烧烤区_蜂蜜:
                    // Passed true, and the handle is kept so ExitBbqArea can stop this sound. Any
                    // other seasoning type plays nothing and leaves the old handle.
                    _normalLoopInfo = Audio.Sound.Play("homelandaudio.seg/homelandpark/audio/sound/sfxcgjld06023.ogg", true);
                    break;
                case BbqSeasoningType.公园_烧烤区_黑胡椒粉:
                    _normalLoopInfo = Audio.Sound.Play("homelandaudio.seg/homelandpark/audio/sound/sfxcgjld06021.ogg", true);
                    break;
                default:
                    break;
            }
            // Scheduled on the current scene with a 0.5 s delay and the flag true. The handle is
            // stored so ExitBbqArea can remove it.
            _showEffectTime = ILRuntime.Redstone.SGlobal.CurrentScene.Time.AddTimeout(ILRuntime.Redstone.SGlobal.CurrentScene, () =>
            {
                ParkProxy.buildingBbqWidget.PutSeasoning(_seasoningType);
            }, 0.5f, true);
        }

        private void ExitBbqArea()
        {
            // Returns at once if the tool never entered, so EndDrag can call this whatever the
            // drag did.
            if (!_isInBbqArea) return;
            _isInBbqArea = false;
            _pullEffect.SetActive(false);
            _animator.SetBool("开挤", false);
            XPI.Log.Info("ExitBbqArea");
            if (_showEffectTime != null)
            {
                ILRuntime.Redstone.SGlobal.CurrentScene.Time.Remove(_showEffectTime);
            }
            _normalLoopInfo.Stop(false, true);
        }

        protected override void EndDrag(UnityEngine.EventSystems.PointerEventData data)
        {
            // Only true when BeginDrag passed its interactivity check, so a drag that was refused
            // restores nothing.
            if (_isDraging)
            {
                _isDraging = false;
                RemoveDragState(false);
                ExitBbqArea();
            }
        }

        protected override void RemoveDragState(bool isSuccess)
        {
            base.RemoveDragState(isSuccess);
            // The collider stays off during the 0.25 s return so the tool is not picked up
            // mid-tween. It is reopened only when the move completes.
            CloseBoxCollider();
            // SetLink ties each tween to the dragged GameObject, so DOTween kills the tween if
            // that object is destroyed.
            _dragTrans.DOLocalRotate(_oriLocalAngle, 0.25f).SetLink(_dragTrans.gameObject);

            _dragTrans.DOScale(_oriScale, 0.25f).SetLink(_dragTrans.gameObject);
            _dragTrans.DOLocalMove(_oriLocalPos, 0.25f, false).SetLink(_dragTrans.gameObject).OnComplete(() =>
            {
                _shadow.SetActive(true);
                OpenBoxCollider();
            });
        }
    }
}
