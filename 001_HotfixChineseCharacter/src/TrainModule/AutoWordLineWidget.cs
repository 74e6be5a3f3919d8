/*
 * One row of up to six words in a scrolling list that reuses a few row objects. Refresh fills the
 * row for a 1-based division index and a word filter. While the row overlaps the content area,
 * OnScrollChangeCallBack moves the linked lastLine or nextLine object directly above or below it
 * and refreshes that object with the neighbouring index. Init must supply the proxy, the content
 * bounds and the row height before either method is used.
 */
using System;
using System.Collections.Generic;
using XPI;
using UnityEngine;
using UnityEngine.UI;
using ILRuntime.Redstone.UGUIProxies;
using TMPro;
namespace Hotfix.ChineseCharacter.TrainModule
{
public class AutoWordLineWidget : BaseWidget
{
private Vector3 _addPos = Vector3.zero;
private List<string> _wordStrList = new List<string>();
public AutoWordLineWidget lastLine;
public AutoWordLineWidget nextLine;
public AutoWordWidget[] words;
public int index;
private TrainAutoProxy _proxy;
private Transform _contentUpperPos;
private Transform _contentBottomPos;
private float _itemHeight;
private int _lastIndex;
private int _nextIndex;
public RectTransform rect;
private TMP_Text _courseIndex;
private Transform _upperPos;
private Transform _bottomPos;
protected override void Initialize()
{
var wordsParent = BaseView.FindObject("Words", this.transform).transform;
words = new AutoWordWidget[wordsParent.childCount];
for (int i = 0; i < wordsParent.childCount; i++)
{
words[i] = AddWidget<AutoWordWidget>(wordsParent.GetChild(i));
}
}
public void Init(TrainAutoProxy proxy, Transform contentUpperPos, Transform contentBottomPos, float itemHeight)
{
_proxy = proxy;
_contentUpperPos = contentUpperPos;
_contentBottomPos = contentBottomPos;
_itemHeight = itemHeight;
}
/// <summary>
/// Row r covers list positions (r-1)*6 to r*6-1, so row 3 shows items 12 to 17; positions past the
/// end of the list are skipped.
/// </summary>
public void Refresh(int divitionIdex, WordType type)
{
index = divitionIdex;
_lastIndex = index - 1;
_nextIndex = index + 1;
_courseIndex.text = divitionIdex.ToString();
_wordStrList.Clear();
if (type == WordType.全部)
{
for (int i = 0; i < 6; i++)
{
if ((index - 1) * 6 + i < _proxy.WordList.Count)
{
_wordStrList.Add(_proxy.WordList[(index - 1) * 6 + i]);
}
}
}
else
{
for (int i = (divitionIdex - 1) * 6; i < divitionIdex * 6; i++)
{
if (type == WordType.学错字)
{
if (i < _proxy.WrongWords.Count)
{
_wordStrList.Add(_proxy.WrongWords[i]);
}
}
else if (type == WordType.已学习)
{
if (i < _proxy.LearnedWords.Count)
{
_wordStrList.Add(_proxy.LearnedWords[i]);
}
}
else if (type == WordType.未学习)
{
if (i < _proxy.UnLearnedWords.Count)
{
_wordStrList.Add(_proxy.UnLearnedWords[i]);
}
}
else if (type == WordType.已跳过)
{
if (i < _proxy.SkipWords.Count)
{
_wordStrList.Add(_proxy.SkipWords[i]);
}
}
}
}
// Word slots with no word are hidden; filled slots may still hide themselves when their type does
// not match the filter.
for (int i = 0; i < words.Length; i++)
{
if (i < _wordStrList.Count)
{
words[i].Refresh(_wordStrList[i], type, _proxy);
}
else
{
words[i].gameObject.SetActive(false);
}
}
}
public void OnScrollChangeCallBack(WordType wordType)
{
// 没有超过区域
if (_bottomPos.position.y >= _contentUpperPos.position.y)
{
return;
}
// 没有超过区域
if (_upperPos.position.y <= _contentBottomPos.position.y)
{
return;
}
CompareLastItem(wordType);
CompareNextItem(wordType);
}
private void CompareLastItem(WordType wordType)
{
// Row 1 has no previous row, and a lastLine already above this row is left where it is.
if (_lastIndex < 1)
{
return;
}
// 越界情况
if (lastLine.rect.position.y > rect.position.y)
{
return;
}
FillLastItem(wordType);
}
private void CompareNextItem(WordType wordType)
{
if (wordType == WordType.全部)
{
// For a filter, the next row exists only if its first position is inside the list: with 13 wrong
// words, row 3 starts at 12 and is filled, and row 4 starts at 18 and is not.
if (_nextIndex > _proxy.Max6LineSum)
{
return;
}
}
else if (wordType == WordType.学错字)
{
if ((_nextIndex - 1) * 6 >= _proxy.WrongWords.Count)
{
return;
}
}
else if (wordType == WordType.已学习)
{
if ((_nextIndex - 1) * 6 >= _proxy.LearnedWords.Count)
{
return;
}
}
else if (wordType == WordType.未学习)
{
if ((_nextIndex - 1) * 6 >= _proxy.UnLearnedWords.Count)
{
return;
}
}
else if (wordType == WordType.已跳过)
{
if ((_nextIndex - 1) * 6 >= _proxy.SkipWords.Count)
{
return;
}
}
if (nextLine.rect.position.y < rect.position.y)
{
return;
}
FillNextItem(wordType);
}
// 下边界出现
private void FillLastItem(WordType wordType)
{
lastLine.Refresh(_lastIndex, wordType);
// The previous row goes one row height higher and first in sibling order; FillNextItem does the
// same one row lower and last.
_addPos.y = _itemHeight;
lastLine.rect.anchoredPosition3D = rect.anchoredPosition3D + _addPos;
lastLine.rect.SetAsFirstSibling();
}
// 上边界出现
private void FillNextItem(WordType wordType)
{
nextLine.Refresh(_nextIndex, wordType);
_addPos.y = -_itemHeight;
nextLine.rect.anchoredPosition3D = rect.anchoredPosition3D + _addPos;
nextLine.rect.SetAsLastSibling();
}
protected override void InitFinder()
{
rect = this.transform.GetComponent<RectTransform>();
_courseIndex = BaseView.FindObject("NumIndex", this.transform).GetComponent<TMP_Text>();
_upperPos = BaseView.FindObject("upperPos", this.transform).transform;
_bottomPos = BaseView.FindObject("bottomPos", this.transform).transform;
}
protected AutoWordLineWidget(Transform transform) : base(transform)
{
}
}
}
