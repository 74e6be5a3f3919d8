/*
 * Holds the spawn times, in seconds, that Go_GameTick.GetJson deserializes from the time-point
 * file.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x53bb
{

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 时间Json
/// </summary>
public class TimePointJson
{
    public List<float> TimePoints { get; set; }
}
}
