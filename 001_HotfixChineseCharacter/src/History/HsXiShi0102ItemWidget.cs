/*
 * Item widget that holds one instantiated clothing model and its index. SetItem gives the model a
 * fixed local pose and makes it the shake target. ShowItem turns the model back on, because the
 * block hides it when a correct answer starts.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Cysharp.Threading.Tasks;

namespace Hotfix.ChineseCharacter.History
{
    public class HsXiShi0102ItemWidget : HsGameItemBaseWidget
    {
        public Transform Cloth { get; private set; }
        public int ID { get; private set; }

        protected HsXiShi0102ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(int id, Transform item)
        {
            ID = id;
            Cloth = item;
            item.localPosition = new Vector3(0, 36.7f, -20.56f);
            item.localEulerAngles = new Vector3(0, 180, 0);
            item.localScale = Vector3.one*322;

            _shakeTran = item;
        }

        public override void ShowItem()
        {
            Cloth.gameObject.SetActive(true);

            base.ShowItem();
        }
    }
}
