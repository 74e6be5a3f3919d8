/*
 * A panel button that shows a hint picture for its word, loaded through the resource proxy each
 * time the word changes.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class LookPanelButtonWidget : PanelButtonBaseWidget
    {
        public const string AB = "historystory.seg/prefab/panelbutton/lookpanelbutton.prefab";

        private RawImage _wordImage;

        protected LookPanelButtonWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            _wordImage = BaseView.FindObject("Image", transform).GetComponent<RawImage>();
        }

        public override void SetWord(Hotfix.ChineseCharacter.Table.WordLibrary wordData)
        {
            // Setting the same word again returns early, so the picture is not reloaded or hidden.
            if (_word == wordData.WORD)
            {
                return;
            }
            
            base.SetWord(wordData);
            GetTex();
        }

        private async void GetTex()
        {
            // The image stays at zero scale until a texture arrives; if the load returns null it
            // stays hidden, and a disposed widget is left untouched.
            _wordImage.transform.localScale = Vector3.zero;
            Texture2D tex = await AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy").LoadWordHintTexture(_word);
            if (IsDisposed)
            {
                return;
            }
            if (tex != null)
            {
                _wordImage.texture = tex;
                _wordImage.transform.localScale = Vector3.one;
            }
        }
    }
}
