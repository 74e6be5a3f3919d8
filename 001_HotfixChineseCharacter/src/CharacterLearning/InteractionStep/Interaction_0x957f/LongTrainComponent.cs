/*
 * Makes each train carriage follow the one ahead of it in a chain. A carriage starts hidden and
 * flattened, and ShowTrainCarrige grows it into view. UpdatePosition places it 0.19 units behind
 * its parent's NextNode on the ground plane, keeps it turned toward that node, and then recurses
 * to its child, so a single call moves the rest of the chain. UpdateAnim passes the move animation
 * down the same chain.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x957f
{
    public class LongTrainComponent:BaseWidgetWithSObject
    {
        public Transform NextNode{ get; private set; }
        
        public Transform ParentNode{ get; private set; }
        public Transform ChildNode{ get; private set; }

        private float _rotateLimitAngle = 35f;
        private LongTrainHead _parentHead;
        private LongTrainComponent _parentComponent;
        private LongTrainComponent _childComponent;
        
        
        private Vector3 _lastParentEndPos = Vector3.one * -10f;
        
        private Transform _bodyTF;
        public int index;
        private float _curAngle;
        private Animator _anim;
        
        protected override void Initialize()
        {
            base.Initialize();
            Awake();
            Start();
        }

        private void Awake()
        {
            
            // The body is the first child, and its own first child holds the Animator.
            _bodyTF = transform.GetChild(0);
            _anim = _bodyTF.GetChild(0).GetComponent<Animator>();
        }

        public void Start()
        {
            // Hidden at x-scale 0, the body grows along x when revealed. Until it reaches scale
            // one, the game control does not count it as a visible part.
            _bodyTF.gameObject.SetActive(false);
            _bodyTF.localScale = new Vector3(0,1,1);
        }

        /// <summary>
        /// 设置车头的初始节点
        /// </summary>
        /// <param name="tf"></param>
        public void SetHeadNode(LongTrainHead tf)
        {
            _parentHead = tf;
            // Only the first carriage has a head parent; that link takes precedence in
            // UpdatePosition.
            transform.position = tf.NextNode.position;
        } 
        /// <summary>
        /// 设置车厢的初始节点
        /// </summary>
        /// <param name="tf"></param>
        public void SetParentNodeAndPos(LongTrainComponent tf)
        {
            _parentComponent = tf;
            transform.position = _parentComponent.NextNode.position;
        } 
        /// <summary>
        /// 设置车厢的下一节点
        /// </summary>
        /// <param name="tf"></param>
        public void SetChildNode(LongTrainComponent tf)
        {
            ChildNode = tf.transform;
            _childComponent = tf;
        }
        public void UpdatePosition()
        {
            // Works in the XZ plane. Lerping from the parent toward the carriage with t = 0.19 /
            // distance leaves the carriage 0.19 units from the parent. For example, a parent at
            // (0,0) and a carriage at (0.38,0) give t = 0.5 and a new position of (0.19,0). When
            // the carriage is closer than 0.19, t passes 1, Lerp clamps it, and the carriage stays
            // put. The height is copied from the parent.
            var parentNode = _parentHead != null ? _parentHead.NextNode : _parentComponent.NextNode;
            Vector2 parentPos3D = new Vector2(parentNode.position.x, parentNode.position.z);
            Vector2 curPos3D = new Vector2(transform.position.x, transform.position.z);
            var distance = Vector3.Distance(curPos3D, parentPos3D);
            curPos3D = Vector2.Lerp(parentPos3D, curPos3D, 0.19f/ distance);
            Vector3 lerpPos;
            lerpPos.x = curPos3D.x;
            lerpPos.z = curPos3D.y;
            lerpPos.y = parentNode.position.y;
            transform.position = lerpPos;
            //车身位置没有出地图
            if ((lerpPos.z > -2.1f && lerpPos.z < 2.1f) && (lerpPos.x > -3.8f && lerpPos.x < 3.8f))
            {
                transform.LookAt(parentNode.position);
                //计算进行转向所需的角度偏差
                float rotAngle = Vector3.Angle(transform.forward, parentNode.forward);
                //车厢与火车头转角大于75度则车身转到75度角的方向
                if (rotAngle > 75f)
                {
                    //计算新的transform.forward
                    //拿火车头的forward点乘车厢的transform.right，
                    //结果为正数意味着火车头的forward向量指向车厢的右侧;
                    //结果为负数或零则按指向车厢的左侧处理
                    float dotRight = Vector3.Dot(parentNode.forward, transform.right);
                    float symbol = 1;
                    if (dotRight <= 0)
                    {
                        symbol = -1;
                    }

                    // The excess over 75 degrees is removed around the Y axis, for example an
                    // angle of 90 degrees turns the carriage 15 degrees.
                    Quaternion quaternion = Quaternion.Euler(0, symbol * (rotAngle - 75f), 0) * transform.rotation;
                    transform.rotation = quaternion;
                }
            }

            if (_childComponent != null)
            {
                _childComponent.UpdatePosition();
            }
        }

        public void UpdateAnim(bool isPlay)
        {
            // Sets the Animator's "Move" flag here and on every carriage behind it.
            _anim.SetBool("Move",isPlay);
            if (_childComponent != null)
            {
                _childComponent.UpdateAnim(isPlay);
            }
        }
        
        public void ShowTrainCarrige()
        {
            _bodyTF.gameObject.SetActive(true);
            _bodyTF.DOScale(Vector3.one, 0.2f).SetLink(_bodyTF.gameObject);
        }

        protected LongTrainComponent(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();

            NextNode = BaseView.FindObject("NextNode", transform).transform;
        }

        public void FindOutside(Transform outParent)
        {
        }
    }
}
