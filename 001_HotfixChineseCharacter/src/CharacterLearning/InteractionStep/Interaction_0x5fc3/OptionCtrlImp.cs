/*
 * Loads four option prefabs asynchronously, turns them into the draggable items of the common
 * option bar, and holds the four heart parts that a drop reveals. InitOptions gathers the prefab
 * paths containing "heartpart" and starts four loads. A shared counter calls Show once all four
 * instances exist. Show wraps each instance in OptionItemObjBaseWidget and opens the option bar
 * window with that array. OnUp hides the dragged item and activates HeartPart[id].
 */
using App.Main;
using Babybus.Evo.Gestures;
using Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5fc3;
using System;
using System.Collections.Generic;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5fc3
{
    public class OptionCtrlImp : BaseWidgetWithSObject
    {
        /// <summary>
        /// One entry per child of SecondPart, in child order, so index i is the part for option i.
        /// </summary>
        public GameObject[] HeartPart { get; private set; }
        public OptionItemObjBaseWidget[] options;

        private List<string> _resList;

        /// <summary>
        /// Indexed by load slot, not by completion order. Instance i therefore always comes from
        /// _resList[i], even when loads finish out of order.
        /// </summary>
        public  GameObject[] _opGo;

        /// <summary>
        /// Counts finished loads from zero; it reaching 4 is the only trigger for Show.
        /// </summary>
        private int _loadNum;

        public void InitOptions()
        {
            _resList = new List<string>();
            _opGo = new GameObject[4];
            // Order follows z_0x5fc3_seg.prefab.all. At least four matching paths are needed for
            // the loop below.
            foreach (var item in z_0x5fc3_seg.prefab.all)
            {
                if (item.Contains("heartpart"))
                {
                    _resList.Add(item);
                }
            }
            for (int i = 0; i < 4; i++)
            {
              
                // The callback runs only for a load that produced an instance while the widget was
                // alive. If any of the four loads does not, the count stays below 4 and Show is
                // never called.
                LoadOptions(i, _resList[i], () =>
                {
                    _loadNum++;
                    if (_loadNum == 4)
                    {
                        Show();
                    }
                });
            }
        }

        private  void Show()
        {
            options = new OptionItemObjBaseWidget[4];
            for (int i = 0; i < 4; i++)
            {
                options[i] = AddWidget<OptionItemObjBaseWidget>(_opGo[i].transform);
            }
            // The array is wrapped in object[] so the window receives it as a single argument.
            AppCore.UI.Show(UIs.WndCommonOptionBar, new object[] { options });
        }

        private async void LoadOptions(int num, string resPath, Action callBack)
        {
            IRes<GameObject> res = null;
            res = await AppCore.Res.LoadAsync<GameObject>(resPath, Token);
            // A result arriving after disposal is dropped without instantiating.
            if (null != res.Result && !IsDisposed)
            {
                _opGo[num] = GameObject.Instantiate(res.Result);
                callBack?.Invoke();
            }
        }
        public void OnUp(DragEvent2D drag2D, int id)
        {
            drag2D.gameObject.SetActive(false);
            HeartPart[id].SetActive(true);
        }

        protected OptionCtrlImp(Transform transform)
            : base(transform)
        {

        }
        protected override void InitFinder()
        {
            base.InitFinder();
            // Sized for four parts, one slot per child of SecondPart.
            HeartPart = new GameObject[4];
            GameObject secondPart = BaseView.FindObject("透视仪/Contain/SecondPart", transform);
            for (int i = 0; i < secondPart.transform.childCount; i++)
            {
                HeartPart[i] = secondPart.transform.GetChild(i).gameObject;
            }
        }

        public void FindOutside(Transform outParent)
        {

        }

    }
}
