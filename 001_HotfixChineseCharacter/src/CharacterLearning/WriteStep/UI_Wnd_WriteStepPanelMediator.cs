/*
 * Runs the handwriting panel for one step of character learning. OnInitData saves the panel's
 * resting position and scale and works out an off-screen position. It then starts loading a
 * writing prefab into the view's panel. When the sprites, colours and brush materials are set on
 * that widget, it sends "writestepcmds_loaded_write_step_ui". After that, incoming notifications
 * change the character, slide the panel in or shrink it away, and pass settings on to the widget.
 * A click mask lets one tap ask for writing to begin. Disabling the view hides the panel and
 * clears the widget's word.
 */
using System.Collections.Generic;
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix;
using Hotfix.ChineseCharacter.Table;
using UnityEngine;
using XPI;
using static XPI.Res;
using Babybus.Evo.Gestures;
using Hotfix.Table;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class UI_Wnd_WriteStepPanelMediator : ViewMediator
    {
        public new const string NAME = "UI_Wnd_WriteStepPanelMediator";

        readonly UI_Wnd_WriteStepPanelView _view;
        CharacterLearningProxy _lProxy;
        WordLibrary _wordLibrary;
        Vector3 _oriPos;
        Vector3 _oriScale;
        /// <summary>
        /// Starts 2300 units to the right. OnInitData replaces it so it keeps the resting y and z.
        /// </summary>
        Vector3 _hidePos = new Vector3(2300, 0, 0);
        /// <summary>
        /// Null until the async prefab load in AddCombineWritePanel finishes. Some handlers below
        /// check for null before using it.
        /// </summary>
        WritingCombineWidget _writeCombineW;

        private string _character;
        public UI_Wnd_WriteStepPanelMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_WriteStepPanelView;
        }

        override protected void OnRegistered()
        {
            // DisableMethod runs each time the view's GameObject is disabled. OnRemoved detaches
            // it again.
            _view.gameObject.HandleOnDisableEvent(DisableMethod);
            // The mask stays hidden until "writestepcmds_set_can_click_screen_quick_to_write"
            // shows it.
            _view.ClickMask.SetActive(false);

            _view.ClickMask.OnDown(OnClickMask);
        }

        private void OnClickMask()
        {
            // The mask hides itself, so each time it is shown it handles one tap.
            _view.ClickMask.SetActive(false);
            SendNotification("writestepcmds_click_screen_and_set_to_write");
        }

        override protected void OnRemoved()
        {
            _view.gameObject.UnHandleOnDisableEvent(DisableMethod);
        }

        public override List<string> ListenNotices()
        {
            List<string> list = new List<string>();
            list.Add("writestepcmds_update_writing_panel");
            list.Add("writestepcmds_is_show_common_write_ui");
            list.Add("writestepcmds_is_direct_show_common_write_ui");
            list.Add("writestepcmds_set_complete_a_stroke_delay_time");
            list.Add("writestepcmds_set_can_write_character");
            list.Add("writestepcmds_change_write_need_things");
            list.Add("writestepcmds_free_save_write_word_tex");
            list.Add("writestepcmds_interaction_voice_tip");
            list.Add("writestepcmds_set_can_click_screen_quick_to_write");
            list.Add("writingcharactercmds_change_writting_type");
            return list;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "writestepcmds_update_writing_panel"://更新写字板
                    ReadyForCombineWrite(args[0] as string);
                    break;
                case "writestepcmds_is_show_common_write_ui"://打开或隐藏写字区域
                    // With one argument, isCanDirectWrite defaults to true. Any other argument
                    // count does nothing.
                    if (args.Length == 1)
                    {
                        ShowPanel((bool)args[0]);
                    }
                    else if (args.Length == 2)
                    {
                        ShowPanel((bool)args[0], (bool)args[1]);
                    }
                    break;
                case "writestepcmds_is_direct_show_common_write_ui":
                    IsDirectShowPanel((bool)args[0]);
                    break;
                case "writestepcmds_set_complete_a_stroke_delay_time":
                    // Defaults to 0.5 seconds when no argument is sent. The argument must be a
                    // boxed float, or the cast throws.
                    float t = 0.5f;
                    if (args.Length != 0)
                    {
                        t = (float)args[0];
                    }
                    _writeCombineW.delayInitNextStrokeTime = t;
                    break;
                case "writestepcmds_set_can_write_character":
                    if (_writeCombineW == null)
                        break;
                    SetCanWrite();
                    break;
                case "writestepcmds_change_write_need_things":
                    {
                        // Arguments come in this order: colour, start sprite, end sprite, brush
                        // sprite. Each of the first three is wrapped in a one-element array. The
                        // final colour is default, which is all zeros.
                        Color col = (Color)args[0];
                        Sprite a = (Sprite)args[1];
                        Sprite b = (Sprite)args[2];
                        Sprite brushSprite = (Sprite)args[3];
                        _writeCombineW.SetWriteUseParameter(new Color[] { col }, new Sprite[] { a }, new Sprite[] { b }, brushSprite, new Color());
                    }
                    break;
                case "writestepcmds_free_save_write_word_tex":
                    {
                        StorageBabyInfoProxy storageBabyInfoProxy = Facade.GetProxy<StorageBabyInfoProxy>("StorageBabyInfoProxy");

                        // Saves the written character's texture only when the stored write style
                        // is Free.
                        if (storageBabyInfoProxy.WriteStyle != (int)WritingType.Free)
                            break;


                        _writeCombineW.SaveWordTexMethod();
                    }
                    break;
                case "writestepcmds_interaction_voice_tip":
                    _writeCombineW.VoiceTipName = (string)args[0];
                    break;
                case "writestepcmds_set_can_click_screen_quick_to_write":
                    _view.ClickMask.SetActive(true);
                    break;
                case "writingcharactercmds_change_writting_type":
                    if (_writeCombineW != null)
                        _writeCombineW.ChangeWriteType();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// async void, so the caller does not wait for it. The prefab is created under the view's
        /// Panel, wrapped as a widget, and then configured.
        /// </summary>
        private async void AddCombineWritePanel()
        {
            IRes<GameObject> obj = await AppCore.Res.LoadAsync<GameObject>("_segment#writing/prefab/writingcombine.prefab", Token);
            GameObject writePanel = Object.Instantiate(obj.Result, _view.Panel.transform);
            _writeCombineW = AddWidget<WritingCombineWidget>(writePanel.transform);
            await SetCombineParameter().SuppressCancellationThrow();
        }

        private async UniTask SetCombineParameter()
        {
            // The six sprites load at the same time. Their order matters: indices 0–2 are start
            // sprites and 3–5 are end sprites, each lining up with colorArr by position.
            // SuppressCancellationThrow returns a tuple whose second item holds the results.
            var arr = await UniTask.WhenAll(AppCore.Res.LoadAsync<Sprite>("_com/ui/writingui/橙子-起点.png", Token).AsUniTask(true),
                AppCore.Res.LoadAsync<Sprite>("_com/ui/writingui/草莓-起点.png", Token).AsUniTask(true),
                AppCore.Res.LoadAsync<Sprite>("_com/ui/writingui/葡萄-起点.png", Token).AsUniTask(true),
                AppCore.Res.LoadAsync<Sprite>("_com/ui/writingui/橙子-终点.png", Token).AsUniTask(true),
                AppCore.Res.LoadAsync<Sprite>("_com/ui/writingui/草莓-终点.png", Token).AsUniTask(true),
                AppCore.Res.LoadAsync<Sprite>("_com/ui/writingui/葡萄-终点.png", Token).AsUniTask(true)
            ).SuppressCancellationThrow();

            var sprite = arr.Item2;
            // Stops if the mediator was destroyed while the loads were still running.
            if (Destroyed)
                return;

            Sprite[] circleSpriteArr = new Sprite[3] { sprite[0].Result, sprite[1].Result, sprite[2].Result },
                 dotSpriteArr = new Sprite[3] { sprite[3].Result, sprite[4].Result, sprite[5].Result };

            Color[] colorArr = new Color[]
            {
                new Color(173/255f, 112/255f, 66 /255f, 1),
                new Color(244/255f, 95/255f, 145 /255f, 1),
                new Color(137/255f, 108/255f, 220 /255f, 1),
            };
            //材质球
            IRes<Material> mat1 = await AppCore.Res.LoadAsync<Material>("_com/material/writingmat/写字笔刷.mat", Token);
            // Cycles through the three colours by lesson. Lesson 1 gives 0, lesson 3 gives 2,
            // lesson 4 gives 0 again.
            int colorIndex = (_lProxy.CurLessonIndex - 1) % colorArr.Length;

            // The second material and the brush texture load one after the other, inside the
            // argument list.
            _writeCombineW.InitWritingParameter(circleSpriteArr, dotSpriteArr, colorArr, mat1.Result, (await AppCore.Res.LoadAsync<Material>("_com/material/writingmat/写字笔刷 1.mat", Token)).Result,
                (await AppCore.Res.LoadAsync<Texture2D>("_com/ui/writingui/笔刷.png", Token)).Result, colorIndex);
            _writeCombineW.isReceiveAutoWriteStroke = true;
            SendNotification("writestepcmds_loaded_write_step_ui");
        }

        /// <summary>
        /// Puts the panel back to its resting scale and position and deactivates it. Hiding shrinks
        /// the panel to zero scale, and ShowPanel does not restore scale, so this reset is what
        /// makes the next show appear at full size.
        /// </summary>
        private async void ReadyForCombineWrite(string character)
        {
            _character = character;
            _wordLibrary = Finder.Get<WordLibrary>(_character);
            _view.Pinyin_TextMeshProUGUI.text = _wordLibrary.Pinyin;
            _view.Panel_RectTransform.localScale = _oriScale;
            _view.Panel.SetActive(false);//pos is hide
            _view.Panel_RectTransform.anchoredPosition3D = _oriPos;

            Log.Info("ReadyForCombineWrite---------------更新写的字-----" + _character + "--");
            // The widget loads the new character's strokes. Cancellation is swallowed.
            await _writeCombineW.UpdateWord(_character).SuppressCancellationThrow();
        }

        /// <summary>
        /// Slides the panel in, or shrinks it out, and changes whether writing is allowed.
        /// </summary>
        public void ShowPanel(bool isShow = true, bool isCanDirectWrite = true)
        {
            if (!_view.Panel.activeSelf)
            {
                _view.Panel.SetActive(true);
            }

            // Stops any slide or shrink still running on the panel so two tweens cannot fight over
            // it.
            DOTween.Kill(_view.Panel_RectTransform);

            if (isShow)
            {
                // Showing slides in from the off-screen position; hiding shrinks the panel where
                // it stands.
                _view.Panel_RectTransform.anchoredPosition3D = _hidePos;
                // 0.5-second slide. SetLink ties the tween to the Panel's lifetime. When it
                // finishes, writing is enabled only if direct writing was requested and the widget
                // has loaded.
                _view.Panel_RectTransform.DOAnchorPos3D(_oriPos, 0.5f).SetLink(_view.Panel).OnComplete(() =>
                {
                    if (isCanDirectWrite && _writeCombineW != null)
                    {
                        Log.Info("ShowPanel--------------开始写字--");
                        SetCanWrite();
                    }
                });
            }
            else
            {
                // Shrinks to zero over 0.3 seconds, then turns writing off. The scale stays at
                // zero until ReadyForCombineWrite resets it.
                _view.Panel_RectTransform.DOScale(0, 0.3f).SetEase(Ease.InQuart).SetLink(_view.Panel).OnComplete(DisableWrite);
            }
        }

        /// <summary>
        /// Same result as ShowPanel, but it jumps straight to the position with no animation.
        /// </summary>
        public void IsDirectShowPanel(bool isShow = true)
        {
            if (!_view.Panel.activeSelf)
            {
                _view.Panel.SetActive(true);
            }

            DOTween.Kill(_view.Panel_RectTransform);

            if (isShow)
            {
                _view.Panel_RectTransform.anchoredPosition3D = _oriPos;
                if (_writeCombineW != null)
                {
                    SetCanWrite();
                }
            }
            else
            {
                _view.Panel_RectTransform.anchoredPosition3D = _hidePos;
                DisableWrite();
            }
        }

        /// <summary>
        /// Sets the writing flag and hides the mask before InitNextStroke, so the widget sees
        /// writing as allowed when it picks the next stroke.
        /// </summary>
        private void SetCanWrite()
        {
            _writeCombineW.isCanWriting = true;
            _view.ClickMask.SetActive(false);
            _writeCombineW.InitNextStroke();//判断接下来要做什么，提示，讲解，正式书写
        }

        private void DisableWrite()
        {
            _writeCombineW?.OnDisableWriting();
        }

        /// <summary>
        /// Runs whenever the view is disabled. It hides the mask and panel, turns writing off, and
        /// clears the widget's word. The null-conditional calls cover a disable that happens before
        /// the widget has loaded.
        /// </summary>
        private void DisableMethod()
        {
            _view.ClickMask.SetActive(false);
            _view.Panel.SetActive(false);
            DisableWrite();
            _writeCombineW?.RemoveWordWidget();
        }

        public override void OnInitData()
        {
            // Must be set before AddCombineWritePanel, because SetCombineParameter reads
            // CurLessonIndex from this proxy.
            _lProxy = Facade.GetProxy<CharacterLearningProxy>("CharacterLearningProxy");

            _view.Panel.SetActive(false);
            _view.transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, 99);//设置层级偏移
            // The resting position and scale are read here, before any tween moves the panel. Show
            // and hide then return to these values.
            _oriPos = _view.Panel_RectTransform.anchoredPosition3D;
            _oriScale = _view.Panel_RectTransform.localScale;
            _hidePos = new Vector3(2300, _oriPos.y, _oriPos.z);

            // Sets the starting character from the proxy's current index.
            _character = _lProxy.Characters[_lProxy.CurCharacterIndex];

            // Not awaited. Writing handlers that arrive before the load finishes still see a null
            // widget.
            AddCombineWritePanel();
        }
        public override void OnInitWidget()
        {
        }
    }
}
