/*
 * Provides the shared base for training list items: finding the child UI, holding a state and the
 * download data, and handling clicks. InitFinder must run before Initialize, because Initialize
 * uses the button and the download data that InitFinder creates. OnClickItemButton sends each
 * click to an overridable handler chosen by the state. SetState shows the indicator that fits the
 * state. When a download finishes, the callback marks the item Normal and sets a flag on the
 * shared proxy. That flag changes what later items add in DownloadPartInit.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.R.Main.TrainModule;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.TrainModule
{
    public class TrItemBaseWidget : BaseWidget
    {
        public const string AB = "trainmodule.seg/prefab/trcontentitem.prefab";
        protected Image _iconImage;

        protected TMP_Text _nameText;
        protected ItemState _state;
        protected GameObject _lockPart;
        protected GameObject _flowerObj;
        protected TrainModuleProxy _moduleProxy;
        protected TrainingItemDownloadData _downloadData;
        protected AnimationCurve _clickCurve;
        private Button _button;
        /// <summary>
        /// When no complex data exists, the click curve falls back to a constant curve of value 0
        /// over time 0 to 1. SetDownloadFinishState is registered here as the download data's
        /// finish callback.
        /// </summary>
        protected override void Initialize()
        {
            if (AppCore.ComplexData != null)
            {
                _clickCurve = AppCore.ComplexData.GetCurve(AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy").clickCurve);
            }
            else
            {
                _clickCurve = AnimationCurve.Constant(0, 1, 0);
            }
            _moduleProxy = AppCore.Facade.GetProxy<TrainModuleProxy>("TrainModuleProxy");
            _button.onClick.AddListener(OnClickItemButton);
            _downloadData.SetFinishCallback(SetDownloadFinishState);
        }
        
        protected override void OnDispose()
        {
            // The Unity null check also catches a destroyed object, so listener removal is skipped
            // once the GameObject is gone.
            if (gameObject == null)
                return;
            _button.onClick.RemoveAllListeners();
        }

        /// <summary>
        /// Each of the three handled states shows only its own object: the lock part, the flower or
        /// the download icon. The other two are hidden.
        /// </summary>
        protected void SetState()
        {
            _lockPart.SetActive(_state == ItemState.未解锁);
            _flowerObj.SetActive(_state == ItemState.Normal);
            _downloadData.downloadIcon.SetActive(_state == ItemState.待下载);
        }

        /// <summary>
        /// This is async void, so callers cannot await it. The notification is sent once the load
        /// returns, even when the response is null. It is skipped only when no path matches or the
        /// widget was disposed during the await.
        /// </summary>
        protected virtual async void LoadIconPic(string name)
        {
            string junPath = null;
            // This is a linear scan that keeps the first path containing the name. If nothing
            // matches, loading stops without any notification.
            var paths = trainmodule_seg.ui.itemicon.all;
            for (int i = 0; i < paths.Length; i++)
            {
                if (paths[i].Contains(name))
                {
                    junPath = paths[i];
                    break;
                }
            }

            if (junPath == null)
                return;
            var response = await AppCore.Res.LoadAsync<Sprite>(junPath, Token);
            if (IsDisposed)
                return;
            AppCore.Facade.SendNotification("trainmodulecmds_exercise_page_load_finish", junPath);
            if (response == null)
                return;
            _iconImage.sprite = response.Result;
        }

        protected void SetName(string name)
        {
            _nameText.text = name;
            transform.name = name;
            RectTransform rectTransform = _nameText.GetComponent<RectTransform>();
            // The width is 34 units per character and the height is unchanged. A three-character
            // name gets a width of 102. The GameObject is renamed too, and EnterTraining later
            // passes this name to the training proxy as tvItemName.
            rectTransform.sizeDelta = new Vector2(34 * name.Length, rectTransform.sizeDelta.y);
        }

        /// <summary>
        /// This is the finish callback registered in Initialize. Setting IsDownloadBaseAsset on the
        /// shared proxy means later DownloadPartInit calls skip adding the learned-word segments.
        /// </summary>
        protected virtual void SetDownloadFinishState()
        {
            _flowerObj.SetActive(true);
            _state = ItemState.Normal;
            _moduleProxy.IsDownloadBaseAsset = true;
        }

        private void OnClickItemButton()
        {
            // The proxy can block every click here, before the state is looked at.
            if (_moduleProxy.CanClick() == false)
                return;
            if (_state == ItemState.待下载)
            {
                ClickItemOnDownload();
            }
            else if (_state == ItemState.Normal)
            {
                ClickItemOnNormal();
            }
            else if (_state == ItemState.未解锁)
            {
                // On TV, a locked item of type 句子, 书写 or 跟读 shows the not-supported tip instead of
                // the VIP prompt.
                if (_moduleProxy.isTV)
                {
                    if (_downloadData.type == SpriteRoomTrainingType.句子 || _downloadData.type == SpriteRoomTrainingType.书写 || _downloadData.type == SpriteRoomTrainingType.跟读)
                    {
                        AppCore.Facade.SendNotification("appcmd_tv_not_support_tip");
                    }
                    else
                    {
                        ClickItemOnLock();
                    }
                }
                else
                {
                    ClickItemOnLock();
                }
            }
        }

        protected virtual void ClickItemOnDownload()
        {
            // A second tap while a download is running only plays a tip sound and does not start
            // another download.
            if (_downloadData.isDownloading)
            {
                AppCore.Facade.SendNotification("segmentdownloadmanagecmds_play_tip_audio");
                return;
            }
            AppCore.Facade.SendNotification("trainmodulecmds_start_download", _downloadData);
        }

        /// <summary>
        /// This hook is empty here. The subclasses call it and then run their own tween and entry
        /// logic.
        /// </summary>
        protected virtual void ClickItemOnNormal()
        {
            
        }

        protected virtual void ClickItemOnLock()
        {
            transform.DOScale(0.9f, 0.2f).SetEase(_clickCurve).SetLink(gameObject).OnComplete(() =>
            {
                AppCore.Facade.SendNotification("trainmodulecmds_require_vip", PopUpType.汉字复习_专题练习);
            });
        }        

        

        protected virtual void EnterTraining()
        {
            // isEnter is set first, because the subclass overrides check it to refuse any entry
            // that repeats. Any running download is stopped before the training game is entered.
            _moduleProxy.isEnter = true;
            _moduleProxy.OpenMask();
            AppCore.Facade.SendNotification("trainmodulecmds_stop_download");
            AppCore.Facade.SendNotification("trainmodulecmds_exercise_page_enter_train_game");
            AppCore.Facade.GetProxy<TrainingProxy>("TrainingProxy").tvItemName = transform.name;
        }

        protected virtual void DownloadPartInit()
        {
            // This does nothing unless the item is waiting for a download.
            if (_state != ItemState.待下载)
                return;
            // Learned-word segments are added only while the shared base assets are still missing.
            // The download material is set up after that addition.
            if (_moduleProxy.IsDownloadBaseAsset == false)
            {
                SegmentProxy segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>("SegmentProxy");
                _downloadData.segNames.AddRange(segmentProxy.GetAllLearnedWordSegmentName());
            }
            _downloadData.InitDownloadMaterial();
        }

        /// <summary>
        /// A null path, a failed load or a null clip all invoke the callback without any wait. If
        /// the widget is disposed during the load, the method returns and the callback never runs.
        /// For a clip 2.5 s long, the callback runs about 2.5 s of scaled time after playback
        /// starts.
        /// </summary>
        protected async void PlayTitle(string path,Action callback)
        {
            if (path != null)
            {
                var response = await AppCore.Res.LoadAsync<AudioClip>(path, Token);
                if (IsDisposed)
                    return;
                if (response != null && response.Result != null)
                {
                    Audio.Voice.Play(response.Result.name, response.Result);
                    await UniTask.Delay(TimeSpan.FromSeconds(response.Result.length),
                        false,
                        PlayerLoopTiming.Update).SuppressCancellationThrow();
                }
            }
            callback?.Invoke();
        }

        protected TrItemBaseWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// A new download data object is created here and given the download, wait and progress
        /// objects found under this item, so this must run before Initialize.
        /// </summary>
        protected override void InitFinder()
        {
            _iconImage = BaseView.FindObject("互动Image", transform).GetComponent<Image>();
            _nameText = BaseView.FindObject("标题/互动标题", transform).GetComponent<TMP_Text>();
            _lockPart = BaseView.FindObject("锁定", transform);
            _flowerObj = BaseView.FindObject("花", transform);
            _button = transform.GetComponent<Button>();
            _downloadData = new TrainingItemDownloadData();
            _downloadData.downloadIcon = BaseView.FindObject("下载", transform);
            _downloadData.waitIcon = BaseView.FindObject("等待", transform);
            _downloadData.fillObj = BaseView.FindObject("进度", transform);
            _downloadData.downloadFillImage = BaseView.FindObject("进度/进度", transform).GetComponent<Image>();
        }
    }
}
