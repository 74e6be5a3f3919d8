/*
 * A pooled item that shows one of its child models according to a DotObjectType, then leaves the
 * scene in one of three ways: a linear move to a point, a three-point Catmull-Rom path that
 * recycles it on arrival, or a free fall advanced each fixed update until it drops below a height
 * and recycles itself. Initialize caches the children and subscribes the fall step, and OnDispose
 * unsubscribes it. ResetItem puts the item back at its local origin on the default layer when it
 * is taken from the pool.
 */
using DG.Tweening;
using UnityEngine;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x672f
{
    public class DotObjextItem : ItemInPoolBaseWidget
    {
        protected sealed override void Initialize()
        {
            base.Initialize();

            // Children are cached in hierarchy order, so child i is the model shown for the type
            // whose int value is i.
            int childCount = this.transform.childCount;

            this.objects = new UnityEngine.GameObject[childCount];

            for (int i = 0; i < childCount; i++)
            {
                this.objects[i] = this.transform.GetChild(i).gameObject;
            }

            gameObject.HandleFixedUpdateEvent(FixedUpdate);
        }

        protected sealed override void OnDispose ()
        {
            base.OnDispose();
            gameObject.UnHandleFixedUpdateEvent(FixedUpdate);
        }

        /// <summary>
        /// 设置类型（种类：雪球、羽毛、橙子）
        /// </summary>
        /// <param name="type">类型</param>
        public void SetType(DotObjectType type)
        {
            this.type = type;
            // IceCube is 0 up to Orange 4; a type past the child count leaves every child
            // hidden.
            int index = (int)type;
            for (int i = 0; i < this.objects.Length; i++)
            {
                this.objects[i].SetActive(i == index);
            }

            // Feather gets a fixed tilt, and the angles are read back into _localAngel so
            // MoveToPoint can keep x and y while it spins z.
            if (type == DotObjectType.Feather)
            {
                this.ItemTrans.localEulerAngles = new Vector3(-18.83f, -180, 0);
                _localAngel = this.ItemTrans.localEulerAngles;
            }
        }

        public void MoveToPoint(UnityEngine.Vector3 pos, float d)
        {
            // SetLink ties the tween to this object, so destroying the object kills the tween;
            // unlike PlayPath, arrival does not recycle the item.
            this.ItemTrans.DOMove(pos, d).SetEase(Ease.Linear)
                .SetLink(this.gameObject);

            if (type == DotObjectType.Feather)
            {
                // The z target is -180 + 137 = -43 degrees, reached by the shortest turn over the
                // same d seconds as the move.
                this.ItemTrans.DOLocalRotate(new Vector3(_localAngel.x, _localAngel.y, -180 + 137), d, RotateMode.Fast).SetEase(Ease.Linear)
                    .SetLink(this.gameObject);
            }
        }

        public void PlayPath(UnityEngine.Vector3 pos, float d)
        {
            Vector3[] paths = new Vector3[3];
            paths[0] = this.ItemTrans.position;
            // The middle point is the midpoint of start and target, e.g. moving from (0,0,0) to
            // (2,4,0) gives (1,2,0).
            paths[1] = (paths[0] + pos) / 2f;
            paths[2] = pos;

            Tween tween = this.ItemTrans.DOPath(paths, d, PathType.CatmullRom, PathMode.Full3D, 10).SetEase(Ease.Linear)
                .SetLink(this.gameObject);

            tween.OnComplete(() =>
            {
                // Unity's object check skips Recycle if the object was destroyed before the tween
                // finished.
                if (this.gameObject)
                {

                    this.Recycle();
                }

            });
        }

        public void SetFree(Vector3 v)
        {
            this._velocity = v;
            this.isFall = true;
            // The fall layer stays until ResetItem sets Default again.
            ChineseCharacterUtility.ChangeLayer(this.gameObject.transform, ChineseCharacterLayerType.Magic_DotObjectFall);
        }

        private void FixedUpdate()
        {
            if (this.isFall)
            {
                // Translate uses the item's own axes, and Time.deltaTime inside a fixed update
                // returns the fixed step, so a velocity of (0,-3,0) with a 0.02 s step moves the
                // item 0.06 units per tick.
                this.ItemTrans.Translate(this._velocity * UnityEngine.Time.deltaTime);

                if (this.ItemTrans.position.y < -1.8f)
                {
                    // The flag is cleared before Recycle so later ticks do not move an item that
                    // is back in the pool.
                    this.isFall = false;
                    this.Recycle();
                }
            }
        }

        /// <summary>
        /// 取出池子的时候恢复初始状态
        /// </summary>
        public sealed override void ResetItem()
        {
            base.ResetItem();
            this.ItemTrans.localPosition = Vector3.zero;
            ChineseCharacterUtility.ChangeLayer(this.gameObject.transform, ChineseCharacterLayerType.Default);
        }

        #region private

        /// <summary>
        /// 获取transform
        /// </summary>
        public Transform ItemTrans { get; private set; }

        /// <summary>
        /// 物件类型
        /// </summary>
        public DotObjectType type = DotObjectType.IceCube;
        /// <summary>
        /// 不同类型物件
        /// </summary>
        public GameObject[] objects;

        /// <summary>
        /// 是否正在下落
        /// </summary>
        public bool isFall;

        private Vector3 _velocity;

        private Vector3 _localAngel;

        #endregion

        #region Find
        protected DotObjextItem(Transform transform) : base(transform)
        {
        }

        protected sealed override void InitFinder()
        {
            base.InitFinder();
            this.ItemTrans = this.transform;
        }
        #endregion

        #region Outside
        public void FindOutside(Transform outParent = null)
        {
        }
        #endregion

    }
}
