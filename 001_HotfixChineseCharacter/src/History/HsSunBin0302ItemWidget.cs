/*
 * Answer item whose visible part is a straw object given by SetItem. The straw gets a fixed local
 * pose that is remembered for resets and serves as the shake target. MoveToTarget flies it away
 * and hides it.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSunBin0302ItemWidget : HsGameItemBaseWidget
    {
        public Transform Straw { get; private set; }
        protected HsSunBin0302ItemWidget(Transform transform) : base(transform)
        {
        }


        public void SetItem(Transform item)
        {
            Straw = item;
            item.localPosition =new Vector3(11f,-71f,17.1f);
            item.localEulerAngles =new Vector3(0f,180f,0f);
            item.localScale =new Vector3(175f,211f,169f);
            // This pose is restored by ShowItem after a previous MoveToTarget moved the straw
            // away.
            _origPos = Straw.localPosition;
            _shakeTran = item;
        }

        private Vector3 _origPos;

        public override void ShowItem()
        {
            Straw.gameObject.SetActive(true);
            Straw.localPosition = _origPos;
            base.ShowItem();
        }

        public void MoveToTarget(Vector3 pos, System.Action callback)
        {
            // The callback only runs after the 1 second flight ends and the straw has been hidden.
            Straw.DOMove(pos, 1f).SetLink(Straw.gameObject).OnComplete(() =>
            {
                Straw.gameObject.SetActive(false);
                callback?.Invoke();
            });
        }
    }
}
