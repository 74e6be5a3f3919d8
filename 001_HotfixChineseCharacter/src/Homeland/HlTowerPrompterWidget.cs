/*
 * Drives a prompter button whose uses are counted in GameProxy. InitButtonData reads the count,
 * hides the widget at zero and shrinks the icon to zero scale, so it cannot be guided until Show
 * slides the icon in and restores its scale. Show can also fly a tool transform into the icon,
 * then squashes the icon and reports the turntable as complete. A click re-reads the count and,
 * when positive, spends one, greys the icon at zero and sends notifications to the question flow.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using static XPI.Res;
using Babybus.CodingTools;
using Babybus.Evo.ScreenAdapter;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlTowerPrompterWidget : HlUiButtonBaseWidget
    {
        /// <summary>
        /// Local copy only; every change goes through GameProxy, and its returned total replaces
        /// this value.
        /// </summary>
        private int _count;
        /// <summary>
        /// Null until LoadMat finishes, so reaching zero before then assigns null and the icon
        /// keeps its default material.
        /// </summary>
        private Material _grayMat;
        private GameProxy _gameProxy;
        private HlChallengeTowerProxy _towerProxy;

        public const string AB = "homelandchallengetower.seg/prefab/hltowerprompter.prefab";

        public override void InitButtonData()
        {
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            _towerProxy = AppCore.Facade.GetProxy<HlChallengeTowerProxy>("HlChallengeTowerProxy");
            Icon_RectTransform.localScale = Vector3.zero;
            _count = _gameProxy.HlGetForceRightCount();
            // The widget is deactivated here but still gets its text set and its material loading
            // started.
            if (_count == 0)
            {
                gameObject.SetActive(false);
            }
            Text__TMP_TextMeshProUGUI.text = _count.ToString();
            LoadMat();
            AppCore.Facade.SendNotification("screenadaptivecmds_adapt_ui", SafeAreaAdaptiveContainer);
        }

        private async void LoadMat()
        {
            var temp = await AppCore.Res.LoadAsync<Material>("_segment#homeland/material/toolgrey.mat", Token);
            // Stores the material only if the load succeeded and the widget was not disposed while
            // waiting.
            if (temp.IsLoaded && !IsDisposed)
            {
                _grayMat = temp.Result;
            }
        }

        public bool CheckIsCanGuide()
        {
            // Needs all three: button enabled, object active, and the icon scaled up by Show.
            return Icon_Button.enabled && gameObject.activeInHierarchy && Icon_RectTransform.localScale != Vector3.zero;
        }

        public void AddChangeCount(int count)
        {
            // GameProxy returns the new total, e.g. 2 plus a count of 3 gives 5, which is then
            // shown.
            _count = _gameProxy.HlAddForceRightCount(count);
            UpdateNumber();
        }

        private void UpdateNumber()
        {
            Text__TMP_TextMeshProUGUI.text = _count.ToString();
            if (_count == 0)
            {
                Icon_Image.material = _grayMat;
                CountIcon_Image.material = _grayMat;
            }
            else
            {
                Icon_Image.material = null;
                CountIcon_Image.material = null;
            }
        }

        protected override void OnClickButtonCallback()
        {
            base.OnClickButtonCallback();
            // Reads the proxy again rather than trusting _count; a negative value matches neither
            // branch and the click does nothing.
            _count = _gameProxy.HlGetForceRightCount();
            if (_count == 0)
            {
                Audio.Voice.Play("homelandchallengetower.seg/audio/voice/vjld00305.ogg");
            }
            else if (_count > 0)
            {
                Audio.Sound.Play("homelandchallengetower.seg/audio/sound/sfxcgjld02039.ogg");
                // Picks the voice while the prompter guide is still pending; the guide is marked
                // complete right after.
                if (_towerProxy.isNeedPrompterGuide)
                {
                    Audio.Voice.Play("homelandchallengetower.seg/audio/voice/vjld00280.ogg");
                }
                else
                {
                    Audio.Voice.Play("homelandchallengetower.seg/audio/voice/vjld00297.ogg");
                }
                _towerProxy.HlCompleteTowerForceRightGuide();
                _count = _gameProxy.HlReduceForceRightCount(1);
                UpdateNumber();
                // Blocks further clicks; the hide-wrong-option notification carries the icon's
                // world position as its payload.
                SetIsCanClick(false);
                AppCore.Facade.SendNotification("homelandcmds_reset_stop_question_guide");
                AppCore.Facade.SendNotification("homelandchallengetowercmds_hide_wrong_option", Icon_Button.transform.position);
            }
        }

        public void Show(Transform tool)
        {
            _count = _gameProxy.HlGetForceRightCount();
            // Reactivates only when a tool arrives and the count is zero, which is the case
            // InitButtonData hid the widget for.
            if (tool != null && _count == 0)
            {
                gameObject.SetActive(true);
                AppCore.Facade.SendNotification("screenadaptivecmds_adapt_ui", SafeAreaAdaptiveContainer);
            }

            SetIsCanClick(false);
            // Input and the idle animator stay off while the icon moves.
            Icon_Animator.enabled = false;
            Vector2 targetPos = Icon_RectTransform.anchoredPosition;
            // Starts the icon at x = 125 with its current y and tweens back to the saved position
            // over 0.3 s.
            Icon_RectTransform.anchoredPosition = new Vector2(125, targetPos.y);
            Icon_RectTransform.localScale = _oriLocalScale;
            Icon_RectTransform.DOAnchorPos(targetPos, 0.3f).OnComplete(() =>
            {
                // Without a tool the slide alone ends the show and re-enables clicking and the
                // animator.
                if (tool == null)
                {
                    SetIsCanClick(true);
                    Icon_Animator.enabled = true;
                    return;
                }
                Audio.Sound.Play("homelandchallengetower.seg/audio/sound/sfxcgjld02026.ogg");
                // The tool is moved under the icon's parent, scales to 1 over 0.45 s and curves
                // onto the icon over 0.6 s; on arrival the icon squashes and the
                // turntable-complete notification is sent.
                tool.SetParent(Icon_RectTransform.parent);
                tool.DOScale(1f, 0.45f).SetLink(tool.gameObject);
                CurveMover.Move(tool.gameObject, Icon_RectTransform.position, 0.6f, () =>
                {
                    ScaleAnimation();
                    AppCore.Facade.SendNotification("homelandchallengetowercmds_complete_turntable");
                }, 0.5f);
            }).SetLink(Icon);
        }

        private void ScaleAnimation()
        {
            // Four chained scale steps, 1.3×0.85, 1, 1.1×0.95, 1, last 0.075 + 0.1 + 0.15 + 0.1 =
            // 0.425 s; the animator is re-enabled only after the last one.
            DOTween.Sequence().Append(Icon_RectTransform.DOScale(new Vector3(1.3f, 0.85f, 1f), 0.075f)
                .SetEase(Ease.OutQuad).SetLink(Icon)).Append(Icon_RectTransform.DOScale(new Vector3(1f, 1f, 1f), 0.1f)
                .SetEase(Ease.OutBack).SetLink(Icon)).Append(Icon_RectTransform.DOScale(new Vector3(1.1f, 0.95f, 1f), 0.15f)
                .SetEase(Ease.OutQuad).SetLink(Icon)).Append(Icon_RectTransform.DOScale(new Vector3(1f, 1f, 1f), 0.1f)
                .SetEase(Ease.OutBack).SetLink(Icon)).OnComplete(() =>
            {
                Icon_Animator.enabled = true;
            }).SetLink(Icon);
        }

        public GameObject Text__TMP { get; private set; }
        public GameObject Icon { get; private set; }
        public GameObject CountIcon { get; private set; }
        public Image Icon_Image { get; private set; }
        public Image CountIcon_Image { get; private set; }
        public SafeAreaAdaptiveContainer SafeAreaAdaptiveContainer { get; private set; }
        public TextMeshProUGUI Text__TMP_TextMeshProUGUI { get; private set; }

        protected HlTowerPrompterWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Text__TMP = BaseView.FindObject("Icon/剩余次数/Text (TMP)", transform);
            Text__TMP_TextMeshProUGUI = Text__TMP.GetComponent<TextMeshProUGUI>();
            Icon = BaseView.FindObject("Icon", transform);
            Icon_Image = Icon.GetComponent<Image>();
            CountIcon = BaseView.FindObject("Icon/剩余次数", transform);
            SafeAreaAdaptiveContainer = transform.GetComponent<SafeAreaAdaptiveContainer>();
            CountIcon_Image = CountIcon.GetComponent<Image>();
        }
    }
}
