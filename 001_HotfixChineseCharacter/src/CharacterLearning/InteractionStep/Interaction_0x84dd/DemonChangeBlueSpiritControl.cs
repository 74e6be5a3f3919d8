/*
 * Controls a small demon character. InitFinder finds its animator, cast effect and a deep child
 * transform exposed as MousePos. PlayPath moves the root along the positions of a path's children
 * and returns the duration, so callers can wait for it to finish. The Play methods set animator
 * triggers, and attack and LaLa also switch the cast effect and play a sound.
 */
using ILRuntime.Redstone;
using UnityEngine;
using XPI;
using static XPI.Res;

using Cysharp.Threading.Tasks;
using DG.Tweening;
using Color = UnityEngine.Color;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x84dd
{
    public class DemonChangeBlueSpiritControl : BaseWidgetWithSObject
    {
        public Transform Demon { get; private set; }
        public Animator DemonAnim { get; private set; }
        public GameObject AttackEffect { get; private set; }

        public Transform MousePos { get; private set; }


        /// <summary>
        /// Used as units per second: PlayPath divides path length by it to get the duration.
        /// </summary>
        public float speed = 3.1f;//小恶魔移动速度

        protected DemonChangeBlueSpiritControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();

            Demon = transform;
            DemonAnim = BaseView.FindObject("汉字新字教学@小恶魔_NOani_0", transform).GetComponent<Animator>();
            AttackEffect = BaseView.FindObject("汉字新字教学@小恶魔_NOani_0/施法特效", transform);
            MousePos = BaseView.FindObject("汉字新字教学@小恶魔_NOani_0/小恶魔_1/小恶魔_2/小恶魔_69/小恶魔_70/小恶魔_62/小恶魔_64/小恶魔_65/小恶魔_66/小恶魔_67/小恶魔_68", transform).transform;
        }

        /// <summary>
        /// 寻找根节点以外的物体
        /// </summary>
        /// <param name="outParent"></param>
        public void FindOutside(Transform outParent)
        {
        }

        /// <summary>
        /// Points Demon at the root again and takes DemonAnim from the Animator on the root's first
        /// child.
        /// </summary>
        protected override void Initialize()
        {

            Demon = gameObject.transform;
            DemonAnim = Demon.GetChild(0).GetComponent<Animator>();



        }

        /// <summary>
        /// 让小恶魔沿着某条路径移动并返回移动所需的时间
        /// </summary>
        /// <param name="pathP"></param>
        /// <param name="isLookAtPath"></param>
        /// <returns></returns>
        public float PlayPath(Transform pathP, bool isLookAtPath = true)
        {
            Vector3[] pathPos = new Vector3[pathP.childCount];
            float pathLen = 0;
            for (var i = 0; i < pathPos.Length; i++)
            {
                pathPos[i] = pathP.GetChild(i).position;
                if (i > 0)
                {
                    pathLen += Vector3.Distance(pathPos[i], pathPos[i - 1]);
                }
            }

            var time = pathLen / speed;

            Demon.position = pathPos[0];
            if (isLookAtPath)
            {
                // SetLink ties the tween's lifetime to the demon's GameObject; SetLookAt(.01f)
                // turns the demon to face slightly ahead along the path.
                Demon.DOPath(pathPos, time, PathType.CatmullRom).SetLookAt(.01f).SetLink(Demon.gameObject);
            }
            else
            {
                Demon.DOPath(pathPos, time, PathType.CatmullRom).SetLink(Demon.gameObject);
            }
            return time;
        }

        /// <summary>
        /// 显示小恶魔
        /// </summary>
        public void Hide()
        {
            gameObject.SetActive(true);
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
            // The cast effect stays on until PlayLaLa turns it off.
            AttackEffect.SetActive(true);
            Audio.Sound.Play("z_0x84dd.seg/audio/sound/sfxcgxzhuang16505.ogg");
        }

        public void PlayLaLa()
        {
            DemonAnim.SetTrigger("LaLa");
            AttackEffect.SetActive(false);
            Audio.Sound.Play("z_0x84dd.seg/audio/sound/sfxcgxzhuang16506.ogg");
        }
    }
}
