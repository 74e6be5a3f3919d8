/*
 * Runs a segmented progress bar for interaction steps. On registration it creates the scene's
 * ProgressBarProxy. The init notice positions, scales and optionally rotates the bar, resizes the
 * Box children to the segment count, caches each segment's fill image and loads the icon sprite.
 * Later notices show or hide the bar with scale tweens, fill the next segment, or pass
 * reaction-effect requests to the proxy along with the icon transform. The bar starts inactive at
 * zero scale, so Show must follow Init for it to appear.
 */
using System.Collections.Generic;
using DG.Tweening;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep;
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter
{
    public class UI_Wnd_PartitionProgressBarMediator : ViewMediator
    {
        public new const string NAME = "UI_Wnd_PartitionProgressBarMediator";

        private readonly UI_Wnd_PartitionProgressBarView _view;
        private ProgressBarProxy _barProxy;
        private Transform _barTrans;
        private int _maxLength;
        /// <summary>
        /// Starts at -1 so the first UpPresent fills segment 0.
        /// </summary>
        private int _count = -1;
        private Image[] _gridImages;

        public UI_Wnd_PartitionProgressBarMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_PartitionProgressBarView;
        }

        /// <summary>
        /// Scale given at Init; Show tweens back to it instead of to 1.
        /// </summary>
        private float _scale = 1f;

        public override List<string> ListenNotices()
        {
            List<string> notices = new List<string>();
            notices.Add("interactionstepcmds_init_progress_bar");
            notices.Add("interactionstepcmds_show_progress_bar");
            notices.Add("interactionstepcmds_hide_progress_bar");
            notices.Add("interactionstepcmds_upprecent_progress_bar");
            notices.Add("interactionstepcmds_init_progress_bar_reaction_effect");
            notices.Add("interactionstepcmds_show_progress_bar_reaction_effect");
            notices.Add("interactionstepcmds_hide_progress_bar_reaction_effect");
            return notices;
        }

        /// <summary>
        /// The proxy is created and fetched here, so reaction-effect notices depend on this
        /// mediator being registered.
        /// </summary>
        public override void OnRegister()
        {
            base.OnRegister();
            AppCore.Facade.RegisterSceneProxy(new ProgressBarProxy());
            _barProxy = AppCore.Facade.GetProxy<ProgressBarProxy>("ProgressBarProxy");
        }

        public override void OnRemove()
        {
            base.OnRemove();
            AppCore.Facade.RemoveProxy("ProgressBarProxy");
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "interactionstepcmds_init_progress_bar":
                    // Argument counts other than 2 to 5 fall through without initializing; missing
                    // trailing values take Init's defaults.
                    switch (args.Length)
                    {
                        //2 5：坐标、路径
                        case 2:
                            Init((Vector3)args[0], (string)args[1]);
                            break;
                        case 3:
                            Init((Vector3)args[0], (string)args[1], (int)args[2]);
                            break;
                        //4 5：坐标、路径、最大分段、是否竖着 
                        case 4:
                            Init((Vector3)args[0], (string)args[1], (int)args[2], (bool)args[3]);
                            break;
                        case 5:
                            Init((Vector3)args[0], (string)args[1], (int)args[2], (bool)args[3],
                                (float)args[4]);
                            break;
                    }

                    break;
                case "interactionstepcmds_show_progress_bar":
                    Show();
                    break;
                case "interactionstepcmds_hide_progress_bar":
                    Hide();
                    break;
                case "interactionstepcmds_upprecent_progress_bar":
                    UpPresent();
                    break;
                case "interactionstepcmds_init_progress_bar_reaction_effect":
                    _barProxy.InitReactionEffect(args, _view.Icon.transform);
                    break;
                case "interactionstepcmds_show_progress_bar_reaction_effect":
                    _barProxy.ShowReactionEffect((ProgressBarReactionEffectType)args[0]);
                    break;
                case "interactionstepcmds_hide_progress_bar_reaction_effect":
                    _barProxy.HideReactionEffect((ProgressBarReactionEffectType)args[0]);
                    break;
            }
        }


        public override void OnInitData() { }

        /// <summary>
        /// Zero scale and inactive let Show pop the bar in from nothing.
        /// </summary>
        public override void OnInitWidget()
        {
            _barTrans = _view.Bar.transform;
            _barTrans.localScale = Vector3.zero;
            _barTrans.gameObject.SetActive(false);
        }

        /// <summary>
        /// Resizes the Box, which this code treats as starting with five segment children, to
        /// maxLength. The last child is kept as the end cap and renamed to the count. For 7, child
        /// 1 is cloned twice as "5" and "6", then the cap is moved back to the end. For 3, two
        /// children are destroyed, taking child 1 while more than two remain.
        /// </summary>
        public async void Init(Vector3 targetPos, string path, int maxLength = 5, bool isVerticalBar = true, float scale = 1f)
        {
            _maxLength = maxLength;
            _barTrans.localPosition = targetPos;
            _scale = scale;
            _barTrans.localScale = Vector3.one * scale;
            var boxTrans = _view.Box.transform;
            var boxChild = boxTrans.GetChild(boxTrans.childCount - 1);
            if (maxLength >= 5)
            {
                int extraBoxCount = maxLength - 5;
                if (extraBoxCount != 0)
                {
                    for (int i = 0; i < extraBoxCount; i++)
                    {
                        var trans = UnityEngine.Object.Instantiate(boxTrans.GetChild(1),boxTrans);
                        //防嵌套下的重名问题 这里应该不会重名
                        trans.name = (5 + i).ToString();
                    }
                }
            }
            else
            {
                for (int i = 0; i < 5 - maxLength; i++)
                {
                    // DestroyImmediate is needed so childCount and the sibling indices change
                    // within this loop; a deferred Destroy would remove the same child twice.
                    UnityEngine.Object.DestroyImmediate(boxTrans.GetChild(boxTrans.childCount > 2 ? 1 : 0).gameObject);
                }
            }

            boxChild.name = _maxLength.ToString();
            boxChild.SetAsLastSibling();

            _gridImages = new Image[maxLength];
            // Assumes the Box now has exactly maxLength children, each with its fill Image as
            // first child.
            for (int i = 0; i < boxTrans.childCount; i++)
            {
                _gridImages[i] = boxTrans.GetChild(i).GetChild(0).GetComponent<Image>();
            }

            var img = _view.Icon_Image;
            var eulerAngles = Vector3.zero;
            // A horizontal bar is turned -90 degrees and the icon +90, so the icon stays upright
            // and sits at a fixed offset.
            if (!isVerticalBar)
            {
                eulerAngles.z = -90;
                _view.Bar.transform.localEulerAngles = eulerAngles;
                eulerAngles.z = 90;
                img.transform.localEulerAngles = eulerAngles;
                img.transform.localPosition = new Vector3(9.7f, -167f, 0);
            }
            // The icon sprite loads after the layout is set; if the mediator is destroyed
            // meanwhile, the icon is never set or passed to the proxy.
            var res = await AppCore.Res.LoadAsync<Sprite>(path, this.Token);
            if (Destroyed)
            {
                return;
            }

            img.sprite = res.Result;
            img.SetNativeSize();
            _barProxy.SetBarIcon(img.transform);
        }

        public void UpPresent()
        {
            // The count still advances past the end, so surplus calls are ignored rather than
            // indexing outside the array.
            _count++;
            if (_count >= _maxLength)
            {
                return;
            }

            // SetLink kills the fill tween together with the bar object.
            _gridImages[_count].DOFillAmount(1, 0.5f).SetLink(_barTrans.gameObject);
        }

        public void Show()
        {
            _barTrans.gameObject.SetActive(true);
            _barTrans.DOScale(_scale, 0.3f).SetEase(Ease.OutBack).SetLink(_barTrans.gameObject);
        }

        public void Hide()
        {
            // The bar is deactivated only after the shrink finishes, so it stays visible during
            // the animation.
            _barTrans.DOScale(0, 0.3f).SetEase(Ease.InBack).OnComplete(() =>
            {
                _barTrans.gameObject.SetActive(false);
            }).SetLink(_barTrans.gameObject);
        }
    }
}
