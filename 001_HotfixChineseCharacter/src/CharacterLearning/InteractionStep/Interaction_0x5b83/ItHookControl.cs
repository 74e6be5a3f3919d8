/*
 * Controls a telescopic hook arm. The arm turns horizontally toward a hit point, extends the hook
 * while stretching its line, closes the claws and shows a food item in a slot, then retracts and
 * turns back. Several fields are shared between calls: StretchHook stores its duration in
 * _strenthTime and ShrinkHook reuses it, hookVec2 holds the claw offsets read by GetFoodHook and
 * PutFoodHook, and ShowFood records the food's world rotation for RotateFoodParent to restore.
 * Initialize reads the claws under IronHook, so InitFinder must have run first.
 */
using DG.Tweening;
using XPI;
using Object = UnityEngine.Object;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5b83
{
    public class ItHookControl : BaseWidgetWithSObject
    {
        /// <summary>
        /// The claw transforms are children 1 and 0 of IronHook's child 1. Their starting rotations
        /// are captured in Initialize as the base for every claw angle.
        /// </summary>
        private Transform _leftHook;

        private Transform _rightHook;

        //初始的左右旋转
        Vector3 _oriLeftRotate;
        Vector3 _oriRightRotate;

        public Transform IronLine { get; private set; }

        public Transform IronHook { get; private set; }

        public Transform FoodParent { get; private set; }

        public Transform CurHookFood { get; private set; }

        public bool isCanClick;

        public ItFoodType curFoodType = ItFoodType.None;

        /// <summary>
        /// Seconds of travel per unit of distance. With the default 0.2, a distance of 2 takes 0.4s
        /// to stretch and 0.4s to shrink.
        /// </summary>
        public float strenthSpeed = 0.2f;

        float _strenthTime = 0.5f;

        /// <summary>
        /// The line's Z scale is dis divided by this value. A distance of 1.35 gives a scale of
        /// 0.5.
        /// </summary>
        float _lineLength = 2.7f;

        Vector3 _curHookEular = Vector3.zero;

        /// <summary>
        /// Holds Y-angle offsets in degrees: x turns the right claw negative and y turns the left
        /// claw positive from their starting angles.
        /// </summary>
        public Vector2 hookVec2 = new Vector2(0, 0);

        protected override void Initialize()
        {
            base.Initialize();
            _leftHook = IronHook.GetChild(1).GetChild(1);
            _rightHook = IronHook.GetChild(1).GetChild(0);
            _oriLeftRotate = _leftHook.localEulerAngles;
            _oriRightRotate = _rightHook.localEulerAngles;
        }

        public void SetHookLayer(int layer = 12)
        {
            gameObject.layer = layer;
        }

        /// <summary>
        /// Moves both claws to twice the offset over time, then back to a single offset over
        /// time/2, and only then runs the callback. The whole sequence takes 1.5×time. With
        /// hookVec2 (10,10) and a right claw starting at 0, the right claw goes to -20 and then
        /// -10. X and Z are forced to 0.
        /// </summary>
        public void GetFoodHook(float time, TweenCallback callback = null)
        {
            Sequence sequence = DOTween.Sequence().SetLink(gameObject);
            sequence.Append(_rightHook.DOLocalRotate(new Vector3(0, _oriRightRotate.y - 2 * hookVec2.x, 0), time)
                .SetEase(Ease.Linear).SetLink(gameObject));
            sequence.Join(_leftHook.DOLocalRotate(new Vector3(0, _oriLeftRotate.y + 2 * hookVec2.y, 0), time)
                .SetEase(Ease.Linear).SetLink(gameObject));
            sequence.Append(_rightHook.DOLocalRotate(new Vector3(0, _oriRightRotate.y - hookVec2.x, 0), time / 2)
                .SetEase(Ease.Linear).SetLink(gameObject));
            sequence.Join(_leftHook.DOLocalRotate(new Vector3(0, _oriLeftRotate.y + hookVec2.y, 0), time / 2)
                .SetEase(Ease.Linear).SetLink(gameObject));
            sequence.AppendCallback(callback);
        }

        /// <summary>
        /// Runs only the opening stage of GetFoodHook. With hookVec2 at zero, it returns both claws
        /// to their starting Y angles.
        /// </summary>
        public void PutFoodHook(float time = 0.1f, TweenCallback callback = null)
        {
            Sequence sequence = DOTween.Sequence().SetLink(gameObject);
            sequence.Append(_rightHook.DOLocalRotate(new Vector3(0, _oriRightRotate.y - 2 * hookVec2.x, 0), time)
                .SetEase(Ease.Linear).SetLink(gameObject));
            sequence.Join(_leftHook.DOLocalRotate(new Vector3(0, _oriLeftRotate.y + 2 * hookVec2.y, 0), time)
                .SetEase(Ease.Linear).SetLink(gameObject));
            sequence.AppendCallback(callback);
        }

        /// <summary>
        /// 让抓钩转向目标位置
        /// </summary>
        /// <param name="hitPos"></param>
        /// <param name="callback"></param>
        public void RotateToAnimal(Vector3 hitPos, TweenCallback callback = null)
        {
            // Flattening the target to the arm's own height makes DOLookAt turn the arm only
            // horizontally.
            var curPos = new Vector3(hitPos.x, transform.position.y, hitPos.z);
            Vector3.Angle(transform.position, curPos);
            RotateFoodParent(0.2f);
            transform.DOLookAt(curPos, 0.3f).SetLink(transform.gameObject).OnComplete(() =>
            {
                //钩爪会撞击有厚度的精灵，因为命中是取的中心点，距离是取中心点到轴心
                float dis = Vector3.Distance(IronHook.position, hitPos);
                // Only distances over 0.35 are shortened: 1.0 becomes 0.65, while 0.3 stays 0.3.
                dis = dis > 0.35f ? dis - 0.35f : dis;
                StretchHook(dis, () => { callback?.Invoke(); });
            });
        }

        public void RotateFoodParent(float time = 0.2f)
        {
            // Does nothing when no food is shown.
            if (CurHookFood == null) return;
            // DORotate works in world space, so the food returns to the world orientation it had
            // when shown, whatever the arm's current turn.
            var tweener = CurHookFood.DORotate(_curHookEular, time).SetLink(CurHookFood.gameObject);
        }

        public void StretchHook(float dis, TweenCallback callback = null)
        {
            Audio.Sound.Play("z_0x5b83.seg/audio/sound/sfxcgxzta13706.ogg");
            Log.Info("距离dis:" + dis.ToString());
            // The duration grows linearly with distance, and a distance of 0 finishes at once.
            _strenthTime = strenthSpeed * dis;
            var tweener = IronHook.DOLocalMoveZ(dis, _strenthTime).SetEase(Ease.Linear).SetLink(IronHook.gameObject);
            // The hook and the line share duration and ease, so the tip stays at the line's end.
            // The callback hangs on the line tween.
            var tweener2 = IronLine.DOScaleZ(dis / _lineLength, _strenthTime).SetEase(Ease.Linear)
                .SetLink(IronLine.gameObject).OnComplete(() => { callback?.Invoke(); });
        }

        public void ShrinkHook(bool isEat = false, TweenCallback callback = null)
        {
            if (isEat)
            {
                // When eating, the offsets are cleared and PutFoodHook reopens the claws to their
                // starting angles over the default 0.1s.
                hookVec2 = Vector2.zero;
                PutFoodHook();
            }

            // A negative duration, which comes from a negative strenthSpeed, is replaced by 0.5s.
            if (_strenthTime < 0)
            {
                _strenthTime = 0.5f;
            }

            var tweener1 = IronHook.DOLocalMoveZ(0, _strenthTime).SetEase(Ease.Linear).SetLink(IronHook.gameObject);
            var tweener2 = IronLine.DOScaleZ(0, _strenthTime).SetEase(Ease.Linear).SetLink(IronLine.gameObject)
                .OnComplete(() =>
                {
                    RotateFoodParent(0.2f);
                    // The arm turns back to zero local rotation only after the retraction ends,
                    // and the callback runs last.
                    transform.DOLocalRotate(Vector3.zero, 0.2f).SetLink(transform.gameObject).OnComplete(() =>
                        callback?.Invoke());
                });
        }

        public void ShowFood(ItFoodType itFoodType, float time = 0.2f)
        {
            // Cleared first, so ItFoodType.None or any unlisted type leaves no food shown, and
            // RotateFoodParent then does nothing.
            CurHookFood = null;
            switch (itFoodType)
            {
                case ItFoodType.Radish:
                    // Radish uses slot 0 while that slot has a child and otherwise falls back to
                    // slot 1. Each type shows the first child of its slot.
                    if (FoodParent.GetChild(0).childCount > 0)
                    {
                        CurHookFood = FoodParent.GetChild(0).GetChild(0);
                    }
                    else
                    {
                        CurHookFood = FoodParent.GetChild(1).GetChild(0);
                    }

                    break;
                case ItFoodType.Fish:
                    CurHookFood = FoodParent.GetChild(2).GetChild(0);
                    break;
                case ItFoodType.Grass:
                    CurHookFood = FoodParent.GetChild(3).GetChild(0);
                    break;
                case ItFoodType.Bone:
                    CurHookFood = FoodParent.GetChild(4).GetChild(0);
                    break;
            }

            if (CurHookFood)
            {
                // Stops running tweens on the food before it pops in from zero scale.
                CurHookFood.DOKill();
                CurHookFood.localScale = Vector3.zero;
                CurHookFood.gameObject.SetActive(true);
                // Stores the world rotation that RotateFoodParent later restores.
                _curHookEular = CurHookFood.eulerAngles;
                CurHookFood.DOScale(Vector3.one, time).SetLink(CurHookFood.gameObject);
                Log.Info("当前的食物：" + CurHookFood.name + ",显示情况：" + CurHookFood.gameObject.activeInHierarchy);
            }
        }

        protected ItHookControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();

            IronLine = BaseView.FindObject("伸缩臂/第27课道具-投食器线", transform).transform;
            IronHook = BaseView.FindObject("伸缩臂/第27课道具-投食器钩子", transform).transform;
            FoodParent = BaseView.FindObject("伸缩臂/第27课道具-投食器钩子/食物位置", transform).transform;
        }

        public void FindOutside(Transform outParent)
        {
        }
    }
}
