/*
 * Drives a clickable flower in the park. A press is tracked only when interaction is allowed. A
 * release that isn't ignored reports the interaction, plays one of two sounds, restarts a gas
 * effect and an animation, and later notifies the park sprites. The collider is switched off while
 * this plays so taps can't overlap. InitTool must run first because it caches the collider and
 * animator that the release uses.
 */
using Babybus.Evo.ScriptEngine;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.EventSystems;


namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlParkFangPiHuaWidget : HlParkNormalClickToolBaseWidget
    {
        private Animator _flowerAnima;
        private BoxCollider _flowerBox;
        private GameObject _fartEffectHolder;
        /// <summary>
        /// Chooses the larger sound. It is true only when the object's name matches the single
        /// literal checked in InitTool.
        /// </summary>
        private bool _isBigSize;

        public override void InitTool()
        {
            base.InitTool();
            _flowerBox = gameObject.GetComponent<BoxCollider>();
            _flowerAnima = BaseView.FindObject("汉字@放屁花_NOani_0", transform).GetComponent<Animator>();
            if (transform.name.Equals("放屁花0"))
            {
                _isBigSize = true;
            }
        }

        protected override void ClickDown(PointerEventData data)
        {
            if (!CheckIsCanInteractive())
            {
                return;
            }
            base.ClickDown(data);
            // Marks a press that passed the interaction check, so ClickUp ignores any release
            // without a matching accepted press.
            _isClicking = true;
        }
        protected override void ClickUp(PointerEventData data)
        {
            if (!_isClicking)
            {
                return;
            }
            _isClicking = false;
            base.ClickUp(data);
            // A release rejected by the base ignore check, judged at the pointer position, ends
            // here after the press state has already been cleared.
            if (CheckIsIgnoreClick(data.position))
            {
                return;
            }
            
            ParkProxy.SendInteractive(BuildingType.公园_放屁花.ToString(), false);

            if (_isBigSize)
            {
                // 播放放屁花(⼤)出声
                Audio.Sound.Play("homelandaudio.seg/homelandpark/audio/sound/sfxcgjld06001.ogg", false);
            }
            else
            {
                // 播放放屁花(⼩)出声
                Audio.Sound.Play("homelandaudio.seg/homelandpark/audio/sound/sfxcgjld06002.ogg", false);
            }
            //播放气体效果特效
            if (_fartEffectHolder == null)
            {
                // The holder is looked up and registered with the effect manager only on the first
                // accepted click. Later clicks reuse the cached holder.
                _fartEffectHolder = BaseView.FindObject("汉字@放屁花_NOani_0/fph_00/fph_14/fph_15/放屁花气体效果_Holder", transform);
                App.Main.EffectManager.ShowHolders(_fartEffectHolder.name, _fartEffectHolder);
            }
            // Turning the holder off and then on restarts the effect even while it is still active
            // from an earlier click.
            _fartEffectHolder.SetActive(false);
            _fartEffectHolder.SetActive(true);

            _flowerAnima.SetTrigger("放屁");
            //角色受惊被放屁了
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene,()=>
            {
                AppCore.Facade.SendNotification("hlparkspritecmds_set_sprite_enter_shake_state", transform.position);
            },0.8f,true);

            // Disabling the collider blocks new clicks for 1.833 seconds, until the second timeout
            // turns it back on.
            _flowerBox.enabled = false;
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene,()=>
            {
                _flowerBox.enabled = true;
            },1.833f,true);
        }

        protected HlParkFangPiHuaWidget(Transform transform) : base(transform)
        {
        }
    }
}
