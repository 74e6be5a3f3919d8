/*
 * Shows a row of character cards with pinyin, then plays a timed scale pulse across them.
 * ResetInitCard loads the characters, pinyin and special-measureword table from the write-step or
 * read-step proxy and hides every card. ShowCard picks the card layout that matches the character
 * count and fills it, highlighting the target character. ReadAndScaleCard runs one coroutine that
 * pulses each character in turn. The stop and hide notices cancel that coroutine before hiding the
 * cards, either instantly or with a scale-down.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ILRuntime.Redstone;
using App.Main;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using Hotfix.ChineseCharacter.CharacterLearning.WriteStep;
using PureMVC.Patterns;
using TMPro;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.CharacterLearningManager
{
    public class UI_Wnd_CharacterCardsMediator : ViewMediator
    {
        public new const string NAME = "UI_Wnd_CharacterCardsMediator";
        private readonly UI_Wnd_CharacterCardsView _view;
        /// <summary>
        /// Filled by ResetInitCard and read by ShowCard and ReadShowCard, so a reinit notice has to
        /// come before a show or read notice.
        /// </summary>
        private string[] _characters;
        private string[] _pinyins;
        /// <summary>
        /// Character text transforms of the current layout, in slot order; ReadShowCard pulses them
        /// in this order.
        /// </summary>
        private List<Transform> _showCards;
        private ILRSCoroutine.CoroutineID _coroutine;
        private WriteStepProxy _writeStepProxy;
        private ReadStepProxy _readStepProxy;
        /// <summary>
        /// Maps a target character to a special-measureword string; when the target has an entry,
        /// the string's length divides the pulse time.
        /// </summary>
        private Dictionary<string, string> _interactionSpecialMeasureword;
        private string _targetCharacter;
        /// <summary>
        /// Scale of the card parent at registration; ResetInitCard restores it after ScaleHideCard
        /// has shrunk the parent to zero.
        /// </summary>
        private Vector3 _scale;
        public ISObject RefSObject { get; private set; }

        public UI_Wnd_CharacterCardsMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_CharacterCardsView;
        }

        public override List<string> ListenNotices()
        {
            var name = new List<string>();
            name.Add("writestepcmds_reinit_cards");
            name.Add("writestepcmds_show_cards");
            name.Add("writestepcmds_read_and_scale_cards");
            name.Add("writestepcmds_stop_and_reset_cards");
            name.Add("writestepcmds_stop_and_scale_hide_cards");
            return name;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "writestepcmds_reinit_cards":
                    ResetInitCard((string)args[0], (LearningState)args[1]);
                    break;
                case "writestepcmds_show_cards":
                    ShowCard((Vector3)args[0]);
                    break;
                case "writestepcmds_read_and_scale_cards":
                    ReadAndScaleCard((float)args[0]);
                    break;
                case "writestepcmds_stop_and_reset_cards":
                    StopAudioAndHideCards();
                    break;
                case "writestepcmds_stop_and_scale_hide_cards":
                    ScaleHideCard();
                    break;
            }
        }

        public override void OnInitData()
        {
        }

        public override void OnInitWidget()
        {
        }

        protected override void OnRegistered()
        {
            // Owner object that the reading coroutine is started against; it is disposed in
            // OnRemoved.
            RefSObject = new SObjectInternal();
            _showCards = new List<Transform>();
            _writeStepProxy = AppCore.Facade.GetProxy<WriteStepProxy>("WriteStepProxy");
            _readStepProxy = AppCore.Facade.GetProxy<ReadStepProxy>("ReadStepProxy");
            _scale = _view.CardParent.transform.localScale;
        }

        /// <summary>
        /// The state decides which proxy supplies the data: the 写 state uses the write proxy, which
        /// is keyed by the word, and the 读 state uses the read proxy, which takes no argument. Any
        /// other state keeps the previous arrays.
        /// </summary>
        public void ResetInitCard(string word, LearningState state)
        {
            _view.CardParent.transform.localScale = _scale;
            _targetCharacter = word;
            switch (state)
            {
                case LearningState.写:
                    _characters = _writeStepProxy.GetInterferenceTerm(word);
                    _pinyins = _writeStepProxy.GetPinYin(word);
                    _interactionSpecialMeasureword = _writeStepProxy.GetSpecialMeasureword();
                    break;
                case LearningState.读:
                    _characters = _readStepProxy.GetInterferenceTerm();
                    _pinyins = _readStepProxy.GetPinYin();
                    _interactionSpecialMeasureword = _readStepProxy.GetSpecialMeasureword();
                    break;
            }

            // The data is already updated at this point; only the card hiding is skipped once the
            // mediator is destroyed.
            if (Destroyed)
                return;

            StopAudioAndHideCards();
        }

        /// <summary>
        /// The card parent holds one layout per character count. Child k is the layout for k+1
        /// characters, so three characters use child 2.
        /// </summary>
        private void ShowCard(Vector3 pos)
        {
            var charLen = _characters.Length;
            // A bad count is only logged here; execution still goes on to GetChild.
            if (charLen > _view.CardParent.transform.childCount || charLen == 0)
            {
                Log.Error($"字数量{charLen}，字卡数量{_view.CardParent.transform.childCount}");
            }

            var card = _view.CardParent.transform.GetChild(charLen - 1);
            card.gameObject.SetActive(true);
            _showCards.Clear();
            // Slot 0 of a layout is skipped; slots 1..n map to _characters[0..n-1]. Each slot has
            // child 0 for the character text and child 1 for the pinyin text.
            for (var i = 1; i < card.childCount; i++)
            {
                var cardChild = card.GetChild(i);
                var index = i - 1;
                // Resets the character scale, in case a previous pulse was cut off before it
                // shrank back.
                cardChild.GetChild(0).localScale = Vector3.one;
                cardChild.GetChild(0).GetComponent<TMP_Text>().text = _characters[index];
                cardChild.GetChild(1).GetComponent<TMP_Text>().text = _pinyins[index];
                // Sets a provisional width first (for example "hao" gives 3*10+6 = 36), then
                // replaces it with the measured preferredWidth so the pinyin box fits its text.
                cardChild.GetChild(1).GetComponent<RectTransform>().SetWidth(_pinyins[index].Length * 10 + 6);
                var preferredWidth = cardChild.GetChild(1).GetComponent<TextMeshProUGUI>().preferredWidth;
                cardChild.GetChild(1).GetComponent<RectTransform>().SetWidth(preferredWidth);
                // Only the slot that matches the target character gets the highlight color; every
                // other slot is shown in gray.
                if (_targetCharacter.Equals(_characters[index]))
                {
                    cardChild.GetChild(0).GetComponent<TMP_Text>().color = new Color(0.69f, 0.23f, 0.32f);
                    cardChild.GetChild(1).GetComponent<TMP_Text>().color = new Color(0.69f, 0.23f, 0.32f);
                }
                else
                {
                    cardChild.GetChild(0).GetComponent<TMP_Text>().color = Color.gray;
                    cardChild.GetChild(1).GetComponent<TMP_Text>().color = Color.gray;
                }

                _showCards.Add(cardChild.GetChild(0));
            }
            // Moves the whole row to the given world x and y and forces z to 0.
            _view.CardParent.transform.position = new Vector3(pos.x, pos.y, 0);
        }

        /// <summary>
        /// Stops any running read before starting a new one, so only one pulse sequence runs at a
        /// time.
        /// </summary>
        private void ReadAndScaleCard(float time)
        {
            if (_coroutine != null)
            {
                ChineseCharacterUtility.RemoveCor(_coroutine);
            }

            _coroutine = ChineseCharacterUtility.StartCor(RefSObject, ReadShowCard(time));
        }

        /// <summary>
        /// The total time is split evenly per character. For example, 3.0 s over 3 characters gives
        /// 1.0 s per card, and if the target has a two-character special measureword it becomes 0.5
        /// s. Each card then pulses and the loop waits that long before the next one.
        /// </summary>
        private IEnumerator ReadShowCard(float time)
        {
            time /= _characters.Length;
            _interactionSpecialMeasureword.TryGetValue(_targetCharacter, out var specialMeasureword);
            if (!string.IsNullOrEmpty(specialMeasureword))
            {
                time /= specialMeasureword.Length;
            }

            for (int i = 0; i < _showCards.Count; i++)
            {
                ShowScaleCard(_showCards[i], time);
                yield return Coro.Wait(time);
            }
        }

        /// <summary>
        /// Grows the card to 1.3 over half the time and shrinks it back to 1 over the other half.
        /// SetLink ties both tweens to the card's GameObject.
        /// </summary>
        private void ShowScaleCard(Transform showCard, float time)
        {
            showCard.DOScale(1.3f, time / 2.0f).SetEase(Ease.OutQuad).SetLink(showCard.gameObject).OnComplete(() =>
            {
                showCard.DOScale(1f, time / 2.0f).SetEase(Ease.OutQuad).SetLink(showCard.gameObject);
            });
        }

        private void StopAudioAndHideCards()
        {
            if (_coroutine != null)
            {
                ChineseCharacterUtility.RemoveCor(_coroutine);
            }

            HideCards();
        }

        /// <summary>
        /// Kills tweens on each layout transform without completing them, then deactivates every
        /// layout, including ones never shown.
        /// </summary>
        private void HideCards()
        {
            for (int i = 0; i < _view.CardParent.transform.childCount; i++)
            {
                _view.CardParent.transform.GetChild(i).DOKill(false);
                _view.CardParent.transform.GetChild(i).gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Stops the reading and shrinks the whole card parent to zero over 0.3 s; ResetInitCard
        /// later restores the saved scale.
        /// </summary>
        private void ScaleHideCard()
        {
            if (_coroutine != null)
            {
                ChineseCharacterUtility.RemoveCor(_coroutine);
            }

            _view.CardParent.transform.DOScale(0f, 0.3f).SetLink(_view.CardParent);
        }

        /// <summary>
        /// Disposes the coroutine owner and stops any running read, so nothing keeps scaling cards
        /// after removal.
        /// </summary>
        protected override void OnRemoved()
        {
            RefSObject?.Dispose();
            if (_coroutine != null)
            {
                ChineseCharacterUtility.RemoveCor(_coroutine);
            }
        }
    }
}
