/*
 * Holds three independent on/off flags for toggles 0, 1 and 2 and exposes them through Values.
 * Init seeds the flags from the storage proxies. It clears HasStoryLearn on the game data proxy
 * before reading it, so flag 0 starts off; flags 1 and 2 come from LearningHasWrite and
 * LearningHasRead. A tip object is shown, with all toggles raised to anchored y 24, while reading
 * is off and no learn or read setting is stored; otherwise it is hidden and y goes back to 0. When
 * isHideLearn is true, Init also hides toggle 0 once and shifts the other two into the freed
 * slots.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning 
{
    public class LearningSettingSetLinkWidget : BaseWidget
    {
        public bool[] Values
        {
            get
            {
                // Returns the live array that ToggleValueChange writes into, so callers see later
                // toggle changes without calling Init again.
                return _isOnValues;
            }
        }

        public GameObject Item_0 { get; private set; }

        public GameObject Item_1 { get; private set; }

        public GameObject Item_2 { get; private set; }

        public GameObject Tip { get; private set; }

        private ParentCenter.ToggleItemWidget[] _toggleItems;
        private bool[] _isOnValues;
        /// <summary>
        /// Set by the first CheckShowTip call; together with _isTipShowing it decides whether Init
        /// runs the tip check again.
        /// </summary>
        private bool _isCheckedShowTip;
        private bool _isTipShowing;
        /// <summary>
        /// Guards the one-time hiding and repositioning of toggle 0, so repeated Init calls don't
        /// shift the toggles a second time.
        /// </summary>
        private bool _isLearnSettingHide;

        protected LearningSettingSetLinkWidget(Transform trans) : base(trans)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();

            Item_0 = BaseView.FindObject("Toggle_学", transform);
            Item_1 = BaseView.FindObject("Toggle_写", transform);
            Item_2 = BaseView.FindObject("Toggle_读", transform);
            Tip = BaseView.FindObject("Tip", transform);
        }

        protected override void Initialize()
        {
            base.Initialize();

            _toggleItems = new ParentCenter.ToggleItemWidget[3];
            _toggleItems[0] = AddWidget<ParentCenter.ToggleItemWidget>(Item_0.transform);
            _toggleItems[1] = AddWidget<ParentCenter.ToggleItemWidget>(Item_1.transform);
            _toggleItems[2] = AddWidget<ParentCenter.ToggleItemWidget>(Item_2.transform);
        }

        public void Init(StorageBabyInfoProxy babyInfoProxy, StorageGameDataProxy gameDataProxy, StroageKeyProxy storageKeyProxy, bool isHideLearn)
        {
            // A new array is created on each Init, so a reference taken from Values before this
            // call no longer sees changes.
            _isOnValues = new bool[3];
            //写作打通以后，始终关闭学的开关，只显示读和写
            if (gameDataProxy.HasStoryLearn) 
            {
                gameDataProxy.HasStoryLearn = false;
            }
            _isOnValues[0] = gameDataProxy.HasStoryLearn;
            _isOnValues[1] = babyInfoProxy.LearningHasWrite;
            _isOnValues[2] = babyInfoProxy.LearningHasRead;
            _toggleItems[0].Init(0, ToggleValueChange, IsOn(0), false, false);
            _toggleItems[1].Init(1, ToggleValueChange, IsOn(1), true, true);
            _toggleItems[2].Init(2, ToggleValueChange, IsOn(2), false, false);
            for (int i = 0; i < _toggleItems.Length; i++)
            {
                _toggleItems[i].SetCannotClickCmd(LearningSettingCmds.SHOW_SETTING_VIP);
                _toggleItems[i].SetOnCanClick();
            }
            // The check runs on the first Init, and after that only while the tip is showing,
            // which lets a later Init hide it.
            if (!_isCheckedShowTip || _isTipShowing)
            {
                CheckShowTip(babyInfoProxy, gameDataProxy, storageKeyProxy);
            }
            if (isHideLearn && !_isLearnSettingHide)
            {
                //隐藏学开关
                _toggleItems[0].gameObject.SetActive(false);
                // Order matters here. Toggle 2 takes toggle 1's position before toggle 1 moves
                // into toggle 0's; the other order would leave both at toggle 0's spot.
                _toggleItems[2].transform.localPosition = _toggleItems[1].transform.localPosition;
                _toggleItems[1].transform.localPosition = _toggleItems[0].transform.localPosition;
                _isLearnSettingHide = true;
            }
        }

        private void CheckShowTip(StorageBabyInfoProxy babyInfoProxy, StorageGameDataProxy gameDataProxy, StroageKeyProxy storageKeyProxy)
        {
            _isCheckedShowTip = true;
            // Init sets HasStoryLearn to false just before this call, so when called from Init
            // this outer test passes and the inner conditions decide.
            if (_isLearnSettingHide || !gameDataProxy.HasStoryLearn)
            {
                // If the tip is already showing, this test fails and control falls through to the
                // hide block below. So a repeated check with unchanged data hides the tip.
                if (!babyInfoProxy.LearningHasRead
                   && !storageKeyProxy.GetHasSetLearn()
                   && !storageKeyProxy.GetHasSetRead()
                   && !_isTipShowing)
                {
                    //未打开读和学习时，展示提示信息
                    {
                        Tip.SetActive(true);
                        for (int i = 0; i < _toggleItems.Length; i++)
                        {
                            RectTransform rect = _toggleItems[i].transform.GetComponent<RectTransform>();
                            Vector2 anchor = rect.anchoredPosition;
                            anchor.y = 24;
                            rect.anchoredPosition = anchor;
                        }
                        _isTipShowing = true;
                    }
                    // Returning here skips the hide block that follows.
                    return;
                }
            }
            {
                //打开时隐藏提示
                if (_isTipShowing)
                {
                    Tip.SetActive(false);
                    for (int i = 0; i < _toggleItems.Length; i++)
                    {
                        RectTransform rect = _toggleItems[i].transform.GetComponent<RectTransform>();
                        Vector2 anchor = rect.anchoredPosition;
                        anchor.y = 0;
                        rect.anchoredPosition = anchor;
                    }
                    _isTipShowing = false;
                }
            }
        }

        private bool IsOn(int index)
        {
            return _isOnValues[index];
        }

        private void ToggleValueChange(ParentCenter.ToggleItemWidget item, bool isOn)
        {
            // intValue is used as the array index; this works because the toggles were initialized
            // with 0, 1 and 2.
            _isOnValues[item.intValue] = isOn;
        }
    }
}
