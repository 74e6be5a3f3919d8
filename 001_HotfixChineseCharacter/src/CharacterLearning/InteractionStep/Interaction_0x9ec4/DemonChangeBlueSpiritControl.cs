/*
 * Drives a character model in the scene. It moves the model along a path of marker transforms with
 * a DOTween path tween, fires Animator triggers for idle, talk and attack, and turns an attack
 * effect object on and off. InitFinder and Initialize both assign Demon and DemonAnim from the
 * widget's transform and its children. The attack effect stays active after PlayAttack until
 * PlayLaLa hides it.
 */
using App.Main;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x9ec4
{
    public class DemonChangeBlueSpiritControl : BaseWidgetWithSObject
    {
        protected DemonChangeBlueSpiritControl(Transform transform)
            : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            this.Demon = this.transform;
            DemonAnim = BaseView.FindObject($"汉字新字教学@小恶魔_NOani_0",transform).GetComponent<Animator>();
            MousePos = BaseView.FindObject($"汉字新字教学@小恶魔_NOani_0/小恶魔_1/小恶魔_2/小恶魔_69",transform).transform;
            AttackEffect = BaseView.FindObject($"汉字新字教学@小恶魔_NOani_0/施法特效",transform);
        }
        
        protected override void Initialize()
        {
            base.Initialize();
            Demon = gameObject.transform;
            DemonAnim = Demon.GetChild(0).GetComponent<Animator>();
        }
        /// <summary>
        /// 移动速度
        /// </summary>
        public float speed = 3.1f;

        /// <summary>
        /// 移动路径
        /// </summary>
        public float PlayPath(Transform pathP, bool isLookAtPath = true)
        {
            // The path is the children of pathP in sibling order, and pathP needs at least one
            // child because posL[0] is read below. The length is summed as straight segments
            // between neighbours. For example, children at (0,0,0), (3.1,0,0) and (3.1,6.2,0) give
            // 3.1 + 6.2 = 9.3, so with speed 3.1 the tween lasts 3 seconds and 3 is returned.
            Vector3[] posL = new Vector3[pathP.childCount];
            float dist = 0;
            for (int i = 0; i < posL.Length; i++)
            {
                posL[i] = pathP.GetChild(i).position;
                if (i > 0)
                {
                    dist += Vector3.Distance(posL[i], posL[i - 1]);
                }
            }

            float duration = dist / speed;
            // Snaps the model to the first point so the tween starts where the path does. A single
            // child gives zero length and a duration of zero.
            Demon.position = posL[0];
            if (isLookAtPath)
            {
                // SetLookAt turns the model to face slightly ahead along the curve. SetLink ties
                // the tween to the model's GameObject so DOTween kills it when that object is
                // destroyed.
                Demon.DOPath(posL, duration, PathType.CatmullRom).SetLookAt(0.01f)
                    .SetLink(Demon.gameObject);
            }
            else
            {
                Demon.DOPath(posL, duration, PathType.CatmullRom)
                    .SetLink(Demon.gameObject);
            }

            return duration;
        }

        public void PlayIdle()
        {
            DemonAnim.SetTrigger("Idle");
        }

        public void PlayTalk()
        {
            DemonAnim.SetTrigger("Talk");
        }

        public void PlayAttack()
        {
            DemonAnim.SetTrigger("Attack");
            AttackEffect.SetActive(true);
            Audio.Sound.Play("z_0x9ec4.seg/audio/sound/sfxcgxzhuang16505.ogg");
        }
        
        public void PlayLaLa()
        {
            AttackEffect.SetActive(false);
        }
        
        public Transform Demon { get; private set; }
        public Animator DemonAnim { get; private set; }
        public GameObject AttackEffect { get; private set; }
        public Transform MousePos { get; private set; }
        
        public void FindOutside(Transform outParent)
        {
        }
    }
}
