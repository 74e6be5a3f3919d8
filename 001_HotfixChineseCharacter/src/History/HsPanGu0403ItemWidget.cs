/*
 * Binds an answer item to a cloud transform, moves the item onto that cloud every frame, and swaps
 * the cloud for its vanish effect when asked.
 */
namespace Hotfix.ChineseCharacter.History
{
    using UnityEngine;
    using UnityEngine.UI;

    public class HsPanGu0403ItemWidget : HsGameItemBaseWidget
    {
        public Transform Cloud { get; private set; }
        public GameObject Effect { get; private set; }
        protected HsPanGu0403ItemWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            // Update is registered here and removed in OnDispose, so the per-frame follow ends
            // with the widget.
            gameObject.HandleUpdateEvent(Update);
            base.Initialize();
        }

        protected override void OnDispose()        
        {
            gameObject.UnHandleUpdateEvent(Update);
            base.OnDispose();
        }

        public void SetItem(Transform cloud)
        {
            Cloud = cloud;
            // The cloud must have the child named for its kind, since Find's result is used
            // directly; the chosen effect then starts hidden.
            if (cloud.name.Contains("白云"))
            {
                Effect = cloud.Find("气团消失特效").gameObject;
            }
            else
            {
                Effect = cloud.Find("黑云消失").gameObject;
            }
            Effect.SetActive(false);
            _shakeTran = cloud;
        }

        public override void ShowItem()
        {
            base.ShowItem();
            WordText.gameObject.SetActive(true);
        }
        public void ShowEffect()
        {
            WordText.gameObject.SetActive(false);
            // Reparenting first keeps the effect visible after the cloud is deactivated.
            Effect.transform.SetParent(Cloud.parent);
            Effect.SetActive(true);
            Cloud.gameObject.SetActive(false);
        }
        void Update()
        {
            // Cloud stays null until SetItem runs, so nothing moves before pairing.
            if (Cloud != null)
            {
                transform.position = Cloud.position;
            }
        }
    }
}
