/*
 * Controls one draggable character piece in a maze step. While the player drags, the pointer is
 * raycast onto tiles whose name contains "地块", and a NavMeshAgent is steered toward the hit point;
 * a looping late-update tween sets the agent's speed from how sharply it must turn. Touching the
 * other piece's model makes this piece dizzy for 0.7 s. Reaching its own outline while mergeable
 * tweens the piece into place, hides it and sends the word, term and sentence on. The drag
 * callbacks are gated by the flags _isCanMove, _isDrag, _isCanMerge and _isDizzy. Obstacle state
 * is shared with the other piece through facade notifications, and the expected call order is
 * Initialize, Init, SetOtherItemTf, then Show.
 */
using System.Collections.Generic;
using App.Main;
using Babybus.Evo.Gestures;
using DG.Tweening;
using TMPro;
using UnityEngine.AI;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.LearnStep
{
    public class MazeItemWidget : BaseWidget
    {
        private Transform _outlineTf;
        private Transform _dragTf;
        private Transform _textFollowTf;

        private GameObject _modelObj;
        private Animator _animator;

        private TextMeshPro _wordText;
        private string _term;
        private string _sentence;
        private TextMeshPro _outlineWordText;

        /// <summary>
        /// Fixed buffer for RaycastNonAlloc, so at most five hits per pointer ray are considered
        /// when looking for a tile.
        /// </summary>
        private RaycastHit[] _hitInfo;
        private NavMeshHit _navMeshHit;
        private NavMeshAgent _agent;
        private NavMeshObstacle _navMeshObstacle;
        /// <summary>
        /// Reused by GetTargetPos and GetGuidePoints so path queries do not allocate a new path
        /// each time.
        /// </summary>
        private NavMeshPath _navMeshPath = new();
        private Ray _ray;

        private Tween _dragTween;
        private Tween _dragPathTween;
        private Tween _tipsShakeTween;
        private Camera _mainCamera;

        private bool _isCanMove; // 能否走动
        private bool _isCanDrag; // 能否拖动
        private bool _isDizzy; // 眩晕状态
        private bool _isCanMerge; // 能否合并
        private bool _isDrag; // 拖拽状态

        /// <summary>
        /// Speed tuning read by MoveCheckTween: speed = baseSpeed * Clamp(1 - angle / maxTurnAngle,
        /// minValue, 0.8).
        /// </summary>
        public float baseSpeed = 6;
        public float maxTurnAngle = 90;
        public float minValue = 0.5f;

        private Vector3[] _pathArray;
        private Vector3 _colliderDragSize;

        private Vector3 _lastTriggerDirection;
        private NavMeshObstacle _colliderOtherNavOb;
        private GameObject _vertigoEffect;

        private Transform _otherItemTf;
        private SphereCollider _collider;

        private GameObject _successEffect;
        private GameObject _wrongEffect;
        private LearnStepProxy _learnStepProxy;
        protected MazeItemWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Both roots start at zero scale and the model's trigger collider starts disabled, so
        /// nothing is visible or collides until Show runs.
        /// </summary>
        protected override void Initialize()
        {
            _learnStepProxy = AppCore.Facade.GetProxy<LearnStepProxy>("LearnStepProxy");

            _hitInfo = new RaycastHit[5];

            _outlineTf = BaseView.FindObject("OutlineObj", transform).transform;
            _successEffect = BaseView.FindObject("抵达终点特效", _outlineTf);
            _wrongEffect = BaseView.FindObject("答错特效", _outlineTf);
            _outlineWordText = BaseView.FindObject("OutlineObj/Text (TMP)", transform)
                .GetComponent<TextMeshPro>();
            _dragTf = BaseView.FindObject("DragObj", transform).transform;
            _navMeshObstacle = _dragTf.GetComponent<NavMeshObstacle>();
            _navMeshObstacle.size = new Vector3(0.5f,0.5f,0.5f);
            _vertigoEffect = BaseView.FindObject("眩晕特效", _dragTf);
            _modelObj = BaseView.FindObject("DragObj/Model", transform);
            _agent = _dragTf.GetComponent<NavMeshAgent>();
            // The Animator is taken from the model's first child, so the model prefab must keep
            // the animated rig as child 0.
            _animator = _modelObj.transform.GetChild(0).GetComponent<Animator>();
            _wordText = BaseView.FindObject("Text (TMP)", transform).GetComponent<TextMeshPro>();
            _textFollowTf = BaseView.FindObject("DragObj/TextFollow", transform).transform;
            _outlineTf.localScale = Vector3.zero;
            _dragTf.localScale = Vector3.zero;
            _collider = _modelObj.GetComponent<SphereCollider>();
            _collider.enabled = false;
        }

        public Transform GetDragTf()
        {
            return _dragTf;
        }

        /// <summary>
        /// term must contain word, otherwise IndexOf returns -1 and Remove throws; the outline
        /// shows term with one character removed at the first index of word, e.g. term "ABC" with
        /// word "B" shows "AC".
        /// </summary>
        public void Init(string word, string term, string sentence, Vector3 outlinePos, Vector3 spawnPos,
            Vector3[] pathArray)
        {
            _pathArray = pathArray;
            _wordText.text = word;
            _term = term;
            _sentence = sentence;
            // Terms longer than two characters get a smaller outline font (2.3) so the text fits.
            if (term.Length > 2)
            {
                _outlineWordText.fontSize = 2.3f;
            }

            _outlineWordText.text = term.Remove(term.IndexOf(word), 1);
            _dragTf.position = spawnPos;
            _outlineTf.position = outlinePos;
            _mainCamera = AppCore.Facade.GetProxy<LearnStepProxy>("LearnStepProxy").camera;
            // Movement comes from the NavMeshAgent driven in the drag callbacks, not from the drag
            // handler moving the transform.
            _dragTf.OnDrag3D(_mainCamera, OnBeginDrag, OnDrag, OnEndDrag)
                .SetUpdatePositionState(false);
            _modelObj.HandleOnTriggerEnterEvent(OnOnTriggerEnter);
            gameObject.HandleUpdateEvent(Update);
            _isCanDrag = true;
        }

        /// <summary>
        /// Each frame the word label is placed on the TextFollow anchor and copies the drag root's
        /// scale, so it appears and shakes together with the body.
        /// </summary>
        private void Update()
        {
            Transform t = _wordText.transform;
            t.position = _textFollowTf.position;
            t.localScale = _dragTf.localScale;
        }

        /// <summary>
        /// Removes the trigger and update handlers registered in Init.
        /// </summary>
        protected override void OnDispose()
        {
            _modelObj.UnHandleOnTriggerEnterEvent(OnOnTriggerEnter);
            gameObject.UnHandleUpdateEvent(Update);
        }


        /// <summary>
        /// Called for each trigger entered by the model. Two cases are handled: another piece's
        /// model, and an outline object.
        /// </summary>
        private void OnOnTriggerEnter(object obj)
        {
            Collider collider = (Collider)obj;
            string name = collider.name;
            // A hit on another model stuns the piece. _isCanMerge stays false until
            // CheckOpenObstacle runs again during a drag.
            if (name.Contains("Model") && !_isDizzy &&
                collider.gameObject != _dragTf.gameObject)
            {
                _isCanMerge = false;
                _isDizzy = true;
                App.Main.EffectManager.ShowHolders(_vertigoEffect.name, _vertigoEffect, true);
                SetIsCanMove(false);
                if (_agent.enabled)
                {
                    // Setting the destination to the current position halts the agent in place
                    // while it is dizzy.
                    _agent.SetDestination(_dragTf.position);
                }

                MoveSoundSwitch(false);
                _animator.SetTrigger("Dizzy");
                Audio.Sound.Play("learnstepmaze.seg/audio/sound/sfxxzxue032.ogg", false);
                DOShakeScale(_dragTf);
                Audio.Voice.Play("learnstepmaze.seg/audio/voice/vxzty1402.ogg", false);
                
                // The same notification CheckOpenObstacle sends when the pieces are close is sent
                // here, but only while this piece is being dragged.
                if (_isDrag)
                {
                    AppCore.Facade.SendNotification("learnstepmazecmds_other_obstacle_switch", this, true);
                }

                // After 0.7 s the stun ends. The walk animation and sound resume only if the drag
                // is still in progress.
                DOTween.Sequence().AppendInterval(0.7f).AppendCallback(() =>
                {
                    _isDizzy = false;
                    MoveSoundSwitch(_isDrag);
                    App.Main.EffectManager.HideHolders(_vertigoEffect.name, _vertigoEffect);
                    SetIsCanMove(true);
                }).SetLink(gameObject);
            }
            else if (name.Contains("OutlineObj"))
            {
                // Entering the other piece's outline counts as a wrong answer and stops here; only
                // this piece's own outline can lead to a merge.
                if (collider.gameObject != _outlineTf.gameObject)
                {
                    AppCore.Facade.SendNotification("learnstepdisplaycmds_merge_wrong", this);
                    Audio.Voice.Play("learnstepmaze.seg/audio/voice/vxzty1403.ogg", false);
                    return;
                }

                // Timeline: move to the outline over 0.5 s, then rotate to zero over 0.5 s, then
                // play the effect, then after 0.5 s more hide the object and notify. Dragging is
                // disabled first, so OnEndDrag returns early afterwards.
                if (_isCanMerge)
                {
                    _isCanDrag = false;
                    _isDrag = false;
                    SetIsCanMove(false);
                    AppCore.Facade.SendNotification("learnstepmazecmds_prop_obstacle_switch", true);
                    _agent.enabled = false;
                    AppCore.Facade.SendNotification("learnstepdisplaycmds_do_merge");
                    _modelObj.transform.DOScale(Vector3.one, 0.5f).SetLink(_modelObj);
                    _dragTf.DOMove(_outlineTf.position, 0.5f).SetEase(Ease.Linear).SetLink(_dragTf.gameObject);
                    _dragTf.DORotate(Vector3.zero, 0.5f, RotateMode.Fast).SetEase(Ease.Linear).SetDelay(0.5f)
                        .OnComplete(() =>
                        {
                            MoveSoundSwitch(false);
                            // The success effect is reparented out of this object, so it keeps
                            // playing after gameObject is deactivated.
                            _successEffect.transform.SetParent(transform.parent);
                            App.Main.EffectManager.ShowHolders(_successEffect.name, _successEffect);
                            Audio.Sound.Play("learnstepmaze.seg/audio/sound/sfxxzxue037.ogg", false);
                            DOTween.Sequence().AppendInterval(0.5f).AppendCallback(() =>
                            {
                                gameObject.SetActive(false);
                                AppCore.Facade.SendNotification("learnstepdisplaycmds_show_display_panel", _wordText.text, _term,
                                    _sentence);
                            }).SetLink(gameObject);
                        }).SetLink(_dragTf.gameObject);
                }
            }
        }

        /// <summary>
        /// Enabling the obstacle first disables the agent. Disabling the obstacle does not
        /// re-enable the agent; GetTargetPos does that once a path is found.
        /// </summary>
        public void ObstacleSwitch(bool enable)
        {
            if (enable)
            {
                _agent.enabled = false;
                _navMeshObstacle.enabled = true;
            }
            else
            {
                _navMeshObstacle.enabled = false;
            }
        }

        public void ShowWrongEffect()
        {
            Audio.Sound.Play("learnstep.seg/audio/sound/sfxcgty01010.ogg", false);
            // Hiding before showing restarts the effect when it is already visible.
            App.Main.EffectManager.HideHolders(_wrongEffect.name, _wrongEffect);
            App.Main.EffectManager.ShowHolders(_wrongEffect.name, _wrongEffect);
        }

        /// <summary>
        /// Scales to 1.2 and back, 0.1 s each way, looped twice, which takes 0.4 s in total.
        /// </summary>
        private void DOShakeScale(Transform tf)
        {
            Audio.Sound.Play("learnstepmaze.seg/audio/sound/sfxxzxue036.ogg", false);
            Vector3 v3 = Vector3.one * 1.2f;
            DOTween.Sequence().Append(tf.DOScale(v3, 0.1f).SetEase(Ease.OutBack).SetLink(tf.gameObject))
                .Append(tf.DOScale(Vector3.one, 0.1f).SetEase(Ease.OutBack).SetLink(tf.gameObject))
                .SetLoops(2).SetLink(tf.gameObject);
        }

        /// <summary>
        /// Pulses x and y to 1.05 with z kept at 1, looped four times, which takes 0.8 s in total.
        /// </summary>
        private void DOShakeOutLineScale(Transform tf)
        {
            Vector3 v3 = Vector3.one * 1.05f;
            v3.z = 1;
            DOTween.Sequence().Append(tf.DOScale(v3, 0.1f).SetEase(Ease.OutBack).SetLink(tf.gameObject))
                .Append(tf.DOScale(Vector3.one, 0.1f).SetEase(Ease.OutBack).SetLink(tf.gameObject))
                .SetLoops(4).SetLink(tf.gameObject);
        }

        public void KillTipsShake()
        {
            if (_tipsShakeTween != null)
            {
                _tipsShakeTween.Kill();
                _tipsShakeTween = null;
            }
        }

        /// <summary>
        /// While a tip shake is running, or within its 3 s cooldown, a new drag only snaps both
        /// scales back to one. After the cooldown, OnComplete clears the field so the next drag
        /// shakes again.
        /// </summary>
        private void DoTipsShake()
        {
            if (_tipsShakeTween != null)
            {
                _dragTf.localScale = Vector3.one;
                _outlineTf.localScale = Vector3.one;
            }
            else
            {
                _tipsShakeTween = DOTween.Sequence().AppendCallback(() =>
                {
                    DOShakeScale(_dragTf);
                    DOShakeOutLineScale(_outlineTf);
                }).AppendInterval(3)
                    .OnComplete(() =>
                    {
                        _tipsShakeTween = null;
                    }).SetLink(_dragTf.gameObject).SetLink(_outlineTf.gameObject);
            }
        }

        /// <summary>
        /// Pop-in timeline after delay: to 0.85 (0.27 s, OutBack), to 1.05 (0.23 s), then to 1
        /// (0.17 s). The collider and movement are enabled at the third step, so drags before about
        /// delay + 0.5 s are ignored.
        /// </summary>
        public void Show(float delay)
        {
            Vector3 scaleValue = Vector3.one;
            _showTween = DOTween.Sequence()
                .AppendInterval(delay)
                .AppendCallback(() =>
                {
                    Audio.Sound.Play("learnstepmaze.seg/audio/sound/sfxxzxue038.ogg", false);
                    scaleValue.x = 0.85f;
                    scaleValue.y = 0.85f;
                    scaleValue.z = 0.85f;
                    _outlineTf.DOScale(scaleValue, 0.27f).SetEase(Ease.OutBack).SetLink(_outlineTf.gameObject);
                    _dragTf.DOScale(Vector3.one * 0.85f, 0.27f).SetEase(Ease.OutBack).SetLink(_dragTf.gameObject);
                })
                .AppendInterval(0.27f)
                .AppendCallback(() =>
                {
                    // z is left at 0.85 here, so the outline is flattened until the final step
                    // sets it to one.
                    scaleValue.x = 1.05f;
                    scaleValue.y = 1.05f;
                    _outlineTf.DOScale(scaleValue, 0.23f).SetLink(_outlineTf.gameObject);
                    _dragTf.DOScale(Vector3.one * 1.05f, 0.23f).SetLink(_dragTf.gameObject);
                })
                .AppendInterval(0.23f)
                .AppendCallback(() =>
                {
                    _collider.enabled = true;
                    SetIsCanMove(true);
                    _outlineTf.DOScale(Vector3.one, 0.17f).SetLink(_outlineTf.gameObject);
                    _dragTf.DOScale(Vector3.one, 0.17f).SetLink(_dragTf.gameObject);
                }).SetLink(_outlineTf.gameObject).SetLink(_dragTf.gameObject);
        }

        /// <summary>
        /// Must be set before any drag, because CheckOpenObstacle reads this transform's position.
        /// </summary>
        public void SetOtherItemTf(Transform tf)
        {
            _otherItemTf = tf;
        }

        /// <summary>
        /// Squared distance below 1.6 (about 1.26 units) counts as close. When close, merging is
        /// blocked and this piece's own obstacle is turned off; when far, merging is allowed. The
        /// other piece is told which case applies.
        /// </summary>
        private bool CheckOpenObstacle()
        {
            bool isOpen = (_otherItemTf.position - _dragTf.position).sqrMagnitude < 1.6f;
            if (isOpen)
            {
                _isCanMerge = false;
                ObstacleSwitch(false);
                AppCore.Facade.SendNotification("learnstepmazecmds_other_obstacle_switch", this, true);
            }
            else
            {
                _isCanMerge = true;
                AppCore.Facade.SendNotification("learnstepmazecmds_other_obstacle_switch", this, false);
            }

            return isOpen;
        }

        private Tween _showTween;

        /// <summary>
        /// Ignored until Show has enabled movement or while dizzy. Otherwise starts the steering
        /// loop, evaluates proximity, runs the tip shake, marks the drag active, and switches the
        /// prop obstacles and guide off.
        /// </summary>
        private void OnBeginDrag(DragEvent3D eventData)
        {
            if (!_isCanMove)
                return;
            _showTween?.Kill();
            MoveCheckTween();
            CheckOpenObstacle();
            DoTipsShake();
            _isDrag = true;
            MoveSoundSwitch(true);
            _learnStepProxy.PlayCharacterAudioClip();
            AppCore.Facade.SendNotification("learnstepmazecmds_prop_obstacle_switch",false);
            AppCore.Facade.SendNotification("learnstepdisplaycmds_kill_other_shake_tween",this);
            AppCore.Facade.SendNotification("learnstepmazecmds_guide_switch",false);
        }

        /// <summary>
        /// Each drag update sets a new agent destination and re-evaluates proximity, so _isCanMerge
        /// tracks the current distance to the other piece.
        /// </summary>
        private void OnDrag(DragEvent3D eventData)
        {
            if (!_isCanMove)
                return;
            Move();
            CheckOpenObstacle();
        }

        /// <summary>
        /// _isDrag and the steering loop are cleared even after a merge. The rest is skipped once
        /// _isCanDrag is false, so the obstacles and guide are not restored.
        /// </summary>
        private void OnEndDrag(DragEvent3D eventData)
        {
            _isDrag = false;
            _moveCheckTween?.Kill();
            if (!_isCanDrag)
                return;
            MoveSoundSwitch(false);
            _agent.enabled = false;
            AppCore.Facade.SendNotification("learnstepmazecmds_other_obstacle_switch", this, false);
            AppCore.Facade.SendNotification("learnstepmazecmds_prop_obstacle_switch", true);
            AppCore.Facade.SendNotification("learnstepmazecmds_guide_switch",true);
        }

        /// <summary>
        /// Re-enabling movement in the middle of a drag, e.g. at the end of a stun, restarts the
        /// walk animation and sound.
        /// </summary>
        public void SetIsCanMove(bool isCanMove)
        {
            _isCanMove = isCanMove;
            if (_isDrag && _isCanMove)
            {
                MoveSoundSwitch(true);
            }
        }

        /// <summary>
        /// A destination is set only when GetTargetPos has enabled the agent and no path is still
        /// pending; otherwise this update is skipped.
        /// </summary>
        private void Move()
        {
            if (!_isDrag)
                return;
            Vector3 targetPos = GetTargetPos();
            if (_agent.enabled)
            {
                if (!_agent.pathPending)
                    _agent.SetDestination(targetPos);
            }
        }

        private Tween _moveCheckTween;

        /// <summary>
        /// Infinite loop with a 0.01 s interval in late update, linked to the drag root. Only one
        /// loop exists at a time, because any previous one is killed first.
        /// </summary>
        private void MoveCheckTween()
        {
            if (_moveCheckTween != null)
            {
                _moveCheckTween.Kill();
            }

            _moveCheckTween = DOTween.Sequence().AppendInterval(0.01f).AppendCallback(() =>
            {
                Vector3 dir2 = (_agent.steeringTarget - _dragTf.position).normalized;
                float angle2 = Vector3.Angle(_dragTf.forward, dir2);
                // Only turns sharper than 90° are forced, rotating toward the steering target at
                // up to 700° per second.
                if (angle2 > 90 && dir2 != Vector3.zero)
                {
                    Quaternion tarRotation = Quaternion.LookRotation(new Vector3(dir2.x, 0, dir2.z));
                    _dragTf.rotation =
                        Quaternion.RotateTowards(_dragTf.rotation, tarRotation, 700 * Time.deltaTime);
                }

                // With baseSpeed 6 and maxTurnAngle 90: angle 0 gives t = 1, clamped to 0.8, so
                // speed 4.8; angle 45 gives t = 0.5, so speed 3; angle 80 gives t ≈ 0.11, raised
                // to minValue 0.5, so speed 3.
                float t = Mathf.Clamp(1.0f - angle2 / maxTurnAngle, minValue, 0.8f);
                _agent.speed = baseSpeed * t;
            }).SetLoops(-1).SetUpdate(UpdateType.Late).SetLink(_dragTf.gameObject);
        }


        public void StopMove()
        {
            SetIsCanMove(false);
            _isDrag = false;
            MoveSoundSwitch(false);
            _agent.enabled = false;
        }

        /// <summary>
        /// Linear scan for the path point closest to targetPoint by squared distance; on a tie the
        /// earlier point wins, and _pathArray must not be empty.
        /// </summary>
        private Vector3 GetNearPoint(Vector3 targetPoint)
        {
            Vector3 result = _pathArray[0];
            float minDistance = (targetPoint - result).sqrMagnitude;
            for (int i = 0; i < _pathArray.Length; i++)
            {
                Vector3 cur = _pathArray[i];
                float dis = (targetPoint - cur).sqrMagnitude;
                if (dis < minDistance)
                {
                    result = cur;
                    minDistance = dis;
                }
            }

            return result;
        }

        /// <summary>
        /// If no tile is among the hits, the target falls back to this widget's root position.
        /// </summary>
        private Vector3 GetTargetPos()
        {
            _ray = _mainCamera.ScreenPointToRay(Input.mousePosition);
            Physics.RaycastNonAlloc(_ray, _hitInfo);
            Vector3 targetPosition = transform.position;
            for (int i = 0; i < _hitInfo.Length; i++)
            {
                RaycastHit hit = _hitInfo[i];
                Collider collider = hit.collider;
                if (collider != null && collider.name.Contains("地块"))
                {
                    targetPosition = hit.point;
                    break;
                }
            }

            // A reachable target turns the agent on. An unreachable one turns it off only when the
            // other piece is close; otherwise the agent keeps its previous state.
            bool result =
                NavMesh.CalculatePath(_dragTf.transform.position, targetPosition, NavMesh.AllAreas, _navMeshPath);
            if (result)
            {
                _agent.enabled = true;
            }
            else
            {
                if (CheckOpenObstacle())
                {
                    _agent.enabled = false;
                }
            }
            return targetPosition;
        }

        /// <summary>
        /// Builds the guide as UI positions: the actual drag position, then the navmesh corners
        /// from the sampled point to the outline.
        /// </summary>
        public Vector3[] GetGuidePoints()
        {
            LearnStepProxy learnStepProxy = AppCore.Facade.GetProxy<LearnStepProxy>("LearnStepProxy");
            List<Vector3> buildWayPointArray = new List<Vector3>();
            Vector3 dragPos = _dragTf.position;
            bool isAdd = false;
            // The drag position is snapped to the nearest navmesh point within 20 units before the
            // path is computed.
            if (NavMesh.SamplePosition(dragPos, out NavMeshHit navMeshHit, 20, NavMesh.AllAreas))
            {
                buildWayPointArray.Add(learnStepProxy.WordToUIPosition(dragPos));
                dragPos = navMeshHit.position;
                isAdd = true;
            }

            if (NavMesh.CalculatePath(dragPos, _outlineTf.position, NavMesh.AllAreas, _navMeshPath))
            {
                for (int i = 0; i < _navMeshPath.corners.Length; i++)
                {
                    buildWayPointArray.Add(learnStepProxy.WordToUIPosition(_navMeshPath.corners[i]));
                }
            }

            // Index 1 is the path's first corner, which is the snapped start point, so it is
            // dropped. For example, drag P with corners [S, C1, O] gives [P, C1, O].
            if (isAdd)
            {
                if (buildWayPointArray.Count > 1)
                {
                    buildWayPointArray.RemoveAt(1);
                }
            }

            return buildWayPointArray.ToArray();
        }

        /// <summary>
        /// Sets the Walk animator bool and starts or stops the walking sound. If the sound already
        /// exists it is reused; otherwise it is started looping.
        /// </summary>
        private void MoveSoundSwitch(bool isPlay)
        {
            _animator.SetBool("Walk",isPlay);
            var info = Audio.Sound.GetInfo("learnstepmaze.seg/audio/sound/sfxxzxue031.ogg");
            if (isPlay)
            {
                if (info != null)
                {
                    info.Play(0f);
                }
                else
                {
                    Audio.Sound.Play("learnstepmaze.seg/audio/sound/sfxxzxue031.ogg",true);
                }
            }
            else
            {
                if (info != null)
                {
                    info.Stop(false, true);
                }
            }
        }
    }
}
