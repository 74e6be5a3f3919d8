/*
 * One word cell in the word grid. Refresh shows the word and classifies it against the proxy
 * lists: skipped before wrong, wrong before learned, and anything else as not learned. It colours
 * the cell through TheType, shows the tick when the word is selected, and hides the cell when a
 * specific filter does not match. Clicks and pointer down, enter and up go to the callbacks given
 * to SetCallback.
 */
using System;
using XPI;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using ILRuntime.Redstone.UGUIProxies;
using TMPro;
namespace Hotfix.ChineseCharacter.TrainModule
{
public class AutoWordWidget : BaseWidget
{
public GameObject tick;
public string word;
private WordType _theType = WordType.未学习;
private Action<AutoWordWidget> _clickCallback;
private Action<AutoWordWidget> _downCallback;
private Action<AutoWordWidget> _enterCallback;
private Action _upCallback;
private TMP_Text _text;
private Image _bg;
private Button _button;
public WordType TheType
{
get { return _theType; }
// The setter recolours only on a change; since the type starts as 未学习, a cell first refreshed as
// not learned keeps the colours it already has.
set
{
if (value != _theType)
{
OnWordTypeChange(value);
}
}
}
protected override void Initialize()
{
_button.onClick.AddListener(OnClickCallBack);
gameObject.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.onPointerDown, OnPointerDown));
gameObject.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.onPointerEnter, OnPointerEnter));
gameObject.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.onPointerUp, OnPointerUp));
}
protected override void OnDispose()
{
if (gameObject == null)
{
return;
}
_button.onClick.RemoveAllListeners();
gameObject.UnHandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.onPointerDown, OnPointerDown));
gameObject.UnHandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.onPointerEnter, OnPointerEnter));
gameObject.UnHandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.onPointerUp, OnPointerUp));
}
public void SetCallback(Action<AutoWordWidget> clickcallback, Action<AutoWordWidget> downcallback, Action<AutoWordWidget> entercallback, Action upcallback)
{
_clickCallback = clickcallback;
_downCallback = downcallback;
_enterCallback = entercallback;
_upCallback = upcallback;
}
public void Refresh(string word, WordType compareType, TrainAutoProxy proxy)
{
this.word = word;
_text.text = word;
// With a null proxy the type and tick stay as they were, and the filter check uses the previous
// type.
if (proxy != null)
{
if (proxy.SkipWords != null && proxy.SkipWords.Contains(word))
{
TheType = WordType.已跳过;
}
else if (proxy.WrongWords != null && proxy.WrongWords.Contains(word))
{
TheType = WordType.学错字;
}
else if (proxy.LearnedWords != null && proxy.LearnedWords.Contains(word))
{
TheType = WordType.已学习;
}
else
{
TheType = WordType.未学习;
}
tick.SetActive(proxy.SelectedWords != null && proxy.SelectedWords.Contains(word));
}
// WordType.全部算特例，所有都在全部标签下更新不触发隐藏
if (compareType != WordType.全部 && compareType != _theType)
{
gameObject.SetActive(false);
return;
}
gameObject.SetActive(true);
}
public void OnClickCallBack()
{
_clickCallback?.Invoke(this);
}
public void OnPointerDown(PointerEventData eventData)
{
_downCallback?.Invoke(this);
}
public void OnPointerEnter(PointerEventData eventData)
{
_enterCallback?.Invoke(this);
}
public void OnPointerUp(PointerEventData eventData)
{
_upCallback?.Invoke();
}
public void OnDelWord(string word)
{
// Only the cell showing the deleted word drops its tick.
if (word != this.word)
{
return;
}
tick.SetActive(false);
}
private void OnWordTypeChange(WordType wordType)
{
switch (wordType)
{
case WordType.学错字:
_bg.color = new Color32(255, 214, 210, 255);
_text.color = new Color32(219, 107, 94, 255);
break;
case WordType.已学习:
_bg.color = new Color32(207, 241, 204, 255);
_text.color = new Color32(99, 162, 65, 255);
break;
case WordType.已跳过:
_bg.color = new Color32(189, 237, 241, 255);
_text.color = new Color32(93, 175, 180, 255);
break;
case WordType.未学习:
_bg.color = new Color32(232, 241, 251, 255);
_text.color = new Color32(114, 161, 201, 255);
break;
}
// The type is stored even for a value the switch does not colour.
_theType = wordType;
}
protected override void InitFinder()
{
// The tick is the child named 选中; the button and background image are on the cell itself.
tick = this.transform.Find("选中").gameObject;
_button = this.transform.GetComponent<Button>();
_bg = this.transform.GetComponent<Image>();
_text = this.transform.GetComponentInChildren<TMP_Text>();
}
protected AutoWordWidget(Transform trans) : base(trans)
{
}
}
}
