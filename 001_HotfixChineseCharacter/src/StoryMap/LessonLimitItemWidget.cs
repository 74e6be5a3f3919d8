/*
 * A clickable speed option in a list: each item derives a speed from its index, passes that speed
 * to a callback on click, and switches its text colour and image sprite between selected and
 * unselected styles. Initialize records the unselected style from the components' starting state,
 * so it relies on the references that InitFinder sets.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.StoryMap
{
	public class LessonLimitItemWidget : BaseWidget
	{
		private Action<int> _clickCallback;

		private Sprite _selectSprite;

		private Sprite _unSelectSprite;

		private Color _selectColor;

		private Color _unSelectColor;

		private Button _button;

		private TMP_Text _text;

		private Image _buttonImage;
		
		public int speed;

		public bool isSelected;

		protected override void Initialize()
		{
			_unSelectSprite = _buttonImage.sprite;
			_unSelectColor = _text.color;
			_button.onClick.AddListener(OnClickButton);
		}

		protected override void OnDispose()
		{
			if (!(base.gameObject == null))
			{
				_button.onClick.RemoveAllListeners();
			}
		}

		public void Init(int index, Action<int> clickCallback)
		{
			// Speed is the index times 6 (index 2 gives 12); any index above 3 gets 1440 instead.
			speed = index * 6;
			if (index > 3)
			{
				speed = 6 * 240;
			}
			_clickCallback = clickCallback;
		}

		public void SetSelectedStyle(Color color, Sprite sprite)
		{
			_selectSprite = sprite;
			_selectColor = color;
			// The new style is applied now only if the item is already selected; otherwise Select
			// applies it later.
			if (isSelected)
			{
				_text.color = _selectColor;
				_buttonImage.sprite = _selectSprite;
			}
		}

		private void OnClickButton()
		{
			_clickCallback?.Invoke(speed);
		}

		public void Select()
		{
			if (!isSelected)
			{
				// Without a selected style, the item is still marked selected and disabled, but
				// its look stays the same.
				if (_selectSprite != null)
				{
					_text.color = _selectColor;
					_buttonImage.sprite = _selectSprite;
				}
				// A selected item can't be clicked again until Unselect turns the button back on.
				_button.interactable = false;
				isSelected = true;
			}
		}

		public void Unselect()
		{
			if (isSelected)
			{
				_text.color = _unSelectColor;
				_buttonImage.sprite = _unSelectSprite;
				_button.interactable = true;
				isSelected = false;
			}
		}

		protected LessonLimitItemWidget(Transform transform)
			: base(transform)
		{
		}

		protected override void InitFinder()
		{
			_button = transform.GetComponent<Button>();
			_text = BaseView.FindObject("Text", transform).GetComponent<TMP_Text>();
			_buttonImage = BaseView.FindObject("Image", transform).GetComponent<Image>();
		}
	}
}
