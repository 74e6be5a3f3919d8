/*
 * Drives one draggable gem in a physics chain game. SetInit must run first: it stores the gem type
 * and the shared StoneOperateControl, then hands Start, Update and OnCollisionStay to the
 * gameObject's event helpers. DownEvent, DragEvent and UpEvent carry one press, drag and release.
 * While the held gem touches another gem of the same type, AddGemToSelectList hinges the new gem
 * onto the chain and records it in the control's selectGemStoneAI list. IsShowTip and StopTip
 * pulse the model, and FlytoNeck sends the gem along a curved path to a target.
 */
using System;
using static Hotfix.AppCore;
using DG.Tweening;
using UnityEngine;
using Task = System.Threading.Tasks.Task;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x77f3
{
    /// <summary>
    /// Gem behaviour bound to one transform; child 0 is the model scaled through _oriScale, and
    /// child 1 is a second child whose scale and visibility change with selection and flight.
    /// </summary>
    public class GemStoneAI :BaseWidgetWithSObject
    {
        
        /// <summary>
        /// Only gems whose gemType equals this one are chained in AddGemToSelectList.
        /// </summary>
        public GemType gemType;
        /// <summary>
        /// True only for the gem the press started on, from DownEvent until UpEvent.
        /// </summary>
        public bool isDragOne;
        /// <summary>
        /// Set for the held gem and for every gem chained to it; a connected gem can't be picked or
        /// chained again.
        /// </summary>
        public bool isConnect;
        public Rigidbody Rigidbody { get; private set; }
        private Vector3 _oriPos;
        public bool isSetAngle;
        /// <summary>
        /// Seconds gathered toward the next one-second stillness check in Update.
        /// </summary>
        private float _time;
        /// <summary>
        /// Local position at the last stillness check, compared with the current one to measure how
        /// far the gem moved.
        /// </summary>
        public Vector3 lastPos = new Vector3(0, 0, 0);
        public Vector3 stopAngle = new Vector3(0, 0, 0);
        /// <summary>
        /// Transform of the gem most recently chained, which is passed to AddLineRenderEF.
        /// </summary>
        public Transform ChildNote {get;private set;}
        //物体原始毛高度
        private Vector3 _oriScale = new Vector3(200,200,200);
        private StoneOperateControl _stoneOperateControl;
        protected override void Initialize()
        {
            base.Initialize();
            // Cached once here; every physics change below goes through this Rigidbody.
            Rigidbody = transform.GetComponent<Rigidbody>();
        }

        private void Start()
        {
            // The root scale becomes 1.5, and lastPos starts from where the gem stands, so the
            // first stillness check measures from here.
            transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            lastPos = transform.localPosition;
        }

        /// <summary>
        /// Must run before any other call, because every method reads _stoneOperateControl.
        /// </summary>
        public void SetInit(GemType type ,StoneOperateControl operateControl)
        {
            gemType = type;
            _stoneOperateControl = operateControl;
            transform.gameObject.HandleStartEvent(Start);
            gameObject.HandleUpdateEvent(Update);
            gameObject.HandleOnCollisionStayEvent(OnCollisionStay);
        }

        /// <summary>
        /// While the gem is unchained and the control has a curFirstGemAI, it samples its position
        /// once a second. If it moved less than 15 local units, its rotation is pinned to the angle
        /// at that moment on every frame until a later sample shows more movement.
        /// </summary>
        public void Update()
        {
            if (transform == null)
            {
                return;
            }
            if (!isConnect && _stoneOperateControl.curFirstGemAI != null)
            {
                _time += Time.deltaTime;
                if (_time >= 1)
                {
                    // Example: lastPos (0,0,0) and now (9,12,0) give a distance of 15, which is
                    // not below 15, so the angle is released; a move to (9,11,0), about 14.2,
                    // locks it.
                    if (Vector3.Distance(lastPos, transform.localPosition) < 15)
                    {
                        stopAngle = transform.localEulerAngles;
                        isSetAngle = true;
                    }
                    else
                    {
                        isSetAngle = false;
                    }
                   
                    // The timer goes back to 0 rather than subtracting 1, so any time past one
                    // second is dropped.
                    _time = 0;
                    lastPos = transform.localPosition;
                }
                if (isSetAngle)
                {
                    transform.localEulerAngles = stopAngle;
                }
            }
           
            
        }

        //点击宝石下去时
        public void DownEvent()
        {
            if (transform == null)
            {
                return;
            }
            // A gem that is already held or already chained ignores the press.
            if (!isDragOne && !isConnect)
            {
                
                isConnect = true;
                isDragOne = true;
                // The held gem joins the shared list here, and AddGemToSelectList treats it as the
                // head at index 0.
                _stoneOperateControl.selectGemStoneAI.Add(this);
                // Kinematic, so the physics engine stops moving it and only MovePosition in
                // DragEvent does.
                Rigidbody.isKinematic = true;
                // Grows the model from 200 to 230 per axis over 0.2 s; the tween is linked to the
                // child so it ends with that object.
                transform.GetChild(0).DOScale(1.15f * _oriScale, 0.2f).SetLink(transform.GetChild(0).gameObject);
                App.Main.EffectManager.ShowHolders("钻石选中",gameObject);
                transform.GetChild(1).localScale = Vector3.one * 1.15f;
                // The drag start point, which DragEvent moves forward each time the gem gets more
                // than 20 units from it.
                _oriPos = transform.position;
            }
           
        }
        
       
        
        //拖拽宝石时
        public void DragEvent(Vector3 pos)
        {
            if (transform == null)
            {
                return;
            }
            
            if (isDragOne)
            {
                // Moves a kinematic body toward pos through the physics step, so collisions with
                // other gems still raise OnCollisionStay.
                Rigidbody.MovePosition(pos);
                if (Vector3.Distance(_oriPos, transform.position) > 20)
                {
                    _oriPos = transform.position;
                }
            }
        }
        
        //抬起鼠标时
        public void UpEvent()
        {
            if (transform == null)
            {
                return;
            }
            // Only the gem that was pressed undoes its state; chained gems and the selection list
            // are not changed here.
            if (isDragOne)
            {
                isDragOne = false;
                isConnect = false;
                Rigidbody.isKinematic = false;
                transform.GetChild(0).DOScale(_oriScale, 0.2f).SetLink(transform.GetChild(0).gameObject);
                // Removes the hinge that ties this gem to the first chained gem; only the joint on
                // this gem is removed.
                if (gameObject.GetComponent<HingeJoint>())
                {
                    UnityEngine.Object.Destroy(gameObject.GetComponent<HingeJoint>());
                }
                App.Main.EffectManager.HideHolders("钻石选中",gameObject);
                transform.GetChild(1).localScale = Vector3.one;
         

            }
        }

        //和别的宝石接触时
        private void OnCollisionStay(object obj)
        {
            if (transform == null)
            {
                return;
            }
            // The event helper passes the collision as object; anything other than a Collision
            // would throw here.
            Collision collision = (Collision)obj;
            
            // Runs on every physics step while the contact lasts, so the stir sound is requested
            // each step.
            if (isDragOne && _stoneOperateControl.isDrag)
            {
                //如果是拖拽了自己物体触碰到的
                _stoneOperateControl.PlayStirSound();
                // The index is the text after the last underscore, for example "Stone_7" gives 7
                // in allStoneInScene. A non-numeric tail makes int.Parse throw, and an index
                // outside the list throws as well.
                string name = collision.transform.name;
                if (name.Contains("Stone_")) 
                { 
                    int i = int.Parse(name.Substring(name.LastIndexOf("_") + 1));
                    GemStoneAI gemstone01 = _stoneOperateControl.allStoneInScene[i];
                    AddGemToSelectList(gemstone01);
                }
            }
        }

        //将这个宝贝添加到链接宝石的队列里
        public void AddGemToSelectList(GemStoneAI colGemStone)
        { 
          
            // Skips gems of another type, gems already chained and gems already listed, so
            // touching the same gem twice chains it once.
            if (colGemStone.gemType == gemType && !colGemStone.isConnect && !_stoneOperateControl.selectGemStoneAI.Contains(colGemStone))
            {
              
                ChildNote = colGemStone.transform;//最后连接的子节点
                //上一个宝石设置为下车状态
                colGemStone.isConnect = true;
                // Held kinematic while it is placed and hinged; the loop at the end turns physics
                // back on for it.
                colGemStone.Rigidbody.isKinematic = true;
                //给下一个宝石固定，为了随着自己的移动而改变
                colGemStone.Rigidbody.constraints = RigidbodyConstraints.FreezePositionZ;
             
                // The selection effect is shown only on gems that have more than one child.
                if (colGemStone.transform.childCount > 1)
                {
                    App.Main.EffectManager.ShowHolders("钻石选中",colGemStone.gameObject);
                    App.Main.EffectManager.PlayHolders("钻石选中",colGemStone.gameObject);
                }
                // Count 1 means only the held gem is listed, so this is the first link. Insert(1,
                // ...) below needs at least one entry, which means DownEvent must already have
                // run.
                if (_stoneOperateControl.selectGemStoneAI.Count <= 1)
                {
                    // Places the new gem 129 local units above the held gem and hinges the held
                    // gem to it, turning about the Y axis.
                    colGemStone.transform.localPosition = transform.localPosition + new Vector3(0, 129, 0);
                    HingeJoint hingeJoint = gameObject.AddComponent<HingeJoint>();
                    hingeJoint.connectedBody = colGemStone.Rigidbody;
                    hingeJoint.axis = new Vector3(0, 1, 0);
                 
                }
                else
                {
                    //上上一个宝石
                    GemStoneAI gemstoneAI01 = _stoneOperateControl.selectGemStoneAI[1];
                    // Index 0, the held gem, stays kinematic; every chained gem is frozen while
                    // the chain is rebuilt.
                    for (int i = 1; i < _stoneOperateControl.selectGemStoneAI.Count; i++)
                    {
                        _stoneOperateControl.selectGemStoneAI[i].Rigidbody.isKinematic = true;
                    }
                    //自己的子节点的位置设置为上车宝石的下方
                    colGemStone.transform.localPosition = transform.localPosition + new Vector3(0, 129, 0);
                    //上一个宝石的位置设置为wh的下方
                    gemstoneAI01.transform.localPosition = colGemStone.transform.localPosition + new Vector3(0, 129, 0);
                    //上一个的宝石的下车宝石关联到上上个宝石
                    HingeJoint hingeJoint = colGemStone.gameObject.AddComponent<HingeJoint>();
                    // Example: with list [A, B], when C is added, C goes 129 above A and B 258
                    // above A. C hinges to B, A's hinge moves from B to C, and the list becomes
                    // [A, C, B].
                    hingeJoint.connectedBody = gemstoneAI01.Rigidbody;
                    hingeJoint.axis = new Vector3(0, 1, 0);
                    //下一个宝石与自己相连
                    HingeJoint nextHingeJoint = gameObject.GetComponent<HingeJoint>();
                    // Uses the hinge made on the first link; if the held gem has no HingeJoint,
                    // this line throws.
                    nextHingeJoint.connectedBody = colGemStone.Rigidbody;
                    nextHingeJoint.axis = new Vector3(0, 1, 0);
                   
                }

          
                // New gems go in right behind the held gem, so index 1 is always the newest link
                // and older links move toward the end.
                _stoneOperateControl.selectGemStoneAI.Insert(1, colGemStone);
                _stoneOperateControl.AddLineRenderEF(ChildNote);
                // Gives physics back to every chained gem, leaving the held gem at index 0
                // kinematic.
                for (int i = 1; i < _stoneOperateControl.selectGemStoneAI.Count; i++)
                {
                    _stoneOperateControl.selectGemStoneAI[i].Rigidbody.isKinematic = false;
                }
            }
            
            
        }

        //是否显示提示缩放特效
        public void IsShowTip()
        {
            if (transform == null)
            {
                return;
            }
            // Loops forever, each cycle lasting 1.04 s: 0.4 s up to 216, a 0.12 s pause, 0.4 s
            // down to 184, then another 0.12 s pause. The sequence targets child 0, so StopTip's
            // DOKill on that child ends it.
            DOTween.Sequence()
                .SetLink(transform.GetChild(0).gameObject)
                .Append(transform.GetChild(0).DOScale(_oriScale * 1.08f, 0.4f)
                    .SetEase(Ease.Linear)
                    .SetLink(transform.gameObject))
                .AppendInterval(0.12f)
                .Append(transform.GetChild(0).DOScale(_oriScale * 0.92f, 0.4f)
                    .SetEase(Ease.Linear)
                    .SetLink(transform.gameObject))
                .AppendInterval(0.12f)
                .SetLoops(-1)
                .SetTarget(transform.GetChild(0));
            

        }

        //取消
        public void StopTip()
        {
            if (transform == null)
            {
                return;
            }
            transform.GetChild(0).DOKill();
            // Kill leaves the model wherever the pulse stopped, so the scale is set back to 200.
            transform.GetChild(0).localScale = _oriScale;
        }

        public void FlytoNeck(Vector3 endPos,float time)
        {
            if (transform == null)
            {
                return;
            }
            Vector3[] wps = new Vector3[3];
            // The end point keeps the gem's z from the moment of the call, which is before the
            // pull to local z -100 below.
            wps[2] = new Vector3(endPos.x, endPos.y, transform.position.z);
            transform.DOScale(1.3f,0.2f).SetLink(gameObject);
            transform.DOLocalMoveZ(-100,0.2f).SetLink(gameObject).OnComplete(()=>
            {
                wps[0] = transform.position;
                // The middle waypoint lies three quarters of the way from start to end, raised 200
                // up. For example, start (0,0,z) and end (400,0,z) give (300,200,z).
                wps[1] = (wps[2] - wps[0]) * 0.75f + Vector3.up * 200 + wps[0];
                transform.GetChild(1).gameObject.SetActive(false);
                transform.DOScale(0.5f,time).SetLink(gameObject);
                // The path runs over the same time as the shrink to 0.5, using CatmullRom with a
                // resolution of 10 through the three points.
                transform.DOPath(wps,time, PathType.CatmullRom,
                    PathMode.Full3D, 10).SetLink(gameObject);
                
                
            });
            

        }

        protected GemStoneAI(Transform transform) : base(transform)
        {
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
