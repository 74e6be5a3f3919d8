/*
 * Delegate signatures; only Del_GetStar takes a position, and only Del_AddStarAccount takes an
 * Action callback.
 */
using System;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x661f
{
    public delegate void Del_GetStar(Vector3 starTransPos);
    public delegate void Del_GetBomb();
    public delegate void Del_StartSupplication();
    public delegate void Del_AddStarAccount(Action CallBack);
}
