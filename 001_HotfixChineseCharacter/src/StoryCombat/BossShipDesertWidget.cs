/*
 * Desert version of the boss ship widget. InitFinder finds the aircraft object and a spawn node
 * under it. Initialize uses those results, so it must run after InitFinder: it fills base-class
 * fields with the aircraft's Animator, the spawn node transform and a hit-effect child, and
 * creates a new SObjectInternal.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.StoryCombat
{
    public class BossShipDesertWidget : BossShipWidget
    {
        public GameObject Han_zi__fei_xing_qi1__NOani_0 { get; private set; }

        public GameObject Xiao_ben_xiong_sheng_cheng_jie_dian { get; private set; }

        protected BossShipDesertWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Han_zi__fei_xing_qi1__NOani_0 = FindObject("汉字@飞行器1 _NOani_0", transform);  
            Xiao_ben_xiong_sheng_cheng_jie_dian = FindObject("汉字@飞行器1 _NOani_0/airplane1_21/character position/小笨熊生成节点", transform); 
        }

        protected override void Initialize()
        {
            base.Initialize();
            _refSObject = new ILRuntime.Redstone.SObjectInternal();
            _emitterAnimator = Han_zi__fei_xing_qi1__NOani_0.GetComponent<Animator>();
            _bearSpawnTf = Xiao_ben_xiong_sheng_cheng_jie_dian.transform;
            // Transform.Find returns null if the child is missing, and then reading .gameObject
            // throws.
            _hitEffect = _emitterAnimator.transform.Find("通用受击02").gameObject;
        }
    }
}
