/*
 * Shows a button holding a hint picture of the current word. The button is hidden and shown by
 * setting its scale to zero or one, and it starts hidden. UpdateWordContent plays a change effect
 * and a sound and then loads the word's hint texture into the image.
 */
using static Hotfix.Audio;
using UnityEngine;
using UnityEngine.UI;
using Cysharp.Threading.Tasks;
using Hotfix.Table;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    /// <summary>
    /// 查看按钮
    /// </summary>
    public class LookButtonWidget : BaseWidget
    {
        public const string AB = "spritetraincommon.seg/prefab/lookbutton.prefab";

        private RawImage _wordImage;
        private GameObject _refreshedEffect;

        protected override void Initialize()
        {
            HideLookButton();
        }

        public void ShowLookButton()
        {
            transform.localScale = Vector3.one;
        }

        public void HideLookButton()
        {
            // The object stays active while hidden, because only its scale becomes zero.
            transform.localScale = Vector3.zero;
        }

        public void UpdateWordContent(string word)
        {
            App.Main.EffectManager.PlayHolders(_refreshedEffect.name, _refreshedEffect);
            Audio.Sound.PlayAsync("_segment/audio/sound/sfxcgszb01003.ogg", Token);
            ShowWord(word);
        }

        /// <summary>
        /// Loads the texture asynchronously. The result is dropped if the widget was disposed
        /// meanwhile, and a null texture keeps the previous picture.
        /// </summary>
        public async void ShowWord(string word)
        {
            var resourceUtility = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
            var tex = await resourceUtility.LoadWordHintTexture(word);

            if (IsDisposed)
                return;

            if (tex != null)
            {
                _wordImage.texture = tex;
            }
        }

        protected LookButtonWidget(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            _wordImage = BaseView.FindObject("Image", transform).GetComponent<RawImage>();
            _refreshedEffect = BaseView.FindObject("通用变身效果01_UI层", transform);
        }
    }
}
