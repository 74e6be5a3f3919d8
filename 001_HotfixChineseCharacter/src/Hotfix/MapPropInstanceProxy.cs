/*
 * Loads the prop transform settings table once and indexes its rows by prop name, so each prop's
 * position, rotation and scale in a box can be looked up as Unity vectors. InitPropPosParamer
 * fills both the table and the dictionary. No other method here reads or changes them.
 */
using Hotfix.Table;
using PureMVC.Patterns;
using UnityEngine;
using System.Collections.Generic;
using Hotfix;
using ILRuntime.Redstone;

namespace Hotfix
{
    /// <summary>
    /// 场景物品实例代理,为了动态消耗物品(transform是引用改不了)
    /// </summary>
    public class MapPropInstanceProxy : BaseProxy
    {
        public const string NAME = "MapPropInstanceProxy";
        /// <summary>
        /// 场景物品实例的坐标信息
        /// </summary>
        public IReadOnlyList<SettingPropTransformInfo> propTransformInfoTable;

        public Dictionary<string, PropTransInfo> propTramsformInfoDic = new Dictionary<string, PropTransInfo>();
        public MapPropInstanceProxy() : base(NAME)
        {
        }
        /// <summary>被注册时</summary>
        protected override void OnRegistered()
        {
        }
        /// <summary>
        /// 初始化物品在箱子中坐标
        /// </summary>
        public void InitPropPosParamer()
        {
            // The table is non-null after the first call, so later calls return at once and never
            // add duplicates to the dictionary.
            if(propTransformInfoTable!=null) return;
            propTransformInfoTable = Finder.All<SettingPropTransformInfo>().ToList();
            for(int i = 0;i < propTransformInfoTable.Count; i++)
            {
                var data = propTransformInfoTable[i];
              
                // Dictionary.Add throws if two rows share a PropName. Each of InBoxPos, InBoxRot
                // and InBoxScale is read at indices 0 to 2, so every row needs at least three
                // numbers in each array.
                propTramsformInfoDic.Add(data.PropName,new PropTransInfo()
                {
                    inBoxPos = new Vector3(data.InBoxPos[0], data.InBoxPos[1], data.InBoxPos[2]),
                    inBoxRoteta = new Vector3(data.InBoxRot[0], data.InBoxRot[1], data.InBoxRot[2]),
                    inBoxScale = new Vector3(data.InBoxScale[0], data.InBoxScale[1], data.InBoxScale[2])
                });
               
            }
        }
        /// <summary>
        /// 被移除时
        /// </summary>
        protected override void OnRemoved()
        {
        }
        /// <summary>
        /// This is a value type, so reading an entry from propTramsformInfoDic gives a copy.
        /// Changing a field on that copy leaves the stored entry as it was.
        /// </summary>
        public struct PropTransInfo 
        { 
            public Vector3 inBoxPos;
            public Vector3 inBoxRoteta;
            public Vector3 inBoxScale;
        }
    }
}
