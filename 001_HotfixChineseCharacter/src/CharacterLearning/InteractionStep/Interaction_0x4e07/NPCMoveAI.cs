/*
 * Makes an NPC patrol back and forth on the NavMesh between a start and an end marker, pausing two
 * seconds at each end. FindOutside must set the markers before Initialize, which parks the NPC at
 * the start marker at zero scale with its agent off; InitNPC then grows it in and starts the
 * patrol. Touching an object named Player hides its model behind an explosion effect, and five
 * seconds later ShowNPC respawns it at one end of the road. OverGame sets a flag that the delayed
 * resume and respawn callbacks check before acting.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.AI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e07
{
    public class NPCMoveAI : BaseWidgetWithSObject
    {
        public GameObject ExplosionEF { get; private set; }

        public Transform StartPosTF { get; private set; }
        public Transform RoadEndPosition { get; private set; }

        /// <summary>
        /// _isTowardEndPos is the current patrol leg, _isWait2Second suspends the arrival checks,
        /// and _isCanMove stays false until InitNPC's grow-in finishes.
        /// </summary>
        private bool _isTowardEndPos = true;
        private Vector3 _roadEndPosition;
        private Vector3 _startPosition;
        private NavMeshAgent _npcAgent;
        private Collider _npcCollider;
        private Animator _npcAnim;
        private bool _isWait2Second = false;
        private bool _isGameOver = false;
        private bool _isCanMove;

        protected NPCMoveAI(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            ExplosionEF = BaseView.FindObject("番茄怪爆炸", transform);
        }

        public void FindOutside(Transform outParent)
        {
            StartPosTF = BaseView.FindObject("万_小游戏/PosParent/npcStartPos1", outParent).transform;
            RoadEndPosition = BaseView.FindObject("万_小游戏/PosParent/NpcEndPos1", outParent).transform;
        }

        protected override void Initialize()
        {
            base.Initialize();
            _npcAgent = transform.GetComponent<NavMeshAgent>();
            _npcCollider = transform.GetComponent<Collider>();
            _npcAnim = transform.GetChild(0).GetComponent<Animator>();
            // The agent stays off while the NPC is placed and scaled to zero, so it cannot move
            // before InitNPC.
            _npcAgent.enabled = false;
            _isCanMove = false;

            transform.position = StartPosTF.position;
            transform.localScale = Vector3.zero;
        }

        public void InitNPC()
        {
            transform.DOScale(1f, 0.3f).SetLink(gameObject).OnComplete(() =>
            {
                _npcAgent.enabled = true;
                // Targets take the NPC's own height, so a height gap between markers and NPC
                // cannot keep the arrival distance above stopDis.
                _startPosition = new Vector3(StartPosTF.position.x, transform.position.y, StartPosTF.position.z);
                _roadEndPosition = new Vector3(RoadEndPosition.position.x, transform.position.y,
                    RoadEndPosition.position.z);
                _isTowardEndPos = true;
                _npcAgent.SetDestination(_roadEndPosition);
                SetBoolAnim("Walk");
                _isCanMove = true;
            });
        }

        void SetBoolAnim(string name)
        {
            // Clearing both flags before setting one leaves only the named state true, so Walk and
            // Idle never overlap.
            _npcAnim.SetBool("Walk", false);
            _npcAnim.SetBool("Idle", false);
            _npcAnim.SetBool(name, true);
        }

        public void OverGame()
        {
            _isGameOver = true;
            transform.DOKill();
            // If the agent is off, as between a hit and its respawn, no shrink runs; the model was
            // already scaled to zero on the hit.
            if (_npcAgent.enabled)
            {
                _npcAgent.isStopped = true;
                SetBoolAnim("Idle");
                transform.DOScale(0f, 0.5f).SetLink(gameObject).OnComplete(() =>
                {
                });
            }
        }

        /// <summary>
        /// Distance in world units within which a marker counts as reached.
        /// </summary>
        public float stopDis = 0.15f;

        void Update()
        {
            if (!_isCanMove)
                return;
            // During a pause both arrival checks are skipped, so the destination is not switched
            // again while the NPC still stands at the marker.
            if (!_isWait2Second && _npcAgent.enabled && !_isGameOver)
            {
                // The destination is switched before the pause, so when the agent resumes it
                // already heads back the other way.
                if (Vector3.Distance(transform.position, _roadEndPosition) < stopDis && _isTowardEndPos)
                {
                    _npcAgent.SetDestination(_startPosition);
                    _isTowardEndPos = false;
                    Wait2SecondEvent();
                }

                if (Vector3.Distance(transform.position, _startPosition) < stopDis && !_isTowardEndPos)
                {
                    _npcAgent.SetDestination(_roadEndPosition);
                    _isTowardEndPos = true;
                    Wait2SecondEvent();
                }
            }
        }

        private void Wait2SecondEvent()
        {
            // Stops the agent, turns the NPC to zero local rotation over 0.3 s, then waits 2 s
            // before walking again.
            _npcAgent.isStopped = true;
            _isWait2Second = true;
            SetBoolAnim("Idle");
            transform.DOLocalRotate(new Vector3(0, 0, 0), 0.3f).SetLink(gameObject).OnComplete(() =>
            {
                ChineseCharacterUtility.Invoke(RefSObject, () =>
                {
                    if (_isGameOver)
                        return;
                    _isWait2Second = false;
                    SetBoolAnim("Walk");
                    if (_npcAgent.enabled)
                    {
                        _npcAgent.isStopped = false;
                    }
                }, 2f);
            });
        }

        private void OnTriggerEnter(Collider other)
        {
            if (!_isCanMove)
                return;
            if (!_isGameOver)
            {
                // Only an object named Player counts, and only after the patrol has started and
                // before the game ends.
                if (other.name.Equals("Player"))
                {
                    XPI.Log.Info("碰到主角");
                    transform.GetChild(0).DOKill();
                    // The root keeps its scale; only the model under the first child is hidden,
                    // and its tweens are killed so no running scale tween brings it back early.
                    transform.GetChild(0).localScale = Vector3.zero;

                    ExplosionEF.SetActive(true);
                    _npcAgent.isStopped = true;
                    _isWait2Second = false;
                    _npcAnim.enabled = false;
                    // Disabling the agent, animator and collider freezes the NPC and blocks
                    // further hits until the respawn.
                    _npcAgent.enabled = false;
                    _npcCollider.enabled = false;
                    ShowNPC(other.transform);
                }
            }
        }

        public void ShowNPC(Transform playerTF)
        {
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                if (_isGameOver)
                    return;
                _npcAnim.enabled = true;
                _npcAgent.enabled = true;
                _npcCollider.enabled = true;
                float disA = Vector3.Distance(_roadEndPosition, transform.position);
                float disB = Vector3.Distance(_startPosition, transform.position);
                // Respawns at the farther marker and heads toward the nearer one: with the start
                // at 0, the end at 10 and the NPC at 3, disA is 7 and disB is 3, so it warps to
                // the end and walks toward the start.
                if (Mathf.Abs(disA) > Mathf.Abs(disB))
                {
                    _npcAgent.Warp(_roadEndPosition);
                    _isTowardEndPos = false;
                }
                else
                {
                    _npcAgent.Warp(_startPosition);
                    _isTowardEndPos = true;
                }

                ExplosionEF.SetActive(false);
                // The model grows to 1.2, not 1, and the agent resumes only after that tween,
                // unless the game ended meanwhile.
                transform.GetChild(0).DOScale(1.2f, 0.3f).SetLink(gameObject).OnComplete(() =>
                {
                    if (_isGameOver)
                        return;
                    SetBoolAnim("Walk");
                    if (_npcAgent.enabled)
                    {
                        _npcAgent.isStopped = false;
                        if (_isTowardEndPos)
                        {
                            _npcAgent.SetDestination(_roadEndPosition);
                        }
                        else
                        {
                            _npcAgent.SetDestination(_startPosition);
                        }
                    }
                });
            }, 5f);
        }
    }
}
