/*
 * Root widget of this interaction. After the base lookups in InitFinder, it finds the child named
 * "Game" and the camera point under its own transform and exposes them as GameTick and
 * PlayCameraTrans.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x53bb
{

using UnityEngine;
using static BaseWidget;

public class Interaction_0x53bb_Widget : InteractionBaseWidget
{
    public Transform PlayCameraTrans {get; private set; }
    public Transform GameTick {get; private set; }

    protected Interaction_0x53bb_Widget(Transform transform) : base(transform)
    {
    }

    protected override void InitFinder()
    {
        base.InitFinder();
        GameTick = BaseView.FindObject("Game", transform).transform;
        PlayCameraTrans = BaseView.FindObject("PlayCameraPoint", transform).transform;
    }

    public const string AB = null;
}
}
