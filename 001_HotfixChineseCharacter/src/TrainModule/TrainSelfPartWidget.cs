/*
 * Makes a button the entry to the 自选 page. Once the proxy allows a click, it plays a voice clip
 * and runs a short scale-up tween; when the tween ends it requests that page and reports the
 * review entry. On TV it sends a not-supported tip instead. Initialize fetches the proxy and the
 * click curve, wires the click and starts the async clip load, so clicks before the clip arrives
 * play no sound.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.TrainModule
{
    public class TrainSelfPartWidget: BaseWidget
    {
        private Button _button;
        private TrainModuleProxy _moduleProxy;
        private AnimationCurve _clickCurve;
        private AudioClip _clip;

        protected TrainSelfPartWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            _moduleProxy = AppCore.Facade.GetProxy<TrainModuleProxy>("TrainModuleProxy");
            if (AppCore.ComplexData != null)
            {
                _clickCurve = AppCore.ComplexData.GetCurve(AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy").clickCurve);
            }
            else
            {
                // Without ComplexData the ease is a flat zero curve, so the tween leaves the scale
                // unchanged but still completes after 0.2 s and fires its callback.
                _clickCurve = AnimationCurve.Constant(0, 1, 0);
            }
            _button = transform.GetComponent<Button>();
            _button.onClick.AddListener(OnClickButton);
            
            LoadClip();
        }

        protected override void OnDispose()
        {
            _button.onClick.RemoveAllListeners();
        }

        private async void LoadClip()
        {
            var res = await AppCore.Res.LoadAsync<AudioClip>("trainmodule.seg/audio/voice/vfx09002.ogg", Token);
            if (IsDisposed) return;
            if (res == null) return;
            _clip = res.Result;
        }

        private void OnClickButton()
        {
            if (!_moduleProxy.CanClick()) return;
            if (_clip != null)
            {
                Audio.Voice.Play(_clip.name, _clip);
            }

            if (!_moduleProxy.isTV)
            {
                // The tween targets 5% over the current scale, for example 1 to 1.05. SetLink
                // kills it when the object is destroyed, which also skips the page request.
                transform.DOScale(transform.localScale * 1.05f, 0.2f).SetEase(_clickCurve).SetLink(gameObject).OnComplete(() =>
                    {
                        AppCore.Facade.SendNotification("trainmodulecmds_show_page", TrainModuleProxy.PageType.自选);
                        AppCore.Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME).SendReviewModuleEntry(SharjahEventProxy.ReviewEnter.自选复习);
                    }
                );
            }
            else
            {
                AppCore.Facade.SendNotification("appcmd_tv_not_support_tip");
            }
        }
    }
}
