/*
 * Base for the parent center's asset-page widgets: Init, VerificationDownloadSuccess and
 * VerifyClearConfirm do nothing until a subclass overrides them, and Hide deactivates the widget's
 * game object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.ParentCenter
{
    public class AssetPageBaseWidget : BaseWidget
    {
        protected AssetPageBaseWidget(Transform trans) : base(trans)
        {
        }

        public virtual void Init(GameProxy gameProxy)
        {
        }

        public virtual void VerificationDownloadSuccess()
        {
        }

        public virtual void VerifyClearConfirm()
        {
        }

        public virtual void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
