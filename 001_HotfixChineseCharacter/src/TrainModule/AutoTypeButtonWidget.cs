/*
 * A tab-style button for one word filter type. Its WordType is the first enum value from 全部
 * through 已跳过 whose name appears in the GameObject's name, and a click reports that type to the
 * callback. Select and Unselect switch the visuals and return early when the button is already in
 * that state.
 */
using System;
using XPI;
using UnityEngine;
using UnityEngine.UI;
using ILRuntime.Redstone.UGUIProxies;
using TMPro;
namespace Hotfix.ChineseCharacter.TrainModule
{
public class AutoTypeButtonWidget : BaseWidget
{
public WordType wordType;
private bool _isSelected;
private Action<WordType> _clickCallback;
private GameObject _selectedObj;
private Button _typeButton;
private TMP_Text _title;
protected override void Initialize()
{
// If no enum name appears in the object's name, wordType keeps its default.
for (WordType i = WordType.全部; i <= WordType.已跳过; i++)
{
if (this.transform.name.Contains(i.ToString()))
{
wordType = i;
break;
}
}
_typeButton.onClick.AddListener(ButtonOnClick);
}
protected override void OnDispose()
{
if (gameObject == null)
{
return;
}
_typeButton.onClick.RemoveAllListeners();
}
public void SetClickCallback(Action<WordType> clickcallback)
{
_clickCallback = clickcallback;
}
private void ButtonOnClick()
{
_clickCallback?.Invoke(wordType);
}
public void Select()
{
if (_isSelected)
{
return;
}
_isSelected = true;
// The selected tab is made non-interactable, so clicking it again sends nothing.
_typeButton.interactable = false;
_selectedObj.SetActive(true);
_title.color = Color.white;
_title.fontStyle = FontStyles.Bold;
}
public void Unselect()
{
if (!_isSelected)
{
return;
}
_isSelected = false;
_typeButton.interactable = true;
_selectedObj.SetActive(false);
_title.color = new Color32(205, 252, 220, 255);
_title.fontStyle = FontStyles.Normal;
}
protected override void InitFinder()
{
_selectedObj = BaseView.FindObject("选中", this.transform);
_typeButton = this.transform.GetComponent<Button>();
_title = BaseView.FindObject("Title", this.transform).GetComponent<TMP_Text>();
}
protected AutoTypeButtonWidget(Transform transform) : base(transform)
{
}
}
}
