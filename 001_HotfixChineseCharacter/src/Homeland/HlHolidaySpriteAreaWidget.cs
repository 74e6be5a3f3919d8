/*
 * Placement slot for one holiday sprite. GenerateSprite parents a prefab under the slot, wraps it
 * in an HlHolidaySpriteWidget and shows it only after that widget's async setup finishes.
 * DestroyCurrentSprite disposes the sprite and shows the empty marker again. IsEmpty and
 * CurrentSpriteId tell callers whether the slot is taken, and the Play methods do nothing while it
 * is empty.
 */
using App.Main;
using Cysharp.Threading.Tasks;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHolidaySpriteAreaWidget : BaseWidget
    {
        private HolidayType _holidayType;
        
        public bool IsEmpty { get; private set; } = true;

        public string CurrentSpriteId { get; private set; }

        private HlHolidaySpriteWidget _sprite;

        private GameObject _emptyEffect;
        
        public async UniTask GenerateSprite(string spriteId, GameObject spritePrefab, bool isNeedReadName = true,
            bool hasInteractive = true)
        {
            Log.Info("初始化精灵：" + spriteId + " 控制对象：" + spritePrefab.name);
            spritePrefab.transform.SetParent(transform);
            spritePrefab.transform.LocalIdentity();
            // The slot is marked taken before the await, so it already reads as occupied while the
            // sprite is still loading.
            IsEmpty = false;
            CurrentSpriteId = spriteId;
            _sprite = AddWidget<HlHolidaySpriteWidget>(spritePrefab.transform);
            await _sprite.InitSpriteData(_holidayType, CurrentSpriteId, isNeedReadName, hasInteractive);
            // If the slot was disposed during setup, the prefab stays inactive.
            if (IsDisposed)
            {
                return;
            }
            
            spritePrefab.SetActive(true);
        }

        /// <summary>
        /// Should run before GenerateSprite so the sprite receives the holiday type. For 游泳比赛 the
        /// empty marker found in InitFinder is replaced by the 位置提示特效_Holder object, which is
        /// passed to EffectManager.ShowHolders. Other types keep 添加精灵 as the marker.
        /// </summary>
        public void InitArea(HolidayType holidayType)
        {
            _holidayType = holidayType;
            if (holidayType == HolidayType.游泳比赛)
            {
                _emptyEffect = BaseView.FindObject("位置提示特效_Holder", transform);
                App.Main.EffectManager.ShowHolders(_emptyEffect.name, _emptyEffect);
            }
        }

        public void ShowEmptyEffect()
        {
            _emptyEffect.SetActive(true);
        }

        public void HideEmptyEffect()
        {
            _emptyEffect.SetActive(false);
        }

        public void SetSpriteIsCanInteractive(bool enable)
        {
            _sprite?.SetSpriteIsCanInteractive(enable);
        }

        public void DestroyCurrentSprite()
        {
            CurrentSpriteId = null;
            _sprite.Dispose(true);
            _sprite = null;
            IsEmpty = true;
            _emptyEffect.SetActive(true);
        }
        
        public void PlayIdle()
        {
            _sprite?.PlayIdle(0.25f);
        }
        
        public void PlayHappy2()
        {
            _sprite?.PlayHappy2(true);
        }

        public void PlayDanceLoop()
        {
            _sprite?.PlayDanceLoop(10f);
        }

        public void PlayDisappointedLoop()
        {
            _sprite?.PlayDisappointedLoop(true);
        }
        
        public void PlayDisappointed()
        {
            _sprite?.PlayDisappointed(true);
        }
        
        protected HlHolidaySpriteAreaWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            _emptyEffect = BaseView.FindObject("添加精灵", transform);
        }
    }
}
