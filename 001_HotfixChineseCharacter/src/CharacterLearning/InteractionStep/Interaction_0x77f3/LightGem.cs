/*
 * Plain data holders that pair a GemType either with selected GemStoneAI stones and a desNum
 * count, or with an array of transforms.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x77f3
{
    using System.Collections.Generic;

    public class LightGem
    {
        public List<GemStoneAI> selectStone;
        public GemType type;
        public int desNum;
    }

    public class GemTypeNum
    {
        public GemType gemType;
        public UnityEngine.Transform[] transforms;
    }
}
