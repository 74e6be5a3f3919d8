/*
 * Loads four option prefabs for the interaction. InitOptions keeps the paths in the generated list
 * R...prefab.all that contain "OptionItem", then starts one async load per slot. Each load
 * instantiates its prefab into _opGo at the same index. Loads can finish in any order, so a slot
 * stays null until its own load completes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using static XPI.Res;
using R = Hotfix.ChineseCharacter.R;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8db3
{
    public class OptionCtrlImp : BaseWidgetWithSObject
    {
        public RectTransform OptionBarRectTransform { get; private set; }
        public Camera UICam { get; private set; }
        public Transform HitObj { get; private set; }

        protected OptionCtrlImp(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            OptionBarRectTransform = gameObject.GetComponent<RectTransform>();
        }

        private List<string> _resList;
        public GameObject[] _opGo;

        public void InitOptions()
        {
            _resList = new List<string>();
            // Four slots are filled from the first four matching paths, so fewer than four matches
            // raises on _resList[i].
            _opGo = new GameObject[4];
            var allStrings = R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x8db3.
                z_0x8db3_seg.prefab.all;
            for (int i = 0; i < allStrings.Length; i++)
            {
                if (allStrings[i].Contains("OptionItem"))
                {
                    _resList.Add(allStrings[i]);
                }
            }

            for (int i = 0; i < 4; i++)
            {
                LoadOptions(i, _resList[i]);
            }
        }

        private async void LoadOptions(int num, string resPath)
        {
            var op = await AppCore.Res.LoadAsync<GameObject>(resPath, Token);
            // Ignores the result if the load returned nothing or the widget was disposed while
            // waiting; the instance is created with no parent.
            if (null == op.Result || IsDisposed) return;
            _opGo[num] = UnityEngine.Object.Instantiate(op.Result);
        }

        public void FindOutside(Transform outParent)
        {
        }
    }
}
