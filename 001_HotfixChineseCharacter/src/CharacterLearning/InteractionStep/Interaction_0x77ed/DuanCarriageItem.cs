/*
 * Makes a train carriage into a target you press, drag and release to deliver the food it carries.
 * Pressing a corn carriage enlarges it and lets it follow the pointer across the widget's plane.
 * Pressing any other food shakes it and reports a wrong pick. On release, the corn carriage flies
 * through two drop points, hands its corn to the next free slot on the desk and springs back to
 * its start pose, and the shared widget learns which carriage was used and moves the train. The
 * widget's isEnable flag gates every handler, SetDrag must run before any input arrives, and
 * SetFoodInit loads the food.
 */
using static Hotfix.Audio;
using Babybus.Evo.Gestures;
using DG.Tweening;
using static Hotfix.AppCore;
using App.Main;
using Hotfix.ChineseCharacter.CharacterLearning;
using ILRuntime.Redstone.MonoEvents;
using UnityEngine;
using UnityEngine.EventSystems;
using Action = System.Action;
using Vector3 = UnityEngine.Vector3;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x77ed
{
    /// <summary>
    /// 每个火车车厢上的点击脚本
    /// </summary>
    public class DuanCarriageItem : DuanTrainItem
    {
        public Transform FoodParentTf { get; private set; }
        public Transform FoodTf { get; private set; }
        public DuanFoodType duanFoodType = DuanFoodType.None;
        private Transform[] _putTf;

        protected DuanCarriageItem(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // FoodPos is the parent that SetFoodInit puts food under, and the JointPos found by
            // the base class is replaced here by the one at this fixed path.
            FoodParentTf = BaseView.FindObject("FoodPos", transform).transform;
            JointPosTf = BaseView.FindObject("汉字新字教学@车厢_汉字-短_运行动作/红色火车厢_1/JointPos", transform).transform;
        }

        private Interaction_0x77ed_Widget _duanGameControl;
        /// <summary>
        /// 脚本绑定权限放到dll里，用传参方式设置
        /// </summary>
        /// <param name="duanGameControl"></param>
        public void SetDrag(Interaction_0x77ed_Widget duanGameControl)
        {
            // Copies the plane and drop points from the widget, which the handlers read later, so
            // this must be called before the first press; the event hooks are added last.
            _duanGameControl = duanGameControl;
            _cam = Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera; //拿到热更声明好的相机
            _plane = _duanGameControl.Plane;
            _putTf = _duanGameControl.putTFs;
            
            gameObject.OnDown(OnDown);
            gameObject.OnUp(OnUp);
            gameObject.GetOrAddComponent<MonoEventDrag>().OnDragEvent.AddListener(ob => OnDrag((PointerEventData)ob));
        }

        void OnDown()
        {
            // isEnable lives on the shared widget, so clearing it blocks every carriage at once,
            // for example during the 0.3 s after a drop.
            if (!_duanGameControl.isEnable) return;

            // A second press before a release does nothing, so the enlarge or shake happens once
            // per press and release.
            if (!_isSelect)
            {
                _isSelect = true;
                _duanGameControl.CancelTip();   //手指开始滑动后取消提示
                if (duanFoodType == DuanFoodType.Corn)
                {
                    //把节点置为初始状态
                    transform.DOKill();
                    // DOKill first so the enlarge does not compete with a running tween;
                    // ResetToStartPos later restores scale 1.
                    transform.DOScale(1.2f, 0.2f).SetLink(transform.gameObject);

                    Sound.Play("z_0x77ed.seg/audio/sound/sfxcgxzduan14905.ogg");
                }
                else
                {
                    ShakeFood();
                }
            }
        }
        private Camera _cam; //用于挂载相机
        private Ray _ray;
        private Plane _plane; //定义平面
        private float _rayPlaneDistance; //射线与平面的距离
        private bool _isSelect = false;
        /// <summary>
        /// 使食物能被拖拽
        /// </summary>
        /// <param name="eventData"></param>
        void OnDrag(PointerEventData eventData)
        {
            if (!_duanGameControl.isEnable) return;

            if (duanFoodType == DuanFoodType.Corn && _isSelect)
            {
                // The ray through the pointer meets the plane at the returned distance, and
                // GetPoint turns that distance into a world point, so the carriage stays on the
                // plane under the finger.
                _ray = _cam.ScreenPointToRay(eventData.position);
                _plane.Raycast(_ray, out _rayPlaneDistance);
                // Layer 12 only while dragging; the put-down step switches back to layer 0.
                transform.ChangeLayer(12);
                transform.position = _ray.GetPoint(_rayPlaneDistance); 
            }
        }

        void OnUp()
        {
            if (!_duanGameControl.isEnable) return;

            if (_isSelect)
            {
                // Selection is cleared before the corn check, so a non-corn carriage can be
                // pressed again after its release.
                _isSelect = false;
                if (duanFoodType == DuanFoodType.Corn)
                {
                    // Input stops for all carriages, and the empty 0.3 s tween below acts as a
                    // timer that re-enables it and moves the train; it runs alongside the 0.8 s
                    // PutDownCorn, not after it.
                    _duanGameControl.isEnable = false;
                    _duanGameControl.ChangeCurCornsCar(this);   //当前玉米小车是哪一个（传参使用GameControl中的方法，避免7个车厢的反复查找）
                    Sound.Play("z_0x77ed.seg/audio/sound/sfxcgxzduan14903.ogg");
                    PutDownCorn(() =>   //放在左右车厢的预设点动画
                    {
                        transform.ChangeLayer(0);
                        // The corn is handed to the desk at the put-down moment, after the second
                        // drop point is reached and before the carriage rises.
                        CornFallDown(_duanGameControl.CornsInDeskParent.transform);
                    }, null);
                    DOTween.To(() => 0, x => { }, 1, 0.3f).OnComplete(() =>
                    {
                        _duanGameControl.isEnable = true;
                        _duanGameControl.TrainCarriageMove(this);
                    }).SetLink(gameObject);
                }
            }
        }

        public void SetFoodInit(Transform foodTf, DuanFoodType type)
        {
            duanFoodType = type;
            FoodTf = foodTf;
            // The food is reparented with an identity local pose and the carriage is reset, so
            // both appear at rest.
            FoodTf.gameObject.SetActive(true);
            FoodTf.SetParent(FoodParentTf);
            FoodTf.localPosition = Vector3.zero;
            FoodTf.localEulerAngles = Vector3.zero;
            FoodTf.localScale = Vector3.one;
            ResetToStartPos();
        }

        public void CornFallDown(Transform putPosTf)  //车厢投放玉米方法
        {
            // Only a corn carriage that still holds a food child drops anything.
            if (duanFoodType == DuanFoodType.Corn && FoodParentTf.childCount > 0)
            {
                // The counter is incremented first and used 1-based: the first corn fills desk
                // child 0, the third fills child 2, so the desk needs a slot for every corn
                // dropped.
                _duanGameControl.getCornNum++;
                Transform originCornFood = FoodParentTf.GetChild(0);    //永远都是替换第一个节点上的玉米
                Transform corn = putPosTf.GetChild(_duanGameControl.getCornNum - 1);
                Transform cornInDesk = corn.GetChild(0);  //永远都是替换第一个节点上的玉米
                // The desk corn starts at the carriage corn's exact world pose and the carriage
                // corn goes back to pool 0 hidden, so the swap cannot be seen before the 0.3 s
                // flight to the slot.
                cornInDesk.position = originCornFood.position;
                cornInDesk.localScale = originCornFood.localScale;
                cornInDesk.eulerAngles = originCornFood.eulerAngles;
                
                originCornFood.SetParent(_duanGameControl.foodObjPools[0].transform);
                originCornFood.localPosition = Vector3.zero;
                originCornFood.gameObject.SetActive(false);
                cornInDesk.gameObject.SetActive(true);
                DoChangeToTarget(cornInDesk, corn, 0.3f, () =>
                {
                    //落位后处理
                    if (cornInDesk.childCount > 1)
                        cornInDesk.GetChild(1).gameObject.SetActive(true);
                    // After landing, the desk corn's second child is shown if it has one and the
                    // squash animation plays.
                    var s = AddWidget<DuanPutDownAnim>(cornInDesk);
                    s.SetDuangMethod();
                });
            }
        }

        public Sequence DoChangeToTarget(Transform tf, Transform target,float time,TweenCallback complete = null,
            Ease moveEase = Ease.Unset, Ease rotateEase = Ease.Unset, Ease scaleEase = Ease.Unset)
        {
            // Move, rotate and scale are joined so they run together over time, and complete is
            // appended so it fires after all three; the Sequence is returned so PutDownCorn can
            // nest it.
            Sequence seq = DOTween.Sequence();
            seq.Append(tf.DOMove(target.position, time).SetEase(moveEase));
            seq.Join(tf.DORotateQuaternion(target.rotation, time).SetEase(rotateEase));
            // DOScale sets local scale, so the target's localScale is copied as is.
            seq.Join(tf.DOScale(target.localScale, time).SetEase(scaleEase));
            if (complete != null) seq.AppendCallback(complete);
            return seq;
        }
        
        public void PutDownCorn(TweenCallback putDownEvent,TweenCallback callback)
        {
            // Needs at least two drop points: 0.3 s to the first, 0.2 s to the second, the
            // put-down event, a 0.3 s rise of 3 units, then a reset to the start pose.
            DOTween.Sequence().SetLink(gameObject)
                .Append(DoChangeToTarget(transform, _putTf[0],0.3f)).Append(DoChangeToTarget(transform, _putTf[1],0.2f))
                .AppendCallback(putDownEvent)
                .Append(transform.DOMoveY(3, 0.3f).SetRelative().SetLink(gameObject))
                .AppendCallback(() =>
                {
                    ResetToStartPos();
                    callback?.Invoke();
                });
        }

        /// <summary>
        /// 食材面板上选择的不是玉米
        /// </summary>
        public void ShakeFood()
        {
            // The hint plays once on the food itself, and the widget is told that a wrong food was
            // picked.
            var hint = AddWidget<DragShakeTipHint_Widget>(FoodTf);
            hint.HintOnce();
            _duanGameControl.ClickWrongMethod();
        }

        public void HideRecycleFood()
        {
            // Does nothing when the carriage is empty; otherwise the first food goes back to pool
            // 0 hidden.
            if (FoodParentTf.childCount == 0) return;
            Transform originCornFood = FoodParentTf.GetChild(0);     //放在右侧材料区
            originCornFood.SetParent(_duanGameControl.foodObjPools[0].transform);
            originCornFood.gameObject.SetActive(false);
        }
    }
}
