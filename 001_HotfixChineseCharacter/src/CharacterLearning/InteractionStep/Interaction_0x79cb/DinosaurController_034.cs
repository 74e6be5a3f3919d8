/*
 * Controls the dinosaur. Initialize takes a material per skinned mesh and sets its _length to 2,
 * and Drink tweens that value down to -1.86 over 5.6 s while triggering the drink animation on the
 * dinosaur and on a juice animator found under the glass. FindOutside must run before Drink, since
 * Anim_Dj is set only there. The sound cue and the return to Idle are timed by waitEffectTime and
 * time.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x79cb
{
    /// <summary>
    /// 恐龙控制脚本
    /// </summary>
    public class DinosaurController_034: BaseWidgetWithSObject
    {
        public Animator Anim_Dj { get; private set; }
        public Animator Anim { get; private set; }
        /// <summary>
        /// 粉碎效果持续时间
        /// </summary>
        public float waitEffectTime = 0.8f;
        /// <summary>
        /// 粉碎动画持续时间
        /// </summary>
        public float time = 4.8f;
        
        private Transform _thisTrans;
        public Material[] mat;
        
        protected DinosaurController_034(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            
            var smr = transform.GetChild(0).GetComponentsInChildren<SkinnedMeshRenderer>();
            mat = new Material[smr.Length];
            for (int i = 0; i < smr.Length; i++)
            {
                // Renderer.material returns a per-renderer instance, so the tween changes only
                // this dinosaur's materials.
                mat[i] = smr[i].material;
                mat[i].SetFloat("_length", 2f);
            }
        }
        
        #region 动画处理
        /// <summary>
        /// 播放动态状态
        /// </summary>
        /// <param name="stateName"></param>
        public void PlayAnimState(string stateName)
        {
            Anim.SetTrigger(stateName);
        }


        /// <summary>
        /// 喝果汁动作
        /// </summary>
        public void Drink()
        { 
            for (int i = 0; i < mat.Length; i++)
            {
                XPI.Log.Info("_______");
                mat[i].DOFloat(-1.86f, "_length", 5.6f).SetLink(gameObject);
            }
            PlayAnimState("Drink");
            Anim_Dj.enabled = true;
            ChineseCharacterUtility.Invoke(RefSObject, waitEffectTime, () =>
            {
                Audio.Sound.Play("z_0x79cb.seg/audio/sound/sfxcgxzqiu12304.ogg");
            });
            // With the defaults, the sound plays at 0.8 s and both animators go back to Idle at
            // 4.8 s, before the 5.6 s tween ends.
            ChineseCharacterUtility.Invoke(RefSObject, time, () =>
            {
                Anim_Dj.SetTrigger("Idle");
                PlayAnimState("Idle");
            });
        }
        #endregion

        #region 外源
        protected override void InitFinder()
        {
            base.InitFinder();
            Anim = ( BaseView.FindObject("汉字新字教学@恐龙_NOani_0", transform)).GetComponent<Animator>();
        }
        /// <summary>
        /// 寻找外部
        /// </summary>
        public void FindOutside(Transform outParent)
        {
            // Searched under the glass object passed in, not under the dinosaur's own transform.
            Anim_Dj = (BaseView.FindObject("汉字新字教学@恐龙_果汁_NOani_0", outParent)).GetComponent<Animator>();
        }
        #endregion
    }
}
