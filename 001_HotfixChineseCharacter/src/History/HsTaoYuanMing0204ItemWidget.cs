/*
 * Holds one answer widget's set of ingredient icons and shows only the one chosen by SetMaterial.
 * SetItem must run first to collect the icons. ShowItem makes the chosen icon visible, and the
 * shake target follows it.
 */
using System.Collections.Generic;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.History
{
    public class HsTaoYuanMing0204ItemWidget : HsGameItemBaseWidget
    {
        #region 方法
        protected HsTaoYuanMing0204ItemWidget(Transform transform) : base(transform)
        {
        }

        public Transform Materials { get;private set; }
        public Transform CurrentMaterial { get; private set; }
        private List<Transform> _materialList=new List<Transform>();
        
        public void SetItem(Transform item)
        {
            Materials = item;
            // The copy is placed 50 units forward at 1.4 times scale.
            item.localPosition = new Vector3(0, 0, 50);
            item.localEulerAngles = Vector3.zero;

            item.localScale = Vector3.one*1.4f;
            // Every icon starts hidden, and the first one is the default choice until SetMaterial
            // is called.
            for (int i = 0; i < Materials.childCount; i++)
            {
                _materialList.Add(Materials.GetChild(i));
                _materialList[i].gameObject.SetActive(false);
            }

            CurrentMaterial = _materialList[0].transform;
            // The shake feedback always targets whichever icon is currently selected.
            _shakeTran = CurrentMaterial;
        }

        public override void ShowItem()
        {
            CurrentMaterial.gameObject.SetActive(true);
            base.ShowItem();
        }

        public void SetMaterial(int index)
        {
            // The old icon is hidden here, but the new one stays hidden until ShowItem runs.
            CurrentMaterial.gameObject.SetActive(false);
            CurrentMaterial = _materialList[index];
            _shakeTran = CurrentMaterial;
        }
        #endregion
    }
}
