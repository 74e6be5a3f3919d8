/*
 * Holds two tool transforms for a game item and gives each a fixed local pose. One of them becomes
 * the current tool, which stays hidden until ShowItem turns it on. The current tool is also handed
 * to the base class through _shakeTran.
 */
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.History
{
    public class HsZhuGeLiang0404ItemWidget : HsGameItemBaseWidget
    {
        public Transform[] Tools { get; private set; }
        public Transform CurrentTool { get; private set; }

        protected HsZhuGeLiang0404ItemWidget(Transform transform) : base(transform)
        {
        }
        
        public void SetItem(Transform item1, Transform item2)
        {
            // item2 goes into slot 0 and item1 into slot 1, so the SetTool(0) call below selects
            // item2.
            Tools = new Transform[2];
            Tools[0] = item2;
            item2.localPosition = new Vector3(-2.8f, 9.3f, -45f);
            item2.localEulerAngles = new Vector3(-137, 93, -88);
            item2.localScale = Vector3.one * 420f;
            Tools[1] = item1;
            item1.localPosition = new Vector3(-19, 11, 106);
            item1.localEulerAngles = new Vector3(-130, 78, -71);
            item1.localScale = Vector3.one * 252;
            SetTool(0);
        }

        public void SetTool(int index)
        {
            for (int i = 0; i < Tools.Length; i++)
            {
                if (i == index)
                {
                    CurrentTool = Tools[index];
                }
                else
                {
                    Tools[i].gameObject.SetActive(false);
                }
            }
            CurrentTool.gameObject.SetActive(false);
            _shakeTran = CurrentTool;
        }

        public override void ShowItem()
        {
            CurrentTool.gameObject.SetActive(true);
            base.ShowItem();
        }
    }
}
