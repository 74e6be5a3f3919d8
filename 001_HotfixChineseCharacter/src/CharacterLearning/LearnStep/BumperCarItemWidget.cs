/*
 * Runs one word-carrying bumper car that the child drags around a bounded play area. Initialize
 * and Init wire components, proxies and callbacks. A drag press and release toggle _isDrag, and
 * OnFixedUpdate then steers the car toward the pointer's hit on the "BottomCollider" surface.
 * Collisions push this car or the car it hits, depending on whether this car is the one being
 * dragged. LearnStepBumperCarProxy is shared state across all cars: dragTf marks the grabbed car,
 * targetTf marks a car that ignores collisions, and dragWrongNum counts releases in early lessons
 * until an auto-move toward the target takes over.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using App;
using App.Main;
using static Hotfix.Audio;
using Babybus.Evo.Gestures;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Table;
using TMPro;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.LearnStep
{
    public class BumperCarItemWidget : BaseWidget
    {
        
        public string Term { get; set; }
        public string CarWord { get; set; }
        public string Sentences { get; set; }
        /// <summary>
        /// Holds both the random spin duration in seconds and the per-step yaw in degrees. DoRot
        /// lowers it by the step time on every fixed step, so the spin slows as it runs.
        /// </summary>
        private float _rotAngel = 0;
        private Tween _checkMoveTween;
        private Tween _rotTween;
        private TextMeshPro _wordTmp;
        private LearnStepProxy _learnStepProxy;
        private LearnStepBumperCarProxy _proxy;
        private ComUtilityPorxy _comUtilityPorxy;
        private Camera _camera;
        private AudioClip _wordClip;
        private GameObject _disappearEffect;
        /// <summary>
        /// These tuning values are copied from the proxy by SetInfo. Later changes on the proxy
        /// take effect only when SetInfo runs again.
        /// </summary>
        private float _followSpeed;
        private float _obstaclePower;
        private float _normalPower;
        private float _otherPower;
        private float _inertia;
        //是否可拖拽
        private bool _isDrag;
        /// <summary>
        /// Set after this car hits something while dragged. While set, the car stops following the
        /// pointer until its rigidbody has settled.
        /// </summary>
        private bool _isBack;
        private bool _isRot;
        /// <summary>
        /// Gates both drag handlers and OnFixedUpdate. False until CtrlSwitch(true) is called.
        /// </summary>
        private bool _isCanCtrl;
        //是否冻结刚体
        private bool _isFreeze;
        /// <summary>
        /// Set by MoveToTarget and PathMoveToTarget. While true, OnFixedUpdate skips steering so
        /// the tweens alone own the position, and releases are not counted as wrong drags.
        /// </summary>
        private bool _isAutoMove;
        /// <summary>
        /// Horizontal offset from the car centre to the pointer hit, used to snap the car without a
        /// jump once it is close to the pointer.
        /// </summary>
        private Vector3 _dragOffset;
        /// <summary>
        /// Position at the moment of grabbing. AddInertia compares against it to tell whether the
        /// car actually moved.
        /// </summary>
        private Vector3 _dragPos;
        /// <summary>
        /// Last pointer target from DoMoveToPoint. AddInertia uses it for the throw direction.
        /// </summary>
        private Vector3 _lookAtPos;
        //车子变换组件
        private Transform _carTf;
        private Transform _aureole;
        private Collider _topCollider;
        private Collider _collider;
        private Collider _dragCollider;
        private Rigidbody _rigidbody;

        private Action<float> _startGuide;
        private Action _stopGuide;
        private Action<BumperCarItemWidget> _autoMoveToTargetAction;

        private Action<GameObject, BumperCarItemWidget> _colliderCallBack;

        protected BumperCarItemWidget(Transform transform) : base(transform)
        {
        }
        
       

        protected override void Initialize()
        {
            // Expects child 0 to hold the word text and child 1 to be the car model, with the
            // disappear effect at child 0 of child 0. The model gets a random tilt from -90 to 89
            // degrees, because the int overload excludes the maximum.
            _wordTmp = transform.GetChild(0).GetComponent<TextMeshPro>();
            _carTf = transform.GetChild(1);
            _carTf.localEulerAngles = new Vector3(Random.Range(-90, 90), -90, 90);
            _disappearEffect = _carTf.GetChild(0).GetChild(0).gameObject;
            _collider = gameObject.GetComponent<SphereCollider>();
            _dragCollider = gameObject.GetComponent<BoxCollider>();
            // Both colliders stay off until OpenCollider, so a car neither collides nor takes
            // drags before the round enables it.
            _collider.enabled = false;
            _dragCollider.enabled = false;
            _rigidbody = gameObject.GetComponent<Rigidbody>();
            // Collision and fixed-step callbacks come through event hooks on the game object.
            // OnDispose removes both.
            gameObject.HandleOnCollisionEnterEvent(OnCollisionEnter);
            gameObject.HandleFixedUpdateEvent(OnFixedUpdate);
            _learnStepProxy = AppCore.Facade.GetProxy<LearnStepProxy>("LearnStepProxy");
            _proxy = AppCore.Facade.GetProxy<LearnStepBumperCarProxy>("LearnStepBumperCarProxy");
            _comUtilityPorxy = AppCore.Facade.GetProxy<ComUtilityPorxy>("ComUtilityPorxy");
        }

        protected override void OnDispose()
        {
            gameObject.UnHandleOnCollisionEnterEvent(OnCollisionEnter);
            gameObject.UnHandleFixedUpdateEvent(OnFixedUpdate);
        }

        /// <summary>
        /// Must run after the proxy's tuning values are set, because SetInfo reads them here.
        /// Movement while dragging is computed in OnFixedUpdate from the pointer ray, so only the
        /// press and release handlers are passed to the drag widget.
        /// </summary>
        public void Init(Camera camera, BoxCollider topCollider,Action<GameObject,BumperCarItemWidget> colliderCallBack,Transform areole,Action<float> startGuide,Action stopGuide)
        {
            _camera = camera;
            _startGuide = startGuide;
            _stopGuide = stopGuide;
            _aureole = areole;
            _colliderCallBack = colliderCallBack;
            _topCollider = topCollider;
            SetInfo();
            AddWidget<DragEvent3DWidget>(transform)
                .SetDrag(camera, OnDragDown,null, OnDragUp)
                .SetUpdatePositionState(false);
        }

        public void SetAutoMoveToTargetAction(Action<BumperCarItemWidget> action)
        {
            _autoMoveToTargetAction = action;
        }

        public void SetInfo()
        {
            _obstaclePower = _proxy.obstaclePower;
            _normalPower = _proxy.normalPower;
            _otherPower = _proxy.otherPower;
            _inertia = _proxy.inertia;
            _followSpeed  = _proxy.followSpeed;
        }

        /// <summary>
        /// Only zeroes velocities and sets the flag. While the flag is set, OnCollisionEnter
        /// returns early, so hits produce no impulses or sounds.
        /// </summary>
        public void SetFreezeRigidbody(bool isFreeze)
        {
            _isFreeze = isFreeze;
            if (isFreeze)
            {
                _rigidbody.velocity = Vector3.zero;
                _rigidbody.angularVelocity = Vector3.zero;
            }
        }


        /// <summary>
        /// Renaming to "DragItem_" makes other cars stop matching "CarItem" for this one. Their
        /// ByCollider is then skipped, and this car's DoCollider pushes them instead. OnDragUp also
        /// reads this prefix to tell a real grab from a plain release.
        /// </summary>
        private void OnDragDown(DragEvent3D dragEvent3D)
        {
            if(!_isCanCtrl)return;
            _dragCollider.enabled = false;
            gameObject.name = "DragItem_" + transform.parent.name + "_" + _wordTmp.text;
            _proxy.dragTf = transform;
            //拖拽学环节开始引导的处理
            _stopGuide?.Invoke();
            _rigidbody.velocity = Vector3.zero;
            _rigidbody.angularVelocity = Vector3.zero;
            _dragPos = transform.position;
            StopRot();
            PlayWordSound();
            AureoleSwitch(true);
            // Forces the drag offset to be captured at the grab point.
            GetDragPoint(true);
            _isDrag = true;
            _topCollider.enabled = true;
        }

        /// <summary>
        /// Can be called with a null event from CtrlSwitch; the argument is never read.
        /// </summary>
        private void OnDragUp(DragEvent3D dragEvent3D)
        {
            if (!_isCanCtrl) return;
            var proxy = AppCore.Facade.GetProxy<LearnStepBumperCarProxy>("LearnStepBumperCarProxy");
            // In lessons up to 3, every release of a grabbed, non-auto-moving car counts as wrong.
            // Releases 1 and 2 raise the count to 1 and 2 and finish normally. Release 3 resets
            // the count to 0, calls the auto-move callback, and returns before the drag state is
            // reset.
            if (proxy.lessonID <= 3)
            {
                if (transform.name.Contains("DragItem"))
                {
                    if (!_isAutoMove) _proxy.dragWrongNum++;
                    if (_proxy.dragWrongNum >= 3)
                    {
                        _proxy.dragWrongNum = 0;
                        _autoMoveToTargetAction?.Invoke(this);
                        return;
                    }
                }
            }

            _dragCollider.enabled = true;
            gameObject.name = "CarItem_" + transform.parent.name + "_" + _wordTmp.text;
            _startGuide?.Invoke(5f);
            AureoleSwitch(false);
            _isDrag = false;
            _topCollider.enabled = false;
            // Throws the car in the direction it was last steering, but only if it moved since the
            // grab.
            AddInertia();
        }

        /// <summary>
        /// Sphere-casts with radius 0.75 along the direction for the given distance. Only the first
        /// five hits are examined. Returns true as soon as a hit collider's parent name contains
        /// "Walls", so every hit collider is expected to have a parent.
        /// </summary>
        public bool CheckHasWall(Vector3 direction, float distance)
        {
            RaycastHit[] hits = new RaycastHit[5];
            var result = Physics.SphereCastNonAlloc(transform.position, CHECK_RADIUS,  direction.normalized, hits, distance);
            if (result <= 0) return false;
            for (int i = 0; i < result; i++)
            {
                Log.Info($"前方障碍物: {hits[i].collider.name}");
                if (hits[i].collider.transform.parent.name.Contains("Walls")) return true;
            }
            return false;
        }

        /// <summary>
        /// lookAt points from the target back to the car, and the 180-degree turn then faces the
        /// model toward the target. The turn takes 0.002 s per degree, so 90° gives 0.18 s. The
        /// move starts after the turn and covers 2 units per second: a horizontal distance of 4
        /// gives 2 s.
        /// </summary>
        public void MoveToTarget(Vector3 targetPos)
        {
            _isAutoMove = true;
            transform.DOKill();
            Vector3 lookAt = transform.position - targetPos;
            lookAt.y = 0;
            float distance = Vector3.Magnitude(lookAt);
            float durationToFaceTarget = Vector3.Angle(_carTf.transform.forward, lookAt) * 0.002f;//车子转向时间
            Log.Info($"学环节==={durationToFaceTarget}===");
            Quaternion carWantedRotation = Quaternion.LookRotation(lookAt);
            carWantedRotation *= Quaternion.Euler(0, 180, 0);
            _carTf.DOKill();
            _carTf.transform.DORotateQuaternion(carWantedRotation, durationToFaceTarget).SetLink(_carTf.gameObject);
            
            transform.DOMove(targetPos, distance / 2)//小球运动时间
                .SetDelay(durationToFaceTarget)//小球开始运动时间
                .SetLink(gameObject);
        }
        
        /// <summary>
        /// Turns at 0.01 s per degree of the root's forward, so 90° gives 0.9 s. The whole path
        /// then takes half the first leg's horizontal length: a car 3 units from the centre takes
        /// 1.5 s regardless of the second leg.
        /// </summary>
        public void PathMoveToTarget(Vector3 targetPos, Vector3 centerPos)
        {
            _isAutoMove = true;
            Vector3[] path = new Vector3[3];
            path[0] = transform.position;
            path[1] = centerPos;
            path[2] = targetPos;
            Vector3 lookAt = path[0] - path[1];
            lookAt.y = 0;
            float distance = Vector3.Magnitude(lookAt);
            float durationToFaceTarget = Vector3.Angle(transform.forward, lookAt) * 0.01f;
            Quaternion carWantedRotation = Quaternion.LookRotation(lookAt);
            carWantedRotation *= Quaternion.Euler(0, 180, 0);
            _carTf.DOKill();
            _carTf.transform.DORotateQuaternion(carWantedRotation, durationToFaceTarget)
                .SetLink(_carTf.gameObject).OnComplete(()=>
                {
                    // Hands the facing over to the root and resets the model's local rotation.
                    // SetLookAt on the root then keeps the car facing along the path.
                    transform.rotation = carWantedRotation;
                    _carTf.transform.localEulerAngles = new Vector3(0, -180, 0);
                });
            //小球运动
            transform.DOPath(path, distance / 2)//小球运动时间
                .SetLookAt(0.01f)//道具自身朝向
                .SetDelay(durationToFaceTarget)//小球开始运动的延迟
                .SetLink(gameObject);
        }

        private const float CHECK_RADIUS = 0.75f;
        public void OpenCollider()
        {
            _collider.enabled = true;
            _dragCollider.enabled = true;
        }

        /// <summary>
        /// Order matters here. OnDragUp runs while _isCanCtrl still holds the old value, so a
        /// controllable car is fully released (flags, aureole, inertia) before control is turned
        /// off.
        /// </summary>
        public void CtrlSwitch(bool enable)
        {
            if (!enable)
            {
                OnDragUp(null);
            }
            _isCanCtrl = enable;
        }

        private void OnCollisionEnter(object obj)
        {
            if(_isFreeze)return;
            Collision collision = (Collision)obj;
            GameObject other = collision.gameObject;
            var collects = collision.contacts;
            if (collects != null && collects.Length > 0 && other != gameObject)
            {
                // The push direction runs from this car's centre to the first contact point.
                Vector3 dir = collects[0].point - transform.position;
                string name = other.name;
                Log.Info($"碰碰车：=当前物体：{transform.name}===碰撞到物体：{collision.transform.name}==={_isDrag}=====",Color.green);
                if (_proxy.dragTf != null)
                {
                    Log.Info($"碰碰车：=当前拖拽物体：{_proxy.dragTf.name}==");
                }

                if (_proxy.targetTf != null)
                {
                    Log.Info($"碰碰车：=找的目标物体：{_proxy.targetTf}=={_proxy.targetTf == transform}");
                }
                // The car marked as the target never reacts to collisions.
                if(_proxy.targetTf == transform)return;
                if (_isDrag || _proxy.dragTf == transform)
                {
                    if (name.Contains("CarItem"))
                    {
                        DoCollider(collision.rigidbody,dir);
                    }
                    else if(name.Contains("ObstacleItem"))
                    {
                        DoColliderObstacle(dir);
                    }
                }
                else
                {
                    if (name.Contains("CarItem")
                        || name.Contains("Wall")
                        || name.Contains("ObstacleItem"))
                    {
                        ByCollider(other.name,dir);
                    }
                }
            }
        }

        #region  碰撞响应
        /// <summary>
        /// The car is pushed away from the contact with the otherPower impulse and spins for a
        /// random 2.0–3.9 s.
        /// </summary>
        private void ByCollider(string name,Vector3 dir)
        {
            StartRandomRot();
            _rigidbody.AddForce(-dir*_otherPower,ForceMode.Impulse);
            PlayColliderSound(name);
        }
        
        /// <summary>
        /// The collision callback fires first. The hit car is then pushed along the contact
        /// direction with otherPower, and this car recoils with normalPower and enters the back
        /// state.
        /// </summary>
        private void DoCollider(Rigidbody otherRigidbody,Vector3 dir)
        {
            _colliderCallBack?.Invoke(otherRigidbody.gameObject, this);
            otherRigidbody.AddForce(dir*_otherPower,ForceMode.Impulse);
            PlayColliderSound(otherRigidbody.name);
            _rigidbody.AddForce(-dir*_normalPower,ForceMode.Impulse);
            DoCheckBack();
        }

        private void DoColliderObstacle(Vector3 dir)
        {
            _rigidbody.AddForce(-dir*_obstaclePower ,ForceMode.Impulse);
            DoCheckBack();
        }

        /// <summary>
        /// Restarts the settle timer that OnFixedUpdate checks before steering resumes.
        /// </summary>
        private void DoCheckBack()
        {
            _isBack = true;
            _checkBackTimer = 0;
        }
        #endregion

        private void PlayWordSound()
        {
            if(_wordClip != null) CharacterVoice.Play(_wordClip.name,_wordClip);
        }

        private void PlayColliderSound(string name)
        {
            // Names matching neither "Wall" nor "CarItem" play nothing. Car hits pick one of two
            // sounds, because Range(0, 2) yields 0 or 1.
            if (name.Contains("Wall"))
            {
                Sound.Play("learnstepbumpercar.seg/audio/sound/sfxxzxue003.ogg");
            }
            else if(name.Contains("CarItem"))
            {
                int random = UnityEngine.Random.Range(0, 2);
                if (random == 0)
                {
                    Sound.Play("learnstepbumpercar.seg/audio/sound/sfxxzxue001.ogg");
                }
                else
                {
                    Sound.Play("learnstepbumpercar.seg/audio/sound/sfxxzxue002.ogg");
                }
            }
        }

        /// <summary>
        /// Reparents the single aureole under this car's model and resets its local transform so it
        /// rides along. Switching it off leaves it parented to this car.
        /// </summary>
        private void AureoleSwitch(bool active)
        {
            if (_aureole != null)
            {
                if (active)
                {
                    _aureole.gameObject.SetActive(true);
                    _aureole.SetParent(_carTf);
                    _aureole.localPosition = Vector3.zero;
                    _aureole.localEulerAngles = Vector3.zero;
                    _aureole.localScale = Vector3.one;
                }
                else
                {
                    _aureole.gameObject.SetActive(false);
                }
            }
        }

        private void AddInertia()
        {
            // The direction runs from the model to the last pointer target, with x and z each
            // clamped to ±3.5 and y left as is. For example, (5, 0, -1) becomes (3.5, 0, -1)
            // before scaling by _inertia as a continuous force.
            if ((transform.position - _dragPos).sqrMagnitude > 0)
            {
                Vector3 dir = _lookAtPos - _carTf.transform.position;
                var tempX = dir.x;
                var tempZ = dir.z;
                dir.x = tempX > 3.5f ? 3.5f : tempX;
                dir.x = dir.x < -3.5f ? -3.5f : dir.x;
                dir.z = tempZ > 3.5f ? 3.5f : tempZ;
                dir.z = dir.z < -3.5f ? -3.5f : dir.z;
                _rigidbody.AddForce(_inertia * dir);
            }
        }

        private void StartRandomRot()
        {
            _carTf.DOKill();
            StopRot();
            _isRot = true;
            // Range(20, 40) is the int overload, giving 20..39, so the spin lasts 2.0–3.9 s and
            // starts at that many degrees per step.
            _rotAngel = Random.Range(20, 40) / 10f;
            _rotTween = DOTween.Sequence().AppendInterval(_rotAngel).AppendCallback(() => { _isRot = false; })
                .SetLink(gameObject);
        }

        private void StopRot()
        {
            if (_rotTween != null)
            {
                _rotTween.Kill();
            }
            _isRot = false;
        }

        /// <summary>
        /// Control is released first so an ongoing drag ends cleanly. The effect is moved to the
        /// parent so it keeps playing while this object shrinks over 0.5 s and deactivates. The
        /// rigidbody is destroyed so no further physics acts on the car.
        /// </summary>
        public void Hide()
        {
            CtrlSwitch(false);
            App.Main.EffectManager.ShowHolders(_disappearEffect.name, _disappearEffect);
            _disappearEffect.transform.SetParent(transform.parent);
            _collider.enabled = false;
            Object.Destroy(_rigidbody);
            transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack).OnComplete(() =>
            {
                gameObject.SetActive(false);
            }) .SetLink(gameObject);
        }

        /// <summary>
        /// The name and text are set synchronously, so collisions see "CarItem_" at once. The clip
        /// arrives later, and a press before loading finishes plays nothing. On cancellation the
        /// suppressed result's Item2 is the default null. On any exception the error is logged and
        /// the clip is left null.
        /// </summary>
        public async void SetWord(string word, WordLibrary data)
        {
            CarWord = word;
            _wordTmp.text = word;
            var stepId = data.Lesson;
            
            gameObject.name = "CarItem_" + transform.parent.name + "_" + word;
            try
            {
                // A word that differs from the entry's own word uses the addition loader when it
                // is in the fixed list or the lesson is 1. Otherwise the word is looked up in the
                // word library, and a word not found there gets no sound.
                if(data.WORD != word && (CheckIsAddition(word) || stepId == 1))
                {
                    _wordClip = (await _learnStepProxy.LoadWordAudioFormAddition(word, data.WORD).SuppressCancellationThrow())
                        .Item2;
                }
                else
                {
                    if (_proxy.IsInWordLibrary(word))
                    {
                        _wordClip = (await _learnStepProxy.GetWordAudioClip(word).SuppressCancellationThrow()).Item2;
                    }
                    else
                    {
                        _wordClip = null;
                    }
                }
            }
            catch (Exception e)
            {
                _wordClip = null;
                Log.Exception(e);
            }
        }

        private bool CheckIsAddition(string word)
        {
            // A fixed set of three words, rebuilt on every call.
            List<string> additionWords = new List<string>
            {
                "极",
                "牌",
                "于"
            };
            return additionWords.Contains(word);
        }

        public void EnableRigidbodyIk()
        {
            _rigidbody.isKinematic = true;
        }

        /// <summary>
        /// Each fixed step does the following in order. It applies any spin. When not dragging, it
        /// clears the back state and clamps the position. When dragging, it either follows the
        /// pointer or waits in the back state.
        /// </summary>
        private void OnFixedUpdate()
        {
            //若不可操作则跳过
            if(!_isCanCtrl)return;
            if(_isAutoMove)return;
            DoRot();
            if (!_isDrag)
            {
                _isBack = false;
                LimitPosition();
                return;
            }
            if (!_isBack)
            {
                DoMoveToPoint();
            }
            else
            {
                // The back state ends only after at least 0.25 s, with both linear and angular
                // speed at or below 0.1. In FixedUpdate, Time.deltaTime is the fixed step.
                if (_checkBackTimer >= 0.25f)
                {
                    if (_rigidbody.velocity.magnitude <= 0.1f)
                    {
                        if (_rigidbody.angularVelocity.magnitude <= 0.1f)
                        {
                            _isBack = false;
                        }
                    }
                }
                _checkBackTimer += Time.deltaTime;
                // Keeps the drag offset current while waiting, so resuming the follow does not
                // jump.
                GetDragPoint(true);
            }
        }

        private float _checkBackTimer = 0f;
        private void DoRot()
        {
            if (_isRot)
            {
                _carTf.Rotate(new Vector3(0, _rotAngel -= Time.deltaTime, 0));
            }
        }

        private void DoMoveToPoint()
        {
            _lookAtPos = GetDragPoint();
            float sqrMagnitude = (_lookAtPos - transform.position).sqrMagnitude;
            // Far from the pointer, the speed scales with the squared distance capped at 1. A
            // squared distance of 0.25 moves at a quarter of followSpeed, and 2.0 moves at full
            // speed. Within a squared distance of 0.1, the car snaps to the pointer minus the grab
            // offset.
            if (sqrMagnitude >= 0.1f)
            {
                _carTf.DOLookAt(_lookAtPos, 0.5f).SetLink(_carTf.gameObject);;
                float speedPercent = sqrMagnitude <= 1 ? sqrMagnitude : 1;
                transform.position = Vector3.MoveTowards(transform.position, _lookAtPos, _followSpeed * speedPercent * Time.deltaTime);
            }
            else
            {
                _carTf.DOLookAt(_lookAtPos, 0.5f).SetLink(_carTf.gameObject);;
                transform.position = _lookAtPos - _dragOffset;
            }
            LimitPosition();
        }

        /// <summary>
        /// Clamps in the parent's local space: x within ±3.5, y within ±1.4, and z within 0 to 0.1.
        /// </summary>
        private void LimitPosition()
        {
            Vector3 transformPos = transform.localPosition;
            transformPos.z = Mathf.Clamp(transformPos.z, 0f, 0.1f);
            transformPos.x = Mathf.Clamp(transformPos.x, -3.5f, 3.5f);
            transformPos.y = Mathf.Clamp(transformPos.y, -1.4f, 1.4f);
            transform.localPosition = transformPos;
        }

        private void UpdateOffset(Vector3 ratPoint)
        {
            // Flattened to the car's height so the offset stays horizontal.
            Vector3 dis = transform.position;
            ratPoint.y = dis.y;
            _dragOffset = ratPoint - dis;
        }

        /// <summary>
        /// Buffer of five hits reused on every pointer ray, so each call allocates nothing.
        /// </summary>
        RaycastHit[] result = new RaycastHit[5];
        private RaycastHit[] GetRaycastHits()
        {
            Physics.RaycastNonAlloc(_camera.ScreenPointToRay(Input.mousePosition), result);
            return result;
        }

        /// <summary>
        /// Uses the first hit on an object named "BottomCollider", raised or lowered to the car's
        /// height. The offset is refreshed when forced or when the point is within about 0.63 units
        /// (0.4 squared). With no such hit, the car's own position is returned.
        /// </summary>
        private Vector3 GetDragPoint(bool isUpdateOffset = false)
        {
            var hits = GetRaycastHits();
            foreach (var tHit in hits)
            {
                if (tHit.collider == null) continue;
                Vector3 itemPoint = tHit.point;
                if (tHit.transform.name.Contains("BottomCollider"))
                {
                    itemPoint.y = transform.position.y;
                    var ItemPosition = transform.position;
                    if (isUpdateOffset || (itemPoint-ItemPosition).sqrMagnitude < 0.4f)
                    {
                        UpdateOffset(itemPoint);
                    }
                    return itemPoint;
                }
            }
            return transform.position;
        }
    }
}
