/*
 * Plain data class with three public fields and no logic or checks; each instance describes one
 * spawn rule, and each index in rates stands for one snowman type.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Babybus.Evo.RemoteControl;
using App.Main;
using Babybus.CodingTools;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x51ac
{
    /// <summary>
    /// 雪人出场规则配置（按“第N个雪人”生效）。
    /// 字段：targetCount（该规则适用的第N个雪人）、interval（该规则间隔）、
    /// rates（该规则下各类型出现概率，0.0~1.0，总和=1）
    /// 例：第1个用大雪人、第2/3个用小雪人
    /// </summary>
    public class SnowmanGenerateRule
    {
        public int targetCount;
        public float interval;
        public float[] rates;
    }
}
