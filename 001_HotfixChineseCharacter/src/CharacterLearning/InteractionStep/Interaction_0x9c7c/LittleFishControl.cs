/*
 * Drives one pooled little fish: its look, its pop-out from the water, its swimming on a NavMesh,
 * its flight from the big fish and its being eaten. Initialize makes the body and eyes share one
 * material and registers Update. InitFish resets the fish for reuse, and GetOut plays the pop-out
 * and then calls SetTarget to send it swimming. Update flees when the checked target comes near
 * and reports arrival through the reach callback. GetCatch stops the fish and calls the eat
 * callback after a short delay.
 */
using System;
using System.Collections;
using App.Main;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.AI;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x9c7c
{
    public class LittleFishControl : ItemInPoolBaseWidget
    {

        /// <summary>
        /// Scale range. InitFish picks p in [0,1] and uses the same p for size and base speed.
        /// </summary>
        public Vector2 sizeRange = new Vector2(1.2f, 1.45f);
        /// <summary>
        /// Interpolated with the same p as size. Since x &gt; y, bigger fish swim slower: p=0 gives
        /// scale 1.2 and speed 0.35, while p=1 gives 1.45 and 0.15.
        /// </summary>
        public Vector2 speedRange = new Vector2(0.35f, 0.15f);

        /// <summary>
        /// When true, Update tests flee distance and arrival. SetTarget sets it; InitFish and
        /// GetCatch clear it.
        /// </summary>
        public bool isCheck = false;

        /// <summary>
        /// x is the normal swim speed, set in InitFish and restored after a rush; y is the flee
        /// speed.
        /// </summary>
        public Vector2 speeds = new Vector2(0.1f, 0.35f);

        public Vector3 targetPos = new Vector3(0, 0, 0);
        
        public SkinnedMeshRenderer[] renderers;
        public int colorID;
        /// <summary>
        /// A guide fish gets no NavMesh destination from SetTarget and is skipped by Update.
        /// </summary>
        public bool isGuideFish;
        
        private Material _mat;
        private bool _isRush;
        /// <summary>
        /// Compared with the squared horizontal distance, so fleeing starts within about sqrt(1.5)
        /// ≈ 1.22 units. It is also the length of the step away from the target.
        /// </summary>
        public float nearDis = 1.5f;
        private Transform _checkTarget;
        private NavMeshHit _hit;
        
        private Action<LittleFishControl,bool> _onReachTargetPos;
        private Action<LittleFishControl> _onGetEat;

        protected override void Initialize()
        {
            base.Initialize();
            renderers = new SkinnedMeshRenderer[3];
            renderers[0] = BaseView.FindObject("新汉字-新字教学-第4课角色-小鱼1",Anim.transform)
                .GetComponent<SkinnedMeshRenderer>();
            renderers[1] = BaseView.FindObject("眼珠",Anim.transform)
                .GetComponent<SkinnedMeshRenderer>();
            renderers[2] = BaseView.FindObject("眼珠001",Anim.transform)
                .GetComponent<SkinnedMeshRenderer>();
            
            // Reading material gives this renderer its own instance. Assigning it to all three
            // renderers lets one SetTexture recolour the body and eyes together.
            _mat = renderers[0].material;
            for (int i = 0; i < renderers.Length; i++)
            {
                renderers[i].material = _mat;
            }
            
            ChineseCharacterUtility.ChangeLayer(transform,0);
            ChineseCharacterUtility.AddUpdate(RefSObject, Update);
        }

        /// <summary>
        /// Resets pooled state before each reuse: texture, a start 0.1 below pos, random size and
        /// speed, agent and checks off, the target to flee from and both callbacks. targetPos
        /// starts at the spawn point.
        /// </summary>
        public void InitFish(Texture tex,Transform target, Vector3 pos,Action<LittleFishControl,bool> onReachTargetPos,Action<LittleFishControl> onGetEat)
        {
            JumpEffectObj.SetActive(false);
            
            _mat.SetTexture("_MainTex",tex);
            FishTrans.position = pos - Vector3.up * 0.1f;

            var p = Random.Range(0, 1f);

            FishTrans.localScale = (sizeRange.x + p * (sizeRange.y - sizeRange.x)) * Vector3.one;

            speeds.x = speedRange.x + p * (speedRange.y - speedRange.x);
            
            Agent.enabled = false;
            isCheck = false;

            _isRush = false;
            
            _checkTarget = target;
            _onReachTargetPos = onReachTargetPos;
            _onGetEat = onGetEat;

            targetPos = pos;

            _hit = new NavMeshHit();
            
            JumpEffectObj.SetActive(false);
            SwimEffectObj.SetActive(false);
        }
        
        /// <summary>
        /// Faces pos at the fish's own height and grows the model from zero over 0.3 s. It slides
        /// 1.1 units toward pos and 0.1 up over 0.7 s, which undoes the 0.1 sink from InitFish.
        /// GetOutCor turns the agent and collider on after the same 0.7 s, and then SetTarget(pos)
        /// starts the swim.
        /// </summary>
        public void GetOut(Vector3 pos)
        {
            var p = new Vector3(pos.x,FishTrans.position.y,pos.z);
            FishTrans.LookAt(p);
            Anim.transform.localScale = Vector3.zero;
            Anim.transform.DOScale(1, 0.3f).SetLink(Anim.gameObject);
            FishTrans.DOBlendableMoveBy((p - FishTrans.position).normalized * 1.1f + Vector3.up * 0.1f, 0.7f).SetLink(FishTrans.gameObject);
            Anim.gameObject.SetActive(true);
            ChineseCharacterUtility.StartCor(RefSObject, GetOutCor(a =>
            {
                SetTarget(pos);
            }));
        }

        private IEnumerator GetOutCor(Action<LittleFishControl> callback)
        {
            Audio.Sound.Play("z_0x9c7c.seg/audio/sound/sfxcgxzyu02602.ogg", false);
            Anim.SetTrigger("PopOut");
            yield return Coro.Wait(0.4f);
            JumpEffectObj.SetActive(true);
            JumpEffectObj.GetComponent<EffectHolder>().Show();
            yield return Coro.Wait(0.3f);
            SwimEffectObj.SetActive(true);
            Agent.enabled = true;
            Agent.isStopped = false;
            Coll.enabled = true;
            
            callback?.Invoke(this);
        }

        /// <summary>
        /// Turns Update checks on and rotates the fish about Y toward pos over 0.3 s. Only
        /// non-guide fish get pos as their NavMesh destination.
        /// </summary>
        public void SetTarget(Vector3 pos)
        {
            isCheck = true;
            targetPos = pos;
            if(!isGuideFish)
                Agent.destination = pos;
            
            FishTrans.DOLookAt(new Vector3(pos.x,FishTrans.position.y,pos.z), 0.3f, AxisConstraint.Y).SetLink(FishTrans.gameObject);
        }

        public void Update(float dt)
        {
            if (isCheck)
            {
                if (isGuideFish)
                {
                    return;
                }

                // Flee case. At 1 unit apart, 1 < 1.5, so the fish aims nearDis beyond itself,
                // directly away from the target. A NavMesh raycast toward that point stops at an
                // edge, which keeps the destination on the mesh. The fish then turns to it and
                // rushes at speeds.y.
                if ((FishTrans.position.x - _checkTarget.position.x) * 
                    (FishTrans.position.x - _checkTarget.position.x) + 
                    (FishTrans.position.z - _checkTarget.position.z) * 
                    (FishTrans.position.z - _checkTarget.position.z) < nearDis)
                {
                    Agent.Raycast(FishTrans.position + (FishTrans.position -_checkTarget.position).normalized * nearDis, out _hit);
                    targetPos = _hit.position;
                    Agent.destination = targetPos;
                    FishTrans.DOLookAt(Agent.destination, 0.3f, AxisConstraint.Y).SetLink(FishTrans.gameObject);
                    Agent.speed = speeds.y;
                    _isRush = true;
                }

                else if ((targetPos.x-Agent.nextPosition.x) * (targetPos.x-Agent.nextPosition.x) + (targetPos.z-Agent.nextPosition.z) * (targetPos.z-Agent.nextPosition.z) <= 0.05f)
                {
                    if (_isRush)
                    {
                        _isRush = false;

                        Agent.speed = speeds.x;
                    
                        _onReachTargetPos.Invoke(this,true);
                    }
                    else
                        _onReachTargetPos?.Invoke(this,false);
                }
            }
        }


        /// <summary>
        /// Turns off navigation, the collider and the checks at once, so Update ignores the fish
        /// and nothing collides with it. After 0.3 s the model and the swim effect are hidden and
        /// the eat is reported.
        /// </summary>
        public void GetCatch()
        {
            Agent.isStopped = true;
            Agent.enabled = false;
            Coll.enabled = false;
            isCheck = false;
            _isRush = false;
            ChineseCharacterUtility.StartCor(RefSObject, GetEatCor());
        }

        private IEnumerator GetEatCor()
        {
            yield return Coro.Wait(0.3f);
            Anim.gameObject.SetActive(false);
            SwimEffectObj.SetActive(false);
            _onGetEat?.Invoke(this);
        }


        public Transform FishTrans { get; private set; }
        public Animator Anim { get; private set; }
        public Collider Coll { get; private set; }
        public NavMeshAgent Agent { get; private set; }
        public GameObject JumpEffectObj { get; private set; }
        public GameObject SwimEffectObj { get; private set; }
        

        protected LittleFishControl(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// FishTrans is this widget's own transform. The animator and the jump and swim effect
        /// objects are found by name or path under it.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            FishTrans = transform;
            Anim = BaseView.FindObject("小鱼_NOani_0",transform).GetComponent<Animator>();
            Coll = gameObject.GetComponent<Collider>();
            Agent = gameObject.GetComponent<NavMeshAgent>();
            JumpEffectObj = BaseView.FindObject("水花效果",transform);
            SwimEffectObj = BaseView.FindObject("小鱼_NOani_0/新汉字-新字教学-第4课角色-小鱼1_1/新汉字-新字教学-第4课角色-小鱼1_2/小鱼水波",transform);
        }
    }
}
