/*
 * Links each answer item to a cloud node: SetCloud finds the cloud sprite and its vanish effect
 * and keeps the cloud's scale. SpecialHide plays the effect, scales the cloud to zero and marks it
 * hidden. A later ShowItem then drops that cloud back in from Y 1000 with its scale restored.
 */
using App.Main;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsQuYuan0504ItemWidget : HsGameItemBaseWidget
    {
        Vector3 _oriScle;
        Vector3 _oriPos;

        public Transform Cloud { get; private set; }

        public GameObject Effect { get; private set; }

        public bool IsHide { get; private set; } = false;

        protected HsQuYuan0504ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetCloud(Transform cloud)
        {
            Cloud = cloud.Find("乌云");
            Effect = cloud.Find("云朵消失特效").gameObject;


            _oriScle = Cloud.localScale;
            // The whole cloud node is used as the shake target.
            _shakeTran = cloud;
        }

        public override void ShowItem()
        {
            if (IsHide)
            {
                // From makes the cloud start at world Y 1000 and ease back to its current height.
                // OnStart restores the scale as the drop begins.
                Cloud.DOMoveY(1000, 1).OnStart(() =>
                {
                    Cloud.localScale = _oriScle;
                }).SetLink(Cloud.gameObject).SetEase(Ease.OutBack).From();
                IsHide = false;
            }

            base.ShowItem();
        }

        public override void SpecialHide()
        {
            IsHide = true;
            App.Main.EffectManager.HideHolders(Effect.name, Effect);
            App.Main.EffectManager.PlayHolders(Effect.name, Effect);
            Cloud.localScale = Vector3.zero;

            base.SpecialHide();
        }
    }
}
