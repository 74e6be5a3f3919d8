/*
 * Moves a guide character frame by frame through the world and hops it between points with tweens.
 * Per-frame callers use GoToPositionInSpeed or GoToPositionInDir, which advance by speed times
 * Time.deltaTime and turn gradually. SetRun and SetIdle fire animator triggers only on a state
 * change, and they are held back while a rotate animation plays. SetPoint and SetPointAndShow move
 * or pop the character with DOTween sequences and keep isChangingPosition raised until these
 * finish. A child Block object marks the character's spot, and every change to it through SetBlock
 * sends a nav mesh update notification.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix {
    public class GuideCharacterWidget : BaseWidget {//尖尖

        public const string AB = "vehicleworld/prefab/guidecharacter.prefab";

        public float speed;
        public bool isWait;
        public bool isChangingPosition;
        public GameObject blockObj;

        Vector3 _moveDir;
        float _moveDis;

        Animator _anim;

        bool _isRunning;
        Vector3 _lastP;//上一帧位置

        bool _isRotating;
        Vector3 _checkCarOffset;
        Vector3 _checkRayOffset;

        /// <summary>
        /// This fixed five-slot buffer is reused by both RaycastNonAlloc calls, and hits beyond
        /// five are dropped.
        /// </summary>
        RaycastHit[] _hits;
        int _hitCount;

        float _tempFloat;
        int _tempIndex;
        Vector3 _tempVector;
        Quaternion _rot;

        int _index;

        Vector3 _tranPos;

        public bool isBlock;
        bool _isNearCar;

        /// <summary>
        /// The x component of the starting local scale, used as the uniform size that Hide and
        /// SetPointAndShow restore.
        /// </summary>
        float _oriLocalScale;
        protected override void Initialize() {
            base.Initialize();

            blockObj.SetActive(false);

            _checkCarOffset = Vector3.up * 0.5f;
            _checkRayOffset = Vector3.up * 1.5f;

            _hits = new RaycastHit[5];

            isBlock = false;

            _oriLocalScale = transform.localScale.x;
        }

        public void GetReady() {
            _isRotating = false;
            _isRunning = false;
        }

        public void SetSpeed(float speed) {
            this.speed = speed;
            // _moveDis uses the current frame's deltaTime, so the tolerance in IsInPostion is one
            // frame's step at this speed.
            _moveDis = speed * Time.deltaTime;
        }

        /// <summary>
        /// Returns true when p is closer than one frame's step, comparing squared lengths to avoid
        /// a square root. For example, speed 3 at a deltaTime of 0.02 gives a step of 0.06, so any
        /// point within 0.06 counts.
        /// </summary>
        public bool IsInPostion(Vector3 p) {
            _tempVector = p - transform.position;
            _tempFloat = _tempVector.sqrMagnitude;
            return _tempFloat < _moveDis * _moveDis;
        }

        public void SetRun() {
            // The trigger fires once per change, and not while a rotate animation owns the
            // animator. The flag is still updated, so the run state stays correct.
            if (!_isRunning) {
                if (!_isRotating) {
                    _anim.SetTrigger("Run");
                }
                _isRunning = true;
            }
        }

        public void SetIdle() {
            if (_isRunning) {
                if (!_isRotating) {
                    _anim.SetTrigger("Idle");
                }
                _isRunning = false;
            }

        }

        /// <summary>
        /// The character is placed at fromPos and flown along an arc back to where it stood. The
        /// midpoint of the arc is halfway along and one unit up.
        /// </summary>
        public void ShowGuiderFromPos(Vector3 fromPos, float d) {
            Show();
            Vector3[] _path = new Vector3[3];
            _path[0] = fromPos;
            _path[2] = transform.position;
            _path[1] = _path[0] + (_path[2] - _path[0]) * 0.5f + Vector3.up * 1.0f;
            transform.position = _path[0];
            transform.DOPath(_path, d, PathType.CatmullRom, PathMode.Full3D, 10).SetEase(Ease.Linear);
        }

        public void PlayFly() {
            _anim.SetTrigger("Fly");
        }

        public void PlayLand() {
            _anim.SetBool("isRunning", false);
            _isRunning = false;
            isWait = true;
            StopRotate();
        }

        public void Show() {
            gameObject.SetActive(true);
            isChangingPosition = false;
            _lastP = transform.position;
        }

        public void Hide() {
            gameObject.SetActive(false);
            isChangingPosition = false;
            transform.DOKill(true);

            blockObj.SetActive(false);//恢复成没占位状态

            transform.localScale = Vector3.one * _oriLocalScale;//位置特效可能改缩放值
            isBlock = false;
        }

        public void GoToPositionInSpeed(Vector3 pos) {
            _tranPos = transform.position;
            _moveDis = speed * Time.deltaTime;
            _moveDir = pos - _tranPos;
            // Within one step of pos, the step shrinks to the remaining distance so the character
            // lands exactly on it. If the step itself is under 0.01 (a tiny speed or deltaTime),
            // the character idles instead.
            if (_moveDir.magnitude < _moveDis) {
                if (_moveDis < 0.01f) {
                    SetIdle();
                    return;
                }
                _moveDis = _moveDir.magnitude;
            } else {

                // A ray from half a unit above the feet looks three steps ahead. Any hit named Car
                // replaces the heading with that car's right axis or its negation, so the
                // character sidesteps along the car. When several cars are hit, the last one in
                // the buffer wins.
                _hitCount = Physics.RaycastNonAlloc(_tranPos + _checkCarOffset, transform.forward, _hits, _moveDis * 3.0f);
                if (_hitCount > 0) {
                    for (_index = 0; _index < _hitCount; _index++) {
                        if (_hits[_index].transform.name.Equals("Car")) {
                            // An angle under 90 degrees means the character is on the car's +right
                            // side. For example, standing at the car's position plus right gives 0
                            // degrees, so it keeps walking along +right.
                            if (Vector3.Angle(_tranPos - _hits[_index].transform.position, _hits[_index].transform.right) < 90) {
                                _moveDir = _hits[_index].transform.right;
                            } else {
                                _moveDir = -_hits[_index].transform.right;
                            }
                        }
                    }
                }
            }

            _moveDir.Normalize();
            UpdateRotate(_moveDir, Vector3.up);

            transform.position = _tranPos + (_moveDir * _moveDis);
            _lastP = transform.position;

        }

        public void SetPos(Vector3 pos) {
            transform.position = pos;
        }

        public void GoToPositionInDir(Vector3 dir) {
            _tranPos = transform.position;
            _moveDis = speed * Time.deltaTime;
            _moveDir = dir;
            _moveDir.Normalize();
            UpdateRotate(_moveDir, Vector3.up);

            // A ray is cast down up to 3 units, against layer 15 only, from 1.5 units above a
            // point one unit ahead. The nearest hit sets the step direction toward that ground
            // point, so the character follows slopes. With no hit, it moves straight along dir.
            _hitCount = Physics.RaycastNonAlloc(_tranPos + _moveDir + _checkRayOffset, Vector3.down, _hits, 3, 1 << 15);
            if (_hitCount > 0) {
                _tempFloat = float.PositiveInfinity;
                for (_index = 0; _index < _hitCount; _index++) {
                    if (_hits[_index].distance < _tempFloat) {
                        _tempFloat = _hits[_index].distance;
                        _tempIndex = _index;
                    }
                }
                _tempVector = _hits[_tempIndex].point - _tranPos;
                _tempVector.Normalize();
            } else {
                _tempVector = _moveDir;
            }

            transform.position = _tranPos + (_tempVector * _moveDis);
            _tempVector = _lastP - transform.position;
            _tempFloat = _tempVector.sqrMagnitude;
            _lastP = transform.position;


        }

        /// <summary>
        /// Y is cleared after normalizing, so steep directions fall below 0.2 and cause no turn;
        /// for example, y of 0.95 leaves 0.0975. Otherwise the character turns 10% of the way per
        /// call.
        /// </summary>
        void UpdateRotate(Vector3 dir, Vector3 up) {
            dir.Normalize();
            dir.y = 0;
            _tempFloat = dir.sqrMagnitude;
            if (_tempFloat >= 0.2f) {
                _rot = Quaternion.LookRotation(dir, up);
                transform.rotation = Quaternion.Lerp(transform.rotation, _rot, 0.1f);
            }
        }

        /// <summary>
        /// Normalize gives zero for a near-zero vector, so the 0.9 check skips turning when pos is
        /// at the character's own spot.
        /// </summary>
        public void LookAtPos(Vector3 pos, float t = 0.1f) {
            pos.y = transform.position.y;
            _tempVector = pos - transform.position;
            _tempVector.Normalize();
            _tempFloat = _tempVector.sqrMagnitude;
            if (_tempFloat >= 0.9f) {
                _rot = Quaternion.LookRotation(_tempVector, Vector3.up);
                transform.rotation = Quaternion.Lerp(transform.rotation, _rot, t);
            }
        }

        public void LookAtPosInTween(Vector3 pos, float d = 0.3f) {
            // Unlike LookAtPos, the height difference is kept here, so this tween can tilt the
            // character.
            _rot = Quaternion.LookRotation(pos - transform.position, Vector3.up);
            transform.DORotateQuaternion(_rot, d);
        }

        /// <summary>
        /// isWait guards both methods, so repeated calls don't refire the animator.
        /// </summary>
        public void SetWaitState() {
            if (!isWait) {
                SetIdle();
                isWait = true;
                _anim.SetBool("isRunning", false);
            }
        }

        public void SetGuideState() {
            if (isWait) {
                isWait = false;
                _anim.SetBool("isRunning", true);
            }
        }

        public void PlayTalk() {
            _anim.SetTrigger("Talk");
        }

        public void PlayIdle() {
            _anim.SetTrigger("Idle");
        }

        public void SetPoint(Vector3 pos, float factor = 0.15f) {
            isChangingPosition = true;
            Vector3[] _path = new Vector3[3];
            _path[0] = transform.position;
            _path[2] = pos;
            _path[1] = _path[0] + (_path[2] - _path[0]) * 0.5f + Vector3.up * 2.0f;

            // The midpoint is lifted two units above the halfway point. If it is still no higher
            // than the start, or else no higher than the end, it is raised to half a unit above
            // that point.
            if (_path[1].y <= _path[0].y) {
                _path[1].y = _path[0].y + 0.5f;
            } else if (_path[1].y <= _path[2].y) {
                _path[1].y = _path[2].y + 0.5f;
            }

            Vector3 _dirPos = _path[2];
            _dirPos.y = _path[0].y;

            // This is a duration, not a speed: the straight distance times factor. For example, 10
            // units at 0.15 gives 1.5 s.
            float _speed = (_path[2] - _path[0]).magnitude * factor;
            // The current block state is saved and the block switched off for the hop. Each change
            // triggers a nav mesh update, and the saved state is restored when the path ends.
            bool isB = isBlock;
            SetBlock(false);//临时取消遮挡
            // SetIdle runs first, and the 0.3 s flat turn toward the target runs alongside the
            // path. The sequence targets transform, so the DOKill in Hide ends it.
            DOTween.Sequence()
                .AppendCallback(SetIdle).Append(transform.DOPath(_path, _speed, PathType.CatmullRom, PathMode.Full3D, 10).SetEase(Ease.Linear))

                .Insert(0, transform.DOLookAt(_dirPos, 0.3f, AxisConstraint.Y, Vector3.up))
                .AppendCallback(() => {
                    isChangingPosition = false;
                    SetBlock(isB);
                })
                .SetTarget(transform);
        }

        public void SetPointAndShow(Vector3 pos) {
            isChangingPosition = true;
            Vector3 fromPos = transform.position;

            // The look point is the target pushed on by the same offset again. For example, moving
            // from (0,0,0) to (2,0,0) makes the character face (4,0,0).
            Vector3 _dirPos = pos + (pos - fromPos);
            _dirPos.y = pos.y;

            // The character appears at the target scaled from zero to its original size, with no
            // path move, and turns to look on along the line from where it stood through the target.
            transform.localScale = Vector3.zero;
            transform.position = pos;

            DOTween.Sequence()
                .AppendCallback(SetIdle).Append(transform.DOScale(_oriLocalScale, 0.5f).SetEase(Ease.Linear))

                .Insert(0, transform.DOLookAt(_dirPos, 0.3f, AxisConstraint.Y, Vector3.up))
                .AppendCallback(() => {
                    isChangingPosition = false;
                })
                .SetTarget(transform);
        }

        /// <summary>
        /// While _isRotating is set, SetRun and SetIdle skip their triggers until StopRotate clears
        /// it.
        /// </summary>
        public void PlayRotate() {
            _anim.SetTrigger("PlayRotate");
            _isRotating = true;
        }

        public void StopRotate() {

            _anim.SetTrigger("StopRotate");
            _isRotating = false;
        }

        public void SetBlock(bool isBlock) {
            // Only a real change toggles the object and asks for a nav mesh update, so repeated
            // calls with the same value do nothing.
            if (isBlock != this.isBlock) {
                blockObj.SetActive(isBlock);
                this.isBlock = isBlock;
                AppCore.Facade.SendNotification("mapcmds_update_nav_mesh");
            }
        }

        protected GuideCharacterWidget(Transform transform) : base(transform) {
        }

        protected override void InitFinder() {
            base.InitFinder();
            _anim = transform.GetChild(0).GetComponent<Animator>();
            blockObj = BaseView.FindObject("Block", transform);
        }

    }
}
