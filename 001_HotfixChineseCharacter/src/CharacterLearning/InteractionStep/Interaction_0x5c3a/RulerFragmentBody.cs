/*
 * Runs one pooled fragment piece. It wanders a NavMesh between waypoints, turns away when a
 * visible snake segment comes within 0.8 units, and plays a character effect when eaten.
 * RulerFragmentGenerate prepares each spawn by calling SetCharacter, SetRenderTexture,
 * InitGenerate and ShowGenerateBody in that order. The piece shares the generator's
 * unUsePointList: it takes a waypoint out while heading to it and puts it back when it lets go.
 * Update drives movement every frame and shuts the piece down once the generator reports game
 * over. EatHideEvent and SetChineseTF handle being eaten, and the piece ends in Recycle back to
 * its pool.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.AI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5c3a
{
    public class RulerFragmentBody : ItemInPoolBaseWidget
    {
        /// <summary>
        /// The piece's length type. GetRulerLength returns its enum value plus one, and Update
        /// never moves pieces of type One.
        /// </summary>
        public RulerFragmentType  fragmentType;
        public RulerColorType rulerColorType;
        /// <summary>
        /// Four effect slots, rebuilt in Initialize from the first four children of "EF". Slot
        /// order matches the outline colours set in SetCharacter and the mapping in ChineseEFIndex.
        /// </summary>
        public GameObject[] chineseParticles;
        
        public Renderer Renderer { get; private set; }
        public Animator Anim { get; private set; }
        /// <summary>
        /// The waypoint the agent is walking to. It stays out of the generator's unUsePointList
        /// while held.
        /// </summary>
        public Transform TargetTF { get; private set; }
        public GameObject DrillOutEF { get; private set; }
        private NavMeshAgent _meshAgent;
        private Collider _collider;
        /// <summary>
        /// Replaced in Initialize by the agent's configured speed. It is restored after each turn
        /// that slows the agent to 0.2.
        /// </summary>
        private float _moveSpeed=0.5f;
        public bool isEnable;
        private RulerFragmentGenerate _rulerFragmentGenerate;
        /// <summary>
        /// True while the piece heads for _runAwayPos instead of TargetTF. Update measures arrival
        /// against whichever one is active.
        /// </summary>
        private bool _isRunAway;
        private Vector3 _runAwayPos = Vector3.one * 100f;
        /// <summary>
        /// Pending delayed calls from the game-over hide and from ShowGenerateBody, cancelled in
        /// OnDispose.
        /// </summary>
        private ITimeHandler _invoke;
        private ITimeHandler _invoke1;
        private TransformCommonMethodWidget _methodWidget;
        /// <summary>
        /// Keeps the effect widget built in each slot, so the next SetCharacter can remove it
        /// before building a new one.
        /// </summary>
        private CharacterEffectWidget[] _characterEffects = new CharacterEffectWidget[4];
        protected RulerFragmentBody(Transform transform) : base(transform){}
        /// <summary>
        /// Counts frames on which GetJudgeDis found a segment within 0.8 units. A flee path is set
        /// only when it reaches 1, and Update picks new waypoints only while it is at most 1.
        /// </summary>
        private int _runAwayTime;
        /// <summary>
        /// Set on the second close frame. While it is set, the piece stays turned away until a
        /// frame with no close segment resets everything.
        /// </summary>
        private bool _isRunAwayWait;

        protected override void InitFinder()
        {
            base.InitFinder();
            // The renderer sits on the grandchild and the Animator on the first child, so the
            // prefab must keep that hierarchy.
            Renderer=transform.GetChild(0).GetChild(0).GetComponent<Renderer>();
            Anim=transform.GetChild(0).GetComponent<Animator>();
        }

        protected override void Initialize()
        {
            base.Initialize();
            _meshAgent = transform.GetComponent<NavMeshAgent>();
            _collider = transform.GetComponent<Collider>();
            _moveSpeed = _meshAgent.speed;
            // Hooks Update to the game object's per-frame event; nothing else calls Update here.
            gameObject.HandleUpdateEvent(Update);
            chineseParticles = new GameObject[4];
            Transform ef = transform.Find("EF");
            // The "EF" child must have at least four children, one for each slot.
            for (int i = 0; i < 4; i++)
            {
                chineseParticles[i] = ef.GetChild(i).gameObject;
            }

            _methodWidget= this.AddWidget<TransformCommonMethodWidget>(transform);
        }

        /// <summary>
        /// Builds one character effect under each of the four slots and leaves all of them hidden.
        /// Runs on every spawn and first removes the effects of the previous spawn, so a reused
        /// pooled piece keeps one effect per slot.
        /// </summary>
        public void SetCharacter(GameObject obj,string character)
        {
            for (int i = 0; i < 4; i++)
            {
                chineseParticles[i].SetActive(true);
                RemoveWidget(_characterEffects[i], true);
                GameObject eff = GameObject.Instantiate(obj, chineseParticles[i].transform);
                // Puts the new effect on layer 13; the slot itself is set to layer 13 again after
                // it is hidden.
                ChineseCharacterUtility.ChangeLayer(eff.transform, 13);
                var chineseUI = this.AddWidget<CharacterEffectWidget>(eff.transform);
                _characterEffects[i] = chineseUI;
                chineseUI.GetCharacterEffect(character, CharacterEffectType.少位移字);
                chineseUI.SetFaceColor(Color.white);
                // Slot outline colours: 0 ColorType.淡紫色, 1 ColorType.红色, 2 ColorType.蓝色, 3
                // ColorType.绿色. ChineseEFIndex picks slot 1 for Pink, 2 for Blue, 3 for Green and
                // 0 for any other colour.
                if (i == 0)
                {
                    chineseUI.SetOutLineColor(ColorType.淡紫色);
                }
                else if (i ==1)
                {
                    chineseUI.SetOutLineColor(ColorType.红色);
                }
                else if (i == 2)
                {
                    chineseUI.SetOutLineColor(ColorType.蓝色);
                }
                else
                {
                    chineseUI.SetOutLineColor(ColorType.绿色);
                }
                chineseParticles[i].SetActive(false);
                ChineseCharacterUtility.ChangeLayer(chineseParticles[i].transform, 13);
            }
        }

        public void Update()
        {
            if (_rulerFragmentGenerate!=null)
            {
                // On game over the agent stops, Disappear plays, the piece moves to layer 0 and is
                // deactivated 1 second later. _invoke keeps the latest scheduled hide so OnDispose
                // can cancel it.
                if (_rulerFragmentGenerate.IsGameOver&&_meshAgent.enabled)
                {
                    _meshAgent.ResetPath();
                    _meshAgent.isStopped = true;
                    Anim.SetTrigger("Disappear");
                    ChineseCharacterUtility.ChangeLayer(transform, 0);
                    _invoke=ChineseCharacterUtility.Invoke(RefSObject, () =>
                    {
                        transform.gameObject.SetActive(false);
                    }, 1);
                }
                // Only enabled pieces with a target, and not of type One, wander.
                if (isEnable && fragmentType != RulerFragmentType.One && TargetTF)
                {
                    float dis;
                    if (!_isRunAway)
                    {
                        // The distance is taken before GetJudgeDis runs, so it uses the target
                        // from the start of the frame.
                        dis= Vector3.Distance(TargetTF.position, transform.position);
                    }
                    else
                    {
                        dis= Vector3.Distance(_runAwayPos, transform.position);
                    }
                    // Runs every frame and can start a flee, a wait or a resume before the arrival
                    // check below.
                    GetJudgeDis();
                    // Arrival means being within 0.2 units. With _runAwayTime at 2 or more the
                    // piece is waiting and picks nothing new. After a flee, the count is 1, so
                    // reaching _runAwayPos picks a waypoint and clears _isRunAway.
                    if (Mathf.Abs(dis) <= 0.2f && _runAwayTime <=1)
                    {
                        _meshAgent.ResetPath();
                        SetSwimNextPos();
                        if (_isRunAway)
                        {
                            _isRunAway = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks the visible segments, and the first one closer than 0.8 decides. Example: frame A
        /// is close, so the count becomes 1 and the piece flees. Frame B is still close, so the
        /// count becomes 2 and the piece turns in place and waits. Frame C is close, so the count
        /// becomes 3 and nothing changes. Frame D is clear, so everything resets and a new waypoint
        /// is chosen. If the flee ends without a wait, the count stays 1, so the next contact goes
        /// straight to the wait branch.
        /// </summary>
        private void GetJudgeDis()
        {
            bool flag = false;
            List<Transform> snakeShowBody = _rulerFragmentGenerate.GetSnakeShowBody();
            for (int i = 0; i < snakeShowBody.Count; i++)
            {
                if (Vector3.Distance(transform.position,snakeShowBody[i].position)<0.8f)
                {
                    flag = true;
                    _runAwayTime++;
                    if (_runAwayTime==1)
                    {
                        _meshAgent.ResetPath();
                        _isRunAway = true;
                        // LookRotation of the negated forward vector turns the piece to face the
                        // opposite way.
                        Quaternion targetRotation = Quaternion.LookRotation(-transform.forward);
                        Vector3 targetEuler = targetRotation.eulerAngles;
                        // The flee target is a point about 2 units behind the piece's current
                        // position.
                        _runAwayPos = transform.position - transform.forward.normalized * 2;
                        NavMeshPath path = new NavMeshPath();
                        _meshAgent.CalculatePath(_runAwayPos, path);
                        // If the 2-unit point cannot be fully reached, fall back to a point 1 unit
                        // behind the piece; that fallback is not checked again.
                        if (path.status==NavMeshPathStatus.PathInvalid||path.status==NavMeshPathStatus.PathPartial)
                        {
                            _runAwayPos = transform.position - transform.forward.normalized;
                        }
                        _meshAgent.SetDestination(_runAwayPos);
                        // The agent crawls at 0.2 during the 0.3 second turn; OnComplete restores
                        // the normal speed. SetLink ties the tween to the game object's lifetime.
                        _meshAgent.speed = 0.2f;
                        transform.DORotate(targetEuler,0.3f).SetLink(gameObject).OnComplete(() =>
                        {
                            _meshAgent.speed = _moveSpeed;
                        });
                        break;
                    }
                    if (_isRunAwayWait)
                    {
                        break;
                    }
                    // Second close frame: the path is dropped with no new destination, so the
                    // piece only turns around and stands.
                    _meshAgent.ResetPath();
                    _isRunAway = true;
                    Quaternion targetRotation1 = Quaternion.LookRotation(-transform.forward);
                    Vector3 targetEuler1 = targetRotation1.eulerAngles;
                    transform.DORotate(targetEuler1,0.3f).SetLink(gameObject);
                    _isRunAwayWait = true;
                    break;
                }
            }

            // The wait ends only on a frame where no visible segment was within 0.8 units.
            if (_isRunAwayWait&&!flag)
            {
                _isRunAwayWait = false;
                _isRunAway = false;
                _runAwayTime = 0;
                SetSwimNextPos();
            }
        }

        private void SetSwimNextPos()
        {
            SelectTargetPos();
            RotateToMove();
        }

        private void RotateToMove()
        {
            // Does nothing when SelectTargetPos found no free waypoint.
            if (TargetTF==null)
            {
                return;
            }
            Quaternion targetRotation = Quaternion.LookRotation(TargetTF.position-transform.position);
            Vector3 targetEuler = targetRotation.eulerAngles;
            _meshAgent.speed = 0.2f;
            transform.DORotate(targetEuler,0.3f).SetLink(gameObject).OnComplete(() =>
            {
                _meshAgent.speed =_moveSpeed;
            });
        }

        /// <summary>
        /// Swaps waypoints: a random free point is removed from the shared list, and the current
        /// target is returned to it. If no point is free, the piece gives up its target, and with
        /// TargetTF null Update stops wandering.
        /// </summary>
        private void SelectTargetPos()
        {
            if (_rulerFragmentGenerate.unUsePointList.Count>0)
            {
                int randomIndex = UnityEngine.Random.Range(0, _rulerFragmentGenerate.unUsePointList.Count);
                var newTF=_rulerFragmentGenerate.unUsePointList[randomIndex];
                _rulerFragmentGenerate.unUsePointList.Remove(newTF);
                if (!_rulerFragmentGenerate.unUsePointList.Contains(TargetTF))
                {
                    _rulerFragmentGenerate.unUsePointList.Add(TargetTF);
                }
                TargetTF = newTF;
            }
            else
            {
                if (!_rulerFragmentGenerate.unUsePointList.Contains(TargetTF)&& TargetTF)
                {
                    _rulerFragmentGenerate.unUsePointList.Add(TargetTF);
                }

                TargetTF = null;
            }
            if (TargetTF!=null)
            {
                _meshAgent.SetDestination(TargetTF.position);
            }
        }

        public void SetRenderTexture(Material material,RulerColorType rulerColorType)
        {
            // Stores the colour so ChineseEFIndex later shows the slot that matches it.
            this.rulerColorType = rulerColorType;
            Renderer.material = material;
        }

        public Material GetMat()
        {
            return Renderer.material;
        }
        
        public int GetRulerLength()
        {
            return (int)fragmentType+1;
        }
        
        public void InitGenerate(RulerFragmentGenerate fragmentGenerate,Transform generateTF)
        {
            // An index of -1 matches no slot, so every effect slot is hidden for the reused piece.
            SetPlayChineseEF();
            _rulerFragmentGenerate = fragmentGenerate;
            transform.SetParent(_rulerFragmentGenerate.FragmentParent);
            // The agent and collider stay off until ShowGenerateBody's delay ends.
            _meshAgent.enabled= false;
            _collider.enabled = false;
            isEnable = false;
            TargetTF = null;
            transform.localScale = Vector3.one;
            transform.position = generateTF.position;
            // The spawn point, already taken out of the free list by the generator, becomes the
            // first target.
            TargetTF = generateTF;
        }

        public void ShowGenerateBody(bool isLegthOne=false)
        {
            Audio.Sound.Play("z_0x5c3a.seg/audio/sound/sfxcgxzchi06304.ogg");
            Anim.SetTrigger("Appear");
            // After 0.7 seconds of the Appear animation the agent and collider turn on. isEnable
            // is set only for pieces not of length one, so length-one pieces stay put.
            _invoke1=ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                _meshAgent.enabled= true;
                _collider.enabled = true;
                if (!isLegthOne)
                {
                    isEnable = true;
                }
            }, 0.7f);
        }

        public void EatHideEvent(Transform eatPos,Action action)
        {
            isEnable = false;
            _collider.enabled = false;
            _meshAgent.enabled = false;
            // Returns the held waypoint to the free list.
            if (TargetTF&&!_rulerFragmentGenerate.unUsePointList.Contains(TargetTF))
            {
                _rulerFragmentGenerate.unUsePointList.Add(TargetTF);
            }
            // Leaving curRulerFragments frees room under the generator's totalNum cap.
            _rulerFragmentGenerate.curRulerFragments.Remove(this);
            TargetTF = null;
            // Moves to eatPos over 0.2 seconds, then runs the caller's action.
            _methodWidget.DoChangeToTarget(eatPos, 0.2f, () =>
            {
                action?.Invoke();
            });
        }
        
        public void SetChineseTF(Transform efPosTF,Transform camTF)
        {
            var index = ChineseEFIndex();
            // Moves the colour-matched slot under the camera's first child at efPosTF. After 2
            // seconds it is put back under the piece before Recycle, so the slot is there on the
            // next spawn.
            chineseParticles[index].transform.SetParent(camTF.GetChild(0));
            chineseParticles[index].transform.position = efPosTF.position;
            chineseParticles[index].transform.localScale = Vector3.one;
            chineseParticles[index].transform.eulerAngles = camTF.GetChild(0).eulerAngles;
            if (index==1)
            {
                // Slot 1 gets a fixed local tilt instead of copying the camera's angles.
                chineseParticles[index].transform.localEulerAngles = new Vector3(-17.776f, 0, 0);
            }
            SetPlayChineseEF(index);
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                chineseParticles[index].transform.SetParent(transform);
                this.Recycle();
            }, 2);
        }
        
        private void SetPlayChineseEF(int index=-1)
        {
            for (int i = 0; i < chineseParticles.Length; i++)
            {
                if (index==i)
                {
                    // Only the shown slot sends the pronunciation notification; a call with -1
                    // hides all slots silently.
                    AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
                    chineseParticles[i].gameObject.SetActive(true);
                }
                else
                {
                    chineseParticles[i].gameObject.SetActive(false);
                }
            }
        }

        private int ChineseEFIndex()
        {
            int index=0;
            if (rulerColorType==RulerColorType.Blue)
            {
                index = 2;
            }
            else if (rulerColorType == RulerColorType.Pink)
            {
                index = 1;
            }
            else if (rulerColorType == RulerColorType.Green)
            {
                index = 3;
            }

            return index;
        }
        public void FindOutside(Transform outParent)
        {
        }


        /// <summary>
        /// Cancels the pending delayed calls so they do not fire on a disposed piece.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            if (_invoke!=null)
            {
                ChineseCharacterUtility.CancelInvoke(_invoke);
            }
            if (_invoke1!=null)
            {
                ChineseCharacterUtility.CancelInvoke(_invoke1);
            }
        }
    }
}
