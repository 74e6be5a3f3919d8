/*
 * Wraps a sword transform as a game item: SetItem adopts and activates it, and ShowItem places it
 * with fixed local values before the base display runs.
 */
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsZuChongZhi0403ItemWidget : HsGameItemBaseWidget
    {
        public Transform Sword { get; private set; }

        protected HsZuChongZhi0403ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform tf)
        {
            Sword = tf;
            tf.gameObject.SetActive(true);
            // Copying the widget's layer puts the sword on the same layer, which decides which
            // cameras render it.
            tf.gameObject.layer = gameObject.layer;
        }

        /// <summary>
        /// 显示
        /// </summary>
        public override void ShowItem()
        {
            Sword.localScale = Vector3.one * 500;
            Sword.localEulerAngles = new Vector3(0, 180, 35);
            Sword.localPosition = new Vector3(15.7f, 3f, 33);
             Sword.gameObject.SetActive(true);
            base.ShowItem();
        }
    }
}
