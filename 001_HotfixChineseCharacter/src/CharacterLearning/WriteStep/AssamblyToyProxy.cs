/*
 * Chooses which assembly toys a child earns for a character and keeps that choice where the write
 * step can reach it. The proxy uses the AssemblyToyData held by WriteStepProxy, so both refer to
 * one record. SetToyData turns a stroke count into a toy count of 1 to 3. It then draws that many
 * WriteToyType values through the write-step proxy's MultiRangeEnum, passing the toys already
 * handed out. It clears that history once too few unused types are left.
 */
using PureMVC.Interfaces;
using XPI;
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.CompilerServices;
using Cysharp.Threading.Tasks;
using System.Linq;
using UnityEngine.UI;
using ILRuntime.Redstone;
using PureMVC.Patterns.Proxy;
using PureMVC.Patterns.Command;
using DG.Tweening;
using Babybus.Evo.AssetToolkit;
using Babybus.Evo.SubAppSys;
using Hotfix.ChineseCharacter.CharacterLearning;
namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class AssamblyToyProxy : BaseProxy
    {
        public new const string NAME = "AssamblyToyProxy";

        public AssemblyToyData assemblyToyData;
        public WriteStepProxy WriteStepProxy
        {
            get
            {
                return AppCore.Facade.GetProxy<WriteStepProxy>("WriteStepProxy");
            }
        }
        public AssamblyToyProxy() : base(NAME)
        {
            
        }


        protected override void OnRegistered()
        {
            // The shared instance is copied only when none is set, so an instance assigned before
            // registration is kept.
            if (assemblyToyData == null)
            {
                assemblyToyData = WriteStepProxy.assemblyToyData;
            }
        }

        protected override void OnRemoved()
        {

        }
    }

    public class AssemblyToyData
    {
        public int assemblyToyNum = 0; //当前获得的玩具总数
        public List<WriteToyType> toyTypeList = new List<WriteToyType>(); // 获得的玩具列表
        private List<WriteToyType> _useToyTypeList = new List<WriteToyType>(); // 已经使用过的玩具列表
        private bool _isTest = false;

        /// <summary>
        /// Sets assemblyToyNum, overwrites toyTypeList and appends the new picks to the used
        /// history, so repeated calls depend on earlier ones.
        /// </summary>
        public void SetToyData(WriteStepProxy writeStepProxy, int strokeCount)
        {
            assemblyToyNum = GetAssemblyNum(strokeCount);
            if (assemblyToyNum <= 0) return;

            // Test mode fills a fixed list of three and trims from the end down to assemblyToyNum,
            // leaving the used history untouched.
            if (_isTest) // test
            {
                toyTypeList = new List<WriteToyType>(){WriteToyType.AirPlane, WriteToyType.Jean, WriteToyType.Robot};
                while (toyTypeList.Count > assemblyToyNum) {
                    toyTypeList.RemoveAt(toyTypeList.Count - 1);
                }
                return;
            }

            // Five minus the used count is treated as the number of toy types still unused.
            int enableToyTypeCount = 5 - _useToyTypeList.Count;
            // Example: 4 types used and 2 needed gives 1 enabled. One is drawn excluding the four
            // used ones, the history is cleared, and one more is drawn excluding the first pick,
            // so the two never repeat each other.
            if (assemblyToyNum > enableToyTypeCount)
            {
                toyTypeList = writeStepProxy.MultiRangeEnum<WriteToyType>(enableToyTypeCount, _useToyTypeList.ToArray());
                _useToyTypeList.Clear();
                toyTypeList.AddRange(writeStepProxy.MultiRangeEnum<WriteToyType>(assemblyToyNum - enableToyTypeCount, toyTypeList.ToArray()));
            }
            else
                toyTypeList = writeStepProxy.MultiRangeEnum<WriteToyType>(assemblyToyNum, _useToyTypeList.ToArray());


            _useToyTypeList.AddRange(toyTypeList);
        }

        /// <summary>
        /// Fewer than 8 strokes gives 1 toy, 8 to 14 gives 2, and 15 or more gives 3; for example,
        /// 10 strokes gives 2.
        /// </summary>
        private int GetAssemblyNum(int strokeCount)
        {
            int num = 1;
            if (strokeCount < 8)
            {
                num = 1;
            }
            else if (strokeCount >= 8 && strokeCount < 15)
            {
                num = 2;
            }
            else
            {
                num = 3;
            }
            return num;
        }
    }



}
