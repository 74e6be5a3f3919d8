/*
 * Binds the snowfield boss ship's child objects by path under its root, then fills the base
 * widget's emitter animator, bear spawn point and hit effect from them. Initialize reads what
 * InitFinder stored, so it depends on InitFinder having run first.
 */
namespace Hotfix.ChineseCharacter.StoryCombat
{
    using System.Runtime.CompilerServices;
    using UnityEngine;
    using UnityEngine.UI;
    using TMPro;
    using Babybus;

    /// <summary>
    /// Boss飞船的Widget类型
    /// </summary>
    public class BossShipSnowfieldWidget : BossShipWidget
    { 
        /// <summary>
        /// 汉字@飞行器2_NOani_0
        /// </summary>
        public GameObject Han_zi__fei_xing_qi2_NOani_0 { get; private set; }

        /// <summary>
        /// 小笨熊生成节点
        /// </summary>
        public GameObject Xiao_ben_xiong_sheng_cheng_jie_dian { get; private set; }

        protected BossShipSnowfieldWidget(Transform transform) : base(transform)
        {

        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Han_zi__fei_xing_qi2_NOani_0 = BaseView.FindObject(@"汉字@飞行器2_NOani_0", this.transform);
            Xiao_ben_xiong_sheng_cheng_jie_dian = BaseView.FindObject(@"汉字@飞行器2_NOani_0/airplane 2_9/airplane 2_10/小笨熊生成节点", this.transform);
        }

        protected override void Initialize()
        {
            base.Initialize();
            // 自定义初始化方法, 这行代码之前不允许有逻辑
            _emitterAnimator = Han_zi__fei_xing_qi2_NOani_0.GetComponent<Animator>();
            _bearSpawnTf = Xiao_ben_xiong_sheng_cheng_jie_dian.transform;
            // The hit effect is searched under the emitter's own transform, not the widget root,
            // so it must be a direct child of Han_zi__fei_xing_qi2_NOani_0.
            _hitEffect = _emitterAnimator.transform.Find("通用受击02").gameObject;
        }
    }
}
