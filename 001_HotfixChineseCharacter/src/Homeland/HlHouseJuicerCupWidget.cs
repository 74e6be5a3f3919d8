/*
 * Controls a juice cup that the player can tap or drag. It fills visually by animating a per-cup
 * material float, and drops onto a rubbish target or a scene sprite by raycasting at drag end.
 * InitCup must run before the others, because it sets the drag transform and the material that the
 * move, fill and drag methods use. Dragging is disabled during MoveOut and enabled again by a
 * finished move or fill, so the owner chooses when a cup becomes draggable. The owner also decides
 * where the cup returns through SetToolFallPos or DragEndMoveBack after the end-drag callback
 * reports the result.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Cysharp.Threading.Tasks;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHouseJuicerCupWidget : HlHouseToolBaseWidget
    {
        public HouseJuiceCupData JuiceCupData { get; private set; }
            
        public Vector3 ToolLocalPos { get; private set; }

        private JuiceType _juiceType;
        private MeshRenderer _juiceMeshrender;

        /// <summary>
        /// The value written to the "_high" shader float for a full cup; InitCup sets it to 0 for
        /// an empty one.
        /// </summary>
        private float _fullHeight = 0.2f;

        private Action<HouseJuiceCupData> _beginDragCallback;
        private Action<bool, HouseJuiceCupData> _endDragCallback;
        
        private Vector3 _localPos;
        private Vector3 _localScale;

        protected HlHouseJuicerCupWidget(Transform transform) : base(transform)
        {
        }

        public void InitCup(HouseJuiceCupData data, Material juiceMat)
        {
            _dragTrans = transform;
            // Appending putTime gives cups placed at different times different object names.
            _dragTrans.name += data.putTime.ToString();
            InitNormalData();
            SetInputLimit(HouseLimitAreaType.厨房客厅限制区);
            JuiceCupData = data;
            _juiceMeshrender = _dragTrans.GetChild(0).GetChild(0).GetComponent<MeshRenderer>();
            // A new Material is made from juiceMat so that each cup's fill height changes without
            // touching other renderers that share juiceMat; queue 3000 is Unity's Transparent
            // queue.
            _juiceMeshrender.material = new Material(juiceMat){renderQueue = 3000};
            _juiceMeshrender.material.SetFloat("_high",0f);
            _juiceMeshrender.material.SetFloat("amplitude",0.003f);
            _oriScale = Vector3.one;
        }

        public void MoveOut(Transform parent, Vector3 targetPos)
        {
            _isCanDrag = false;
            ToolLocalPos = targetPos;
            _dragTrans.SetParent(parent);
            // SetLink ties the tween to this object, so it is killed if the object is destroyed,
            // and dragging is only re-enabled when the move completes.
            _dragTrans.DOLocalMove(ToolLocalPos, 0.125f).SetLink(gameObject).OnComplete(() => { _isCanDrag = true; });
        }

        public void ShowEmptyCup()
        {
            gameObject.SetActive(true);
            _dragTrans.DOScale(1f, 0.125f).SetLink(gameObject);
        }

        public void ShowFullCup()
        {
            // Sets the fill instantly, unlike PlayFullCup, and allows dragging at once.
            _juiceMeshrender.material.SetFloat("_high",_fullHeight);
            gameObject.SetActive(true);
            _dragTrans.localScale = Vector3.one;
            _isCanDrag = true;
        }

        public void PlayFullCup(float delayTime, float duration = 1f)
        {
            // The tween runs from the current "_high" value up to _fullHeight after the delay, for
            // example 0 to 0.2 over 1 second by default.
            _juiceMeshrender.material.DOFloat(_fullHeight, "_high", duration).SetDelay(delayTime)
                .SetLink(gameObject).OnComplete(() => { _isCanDrag = true; });
        }

        public void SetCallback(Action<HouseJuiceCupData> beginDragCallback, Action<bool, HouseJuiceCupData> endDragCallback)
        {
            _beginDragCallback = beginDragCallback;
            _endDragCallback = endDragCallback;
        }

        protected override void BeginDrag(PointerEventData data)
        {
            // When ClickDown already set the drag state, a drag starting from that press only
            // converts the click into a drag, so the state is not set twice.
            if (_isClicking)
            {
                _isClicking = false;
            }
            else
            {
                if (!CheckIsCanInteractive())
                {
                    return;
                }
                SetDragState();
            }
            _isDraging = true;
            _beginDragCallback?.Invoke(JuiceCupData);
        }

        protected override void EndDrag(PointerEventData data)
        {
            if (_isDraging)
            {
                _isDraging = false;
                _ray = _mainCamera.ScreenPointToRay(data.position);
                _hits = Physics.RaycastAll(_ray);
                var isSuccess = false;
                // Physics.RaycastAll does not sort hits by distance, so the first hit in array
                // order that matches the rubbish name or an accepted sprite decides the drop.
                for (var i = 0; i < _hits.Length; i++)
                {
                    if (_hits[i].transform.name == HouseProxy.rubbishWidget.RubbishName)
                    {
                        _dragTrans.localScale = Vector3.one;
                        HouseProxy.RemoveSceneObjDragEdgeCallback(_inputControl.InputName, true);
                        isSuccess = true;
                        EndInput();
                        HouseProxy.rubbishWidget.PutRubbish(transform);
                        break;
                    }
                    
                    // A sprite counts as a target only if its name contains the detection marker
                    // and HouseProxy reports it as neither eating nor in a balloon.
                    if (_hits[i].transform.name.Contains("场景精灵检测")
                        && !HouseProxy.CheckIsSpriteEat(_hits[i].transform.name)
                        && !HouseProxy.CheckIsSpriteInBalloon(_hits[i].transform.name))
                    {
                        XPI.Log.Info($"检测到目标对象{_hits[i].transform.name} 当前放置：{JuiceCupData.juiceType}+++{JuiceCupData.cupName}");
                        _dragTrans.localScale = Vector3.one;
                        HouseProxy.RemoveSceneObjDragEdgeCallback(_inputControl.InputName, true);
                        isSuccess = true;
                        EndInput();
                        AppCore.Facade.SendNotification("hlhousespritecmds_put_juice_to_sprite" ,_hits[i].transform.name ,JuiceCupData.juiceType ,_dragTrans);
                        break;
                    }
                }

                // This is called whether or not a target was hit; on failure the input is not
                // ended here, and the caller receives false.
                _endDragCallback?.Invoke(isSuccess ,JuiceCupData);
            }
        }

        protected override void ClickDown(PointerEventData data)
        {
            if (!CheckIsCanInteractive())
            {
                return;
            }
            _isClicking = true;
            // The drag state is entered on press so that a drag from this press can continue
            // without a second interactivity check.
            SetDragState();
        }

        protected override void ClickUp(PointerEventData data)
        {
            if (_isClicking)
            {
                _isClicking = false;
                RemoveDragState(false);
                // A press released without dragging snaps the cup back to its last stored
                // position.
                _dragTrans.localPosition = ToolLocalPos;
            }
        }

        public void SetToolFallPos(Vector3 targetLocalPos , bool hasAnima = true)
        {
            if (_dragTrans == null)
            {
                return;
            }
            // Killing running tweens first stops an earlier move or return from fighting this one.
            _dragTrans.DOKill();
            ToolLocalPos = targetLocalPos;
            if (hasAnima)
            {
                _dragTrans.DOLocalMove(ToolLocalPos, 0.125f).SetLink(_dragTrans.gameObject);
            }
            else
            {
                _dragTrans.localPosition = ToolLocalPos;
            }
        }

        public void DragEndMoveBack(Vector3 targetLocalPos)
        {
            if(_dragTrans == null)
                return;
            _dragTrans.DOKill();
            ToolLocalPos = targetLocalPos;
            _dragTrans.DOLocalMove(ToolLocalPos,RemoveTime).SetLink(_dragTrans.gameObject);
            // The box collider is only reopened after the return move of RemoveTime finishes.
            DOTween.Sequence().AppendInterval(RemoveTime).AppendCallback(OpenBoxCollider).SetLink(gameObject);
        }

        public void ResetTool()
        {
            RemoveDragState(false);
        }

        protected override void RemoveDragState(bool isSuccess)
        {
            base.RemoveDragState(isSuccess);
            // Scale is reset after the base cleanup for both success and failure.
            _dragTrans.localScale = Vector3.one;
        }
    }
}
