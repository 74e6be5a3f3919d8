/*
 * Holds one progress value for a cursor progress bar. It is reset to 0 on registration, and
 * SetPercent clamps it into 0..1, so -0.2 stores 0 and 1.5 stores 1.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep
{

public class CursorProgressBarProxy : BaseProxy
{
    public float CurrentPercent { get; private set; }
    public const string NAME = "CursorProgressBarProxy";

    public CursorProgressBarProxy() : base(NAME)
    {
    }

    protected override void OnRegistered()
    {
        CurrentPercent = 0f;
    }

    public void SetPercent(float p)
    {
        if (p < 0)
        {
            CurrentPercent = 0;
            return;
        }

        if (p > 1f)
        {
            CurrentPercent = 1;
            return;
        }

        CurrentPercent = p;
    }

    protected override void OnRemoved()
    {
    }
}
}
