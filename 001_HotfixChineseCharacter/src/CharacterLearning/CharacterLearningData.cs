/*
 * Declares the learning-data shapes: ChineseCharacterData holds a list of Index entries, each
 * carrying an integer step type, while Node and Extra have no members.
 */
using System;
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    public class ChineseCharacterData
    {
        public List<Index> indices;
    }
    
    [Serializable]
    public class Index
    {
        /// <summary>
        /// 该步骤的类型
        /// </summary>
        public int stepType;
    }
    
    public class Node
    {
        
    }

    public class Extra
    {
        
    }
}
