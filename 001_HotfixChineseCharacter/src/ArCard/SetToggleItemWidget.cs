/*
 * One selectable row with a checkmark and a label. InitItem sets the label, the row's index and a
 * callback that receives this item when the row is clicked. SetCurrentState then shows the row as
 * chosen or not. The item never changes its own state on click; only a SetCurrentState call
 * changes it.
 */
using System;
using Babybus.Evo.Gestures;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.ArCard
{
    public class SetToggleItemWidget : BaseWidget
    {
        public const string AB = "arcard.seg/prefab/settoggleitem.prefab";
        public GameObject Checkmark { get; private set; }
        public Image Checkmark_Image { get; private set; }
        public GameObject Info { get; private set; }
        public TextMeshProUGUI Info_TextMeshProUGUI { get; private set; }
        
        private Action<SetToggleItemWidget> _onClickCallback;

        /// <summary>
        /// Index given in InitItem and exposed through Index so the callback can tell which row was
        /// clicked.
        /// </summary>
        private int _index;
        public int Index => _index;

        /// <summary>
        /// Label colour for the chosen row, RGB 100, 198, 85 and fully opaque; unchosen rows use
        /// black.
        /// </summary>
        private readonly Color32 _selected = new Color32(100, 198, 85, 255);

        protected SetToggleItemWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Checkmark = BaseView.FindObject("Background/Checkmark", transform);
            Checkmark_Image = Checkmark.GetComponent<Image>();
            Info = BaseView.FindObject("Info", transform);
            Info_TextMeshProUGUI = Info.GetComponent<TextMeshProUGUI>();
        }

        protected override void Initialize()
        {
            base.Initialize();
            // The click is registered on the whole row object, not only on the checkmark.
            gameObject.OnClick(OnClickToggle);
        }

        private void OnClickToggle()
        {
            _onClickCallback?.Invoke(this);
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void InitItem(string cName, int index, Action<SetToggleItemWidget> action)
        {
            _index = index;
            Info_TextMeshProUGUI.text = cName;
            _onClickCallback = action;
        }

        /// <summary>
        /// 设置下是否选中
        /// </summary>
        /// <param name="isChoose"></param>
        public void SetCurrentState(bool isChoose)
        {
            // Checkmark visibility and label colour always change together, so the two cannot
            // drift out of sync.
            Checkmark.SetActive(isChoose);
            Info_TextMeshProUGUI.color = isChoose ? _selected : Color.black;
        }
    }
}
