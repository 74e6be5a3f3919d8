/*
 * Sets up a training-game entry from a TrainingGameInfo and controls how it enters training. Free
 * items and VIP users collect the segment names for the item type and check whether they are
 * downloaded; other users see the item locked. On TV, the types 句子, 书写 and 跟读 are refused both for
 * download and for entry. Entering plays the title voice and then asks the training proxy to open
 * the scene. The scene callback clears isEnter and closes the mask, and no other line in these
 * files clears isEnter.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.R.Main.TrainModule;
using Hotfix.ChineseCharacter.Table;
using UnityEngine;

namespace Hotfix.ChineseCharacter.TrainModule
{
    public class TrTypeItemWidget : TrItemBaseWidget
    {
        private TrainingItemType _selfTrainingItemType;
        private TrainingGameData _itemData;
        /// <summary>
        /// The game's CName is also copied into the download data.
        /// </summary>
        public string downItemName;

        protected TrTypeItemWidget(Transform transform) : base(transform)
        {
        }

        public void Init(TrainingGameInfo info, SpriteRoomTrainingType type)
        {
            _selfTrainingItemType = info.itemType;
            // The type is stored on the download data before anything else, because the TV checks
            // in the click handlers read it from there.
            _downloadData.type = type;
            _itemData = info.data;
            downItemName = info.data.CName;
            _downloadData.downItemName = downItemName;
            // A free item unlocks the entry even for a non-VIP user. Its type's segment names are
            // added before IsDownload is asked.
            if (_itemData.IsFree || _moduleProxy.isVip)
            {
                SegmentProxy segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>("SegmentProxy");
                _downloadData.segNames.AddRange(segmentProxy.GetSpriteTrainSegmentName(new[] { _selfTrainingItemType }));

                if (_downloadData.IsDownload() && _moduleProxy.IsDownloadBaseAsset)
                {
                    _state = ItemState.Normal;
                }
                else
                {
                    _state = ItemState.待下载;
                    DownloadPartInit();
                }
            }
            else
            {
                _state = ItemState.未解锁;
            }
            SetState();
            SetName(_itemData.CName);
            LoadIconPic(_itemData.CName);
        }

        /// <summary>
        /// The base adds the learned-word segments when needed and calls InitDownloadMaterial. The
        /// sprite segments already collected are appended only after that call.
        /// </summary>
        protected override void DownloadPartInit()
        {
            if (_state != ItemState.待下载)
                return;
            base.DownloadPartInit();
            SegmentProxy segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>("SegmentProxy");
            _downloadData.segNames.AddRange(segmentProxy.GetAllGotSpritSegmentNames());
        }

        /// <summary>
        /// This enters training directly. It skips CanClick, the state check, the tween and the TV
        /// type check, and is stopped only by the isEnter guard.
        /// </summary>
        public void AutoClick()
        {
            EnterTraining();
        }

        protected override void ClickItemOnDownload()
        {
            if (_moduleProxy.isTV)
            {
                if (_downloadData.type == SpriteRoomTrainingType.句子 || _downloadData.type == SpriteRoomTrainingType.书写 || _downloadData.type == SpriteRoomTrainingType.跟读)
                {
                    AppCore.Facade.SendNotification("appcmd_tv_not_support_tip");
                }
                else
                {
                    base.ClickItemOnDownload();
                }
            }
            else
            {
                base.ClickItemOnDownload();
            }
        }

        /// <summary>
        /// The TV type check runs only when the shrink tween completes, so the press animation
        /// plays even when entry is refused.
        /// </summary>
        protected override void ClickItemOnNormal()
        {
            base.ClickItemOnNormal();
            transform.DOScale(0.9f, 0.2f).SetEase(_clickCurve).SetLink(gameObject).OnComplete(() =>
            {
                if (_moduleProxy.isTV)
                {
                    if (_downloadData.type == SpriteRoomTrainingType.句子 || _downloadData.type == SpriteRoomTrainingType.书写 || _downloadData.type == SpriteRoomTrainingType.跟读)
                    {
                        AppCore.Facade.SendNotification("appcmd_tv_not_support_tip");
                    }
                    else
                    {
                        EnterTraining();
                    }
                }
                else
                {
                    EnterTraining();
                }

            });
        }

        /// <summary>
        /// The item stays marked as entering, with the mask open, until the scene callback below
        /// runs. If the widget is disposed while the voice is loading, PlayTitle never calls back,
        /// so that reset does not happen.
        /// </summary>
        protected override void EnterTraining()
        {
            if (_moduleProxy.isEnter)
                return;
            base.EnterTraining();

            TrainingProxy trainingProxy = AppCore.Facade.GetProxy<TrainingProxy>("TrainingProxy");
            PlayTitle(trainingProxy.GetTitleVoicePath(_selfTrainingItemType), () =>
            {
                trainingProxy.RoomEnterTrainScene(_selfTrainingItemType, _itemData, () =>
                {
                    _moduleProxy.isEnter = false;
                    _moduleProxy.CloseMask();
                });
            });
        }
        
    }
}
