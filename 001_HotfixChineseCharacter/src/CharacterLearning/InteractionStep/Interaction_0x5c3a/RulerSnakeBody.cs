/*
 * Moves one ruler body segment as a link in the chain. Each update pulls it to a fixed gap behind
 * the end marker of the segment ahead, turns it toward that marker, and picks its render queue by
 * which of the two lies nearer in z. At the end, SetShowSnakePos tweens it into a straight row
 * behind the segment ahead and switches on its end effect.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5c3a
{
    public class RulerSnakeBody: RulerSnakeComponent
    {
        /// <summary>
        /// The Lerp puts this segment 0.16 from the leader's end point, on the line toward its
        /// current spot: at offset 0.4, t = 0.4 gives exactly 0.16. The turn tween takes angle /
        /// 300 seconds, e.g. 30° gives 0.1 s, and runs only inside the x ±3.8, z ±2.1 box.
        /// </summary>
        public override void UpdatePosition()
        {
            Transform lastEndTF = GetBodyEndTF();
            lastEndTF.LookAt(lastEndTF.parent);
            Vector2 tfPos = new Vector2(lastEndTF.position.x,lastEndTF.position.z);
            Vector2 myPos = new Vector2(transform.position.x,transform.position.z);
            float offset = Vector3.Distance(myPos,tfPos);
            myPos = Vector2.Lerp(tfPos, myPos, 0.16f / offset);
            Vector3 pos = new Vector3(myPos.x,lastEndTF.position.y,myPos.y);
            transform.position = pos;
            if (pos.z > -2.1f && pos.z < 2.1f 
                                                       && pos.x > -3.8f &&  pos.x < 3.8f)
            {
                var ang = Vector3.Angle(transform.forward, lastEndTF.position - transform.position);
                transform.DOLookAt(lastEndTF.position, ang / 300, AxisConstraint.None).SetLink(gameObject);
            }
           
            base.UpdatePosition();
        }

        public override void SetShowSnakePos()
        {
            // The end marker's parent is the segment ahead; the first body sits 0.64 behind it,
            // later bodies 0.44, and bodies past index 8 hide their visual.
            Transform lastEndTF = GetBodyEndTF().parent;
            var rot = transform.localEulerAngles;
            Vector3 pos;
            if (_index == 0)
            {
                pos = lastEndTF.localPosition + new Vector3(0,0, -0.64f);
            }
            else
            {
                pos = lastEndTF.localPosition + new Vector3(0,0, -0.44f);
                if (_index > 8)
                {
                    transform.GetChild(0).gameObject.SetActive(false);
                }
            }

            var save = transform.localEulerAngles;
            transform.LookAt(lastEndTF);
            var  lookAtRot = transform.localEulerAngles;
            transform.localEulerAngles = save;
            // Existing follow tweens are killed so they cannot override the display rotation and
            // move.
            transform.DOKill();
            transform.DOLocalRotate(Vector3.zero,0.2f).SetLink(gameObject);
            transform.DOLocalMove(pos,0.2f).SetLink(gameObject).OnComplete(()=>
            {
                endShowEF.SetActive(true);
                SetEndShowMat(0,1, 0.1f);
                base.SetShowSnakePos();
                    
            }).OnUpdate(()=>
            {
                // Calls the base UpdatePosition, not this override, so the chain keeps updating
                // while the follow logic is skipped.
                base.UpdatePosition();
            });
                
            
         
        }
        
        public override void UpdateMaterialQueue()
        {
            //如果头部更靠近本身，就赋予继承头部机制
            RulerSnakeComponent parentRSC = GetBodyRSC();
            if (parentRSC != null)
            {
                var parentRQ = parentRSC.bodyRender.material.renderQueue;
                // A smaller z means this segment is behind its leader, so it takes the leader's
                // queue; otherwise it uses its own body queue.
                if (transform.position.z < parentRSC.transform.position.z)
                {
                    SetMaterialQueue(parentRQ);
                }
                else
                {
                    SetMaterialQueue(GetBodyQueue());
                }
            }
            base.UpdateMaterialQueue();
        }

        public void FindOutside(Transform outParent){}
        protected RulerSnakeBody(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // The end marker is where the next segment attaches; the renderer, collider and effect
            // are found by fixed paths under this segment.
            snakeNoteEndTF = FindObject("SnakeBodyEnd",transform).transform;
            bodyRender = FindObject("尺子片段/汉字新字教学@尺子片段1_NOani_0 (1)/15课-尺子-片段1", transform).GetComponent<Renderer>();
            collider = FindObject("Collider",transform).GetComponent<Collider>();     
            endShowEF = FindObject("尺子片段/汉字新字教学@尺子片段1_NOani_0 (1)/音符", transform);
        }
    }
}
