/*
 * Runs a fill-in-the-word exercise: one slot per character of a chosen word group, which players
 * fill by clicking or dragging answer items, then it checks the answer and plays the group's voice
 * clip. RefreshWord lays out the slots, OnClickItemEnd and OnDragEnd place items, and
 * FinishAllCallback judges the result once every slot is filled. Playback goes through
 * PlayWordGroupClip, which starts a coroutine that reuses a cached clip or loads one through
 * StudyWindowProxy. Hide and OnDispose stop the pending timeout and coroutine, and isShow is
 * checked before anything plays.
 */
using System;
using System.Collections.Generic;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using Hotfix.ChineseCharacter.Table;
using static Hotfix.AppCore;
using UnityEngine;
using System.Collections;
using TMPro;
using static Hotfix.Audio;
using static XPI.Aud;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.StudyWindow;

namespace Hotfix.ChineseCharacter.StudyWindow
{
	/// <summary>
	/// 识字选词组窗口选择词组
	/// </summary>
	public class SelectWidget: BaseWidget
    {
        /// <summary>
        /// Only the slots used by the current word group, in character order; the fill, full and
        /// right checks read this list, not every child.
        /// </summary>
        public List<SelectWordWidget> curWordWidgets;

        /// <summary>
        /// One slot per child transform, created once in Initialize; slots beyond the group's
        /// length are reset and hidden.
        /// </summary>
        private SelectWordWidget[]      _wordWidgets;

        private string                  _word;
        private string                  _wordGroup;
        /// <summary>
        /// Cached voice clip for the current word group, cleared in RefreshWord only when the group
        /// text changes.
        /// </summary>
        private AudioClip               _wordGroupClip;
        /// <summary>
        /// Set while a clip is loading or playing; a non-interrupting play request that arrives
        /// meanwhile runs its callback at once instead of playing.
        /// </summary>
        private bool                    _isPlaying;

        public bool                     isShow;
        /// <summary>
        /// Handles kept so Hide and OnDispose can cancel the delayed start and the running
        /// playback.
        /// </summary>
        private ITimeHandler            _timeHnadler;
        private CoroutineID             _playCoroutine;

        protected SelectWidget(Transform trans) : base(trans)
        {

        }

        protected override void Initialize()
        {
            base.Initialize();

            curWordWidgets = new List<SelectWordWidget>();

            // The child count is read once here, so slots added later are never used.
            _wordWidgets = new SelectWordWidget[transform.childCount];
            for (int i = 0; i < transform.childCount; i++)
            {
                _wordWidgets[i] = AddWidget<SelectWordWidget>(transform.GetChild(i));
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();

            if (_timeHnadler != null)
                SGlobal.CurrentScene?.Time?.Remove(_timeHnadler);

            if (_playCoroutine != null)
                SGlobal.CurrentScene?.Coroutine?.Remove(_playCoroutine);
        }

        public void RefreshWord(WordLibrary wordData, int groupIndex)
        {
            isShow = true;
            _isPlaying = false;
            gameObject.SetActive(true);
            // Compared before _wordGroup is overwritten, so the loaded clip survives a refresh
            // with the same group.
            if (_wordGroup != wordData.Terms[groupIndex]) _wordGroupClip = null;
            _word = wordData.WORD;
            _wordGroup = wordData.Terms[groupIndex];
            curWordWidgets.Clear();

            // Pinyin is split on spaces, one entry per character; for a two-character group with
            // "dà rén", slot 0 gets "dà" and slot 1 gets "rén", and a character with no entry gets
            // null.
            string[] pinyins = wordData.TermPinyins[groupIndex].Split(" ");
            for (int i = 0; i < _wordWidgets.Length; i++)
            {
                if (i < _wordGroup.Length)
                {
                    _wordWidgets[i].RefreshWord(_wordGroup[i].ToString(), i < pinyins.Length ? pinyins[i] : null);
                    curWordWidgets.Add(_wordWidgets[i]);
                }
                else
                {
                    // Leftover slots lose their word and item so IsAllFull and IsAllRight cannot
                    // see them.
                    _wordWidgets[i].Reset();
                    _wordWidgets[i].gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Resets every slot, not only the current ones, and cancels any delayed start or playback
        /// still running.
        /// </summary>
        public void Hide()
        {
            isShow = false;
            gameObject.SetActive(false);
            for (int i = 0; i < _wordWidgets.Length; i++)
            {
                _wordWidgets[i].Reset();
            }
            if (_timeHnadler != null)
                SGlobal.CurrentScene?.Time?.Remove(_timeHnadler);

            if (_playCoroutine != null)
                SGlobal.CurrentScene?.Coroutine?.Remove(_playCoroutine);
        }

        /// <summary>
        /// In guided mode the clip plays at once; otherwise it plays after 0.5 seconds, and only if
        /// the widget is still shown when the timeout fires.
        /// </summary>
        public async void PlayStartClip(bool isGuide, Action callback)
        {
            if (isGuide)
            {
                PlayWordGroupClip(false, callback);
            }
            else
            {
                _timeHnadler = SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
                {
                    if (isShow)
                        PlayWordGroupClip(false, callback);
                }, 0.5f);
            }
        }

        public void PlayWordGroupClip(bool isInterrupt, Action callback)
        {
            if (!isShow) return;
            // An interrupting call, as made after an answer is judged, skips this check and
            // restarts playback.
            if (!isInterrupt && _isPlaying)
            {
                callback?.Invoke();
                return;
            }

            // The handle is kept so Hide and OnDispose can stop the coroutine; an interrupting
            // call stops the earlier one before starting the new one.
            if (_playCoroutine != null)
                SGlobal.CurrentScene?.Coroutine?.Remove(_playCoroutine);
            _playCoroutine = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, PlayWordGroupClip(callback));
        }

        /// <summary>
        /// Plays the cached clip, or loads it first, then waits the clip's length and clears
        /// _isPlaying before running the callback.
        /// </summary>
        public IEnumerator PlayWordGroupClip(Action callback)
        {
            if (_wordGroupClip != null)
            {
                _isPlaying = true;
                Audio.Voice.Play(_wordGroupClip.name, _wordGroupClip, null);
                yield return Coro.Wait(_wordGroupClip.length);
                _isPlaying = false;
                callback?.Invoke();
            }
            else
            {
                _isPlaying = true;
                bool isGetting = true;
                GetClip(() =>
                {
                    isGetting = false;
                });
                // Polls once per frame until GetClip reports the loaded clip; if GetClip drops the
                // result, the loop keeps yielding until the coroutine is removed.
                while (isGetting)
                {
                    yield return null;
                }
                // A load that yields no clip skips the voice but still clears _isPlaying and runs
                // the callback.
                if (_wordGroupClip != null)
                {
                    Audio.Voice.Play(_wordGroupClip.name, _wordGroupClip, null);
                    yield return Coro.Wait(_wordGroupClip.length);
                }
                _isPlaying = false;
                callback?.Invoke();
            }
        }

        private async void GetClip(Action callback)
        {
            // Word and group are captured before the await so the result can be matched against
            // the state when it arrives.
            var word = _word;
            var wordGroup = _wordGroup;
            var clip = await AppCore.Facade.GetProxy<StudyWindowProxy>("StudyWindowProxy").LoadWordTermAudio(word, wordGroup); 
            // Results that arrive after dispose or hide, or for an earlier word, are dropped, and
            // the callback is then never called.
            if (!IsDisposed && isShow && word == _word && wordGroup == _wordGroup)
            {
                _wordGroupClip = clip;
                callback?.Invoke();
            }
        }

        public void OnClickItemToSeclect(ItemWidget item)
        {
            // Fills the first empty slot in order; when all are filled, nothing is placed.
            for (int i = 0; i < curWordWidgets.Count; i++)
            {
                if (curWordWidgets[i].item == null)
                {
                    curWordWidgets[i].ItemToSelect(item);
                    break;
                }
            }
        }

        public bool IsAllFull()
        {
            for (int i = 0; i < curWordWidgets.Count; i++)
            {
                if (curWordWidgets[i].item == null)
                {
                    return false;
                }
            }
            return true;
        }

        public bool IsAllRight()
        {
            for (int i = 0; i < curWordWidgets.Count; i++)
            {
                // A slot counts as right only when its item's word equals the slot's character.
                if (curWordWidgets[i].item == null || curWordWidgets[i].item.word != curWordWidgets[i].word)
                {
                    return false;
                }
            }
            return true;
        }

        public void OnClickItemEnd(ItemWidget item, Action nextCallback)
        {
            item.SetCanClick(false);
            item.SetCanDrag(false);
            OnClickItemToSeclect(item);
            FinishAllCallback(nextCallback);
        }

        public void OnDragEnd(ItemWidget item, Action nextCallback)
        {
            // The pointer is converted into UI world space so it can be compared with slot
            // positions.
            Vector3 mousePos = AppCore.UI.UICamera.ScreenToWorldPoint(Input.mousePosition);
            for (int i = 0; i < curWordWidgets.Count; i++)
            {
                var word = curWordWidgets[i];
                if (IsInSelectedWord(mousePos, word))
                {
                    if (word.item != null)
                    {
                        // Dropping on a filled slot sends its current item back to where it
                        // started before the new one takes its place.
                        word.ItemBackToOri();
                    }
                    item.SetCanClick(false);
                    item.SetCanDrag(false);
                    word.ItemToSelect(item);
                    FinishAllCallback(nextCallback);
                    return;
                }
            }
            // A drop outside every slot is treated as a click, so the item goes to the first empty
            // slot.
            OnClickItemEnd(item, nextCallback);
        }

        private bool IsInSelectedWord(Vector3 pos, SelectWordWidget word)
        {
            // Half the slot size scaled by the UI root; a 100-unit-wide slot under a 0.01 root
            // scale gives 0.5 world units each side of the slot's centre.
            float x = word.rectran.sizeDelta.x * 0.5f * AppCore.UI.UIRoot.transform.localScale.x;
            if (pos.x < word.transform.position.x - x)
            {
                return false;
            }
            if (pos.x > word.transform.position.x + x)
            {
                return false;
            }
            float y = word.rectran.sizeDelta.y * 0.5f * AppCore.UI.UIRoot.transform.localScale.y;
            if (pos.y < word.transform.position.y - y)
            {
                return false;
            }
            if (pos.y > word.transform.position.y + y)
            {
                return false;
            }
            return true;
        }

        private void FinishAllCallback(Action nextCallback)
        {
            // Nothing happens until every slot holds an item; a right answer marks each item and
            // plays the clip before nextCallback, while a wrong one marks each item and plays the
            // clip before sending all items back, without calling nextCallback.
            if (IsAllFull())
            {
                if (IsAllRight())
                {
                    for (int i = 0; i < curWordWidgets.Count; i++)
                    {
                        curWordWidgets[i].item.OnRight();
                    }

                    PlayWordGroupClip(true, nextCallback);
                }
                else
                {
                    for (int i = 0; i < curWordWidgets.Count; i++)
                    {
                        curWordWidgets[i].item.OnWrong(false);
                    }

                    PlayWordGroupClip(true, () => {
                        for (int i = 0; i < curWordWidgets.Count; i++)
                        {
                            curWordWidgets[i].ItemBackToOri();
                        }
                    });
                }
            }
        }
    }

    /// <summary>
    /// One character slot: shows its pinyin, holds the expected character and the item placed in
    /// it.
    /// </summary>
    public class SelectWordWidget: BaseWidget
    {
        private TMP_Text _pinyinText;
        public RectTransform rectran;
        public string word;
        public ItemWidget item;

        protected SelectWordWidget(Transform trans) : base(trans)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            rectran = transform.GetComponent<RectTransform>();
            _pinyinText = BaseView.FindObject("拼音", transform).GetComponent<TMP_Text>();
        }

        public void RefreshWord(string word, string pinyin)
        {
            this.word = word;
            _pinyinText.text = pinyin;
            gameObject.SetActive(true);
            item = null;
            // The outline width is set on the shared font material of the pinyin text each time a
            // word is shown.
            _pinyinText.fontMaterial.SetFloat(ShaderUtilities.ID_OutlineWidth, 0.4f);
        }

        public void Reset()
        {
            word = null;
            item = null;
        }

        public void ItemToSelect(ItemWidget item)
        {
            // Items sit 10 UI units below the slot centre, scaled by the UI root's vertical scale
            // into world units.
            item.transform.position = transform.position + new Vector3(0, -10, 0) * AppCore.UI.UIRoot.transform.localScale.y;
            this.item = item;
        }

        public void ItemBackToOri()
        {
            if (item == null) return;

            item.BackToOriPos();
            item.SetCanClick(true);
            // On TV builds only clicking is turned back on; dragging stays off.
            if (!ChineseCharacterUtility.IsTV())
            {
                item.SetCanDrag(true);
            }
            item = null;
        }
    }
}
