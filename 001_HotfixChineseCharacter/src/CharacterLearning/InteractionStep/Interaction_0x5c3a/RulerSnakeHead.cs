/*
 * Drives the head segment of the snake. InitFinder locates its eat point, effect objects, body
 * end, renderer, collider and NavMeshAgent by child path. OnAwake disables the agent and routes
 * trigger entries to OnTriggerEnter. Touching an object whose name contains 片段 eats it, hands the
 * matching fragment to the RulerGameManager set through InitManager, speeds the agent up and
 * starts the length growth.
 */
using UnityEngine;
using UnityEngine.AI;
using DG.Tweening;
using static Hotfix.Audio;
using App.Main;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5c3a
{
    public class RulerSnakeHead : RulerSnakeComponent
    {
        public int length = 2;//身体距离
        public Transform EatPos { get; private set; }//尺子吃书的位置
        public Transform CharacterEFParent { get; private set; }//汉字粒子特效父物体
        public NavMeshAgent Agent { get; private set; }//自动追踪
        public GameObject EatEF { get; private set; }//头部吃进粒子
        public RulerGameManager rulerGameManager;
        public bool isEat;
        private BoxTriggerWidget _triggerWidget;
        protected RulerSnakeHead(Transform transform) : base(transform) { }
        public override void OnAwake()
        {
            base.OnAwake();
            // Agent must already have been found by InitFinder at this point; movement stays off
            // until SetAgent(true).
            Agent.enabled = false;
            _triggerWidget = this.AddWidget<BoxTriggerWidget>(transform);
            _triggerWidget.Init(OnTriggerEnter, null, null);
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            EatPos = BaseView.FindObject("EatPos", transform).transform;
            CharacterEFParent = BaseView.FindObject("特效字父物体", transform).transform;
            Agent = gameObject.GetComponent<NavMeshAgent>();
            EatEF = BaseView.FindObject("吃尺子效果", transform);
            snakeNoteEndTF = BaseView.FindObject("SnakeBodyEnd", transform).transform;
            bodyRender = BaseView.FindObject("汉字新字教学@尺子主体_NOani_0/15课-尺子-主体", transform).GetComponent<Renderer>();
            collider = gameObject.GetComponent<Collider>();

            endShowEF = BaseView.FindObject("汉字新字教学@尺子主体_NOani_0/音符00", transform);
        }

        public void FindOutside(Transform outParent)
        {
        }

        public void InitManager(RulerGameManager gameManager)
        {
            rulerGameManager = gameManager;
        }

        public void SetAgent(bool enable)
        {
            Agent.enabled = enable;
        }

        public void SetHeadDestination(Vector3 target)
        {
            Agent.SetDestination(target);
        }

        public void StopAgentMove()
        {
            // SetHeadDestination does not clear isStopped, so after this call a new destination
            // alone leaves the agent stopped.
            Agent.isStopped = true;
            Agent.ResetPath();
        }

        public void OnTriggerEnter(Collider other)
        {
            if(other.name.Contains("片段")&& !isEat)
            {
                StopAgentMove();
                isEat = true;
                // The index is the last character of the collider's name, so a name ending in 3
                // gives 3; a name ending in a non-digit makes int.Parse throw FormatException.
                int index = int.Parse(other.name.Substring(other.name.Length-1, 1));
                var body = rulerGameManager.rulerFragmentGenerate.SetBodyReaction(index);
                body.SetChineseTF(CharacterEFParent, rulerGameManager.CameraPointTF);
                SetEatEF();
                // isEat is cleared only when this callback runs, which keeps later triggers out
                // until then.
                body.EatHideEvent(EatPos,()=> { isEat = false; });
                // With addSpeed 0.5 and a ruler length of 2, the agent gains 0.5 × 2 = 1 speed.
                Agent.speed += rulerGameManager.addSpeed * body.GetRulerLength();
                rulerGameManager.StartAddSnakeLengthCor(body);
            }
        }

        public void SetEatEF()
        {
            EffectManager.PlayHolders("吃尺子效果", EatEF);
            Sound.Play("z_0x5c3a.seg/audio/sound/sfxcgxzchi06301.ogg", false);
        }

        public override void SetShowSnakePos()
        {
            endShowEF.SetActive(true);
            // Fades the second material's _Alpha from 0 to 1 over 0.1 and zeroes the local
            // rotation before the children take their show positions.
            SetEndShowMat(0, 1, 0.1f);
            transform.localEulerAngles = Vector3.zero;
            base.SetShowSnakePos();
        }
    }
}
