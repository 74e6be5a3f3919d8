/*
 * Loops a ground or water tile. Each Update, while IsUpdate is on, a tile whose x has reached
 * _endPos.x is placed _distance to the right of the partner tile given through Init, so two tiles
 * scrolling left leapfrog each other. Initialize remembers the original parent so that
 * ReturnParent can take the tile off the moving parent.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5143
{
    using UnityEngine;
    
    /// <summary>
    /// 流动的水和海岸
    /// </summary>
    public class MovingWaterAndShore : BaseWidgetWithSObject
    {
        /// <summary>
        /// 是否要工作 记得使用时必须设置为true
        /// </summary>
        public bool IsUpdate { get; set; } = true;
        private Transform _oriParent;//初始父物体
        /// <summary>
        /// Partner tile; it must be set through Init before this tile first reaches _endPos.x.
        /// </summary>
        private Transform _relayTrans;
        private int _dir = 1;//方向 由于河跟地面的移动是馈赠这里不考虑角度
        /// <summary>
        /// Only the x is read. A tile at or left of x -7.8896 jumps to its partner's x plus
        /// 7.918084.
        /// </summary>
        private Vector3 _endPos = new Vector3(-7.8896f,0,0.71459f);//终点
        private float _distance = 7.918084f;//两端点距离

        protected MovingWaterAndShore(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Captured before GetYuanCoinControl reparents the tile under the moving parent, so
            // ReturnParent can undo that.
            _oriParent = transform.parent;
            gameObject.HandleUpdateEvent(Update);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            if(null==gameObject)return;
            gameObject.UnHandleUpdateEvent(Update);
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="relayTrans"></param>
        public void Init(Transform relayTrans)
        {
            _relayTrans = relayTrans;
        }

        /// <summary>
        /// 返回父物体
        /// </summary>
        public void ReturnParent()
        {
            transform.SetParent(_oriParent);
        }

        private void Update()
        {
            if (IsUpdate)
            {
                if (1 == _dir)//向前
                {
                    if (transform.position.x <= _endPos.x)
                    {
                        //设置位置 把某个方向的另一端放到这一段
                        transform.position = _relayTrans.position + Vector3.right * _distance;
                    }
                }
                else//向后
                {
                    if (transform.position.x >= _endPos.x)
                    {
                        //设置位置 把某个方向的另一端放到这一段
                        transform.position = _relayTrans.position + Vector3.right * -_distance;
                    }
                }
            }
        }
    }
}
