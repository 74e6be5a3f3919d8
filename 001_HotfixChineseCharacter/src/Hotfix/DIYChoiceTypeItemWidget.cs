/*
 * Shows one vehicle type as an item in a horizontal picker whose look follows its distance from
 * the centre. TranslateItem shifts the item and derives a 0 to 1 closeness rate from its x
 * position. That rate picks the selected or unselected state and drives the content scale and the
 * offsets of the content and dots. InitType reads the saved unlock flag, sets the lock icon and
 * starts an asynchronous sprite load. A click hands the item to the callback set by
 * SetClickCallback.
 */
using Babybus.Evo.Gestures;
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;
using static XPI.Res;


namespace Hotfix.VehicleWorld
{
	public class DIYChoiceTypeItemWidget : BaseWidget
	{
		public const string AB = "vehicleworld/prefab/diyworkshop/assembly/diychoicetypeitem.prefab";
        private RectTransform _rectTransform;
        private Action<DIYChoiceTypeItemWidget> _clickCallback;
        /// <summary>
        /// Content scale at rate 0; at rate 1 the content is at full scale.
        /// </summary>
        private readonly float _unselectedScale = 0.47f;
        /// <summary>
        /// Distance from the centre, in anchored units, at which the rate reaches 0; half of it,
        /// 182.5, is where selection flips.
        /// </summary>
        private readonly float _scaleLength = 365;
        /// <summary>
        /// Largest sideways shift of the content, and part of the dots shift, reached at rate 0.
        /// </summary>
        private readonly float _posMaxOffset = 170;
        public bool isUnlocked = false;
        /// <summary>
        /// Starting true means an item placed at the centre by InitType stays quiet: SelectedStatus
        /// sees it as already selected, so it plays no voice and sends no notification.
        /// </summary>
        private bool _isSelected = true;
        private ResManagerProxy _resProxy;

        private float _scaleRate;

        public LoadAssetsDataProxy.VehicleType Type { get; private set; }

        public GameObject Content { get; private set; }
        public RectTransform Content_RectTransform { get; private set; }
        public Animator Content_Animator { get; private set; }
        public GameObject SelectedBG { get; private set; }
        public GameObject UnselectedBG { get; private set; }
        public GameObject Vehicle { get; private set; }
        public Image Vehicle_Image { get; private set; }
        public GameObject Lock { get; private set; }
        public GameObject Dots { get; private set; }
        public RectTransform Dots_RectTransform { get; private set; }
        public GameObject SelectEffect { get; private set; }

        protected DIYChoiceTypeItemWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Content = BaseView.FindObject("Content", transform);
            Content_RectTransform = Content.GetComponent<RectTransform>();
            Content_Animator = Content.GetComponent<Animator>();
            SelectedBG = BaseView.FindObject("Content/SelectedBG", transform);
            UnselectedBG = BaseView.FindObject("Content/UnselectedBG", transform);
            Vehicle = BaseView.FindObject("Content/Vehicle", transform);
            Vehicle_Image = Vehicle.GetComponent<Image>();
            Lock = BaseView.FindObject("Content/Lock", transform);
            Dots = BaseView.FindObject("Dots", transform);
            Dots_RectTransform = Dots.GetComponent<RectTransform>();
            SelectEffect = BaseView.FindObject("选中特效", transform);
        }

        protected override void Initialize()
        {
            _resProxy = AppCore.Facade.GetProxy<ResManagerProxy>("ResManagerProxy");

            _rectTransform = transform.GetComponent<RectTransform>();
            gameObject.OnClick(ClickItem);
        }

        private void ClickItem()
        {
            _clickCallback?.Invoke(this);
        }

        public void InitType(LoadAssetsDataProxy.VehicleType type)
        {
            Type = type;
            // Unlock state comes from saved data, and TranslateItem(0) applies the current
            // position so scale and selection are right before any drag.
            isUnlocked = SaveDataProxy.IsShowOverVehicleType(type);
            Lock.SetActive(!isUnlocked);
            LoadTypeSprite(type, isUnlocked);
            TranslateItem(0);
        }

        public void SetClickCallback(Action<DIYChoiceTypeItemWidget> callback)
        {
            _clickCallback = callback;
        }

        public void SetShowOverUnlockStatus()
        {
            // Saves the unlock, then switches to the selected look directly without the
            // _isSelected test in SelectedStatus, so the voice plays even if the item was already
            // selected.
            SaveDataProxy.SetShowOverUnlockVehicleType(Type);
            isUnlocked = true;
            Lock.SetActive(!isUnlocked);
            LoadTypeSprite(Type, isUnlocked);

            _isSelected = true;
            UnselectedBG.SetActive(false);
            SelectedBG.SetActive(true);
            PlaySelectVoice();
        }

        private void SelectedStatus()
        {
            // The guard makes the selection side effects happen once per crossing into the centre
            // half, not on every drag step.
            if (!_isSelected)
            {
                _isSelected = true;
                UnselectedBG.SetActive(false);
                SelectedBG.SetActive(true);
                PlaySelectVoice();
                // Tells listeners whether the newly selected type is unlocked.
                AppCore.Facade.SendNotification("diyworkshopcmds_set_show_sure_btn", isUnlocked);
                SelectEffect.SetActive(true);
            }
        }

        public void PlaySelectVoice()
        {
            // An unlocked item plays a clip only for 小汽车 or 卡车, and other types stay silent; a
            // locked item plays one clip for every type.
            if (isUnlocked)
            {
                switch (Type)
                {
                    case LoadAssetsDataProxy.VehicleType.小汽车:
                        Audio.Voice.Play("$voice/vs6902028.ogg", false);
                        break;
                    case LoadAssetsDataProxy.VehicleType.卡车:
                        Audio.Voice.Play("$voice/vs6902029.ogg", false);
                        break;
                }
            }
            else
            {
                Audio.Voice.Play("$voice/vs6902030.ogg", false);
            }
        }

        private void UnselectedStatus()
        {
            if (_isSelected)
            {
                _isSelected = false;
                UnselectedBG.SetActive(true);
                SelectedBG.SetActive(false);
                SelectEffect.SetActive(false);
            }
        }

        public void TranslateItem(float horizontalDelta)
        {
            // Worked example: at x = 100 the rate is (365 - 100) / 365 ≈ 0.73, so the item is
            // selected; at x = 200 it is 165 / 365 ≈ 0.45, so it is unselected; beyond 365 the
            // rate is clamped to 0.
            _rectTransform.anchoredPosition += new Vector2(horizontalDelta, 0);
            _scaleRate = _scaleLength - Mathf.Abs(_rectTransform.anchoredPosition.x);
            _scaleRate = _scaleRate > 0 ? _scaleRate : 0;
            _scaleRate /= _scaleLength;

            if (_scaleRate > .5f)
            {
                SelectedStatus();
            }
            else
            {
                UnselectedStatus();
            }

            AdjustContent(_scaleRate);
            AdjustDots(_scaleRate);
        }

        private void AdjustContent(float rate)
        {
            // Scale is a linear blend from 0.47 to 1: at rate 0.73 it is 0.73 × 0.53 + 0.47 ≈
            // 0.86.
            Content.transform.localScale = (rate * (1 - _unselectedScale) + _unselectedScale) * Vector3.one;

            rate = 1 - rate;
            // The content shifts toward the item's side by 170 × (1 - rate); at exactly x = 0
            // neither branch runs and the last offset stays.
            if (_rectTransform.anchoredPosition.x > 0)
            {
                Content_RectTransform.anchoredPosition = new Vector2(_posMaxOffset * rate, -5);
            }
            else if (_rectTransform.anchoredPosition.x < 0)
            {
                Content_RectTransform.anchoredPosition = new Vector2(-_posMaxOffset * rate, -5);
            }
        }

        private void AdjustDots(float rate)
        {
            rate = 1 - rate;
            if (_rectTransform.anchoredPosition.x > 0)
            {
                // With r = 1 - rate, the right side reduces to x = 350 + 10r and the left to x =
                // 350 - 330r, both with y = -25 + 20r. At rate 0 the dots sit at (360, -5) on the
                // right and (20, -5) on the left; at rate 1 both give (350, -25).
                Dots_RectTransform.anchoredPosition = new Vector2((350 - 160 * rate) + (_posMaxOffset * rate), -25 + 20 * rate);
            }
            else if (_rectTransform.anchoredPosition.x < 0)
            {
                Dots_RectTransform.anchoredPosition = new Vector2((350 - 160 * rate) - (_posMaxOffset * rate), -25 + 20 * rate);
            }
        }

        /// <summary>
        /// Being async void, the load is neither awaited nor able to report errors to the caller,
        /// so the sprite appears later and several loads can be in flight at once.
        /// </summary>
        private async void LoadTypeSprite(LoadAssetsDataProxy.VehicleType type, bool isUnlocked)
        {
            var path = string.Empty;
            switch (type)
            {
                // 小汽车 uses one path whatever the lock state; the other listed types choose between
                // an unlocked and a locked path.
                case LoadAssetsDataProxy.VehicleType.小汽车:
                    path = "vehicleworld/ui/diyworkspace/choicevehicle/unlocked小汽车.png[Unlocked小汽车]";
                    break;
                case LoadAssetsDataProxy.VehicleType.卡车:
                    path = isUnlocked ? "vehicleworld/ui/diyworkspace/choicevehicle/unlocked大卡车.png[Unlocked大卡车]" : "vehicleworld/ui/diyworkspace/choicevehicle/locked大卡车.png[Locked大卡车]";
                    break;
                case LoadAssetsDataProxy.VehicleType.面包车:
                    path = isUnlocked ? "vehicleworld/ui/diyworkspace/choicevehicle/unlocked大卡车.png[Unlocked大卡车]" : "vehicleworld/ui/diyworkspace/choicevehicle/locked面包车.png[Locked面包车]";
                    break;
                case LoadAssetsDataProxy.VehicleType.赛车:
                    path = isUnlocked ? "vehicleworld/ui/diyworkspace/choicevehicle/unlocked大卡车.png[Unlocked大卡车]" : "vehicleworld/ui/diyworkspace/choicevehicle/locked赛车.png[Locked赛车]";
                    break;
                case LoadAssetsDataProxy.VehicleType.武装车:
                    path = isUnlocked ? "vehicleworld/ui/diyworkspace/choicevehicle/unlocked大卡车.png[Unlocked大卡车]" : "vehicleworld/ui/diyworkspace/choicevehicle/locked越野车.png[Locked越野车]";
                    break;
                case LoadAssetsDataProxy.VehicleType.火车头:
                    path = isUnlocked ? "vehicleworld/ui/diyworkspace/choicevehicle/unlocked大卡车.png[Unlocked大卡车]" : "vehicleworld/ui/diyworkspace/choicevehicle/locked火车头.png[Locked火车头]";
                    break;
                case LoadAssetsDataProxy.VehicleType.工程车:
                    path = isUnlocked ? "vehicleworld/ui/diyworkspace/choicevehicle/unlocked大卡车.png[Unlocked大卡车]" : "vehicleworld/ui/diyworkspace/choicevehicle/locked工程车.png[Locked工程车]";
                    break;
            }

            var handle = await _resProxy.diyResManager.LoadAsync<Sprite>(path, releasePolicy: ReleasePolicy.Persistent);
            // A failed load, or one with no result, leaves the current sprite in place; otherwise
            // SetNativeSize resizes the image to the loaded sprite.
            if (handle != null && handle.Result != null)
            {
                Vehicle_Image.sprite = handle.Result;
                Vehicle_Image.SetNativeSize();
            }
        }
    }
}
