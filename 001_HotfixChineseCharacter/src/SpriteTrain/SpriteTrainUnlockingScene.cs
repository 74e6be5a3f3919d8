/*
 * Registers the unlocking scene with tag None and name SpriteTrainUnlocking and builds its view in
 * OnInit; awake and dispose do nothing.
 */
using XPI;

namespace Hotfix.ChineseCharacter.SpriteTrain
{

public sealed class SpriteTrainUnlockingScene : HotfixScene
{
    public override Scene.Tag SceneTag => Scene.Tag.None;
    protected override string SceneName()
    {
        return "SpriteTrainUnlocking";
    }

    protected override void OnInit()
    {
        new SpriteTrainUnlockingSceneView(this);
    }

    protected override void OnAwake()
    {
    }

    protected override void OnDispose()
    {
    }
}
}
