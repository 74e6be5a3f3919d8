/*
 * Drives one mixed-practice tile from setup to launch. Init picks the tile state: locked unless
 * the unit is free or the user is VIP; waiting for download when its segments or the base assets
 * are missing; otherwise normal. Along the way it collects the segment names to download. A click
 * scales the tile and calls EnterTraining, which is guarded by the module's isEnter flag.
 * EnterUnitItem then shows a mask, plays the unit's title voice, waits for its length, and hands
 * training words to the matching game proxy, whose completion callback closes the mask.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using static XPI.Aud;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.TrainModule
{
    /// <summary>
    /// Tile for one mixed-practice game. Games in the range 救小滴答..躲避小熊 go through the old-word
    /// review flow; every other type goes through the unit-test flow with scene types from
    /// TrainingProxy.
    /// </summary>
    public class TrUnitItemWidget : TrItemBaseWidget
    {
        public RoomStageTrainType UnitType => _unitType;

        private RoomStageTrainType _unitType;

        /// <summary>
        /// Filled only in Init for unlocked units outside the old-word range; EnterUnitItem reads
        /// it for those same units.
        /// </summary>
        private List<SceneType> _sceneTypes;
        
        private TrainingProxy _proxy;

        protected  TrUnitItemWidget(Transform transform) : base(transform)
        {
            
        }

        protected override void Initialize()
        {
            base.Initialize();
            _proxy = AppCore.Facade.GetProxy<TrainingProxy>("TrainingProxy");
        }

        // 初始化方法
        public void Init(RoomStageTrainType itemType, SpriteRoomTrainingType type)
        {
            _unitType = itemType;
            _downloadData.downItemName = itemType.ToString();
            _downloadData.type = type;
            if (_proxy.IsRoomUnitItemFree(_unitType) || _moduleProxy.isVip)
            {
                var segProxy = AppCore.Facade.GetProxy<SegmentProxy>("SegmentProxy");
                // The range check relies on the declared order of RoomStageTrainType. Enum.Parse
                // then requires the same member name to exist in OldWordGameType and throws if it
                // does not.
                if (itemType >= RoomStageTrainType.救小滴答 && itemType <= RoomStageTrainType.躲避小熊)
                {
                    _downloadData.segNames.AddRange(segProxy.GetOldReviewSeg((OldWordGameType)Enum.Parse(typeof(OldWordGameType), itemType.ToString()), false));
                }
                else
                {
                    // Each scene type adds its own catalog paths, so a unit mapped to several
                    // scenes downloads all of them even though only one is played per entry.
                    _sceneTypes = _proxy.GetUnitTestSceneTypes(_unitType);
                    for (int i = 0; i < _sceneTypes.Count; i++)
                    {
                        _downloadData.segNames.AddRange(segProxy.GetUnitTestingCatalogPath(_sceneTypes[i], false));
                    }
                }
                // The tile enters the download state if either this unit's segments or the
                // module's base assets are missing.
                if (!_downloadData.IsDownload() || !_moduleProxy.IsDownloadBaseAsset)
                {
                    _state = ItemState.待下载;
                    DownloadPartInit();
                }
                else
                {
                    _state = ItemState.Normal;
                }
            }
            else
            {
                _state = ItemState.未解锁;
            }
            // Name and icon are applied in every state, including locked.
            SetState();
            SetName(_unitType.ToString());
            LoadIconPic(GetUnitPicPath(_unitType));
        }

        public void AutoClick()
        {
            EnterTraining();
        }

        protected override void ClickItemOnNormal()
        {
            base.ClickItemOnNormal();
            // EnterTraining runs only after the 0.2 s scale-down completes. SetLink ties the tween
            // to the GameObject, so it is killed if the object is destroyed first.
            transform.DOScale(0.9f, 0.2f).SetEase(_clickCurve).SetLink(gameObject).OnComplete(EnterTraining);
        }
        
        protected override async void LoadIconPic(string path)
        {
            if (!string.IsNullOrEmpty(path))
            {
                var iconRes = await AppCore.Res.LoadAsync<Sprite>(path,Token);

                if (IsDisposed)
                {
                    return;
                }
                // The notification carries the path and is sent even when the load returns null.
                // It is skipped for empty paths and after disposal.
                AppCore.Facade.SendNotification("trainmodulecmds_exercise_page_load_finish", path);

                if (iconRes != null)
                {
                    _iconImage.sprite = iconRes.Result;
                }
            }
        }
        protected override void EnterTraining()
        {
            // A tap or AutoClick is ignored while the module's isEnter flag is set.
            if (_moduleProxy.isEnter)
            {
                return;
            }
            base.EnterTraining();
            EnterUnitItem(_moduleProxy.GetUnitTitleVociePath(_unitType));
        }

        /// <summary>
        /// Maps each of the twelve unit types to its icon. Some file names differ from the enum
        /// names: 救小滴答 uses 救小嘀嗒.png, 跳沙地 uses 跳沙坑.png, and 冰淇淋机 uses 冰淇淋.png. Unlisted types
        /// return null, which LoadIconPic treats as no icon.
        /// </summary>
        public string GetUnitPicPath(RoomStageTrainType type)
        {
            if (type == RoomStageTrainType.打地精)
            {
                return "trainmodule.seg/ui/itemicon/打地精.png";
            }
            else if (type == RoomStageTrainType.烤串)
            {
                return "trainmodule.seg/ui/itemicon/烤串.png";
            }
            else if (type == RoomStageTrainType.射击)
            {
                return "trainmodule.seg/ui/itemicon/射击.png";
            }
            else if (type == RoomStageTrainType.找食物)
            {
                return "trainmodule.seg/ui/itemicon/找食物.png";
            }
            else if (type == RoomStageTrainType.钓鱼)
            {
                return "trainmodule.seg/ui/itemicon/钓鱼.png";
            }
            else if (type == RoomStageTrainType.救小滴答)
            {
                return "trainmodule.seg/ui/itemicon/救小嘀嗒.png";
            }
            else if (type == RoomStageTrainType.爬梯踩怪)
            {
                return "trainmodule.seg/ui/itemicon/爬梯踩怪.png";
            }
            else if (type == RoomStageTrainType.跳沙地)
            {
                return "trainmodule.seg/ui/itemicon/跳沙坑.png";
            }
            else if (type == RoomStageTrainType.躲避小熊)
            {
                return "trainmodule.seg/ui/itemicon/躲避小熊.png";
            }
            else if (type == RoomStageTrainType.冰淇淋机)
            {
                return "trainmodule.seg/ui/itemicon/冰淇淋.png";
            }
            else if (type == RoomStageTrainType.极速飞车)
            {
                return "trainmodule.seg/ui/itemicon/极速飞车.png";
            }
            else if (type == RoomStageTrainType.海底抓鱼)
            {
                return "trainmodule.seg/ui/itemicon/海底抓鱼.png";
            }

            return null;
        }
        
        public async void EnterUnitItem(string path)
        {
            // The mask stays open until a game proxy invokes one of the completion callbacks
            // below.
            AppCore.Facade.SendNotification("appcmd_open_mask_ui");
            if (!string.IsNullOrEmpty(path))
            {
                var info = await Audio.Voice.PlayAsync(path, Token);
                if (IsDisposed)
                {
                    return;
                }
                // Waits out the voice's full length. Cancellation is suppressed, so disposal falls
                // through to the IsDisposed check instead of throwing.
                await UniTask.Delay(TimeSpan.FromSeconds(info.Length),false, PlayerLoopTiming.Update, Token).SuppressCancellationThrow();
                if (IsDisposed)
                {
                    return;
                }
            }
            if (_unitType >= RoomStageTrainType.救小滴答 && _unitType <= RoomStageTrainType.躲避小熊)
            {
                // Both branches set six questions before SetRoomTrainWords and then read
                // trainWords.
                _proxy.questionCount = 6;
                _proxy.SetRoomTrainWords();
                AppCore.Facade.GetProxy<OldWordReviewCommonProxy>("OldWordReviewCommonProxy").EnterFromTrainRoom((OldWordGameType)Enum.Parse(typeof(OldWordGameType), _unitType.ToString()),_proxy.trainWords.ToArray(),() =>
                {
                    AppCore.Facade.SendNotification("appcmd_close_mask_ui");
                });
            }
            else
            {
                SceneType sceneType;
                // With several scene types, one is picked at random. The int overload of
                // Random.Range excludes its upper bound, so Count 3 yields index 0, 1 or 2.
                if (_sceneTypes.Count > 1)
                {
                    sceneType = _sceneTypes[UnityEngine.Random.Range(0, _sceneTypes.Count)];
                }
                else
                {
                    sceneType = _sceneTypes[0];
                }
                _proxy.questionCount = 6;
                _proxy.SetRoomTrainWords();
                var words = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").GetWordsData(_proxy.trainWords.ToArray());
                // Here trainWords is cleared after conversion to word data. The old-word branch
                // passes an array copy and leaves the list unchanged.
                _proxy.trainWords.Clear();
                AppCore.Facade.GetProxy<UnitTestingCommonProxy>("UnitTestingCommonProxy").EnterFromTrainRoom(sceneType, words , () =>
                {
                    AppCore.Facade.SendNotification("appcmd_close_mask_ui");
                });
            }
        }
        
    }
}
