/*
 * A single candy cell of a grid interaction, driven by pointer input and DOTween animations.
 * Initialize binds four UGUI pointer handlers, which forward to callbacks supplied through
 * SetPointerEvent. SetCandyAI and ResetCandyAI give the candy a type, a grid index and a parent
 * slot, then pop it in or drop it in through MoveDown. Selection calls toggle a highlight effect
 * and the scale. MoveToBox and ToolMoveToBox animate the candy away, may send the notification
 * that creates a candy model, and then destroy the object. SetCandyCollectPos must be called
 * first, or ShowMissEF shows nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using DG.Tweening;
using System.Linq;
using UnityEngine.EventSystems;
using ILRuntime.Redstone.UGUIProxies;
using App;
using static Hotfix.AppCore;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e5d
{
    /// <summary>
    /// 糖果对象
    /// </summary>
    public class CandyAI_Widget : BaseWidgetWithSObject
    {
        /// <summary>
        /// Child effect objects looked up by name in Initialize. ShowMissEF reparents _flyEf and
        /// destroys it after 0.5 s.
        /// </summary>
        private GameObject _selectEf;
        private GameObject _flyEf;


        /// <summary>
        /// Parent that receives the fly effect; while it is null, ShowMissEF returns without doing
        /// anything.
        /// </summary>
        private Transform _candyCollectPos;


        /// <summary>
        /// Kept after Initialize so that OnDispose unbinds exactly the handlers that were bound.
        /// </summary>
        private UGUIEventHandleData[] _uGUIEventHandleDatas;
        private Action<CandyAI_Widget> _pointerDown;
        private Action<CandyAI_Widget> _pointerEnter;
        private Action<CandyAI_Widget> _pointerExit;
        private Action<CandyAI_Widget> _pointerUp;

        /// <summary>
        /// _defaultId marks "no pointer tracked"; _currentPointerId starts equal to it and returns
        /// to it on pointer up.
        /// </summary>
        private int _defaultId = 100;
        private int _currentPointerId = 100;

        /// <summary>
        /// 糖果索引
        /// </summary>
        public CandyType candyType = CandyType.None;
        /// <summary>
        /// Set to true by SetOnSelect; no method of this class sets it back to false.
        /// </summary>
        public bool isSelect = false;

        /// <summary>
        /// 动画
        /// </summary>
        private Animator _anim;

        /// <summary>
        /// 点击的索引
        /// </summary>

        private Vector2 _index;
        /// <summary>
        /// Grid position assigned by SetCandyAI and ResetCandyAI.
        /// </summary>
        public Vector2 Index
        {
            get
            {
                return _index;
            }
            set
            {
                _index = value;
            }
        }

        /// <summary>
        /// 父物体
        /// </summary>
        public Transform parent = null;

        protected CandyAI_Widget(Transform transform) : base(transform) { }

        protected override void Initialize()
        {
            base.Initialize();


            // 创建HandleData
            _uGUIEventHandleDatas = new UGUIEventHandleData[4];
            _uGUIEventHandleDatas[0] = new UGUIEventHandleData(UGUIEventName.PointerDown, OnPointerDownHandle);
            _uGUIEventHandleDatas[1] = new UGUIEventHandleData(UGUIEventName.PointerEnter, OnPointerEnterHandle);
            _uGUIEventHandleDatas[2] = new UGUIEventHandleData(UGUIEventName.PointerExit, OnPointerExitHandle);
            _uGUIEventHandleDatas[3] = new UGUIEventHandleData(UGUIEventName.PointerUp, OnPointerUpHandle);
            // 绑定事件
            this.gameObject.HandleUGUIEvents(_uGUIEventHandleDatas);
            _selectEf = transform.Find("糖果选中").gameObject;
            _flyEf = transform.Find("糖果飞起").gameObject;
        }

        public void SetCandyCollectPos(Transform trans)
        {
            _candyCollectPos = trans;
        }


        /// <summary>
        /// Returns early when the GameObject is already gone, so no unbinding is attempted on it.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            if (null == gameObject)
                return;
            // 解绑事件
            this.gameObject.UnHandleUGUIEvents(_uGUIEventHandleDatas);
        }


        /// <summary>
        /// Any callback may be null; every handler invokes through ?.Invoke.
        /// </summary>
        public void SetPointerEvent(Action<CandyAI_Widget> down,
            Action<CandyAI_Widget> enter,
            Action<CandyAI_Widget> exit,
            Action<CandyAI_Widget> up)
        {
            _pointerDown = down;
            _pointerEnter = enter;
            _pointerExit = exit;
            _pointerUp = up;
        }

        private void OnPointerDownHandle(PointerEventData eventData)
        {
            // Only the first pointer to press this candy is kept; a press from another finger is
            // ignored. The id is released again when that pointer is lifted.
            if (_currentPointerId == _defaultId)
            {
                _currentPointerId = eventData.pointerId;
            }
            if (_currentPointerId != eventData.pointerId)
            {
                return;
            }
            _pointerDown?.Invoke(this);
        }

        /// <summary>
        /// Enter and exit are forwarded for every pointer, with no pointer-id filtering.
        /// </summary>
        private void OnPointerEnterHandle(PointerEventData eventData)
        {
            _pointerEnter?.Invoke(this);
        }

        private void OnPointerExitHandle(PointerEventData eventData)
        {
            _pointerExit?.Invoke(this);
        }

        /// <summary>
        /// The tracked id is released only by the pointer that holds it, but the up callback fires
        /// for any pointer.
        /// </summary>
        private void OnPointerUpHandle(PointerEventData eventData)
        {
            if (_currentPointerId == eventData.pointerId)
            {
                _currentPointerId = _defaultId;
            }
            _pointerUp?.Invoke(this);
        }

        /// <summary>
        /// 设置糖果属性
        /// </summary>
        /// <param name="candyType">糖果类型</param>
        public void SetCandyAI(CandyType candyType, Transform parent, Vector2 indexVec2, bool isReFillDown)
        {
            // If isReFillDown is false, the candy appears at its slot origin with scale zero and a
            // -20° tilt, then rotates and scales to identity over 0.2 s. If it is true, it drops
            // in from above.
            this.candyType = candyType;
            this.Index = indexVec2;
            this.parent = parent;
            // 重新生成
            if (isReFillDown == false)
            {
                transform.localPosition = Vector3.zero;
                transform.localScale = Vector3.zero;
                transform.localEulerAngles = new Vector3(0, 0, -20);
                transform.DOLocalRotate(Vector3.zero, 0.2f, RotateMode.Fast).SetLink(gameObject);
                transform.DOScale(Vector3.one, 0.2f).SetLink(gameObject);
            }
            else
            {
                // The start point is world y 500 above the parent's x and z, whatever height the
                // slot is at. MoveDown then tweens local position to zero.
                transform.position = new Vector3(parent.position.x, 500, parent.position.z);
                MoveDown();
            }
        }


        /// <summary>
        /// 重新占位更新
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="indexVec2"></param>
        public void ResetCandyAI(Transform parent, Vector2 indexVec2)
        {
            this.Index = indexVec2;
            this.parent = parent;
            // SetParent keeps the world position by default, so the candy starts where it was and
            // MoveDown slides it into the new slot.
            transform.SetParent(parent);
            MoveDown();
        }

        /// <summary>
        /// 下落动画
        /// </summary>
        public void MoveDown()
        {
            // DOKill(false) stops running tweens without completing them, so an earlier fall,
            // pulse or scale tween cannot fight this one. The sequence is a 0.2 s move, a 0.05 s
            // squash to (1.1, 0.8, 1.1), then a 0.05 s OutBack back to one.
            transform.DOKill(false);
            transform.DOLocalMove(Vector3.zero, 0.2f, false).OnComplete(delegate ()
            {
                // Snaps exactly onto the slot origin after the move.
                transform.localPosition = Vector3.zero;
                transform.DOScale(new Vector3(1.1f, 0.8f, 1.1f), 0.05f).SetEase(Ease.Linear).OnComplete(delegate ()
                {
                    transform.DOScale(Vector3.one, 0.05f).SetEase(Ease.OutBack).SetLink(gameObject);
                }).SetLink(gameObject);
            }).SetLink(gameObject);
        }

        /// <summary>
        /// 移动到收集区
        /// </summary>
        /// <param name="endPos"></param>
        public void MoveToBox(Vector3 endPos, bool isInBox, Transform parent = null)
        {
            // The effect hide and the miss effect run whether or not isInBox is true.
            IsShowSelectEF(false);
            ShowMissEF();
            // The arc keeps the candy's own z. Example: candy at (0,0,0) and endPos (400,100,5)
            // give end (400,100,0), half-offset (-200,-50,0) and apex (200,250,0). The CatmullRom
            // path runs through these points in 0.5 s while the candy shrinks to 0.3.
            Vector3 enFlont = new Vector3(endPos.x, endPos.y, this.transform.position.z);
            Vector3 temp = (this.transform.position - enFlont) / 2;
            Vector3 position = enFlont + temp + new Vector3(0, 200, 0);
            List<Vector3> pathList = new List<Vector3>();
            pathList.Add(this.transform.position);
            pathList.Add(position);
            pathList.Add(enFlont);
            transform.DOKill(false);
            transform.DOScale(Vector3.one * 0.3f, 0.5f).SetLink(gameObject);
            transform.DOPath(pathList.ToArray(), 0.5f, PathType.CatmullRom, PathMode.Full3D, 10)
                .SetLink(gameObject)
                .OnComplete(() =>
                {
                    // The model notification is sent only if isInBox is true; the candy is
                    // destroyed in either case.
                    if (isInBox)
                    {
                        Facade.SendNotification("interaction_0x4e5dcmds_instantite_candy_model", candyType, parent);
                    }

                    this.transform.gameObject.SetActive(false);
                    GameObject.Destroy(this.transform.gameObject);

                });
        }

        /// <summary>
        /// 工具移动到收集区
        /// </summary>
        public void ToolMoveToBox(bool isInBox, Transform parent = null)
        {
            IsShowSelectEF(false);
            transform.DOKill(false);
            // Unlike MoveToBox, the candy shrinks to zero in place over 0.2 s instead of flying.
            transform.DOScale(Vector3.zero, 0.2f).SetEase(Ease.Linear).OnComplete(() =>
            {
                if (isInBox)
                {
                    Facade.SendNotification("interaction_0x4e5dcmds_instantite_candy_model", candyType, parent);
                }

                GameObject.Destroy(this.transform.gameObject);
            }).SetLink(gameObject);
        }



        /// <summary>
        /// 糖果匹配错误时
        /// </summary>
        public void ShowMissEF()
        {
            // Unity's null comparison is true for destroyed objects, so once _flyEf has been
            // destroyed, later calls return here.
            if (null == _flyEf || null == _candyCollectPos)
                return;
            App.Main.EffectManager.ShowHolders("糖果飞起", _flyEf);
            // Reparenting to the collect position keeps the effect alive after the candy itself is
            // destroyed.
            _flyEf.transform.SetParent(_candyCollectPos);
            ChineseCharacterUtility.Invoke(this.RefSObject, () =>
            {
                GameObject.Destroy(_flyEf);
            }, 0.5f);
        }

        /// <summary>
        /// 移动到终点
        /// </summary>
        /// <param name="selectList"></param>
        /// <param name="index"></param>
        public void MoveToEndPos(CandyAI_Widget[] selectList, int index, float s = 0.5f)
        {
            IsShowSelectEF(false);
            List<Vector3> pathList = new List<Vector3>();
            // Waypoints are the positions of the selected candies from index to the end. Example:
            // four selected with index 1 gives the positions of elements 1, 2 and 3, followed
            // linearly over s seconds.
            for (int i = index; i < selectList.Length; i++)
            {
                pathList.Add(selectList[i].transform.position);
            }
            transform.DOPath(pathList.ToArray(), s, PathType.Linear, PathMode.Full3D, 10).SetLink(gameObject);
        }



        /// <summary>
        /// 设置糖果被选中时需要做的事情
        /// </summary>
        /// <param name="action"></param>
        public void SetOnSelect(Action<CandyAI_Widget> action)
        {
            // The callback runs after the flag is set. DOKill also stops an IsShowTip pulse,
            // because that sequence targets this transform.
            isSelect = true;
            action?.Invoke(this);
            IsShowSelectEF(true);
            transform.DOKill(false);
            transform.DOScale(1.1f, 0.2f).SetLink(gameObject);
            Audio.Sound.Play("z_0x4e5d.seg/audio/sound/sfxcgxzjiu03009.ogg");
        }
        /// <summary>
        /// 收集完成动画
        /// </summary>
        public void ShowGuide()
        {
            // Relies on child order: the Canvas on child 0 goes to sorting order 6, and renderers
            // on the direct children of child 1 go to 5, so the candy draws above its neighbours.
            transform.GetChild(0).GetComponent<Canvas>().sortingOrder = 6;
            Transform trans = transform.GetChild(1);
            for (int i = 0; i < trans.childCount; i++)
            {
                if (trans.GetChild(i).GetComponent<Renderer>())
                {
                    trans.GetChild(i).GetComponent<Renderer>().sortingOrder = 5;
                }
            }

            transform.DOScale(new Vector3(1.2f, 0.8f, 1.2f), 0.05f).SetEase(Ease.Linear)
            .OnComplete(delegate ()
            {
                transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.08f).SetEase(Ease.OutBack)
                .OnComplete(delegate ()
                {

                }).SetLink(gameObject);
            }).SetLink(gameObject);

        }

        /// <summary>
        /// 是否展示特效
        /// </summary>
        /// <param name="isShow"></param>
        public void IsShowSelectEF(bool isShow)
        {
            if (isShow == true)
            {
                App.Main.EffectManager.ShowHolders("糖果选中", _selectEf);
            }
            else
            {
                App.Main.EffectManager.HideHolders("糖果选中", _selectEf);
            }
        }

        /// <summary>
        /// 糖果选中状态离开
        /// </summary>
        /// <param name="action"></param>
        public void DeOutSelect(Action<CandyAI_Widget> action)
        {
            // The callback runs first. The scale is reset to one before the squash, so the 1.1
            // selection scale does not carry into the bounce.
            action?.Invoke(this);
            transform.DOKill(false);
            transform.localScale = Vector3.one;
            transform.DOScale(new Vector3(1.1f, 0.8f, 1.1f), 0.05f).SetEase(Ease.Linear).SetLink(gameObject).OnComplete(delegate ()
            {
                transform.DOScale(Vector3.one, 0.08f).SetEase(Ease.OutBack).SetLink(gameObject);
            });
            IsShowSelectEF(false);
        }

        /// <summary>
        /// 放大提示
        /// </summary>
        /// <param name="isShow">是否显示放大提示</param>
        public void IsShowTip(bool isShow = true)
        {
            if (null != transform)
            {
                if (isShow == true)
                {
                    // Loops forever with a 0.8 s cycle (0.3 up, 0.1 wait, 0.3 down, 0.1 wait).
                    // SetTarget(transform) lets the false branch, or any other transform.DOKill,
                    // stop it.
                    Sequence sequence = DOTween.Sequence();
                    sequence
                        .Append(transform.DOScale(new Vector3(1.15f, 1.15f, 1.15f), 0.3f).SetEase(Ease.Linear).SetLink(gameObject))
                        .AppendInterval(0.1f)
                        .Append(transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.Linear).SetLink(gameObject))
                        .AppendInterval(0.1f)
                        .SetLoops(-1)
                        .SetTarget(transform)
                        .SetLink(gameObject);
                }
                else
                {
                    // Stopping the pulse mid-cycle can leave the scale anywhere between 1 and
                    // 1.15, so it is reset to one.
                    transform.DOKill(false);
                    transform.localScale = Vector3.one;
                }
            }
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public void FindOutside(Transform outParent)
        {

        }
    }
}
