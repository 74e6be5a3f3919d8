/*
 * GetOptions(0) returns options1 unchanged. Any other index hides each options1 entry, shows the
 * options2 entry at the same position, then returns options2. Both arrays are public and assigned
 * outside this class, and options2 needs at least as many entries as options1.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5dfe
{
public class OptionSwitch:BaseWidgetWithSObject
{
    public Transform[] options1;
    public Transform[] options2;
    public Transform[] GetOptions(int index)
    {
        if (index == 0)
        {
            return options1;
        }
        for (int i = 0; i < options1.Length; i++)
        {
            options1[i].gameObject.SetActive(false);
            options2[i].gameObject.SetActive(true);
        }
        return options2;
    }
    protected OptionSwitch(Transform transform) : base(transform)
    {
    }

    protected override void InitFinder()
    {
        base.InitFinder();
    }

    public void FindOutside(Transform outParent)
    {
    }
}
}
