/*
 * Runs one history-story game screen. On registration it loads, one after another, a tip panel
 * prefab chosen by the proxy's game type, an optional set of four item prefabs and a subclass
 * hook, then reports that loading finished. It also creates an item-effect container and an
 * optional hidden stay effect. It then reacts to the notices it listens for, mostly by forwarding
 * them to the tip panel widget. Subclasses change loading and panel placement through the virtual
 * methods. For word-group games it also runs an animation that flies a word's text into the panel
 * and reports when it ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Hotfix.ChineseCharacter.Table;
using Cysharp.Threading.Tasks;
using XPI;
using static XPI.Res;
using App.Main;
using DG.Tweening;
using TMPro;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.History
{
    public class UI_Frm_HsGameBaseMediator : ViewMediator
    {
        /// <summary>
        /// Mediator的唯一名字作为标识
        /// </summary>
        public new const string NAME = "UI_Frm_HsGameBaseMediator";
        /// <summary>
        /// Set with `as` in the constructor, so it is null when the view component is of another
        /// type.
        /// </summary>
        readonly UI_Frm_HsGameBaseView _view;
        
        /// <summary>
        /// Stays null until LoadTipPanel succeeds, which is why the notice handlers reach it
        /// through `?.` and do nothing before then.
        /// </summary>
        protected PanelButtonBaseWidget _tipPlane; //题板

        protected HistoryStoryProxy _proxy;

        /// <summary>
        /// Null unless isLoadStayItemEffect is set and the prefab loaded; it is shown only while a
        /// word flies to the panel.
        /// </summary>
        private GameObject _stayItemEffectObj; //滞留Item特效
        
        /// <summary>
        /// 构造函数，给界面起一个名字，你一般不用修改它
        /// </summary>
        /// <param name="viewComponent"></param>
        public UI_Frm_HsGameBaseMediator(object viewComponent) : base(NAME,viewComponent)
        {
            _view = viewComponent as UI_Frm_HsGameBaseView;
        }

        /// <summary>
        /// 系统通知处理（监听）
        /// </summary>
        /// <returns></returns>
        public override List<string> ListenNotices() //纯热更新的Mediator可以继承这个虚方法来监听需要的通知
        {
            // Every name in this list has a matching case in HandleNotices.
            return new List<string>()
            {
                "historystorycmds_set_tip_panel_can_click",
                "historystorycmds_open_auto_play_word",
                "historystorycmds_stop_auto_play_word",
                "historystorycmds_ui_init_word",
                "historystorycmds_show_tip_panel",
                "historystorycmds_hide_tip_panel",
                "historystorycmds_tip_panel_read_word",
                "historystorycmds_word_fly_to_panel"
            };
        }

        /// <summary>
        /// 系统通知处理（回调）
        /// </summary>
        /// <param name="name">通知的名字就是一个String</param>
        /// <param name="args">根据约定，通知携带的参数转为object[]数组</param>
        public override void HandleNotices(string name, object[] args) //纯热更新的Mediator可以继承这个虚方法来处理需要的通知
        {
            // Each case casts args to the type its sender must supply, so a notice with a missing
            // or mistyped argument throws here.
            switch (name)
            {
                case "historystorycmds_ui_init_word":
                    InitWordData((WordLibrary)args[0]);
                    break;
                case "historystorycmds_set_tip_panel_can_click":
                    SetTipPlaneCanClick((bool)args[0]);
                    break;
                case "historystorycmds_open_auto_play_word": //自动播放音频
                    AutoPlayWordAudio();
                    break;
                case "historystorycmds_stop_auto_play_word": //停止自动播放音频
                    StopAutoPlayWordAudio();
                    break;
                case "historystorycmds_show_tip_panel":
                    _tipPlane?.Show();
                    break;
                case "historystorycmds_hide_tip_panel":
                    _tipPlane?.Hide(0.5f);
                    break;
                case "historystorycmds_tip_panel_read_word":
                    _tipPlane?.ReadWord();
                    break;
                case "historystorycmds_word_fly_to_panel":
                    // args[0] is the item's transform and args[1] the text on it that will fly to
                    // the panel.
                    OnControlTipWordText((Transform)args[0], (TMP_Text)args[1]);
                    break;
            }
        }

        #region 系统方法
        /// <summary>
        /// 此处获取代理并初始化数据（在LoadUI之前执行）
        /// </summary>
        public override void OnInitData()
        {
            // This has to be set before OnRegistered, because LoadTipPanel, LoadItem and
            // LoadStayItemEffectObj all read the proxy.
            _proxy = AppCore.Facade.GetProxy<HistoryStoryProxy>("HistoryStoryProxy");
        }

        /// <summary>
        /// 初始化完成后，资源加载之前执行
        /// </summary>
        protected override void OnRegistered() //初始化数据
        {
            // LoadUI is async void and returns at its first await. So LoadItemEffect and
            // LoadStayItemEffectObj run while the panel and items are still loading.
            LoadUI();
            
            LoadItemEffect();
            LoadStayItemEffectObj();
        }
        #endregion

        #region 自定义方法
        async void LoadUI()
        {
            // Cancellation is swallowed, and a destroyed mediator returns normally from each
            // loader. So the finish notice below is still sent after a cancelled, failed or
            // skipped load.
            await LoadTipPanel().SuppressCancellationThrow();
            await LoadItem().SuppressCancellationThrow();
            await LoadOther().SuppressCancellationThrow();
            
            
            SendNotification("historystorycmds_finish_load_prefab_ui");
        }

        protected virtual async UniTask LoadTipPanel()
        {
            // Listen panel is the default. For example, 看图识字 gives lookpanelbutton, 听音组词 gives
            // wordgrouppanelbutton, and any other type keeps this path. The widget chosen below
            // must match.
            string path = "historystory.seg/prefab/panelbutton/listenpanelbutton.prefab";
            if (_proxy.GameType == AnswerQuestionType.看图识字)
                path = "historystory.seg/prefab/panelbutton/lookpanelbutton.prefab";
            else if (_proxy.GameType == AnswerQuestionType.听音组词)
                path = "historystory.seg/prefab/panelbutton/wordgrouppanelbutton.prefab";
            IRes<GameObject> game = await AppCore.Res.LoadAsync<GameObject>(path, Token);
            // The mediator can be destroyed while the load is awaited; returning here avoids
            // creating the panel in a torn-down view.
            if (Destroyed) return;
            if (game != null && game.Result != null)
            {
                GameObject panelObj = GameObject.Instantiate(game.Result, _view.SafeArea);
                if (_proxy.GameType == AnswerQuestionType.看图识字)
                {
                    _tipPlane = AddWidget<LookPanelButtonWidget>(panelObj.transform);
                } else if (_proxy.GameType == AnswerQuestionType.听音组词)
                {
                    _tipPlane = AddWidget<WordGroupPanelButtonWidget>(panelObj.transform);
                }
                else
                {
                    _tipPlane = AddWidget<ListenPanelButtonWidget>(panelObj.transform);
                }

                // Other code reads the panel's transform from the proxy.
                _proxy.currentTipbutton = _tipPlane.transform;
                // Called only after a successful load, because SetTipPanelPos uses _tipPlane
                // without a null check.
                SetTipPanelPos();
            }
            else
                Log.Error("题板加载失败" + path);
        }

        protected virtual async UniTask LoadOther()
        {
        }

        protected virtual async UniTask LoadItem()
        {
            // With isLoadItem false, no items are created and no set_item notice is sent.
            if (!_proxy.isLoadItem)
                return;
            IRes<GameObject> game = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/prefab/itembase.prefab", Token);
            if (Destroyed) return;
            if (game != null && game.Result != null)
            {
                // One copy goes under each child named 1 to 4 of the slot object, and its local
                // position is zeroed so it sits exactly on its slot.
                GameObject[] gs = new GameObject[4];
                for (int i = 0; i < 4; i++)
                {
                    gs[i] = GameObject.Instantiate(game.Result,
                        _view.transform.Find($"四个item的位置/{i + 1}"));
                    gs[i].transform.localPosition = Vector3.zero;
                }

                // The array is wrapped so that listeners get all four items as args[0].
                SendNotification("historystorycmds_set_item", new object[] { gs });
            }
        }

        protected virtual void LoadItemEffect()
        {
            // An empty container on the view's layer, given a RectTransform, is passed to
            // listeners as the parent for item effects.
            GameObject effectParent = new GameObject("Item特效");
            effectParent.transform.SetParent(_view.transform);
            effectParent.SetLayer(_view.gameObject.layer);
            RectTransform rectTransform = effectParent.AddComponent<RectTransform>();
            SendNotification("historystorycmds_set_item_effect", effectParent.transform);
        }

        async void LoadStayItemEffectObj()
        {
            if (!_proxy.isLoadStayItemEffect) return;
            // The stay effect is created hidden and turned on only during OnControlTipWordText.
            IRes<GameObject> game = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/effect/点击拖尾前奏/点击拖尾前奏.prefab", Token);
            if (Destroyed) return;
            if (game != null && game.Result != null)
            {
                _stayItemEffectObj = GameObject.Instantiate(game.Result, _view.transform);
                _stayItemEffectObj.SetActive(false);
            }
        }
        
        /// <summary>
        /// 初始化单词数据
        /// </summary>
        /// <param name="wordData"></param>
        protected virtual void InitWordData(WordLibrary wordData)
        {
            // The third-wrong flag is reset for each new word before the panel shows it.
            _proxy.isInThirdTimeWrong = false;
            _tipPlane?.SetWord(wordData);
        }

        /// <summary>
        /// 设置题板位置
        /// </summary>
        protected virtual void SetTipPanelPos()
        {
            // Anchors the panel at the left middle of its parent and offsets it 162 right and 66
            // up from there. Subclasses override this to place it elsewhere.
            RectTransform rect = _tipPlane.transform.GetComponent<RectTransform>();
            rect.anchorMin = new Vector2(0, 0.5f);
            rect.anchorMax = new Vector2(0, 0.5f);
            rect.anchoredPosition3D = new Vector3(162, 66, 0);
        }
        
        /// <summary>
        /// 自动播放词音频
        /// </summary>
        protected virtual void AutoPlayWordAudio()
        {
            // The word is read once at once, then the panel's automatic replay starts.
            _tipPlane?.ReadWord();
            _tipPlane?.OpenAutoAudioPlay();
        }
        
        /// <summary>
        /// 停止自动播放词音频
        /// </summary>
        protected virtual void StopAutoPlayWordAudio()
        {
            _tipPlane?.StopAutoAudioPlay();
        }
        
        /// <summary>
        /// 设置题板可否点击
        /// </summary>
        /// <param name="isClick"></param>
        private void SetTipPlaneCanClick(bool isClick)
        {
            _tipPlane?.SetIsCanClick(isClick);
        }

        void OnControlTipWordText(Transform wordTrans, TMP_Text text)
        {
            // Only the word-group panel takes part. For other panels the notice is ignored and no
            // end notice is sent.
            if (!(_tipPlane is WordGroupPanelButtonWidget)) return;
            WordGroupPanelButtonWidget wordGroupPanel = (WordGroupPanelButtonWidget)_tipPlane;
            // The text's original local position and scale are saved so it can be put back on its
            // item after the animation.
            Vector3 oriPos = text.transform.localPosition;
            Vector3 oriScale = text.transform.localScale;
            // The text is moved under the view so its flight no longer depends on the item, which
            // is then shrunk to zero scale; this method does not restore that scale.
            text.transform.SetParent(_view.transform); 
            text.color = new Color32(241,100,8,255);
            wordTrans.localScale = Vector3.zero;
            if (_stayItemEffectObj != null)
            {
                _stayItemEffectObj.transform.position = wordTrans.position;
                _stayItemEffectObj.SetActive(true);
            }
            //程序控制
            text.transform.DOScale(0.2f, 0.5f).SetLink(text.gameObject);
            text.transform.DOMove(wordGroupPanel.pinyinObject.position, 0.5f).SetLink(text.gameObject).OnComplete(() =>
            {
                // The text may have been destroyed during the tween, so the follow-up runs only
                // while it still exists.
                if (text != null)
                {
                    text.text = "";
                    text.color = new Color32(84,100,107,255);
                    wordGroupPanel.ReShowRightWords(_proxy.GetCurrentWord());
                    //执行打开词汇面板
                    wordGroupPanel.PlaySimpTerm(() =>
                    {
                        wordGroupPanel.Hide(0.5f);
                        text.transform.SetParent(wordTrans);
                        text.transform.localPosition = oriPos;
                        text.transform.localScale = oriScale;
                        if (_stayItemEffectObj != null)
                        {
                            _stayItemEffectObj.SetActive(false);
                        }
                        SendNotification("historystorycmds_word_fly_to_panel_end");
                    });
                }
            });
        }
        #endregion
    }
}
