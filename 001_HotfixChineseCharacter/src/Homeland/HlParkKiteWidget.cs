/*
 * Runs a park kite that can be dragged, dropped, stacked, handed to a sprite and flown off screen.
 * InitKite sets it up, and it stays hidden from navigation and physics until MoveToGround lands
 * it. The base widget's pointer callbacks (ClickDown/BeginDrag, then EndDrag/ClickUp) set the drag
 * state and lead into OnUpAction. On release, raycasts decide whether the kite goes to a sprite
 * (by notification), onto the ground, onto another kite or back where it was. Stacking works by
 * parenting to _putParent at steps of _height, and the kite machine is notified after each parent
 * change. Once KiteFlyUp sets SpriteTf, the kite flies at _flyHeight and is pushed sideways;
 * ExitScreen sends it along the "Path" children and destroys it.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;
using UnityEngine.AI;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 风筝
    /// </summary>
    public class HlParkKiteWidget : HlParkToolBaseWidget
    {
        #region 初始化

        /// <summary>
        /// Set only by ExitScreen; once true, ClickDown and BeginDrag ignore all input.
        /// </summary>
        private bool _isDes;
        //风筝大小
        private float _height = 0.1f;
        /// <summary>
        /// Local x bounds: MoveKite drops the sprite and calls ExitScreen when the target x reaches
        /// or passes either edge.
        /// </summary>
        private float _rightEdge = 0.6f;
        private float _leftEdge = -12.5f;
        /// <summary>
        /// Local y that a kite carrying a sprite is lifted to, in KiteFlyUp and MoveKite.
        /// </summary>
        private float _flyHeight = 1.1f;
        private KiteType _type;
        private HlParkProxy _parkProxy;
        //拖动父物体
        private Transform _dragedParent;
        private Transform _putParent;
        /// <summary>
        /// World position captured in ClickDown; ClickUpKite's fallback and ReturnBackPos tween
        /// back to it.
        /// </summary>
        private Vector3 _oriPos;
        /// <summary>
        /// Slot in the flying row; MoveToLeftPos and MoveToRightPos pass index+1 or index-1 on to
        /// the kite machine.
        /// </summary>
        public int index;
        /// <summary>
        /// Width used for push spacing; InitKite sets it to 1.1, so half of it is 0.55.
        /// </summary>
        private float _diameter;
        /// <summary>
        /// Buffer for OverlapSphereNonAlloc; at most 50 colliders near a drop point are examined.
        /// </summary>
        protected Collider[] _colliders;
        /// <summary>
        /// Layer that RemoveDragState restores: 0 after InitKite, 10 after KiteFlyUp.
        /// </summary>
        private int _oriLayer;
        private bool _isDragItem;
        /// <summary>
        /// Pending shadow timeout; SetNormalShadow removes it before adding a new one, so only the
        /// latest request runs.
        /// </summary>
        private ITimeHandler _showShadowHandle;
        /// <summary>
        /// 风筝上的精灵
        /// </summary>
        public Transform SpriteTf { get; set; }
        private NavMeshObstacle _navMeshObstacle;
        private Animator _animator;
        private Transform _exitPath;
        private GameObject _shadow;
        public Transform SpritePosTf { get; private set; }
        protected HlParkKiteWidget(Transform transform) : base(transform)
        {
        }
        
        /// <summary>
        /// The shadow lookup calls .gameObject on the result of Find, so the first child must
        /// contain the SpritePos/shadow hierarchy at this exact path.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            _navMeshObstacle= transform.GetComponent<NavMeshObstacle>();
            _animator = transform.GetChild(0).GetComponent<Animator>();
            SpritePosTf= transform.GetChild(0).Find("汉字主版本-公园-蝴蝶风筝_1/汉字主版本-公园-蝴蝶风筝_2/SpritePos");
            _shadow = transform.GetChild(0).Find("汉字主版本-公园-蝴蝶风筝_1/汉字主版本-公园-蝴蝶风筝_2/SpritePos/shadow").gameObject;
            _exitPath= transform.Find("Path");
        }
        
        /// <summary>
        /// Must run before any interaction. The kite starts with no obstacle, no collider and no
        /// dragging; MoveToGround's completion turns the collider and dragging on. h becomes the
        /// stacking step.
        /// </summary>
        public void InitKite(KiteType type, float h, Transform dragedParent,Transform putParent)
        {
            _parkProxy = AppCore.Facade.GetProxy<HlParkProxy>("HlParkProxy");
             // RaycastNonAlloc keeps at most 50 hits here. The base OnDragAction reassigns _hits
             // from RaycastAll, so afterwards its length follows the last drag.
             _hits=new RaycastHit[50];
            _colliders = new Collider[50];
            InitNormalData();
            _dragedParent = dragedParent;
            _putParent = putParent;
            _type = type;
            _height = h;
            
            _navMeshObstacle.enabled = false;
            _boxCollider.enabled = false;
            _diameter = 1.1f;
            _oriLayer = 0;

            SetIsCanDrag(false);
        }

       
        #endregion
        #region 拖拽物体处理

        /// <summary>
        /// Enters the drag state on press, so a plain click and a drag share one setup. _oriPos is
        /// recorded here for the return tween.
        /// </summary>
        protected override void ClickDown(PointerEventData data)
        {
            if (!CheckIsCanInteractive() || _isDes)
                return;
            _isClicking = true;
            _isDragItem = false;
            _oriPos = transform.position;
            SetDragState();
        }
        protected override void BeginDrag(PointerEventData data)
        {
            if (!CheckIsCanInteractive() || _isDes)
                return;
            // Sets up the drag only when no ClickDown did it, so the setup never runs twice;
            // clearing _isClicking then stops ClickUp from acting.
            if (!_isClicking)
            {
                SetDragState();
            }

            _isClicking = false;
            _isDraging = true;
        }
        protected override void EndDrag(PointerEventData data)
        {
            // Acts only after BeginDrag; OnUpAction undoes the drag state.
            if (!_isDraging) return;
            _isDraging = false;
            OnUpAction(data);
        }
        protected  override void ClickUp(PointerEventData data)
        {
            // Runs only for a press with no drag in between, because BeginDrag clears _isClicking.
            if (!_isClicking)
                return;
            // Clicking a kite that carries a sprite sends the sprite off and flies the kite away;
            // ExitScreen also clears the click and drag state.
            if (SpriteTf)
            {
                _isDragItem = true;
                AppCore.Facade.SendNotification("hlparkspritecmds_sprite_leave_kite",SpriteTf.name);
                ExitScreen();
            }
            else
            {
                _isClicking = false;
                OnUpAction(data);
            }
        }
        private void OnUpAction(PointerEventData data)
        {
            RemoveDragState(true);

            // A kite without a sprite can be given to a sprite or dropped; a kite with a sprite
            // always goes back to its flying row.
            if (SpriteTf == null)
            {
                bool isPutKite=false;
                // Casts up to 1000 units from the pointer. The first buffered hit whose name
                // contains "场景精灵" receives the kite, and the notification's handler decides what
                // follows.
                var hitCount = Physics.RaycastNonAlloc(_mainCamera.ScreenPointToRay(data.position), _hits,1000);
                for (int i = 0; i < hitCount; i++)
                {
                    if (_hits[i].transform.name.Contains("场景精灵"))
                    {
                        isPutKite = true;
                        AppCore.Facade.SendNotification("hlparkspritecmds_put_kite_to_sprite",this,_hits[i].transform.name);
                        break;
                    }
                }
                if (!isPutKite)
                {
                    XPI.Log.Info($"没有检测到精灵,放置",Color.red);
                    ClickUpKite(data);
                }
                
            }
            else
            {
                XPI.Log.Info($"重置位置", Color.red);
                // Keeps the current local x and returns to local y 1, z 0; once the tween ends,
                // SetFlyShadow(0) snaps the shadow to its flying pose.
                transform.DOLocalMove(new Vector3(transform.localPosition.x,1,0), 0.2f).SetLink(gameObject).OnComplete(
                    () =>
                    {
                        SetFlyShadow(0);
                    });

                // Sends the machine the x read now; the tween does not change x, so it matches the
                // final x.
                AppCore.Facade.SendNotification("hlparkkitemachinecmds_kites_move",transform.localPosition.x, false);

            }
        }
        /// <summary>
        /// Drop handling: the first buffered hit that matches one of three surface names wins.
        /// "地形填空区" and "整体位置检测区" snap to the nearest free ground spot; "公园-精灵放置区" uses the exact
        /// hit point.
        /// </summary>
        public void ClickUpKite(PointerEventData data)
        {
            bool isFoundMapBg = false;
            var hitCount = Physics.RaycastNonAlloc(_mainCamera.ScreenPointToRay(data.position), _hits,1000);
            for (int i = 0; i < hitCount; i++)
            {
                if (_hits[i].transform.name.Contains("地形填空区"))
                {
                    isFoundMapBg = true;
                    PutOnNearestGround("地形填空区- ", _hits[i].transform.name);
                    break;
                }
                else if(_hits[i].transform.name.Equals("公园-精灵放置区"))
                {
                    XPI.Log.Info($"放置到地板上吧：{_hits[i].transform.name}", Color.red);
                    isFoundMapBg = true;
                   
                    CheckPosIsExistOther(_hits[i].point);
                    break;
                }
                else if (_hits[i].transform.name.Equals("整体位置检测区"))
                {
                    isFoundMapBg = true;
                    PutOnNearestGround("整体位置检测区-", _hits[i].transform.name);
                    break;
                }
            }
            // No known surface was hit. DOKill stops any running tween so it cannot fight the 0.2
            // s return to _oriPos.
            if (!isFoundMapBg)
            {
                //放回原来位置
                XPI.Log.Info($"回到原来位置", Color.red);
                transform.DOKill();
                transform.DOMove(_oriPos, 0.2f).SetLink(gameObject)
                        .OnComplete(() => { SetNormalShadow(0); });
            }

        }

        private void PutOnNearestGround(string logPrefix, string hitName)
        {
            // GetNearestPos returns Vector3.positiveInfinity when there is no free spot;
            // Vector3.Equals compares components exactly, so this sentinel matches.
            var posInGround = ParkProxy.GetNearestPos(transform.position);
            XPI.Log.Info($"{logPrefix}就近放到地板上吧：{hitName}===={posInGround}", Color.red);
            if (posInGround.Equals(Vector3.positiveInfinity))
            {
                // With no spot, the kite joins the put stack and the machine rechecks the stack,
                // with the shadow delayed 0.1 s.
                transform.SetParent(_putParent);
                AppCore.Facade.SendNotification("hlparkkitemachinecmds_check_kites_in_putKitesPos");
                SetNormalShadow(0.1f);
                return;
            }
            // The y is flattened to 0 before the occupancy check, unlike PutInNearPos.
            posInGround = new Vector3(posInGround.x, 0, posInGround.z);
            CheckPosIsExistOther(posInGround);
        }

        /// <summary>
        /// Looks in a sphere (default radius 0.5) for the highest other kite (name containing
        /// "Kite_") and for any "Obstacle". It then stacks onto that kite, moves aside, joins the
        /// put stack or places the kite at the point as given.
        /// </summary>
        private void CheckPosIsExistOther(Vector3 point,float radius=0.5f,bool isDirectPutOriPos=false)
        {
            //查找附近的碰撞体
            bool isFoundObstacle = false;
            Transform targetKite = null;
            float maxY = Mathf.NegativeInfinity;
            int num = Physics.OverlapSphereNonAlloc(point, radius, _colliders);
            for (int i = 0; i < num; i++)
            {
                Transform findTrans = _colliders[i].transform;
                XPI.Log.Info($"=={transform.name}==点击位置：{point}，半径为{radius}内的物体：{findTrans.name}===={findTrans.transform.position}=", Color.red);
                if (_colliders[i].transform.name.Contains("Obstacle"))
                {
                    isFoundObstacle = true;
                }
                // Skips this kite's own collider. Tracking maxY picks the topmost kite, e.g. of
                // kites at y 0 and 0.1 the one at 0.1.
                if (findTrans.name.Contains("Kite_") && !findTrans.Equals(transform) && findTrans.transform.position.y > maxY)
                {
                    targetKite = findTrans;
                    maxY = targetKite.position.y;
                }
            }
            if (targetKite)
            {
                Vector3 pos;
                // With an obstacle present, the kite is centred on the target kite's x/z; without
                // one, it keeps the drop point's x/z. A target below y 0 gives y 0; otherwise y is
                // one step higher, e.g. 0.1 + 0.1 = 0.2.
                if (isFoundObstacle)
                {
                    //子节点 层级/高度
                    if (targetKite.position.y < 0)
                    {
                        pos = new Vector3(targetKite.position.x, 0, targetKite.position.z);
                    }
                    else
                    {
                        pos = new Vector3(targetKite.position.x, targetKite.position.y + _height, targetKite.position.z);
                    }

                    XPI.Log.Info($"存在障碍 且 存在风筝 {pos}");
                    CheckOverlayKite(targetKite, pos);
                }
                else
                {
                    //子节点 层级/高度
                    if (targetKite.position.y < 0)
                    {
                        pos = new Vector3(point.x, 0, point.z);
                    }
                    else
                    {
                        pos = new Vector3(point.x, targetKite.position.y + _height, point.z);
                    }

                    XPI.Log.Info($"只存在风筝:{pos}");
                    CheckOverlayKite(targetKite, pos);
                }
                
            }
            else if (isFoundObstacle)
            {
                XPI.Log.Warning($"只存在障碍:{isDirectPutOriPos}");
                  //回原来位置,处理风筝与风筝的关系
                if(isDirectPutOriPos)
                {
                    transform.SetParent(_putParent);
                    AppCore.Facade.SendNotification("hlparkkitemachinecmds_check_kites_in_putKitesPos");
                }
                else
                {
                    PutInNearPos(point);
                }
                SetNormalShadow(0.1f);
            }
            else
            {
                XPI.Log.Warning($"都不存在，随便放{point}");
                // No kite and no obstacle nearby: the point is used as given and the shadow is
                // shown at once.
                transform.position = point;
                SetNormalShadow(0f);
            }
        }

        private void CheckOverlayKite(Transform kiteTf, Vector3 pos)
        {
            // Stack cap of three steps, e.g. 0.3 for _height 0.1. A target at 0.3 still accepts
            // the kite at 0.4; a target at 0.4 sends it to the put stack.
            float maxOverlayNum = _height*3;
            //存在风筝，还要判断是否超过最高叠层数量
            if (kiteTf.position.y > maxOverlayNum)
            {
                transform.SetParent(_putParent);
                AppCore.Facade.SendNotification("hlparkkitemachinecmds_check_kites_in_putKitesPos");
                SetNormalShadow(0.11f);
            }
            else
            {
                // Joins the put stack before setting the position; the world position assigned
                // afterwards stays correct under the new parent.
                if (kiteTf.parent == _putParent)
                {
                    XPI.Log.Info("放置在默认生成风筝之上 直接叠");
                    transform.SetParent(_putParent);
                }

                transform.position = pos;
                SetNormalShadow(0f);
            }
        }


        #endregion
        #region 工具方法

        /// <summary>
        /// 设置地面阴影
        /// </summary>
        private void SetNormalShadow(float delayTime=0)
        {
            SGlobal.CurrentScene.Time.Remove(_showShadowHandle);
            _showShadowHandle=SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                 // Kites above one step (stacked or flying) get no ground shadow. Otherwise the
                 // shadow sits just under the ground at y -0.045, scale 0.12.
                 if (transform.position.y > _height)
                {
                    return;
                }
                Vector3 pos = transform.position;
                 pos.y = -0.045f;
                _shadow.transform.position = pos;
                _shadow.transform.localScale = Vector3.one*0.12f;
                _shadow.SetActive(true);
            }, delayTime, true);
        }

        private void SetFlyShadow(float time)
        {
            // With time 0 the scale and offset jump at once; the shadow is parented under
            // SpritePos, so it follows the kite.
            _shadow.transform.DOScale(0.07f, time).SetLink(_shadow);
            _shadow.transform.DOLocalMove(new Vector3(0, -0.968f, 0.01f), time).SetLink(_shadow);
            _shadow.SetActive(true);
        }

        /// <summary>
        /// 放到最近的空余位置
        /// </summary>
        /// <param name="point"></param>
        private void PutInNearPos(Vector3 point)
        {
            // Same sentinel as PutOnNearestGround, but the returned position is used as is, y
            // included.
            var posInGround = ParkProxy.GetNearestPos(point);
            XPI.Log.Info($"就近放到地板上吧：{posInGround}", Color.red);
            if (posInGround.Equals(Vector3.positiveInfinity))
            {
                transform.SetParent(_putParent);
                AppCore.Facade.SendNotification("hlparkkitemachinecmds_check_kites_in_putKitesPos");
            }
            else
            {
                transform.position = posInGround;
            }
          
        }
        
        /// <summary>
        /// Tweens scale and position back to the values captured at the last press over 0.2 s,
        /// after stopping any running tween.
        /// </summary>
        public void ReturnBackPos()
        {
            transform.DOKill();
            transform.DOScale(_oriScale, 0.2f).SetLink(gameObject);
            transform.DOMove(_oriPos, 0.2f).SetLink(gameObject);
        }

        #endregion
        #region 动画处理

        protected override void SetDragState()
        {
          
            // Hides the shadow, starts input and plays the pick-up sound before anything moves.
            _shadow.SetActive(false);
            StartInput();
            Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg");
            //解除叠层
            if (transform.parent != null && !transform.parent.Equals(_dragedParent))
            {
                // Lifts the kite out of any stack; the machine is notified because the stack it
                // belonged to has changed.
                transform.SetParent(_dragedParent);
                AppCore.Facade.SendNotification("hlparkkitemachinecmds_check_kites_in_putKitesPos");
            }

            _dragTrans.DOKill();
            _dragTrans.localEulerAngles = Vector3.zero;
            _dragOffset = Vector3.zero;
            // Resets rotation and offset, then enlarges the kite to _oriScale * _dragScale. The
            // edge callback is registered under this input's name, and kite and sprite move to
            // layer 4.
            _dragTrans.DOScale(_oriScale * _dragScale, 0.125f).SetLink(_dragTrans.gameObject);
            _parkProxy.SetSceneObjDragEdgeCallback(_inputControl.InputName, InEdgeCallback);
            ChangKiteLayer(4);
        }

        protected override void RemoveDragState(bool isSuccess)
        {
            // Reverses SetDragState in the same parts: input, scale, edge callback and layer. The
            // layer returns to _oriLayer, which is 10 for a flying kite.
            EndInput();
            _dragTrans.DOKill();
            _dragTrans.DOScale(_oriScale, 0.2f).SetLink(_dragTrans.gameObject);
            _parkProxy.RemoveSceneObjDragEdgeCallback(_inputControl.InputName);
            ChangKiteLayer(_oriLayer);
        }

        public void ChangKiteLayer(int layer)
        {
            //风筝本身
            if (_dragTrans != null)
            {
                ChineseCharacterUtility.ChangeLayer(_dragTrans, layer);
            }

            // The sprite lives outside this class, so its layer change is requested by name
            // through a notification.
            if (SpriteTf)
            {
                //精灵
                AppCore.Facade.SendNotification("hlparkspritecmds_change_sprite_layer",SpriteTf.name,layer);
            }
        }


        private void SetTriggerAnim(string name)
        {
            // Clears both flags before setting one, so when name is "Idle" or "Flow" only that
            // flag stays true.
            _animator.SetBool("Idle", false);
            _animator.SetBool("Flow", false);
            _animator.SetBool(name, true);
        }

        public void ForceIdleState()
        {
            _animator.SetTrigger("ForceIdle");
        }
        /// <summary>
        /// Flies the kite onto the top of the put stack over 1 s. Its curve starts at the current
        /// position, bends through a point in _putParent's local space and ends childCount steps
        /// up. For example, 2 children with _height 0.1 gives 0.2 above the parent. The return
        /// value 1 equals the path duration.
        /// </summary>
        public float MoveToGround()
        {
            SetTriggerAnim("Flow");
            transform.DOKill();
            Vector3[] wayPoints = new Vector3[3];
            wayPoints[0] = transform.position;
            wayPoints[2]=_putParent.position+new Vector3(0,_putParent.childCount*_height,0);
            XPI.Log.Info($"===风筝最终位置：===={wayPoints[2]}======");
            wayPoints[1]=_putParent.TransformPoint(new Vector3(-0.6f,1.35f,1));
           
            transform.DOKill();
            transform.DOPath(wayPoints, 1f,PathType.CatmullRom,PathMode.Full3D ).SetLink(gameObject).SetEase(Ease.InOutSine).OnComplete(() =>
            {
                // Only after landing does the kite join the stack, get its collider back and
                // become draggable.
                SetTriggerAnim("Idle");
                transform.SetParent(_putParent);
                AppCore.Facade.SendNotification("hlparkkitemachinecmds_check_kites_in_putKitesPos");
                _boxCollider.enabled = true;
                SetIsCanDrag(true);
                SetNormalShadow();
            });

            // Two tilts: the first runs 0.1–0.45 s and the second 0.4–0.7 s, overlapping for 0.05
            // s.
            transform.DOLocalRotate(new Vector3(30, 50, 30), 0.35f).SetDelay(0.1f).SetEase(Ease.Linear).SetLink(gameObject);
            transform.DOLocalRotate(new Vector3(90, 0, 0), 0.3f).SetDelay(0.4f).SetEase(Ease.Linear).SetLink(gameObject);
            return 1;
        }

        public void KiteFlyUp(Transform spriteTf)
        {
            //解除叠层
            if (transform.parent != null && !transform.parent.Equals(spriteTf))
            {
                // Lifts the kite out of a stack unless it is already a child of the sprite.
                transform.SetParent(_dragedParent);
            }

            // Layer 10 becomes the restore layer, so later drags return to it. The collider is
            // enlarged for the sprite. The kite rises to _flyHeight at its current x over 0.3 s.
            _oriLayer =10;
             //更换碰撞体
             ChangeCollider(true);
             ChangKiteLayer(10);
             SpriteTf = spriteTf;
            Audio.Sound.Play($"homelandaudio.seg/homelandpark/audio/sound/sfxcgjld06017.ogg");
            SetTriggerAnim("Idle");
            transform.DOKill();
            transform.DOLocalMove(new Vector3(transform.localPosition.x,_flyHeight,0), 0.3f).SetLink(gameObject);
            SetFlyShadow(0.3f);
        }
        public void ExitScreen()
        {
            // Blocks further input at once; a drag in progress is ended so input and the edge
            // callback are released.
            _isDes = true;
            if (_isDraging || _isClicking)
            {
                _isDraging = false;
                _isClicking = false;
                RemoveDragState(true);
            }
            _shadow.SetActive(false);
            _boxCollider.enabled = false;
            SetIsCanDrag(false);
            // GetChildrenVectors returns null when _exitPath has no children, and ToArray below
            // then throws; the path needs at least one child.
            List<Vector3> temp = GetChildrenVectors(_exitPath);
            // Removal is reported before the flight, so the machine stops counting this kite right
            // away.
            AppCore.Facade.SendNotification("hlparkkitemachinecmds_remove_kite", transform);
            if (SpriteTf)
            {
                SpriteTf = null;
            }
            Audio.Sound.Play($"homelandaudio.seg/homelandpark/audio/sound/sfxcgjld06018.ogg");
            // Follows the exit points for 5 s, facing along the path, then hides the object and
            // destroys it one second later.
            transform.DOPath(temp.ToArray(), 5f,PathType.CatmullRom,PathMode.Full3D ).SetLookAt(0.01f).SetLink(gameObject).OnComplete(() =>
            {
                gameObject.SetActive(false);
                UnityEngine.Object.Destroy(gameObject, 1);
            });
        }
        
        public void ChangeCollider(bool hasSprite)
        {
            // With a sprite the box is a full unit cube raised by 0.25; without one it is half as
            // tall and centred.
            if (hasSprite)
            {
                _boxCollider.center = new Vector3(0f, 0.25f, 0);
                _boxCollider.size = Vector3.one;
            }
            else
            {
                _boxCollider.center = Vector3.zero;
                _boxCollider.size = new Vector3(1f,0.5f,1f);
            }
        }

        /// <summary>
        /// Pushes the kite to a larger x, clear of a pusher at pushX with radius pushR. For
        /// example, pushX 0, pushR 0.5 and width 1.1 give posX 1.05, so a kite at 0.8 moves to 1.05
        /// and index+1 is passed on. A kite already beyond posX stays put.
        /// </summary>
        public void MoveToLeftPos(float pushX, float pushR)
        {
            int nextMoveIndex = -1;
            float newX = transform.localPosition.x;
            float posX = pushX + pushR + _diameter / 2;
            if (newX <= posX)
            {
                newX = posX;
                nextMoveIndex = index + 1;
            }
            else
            {
                // 0 is the no-move sentinel; MoveKite ignores a target x of 0, including a
                // computed posX of exactly 0.
                newX = 0;
            }

            if (nextMoveIndex >= 0)
            {
                MoveKite(newX,nextMoveIndex, true);
            }
        }
        
        public void MoveToRightPos(float pushX, float pushR)
        {
            int nextMoveIndex = -1;
            float newX = transform.localPosition.x;
            // Mirror of MoveToLeftPos toward smaller x, passing index-1.
            float posX = pushX - pushR - _diameter / 2;
            if (newX >= posX)
            {
                newX = posX;
                nextMoveIndex = index - 1;
            }
            else
            {
                newX = 0;
            }

            // nextMoveIndex is always at least -1, so MoveKite is always called; a kite left alone
            // is skipped only because its target is 0.
            if (nextMoveIndex >= -1)
            {
                MoveKite(newX,nextMoveIndex, false);
            }
        }

        private void MoveKite(float targetX, int nextMoveIndex,bool isToLeft)
        {
            // Duration is distance / 2, i.e. two units per second; moving from 0.8 to 1.05 takes
            // 0.125 s.
            if (targetX != 0)
            {
                //计算运动时间
                float time = Mathf.Abs(targetX - transform.localPosition.x) / 2;
                //处理精灵
                if (targetX >= _rightEdge|| targetX <= _leftEdge)
                {
                    if (SpriteTf)
                    {
                        //精灵未离开
                        AppCore.Facade.SendNotification("hlparkspritecmds_sprite_leave_kite",SpriteTf.name);
                        SpriteTf = null;
                    }
                }

                transform.DOLocalMove(new Vector3(targetX, _flyHeight, 0), time).SetLink(gameObject).OnComplete(() =>
                {
                    // Checked on arrival: a kite at or past either edge leaves the screen. Its
                    // sprite was already sent off before the move began.
                    if (transform.localPosition.x >= _rightEdge || transform.localPosition.x <= _leftEdge)
                    {
                        ExitScreen();
                    }
                });
                // Passes the push on: the machine gets the next index, this kite's new x, its
                // radius and the direction, so the chain moves on to the neighbouring kite.
                AppCore.Facade.SendNotification("hlparkkitemachinecmds_update_fly_kite_pos",nextMoveIndex, targetX, _diameter / 2,isToLeft);

            }
        }
        #endregion
        #region 通用方法
        public List<Vector3> GetChildrenVectors(Transform tf)
        {
            // Returns null, not an empty list, for a transform with no children; otherwise it
            // returns world positions in child order.
            if (tf.childCount == 0)
            {
                return null;
            }

            List<Vector3> temp = new List<Vector3>();
            for (int i = 0; i < tf.childCount; i++)
            {
                temp.Add(tf.GetChild(i).position);
            }

            return temp;
        }
        /// <summary>
        /// 释放资源
        /// </summary>
        protected override void OnDispose()
        {
            // Stops this transform's tweens first so no OnComplete runs on a disposed widget.
            transform.DOKill();
            base.OnDispose();
        }

        #endregion
       
    }
}
