using static Hotfix.AppCore;
using System;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 浴室--清洁用品柜里的沐浴用品. The child drags a soap or shower gel from the cabinet onto a
    /// sprite sitting in the bath tub: the sprite gets the foam of that soap's colour, the water
    /// takes the same colour and the soap keeps washing that sprite (it is registered with the tub
    /// and the sprite) until ForceStopAutoWashTool puts it back in the cabinet. A flower-priced
    /// soap is paid for on each use, like the tub's wash tools.
    /// </summary>
    public class HlHouseBathCabinetToolWidget : HlHouseToolBaseWidget
    {
        /// <summary>道具名(表格ID)</summary>
        public string toolName;
        private ToolGetType _getType;
        private int _price;
        /// <summary>是否还需要花小红花</summary>
        private bool _isLock;
        private bool _isNewGet;
        private bool _isInAutoShow;
        /// <summary>正在被这个用品自动洗澡的精灵</summary>
        private HlHouseSpriteWidget _autoSprite;
        private Action _beginDragCallback;
        private Action<string, string> _registerAutoCallback;
        private Action<string> _removeAutoCallback;

        public int Price => _price;

        protected HlHouseBathCabinetToolWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// The soap model is the last child of the slot (the cabinet puts it there, after the
        /// price tag). A tool shown as new stays hidden until ShowNew.
        /// </summary>
        public void InitToolData(string id, ToolGetType getType, int price, bool isNeedUnlock, bool isShowUnlockTip,
            Action beginDragCallback, Action<string, string> registerAutoCallback, Action<string> removeAutoCallback)
        {
            toolName = id;
            _getType = getType;
            _price = price;
            _isLock = isNeedUnlock && _getType == ToolGetType.小红花解锁;
            _isNewGet = isShowUnlockTip;
            _beginDragCallback = beginDragCallback;
            _registerAutoCallback = registerAutoCallback;
            _removeAutoCallback = removeAutoCallback;

            _dragTrans = transform.GetChild(transform.childCount - 1);
            // The input control is named after the soap, so every slot of the cabinet gets its
            // own input.
            _dragTrans.name = toolName;
            InitNormalData();
            SetInputLimit(HouseLimitAreaType.卫生间限制区);
            _dragOffset = new Vector3(-0.1f, 0.1f, 0);

            if (_isLock)
            {
                CheckFlowerIsEnough(_price);
            }

            if (_isNewGet)
            {
                _dragTrans.gameObject.SetActive(false);
            }
        }

        public void SetIsInAutoShow(bool isInAutoShow)
        {
            _isInAutoShow = isInAutoShow;
        }

        protected override void ClickDown(PointerEventData data)
        {
            if (_isInAutoShow || !CheckIsCanInteractive()) return;

            _isClicking = true;
            if (_isLock && !AppCore.Facade.GetProxy<GameProxy>("GameProxy").HlCheckFlowerIsEnough(_price))
            {
                // Without enough flowers the soap only grows a little on press; BeginDrag refuses
                // the drag.
                _dragTrans.DOKill();
                _dragTrans.DOScale(_oriScale * 1.1f, 0.125f).SetLink(_dragTrans.gameObject);
                return;
            }

            SetDragState();
        }

        protected override void BeginDrag(PointerEventData data)
        {
            if (_isInAutoShow || !CheckIsCanInteractive()) return;

            if (_isLock && !AppCore.Facade.GetProxy<GameProxy>("GameProxy").HlCheckFlowerIsEnough(_price))
            {
                _isClicking = false;
                _dragTrans.DOKill();
                _dragTrans.DOScale(_oriScale, 0.125f).SetLink(_dragTrans.gameObject);
                AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").ReadFlowerNotEnoughTool(true);
                return;
            }

            _isDraging = true;
            // A press that already entered the drag state is not set up a second time.
            if (!_isClicking) SetDragState();
            else _isClicking = false;

            _beginDragCallback?.Invoke();
            HouseProxy.SendInteractive(toolName, false);
            ReadToolName(toolName);
        }

        protected override void EndDrag(PointerEventData data)
        {
            if (!_isDraging)
            {
                base.EndDrag(data);
                return;
            }

            _isDraging = false;
            _ray = _mainCamera.ScreenPointToRay(data.position);
            _hits = Physics.RaycastAll(_ray);
            for (int i = 0; i < _hits.Length; i++)
            {
                var hitName = _hits[i].transform.name;
                if (hitName.Contains("场景精灵检测") && HouseProxy.CheckHasTargetTubSpriteSprite(hitName))
                {
                    StartAutoWash(HouseProxy.GetTargetTubSprite(hitName));
                    return;
                }
            }

            // Dropped anywhere else, the soap goes back to its slot.
            RemoveDragState(false);
        }

        protected override void ClickUp(PointerEventData data)
        {
            if (!_isClicking) return;
            _isClicking = false;
            RemoveDragState(false);
        }

        /// <summary>
        /// Tweens back to the slot; the collider returns only when the soap is home.
        /// </summary>
        protected override void RemoveDragState(bool isSuccess)
        {
            base.RemoveDragState(isSuccess);
            _dragTrans.DOScale(_oriScale, 0.125f).SetLink(_dragTrans.gameObject);
            CloseBoxCollider();
            _dragTrans.DOLocalMove(_oriLocalPos, _removeTime).SetLink(_dragTrans.gameObject)
                .OnComplete(OpenBoxCollider);
        }

        /// <summary>
        /// Pays a flower-priced soap, puts it on the sprite (hidden in the cabinet meanwhile) and
        /// links the two, so the tub can stop it when the sprite leaves.
        /// </summary>
        private void StartAutoWash(HlHouseSpriteWidget sprite)
        {
            ForceStopAutoWashTool();
            if (_isLock)
            {
                AppCore.Facade.SendNotification("homelandcmds_reduce_flower_title_flower_count", _price);
                _isLock = false;
            }

            RemoveDragState(true);
            _dragTrans.gameObject.SetActive(false);
            sprite.AddCabinetTool(this);
            _autoSprite = sprite;
            _registerAutoCallback?.Invoke(toolName, sprite.transform.name);
            sprite.ShowWashEffect(toolName);
            HouseProxy.bashTubWidget.ChangeWater(ChineseCharacterUtility.GetEnumByString<BathCabinetToolType>(toolName));
            Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg");
        }

        /// <summary>
        /// Ends the link with the washed sprite and shows the soap in its slot again; a
        /// flower-priced soap must be paid for again.
        /// </summary>
        public void ForceStopAutoWashTool()
        {
            if (_autoSprite == null) return;

            var sprite = _autoSprite;
            _autoSprite = null;
            _removeAutoCallback?.Invoke(toolName);
            sprite.RemoveCabinetTool();
            _dragTrans.localPosition = _oriLocalPos;
            _dragTrans.gameObject.SetActive(true);
            if (_getType == ToolGetType.小红花解锁)
            {
                _isLock = true;
                CheckFlowerIsEnough(_price);
            }
        }

        public void ShowNewEffect()
        {
            var id = HouseProxy.ShowNewUnlockEffect(_dragTrans.position + Vector3.down * 0.2f, 1f);
            // -1 means no effect was shown, so there is nothing to hide.
            if (id == -1) return;

            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () => { HouseProxy.HideNewUnlockEffect(id); }, 1.5f, true);
        }

        public void ShowNew()
        {
            if (!_isNewGet) return;
            _isNewGet = false;
            _dragTrans.gameObject.SetActive(true);
        }
    }
}
