/*
 * Serializable data for this interaction step: an index holding a list of nodes that each carry
 * one flag, and an extra record of the completion rate, the counts of three colours each of
 * snowballs, oranges and feathers, and the number of sunflowers met, with all counters held as
 * ObInt.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x672f
{
    [Serializable]
    public class Interaction_0x672f_index : Interaction_index
    {
        public List<Interaction_0x672f_node> nodes;
    }

    [Serializable]
    public class Interaction_0x672f_node : Interaction_node
    {
        /// <summary>
        /// 是否是3的倍数
        /// </summary>
        public bool b;
    }


    [Serializable]
    public class Interaction_0x672f_extra : Interaction_extra
    {
        /// <summary>
        /// 完成率
        /// </summary>
        public float rate;

        /// <summary>
        /// 获得的各色雪花数量
        /// </summary>
        public ObInt getSnow1;
        public ObInt getSnow2;
        public ObInt getSnow3;

        /// <summary>
        /// 获得的各色橙子数量
        /// </summary>
        public ObInt getOrange1;
        public ObInt getOrange2;
        public ObInt getOrange3;

        /// <summary>
        /// 获得的各色羽毛数量
        /// </summary>
        public ObInt getFeather1;
        public ObInt getFeather2;
        public ObInt getFeather3;


        /// <summary>
        /// 遇到的太阳花数量
        /// </summary>
        public ObInt metSunflower;
    }


    /// <summary>
    /// DotObjextItem.SetType casts these values to a child index, so the order must match the
    /// prefab's model order: SnowBall 0, Orange 1, Feather 2.
    /// </summary>
    public enum DotObjectType
    {
        /// <summary>
        /// 雪花
        /// </summary>
        SnowBall,
        /// <summary>
        /// 橙子
        /// </summary>
        Orange,
        /// <summary>
        /// 羽毛
        /// </summary>
        Feather
    }
}
