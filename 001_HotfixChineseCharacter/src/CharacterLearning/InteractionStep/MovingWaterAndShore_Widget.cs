/*
 * Wraps a moving shore back to the far side once it passes an end point, so a limited set of shore
 * pieces can stand in for an endless one. Initialize records the transform and its parent and
 * registers Update to run every frame through ChineseCharacterUtility. OnDispose cancels that
 * registration. Update does not move the shore itself. It only places it again, at distance from
 * relayTrans, when its world x crosses endPos.x. Init must therefore supply relayTrans before
 * isUpdate is set, because Update reads relayTrans.
 */
using UnityEngine;


namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep
{
    /// <summary>
    /// 换岸装置的移动岸
    /// </summary>
    public class MovingWaterAndShore_Widget : BaseWidgetWithSObject
    {
        /// <summary>
        /// 动的岸的transform
        /// </summary>
        public Transform moveTrans;

        /// <summary>
        /// 动的岸初始父物体
        /// </summary>
        public Transform oriParent;

        /// <summary>
        /// 跳转传送石
        /// </summary>
        public Transform relayTrans;

        /// <summary>
        /// 是否开始移动
        /// </summary>
        public bool isUpdate;

        /// <summary>
        /// Kept only so OnDispose can cancel the per-frame call that Initialize registered.
        /// </summary>
        private ILRuntime.Redstone.ITimeHandler _updateHandler;

        protected override void Initialize()
        {
            base.Initialize();
            moveTrans = transform;
            // The starting parent is recorded so ReturnParent can undo any later reparenting of
            // the shore.
            oriParent = transform.parent;
            //运动
            _updateHandler = ChineseCharacterUtility.AddUpdate(RefSObject, Update);
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="relayTrans">跳转核心位置</param>
        /// <param name="dir">运动方向</param>
        /// <param name="isUpdate">是否运动</param>
        /// <param name="endPos">运动终点位置</param>
        /// <param name="distance">两个岸的距离</param>
        public void Init(Transform relayTrans,int dir,bool isUpdate,Vector3 endPos,float distance)
        {
            this.relayTrans = relayTrans;
            this.dir = dir;
            this.isUpdate = isUpdate;
            this.endPos = endPos;
            this.distance = distance;
        }

        protected override void OnDispose(){
            base.OnDispose();
            ChineseCharacterUtility.CancelUpdate(_updateHandler);
        }

        /// <summary>
        /// 回到初始父物体上
        /// </summary>
        public void ReturnParent()
        {
            moveTrans.SetParent(oriParent);
        }
        /// <summary>
        /// 岸的移动方向
        /// </summary>
        public int dir = 1;//1正方向，其他为负方向

        /// <summary>
        /// 终点的位置
        /// </summary>
        public Vector3 endPos = new Vector3(-7.784242f, 0.01400018f, 1.789428f);

        /// <summary>
        /// 两个岸的距离
        /// </summary>
        public float distance = 7.7887f;

        /// <summary>
        /// 岸的移动方法
        /// </summary>
        /// <param name="t"></param>
        private void Update(float t)
        {
            // With isUpdate false the shore is left wherever it is, and nothing is checked.
            if (isUpdate)
            {
                if (dir == 1)
                {
                    if(moveTrans.position.x <= endPos.x)
                    {
                        // With relayTrans at x = 0 and the default distance 7.7887, a shore that
                        // drifts to x ≤ -7.784242 is placed at x = 7.7887. It takes the relay's y
                        // and z.
                        moveTrans.position = relayTrans.position + Vector3.right * distance;
                    }
                }
                else
                {
                    // Any dir other than 1 mirrors the check: the shore wraps once x ≥ endPos.x
                    // and is placed distance to the left of the relay.
                    if (moveTrans.position.x >= endPos.x)
                    {
                        moveTrans.position = relayTrans.position + Vector3.right * -distance;
                    }
                }
            }

        }
        //找元素赋值的初始化找元素函数
        protected override void InitFinder()
        {
            base.InitFinder();
        }

        protected MovingWaterAndShore_Widget(Transform transform) : base(transform)
        {
        }

        //外部查找元素
        public void FindOutside(Transform outParent)
        {

        }
    }
}
