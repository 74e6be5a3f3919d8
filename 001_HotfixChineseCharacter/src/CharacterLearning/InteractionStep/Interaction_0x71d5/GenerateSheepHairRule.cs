/*
 * Serializable settings object that holds intervals, durations and counts, each with an Inspector
 * header and a default: one target, 0.7 second interval and show duration, and one item shown. The
 * empty constructor keeps those defaults.
 */
using System;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x71d5
{
    [Serializable]
    public class GenerateSheepHairRule
    {
        [Header("单个羊毛显示间隔时间")]
        public float showInterval;
        [Header("目标数")]
        public int targetCount = 1;
        [Header("间隔时间")]
        public float interval = 0.7f;
        [Header("展示时间")]
        public float showDuration = 0.7F;
        [Header("冒出羊毛数")]
        public int showCount = 1;
        public GenerateSheepHairRule()
        {

        }
    }
}
