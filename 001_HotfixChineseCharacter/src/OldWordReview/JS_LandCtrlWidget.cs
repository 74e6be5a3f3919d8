/*
 * Sets up and runs one question's row of three landing tiles. SpawnWord sends a listen-button
 * switch notification carrying a callback. That callback picks the tile group for the current
 * progress count, wraps its first three children as item widgets, and gives each tile a word with
 * a right or wrong click handler. A click turns off the tiles' centre control, drops TV-remote
 * bindings and reports the result in a question_answer notification. On TV builds the tiles are
 * registered as remote buttons, with an item config added only on the first question, and disposal
 * removes those bindings and the config. Init must run before SpawnWord, since it allocates the
 * tile array and fetches the proxy.
 */
using UnityEngine;
using XPI;
using App.Main;
using System;
using System.Collections.Generic;
using System.Linq;


namespace Hotfix.ChineseCharacter.OldWordReview
{
    public class JS_LandCtrlWidget : BaseWidget
    {
        private OldWordReviewProxy _oldWordReviewProxy;
        /// <summary>
        /// Init fixes this at three slots and every loop walks its length, so each tile group needs
        /// at least three children.
        /// </summary>
        private JS_LandItemWidget[] _landItemWidgets;
        /// <summary>
        /// Default selection for the TV remote, taken from slot 0 before the OutOfOrder call below.
        /// </summary>
        private GameObject _defaultObj;

        public void Init()
        {
            _landItemWidgets = new JS_LandItemWidget[3];
            _oldWordReviewProxy = AppCore.Facade.GetProxy<OldWordReviewProxy>("OldWordReviewProxy");
        }

        public void SpawnWord()
        {
            AppCore.Facade.SendNotification("oldWordreviewcmds_listen_button_switch", true, (Action)(() =>
            {
                // CompleteCount picks the child of LandGroup, so each completed question moves on
                // to the next group. It must stay below LandGroup's child count, or GetChild
                // throws.
                int diGroupIndex = _oldWordReviewProxy.CompleteCount;

                Transform lands = LandGroup.GetChild(diGroupIndex);
                
                for (var index = 0; index < _landItemWidgets.Length; index++)
                {
                    var itemWidget = AddWidget<JS_LandItemWidget>(lands.GetChild(index));
                    itemWidget.index = index;

                    _landItemWidgets[index] = itemWidget;
                }

                _defaultObj = _landItemWidgets[0].gameObject;

                // For the 听音辫字判断 type only tiles 0 and 2 get words: one gets the current word with
                // RightClick, the other a fixed 弊 with ErrorClick.
                if (_oldWordReviewProxy.GetCurrentQuestionType() == AnswerQuestionType.听音辫字判断)
                {
                    if (_landItemWidgets.Length > 2)
                    {
                        // With fewer than two options left, the list is refilled from GetUnitWords
                        // before index 0 is read. isright then decides whether the current word
                        // goes on tile 0 or tile 2.
                        if (_oldWordReviewProxy.wordsOptionList.Count < 2)
                        {
                            _oldWordReviewProxy.wordsOptionList = _oldWordReviewProxy.GetUnitWords();
                        }
                        var isright = _oldWordReviewProxy.wordsOptionList[0] == _oldWordReviewProxy.GetCurrentWordData().WORD;
                        Log.Info("isright_oldWordReviewProxy.wordsList[0]" + isright + _oldWordReviewProxy.wordsOptionList[0], Color.cyan);
                        var isRightWord = _oldWordReviewProxy.GetCurrentWord();
                        if (isright)
                        {
                            _landItemWidgets[2].SpawnWord("弊", ErrorClick);
                            _landItemWidgets[0].SpawnWord(isRightWord, RightClick);
                        }
                        else
                        {
                            _landItemWidgets[2].SpawnWord(isRightWord, RightClick);
                            _landItemWidgets[0].SpawnWord("弊", ErrorClick);
                        }

                        for (var index = 0; index < _landItemWidgets.Length; index++)
                        {
                            var itemWidget = _landItemWidgets[index];

                            // Per index, tile 0 gets (false, true, true), tile 1 gets (false,
                            // false, false) and tile 2 gets (false, true, false). Forget runs the
                            // call without awaiting it.
                            itemWidget.ShowText(false, index != 1, index == 0).Forget();
                        }
                    }
                }
                else
                {
                    _landItemWidgets.OutOfOrder();

                    var word = _oldWordReviewProxy.GetCurrentWord();
                    _landItemWidgets[0].SpawnWord(word, RightClick);

                    // Four error words are requested, but only words[0] and words[1] are used, for
                    // tiles 1 and 2.
                    var words = _oldWordReviewProxy.GetRandomErrorWords(4);
                    for (var index = 1; index < _landItemWidgets.Length; index++)
                    {
                        _landItemWidgets[index].SpawnWord(words[index - 1], ErrorClick);
                    }
                }


                CenterCtrl(false);


                // The remote item config is added only when CompleteCount is 0; later questions
                // only add buttons.
                BindTVButton(_oldWordReviewProxy.CompleteCount == 0);
            }));
        }

        private void RightClick(string word, JS_LandItemWidget landItem)
        {
            // Centre control goes off on every tile before the answer notification is sent.
            CenterCtrl(true);
            UnbindTVButton();
            AppCore.Facade.SendNotification("oldWordreviewcmds_question_answer", true, landItem);
        }

        private void ErrorClick(string word, JS_LandItemWidget landItem)
        {
            // Unlike RightClick, this hides the chosen tile's word and removes only that tile from
            // the remote, so the other tiles stay bound and the cursor setting is left unchanged.
            landItem.HideWord();
            CenterCtrl(true);
            UnbindTVButton(landItem.gameObject);
            AppCore.Facade.SendNotification("oldWordreviewcmds_question_answer", false, landItem);
        }

        public void DoBroken(JS_LandItemWidget landItem)
        {
            landItem.DoBroken();
        }

        public void HideOther(JS_LandItemWidget landItem)
        {
            // Compares by reference, so every tile except landItem hides its word.
            for (var index = 0; index < _landItemWidgets.Length; index++)
            {
                if (_landItemWidgets[index] != landItem)
                {
                    _landItemWidgets[index].HideWord();
                }
            }
        }

        public void CenterCtrl(bool enable)
        {
            for (var index = 0; index < _landItemWidgets.Length; index++)
            {
                _landItemWidgets[index].SetCenterCtrlState(enable);
            }
        }


        private void BindTVButton(bool isAddConfig = false)
        {
            if (ChineseCharacterUtility.IsTV())
            {
                var itemWidget = new GameObject[_landItemWidgets.Length];
                for (var index = 0; index < _landItemWidgets.Length; index++)
                {
                    itemWidget[index] = _landItemWidgets[index].gameObject;
                }

                if (isAddConfig)
                {
                    // Each call with isAddConfig adds another RemoteControlItemConfig component to
                    // this GameObject, giving every tile a screen offset of (0, -20).
                    var itemConfig = gameObject.AddComponent<Babybus.Evo.RemoteControl.RemoteControlItemConfig>();
                    for (int i = 0; i < itemWidget.Length; i++)
                    {
                        Babybus.Evo.RemoteControl.RemoteControlItemConfigInfo itemConfigInfo = new Babybus.Evo.RemoteControl.RemoteControlItemConfigInfo
                        {
                            item = itemWidget[i],
                            screenOffset = new Vector2(0, -20)
                        };
                        itemConfig.configs.Add(itemConfigInfo);
                    }

                    AppCore.Facade.SendNotification("tvremotecontrollercmds_add_item_config", TVRemoteProxy.DefaultManifestName, itemConfig);
                }

                AppCore.Facade.SendNotification("tvremotecontrollercmds_add_buttons", TVRemoteProxy.DefaultManifestName, itemWidget);
                // Falls back to the first tile when _defaultObj is null.
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item", TVRemoteProxy.DefaultManifestName, _defaultObj != null ? _defaultObj : itemWidget[0]);
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_navigation_mode", TVRemoteProxy.DefaultManifestName, 0, Babybus.Evo.RemoteControl.RemoteControlNavigation.Mode.MyDirectionExtraPath);
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_warp_around", TVRemoteProxy.DefaultManifestName, 0, true);
                Babybus.Evo.RemoteControl.RemoteControlManager.IsShowCursor = true;
            }
        }

        private void UnbindTVButton(bool isRemoveConfig = false)
        {
            if (ChineseCharacterUtility.IsTV())
            {
                // Guards calls made before SpawnWord has filled the array, such as disposal right
                // after Init. Slot 0 and its GameObject must exist before the buttons are listed.
                if (_landItemWidgets != null && _landItemWidgets[0] != null && null != _landItemWidgets[0].gameObject)
                {
                    var itemWidget = new List<GameObject>();
                    for (var index = 0; index < _landItemWidgets.Length; index++)
                    {
                        itemWidget.Add(_landItemWidgets[index].gameObject);
                    }

                    AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_buttons", TVRemoteProxy.DefaultManifestName, itemWidget.ToArray());
                }

                // Only disposal passes true, removing the config added on the first question.
                if (isRemoveConfig)
                {
                    AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_item_config", TVRemoteProxy.DefaultManifestName);
                }

                Babybus.Evo.RemoteControl.RemoteControlManager.IsShowCursor = false;
            }
        }

        /// <summary>
        /// 解绑指定控件的tv遥控
        /// </summary>
        /// <param name="buttonObj"></param>
        private void UnbindTVButton(GameObject buttonObj)
        {
            if (ChineseCharacterUtility.IsTV())
            {
                AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_button", TVRemoteProxy.DefaultManifestName, buttonObj);
            }
        }

        protected override void OnDispose()
        {
            // Runs before base disposal, while the tile widgets and their GameObjects can still be
            // read.
            UnbindTVButton(isRemoveConfig: true);

            base.OnDispose();
        }

        public Transform LandGroup { get; private set; }

        protected JS_LandCtrlWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();

            // Holds one child group of tiles per question, indexed by CompleteCount in SpawnWord.
            LandGroup = FindObject("地块组", transform).transform;
        }
    }
}
