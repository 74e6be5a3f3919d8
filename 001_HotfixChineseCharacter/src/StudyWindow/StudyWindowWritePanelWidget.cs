/*
 * Builds and runs the character-writing area of the study window. It uses a guided
 * stroke-by-stroke writer or a free-drawing writer, chosen from the stored write style, and TV
 * always gets the guided one. Initialize starts AddWritePanel without awaiting it. That method
 * loads the prefab and its sprites and materials, attaches the writer widget and then calls OnShow
 * if the panel is visible. RefreshPanel stores the word and OnShow loads it into the writer and
 * reveals it. When a word is finished, a coroutine calls OnShow again to restart it. On TV,
 * remote-control Enter presses start automatic writing of the next stroke, gated by the shared
 * _isWriting and _isFinish flags.
 */
using System.Collections;
using Babybus.Evo.RemoteControl;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.StudyWindow
{
    public class StudyWindowWritePanelWidget : BaseWidget
    {
        protected StudyWindowProxy _proxy;
        protected WritingBaseWidget _writeW;

        private WritingType _writingType;

        /// <summary>
        /// Handle of the pending restart coroutine started by WriteWordFinish, kept so StopAll can
        /// cancel it.
        /// </summary>
        private ILRSCoroutine.CoroutineID _finishCoroutine;
        /// <summary>
        /// Set only after the prefab and its pen or brush assets have loaded; until then OnShow
        /// returns at once.
        /// </summary>
        private bool _isLoadPanelFinish;
        private string _word;
        /// <summary>
        /// True from WriteWordFinish until the next OnShow; while it is set, Enter presses and the
        /// TV stroke callback do nothing.
        /// </summary>
        private bool _isFinish;

        protected override void Initialize()
        {
            _proxy = AppCore.Facade.GetProxy<StudyWindowProxy>("StudyWindowProxy");
            var storageBabyInfo = AppCore.Facade.GetProxy<StorageBabyInfoProxy>("StorageBabyInfoProxy");
            _writingType = (WritingType)storageBabyInfo.WriteStyle; // 写字版本
            // TV forces the guided writer, because Enter handling further down only acts on a
            // WritingGeneralWidget.
            if (ChineseCharacterUtility.IsTV())
            {
                _writingType = WritingType.General;
            }
            if (!_isLoadPanelFinish)
            {
                // Not awaited, so Initialize returns before the writer exists; _writeW stays null
                // until the prefab has loaded.
                AddWritePanel();
            }
        }

        protected virtual async UniTask AddWritePanel()
        {
            var path = _writingType == WritingType.General
                ? "_segment#writing/prefab/writinggeneral.prefab"
                : "_segment#writing/prefab/writingfree.prefab";
            var w = await AppCore.Res.LoadAsync<GameObject>(path, Token);
            // The widget may be disposed while the load is awaited, so nothing is instantiated
            // onto its transform after that.
            if (IsDisposed)
            {
                return;
            }
            var go = Object.Instantiate(w.Result, transform);
            go.transform.localPosition = new Vector3(0, 0, -10);
            if (_writingType == WritingType.General)
            {
                var item = AddWidget<WritingGeneralWidget>(go.transform);
                // _writeW is assigned here, before the pen assets finish loading, so code that
                // polls for a non-null writer can proceed early.
                _writeW = item;
                item.SetWordPos(new Vector3(0, 0, 1));
                // Kept hidden until OnShow has loaded a word into it.
                item.gameObject.SetActive(false);
                item.isPauseOnFinishAStorke = false;
                // Cancellation of Token ends the setup quietly instead of throwing; the IsDisposed
                // check after the branch then stops the rest.
                await SetGeneralWritingParamer(item).SuppressCancellationThrow();
                if (ChineseCharacterUtility.IsTV())
                {
                    // On TV, each new stroke clears _isWriting so the next Enter can auto-write
                    // again, and re-applies the default remote item unless the word is done.
                    item.SetInitNextStrokeCallback(() =>
                    {
                        _isWriting = false;
                        if (!_isFinish)
                        {
                            SetDefaultItem();
                        }
                    });
                }
            }
            else
            {
                var item = AddWidget<WritingFreeWidget>(go.transform);
                _writeW = item;
                item.gameObject.SetActive(false);
                await SetFreeWritingParamer(item).SuppressCancellationThrow();
            }

            if (IsDisposed)
            {
                return;
            }

            // The flag must be set before OnShow, which otherwise returns immediately; if the
            // panel is hidden now, a later OnShow call does the showing.
            _isLoadPanelFinish = true;
            if (gameObject.activeSelf)
            {
                OnShow();
            }
            _writeW.Character.transform.localScale = new Vector3(576, 576, 1);
            _writeW.SetFinishCallback(WriteWordFinish);
            return;
        }

        // 通用版本的参数
        private async UniTask SetGeneralWritingParamer(WritingGeneralWidget w)
        {
            // WhenAll returns results in argument order, so indices 0 to 2 are the first three
            // sprites and 3 to 5 the last three.
            var sprites = await UniTask.WhenAll(
                AppCore.Res.LoadAsync<Sprite>("_com/ui/writingui/橙子-起点.png", Token).AsUniTask(true),
                AppCore.Res.LoadAsync<Sprite>("_com/ui/writingui/草莓-起点.png", Token).AsUniTask(true),
                AppCore.Res.LoadAsync<Sprite>("_com/ui/writingui/葡萄-起点.png", Token).AsUniTask(true),
                AppCore.Res.LoadAsync<Sprite>("_com/ui/writingui/橙子-终点.png", Token).AsUniTask(true),
                AppCore.Res.LoadAsync<Sprite>("_com/ui/writingui/草莓-终点.png", Token).AsUniTask(true),
                AppCore.Res.LoadAsync<Sprite>("_com/ui/writingui/葡萄-终点.png", Token).AsUniTask(true));
            if (IsDisposed)
            {
                return;
            }
            var pen = new[]
            {
                sprites[0].Result, sprites[1].Result, sprites[2].Result
            };
            var guide = new[]
            {
                sprites[3].Result, sprites[4].Result, sprites[5].Result
            };

            // Three colours, matched by index with the three pen sprites above.
            var colors = new Color[3];
            colors[0] = new Color(0.68f, 0.44f, 0.26f);
            colors[1] = new Color(0.96f, 0.37f, 0.57f);
            colors[2] = new Color(0.53f, 0.42f, 0.86f);

            // Pen and guide are initialised only after this last load and the dispose check, so a
            // disposed widget is never configured.
            var m = await AppCore.Res.LoadAsync<Material>("_com/material/writingmat/写字笔刷.mat", Token);
            if (IsDisposed)
            {
                return;
            }
            
            w.InitPen(pen, colors, m.Result);
            w.InitGuide(guide);
        }

        // 自由版本的参数
        private async UniTask SetFreeWritingParamer(WritingFreeWidget w)
        {
            // Material and texture load one after another, with a dispose check after each await.
            var m = await AppCore.Res.LoadAsync<Material>("_com/material/writingmat/写字笔刷 1.mat", Token);
            if (IsDisposed)
            {
                return;
            }
            
            var texture = await AppCore.Res.LoadAsync<Texture2D>("_com/ui/writingui/笔刷.png", Token);
            if (IsDisposed)
            {
                return;
            }
            w.InitFreeWrite(m.Result, texture.Result, new Color(0.8901961f, 0.3882353f, 0.2392157f));
        }

        /// <summary>
        /// The same word as before leaves the writer as it is; a new word, or the first word when
        /// _word is null, hides the writer until OnShow loads it.
        /// </summary>
        public virtual void RefreshPanel(string word)
        {
            if (_word != null && _word == word)
            {
                return;
            }
            _word = word;
            _writeW?.gameObject.SetActive(false);
        }

        public async UniTask OnShow()
        {
            if (!_isLoadPanelFinish)
            {
                return;
            }

            // Hidden while the new word loads so the previous character is not shown.
            _writeW.gameObject.SetActive(false);
            await _writeW.UpdateWord(_word, _proxy);
            
            // The panel may be disposed or hidden during the await; then the writer stays hidden.
            if (IsDisposed || !gameObject.activeSelf)
            {
                return;
            }
            
            // Resets both flags for a fresh round, undoing what WriteWordFinish and EnterWrite
            // set.
            _isFinish = false;
            _isWriting = false;
            _writeW.gameObject.SetActive(true);
            _writeW.InitNextStroke();

            SetDefaultItem();
        }

        public void ShowPen()
        {
        }

        public void ClosePen()
        {
            _writeW.OnDisableWriting();
        }

        /// <summary>
        /// Hides the writer and cancels a pending restart; clearing the handle makes a second call
        /// do nothing extra.
        /// </summary>
        public void StopAll()
        {
            _writeW?.gameObject.SetActive(false);
            if (_finishCoroutine != null)
            {
                SGlobal.CurrentScene?.Coroutine?.Remove(_finishCoroutine);
                _finishCoroutine = null;
            }
        }

        protected virtual void WriteWordFinish()
        {
            // Set before the delay so Enter presses and stroke callbacks are ignored until OnShow
            // clears it.
            _isFinish = true;
            _finishCoroutine = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, FinishIEnumerator());
        }

        /// <summary>
        /// Waits via Coro.Wait(1), then reloads the same _word through OnShow, which restarts
        /// writing.
        /// </summary>
        IEnumerator FinishIEnumerator()
        {
            yield return Coro.Wait(1);
            OnShow();
        }

        /// <summary>
        /// Coroutine started by BindTVButton when the writer is not yet loaded; UnBindTVButton
        /// cancels it.
        /// </summary>
        private ILRSCoroutine.CoroutineID _waitWriteWCoroutine;
        private string _tvName = "StudyWindow";

        protected StudyWindowWritePanelWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
        }

        /// <summary>
        /// Registers the pen as the remote control's Enter target. If the writer is not loaded yet,
        /// WaitWriteW sends the same notification once _writeW appears.
        /// </summary>
        public void BindTVButton(string name)  //写字的绑定
        {
            _tvName = name;
            //遥控器模式下默认选择
            if (_writeW != null)
            {
                AppCore.Facade.SendNotification("tvremotecontrollercmds_add_button", name, RemoteControlButton.Enter, _writeW.Pen.gameObject);
            }
            else
            {
                _waitWriteWCoroutine = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, WaitWriteW(name));
            }
        }

        /// <summary>
        /// Subscribes OnPressEnterButton to remote Enter commands; CloseTVButton and UnBindTVButton
        /// remove it.
        /// </summary>
        public void OpenTVButton()  //由于遥控器模块的问题，使用的事件的形式。在finishpanel 或者store中关闭拦截
        {
            RemoteControlManager.Caster.Add(RemoteControlManager.Cmd.OnEnter, OnPressEnterButton);
        }

        /// <summary>
        /// Only on TV, and only when the pen is active and already the remote's current item,
        /// re-applies it as the default item under _tvName.
        /// </summary>
        public void SetDefaultItem() 
        {
            if (!ChineseCharacterUtility.IsTV())
            {
                return;
            }

            if (_writeW != null && _writeW.Pen.gameObject.activeSelf
                && RemoteControlManager.CurrentManifest.CurrentItem == _writeW.Pen.gameObject)
            {
                ChineseCharacterUtility.SetTVDefault(_tvName, _writeW.Pen.gameObject);
            }
        }

        public void CloseTVButton()  //由于遥控器模块的问题，使用的事件的形式。在finishpanel 或者store中关闭拦截
        {
            RemoteControlManager.Caster.Remove(RemoteControlManager.Cmd.OnEnter, OnPressEnterButton);
        }

        /// <summary>
        /// With no writer yet, cancels the pending wait coroutine so the pen is not registered
        /// later.
        /// </summary>
        public void UnBindTVButton(string name)  //写字的绑定
        {
            if (_writeW != null)
            {
                AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_button", name, RemoteControlButton.Enter, _writeW.Pen.gameObject);
            }
            else if (_waitWriteWCoroutine != null)
            {
                SGlobal.CurrentScene?.Coroutine?.Remove(_waitWriteWCoroutine);
            }
            RemoteControlManager.Caster.Remove(RemoteControlManager.Cmd.OnEnter, OnPressEnterButton);
        }

        IEnumerator WaitWriteW(string name)
        {
            // Checks once per frame until AddWritePanel assigns the writer.
            while (_writeW == null)
            {
                yield return null;
            }
            AppCore.Facade.SendNotification("tvremotecontrollercmds_add_button", name, RemoteControlButton.Enter, _writeW.Pen.gameObject);
        }

        // -----------------------------------------TV---------------------------------------------//

        private void OnPressEnterButton(object obj)   //在完成写字的时候，一直监听遥控器的确认按键
        {
            // Presses are ignored before the writer exists, while the panel is hidden and after
            // the word is finished.
            if (_writeW == null)
            {
                return;
            }

            if (!gameObject.activeSelf)
            {
                return;
            }    

            if (_isFinish)
            {
                return;
            }

            // The free writer has no auto-write, so Enter presses do nothing for it.
            var item = _writeW as WritingGeneralWidget;
            if (item != null)
            {
                // A press during an automatic stroke is dropped rather than queued.
                if (item.gPenW == null || item.gPenW.isAutoWriting)
                {
                    return;
                }
                // With the cursor shown, only a press whose manifest has the pen as current item
                // counts; without a cursor, any press writes.
                if (RemoteControlManager.IsShowCursor)
                {
                    if (obj != null)
                    {
                        var manifest = obj as RemoteControlManifest;
                        if (manifest != null && manifest.CurrentItem == _writeW.Pen.gameObject)
                        {
                            EnterWrite();
                        }
                    }
                }
                else
                {
                    if (gameObject.activeSelf)
                    {
                        EnterWrite();
                    }
                }
            }
        }

        private void EnterWrite()
        {
            // Stops a second auto-write from starting before the callback below clears the flag.
            if (_isWriting)
            {
                return;
            }

            var item = (WritingGeneralWidget)_writeW;
            item.PlayStrokeAudio();
            RemoteControlManager.IsShowCursor = false;
            _isWriting = true;
            // When the stroke ends, the callback clears _isWriting and lets the widget decide
            // whether to go on to the next stroke.
            item.AutoWrite(() =>
            {
                _isWriting = false;
                item.CheckAutoWriteCanCheckNext();
            }, 400f);
            

            // Runs alongside the auto-write to keep the cursor hidden.
            SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, Check(item));
        }

        private IEnumerator Check(WritingGeneralWidget w)
        {
            // Hides the cursor again each frame if anything shows it while gPenW is still writing
            // automatically.
            while (w.gPenW.isAutoWriting)
            {
                if (RemoteControlManager.IsShowCursor)
                {
                    RemoteControlManager.IsShowCursor = false;
                }
                yield return null;
            }
        }
        /// <summary>
        /// Shared by EnterWrite, its AutoWrite callback, the TV next-stroke callback and OnShow;
        /// true only while an automatic stroke is running.
        /// </summary>
        private bool _isWriting;
    }
}
