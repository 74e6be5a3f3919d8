/*
 * A pooled macaron that appears with a scale-in, wanders a NavMesh among shared target points and
 * flees from an elf until it is eaten and recycled. InitMacaron binds it to a BigElfEatMacarons.
 * That object's scale and score tables are indexed by size, and its curUnSelectPosList and
 * curSelectPosList hold the targets all macarons share. Update, registered in Initialize, switches
 * between heading to the target, fleeing when the elf is within _nearDis, and retargeting when
 * stuck. EatHide releases the target, tweens into the eat point, then calls ResetMacarons and
 * Recycle.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5927
{
    // Life Circle: Awake() => InitFinder() => Initialize() => OnDestroy()
    public class MacaronsItem : ItemInPoolBaseWidget
    {
        /// <summary>
        /// Set from the object name in Initialize, and left unchanged when the name contains none
        /// of the three color markers.
        /// </summary>
        public MacaronColorType macaronColorType;
        public  Transform TargetTF { get; private set; }
        public MacoronsSizeType sizeType;
        
        private NavMeshAgent _npcAgent;
        private Collider _npcCollider;
        private BigElfEatMacarons _bigElfEatMacarons;
        private BigElfNavMove _elfNavMove;
        public MacaronsRotate macaronsRotate;
        
        /// <summary>
        /// Agent speed used while turning toward a new target; _moveSpeed is restored when the 0.3
        /// s turn ends.
        /// </summary>
        public float _moveRotateSpeed = 0.5f;
        private float _moveSpeed = 1f;
        /// <summary>
        /// Fleeing starts at 1.5 units from the elf and ends beyond 1.5 × 1.5 = 2.25 units, so the
        /// state does not flip every frame at one threshold.
        /// </summary>
        private float _nearDis = 1.5f;

        /// <summary>
        /// World x and z edges of the play area; a fleeing macaron within 0.02 of any edge stops
        /// fleeing.
        /// </summary>
        private Vector2 _leftRightX = new Vector2(-3.3f,3.4f);
        private Vector2 _upDownZ = new Vector2(1.92f,-1.92f);

        private bool _isActive;
        private bool _isRunAway;
        private Vector3 _runTowardDir;

        /// <summary>
        /// Position and timer for the once-per-second stuck check in Update.
        /// </summary>
        public Vector3 _lastPos = new Vector3(0, 0, 0);
        private float _time;
        private bool _isStayLongChange;
        
        protected override void Initialize() 
        {
            _npcAgent = transform.GetComponent<NavMeshAgent>();
            _npcCollider = transform.GetComponent<Collider>();
            // Caches the agent's configured speed so SetSwimNextPos can restore it after slowing
            // down.
            _moveSpeed = _npcAgent.speed;
                
            if(transform.name.Contains("绿色"))
            {
                macaronColorType = MacaronColorType.Green;
            }
            else if (transform.name.Contains("红色"))
            {
                macaronColorType = MacaronColorType.Red;
            }else if (transform.name.Contains("蓝色"))
            {
                macaronColorType = MacaronColorType.Blue;
            }
            // The spinning part is the first grandchild; ResetMacarons also relies on this child
            // layout.
            macaronsRotate = AddWidget<MacaronsRotate>(transform.GetChild(0).GetChild(0));
            gameObject.HandleUpdateEvent(Update);
        }

        public void ResetMacarons()
        {
            _isActive = false;
            _isRunAway = false;
            _bigElfEatMacarons = null;
            _elfNavMove = null;
            _npcAgent.enabled = false;
            _runTowardDir = Vector3.zero;
            // Restores the first child's local pose, which EatHide's tween toward the eat point
            // changes, before the item returns to the pool.
            transform.GetChild(0).localPosition = new Vector3(0.3f, 0.6f, 0);
            transform.GetChild(0).localEulerAngles = new Vector3(90,0,90);
            macaronsRotate.StopRotate();
            transform.GetChild(0).GetChild(0).localEulerAngles = Vector3.zero;
        }

        public void InitMacaron(MacoronsSizeType sizeType, BigElfEatMacarons bigElfEatMacarons,bool isGuideOne=false)
        {
            // The visible child starts at zero scale, and GenerateShow grows it to one over 0.2 s.
            transform.GetChild(0).localScale = Vector3.zero;
            TargetTF = null;
            gameObject.SetActive(true);
            this.sizeType = sizeType;
            // Must be set before GetScale, which returns -1 without it and would give a negative
            // scale.
            _bigElfEatMacarons = bigElfEatMacarons;
            _elfNavMove = bigElfEatMacarons.bigElfNavMove;
            float scale = GetScale();
            transform.localScale = Vector3.one * scale;

            // The agent is enabled but stays stopped until the scale-in ends. A guide macaron
            // (isGuideOne) never calls InitMove, so it stays still.
            _npcAgent.enabled = true;
            _npcAgent.ResetPath();
            _npcAgent.isStopped = true;
            GenerateShow(() =>
                         {
                             if (!isGuideOne)
                             {
                                 macaronsRotate.Rotate();
                                 InitMove();
                             }
                         });
        }

        private void InitMove()
        {
            _npcCollider.enabled = true;
            _isActive = true;
            SelectTargetPos();
            _npcAgent.isStopped = false;
            if (TargetTF != null)
            {
                _npcAgent.SetDestination(TargetTF.position);
            }
            // Setting _lastPos here makes the first stuck check measure from the starting point.
            _lastPos = transform.localPosition;
        }
        
        private float GetScale()
        {
            if (_bigElfEatMacarons == null)
            {
                return -1;
            }
            // Indexes the elf's table by the enum's integer value, so the table needs an entry for
            // each size used.
            return _bigElfEatMacarons.macaronScale[(int)sizeType];
        }

        private void GenerateShow(TweenCallback callback)
        {
            transform.GetChild(0).DOScale(Vector3.one, 0.2f).SetLink(gameObject).OnComplete(() =>
                                                         {
                                                             callback ?.Invoke();
                                                         });
        }

        public void EatHide(Transform eatHidePos, TweenCallback callback = null)
        {
            // Turns off Update handling and the collider first, so the macaron cannot flee or be
            // hit again while it is being eaten.
            _isActive = false;
            _npcCollider.enabled = false;
            _npcAgent.ResetPath();
            _npcAgent.enabled = false;
            
            // Returns the current target to the unselected list before clearing it, so other
            // macarons can pick it.
            RemoveCurSelectPos();
            TargetTF = null;
            _bigElfEatMacarons.RemoveEatMacarons(this);

            macaronsRotate.StopRotate();
            // After the 0.5 s move the object is hidden, and the caller's callback runs before
            // ResetMacarons and Recycle.
            transform.GetChild(0).DoChangeToTarget(eatHidePos, 0.5f, () =>
                                                             {
                                                                 gameObject.SetActive(false);
                                 
                                                                 callback?.Invoke();
                                                                 ResetMacarons();
                                                                 Recycle();
                                                             });
        }

        public int GetScore()
        {
            if (_bigElfEatMacarons == null)
            {
                return -1;
            }
            return _bigElfEatMacarons.macaronScore[(int)sizeType];
        }

        private void Update()
        {
             
            // Nothing moves unless the item is active, its agent is enabled and it has a target.
            if (_isActive && _npcAgent.enabled && TargetTF)
            {
                if (_isRunAway)
                {
                    // Fleeing bypasses pathing: the agent moves straight away from the elf at
                    // _moveSpeed units per second.
                    _npcAgent.Move(_runTowardDir.normalized * _moveSpeed * Time.deltaTime);
                    if (Vector3.Distance(transform.position,_elfNavMove.transform.position)>_nearDis*1.5f)
                    {
                        _isRunAway = false;
                        _npcAgent.ResetPath();
                        macaronsRotate.Rotate();
                        SetSwimNextPos();
                    }

                    // Reaching any edge of the area ends the flee and sends the macaron to a new
                    // target.
                    if ( Mathf.Abs(transform.position.x - _leftRightX.x)<0.02f 
                             || Mathf.Abs(transform.position.x - _leftRightX.y)<0.02f 
                             || Mathf.Abs(transform.position.z - _upDownZ.x)<0.02f 
                             || Mathf.Abs(transform.position.z - _upDownZ.y)<0.02f )
                    {
                        _isRunAway = false;
                        _npcAgent.ResetPath();
                        macaronsRotate.Rotate();
                        SetSwimNextPos();
                    }
                }
                else
                {
                    // Within _nearDis of the elf, the macaron switches to fleeing.
                    if (Vector3.Distance(transform.position,_elfNavMove.transform.position)<=_nearDis&&!_isRunAway)
                    {
                        _isRunAway = true;
                        RunAway();
                    }
                    // Arriving within 0.15 units of the target picks a new one.
                    if (Vector3.Distance(transform.position, TargetTF.position) <=0.15f)
                    {
                        _npcAgent.ResetPath();
                        SetSwimNextPos();
                    }
                }
                // Once per second, a macaron that moved less than 0.15 local units since the last
                // check is treated as stuck and retargeted on the same frame.
                _time += Time.deltaTime;
                if (_time>=1)
                {
                    if (Vector3.Distance(_lastPos, transform.localPosition) < 0.15f)
                    {
                        _isStayLongChange = true;
                        macaronsRotate.StopRotate();
                    }
                    else
                    {
                        _isStayLongChange = false;
                    }
                    
                    _time = 0;
                    _lastPos = transform.localPosition;
                }
                if (_isStayLongChange)
                {
                    _isStayLongChange = false;
                    _npcAgent.ResetPath();
                    macaronsRotate.Rotate();
                    SetSwimNextPos();
                }
            }
        }

        private  void RunAway()
        {
            // The flee direction points from the elf to the macaron and is fixed at this moment;
            // the spin reverses while fleeing.
            _runTowardDir = transform.position -_elfNavMove.transform.position;
            macaronsRotate.BackRotete();
            _npcAgent.ResetPath();
            Quaternion rotation = Quaternion.LookRotation(_runTowardDir);
            Vector3 newEulerAngles = rotation.eulerAngles;
            // Turn time is 0.005 s per degree of the raw y difference, so a 90 degree difference
            // gives 0.45 s.
            var angle = transform.localEulerAngles.y - newEulerAngles.y;
            transform.DOLocalRotate(newEulerAngles, Mathf.Abs(angle) * 0.005f).SetLink(gameObject);
        }
        private void SelectTargetPos()
        {
            // Picks a random free point and moves it into the selected list, then releases the
            // previous target. Because the release comes second, the new pick is never the old
            // target. For example, with free points {A, B} and old target C, picking B leaves
            // selected {B} and free {A, C}. With no free point, the target becomes null.
            if (_bigElfEatMacarons.curUnSelectPosList.Count > 0)
            {
                int index = UnityEngine.Random.Range(0, _bigElfEatMacarons.curUnSelectPosList.Count);
                Transform temp = _bigElfEatMacarons.curUnSelectPosList[index];
                _bigElfEatMacarons.curSelectPosList.Add(temp);
                _bigElfEatMacarons.curUnSelectPosList.Remove(temp);

                RemoveCurSelectPos();
                TargetTF = temp;
            }
            else
            {
                TargetTF = null;
            }

            if (TargetTF != null)
            {
                _npcAgent.SetDestination(TargetTF.position);
            }
        }
        
        private void RemoveCurSelectPos()
        {
            // Only a target still recorded as selected is moved back, so a repeated call does
            // nothing.
            if (TargetTF != null&&_bigElfEatMacarons.curSelectPosList.Contains(TargetTF) )
            {
                _bigElfEatMacarons.curSelectPosList.Remove(TargetTF);
                _bigElfEatMacarons.curUnSelectPosList.Add(TargetTF);
            }
        }
        
        /// <summary>
        /// Retargets and turns to face the new point over 0.3 s, slowing the agent to
        /// _moveRotateSpeed during the turn. With no free point TargetTF is null, and Update then
        /// stops moving the macaron.
        /// </summary>
        private void SetSwimNextPos()
        {
            SelectTargetPos();
            if (TargetTF == null)
            {
                return;
            }

            float angle = Vector3.Angle(transform.position,TargetTF.position);
            Quaternion rotation = Quaternion.LookRotation(TargetTF.position-transform.position);

            Vector3 newEulerAngles = rotation.eulerAngles;
            _npcAgent.speed = _moveRotateSpeed;
            transform.DORotate(newEulerAngles, 0.3f).SetLink(gameObject).OnComplete((() =>
                                                                               {
                                                                                   _npcAgent.speed = _moveSpeed;
                                                                               }));
        }

        protected MacaronsItem(Transform transform) : base(transform) { }
    
        protected override void InitFinder()
        {
            base.InitFinder();
        }
    
        public void FindOutside(UnityEngine.Transform outParent)
        {
            
        }
    }
}
