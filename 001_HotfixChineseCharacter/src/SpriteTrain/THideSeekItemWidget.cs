/*
 * Widget for one hide-and-seek item. It holds the sprite hide point, camera point, stone and
 * shadow found under its own transform. The UI button, text and image for its word are supplied
 * later through SetWord. Clicks are forwarded to the Init callback with the item's id, but only
 * while SetItemCanClick(true) is in effect.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
	public class THideSeekItemWidget: BaseWidget
	{
		public Transform wordTran;
		private TMPro.TMP_Text _wordText;
		private Image _image;
		private Button _button;
		private int _id;
		private string _wordString;
		/// <summary>
		/// False from Initialize until SetItemCanClick enables it.
		/// </summary>
		private bool _canClick;

		private System.Action<int> _clickCallBack;

		public Transform spriteHidePos;
		public Transform cameraPos;

		public Transform stone;
		private GameObject _shadow;


		public int Id { get => _id; }

		protected override void Initialize()
		{
			_canClick = false;
		}

		protected override void OnDispose()
		{
			// Returns early once the GameObject is gone; otherwise it drops every listener on the
			// word button.
			if (gameObject == null)
				return;
			_button?.onClick.RemoveAllListeners();
		}

		public void Init(int id, System.Action<int> callBack)
		{
			_id = id;
			_clickCallBack = callBack;
		}

		public void UpdateData(string word)
		{
			_wordString = word;
			_wordText.text = _wordString;
		}

		public void SetItemCanClick(bool canClick)
		{
			_canClick = canClick;
		}

		/// <summary>
		/// Must run before UpdateData, SetRight, SetWrong or SetNormal, which use the text and
		/// image set here. Each call adds one more click listener to the given button.
		/// </summary>
		public void SetWord(Transform wordTran, Button button, TMPro.TMP_Text text, Image image)
		{
			this.wordTran = wordTran;
			_button = button;
			_button.onClick.AddListener(OnPointerClick);
			_wordText = text;
			_image = image;
		}

		public void OnPointerClick()
		{
			if (_canClick)
			{
				_clickCallBack?.Invoke(Id);
			}
		}

		public void ShowStone()
		{
			_shadow.SetActive(true);
			stone.gameObject.SetActive(true);
		}

		public void HideStone()
		{
			_shadow.SetActive(false);
			stone.gameObject.SetActive(false);
		}

		public void SetRight()
		{
			// Green background for a correct pick, red in SetWrong; both switch the text to white,
			// and SetNormal restores a white background with grey text.
			_image.color = new Color32(132, 210, 93, 255);
			_wordText.color = Color.white;
		}

		public void SetWrong()
		{
			_image.color = new Color32(252, 134, 134, 255);
			_wordText.color = Color.white;
		}

		public void SetNormal()
		{
			_image.color = Color.white;
			_wordText.color = new Color32(84, 100, 107, 255);
		}

		protected THideSeekItemWidget(Transform transform) : base(transform)
		{
		}

		protected override void InitFinder()
		{
			// All four lookups are relative to this item's transform; the stone and shadow are
			// always shown and hidden together.
			spriteHidePos = BaseView.FindObject("SpritePos", transform).transform;
			cameraPos = BaseView.FindObject("CameraPos", transform).transform;
			stone = BaseView.FindObject("石头", transform).transform;
			_shadow = BaseView.FindObject("影子", transform);
		}
	}
}
