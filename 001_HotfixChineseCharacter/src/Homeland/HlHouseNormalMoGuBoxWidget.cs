/*
 * Turns a kitchen mushroom box into a food source. Pressing it plays a voice line and a
 * squash-and-stretch bounce. Releasing it without dragging sends it back. When a drag ends, a ray
 * from the pointer is tested against sprites first and then against the pot. On a hit, a copy of
 * the dragged object goes to the sprite by notification or to the pot widget, and the original
 * pops back in at its start. Press and drag share _isClicking and _isDraging, so ClickUp resets
 * the item only when no drag took over.
 */
using System.Data.Common;
using App.Main;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHouseNormalMoGuBoxWidget : HlHouseToolBaseWidget
    {
        // 食物名字
        public string foodName;
        // 食物类型
        private FridgeFoodType _foodType;
        private ILRuntime.Redstone.UGUIProxies.UGUIEventHandleData _clickDownData;
        private ILRuntime.Redstone.UGUIProxies.UGUIEventHandleData _clickUpData;
        // 正常发光特效
        private GameObject _normalEffect;

        /// <summary>
        /// Holds the running bounce so that a new press can finish it before starting another.
        /// </summary>
        private Sequence _sequence;

        protected override void Initialize()
        {
            base.Initialize();
            // foodName is built from this enum value, so the copies handed to sprites and the pot
            // carry the enum's text.
            _foodType = FridgeFoodType.厨房_树_蘑菇;
            foodName = _foodType.ToString();
            InitNormalData();
            // 设置禁令区
            SetInputLimit(HouseLimitAreaType.厨房客厅限制区);
            _isCanDrag = false;
            _dragOffset = new Vector3(-0.2f, 0.2f, 0f);
            // The glow effect holder is looked up once here and kept on the widget.
            _normalEffect = BaseView.FindObject("汉字主版本-精灵之家-厨房-蘑菇/蘑菇发光特效_Holder", transform);
        }

        protected override void BeginDrag(PointerEventData data)
        {
            if (!CheckIsCanInteractive()) return;
            base.BeginDrag(data);
            // If ClickDown already started the drag state, it is not started twice. Clearing
            // _isClicking instead stops the later ClickUp from sending the item home while the
            // drag is in progress.
            if (!_isClicking)
            {
                SetDragState();
            }
            else
            {
                _isClicking = false;
            }
            _isDraging = true;
        }

        protected override void EndDrag(PointerEventData data)
        {
            base.EndDrag(data);
            if (_isDraging)
            {
                _isDraging = false;
                // The hit test uses the pointer's screen position at release, not the item's
                // position, so the target is whatever lies under the finger.
                _ray = _mainCamera.ScreenPointToRay(data.position);
                _hits = Physics.RaycastAll(_ray);
                // 找到精灵
                for (int i = 0; i < _hits.Length; i++)
                {
                    // A sprite qualifies only if its name contains the detection marker and
                    // HouseProxy reports it is neither eating nor in a balloon. The first
                    // qualifying hit wins, and the method returns, so the pot check never runs.
                    if (_hits[i].transform.name.Contains("场景精灵检测") && !HouseProxy.CheckIsSpriteEat(_hits[i].transform.name) && !HouseProxy.CheckIsSpriteInBalloon(_hits[i].transform.name))
                    {
                        XPI.Log.Info("检测到目标对象" + _hits[i].transform.name + " 当前放置食物：" + foodName);
                        // The copy is created under _dragTrans with zero local position and unit
                        // scale, so it starts exactly where the dragged item is. SetParent keeps
                        // its world position by default, so moving it to the parent does not make
                        // it jump.
                        Transform foodCopy = Object.Instantiate(_dragTrans.gameObject, _dragTrans).transform;
                        foodCopy.localPosition = Vector3.zero;
                        foodCopy.localScale = Vector3.one;
                        foodCopy.name = Time.time.ToString();
                        foodCopy.SetParent(_dragTrans.parent);
                        AppCore.Facade.SendNotification("hlhousespritecmds_put_food_to_sprite", _hits[i].transform.name, foodCopy, foodName, false);
                        // The copy now stands in for the food, so the original is reset as a
                        // success: it reappears at its start.
                        RemoveDragState(true);
                        return;
                    }
                }
                // 找到锅
                for (int i = 0; i < _hits.Length; i++)
                {
                    // This pass runs only when no sprite was hit, and a pot that is already
                    // cooking is ignored.
                    if (!HouseProxy.IsPotCooking && _hits[i].transform.name == "厨房_家具_锅检测区")
                    {
                        Transform foodCopy = Object.Instantiate(_dragTrans.gameObject, _dragTrans).transform;
                        foodCopy.localPosition = Vector3.zero;
                        foodCopy.localScale = Vector3.one;
                        foodCopy.name = foodName + Time.time.ToString();
                        foodCopy.SetParent(_dragTrans.parent);
                        RemoveDragState(true);
                        HouseProxy.potWidget.PutFoodToPot(_foodType, foodCopy);
                        return;
                    }
                }
                // 直接复原位置
                RemoveDragState(false);
            }
        }

        protected override void ClickDown(PointerEventData data)
        {
            if (!CheckIsCanInteractive()) return;
            base.ClickDown(data);
            HouseProxy.SendHideTrigger("厨房_树_蘑菇");
            _isClicking = true;
            // The press alone starts the bounce and sound, so feedback comes before any drag
            // begins.
            SetDragState();
        }

        protected override void ClickUp(PointerEventData data)
        {
            // False here means BeginDrag took over the gesture, so EndDrag decides where the item
            // goes.
            if (_isClicking == true)
            {
                base.ClickUp(data);
                _isClicking = false;
                RemoveDragState(false);
            }
        }

        protected override void SetDragState()
        {
            base.SetDragState();
            Audio.Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01089.ogg", false);
            if (_sequence != null)
            {
                // Killing with completion snaps the child to the end scale of the previous bounce,
                // so the new one starts from 1,1,1 and not from a half-squashed state.
                _sequence.Kill(true);
            }
            Transform child = _dragTrans.GetChild(0);
            // Four scale steps last 0.075 + 0.1 + 0.15 + 0.1 = 0.425 seconds. SetLink ties each
            // tween and the sequence to the child's GameObject, so destroying the child also ends
            // them.
            _sequence = DOTween.Sequence().Append(child.DOScale(new Vector3(1.25f, 0.9f, 1f), 0.075f).SetEase(Ease.OutQuad).SetLink(child.gameObject)).Append(child.DOScale(new Vector3(1f, 1f, 1f), 0.100f).SetEase(Ease.OutBack).SetLink(child.gameObject)).Append(child.DOScale(new Vector3(1.05f, 0.95f, 1f), 0.150f).SetEase(Ease.OutQuad).SetLink(child.gameObject)).Append(child.DOScale(new Vector3(1f, 1f, 1f), 0.100f).SetEase(Ease.OutBack).SetLink(child.gameObject)).SetLink(child.gameObject);
        }

        protected override void RemoveDragState(bool isSuccess)
        {
            base.RemoveDragState(isSuccess);
            if (isSuccess)
            {
                // The collider stays off while either tween runs, so the item cannot be grabbed in
                // the middle of an animation. It is turned back on in OnComplete.
                CloseBoxCollider();
                _dragTrans.localPosition = _oriLocalPos;
                // On success the item jumps home at zero scale and grows back to _oriScale over
                // 0.125 seconds, so a fresh mushroom seems to appear.
                _dragTrans.localScale = Vector3.zero;
                _dragTrans.DOScale(_oriScale, 0.125f).SetLink(_dragTrans.gameObject).OnComplete(() =>
                {
                    OpenBoxCollider();
                });
            }
            else
            {
                CloseBoxCollider();
                _dragTrans.localScale = _oriScale;
                _dragTrans.DOLocalMove(_oriLocalPos, _removeTime).SetLink(_dragTrans.gameObject).OnComplete(() =>
                {
                    OpenBoxCollider();
                });
            }
        }

        protected HlHouseNormalMoGuBoxWidget(Transform transform) : base(transform)
        {
        }
    }
}
