/*
 * Shows assembly option icons that fly from a screen point to their slots, then lets the player
 * drag one to pick it. ShowOptions records the slots once and starts PlayShowOptions on the
 * DIYWorkShopArea runner. Drag handlers are attached only after the flights. Releasing an option
 * sends its index in a selection notice and hides it, and OnRemoved stops the stored coroutine and
 * kills the option tweens.
 */
using System.Collections;
using System.Collections.Generic;
using Babybus.Evo.Gestures;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix
{
    public class UI_Wnd_QuickAssembleOptionsMediator : ViewMediator
    {
        // Mediator 的名字
        public new const string NAME = "UI_Wnd_QuickAssembleOptionsMediator";

        private readonly UI_Wnd_QuickAssembleOptionsView _view;

        // 协程 ID
        private ILRSCoroutine.CoroutineID _showOptionCor;
        /// <summary>
        /// Set by each show notice and read by PlayShowOptions to choose between the two-option
        /// guide layout and the full layout.
        /// </summary>
        private bool _isGuide;
        // Layout slot of each option, recorded before the first show moves them.
        private Vector3[] _layoutPositions;

        public UI_Wnd_QuickAssembleOptionsMediator(object viewComponent)
            : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_QuickAssembleOptionsView;
        }

        /// <summary>
        /// 注册 Mediator 时会被调用
        /// <para>只会调用一次</para>
        /// </summary>
        protected override void OnRegistered()
        {
            for (int i = 0; i < _view.options.Length; i++)
            {
                _view.options[i].gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 删掉 Mediator 时会被调用
        /// <para>只会调用一次</para>
        /// </summary>
        protected override void OnRemoved()
        {
            // Stops the show coroutine on the same area that hosts it, then clears the id.
            if (null != _showOptionCor)
            {
                SGlobal.CurrentScene.GetArea("DIYWorkShopArea").Coroutine.Remove(_showOptionCor);
                _showOptionCor = null;
            }

            for (int i = _view.options.Length - 1; i >= 0; i--)
            {
                _view.options[i].DOKill();
            }
        }

        /// <summary>
        /// 注册监听 Notice
        /// </summary>
        /// <returns></returns>
        public override List<string> ListenNotices()
        {
            return new List<string>
            {
                "diyquickassemblecmds_set_assemble_options",
                "diyquickassemblecmds_show_assemble_options",
            };
        }

        /// <summary>
        /// 处理收到的 Notice
        /// </summary>
        /// <param name="name"></param>
        /// <param name="args"></param>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "diyquickassemblecmds_set_assemble_options":
                    // args[0] is a boxed int index into options and args[1] the Sprite.
                    // SetNativeSize resizes the Image to the new sprite.
                    var opImage = _view.options[(int)args[0]].GetComponent<Image>();
                    opImage.sprite = args[1] as Sprite;
                    opImage.SetNativeSize();
                    break;
                case "diyquickassemblecmds_show_assemble_options":
                    ShowOptions((Vector3)args[0], (bool)args[1]);
                    break;
                default:
                    break;
            }
        }

        public override void OnInitData()
        {
        }

        public override void OnInitWidget()
        {
        }

        private void ShowOptions(Vector3 sp, bool isGuide)
        {
            _isGuide = isGuide;
            // Captured only once, so every later show flies to the same targets even if options
            // were dragged elsewhere.
            if (null == _layoutPositions)
            {
                _layoutPositions = new Vector3[_view.options.Length];
                for (int i = 0; i < _view.options.Length; i++)
                {
                    _layoutPositions[i] = _view.options[i].position;
                }
            }
            SArea area = SGlobal.CurrentScene.GetArea("DIYWorkShopArea");
            Vector3 wsp = AppCore.UI.uiCamera.ScreenToWorldPoint(sp);
            wsp.z = _view.options[0].position.z;
            _showOptionCor = area.Coroutine.Add(area, PlayShowOptions(wsp));
        }

        private IEnumerator PlayShowOptions(Vector3 p)
        {
            Vector3[] wps = new Vector3[3];
            wps[0] = p;
            // Guide mode animates only options 1 and 0. Otherwise every option is animated, last
            // index first, 0.1 s apart.
            int ops = _isGuide ? 1 : _view.options.Length - 1;
            for (int i = ops; i >= 0; i--)
            {
                GameObject effect = _view.options[i].GetChild(0).gameObject;
                if (_isGuide)
                {
                    // Guide targets keep option 0's slot y and z and take 60% of a slot's x.
                    // Option 0 uses its own x and option 1 uses slot 2's, e.g. a slot 2 x of 500
                    // gives 300. This needs at least three options.
                    Vector3 tp = _layoutPositions[0];
                    int index = i == 0 ? 0 : 2;
                    tp.x = _layoutPositions[index].x * 0.6f;
                    wps[2] = tp;
                }
                else
                {
                    wps[2] = _layoutPositions[i];
                }

                // The control point is the midpoint raised 200 units, so the 0.35 s path arcs
                // upward.
                wps[1] = wps[0] + (wps[2] - wps[0]) * 0.5f + Vector3.up * 200f;
                _view.options[i].position = wps[0];
                _view.options[i].DOPath(wps, 0.35f, PathType.CatmullRom).SetEase(Ease.Linear).OnComplete(() =>
                {
                    if (null != this)
                    {
                        // The child effect is shown only when the option lands, and DownOption
                        // hides it again on touch.
                        effect.SetActive(true);
                    }
                });
                _view.options[i].DOScale(0, 0.35f).From().SetEase(Ease.Linear);
                _view.options[i].gameObject.SetActive(true);
                yield return Coro.Wait(0.1f);
            }

            Audio.Sound.Play("vehicleworld/audio/sound/diy/sfxs6903053.ogg");
            yield return Coro.Wait(0.3f);
            // Drag handlers go on every option, including any not shown in guide mode, after the
            // 0.3 s pause.
            for (int i = 0; i < _view.options.Length; i++)
            {
                _view.options[i].OnDrag2D(AppCore.UI.uiCanvas, DownOption, null, DragEndOption)
                    .SetBannerLimitAreaScale(1f);
            }
        }

        private void DownOption(DragEvent2D obj)
        {
            Transform trans = obj.transform;
            // Enlarges the option by 1.3 and moves it last among its siblings so it draws on top
            // while dragged. DragEndOption divides the same factor back out.
            trans.localScale *= 1.3f;
            trans.SetAsLastSibling();
            trans.GetChild(0).gameObject.SetActive(false);
            Audio.Sound.Play("vehicleworld/audio/sound/common/sfxs6900006.ogg");
        }

        private void DragEndOption(DragEvent2D obj)
        {
            // The index is found by transform identity. A transform not in options sends no
            // notice, but it is still reset and hidden.
            for (int i = 0; i < _view.options.Length; i++)
            {
                if (obj.transform == _view.options[i])
                {
                    SendNotification("diyquickassemblecmds_select_assemble_options", i);
                    break;
                }
            }

            obj.transform.localScale /= 1.3f;
            obj.gameObject.SetActive(false);
        }
    }
}
