/*
 * Holds the tool copy that sits under an answer item and saves its local pose when it is set.
 * ShowItem uses that pose to undo the hiding and moving done by the block, and SelectWrong returns
 * the copy to its start once the base wrong reaction finishes.
 */
namespace Hotfix.ChineseCharacter.History
{
    public class HsSuiRen0205ItemWidget : HsGameItemBaseWidget
    {
        public UnityEngine.Transform SaoBa { get; private set; }

        private UnityEngine.Vector3 _oriPos;
        private UnityEngine.Vector3 _oriScale;

        protected HsSuiRen0205ItemWidget(UnityEngine.Transform transform) : base(transform)
        {
        }

        public void SetItem(UnityEngine.Transform item)
        {
            SaoBa = item;
            _oriPos = SaoBa.localPosition;
            _oriScale = SaoBa.localScale;
            _shakeTran = item;
        }
        public override void ShowItem()
        {
            SaoBa.localPosition = _oriPos;
            SaoBa.localScale = _oriScale;
            base.ShowItem();
        }

        public override void SelectWrong(System.Action callback)
        {
            base.SelectWrong(() =>
            {
                SaoBa.transform.localPosition = _oriPos;
                callback?.Invoke();
            });
        }
    }
}
