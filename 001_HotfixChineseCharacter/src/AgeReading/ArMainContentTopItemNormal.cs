/*
 * Drives one top reward card: fills title, keyword, VIP badge and download state from a course
 * reward, loads its cover once, and plays the new-reward presentation. For a new card, InitData
 * hides the card's Image, remembers its original parent and a placeholder object, and sends a
 * notification carrying the card. ShowNewState then lifts its canvases over other content and
 * starts the idle effect; afterwards either ShowNewMove flies it into the placeholder slot and
 * restores normal sorting, or FlyToTarget shrinks it toward another transform and hides it.
 * _currentNewShowIndex keeps the given index until the move finishes.
 */
using System;
using static Hotfix.Audio;
using Babybus.CodingTools;
using Cysharp.Threading.Tasks;
using Cysharp.Threading.Tasks.CompilerServices;
using DG.Tweening;
using RenderHeads.Media.AVProVideo;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using XPI;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public class ArMainContentTopItemNormal: ArMainContentItemWidget
    {
        private string _keyWord;
        private Transform _oriParent;
        private GameObject _tempNewObj;
        private string _exRewardKeyPriceInfo;
        
        private GameObject _showIdleEffect;
        private GameObject _showMoveEffect;
        private GameObject _showMoveEndEffect;
        
        private bool _hasInit;
        
        private int _currentNewShowIndex = -1;
        private TMP_Text _titleText;
        private RectTransform _keyWordParentRect;
        private TMP_Text _keyWordText;
        private GameObject _vip;

        /// <summary>
        /// Relies on the text and VIP fields found in InitFinder. Card data is filled only when
        /// ExRewardType parses to a PlayModuleType; otherwise the error is logged and the card
        /// still shows its normal image, with no title or download state.
        /// </summary>
        public void InitData(CourseRewardData courseRewardData, bool isNew = false, int index = 0)
        {
            _readData = new ReadHistoryData();
            if (Enum.TryParse(courseRewardData.ExRewardType, out AgeReadingProxy.PlayModuleType playModuleType))
            {
                _readData.playModuleType = playModuleType;
                _readData.title = courseRewardData.ExRewardName;
                _readData.compositionId = courseRewardData.ExRewardId;
                _readData.albumId = courseRewardData.ExRewardAlbumId;
                _readData.albumName = courseRewardData.ExRewardAlbumName;
                _readData.coverPath = courseRewardData.ExRewardKeyPicture;
                _readData.isVip = courseRewardData.CheckIsVip();
                _exRewardKeyPriceInfo = courseRewardData.ExRewardKeyPriceInfo;
            
                //处理文字尾部文字包含 ...
                string shortName = _readData.title;
                // Titles over eight characters are cut to eight plus an ellipsis, e.g. a
                // ten-character title keeps its first eight followed by "...".
                if (_readData.title.Length > 8)
                {
                    shortName = shortName.Substring(0, 8);
                    shortName += "...";
                }
                
                _titleText.text = shortName;
                _keyWordText.text = "关键字 | " + courseRewardData.ExRewardKeyWord;

                // The badge shows for a VIP reward when no proxy is available and the price info
                // is not "免费", or when the proxy reports the album needs VIP; in any other case
                // _vip keeps its existing active state.
                if (_readData.isVip)
                {
                    if (AgeReadingProxy == null)
                    {
                        if (_exRewardKeyPriceInfo != "免费")
                        {
                            _vip.SetActive(true);
                        }
                    }
                    else if(AgeReadingProxy.CheckIsNeedVipFromAllFreeAlbum(_readData.albumId))
                    {
                        _vip.SetActive(true);
                    }
                }
                
                // A new card hides its own Image until ShowNewMove re-enables it; GetParent,
                // GetNewShowIndex, SetTempObjShow and ShowNewMove depend on the values set here.
                if (isNew)
                {
                    gameObject.GetComponent<Image>().enabled = false;
                    _tempNewObj = FindObject("占位对象", transform);
                    _oriParent = transform.parent;
                    _currentNewShowIndex = index;
                    AppCore.Facade.SendNotification("armainpanelcmds_add_show_new_item", this);
                }
                
                CheckIsNeedDownload();
            }
            else
            {
                Log.Error($"{courseRewardData.ExRewardType} 类型出错 检查");
            }

            FindObject("普通图", transform).SetActive(true);
            _ageReadFrom = SharjahEventProxy.AgeReadFrom.首页推荐;
        }

        protected override void SetDownloadState(bool isDownload)
        {
            // The download widget is created once; on later calls it is removed from the download
            // control for the current age type before being reinitialised.
            if(_picBookDownloadShowWidget == null)
            {
                _picBookDownloadShowWidget = AddWidget<ARMainPanelPicBookDownloadShowWidget>(FindObject("ARDownload_TopNormal", transform).transform);
            }
            else
            {
                AgeReadingProxy.DownloadControl.RemovePicBookDownloadShow(_picBookDownloadShowWidget, AgeReadingProxy.GetCurrentAgeType());
            }
            
            _picBookDownloadShowWidget.InitData(_readData, AgeReadingProxy.ModeFrom.首页推荐);
            if (isDownload)
            {
                _picBookDownloadShowWidget.SetCompleteDownload();
            }
            else
            {
                _picBookDownloadShowWidget.SetPrepareDownloadState(RemoveDownloadShowWidgetCallback, AgeReadingProxy.GetCurrentAgeType());
            }
        }

        //获取父节点
        public RectTransform GetParent()
        {
            // Only valid for a card initialised with isNew, since _oriParent is set nowhere else.
            return _oriParent.GetComponent<RectTransform>();
        }

        //获取排序 ，按照排序显示到父节点
        public int GetNewShowIndex()
        {
            return _currentNewShowIndex;
        }
        
        public void SetTempObjShow()
        {
            //设置占位对象
            _tempNewObj.transform.SetParent(_oriParent);
            // The placeholder goes under the original parent at index + 1, e.g. index 2 puts it at
            // sibling 3; ShowNewMove later flies to its position and destroys it.
            _tempNewObj.transform.SetSiblingIndex(_currentNewShowIndex+1);
        }

        public void SetLayOut()
        {
            //显示普通图
            Canvas canvas = FindObject("普通图", transform).GetComponent<Canvas>();
            // Override sorting on "Window Layer" orders the parts: effects holder at 1, both
            // images at 2 and the notice board at 3, so the board draws over the images and the
            // effects under them.
            canvas.overrideSorting = true;
            canvas.sortingLayerName = "Window Layer";
            canvas.sortingOrder = 2;
            //显示缺省图
            Canvas defaultCanvas = FindObject("缺省图", transform).GetComponent<Canvas>();
            defaultCanvas.overrideSorting = true;
            defaultCanvas.sortingLayerName = "Window Layer";
            defaultCanvas.sortingOrder = 2;
            //说明底板
            Canvas noticeBoardCanvas = FindObject("说明底板", transform).GetComponent<Canvas>();
            noticeBoardCanvas.overrideSorting = true;
            noticeBoardCanvas.sortingLayerName = "Window Layer";
            noticeBoardCanvas.sortingOrder = 3;
            
            SortingGroup sortingGroup = FindObject("奖励物展示特效_Holder", transform).AddComponent<SortingGroup>();
            sortingGroup.sortingLayerName = "Window Layer";
            sortingGroup.sortingOrder = 1;
        }

        /// <summary>
        /// Shrinks the card to 0.9 and turns override sorting on for the image, board and VIP
        /// canvases so they draw above the panel; it also sets _showIdleEffect, which ShowNewMove
        /// and FlyToTarget use.
        /// </summary>
        public void ShowNewState()
        {
            transform.localScale = Vector3.one*0.9f;
            
            //说明底板
            FindObject("说明底板", transform).GetComponent<Canvas>().overrideSorting = true;
            //显示缺省图
            FindObject("缺省图", transform).GetComponent<Canvas>().overrideSorting = true;
            //显示普通图
            FindObject("普通图", transform).GetComponent<Canvas>().overrideSorting = true;
            //vip
            _vip.GetComponent<Canvas>().overrideSorting = true;

            _showIdleEffect = FindObject("奖励物展示特效_Holder", transform);
            App.Main.EffectManager.ShowHolders(_showIdleEffect.name, _showIdleEffect);
            _showIdleEffect.SetActive(true);
            Sound.Play("agereading.seg/audio/sound/sfxcgtz01017.ogg");
        }

        public void ShowNewMove(Action action = null)
        {
            _showIdleEffect.SetActive(false);

            _showMoveEffect = FindObject("拖尾飞入特效_Holder", transform);
            App.Main.EffectManager.ShowHolders(_showMoveEffect.name, _showMoveEffect);
            _showMoveEffect.SetActive(true);

            // Scale pulse: up to 1.2 over 0.15 s, then back to 1 over 0.1 s; SetLink ties each
            // tween to the card's GameObject so it is killed if the object is destroyed.
            transform.DOScale(1.2f, 0.15f).SetLink(this.gameObject).OnComplete(() =>
            {
                transform.DOScale(1f, 0.1f).SetLink(this.gameObject);
            }); 
            Sound.Play("agereading.seg/audio/sound/sfxcgtz01018.ogg");

            
            CurveMover.Move(gameObject, _tempNewObj.transform.position, 0.25f, () =>
            {
                // Leaving the new-show sequence: the index is cleared so later loads stop forcing
                // the image canvas on top, and sorting returns to normal hierarchy order.
                _currentNewShowIndex = -1;
                _showMoveEffect.SetActive(false);
                
                _showMoveEndEffect = FindObject("飞到反馈_Holder", transform);
                App.Main.EffectManager.ShowHolders(_showMoveEndEffect.name, _showMoveEndEffect);
                _showMoveEndEffect.SetActive(true);
                FindObject("普通图", transform).GetComponent<Canvas>().overrideSorting = false;
                FindObject("缺省图", transform).GetComponent<Canvas>().overrideSorting = false;
                FindObject("说明底板", transform).GetComponent<Canvas>().overrideSorting = false;
                _vip.GetComponent<Canvas>().overrideSorting = false;

                // The arrival effect is hidden after 2 s by a scene timeout, independent of the
                // code that follows.
                SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () => { _showMoveEndEffect.SetActive(false); },
                    2f, true);

                // The card returns to the original parent as its last child, and the placeholder
                // is destroyed before the caller's action runs.
                transform.SetParent(_oriParent);
                UnityEngine.Object.Destroy(_tempNewObj);
                
                action?.Invoke();
                gameObject.GetComponent<Image>().enabled = true;
                
            }, 0.5f, ignoreTimeScale: false);
        }

        public void FlyToTarget(Transform target, Action action = null)
        {
            // The idle effect is hidden before the null check, so a null target only stops the
            // effect and neither the flight nor the action runs.
            App.Main.EffectManager.HideHolders(_showIdleEffect.name, _showIdleEffect);
            if (target == null)
            {
                return;
            }
            _showMoveEffect = FindObject("拖尾飞入特效_Holder", transform);
            App.Main.EffectManager.ShowHolders(_showMoveEffect.name, _showMoveEffect);
            _showMoveEffect.SetActive(true);
            
            // Shrinks to 0.3 while curving toward the target with an upward direction over 0.5 s;
            // on arrival the card is deactivated and the action runs.
            transform.DOScale(0.3f, 0.5f).SetLink(this.gameObject);
            CurveMover.Move(gameObject, target.position, Vector3.up, 0.5f, () =>
            {
                gameObject.SetActive(false);
                action?.Invoke();
            }, 0.5f, ignoreTimeScale: false);
        }

        public override async UniTask LoadContentItem()
        {
            // _hasInit is set before the await, so any later call returns at once, even if the
            // cover load was cancelled or gave no texture.
            if (_hasInit)
            {
                return;
            }
            _hasInit = true;
            GameObject typeObj = null;
            // The cover sits under a per-type subtree: 音频 and 绘本 have their own, all other types
            // share 普通图/其他.
            switch (_readData.playModuleType)
            {
                case AgeReadingProxy.PlayModuleType.音频:
                    typeObj = FindObject("普通图/音频", transform);
                    break;
                case AgeReadingProxy.PlayModuleType.绘本:
                    typeObj = FindObject("普通图/绘本", transform);
                    break;
                default:
                    typeObj = FindObject("普通图/其他", transform);
                    break;
            }
            
            _coverImage = FindObject("Mask/封面", typeObj.transform).GetComponent<RawImage>();
            (bool result,Texture2D texture2D) = await AppCore.Facade.GetProxy<AgeReadingCommonProxy>().LoadServerTexture(_readData.coverPath, _readData.title)
                .SuppressCancellationThrow();
            // SuppressCancellationThrow yields a cancelled flag instead of throwing, so result
            // true means cancelled; in that case the card keeps showing 缺省图.
            if(IsDisposed|| result || texture2D == null)
            {
                return;
            }
            _coverImage.texture = texture2D;
            _coverImage.SetNativeSize();
            Vector2 fSize = _coverImage.transform.parent.GetComponent<RectTransform>().sizeDelta;
            AppCore.Facade.GetProxy<AgeReadingCommonProxy>().AdaptTextureSize(_coverImage, fSize.x, fSize.y);
            _coverImage.gameObject.SetActive(true);
            typeObj.SetActive(true);

            // While still in the new-show sequence, the image canvas keeps override sorting so it
            // stays above the panel.
            if (_currentNewShowIndex != -1)
            {
                FindObject("普通图", transform).GetComponent<Canvas>().overrideSorting = true;
            }

            FindObject("缺省图", transform).SetActive(false);

        }

        protected override void ClickSuccessCallback()
        {
            base.ClickSuccessCallback();

            // Records on the shared proxy that this click came from the top section.
            AgeReadingProxy.isFromTopPush = true;
        }

        #region ILRuntime构造方法

        protected ArMainContentTopItemNormal(Transform transform) : base(transform)
        {
        }

        #endregion

        protected override void InitFinder()
        {
            base.InitFinder();
            _titleText = FindObject("说明底板/标题", transform).GetComponent<TMP_Text>();
            _keyWordParentRect = FindObject("说明底板/考察字底板", transform).GetComponent<RectTransform>();
            _keyWordText = FindObject("说明底板/考察字底板/考察字", transform).GetComponent<TMP_Text>();
            _vip = FindObject("SVIP", transform);
        }

    }

}
