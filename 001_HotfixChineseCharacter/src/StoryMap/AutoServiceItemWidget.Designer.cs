using UnityEngine.UI;
using UnityEngine;
using TMPro;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public partial class AutoServiceItemWidget
    {
        /// <summary>
        /// Line
        /// </summary>
        public GameObject Line { get; private set; }
        /// <summary>
        /// Line_Image
        /// </summary>
        public Image Line_Image { get; private set; }
        /// <summary>
        /// Icon
        /// </summary>
        public GameObject Icon { get; private set; }
        /// <summary>
        /// Icon_Button
        /// </summary>
        public Button Icon_Button { get; private set; }
        /// <summary>
        /// Icon_RawImage
        /// </summary>
        public RawImage Icon_RawImage { get; private set; }
        /// <summary>
        /// Title
        /// </summary>
        public GameObject Title { get; private set; }
        /// <summary>
        /// Title_TextMeshProUGUI
        /// </summary>
        public TextMeshProUGUI Title_TextMeshProUGUI { get; private set; }
        protected AutoServiceItemWidget(Transform transform) : base(transform)
        {
        }
        
        protected override void InitFinder()
        {
            base.InitFinder();
							Line = BaseView.FindObject("分割线", transform);
				Line_Image = Line.GetComponent<Image>();
		Icon = BaseView.FindObject("Icon", transform);
				Icon_Button = Icon.GetComponent<Button>();
				Icon_RawImage = Icon.GetComponent<RawImage>();
		Title = BaseView.FindObject("Icon/Title", transform);
				Title_TextMeshProUGUI = Title.GetComponent<TextMeshProUGUI>();
		}
    }
}
