/*
 * Drives the lesson-complete settlement window: it reports the finished course, fills in the
 * learned characters or the poem title, plays an entrance animation, flies earned flowers to a
 * player-info widget and then returns to the connecting-course scene. OnInitData caches the wave
 * positions and proxies, OnInitWidget moves the waves off-screen and starts the ShowCompleteEffect
 * coroutine, and OnShowed picks poetry or character mode from the view's data and fills
 * _characterItems and _flyFlower, which the coroutine reads. Leaving always goes through BackMap,
 * whether from the back notice, the back button or the end of the coroutine. LoadPlayerInfo runs
 * alongside, and the coroutine waits on _isLoadingPlayInfo before it uses the widget.
 */
using ILRuntime.Redstone;
using Babybus.CodingTools;
using UnityEngine;
using Coro = ILRuntime.Redstone.Coro;
using static XPI.Aud;
using static XPI.Res;
using DG.Tweening;
using Hotfix.ChineseCharacter.Main;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using App.Main;
using TMPro;

namespace Hotfix.ChineseCharacter.ConnectingCourses
{
    public class UI_Wnd_CcourseSettlementMediator : ViewMediator
    {
        public new const string NAME = "UI_Wnd_CcourseSettlementMediator";

        readonly UI_Wnd_CcourseSettlementView _view;
        /// <summary>
        /// Handle to the running ShowCompleteEffect; BackMap and OnRemoved null it after removing
        /// it, so the other one does not remove it a second time.
        /// </summary>
        private ILRSCoroutine.CoroutineID _showCoroutine;

        public GameObject[] _characterItems;
        /// <summary>
        /// Parallel to _characterItems, one flower object per shown entry; a flower is hidden when
        /// nothing was earned for that entry.
        /// </summary>
        public GameObject[] _floawerItems;

        /// <summary>
        /// Resting positions captured in OnInitData before OnInitWidget shifts the waves by 300, so
        /// the coroutine can tween them back in.
        /// </summary>
        Vector3 _topWavePos;
        Vector3 _bottomWavePos;
        string _showType;
        int _characterLength;
        bool _isShowLessonReport;
        bool _isShowEx;
        StorageCCoursesDataProxy _dataProxy;
        SharjahEventProxy _sharjahEventProxy;
        GameProxy _gameProxy;
        string[] _showText;
        string[] _characters;
        /// <summary>
        /// Flowers that are still visible and will fly to the widget; its Count is also what
        /// BackMap credits to storage.
        /// </summary>
        List<GameObject> _flyFlower;
        /// <summary>
        /// Last mover started; a completion callback does nothing once this is null.
        /// </summary>
        private CurveMover _curveMover;
        private bool _isLoadingPlayInfo;
        private PlayerInfoWidget _playerInfoWidget;
        /// <summary>
        /// Number of flowers launched so far, so that ClickBack can credit the ones that have not
        /// yet left.
        /// </summary>
        private int _flowerIndex;
        /// <summary>
        /// Flower total before this lesson's flowers are added; the widget shows it first so each
        /// arriving flower adds 1 on top.
        /// </summary>
        private int _oriFlowers;

        public UI_Wnd_CcourseSettlementMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_CcourseSettlementView;
        }

        public override List<string> ListenNotices()
        {
            var notices = new List<string>();
            notices.Add("appcmd_back");
            notices.Add("connectingcoursescmds_is_show_end_panel");
            return notices;
        }


        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "appcmd_back":
                    BackMap();
                    break;
                // Listened for, but nothing is done when it arrives.
                case "connectingcoursescmds_is_show_end_panel":
                    break;
            }
        }

        /// <summary>
        /// Credits every flower in _flyFlower to storage at once, including ones that have already
        /// flown, then stops the show coroutine, clears the word flower data and loads the course
        /// scene.
        /// </summary>
        void BackMap()
        {
            // 飞到背包,处理溢出个数
            AppCore.Facade.GetProxy<StorageGameDataProxy>("StorageGameDataProxy").AddSpriteBall(_flyFlower.Count, true);
            if (_showCoroutine != null)
            {
                ChineseCharacterUtility.RemoveCor(_showCoroutine);
                _showCoroutine = null;
            }
            ClearData();
            AppCore.Facade.GetProxy<GameProxy>("GameProxy").LoadConnectingCourseScene();
        }

        public override void OnShowed()
        {
            base.OnShowed();
            // data[0] is the mode string: "古诗" selects poetry mode and any other value selects
            // character mode; data[1], when present, is the string array to show.
            _showType = (string)_view.data[0];
            if ((string)_view.data[0] == "古诗")
            {
                HandlePoetryMode();
            }
            else
            {
                HandleCharacterMode();
            }

            // Runs after the mode setup; the back button stays hidden until the coroutine turns it
            // on again.
            CloseBackButton();
            if (_playerInfoWidget == null)
            {
                LoadPlayerInfo();
            }
        }

        /// <summary>
        /// Poetry shows a single title slot, using child 1 of the Poetry object as its text and
        /// child 3 as its flower.
        /// </summary>
        private void HandlePoetryMode()
        {
            _sharjahEventProxy.SendSchoolLevelOver(_gameProxy.curEntryCourseId, SchoolLevelModule.古诗, SharjahEventProxy.FinishInfo.完成);
            _view.Poetry.SetActive(true);
            _characterItems = new GameObject[1] { _view.Poetry.transform.GetChild(1).gameObject };
            _floawerItems = new GameObject[1] { _view.Poetry.transform.GetChild(3).gameObject };
            _characters = (string[])_view.data[1];
            InitText(_characterItems[0], _characters[0]);
            // The flower flies only when the course's stored flower count is at least 1; otherwise
            // it is hidden.
            if (_dataProxy.GetPoetryCourseFlower(_gameProxy.curEntryCourseId) < 1)
            {
                _floawerItems[0].SetActive(false);
            }
            else
            {
                _flyFlower.Add(_floawerItems[0]);
            }
        }

        private void HandleCharacterMode()
        {
            _sharjahEventProxy.SendSchoolLevelOver(_gameProxy.curEntryCourseId, SchoolLevelModule.识字课, SharjahEventProxy.FinishInfo.完成);
            _sharjahEventProxy.SendSchoolChineseOver(_gameProxy.curEntryCourseId, SharjahEventProxy.SchoolChineseModule.写字专项, SharjahEventProxy.FinishInfo.完成, "");
            _view.Characters.SetActive(true);
            // With no character array in data, both item arrays stay empty, which
            // ShowCompleteEffect needs when it reads _characterItems.
            _characterItems = new GameObject[0];
            _floawerItems = new GameObject[0];
            if (_view.data.Length > 1)
            {
                _characters = (string[])_view.data[1];
                _characterLength = _characters.Length;
                _characterItems = new GameObject[_characterLength];
                _floawerItems = new GameObject[_characterLength];

                for (int i = 0; i < _characterItems.Length; i++)
                {
                    int index = i;
                    // When there are more slots than characters, the last character skips a slot
                    // and hides it. Example: 3 characters and 4 slots gives slots 0, 1 and 3, with
                    // slot 2 hidden.
                    if (i == _characterLength - 1 && _view.Characters.transform.childCount > _characterLength)
                    {
                        _view.Characters.transform.GetChild(index).gameObject.SetActive(false);
                        index++;
                    }
                    _characterItems[i] = _view.Characters.transform.GetChild(index).GetChild(1).gameObject;
                }
                // Applies the same index shift as above so each flower sits in the same slot as
                // its text, and it does not hide the slot again.
                for (int i = 0; i < _floawerItems.Length; i++)
                {
                    int index = i;
                    if (i == _characterLength - 1 && _view.Characters.transform.childCount > _characterLength)
                    {
                        index++;
                    }
                    _floawerItems[i] = _view.Characters.transform.GetChild(index).GetChild(3).gameObject;
                }
                for (int i = 0; i < _characterLength; i++)
                {
                    InitText(_characterItems[i], _characters[i]);
                }
                ConnectingCoursesWriteProxy writeProxy = AppCore.Facade.GetProxy<ConnectingCoursesWriteProxy>("ConnectingCoursesWriteProxy");
                for (int i = 0; i < _floawerItems.Length; i++)
                {
                    string word = _characters[i];
                    // For the last entry, the flower check looks up the write proxy's curStrokes
                    // instead of the shown character.
                    if (i == _floawerItems.Length - 1)
                    {
                        word = writeProxy.curStrokes;
                    }
                    if (_dataProxy.GetWordInfo(word).flower <= 0)//或者之前学过
                    {
                        _floawerItems[i].SetActive(false);
                    }
                    else
                    {
                        _flyFlower.Add(_floawerItems[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Hides the back button, sets timeScale back to 1 so tweens and waits run at normal speed,
        /// closes the back frame and stops every voice before the settlement audio starts.
        /// </summary>
        private void CloseBackButton()
        {
            _view.BackButton.SetActive(false);
            Time.timeScale = 1f;
            AppCore.UI.Close(UIs.FrmConnectingCoursesBack);
            Audio.Voice.StopAll(false, true);
        }

        public override void OnInitData()
        {
            _topWavePos = _view.TopWaveTran_RectTransform.anchoredPosition3D;
            _bottomWavePos = _view.BottomWaveTran_RectTransform.anchoredPosition3D;
            _dataProxy = AppCore.Facade.GetProxy<StorageCCoursesDataProxy>("StorageCCoursesDataProxy");
            _sharjahEventProxy = AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy");
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
        }

        public void ClearData()
        {
            _gameProxy.ClearWordFlowerData();
        }

        public override void OnInitWidget()
        {
            // Shifts the waves 300 units up and down off their resting spots so the coroutine can
            // slide them back.
            _view.TopWaveTran_RectTransform.anchoredPosition3D += new Vector3(0, 300, 0);
            _view.BottomWaveTran_RectTransform.anchoredPosition3D += new Vector3(0, -300, 0);
            _flyFlower = new List<GameObject>();
            _oriFlowers = AppCore.Facade.GetProxy<GameProxy>("GameProxy").HlGetFlowerCount();
            _showCoroutine = ChineseCharacterUtility.StartCor(ShowCompleteEffect());
        }

        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {
            if (_showCoroutine != null)
            {
                ChineseCharacterUtility.RemoveCor(_showCoroutine);
                _showCoroutine = null;
            }
        }

        /// <summary>
        /// Timeline: the waves return, then the banner pops at 1s, then the banners slide in at
        /// 1.7s, then the slots scale in at 2.1s. After the voice finishes, the flowers fly, and
        /// the sequence ends by calling BackMap.
        /// </summary>
        IEnumerator ShowCompleteEffect()
        {
            _flowerIndex = 0;
            Audio.Sound.PlayAsync("_com/audio/sound/sfxcgty01025.ogg", Token, false);
            Task<IAudioPlaybackInfo> info;
            if (_showType.Equals("古诗"))
            {
                info = Audio.Voice.PlayAsync("connectingcoursespoetry.seg/audio/voice/vyxxj01006.ogg", Token, false);
            }
            else
            {
                info = Audio.Voice.PlayAsync("_com/audio/voice/vhzty00014.ogg", Token, false);
            }
            _view.TopWaveTran_RectTransform.DOAnchorPos3D(_topWavePos, 0.3f).SetDelay(0.2f).SetLink(_view.TopWaveTran);
            _view.BottomWaveTran_RectTransform.DOAnchorPos3D(_bottomWavePos, 0.3f).SetDelay(0.2f).SetLink(_view.BottomWaveTran);
            yield return Coro.Wait(1);
            _view.RDuobao.SetActive(true);
            _view.RDuobao.transform.localScale = new Vector3(639, 639, 639);
            // Grows the banner from 639 to 840 over 0.2s, then shrinks it back to 639 over 0.1s.
            DOTween.Sequence().SetLink(_view.RDuobao).Append(_view.RDuobao.transform.DOScale(840, 0.2f).SetEase(Ease.Linear).SetLink(_view.RDuobao)).Append(_view.RDuobao.transform.DOScale(639, 0.1f).SetEase(Ease.OutFlash).SetLink(_view.RDuobao)).SetLink(_view.RDuobao);
            yield return Coro.Wait(0.7f);
            _view.RDuobao.GetComponent<Animator>().SetTrigger("Play");
            _view.CompleteImg_RectTransform.DOAnchorPos3DX(0, 0.3f).SetEase(Ease.OutQuart).SetLink(_view.CompleteImg);
            _view.TipImg_RectTransform.DOAnchorPos3DX(-20, 0.3f).SetDelay(0.2f).SetEase(Ease.OutQuart).SetLink(_view.TipImg);
            yield return Coro.Wait(0.4f);
            // Each text object's parent is its slot, so scaling the parent brings in the text and
            // the flower together.
            for (int i = 0; i < _characterItems.Length; i++)
            {
                ShowByScale(_characterItems[i].transform.parent);
            }
            SendNotification("screenadaptivecmds_adapt_ui", _view.SafeArea_SafeAreaAdaptiveContainer);
            _view.BackButton.SetActive(true);
            _view.BackButton_Button.onClick.AddListener(ClickBack);
            // Waits out the rest of the voice, which has already played for about 2.1s. Example: a
            // 3.5s clip waits 1.4s, and a clip shorter than 2.1s waits 0.
            var length = info.Result.Length - 2.1f;
            yield return Coro.Wait(length < 0 ? 0 : length);
            if (_flyFlower.Count > 0)
            {
                // Waits for the prefab load to finish; if that load failed, the widget stays null
                // and the null checks below fall back.
                while (_isLoadingPlayInfo)
                {
                    yield return null;
                }
                if (_playerInfoWidget != null)
                {
                    _playerInfoWidget.SetHintPartActive(false);
                    _playerInfoWidget.gameObject.SetActive(true);
                    _playerInfoWidget.UpdateFlowerCount(_oriFlowers);
                }
                // Without a widget, the flowers fly to the PlayInfo anchor instead, and the target
                // is lowered by 15.
                var target = _playerInfoWidget != null ? _playerInfoWidget.GetFlowerPointPosition() : _view.PlayInfo.transform.position;
                target.y -= 15;
                for (int i = 0; i < _flyFlower.Count; i++)
                {
                    // The for-loop variable is shared across iterations, so this copy makes the
                    // callback refer to its own flower.
                    var index = i;
                    _flowerIndex++;
                    _flyFlower[index].transform.DOScale(Vector3.one * 1.2f, 0.2f).SetLink(_flyFlower[index]);
                    yield return Coro.Wait(0.15f);
                    // Matches each flower's own depth, so the curve only moves the flower in x and
                    // y.
                    target.z = _flyFlower[index].transform.position.z;
                    EffectManager.PlayHolders(_flyFlower[index].name, _flyFlower[index]);
                    if (_flyFlower[index].transform.childCount > 0)
                    {
                        _flyFlower[index].transform.GetChild(0).localScale = Vector3.one * 100;
                    }
                    _curveMover = CurveMover.Move(_flyFlower[index].gameObject, target, Vector3.up, 0.5f, () =>
                    {
                        // 使用之后可能会设置null,然后又有飞完的，这时会导致误操作
                        if (_curveMover == null) return;
                        _flyFlower[index].gameObject.SetActive(false);
                        _playerInfoWidget?.AddFlower(1);
                        if (index == _flyFlower.Count - 1)
                        {
                            _flyFlower[index].gameObject.SetActive(false);
                        }
                    }, 0.5f, null, false, false);
                    yield return Coro.Wait(0.1f);
                }
                // Lets the last flights land. Example: 3 flowers wait 3 × 0.1 + 0.5 = 0.8s before
                // the widget is hidden.
                yield return Coro.Wait(_flyFlower.Count * 0.1f + 0.5f);
                if (_playerInfoWidget != null)
                {
                    _playerInfoWidget.gameObject.SetActive(false);
                }
                // Holds the result for 3s before leaving, and the branch with no flowers holds for
                // 3.3s.
                yield return Coro.Wait(3);
            }
            else
            {
                yield return Coro.Wait(3.3f);
            }
            BackMap();

        }

        /// <summary>
        /// Adds the flowers not yet launched straight to the widget. Example: with 4 flowers and 1
        /// already launched, it adds 3, and BackMap then credits all 4 to storage.
        /// </summary>
        private void ClickBack()
        {
            if (_flyFlower.Count > 0)
            {
                // 剩下的数量，直接飞到界面上
                _playerInfoWidget?.AddFlower(_flyFlower.Count - _flowerIndex);
            }
            BackMap();
        }

        /// <summary>
        /// Loads the player-info prefab under PlayInfo, hidden. While the load runs,
        /// _isLoadingPlayInfo is true, and the coroutine waits on it.
        /// </summary>
        async void LoadPlayerInfo()
        {
            _isLoadingPlayInfo = true;
            var r = await AppCore.Res.LoadAsync<GameObject>("_com/prefab/playerinfo.prefab", Token, ReleasePolicy.NotRecord);
            // Stops if the window was destroyed while the load was pending, before the view is
            // touched.
            if (Destroyed) return;
            _isLoadingPlayInfo = false;
            if (r != null)
            {
                var player = GameObject.Instantiate(r.Result, _view.PlayInfo.transform);
                player.transform.localPosition = Vector3.zero;
                player.SetActive(false);
                _playerInfoWidget = AddWidget<PlayerInfoWidget>(player.transform);
            }

        }

        /// <summary>
        /// Expects a TextMeshProUGUI on the given object.
        /// </summary>
        public void InitText(GameObject text, string character)
        {
            text.GetComponent<TextMeshProUGUI>().text = character;
        }

        /// <summary>
        /// Uses OutBack easing to scale the slot to 1 with a slight overshoot.
        /// </summary>
        public void ShowByScale(Transform item)
        {
            item.transform.DOScale(1, 0.4f).SetEase(Ease.OutBack).SetLink(item.gameObject);
        }

    }
}
