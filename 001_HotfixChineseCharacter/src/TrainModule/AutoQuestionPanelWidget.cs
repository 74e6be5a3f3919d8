/*
 * Lets the user pick up to three question play types and then starts an automatic review from
 * them. On the start button, DrawTrainItem fills a new TrainAutoData on the training proxy with
 * drawn items and a word list. DownloadItem then works out which resource segments those need. It
 * either enters the training scene at once, or downloads first and enters from OnFinishDownload.
 * _segments carries the segment names from DownloadItem to the download calls and is cleared when
 * a download finishes, while an active downloadObj marks a download in progress. Non-VIP users are
 * gated by a free-use check, and entering records a use.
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
public class AutoQuestionPanelWidget : BaseWidget
{
private readonly Color32 _selectedTextColor = Color.white;
private readonly Color32 _selectedIconColor = new Color32(209, 250, 188, 255);
private readonly Color32 _unselectedTextColor = new Color32(195, 209, 232, 255);
private readonly Color32 _unselectedIconColor = new Color32(191, 200, 228, 255);
private QuestionTypeButtonWidget[] _quuestionButtons;
private TrainingProxy _trainingProxy;
private Download.SegmentDownloadProxy _downloadProxy;
private SharjahEventProxy _sharjahProxy;
private NetworkStatusProxy _networkStatusProxy;
private GameProxy _gameProxy;
/// <summary>
/// Last shown download percent, kept in 1..99 by SetFillValue.
/// </summary>
private int _value;
private string[] _segments;
/// <summary>
/// Start time of the current download, subtracted on finish to report its duration.
/// </summary>
private int _downloadTime;
/// <summary>
/// Time of the last type-limit toast, used to show it at most once per two seconds.
/// </summary>
private float _showWordTip;
/// <summary>
/// Play types currently selected on the type buttons, in click order; OnClickTypeButton keeps it to
/// at most three.
/// </summary>
private List<PlayType> _playTypeLists;
private Action _clickLastCallback;
/// <summary>
/// Whether the user may start for free; forced true for VIP users.
/// </summary>
private bool _isFree;
private SegmentDownloadWidget _downloadWidget;
/// <summary>
/// Time of the last accepted start click, for the half-second debounce.
/// </summary>
private float _lastClickTime;
private Button _lastButton;
private Button _beginExerciseButton;
private GameObject _freeTip;
private GameObject _vipTip;
public GameObject downloadObj;
private GameObject _waitDownloadObj;
private GameObject _downloadFillObj;
private Image _fillImage;
private TMP_Text _fillText;
protected override void Initialize()
{
_trainingProxy = AppCore.Facade.GetProxy<TrainingProxy>("TrainingProxy");
_sharjahProxy = AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy");
_networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy");
_downloadProxy = AppCore.Facade.GetProxy<Download.SegmentDownloadProxy>("SegmentDownloadProxy");
_gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
_playTypeLists = new List<PlayType>();
_downloadWidget = AddWidget<SegmentDownloadWidget>(this.transform);
// One QuestionTypeButtonWidget is created per child of the button area, so the number of type
// buttons follows the layout.
var buttonParent = BaseView.FindObject("按钮区", this.transform).transform;
_quuestionButtons = new QuestionTypeButtonWidget[buttonParent.childCount];
for (int i = 0; i < _quuestionButtons.Length; i++)
{
_quuestionButtons[i] = AddWidget<QuestionTypeButtonWidget>(buttonParent.GetChild(i));
_quuestionButtons[i].Init(OnClickTypeButton);
_quuestionButtons[i].SetColor(_selectedTextColor, _selectedIconColor, _unselectedTextColor, _unselectedIconColor);
}
_lastButton.onClick.AddListener(OnClickLastButton);
_beginExerciseButton.onClick.AddListener(OnClickBeginExerciseButton);
RefreshEnterState();
}
protected override void OnDispose()
{
// Skip unsubscribing when the GameObject is already gone.
if (gameObject == null)
{
return;
}
_lastButton.onClick.RemoveAllListeners();
_beginExerciseButton.onClick.RemoveAllListeners();
}
/// <summary>
/// Returns the panel to its initial state: no type selected, any visible download stopped, and the
/// panel hidden.
/// </summary>
public void SetDafaultState()
{
for (int i = 0; i < _quuestionButtons.Length; i++)
{
_quuestionButtons[i].UnSelect();
}
_playTypeLists.Clear();
StopDownload();
gameObject.SetActive(false);
}
public void SetClickLastCallback(Action callback)
{
_clickLastCallback = callback;
}
private void OnClickLastButton()
{
_clickLastCallback?.Invoke();
}
/// <summary>
/// Builds the item list from the selected play types, with a separate draw rule for one, two or
/// three types, then picks the words for the review.
/// </summary>
private void DrawTrainItem(TrainAutoData autoData)
{
// 以外在玩法作为优先
var playListTemp = new List<PlayType>();
playListTemp.AddRange(_playTypeLists);
// 全选全不选随机到问题
if (playListTemp.Count == 0)
{
playListTemp.Add(PlayType.Listen);
playListTemp.Add(PlayType.Look);
playListTemp.Add(PlayType.WordGroup);
}
// 抽取训练
List<TrainingItemType> items = null;
int index = 0;
// One type: draw up to five items, shuffle them, and take three, wrapping round when fewer came
// back; with two items the picks are items[0], items[1], items[0]. The first two get 5 as the
// second argument and the third gets 4.
if (playListTemp.Count == 1)
{
// 抽取5个不重复题目
items = _trainingProxy.GetTrainingItemByPlayTypeAndCount(
playListTemp[0], 5);
int lenth = items.Count;
if (lenth > 1)
{
ChineseCharacterUtility.OutOfOrder(items);
}
index = 0;
// The lenth > 0 check leaves the list empty when no items are returned.
for (int i = 0; i < 3 && lenth > 0; i++)
{
if (index >= lenth)
{
index = index - lenth;
}
autoData.autoTrainingItems.Add(new TrainAutoItemData(items[index],
(i < 2) ? 5 : 4));
index++;
}
}
else if (playListTemp.Count == 2)
{
// Two types: up to two random items per type, each removed after use so it is not picked twice
// from one fetch; the first gets 4 and the second 3. When the fetched list runs out before the
// second pick, the same type is fetched again.
for (int i = 0; i < playListTemp.Count; i++)
{
for (int j = 0; j < 2; j++)
{
// 调用剩余数据或者最大数据
if (items == null || items.Count == 0)
{
items = _trainingProxy.GetTrainingItemByPlayTypeAndCount(playListTemp[i],
4);
}
// 取数
if (items.Count > 0)
{
index = UnityEngine.Random.Range(0, items.Count);
autoData.autoTrainingItems.Add(new TrainAutoItemData(items[index],
(j == 0) ? 4 : 3));
items.RemoveAt(index);
}
}
// Clearing between types makes the next type fetch its own list instead of drawing from what the
// previous type left.
if (i != (playListTemp.Count - 1))
{
items.Clear();
}
}
}
else if (playListTemp.Count == 3)
{
// Three types: one random item from each, the first type with 4 and the others with 5; a type that
// returns nothing adds no item.
for (int i = 0; i < playListTemp.Count; i++)
{
items = _trainingProxy.GetTrainingItemByPlayTypeAndCount(playListTemp[i], 5);
if (items.Count > 0)
{
autoData.autoTrainingItems.Add(new TrainAutoItemData(items[UnityEngine.Random.Range(0, items.Count)],
(i == 0) ? 4 : 5));
}
}
}
// 选择文字
var wordProxy = AppCore.Facade.GetProxy<TrainAutoProxy>("TrainAutoProxy");
var words = new List<string>();
words.AddRange(wordProxy.SelectedWords);
// Selected words come first; if there are fewer than four, learned words and then package words
// are added without duplicates. Each loop stops once the count passes four, so two selected words
// plus four new learned words end at five.
if (words.Count < 4)
{
var list = AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy").LearnedWords;
if (list.Count > 0)
{
if (list.Count > 4)
{
// Keeps only the last four learned words; ten entries lose the first six.
list.RemoveRange(0, list.Count - 4);
}
ChineseCharacterUtility.OutOfOrder(list);
for (int i = 0; i < list.Count; i++)
{
if (!words.Contains(list[i]))
{
words.Add(list[i]);
}
if (words.Count > 4)
{
break;
}
}
}
if (words.Count < 4)
{
list = new List<string>();
list.AddRange(AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy").GetWordsInPackage());
for (int i = 0; i < list.Count; i++)
{
if (!words.Contains(list[i]))
{
words.Add(list[i]);
}
if (words.Count > 4)
{
break;
}
}
}
}
autoData.SetData(words);
// Debug builds and the editor log each drawn item type with its words.
if (Sys.Info.IsDebugBuild || Application.isEditor)
{
string content = string.Empty;
for (int i = 0; i < autoData.autoTrainingItems.Count; i++)
{
content += string.Format("{0}:", autoData.autoTrainingItems[i].itemType);
for (int j = 0; j < autoData.autoTrainingItems[i].words.Length; j++)
{
content += autoData.autoTrainingItems[i].words[j];
}
content += "\n";
}
XPI.Log.Info("自选结果" + content, Color.green);
}
}
/// <summary>
/// Collects the segment names for all drawn item types and words and stores them in _segments. If
/// none need updating, the review starts at once; otherwise entry waits for the download to finish.
/// </summary>
private void DownloadItem(TrainAutoData autoData)
{
var allSegment = new List<string>();
var itemType = new List<TrainingItemType>();
var words = new List<string>();
for (int i = 0; i < autoData.autoTrainingItems.Count; i++)
{
itemType.Add(autoData.autoTrainingItems[i].itemType);
words.AddRange(autoData.autoTrainingItems[i].words);
}
var proxy = AppCore.Facade.GetProxy<SegmentProxy>("SegmentProxy");
allSegment.AddRange(proxy.GetSpriteTrainSegmentName(itemType.ToArray()));
allSegment.AddRange(proxy.GetWordSegmentName(words.ToArray(), false));
var isNeed = _downloadProxy.CheckNeedUpdateSegmentAll(allSegment, true);
_segments = allSegment.ToArray();
// 下载
if (isNeed)
{
// The network check gets a callback that sends a verification request with the total segment size,
// and a true result starts the download right away. Either way this returns without entering,
// because entry happens on download completion.
var isNet = _networkStatusProxy.DownloadNetworkCheck(_segments, () =>
{
long size = _downloadProxy.GetSegmentSize(_segments);
AppCore.Facade.SendNotification("appcmd_open_download_verification", "trainmodulecmds_auto_download_verify", size);
});
if (isNet)
{
StartDownload();
}
return;
}
EnterItem();
}
/// <summary>
/// VIP users see neither tip; others get _isFree from the key proxy and see the free tip or the VIP
/// tip.
/// </summary>
private void RefreshEnterState()
{
_isFree = true;
_freeTip.SetActive(false);
_vipTip.SetActive(false);
if (_gameProxy.IsVip())
{
return;
}
_isFree = _gameProxy.KeyProxy.GetSelfTrainTimes();
_freeTip.SetActive(_isFree);
_vipTip.SetActive(!_isFree);
}
private void OnClickBeginExerciseButton()
{
// Ignores clicks within half a second of the last accepted one.
if (Time.realtimeSinceStartup - _lastClickTime < 0.5f)
{
return;
}
_lastClickTime = Time.realtimeSinceStartup;
if (!_gameProxy.IsVip() && !_isFree)
{
AppCore.Facade.SendNotification("trainmodulecmds_require_vip", PopUpType.汉字复习_自选复习);
return;
}
// A visible download area means a download is running, so another start is ignored.
if (downloadObj.activeSelf == true)
{
return;
}
// A fresh TrainAutoData replaces the old one before drawing; EnterItem later reads its current
// item.
_trainingProxy.autoData = new TrainAutoData();
// 抽取实例包
DrawTrainItem(_trainingProxy.autoData);
// 下载
DownloadItem(_trainingProxy.autoData);
_sharjahProxy.SendReviewLoss(SharjahEventProxy.AutoReivewLink.选字, true);
}
public void StartDownload()
{
// Preinstall builds download through GlobalEventProxy with StopDownload passed as a callback;
// other builds use the panel's own progress UI.
if (ChineseCharacterUtility.IsPreinstall())
{
AppCore.Facade.GetProxy<GlobalEventProxy>("GlobalEventProxy").DownloadSegment(_segments,
OnFinishDownload, null, StopDownload);
}
else
{
NormalStartDownload();
}
_downloadTime = ChineseCharacterUtility.ConvertDateTimeInt(ChineseCharacterUtility.GetCurrentTime());
_sharjahProxy.SendStartDownload(SharjahEventProxy.DownloadModule.汉字复习, SharjahEventProxy.DownloadTimingType.手动下载);
}
private void NormalStartDownload()
{
// Shows the waiting state first; SetFillValue switches to the fill bar on the first positive
// progress.
downloadObj.SetActive(true);
_downloadFillObj.SetActive(false);
_waitDownloadObj.SetActive(true);
_downloadWidget.Init(_segments, null, SetFillValue, OnFinishDownload);
AppCore.Facade.SendNotification("segmentdownloadmanagecmds_download_segment", _segments);
}
private void OnClickTypeButton(QuestionTypeButtonWidget button)
{
// A selected button toggles off. Selecting a fourth type is refused with a toast, shown at most
// once per two seconds.
if (button.IsSelected == true)
{
button.IsSelected = false;
_playTypeLists.Remove(button.buttonPlayType);
}
else if (_playTypeLists.Count >= 3)
{
if (Time.realtimeSinceStartup - _showWordTip < 2f)
{
return;
}
_showWordTip = Time.realtimeSinceStartup;
AppCore.Facade.SendNotification("appcmd_skip_show_toast",
string.Format(AppCore.GetText("400001").Replace("字", ""), 3));
}
else
{
button.IsSelected = true;
_playTypeLists.Add(button.buttonPlayType);
}
}
private void SetFillValue(float value)
{
// 限制一下最大值
if (value > 1)
{
value = 1;
}
if (value <= 0)
{
return;
}
if (!_downloadFillObj.activeSelf)
{
_downloadFillObj.SetActive(true);
_waitDownloadObj.SetActive(false);
}
_fillImage.fillAmount = value;
// The percent is floored and capped at 99, so 0.995 and 1.0 both show 99%; on completion the area
// is hidden rather than showing 100.
_value = Mathf.FloorToInt(value * 100);
if (_value > 99)
{
_value = 99;
}
_fillText.text = string.Format("{0}%", _value);
}
private void OnFinishDownload(Exception exception)
{
// On the normal path an inactive download area means StopDownload already ran, so the callback is
// dropped. The preinstall path does not show that area, so its callbacks are always handled.
if (!ChineseCharacterUtility.IsPreinstall() && downloadObj.activeSelf == false)
{
return;
}
if (exception == null)
{
DownloadSuccess();
}
else
{
DownloadFail(exception);
}
downloadObj.SetActive(false);
_segments = null;
}
public void StopDownload()
{
// Does nothing unless the download area is visible; the widget's callbacks are cleared only while
// segments are set.
if (downloadObj.activeSelf == false)
{
return;
}
downloadObj.SetActive(false);
if (_segments != null)
{
_downloadWidget?.ClearCallback();
}
}
private void DownloadSuccess()
{
EnterItem();
_sharjahProxy.SendFinishDownload(SharjahEventProxy.DownloadModule.汉字复习, SharjahEventProxy.DownloadTimingType.手动下载,
SharjahEventProxy.DownloadResult.成功, ChineseCharacterUtility.ConvertDateTimeInt(ChineseCharacterUtility.GetCurrentTime()) - _downloadTime);
}
private void DownloadFail(Exception exception)
{
// A disconnected network gets a generic toast. Any other failure stops the tip audio, shows a tip
// when one exists for the exception, and logs the message.
if (_networkStatusProxy.CurrentStatus == NetworkStatusProxy.NetworkStatus.Disconnected)
{
AppCore.Facade.SendNotification("appcmd_skip_show_toast", AppCore.GetText("100003"));
}
else
{
AppCore.Facade.SendNotification("segmentdownloadmanagecmds_stop_tip_audio");
string tip = ChineseCharacterUtility.GetDownloadExTip(exception);
if (tip != null)
{
AppCore.Facade.SendNotification("appcmd_skip_show_toast", tip);
}
XPI.Log.Error(exception.Message);
}
_sharjahProxy.SendFinishDownload(SharjahEventProxy.DownloadModule.汉字复习, SharjahEventProxy.DownloadTimingType.手动下载,
SharjahEventProxy.DownloadResult.失败, ChineseCharacterUtility.ConvertDateTimeInt(ChineseCharacterUtility.GetCurrentTime()) - _downloadTime, exception.Message);
}
private void EnterItem()
{
// The use is saved before the entry guard, so it is saved even when an entry is already under way.
if (!_gameProxy.IsVip())
{
_gameProxy.KeyProxy.SaveSelfTrainTimes();
}
var moduleProxy = AppCore.Facade.GetProxy<TrainModuleProxy>("TrainModuleProxy");
// isEnter blocks a second entry until the scene callback clears it and closes the mask.
if (moduleProxy.isEnter)
{
return;
}
moduleProxy.isEnter = true;
moduleProxy.OpenMask();
AppCore.Facade.SendNotification("trainmodulecmds_stop_download");
_trainingProxy.AutoEnterTrainScene(_trainingProxy.autoData.GetCurrentItem(), () =>
{
moduleProxy.isEnter = false;
moduleProxy.CloseMask();
});
}
protected override void InitFinder()
{
// Initialize uses the two buttons and RefreshEnterState uses the tips, so these lookups have to be
// done before either runs.
_lastButton = BaseView.FindObject("上一步", this.transform).GetComponent<Button>();
_beginExerciseButton = BaseView.FindObject("开始练习", this.transform).GetComponent<Button>();
_freeTip = BaseView.FindObject("开始练习/Free", this.transform);
_vipTip = BaseView.FindObject("开始练习/SVIP", this.transform);
downloadObj = BaseView.FindObject("下载部分", this.transform);
_waitDownloadObj = BaseView.FindObject("等待", downloadObj.transform);
_downloadFillObj = BaseView.FindObject("下载进度", downloadObj.transform);
_fillImage = BaseView.FindObject("Fill", _downloadFillObj.transform).GetComponent<Image>();
_fillText = BaseView.FindObject("Text", _downloadFillObj.transform).GetComponent<TMP_Text>();
}
protected AutoQuestionPanelWidget(Transform transform) : base(transform)
{
}
}
}
