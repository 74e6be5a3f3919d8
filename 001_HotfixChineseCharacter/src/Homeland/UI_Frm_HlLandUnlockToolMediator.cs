/*
 * Shows the tools the player has just unlocked when SHOW_UNLOCK_TOOL arrives. ShowTool collects
 * tool ids, clears their new flags and activates the ToolParent child at index count minus one.
 * For each id it instantiates ToolPrefab, awaits its sprite, scales the tool up and adds a display
 * effect. It then plays one of three random voice clips. One second after the clip ends, it hides
 * the effects and Bg and sends COMPLETE_SHOW_UNLOCK_TOOL with the tool transforms. _unlockTools
 * and _showEffect are rebuilt on every call and read by that timeout.
 */
using System;
using System.Collections.Generic;
using App.Main;
using DG.Tweening;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.UI;
using static XPI.Aud;
using static XPI.Res;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class UI_Frm_HlLandUnlockToolMediator : ViewMediator
    {
        public new const string NAME = "UI_Frm_HlLandUnlockToolMediator";

        private readonly UI_Frm_HlLandUnlockToolView _view;

        public UI_Frm_HlLandUnlockToolMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Frm_HlLandUnlockToolView;
        }

        public override List<string> ListenNotices() => new List<string>
        {
            HomelandMainLandCmds.SHOW_UNLOCK_TOOL
        };

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case HomelandMainLandCmds.SHOW_UNLOCK_TOOL:
                    ShowTool();
                    break;
            }
        }

        public override void OnInitData()
        {
        }

        public override void OnInitWidget()
        {
        }

        /// <summary>
        /// One entry per tool id. Entries for tools whose sprite failed to load still hold the
        /// transform that was instantiated for them.
        /// </summary>
        private Transform[] _unlockTools;
        /// <summary>
        /// Same length as _unlockTools; entries stay null for skipped tools, which is why the
        /// timeout uses ?.
        /// </summary>
        private GameObject[] _showEffect;

        private async void ShowTool()
        {
            var homelandProxy = AppCore.Facade.GetProxy<HomelandProxy>();
            // Requests 8 ids. When fewer come back, the shortfall is requested from
            // HlNewGetTowerTool; for example, 5 unlock ids lead to a request for 3 tower ids.
            var bubbleIds = AppCore.Facade.GetProxy<GameProxy>().HlNewGetUnlockTool(8);
            if (bubbleIds.Count < 8)
            {
                bubbleIds.AddRange(AppCore.Facade.GetProxy<GameProxy>().HlNewGetTowerTool(8 - bubbleIds.Count));
            }

            AppCore.Facade.GetProxy<GameProxy>().SetAllToolUnNew();

            _unlockTools = new Transform[bubbleIds.Count];
            _showEffect = new GameObject[_unlockTools.Length];

            // ToolParent needs a child layout for each possible count, each with at least that
            // many slots. bubbleIds must be non-empty, since 0 ids gives index -1.
            var parent = _view.ToolParent.transform.GetChild(_unlockTools.Length - 1);
            parent.gameObject.SetActive(true);
            Audio.Sound.Play("homelandmainland.seg/audio/sound/sfxcgjld03002.ogg", PlayPolicy.Stop, false);

            // A single tool is shown at double size. When that tool is HlToolDes.种植区_新家具_种子车, the
            // layout parent is also scaled by 1.8. With more than one tool, each scales to 1.
            var showSize = 1f;
            if (_unlockTools.Length == 1)
            {
                showSize = 2;
                if (bubbleIds[0].Equals(HlToolDes.种植区_新家具_种子车.ToString()))
                    parent.localScale = Vector3.one * 1.8f;
            }

            for (var i = 0; i < _unlockTools.Length; i++)
            {
                // Each tool is instantiated and named before its sprite loads, so every slot gets
                // a tool object even if the load fails.
                _unlockTools[i] = UnityEngine.Object.Instantiate(_view.ToolPrefab, parent.GetChild(i)).transform;
                _unlockTools[i].name = bubbleIds[i];
                var newToolSpriteResTask =
                    AppCore.Res.LoadAsync<Sprite>(homelandProxy.GetToolUiPath(bubbleIds[i]), Token);
                var newToolSpriteRes = await newToolSpriteResTask;
                // If the view is destroyed, the method returns without setting the timeout, and
                // COMPLETE_SHOW_UNLOCK_TOOL is never sent. A tool whose sprite fails to load is
                // skipped.
                if (Destroyed) return;
                if (!newToolSpriteRes.IsLoaded) continue;
                _unlockTools[i].GetChild(0).GetComponent<Image>().sprite = newToolSpriteRes.Result;
                // Scales the tool to showSize over 0.2 s. The effect below copies Bg's first child
                // and multiplies its scale by the same factor.
                _unlockTools[i].DOScale(showSize, 0.2f).SetLink(_unlockTools[i].gameObject);
                _showEffect[i] = UnityEngine.Object.Instantiate(_view.Bg.transform.GetChild(0).gameObject,
                    parent.GetChild(i));
                _showEffect[i].name = "通用展示效果01_UI层_Holder";
                _showEffect[i].transform.localScale *= showSize;
                EffectManager.ShowHolders(_showEffect[i].name, _showEffect[i]);
            }

            var showTime = 0f;
            // Random.Range with int arguments excludes the upper bound, so voiceId is 0, 1 or 2,
            // one value per clip.
            var voiceId = Random.Range(0, 3);
            switch (voiceId)
            {
                case 0:
                    showTime = Audio.Voice.Play("homelandmainland.seg/audio/voice/vjld02002.ogg", false).Length;
                    break;
                case 1:
                    showTime = Audio.Voice.Play("homelandmainland.seg/audio/voice/vjld02003.ogg", false).Length;
                    break;
                default:
                    showTime = Audio.Voice.Play("homelandmainland.seg/audio/voice/vjld02004.ogg", false).Length;
                    break;
            }

            // The delay is the clip length plus one second; for example, a 2.5 s clip gives 3.5 s
            // before the effects hide and completion is announced.
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                for (var i = 0; i < _showEffect.Length; i++)
                {
                    // ?. skips effects that were never created because their sprite failed to
                    // load.
                    _showEffect[i]?.SetActive(false);
                }

                _view.Bg.SetActive(false);
                AppCore.Facade.SendNotification(HomelandMainLandCmds.COMPLETE_SHOW_UNLOCK_TOOL, _unlockTools);
            }, showTime + 1f);
        }

        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {
        }
    }
}
