/*
 * Runs an award-card window. When the window is shown, it writes the prop name from the view's
 * first data item into letter slots and loads the matching prop image. It then plays a timed chain
 * of tweens, effects, sounds and notifications that reveals the card and shows a character. It
 * reads the name aloud with a letter-by-letter jelly effect, and finally either flies the prop to
 * a stored target Transform or shrinks it in place. Two listened notices feed it: one stores that
 * target, the other moves and plays the light effects. Each step of the chain waits for the
 * duration returned by the helper that started it, then checks cancellation and Destroyed before
 * continuing.
 */
using Animancer;
using App.Main;
using static Hotfix.AppCore;
using static Hotfix.Audio;
using Babybus.CodingTools;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Main;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static XPI.Res;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.ConnectingCourses
{
    public class UI_Wnd_AwardCardMediator : ViewMediator
    {
        /// <summary>
        /// Passed to the base constructor as this mediator's name.
        /// </summary>
        public const string NAME = "UI_Wnd_AwardCardMediator";
        /// <summary>
        /// Filled with an `as` cast, so it is null when the view component is another type.
        /// </summary>
        readonly UI_Wnd_AwardCardView _view;
        /// <summary>
        /// Holds only the latest mover; ShowProp and FlyGameObject both overwrite it, and OnRemoved
        /// destroys whichever one is held last.
        /// </summary>
        CurveMover _curveMover;
        Transform _spriteRT;
        string _propName; //道具名称
        /// <summary>
        /// Scale of the last letter slot written; PlayJelly squashes and restores every letter
        /// relative to this one value.
        /// </summary>
        Vector3 _oriScale;
        /// <summary>
        /// Per-letter reading time, set by PlayPropVoice.
        /// </summary>
        float _readTime;
        string _propId;
        public UI_Wnd_AwardCardMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_AwardCardView;
        }

        /// <summary>
        /// Stores the Transform whose position PlayShow later uses as the flight target of the
        /// prop.
        /// </summary>
        public void SetCommonUI(Transform spriteInfo)
        {
            _spriteRT = spriteInfo;
        }
        public override List<string> ListenNotices()
        {
            List<string> notices = new List<string>();
            notices.Add("settlementcmds_send_ui");
            notices.Add("settlementcmds_add_sprite");
            return notices;
        }
        /// <summary>
        /// args[0] is cast to Transform for both notices, so any other type there throws.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "settlementcmds_send_ui":
                    SetCommonUI((Transform)args[0]);
                    break;
                case "settlementcmds_add_sprite":
                    Transform text = (Transform)args[0];
                    // Both effect holders are moved to the sender's position before the feedback
                    // effect is played.
                    _view.SpriteLightEF.transform.position = text.transform.position;
                    _view.Guang_quan_ti_shi.transform.position = text.transform.position;
                    App.Main.EffectManager.PlayHolders("精灵飞出效果_反馈", _view.SpriteLightEF);
                    break;
            }
        }
        public override void OnShowed()
        {
            base.OnShowed();
            Init().Forget();
        }

        /// <summary>
        /// The name must be set first because SetSprite maps _propName to an id. A canceled load is
        /// suppressed, so PlayShow and ShowSpriteBtn still start; both run concurrently without
        /// being awaited.
        /// </summary>
        private async UniTask Init()
        {
            SetPropName((string)_view.data[0]);
            await SetSprite().SuppressCancellationThrow();
            PlayShow().Forget();
            ShowSpriteBtn().Forget();
        }

        /// <summary>
        /// Loads the "homelandtool" segment catalog for the main project through the asset proxy.
        /// </summary>
        private async UniTask LoadCatlog()
        {
            await AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy")
                                                  .LoadSegmentCatalog("homelandtool", ProjectID.Main);
        }

        public async UniTask SetSprite()
        {
            // Names other than the three listed leave _propId empty.
            _propId = string.Empty;
            switch (_propName)
            {
                case "海洋球":
                    _propId = (HlToolDes.玩耍区_玩耍道具_海洋球).ToString();
                    break;
                case "滑索":
                    _propId = (HlToolDes.卧室_家具_滑索).ToString();
                    break;
                case "滑板车":
                    _propId = (HlToolDes.玩耍区_玩耍道具_滑板车).ToString();
                    break;
                default:
                    break;
            }
            string cubeMapPath = "connectingcourses.seg/ui/tool/" + _propId + ".png";
            var (isCanceled, resAV) = await AppCore.Res.LoadAsync<Sprite>(cubeMapPath, Token).AsUniTask().SuppressCancellationThrow();
            // Returns before touching the view when the load was canceled or the mediator
            // destroyed; a null result leaves the current sprite in place.
            if (isCanceled || Destroyed) return;
            else if (!isCanceled && resAV != null && resAV.Result != null)
            {
                _view.PropImage_Image.sprite = resAV.Result;
                // Resizes the image to the loaded sprite's pixel size.
                _view.PropImage_Image.SetNativeSize();
            }
        }
        /// <summary>
        /// Makes sure the entry menu view exists before sending it the three notices that hide its
        /// button, move it out and bridge its entry button.
        /// </summary>
        async UniTaskVoid ShowSpriteBtn()
        {
            //等待加载好后显示精灵按钮
            if (!AppCore.UI.HasViewInCaches(UIs.FrmEntryMenu))
            {
                await AppCore.UI.ShowAsync(UIs.FrmEntryMenu).SuppressCancellationThrow();
            }
            if (Destroyed) return;
            SendNotification("entrycmds_set_right_down_button", false); //隐藏入口菜单右下角按钮
            SendNotification("entrycmds_move_out");    //整体入口菜单出场
            SendNotification("entrycmds_bridge_entry_button", "settlementcmds_send_ui", 4, 0);  //设置得到重新可以点击按钮
        }

        /// <summary>
        /// Main reveal timeline. The waits in order are 1.5 s, 0.5 s (ShowProp), 3.67 s
        /// (ShowCharacter), 0.6 s, voice length + 1 s, then either 1.0 s (fly) + 1.5 s or 0.75 s.
        /// </summary>
        async UniTaskVoid PlayShow()
        {
            if (Destroyed) return;
            AppCore.Facade.SendNotification("ccoursesawardcmds_play_award_panel_ani");
            Audio.Sound.Play("connectingcourses.seg/audio/sound/sfxcgyxxj003.ogg");
            EffectPlayer.Play("收集完成");
            // SuppressCancellationThrow turns cancellation into a true flag instead of an
            // exception, so every await is followed by a return check.
            bool isCanceled = await UniTask.Delay(TimeSpan.FromSeconds(1.5f), cancellationToken: Token).SuppressCancellationThrow();

            if (isCanceled || Destroyed) return;
            _view.Zheng_mian.SetActive(true);
            _view.Bei_mian.SetActive(true);

            EffectPlayer.Hide("收集完成"); //消除闪光
            if (isCanceled || Destroyed) return;
            _view.Bg_SpriteRenderer.DOFade(1f, 1.5f).SetLink(_view.Bg);
            // The delay equals ShowProp's 0.5 s tween length, so the next step starts once the
            // card has landed.
            isCanceled = await UniTask.Delay(TimeSpan.FromSeconds(ShowProp(_view.Card.transform)), cancellationToken: Token).SuppressCancellationThrow();

            if (isCanceled || Destroyed) return;
            AppCore.UI.Show(UIs.FrmAwardCardBackground);//背景放大
            SendNotification("connectingcoursescmds_hide_course_panel");//关闭渐变
            _view.Bg.SetActive(false);

            //显示多宝身体
            isCanceled = await UniTask.Delay(TimeSpan.FromSeconds(ShowCharacter()), cancellationToken: Token).SuppressCancellationThrow();



            // Reached after ShowCharacter's fixed 3.67 s.
            if (isCanceled || Destroyed) return;
            // Strips the card back, question mark and word card, and shows the broadcast.
            RemoveOutline();

            isCanceled = await UniTask.Delay(TimeSpan.FromSeconds(0.6f), cancellationToken: Token).SuppressCancellationThrow();
            if (isCanceled || Destroyed) return;
            // The entry menu is only moved in when the island state is on; the same flag is read
            // again below to pick the fly or shrink branch.
            if (AppCore.Facade.GetProxy<StorageBabyInfoProxy>("StorageBabyInfoProxy").SpriteIslandState) //精灵岛已开启
            {
                AppCore.Facade.SendNotification("entrycmds_move_in");  //移动
            }
            //播放道具语音
            float time = PlayVoice() + 1;
            isCanceled = await UniTask.Delay(TimeSpan.FromSeconds(time), cancellationToken: Token).SuppressCancellationThrow();

            if (isCanceled || Destroyed) return;

            EffectPlayer.Play("抽中字卡展示");
            //发送增加精灵指令
            if (AppCore.Facade.GetProxy<StorageBabyInfoProxy>("StorageBabyInfoProxy").SpriteIslandState)
            {
                // Only x and y follow the target; z is forced to -500.
                Vector3 targetPos = _spriteRT.position;
                targetPos.z = -500;
                // FlyGameObject returns 0.9 + 0.1 = 1.0 s.
                isCanceled = await UniTask.Delay(TimeSpan.FromSeconds(FlyGameObject(_view.PropImage, targetPos, 0.9f)), cancellationToken: Token).SuppressCancellationThrow();
                if (isCanceled || Destroyed) return;
                HideCard(_view.PropImage.transform, 0.2f);

                AppCore.Facade.SendNotification("entrycmds_bridge_entry_button", "settlementcmds_add_sprite", 4, 0);  //设置得到精灵可以点击入口菜单的按钮可以点击

                //播放光圈提示动画
                App.Main.EffectManager.PlayHolders("汉字训练光圈提示", _view.Guang_quan_ti_shi);

                isCanceled = await UniTask.Delay(TimeSpan.FromSeconds(1.5f), cancellationToken: Token).SuppressCancellationThrow();
                if (isCanceled || Destroyed) return;
                App.Main.EffectManager.HideHolders("汉字训练光圈提示", _view.Guang_quan_ti_shi);
                AppCore.Facade.SendNotification("entrycmds_move_out");
            }
            else
            {
                // With the island state off, the prop shrinks in place over 0.5 s instead of
                // flying.
                HideCard(_view.PropImage.transform, 0.5f);

                AppCore.Facade.SendNotification("entrycmds_bridge_entry_button", "settlementcmds_add_sprite", 4, 0);  //设置得到精灵可以点击入口菜单的按钮可以点击

                isCanceled = await UniTask.Delay(TimeSpan.FromSeconds(0.75f), cancellationToken: Token).SuppressCancellationThrow();
                if (isCanceled || Destroyed) return;

            }
            //消除遮罩
            Hide(_view.Card);
            // Runs after the card is deactivated, on both branches.
            HideCharacter();
            //结束抽卡
            FinishDraw();
        }
        public void RemoveOutline()
        {
            _view.Bei_mian.SetActive(false);
            _view.Zheng_mian_Image.enabled = false;
            _view.Questionmark.gameObject.SetActive(false);
            _view.Wordcard.SetActive(false);
            _view.PropImage_Image.material = null;
            // Subtracts from the current position, so each call moves the card a further 140 units
            // down.
            _view.Card.transform.localPosition -= new Vector3(0,140,0);

            ShowBroadcast();
        }
        /// <summary>
        /// Expects Wordcard and Name to have at least as many children as the name has characters;
        /// GetChild throws otherwise. Slots past the name length are left untouched.
        /// </summary>
        void SetPropName(string propName)
        {
            _propName = propName;
            int len = _propName.Length;
            for (int i = 0; i < len; i++)
            {
                var temp = _view.Wordcard.transform.GetChild(i);
                // Each word-card slot holds its text on a child named "Text (TMP)".
                temp.Find("Text (TMP)").GetComponent<TextMeshProUGUI>().text = _propName[i].ToString();
                temp.gameObject.SetActive(true);

                var name = _view.Name.transform.GetChild(i);
                name.GetComponent<TextMeshProUGUI>().text = _propName[i].ToString();
                name.gameObject.SetActive(true);
                _oriScale = name.transform.localScale;
            }

        }
        /// <summary>
        /// When ComplexData is null, both curves fall back to a flat curve of value 0.
        /// </summary>
        public float ShowProp(Transform card)
        {
            AnimationCurve jumpCurve = AppCore.ComplexData != null ? AppCore.ComplexData.GetCurve("climbTreeJump") : AnimationCurve.Constant(0, 1, 0);
            AnimationCurve positionCure = AppCore.ComplexData != null ? AppCore.ComplexData.GetCurve("pcPositionCure") : AnimationCurve.Constant(0, 1, 0);
            // Stops running tweens on the card without completing them, so the new scale tween
            // starts from the current scale.
            card.DOKill(false);
            card.DOScale(Vector3.one, 0.5f).SetLink(card.gameObject).SetEase(jumpCurve);
            //曲线运动
            _curveMover = CurveMover.Move(card.gameObject, new Vector3(0, 100, 0), Vector3.up, 0.5f);
            //旋转运动
            card.DOLocalRotate(new Vector3(0, 360, 0), 0.5f, RotateMode.FastBeyond360).SetEase(positionCure).SetLink(card.gameObject).OnComplete(() =>
            {
                // Resets rotation after the 360° spin so the card ends facing front exactly.
                card.transform.rotation = Quaternion.Euler(0, 0, 0);
            });
            // Matches the 0.5 s used by the scale, move and rotate motions.
            return 0.5f;
        }
        public void HideCard(Transform card, float duration)
        {
            card.DOScale(Vector3.zero, duration).SetEase(Ease.OutQuint).SetLink(card.gameObject);
        }
        /// <summary>
        /// The clip path is built from the prop name. If the clip reports zero length, 3 s is used,
        /// and the same time drives the letter animation.
        /// </summary>
        public float PlayVoice()
        {
            string clipPath = "connectingcourses.seg/audio/voice/" + _propName + ".ogg";
            var info = Audio.Voice.Play(clipPath);
            float time = info.Length;
            if (time == 0)
            {
                time = 3;
            }
            PlayPropVoice(time).Forget();
            return time;
        }

        public void Hide(GameObject card)
        {
            card.SetActive(false);
        }
        /// <summary>
        /// Hides the showcase effect and shrinks the broadcast, then scales the item to 0.2 while
        /// it moves along a curve. When the move finishes, the item is deactivated and a second
        /// sound plays.
        /// </summary>
        private float FlyGameObject(GameObject item, Vector3 targetPos, float duration)
        {
            EffectPlayer.Hide("抽中字卡展示");
            ShowBroadcast(false);
            Audio.Sound.Play("_com/audio/sound/sfxcgty01039.ogg");
            item.transform.DOScale(0.2f, duration).SetLink(item).SetEase(Ease.Linear);
            _curveMover = Babybus.CodingTools.CurveMover.Move(item, targetPos, duration: duration, onComplete: () =>
            {
                item.SetActive(false);
                //播放飞行音效   
                Audio.Sound.Play("_com/audio/sound/sfxcgty01040.ogg");
            });
            // Adds a 0.1 s margin so the caller resumes after the mover's completion callback.
            return duration + 0.1f;
        }
        /// <summary>
        /// The returned 3.67 s is hard-coded: 1 + 1 + 1.5 + 0.17, which is 1.17 s longer than the
        /// 2.5 s sequence.
        /// </summary>
        public float ShowCharacter()
        {
            Audio.Sound.Play("connectingcourses.seg/audio/sound/sfxcggg01140.ogg");
            _view.DuoBaoBody.SetActive(true);
            _view.DiDa.SetActive(true);
            //粒子动画
            EffectPlayer.Play("向字卡注入能量");
            EffectPlayer.Play("字卡注入能量反馈");
            // Linking to the view's GameObject kills the sequence and its queued voice and sound
            // when the view is destroyed.
            DOTween.Sequence().AppendInterval(1).AppendCallback(() => { Audio.Voice.Play("connectingcourses.seg/audio/voice/vhzty00023.ogg"); }).AppendInterval(1.5f).AppendCallback(() => { Audio.Sound.Play("connectingcourses.seg/audio/sound/sfxcggg01141.ogg"); }).SetLink(_view.gameObject);
            return 1.0f + 1.0f + 1.5f + 0.17f; //延迟时间
        }
        private void HideCharacter()
        {
            _view.DuoBaoBody.SetActive(false);
            _view.DiDa.SetActive(false);
        }
        /// <summary>
        /// Unlike SetPropName, fills only the Name slots and not the word card.
        /// </summary>
        public void Init(string propName)
        {
            _propName = propName;
            int len = propName.Length;
            for (int i = 0; i < len; i++)
            {
                var name = _view.Name.transform.GetChild(i);
                name.GetComponent<TextMeshProUGUI>().text = propName[i].ToString();
                name.gameObject.SetActive(true);
                _oriScale = name.transform.localScale;
            }
        }
        /// <summary>
        /// true activates the broadcast at once; false only scales it to zero over 0.5 s and leaves
        /// it active.
        /// </summary>
        public void ShowBroadcast(bool isShow = true)
        {
            if (isShow)
            {
                _view.RewardBroadcast.SetActive(isShow);
            }
            else
            {
                _view.RewardBroadcast.transform.DOScale(Vector3.zero, 0.5f).SetLink(_view.RewardBroadcast);
            }
        }
        /// <summary>
        /// Splits the reading time evenly across the name length, e.g. 3 s for 3 characters gives 1
        /// s per letter. Each child of Name is then animated in turn, each awaited before the next.
        /// </summary>
        public async UniTaskVoid PlayPropVoice(float readtime)
        {
            _readTime = readtime / _propName.Length;
            for (int i = 0; i < _view.Name.transform.childCount; i++)
            {
                await PlayJelly(_view.Name.transform.GetChild(i), _readTime);
            }
        }
        /// <summary>
        /// Tints the letter, then squashes, stretches and restores it over 42.8 %, 28.5 % and 28.5
        /// % of readtime, e.g. 1 s gives 0.428, 0.285 and 0.285 s. The original text is put back
        /// after the delay, even when that delay is canceled.
        /// </summary>
        async UniTask PlayJelly(Transform text, float readtime)
        {
            var targetText = text.GetComponent<TextMeshProUGUI>();
            //改变颜色
            var str = targetText.text;
            targetText.text = $"<color=#F13418>{str}</color>";

            text.DOScale(new Vector3(_oriScale.x * 1.15f, _oriScale.y * 0.85f, _oriScale.z), readtime * 0.428f).SetLink(text.gameObject).OnComplete(() =>
            {
                text.DOScale(new Vector3(_oriScale.x * 0.85f, _oriScale.y * 1.15f, _oriScale.z), readtime * 0.285f).SetLink(text.gameObject).OnComplete(() =>
                {
                    text.DOScale(_oriScale, readtime * 0.285f).SetLink(text.gameObject);
                });
            });
            await UniTask.Delay(TimeSpan.FromSeconds(readtime), cancellationToken: Token).SuppressCancellationThrow();
            targetText.text = str;
        }
        /// <summary>
        /// Announces the end of the award card.
        /// </summary>
        private void FinishDraw()
        {
            SendNotification("ccoursesawardcmds_award_card_end");
        }

        #region Override function

        public override void OnInitData()
        {
        }

        public override void OnInitWidget()
        {
        }

        protected override void OnRegistered()
        {
        }

        /// <summary>
        /// Destroys the mover still held so its motion does not outlive the mediator.
        /// </summary>
        protected override void OnRemoved()
        {
            if (_curveMover != null)
            {
                _curveMover.DestroySelf();
            }
        }
        #endregion Override function
    }

}
