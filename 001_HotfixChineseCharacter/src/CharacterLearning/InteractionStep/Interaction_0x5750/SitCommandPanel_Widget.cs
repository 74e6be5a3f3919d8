/*
 * Runs the command panel for a fruit-seating interaction. The panel slides in and out, shows one
 * to three fruit icons picked by a round count, and tracks which of those fruits the player has
 * matched. Initialize binds three layout parents and four icon widgets from fixed child indices.
 * InitCommandPanel must then supply the interaction widget, whose guide, game-over and panel-done
 * flags most later paths read. Each round, RefreshPanel picks a layout, clears the per-round
 * lists, chooses fruit types and pops the icons in. ShowGreenLight and CheckIsTrueClick record
 * matches, CheckIsFalseClick replays hints, and InvokeTip/CancleTip manage repeating gesture and
 * shake hints on RefSObject timers.
 */
using System.Collections.Generic;
using Babybus.CodingTools;
using Babybus.Evo.Gestures;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;
using ILRuntime.Redstone;
using static Hotfix.AppCore;
using App.Main;
using Babybus.Evo;
using Babybus;


namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5750
{
    public class SitCommandPanel_Widget : BaseWidgetWithSObject
    {
        /// <summary>
        /// Slot transforms taken from the chosen layout parent; ShowFruitUI moves the icon at index
        /// i of _showFruitUIList into slot i.
        /// </summary>
        [Header("当前显示的ui位置")]
        private List<Transform>                  _fruitUIPosList = new();
        [Header("当前显示的ui和类型")]
        private List<SitFruitUIItem_Widget>      _showFruitUIList   = new();
        /// <summary>
        /// Parallel to _showFruitUIList: the same index holds an icon and its fruit type, and
        /// ShowGreenLight relies on that pairing.
        /// </summary>
        public  List<ZuoFruitManType>            showFruitTypeList   = new();
        [Header("点击成功的ui和类型")]
        private List<SitFruitUIItem_Widget>      _clickTrueUIList   = new();
        /// <summary>
        /// Filled only by ShowGreenLight; ShowGuesture compares its count with showFruitTypeList to
        /// stop pointing once every shown fruit is matched.
        /// </summary>
        private List<ZuoFruitManType>            _clickTrueFTypeList = new();
        /// <summary>
        /// Filled by CheckIsTrueClick; decides round completion there and which fruit ShowGuesture
        /// points at.
        /// </summary>
        private List<ZuoFruitManType>            _clickOverFTypeList = new();
        /// <summary>
        /// Four icon widgets, where the array index equals the ZuoFruitManType value given to
        /// InitUI.
        /// </summary>
        private SitFruitUIItem_Widget[]          _fruitUIWidgets;
        /// <summary>
        /// Three layout parents; index n is the layout used when n+1 fruit types are shown.
        /// </summary>
        private Transform[]                      _commandUIParent;
        [Header("完成几次后变成2种")]
        private int                              _twoTypeComplectNum = 1;
        [Header("完成几次后变成3种")]
        private int                              _threeTypeComplectNum = 2;
        private Vector3                          _originPos;
        /// <summary>
        /// Index 0 is the normal material and index 1 the highlight. Both are filled asynchronously
        /// by LoadMat, so IsShowGreen cannot run before that load completes.
        /// </summary>
        private Material[]                       _normalGreenMat;
        /// <summary>
        /// The four types 0 to 3, built once in InitParamer.
        /// </summary>
        private List<ZuoFruitManType>            _allTpyeList    = new();
        /// <summary>
        /// Types already shown in guide and single-fruit rounds, so single-fruit rounds cycle
        /// through unseen types first. Only InitParamer clears it; ResetShowParamer leaves it
        /// alone.
        /// </summary>
        private List<ZuoFruitManType>            _showOverTypeList = new();
        /// <summary>
        /// Blocks PlayFruitTipVoice from starting a second voice sequence while one is still
        /// running.
        /// </summary>
        private bool                             _isPlayWrongAudio;
        private Interaction_0x5750_Widget        _interactionW;
        /// <summary>
        /// Icons of the current round not yet matched; index 0 is the one that gets shaken and
        /// voiced.
        /// </summary>
        private List<SitFruitUIItem_Widget>      _unClickUI          = new();
        /// <summary>
        /// Repeat interval for the shake hint. ShowUIShake overwrites it, but InvokeTip passes the
        /// value at scheduling time, so a new value only applies at the next InvokeTip.
        /// </summary>
        private float                            _loopUIShakeTime = 0.48f;
        private List<ITimeHandler>               _showUIHandler = new();
        private ITimeHandler                     _gestureHandler;
        private List<ITimeHandler>               _playTipHandler = new();

        /// <summary>
        /// Fruit whose name voice follows the generic hint line; it is read when the delayed voice
        /// fires, so later updates change which name is spoken.
        /// </summary>
        private ZuoFruitManType                  _aduioFruitManType = ZuoFruitManType.Apple;

        protected SitCommandPanel_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public void FindOutside(Transform outParent)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Children 0 to 2 must be the layout parents, in order of one, two and three shown
            // fruits.
            _commandUIParent=new Transform[3];
            for (int i = 0; i <_commandUIParent.Length; i++)
            {
                _commandUIParent[i] = transform.GetChild(i);
            }

            _fruitUIWidgets=new SitFruitUIItem_Widget[4];
            for (int i = 0; i < _fruitUIWidgets.Length; i++)
            {
                // Children 3 to 6 are the icons; InitUI(i) gives widget i the type i, which keeps
                // widget index and type value equal.
                _fruitUIWidgets[i]=this.AddWidget<SitFruitUIItem_Widget>(transform.GetChild(i+3));
                _fruitUIWidgets[i].InitUI(i);
            }
            InitParamer();
        }

        public void InitCommandPanel(Interaction_0x5750_Widget widget)
        {
            _interactionW = widget;
        }
        
        private void InitParamer()
        {
            LoadMat();
            // Casts 0 to 3 to the enum; these values double as indices into _fruitUIWidgets.
            for (int i = 0; i < 4; i++)
            {
                _allTpyeList.Add((ZuoFruitManType)i);
            }

            _showOverTypeList.Clear();
            _originPos = transform.localPosition;
            // Parks the panel 5 units above its rest position. ShowPanel slides it back to
            // _originPos and HidePanel returns it to this height.
            transform.localPosition = _originPos + new Vector3(0, 5, 0);
        }

        /// <summary>
        /// Fire-and-forget load of both materials in parallel. Item1 of the result is the
        /// cancellation flag from SuppressCancellationThrow. After the await, all four icons are
        /// hidden and set to the normal material.
        /// </summary>
        private async void LoadMat()
        {
            string path      = "z_0x5750.seg/material/sittransparentmat.mat";
            string pathGreen = "z_0x5750.seg/material/eff_透贴.mat";
            (bool, IRes<Material>[]) loadResult =await UniTask.WhenAll(new[] { AppCore.Res.LoadAsync<Material>(path, Token,ReleasePolicy.ActiveScene).AsUniTask(), AppCore.Res.LoadAsync<Material>(pathGreen, Token,ReleasePolicy.ActiveScene).AsUniTask() }).SuppressCancellationThrow();
            // Stops here if the widget was disposed while loading, before any field or child is
            // touched.
            if (IsDisposed) return;
            _normalGreenMat = new Material[2];
            _normalGreenMat[0] = loadResult.Item2[0].Result;
            _normalGreenMat[1] = loadResult.Item2[1].Result;
            for (int i = 0; i < _fruitUIWidgets.Length; i++)
            {
                _fruitUIWidgets[i].transform.GetChild(0).gameObject.SetActive(false);
                IsShowGreen(_fruitUIWidgets[i].transform.GetChild(0));
            }
        }

        public void ShowPanel(float time=0.3f,TweenCallback callback=null)
        {
            // SetLink ties the tween to the GameObject, so DOTween kills it if the object is
            // destroyed mid-slide.
            transform.DOLocalMove(_originPos, time).OnComplete(() =>
            {
                callback?.Invoke();
            }).SetLink(gameObject);
        }
        public void HidePanel(float time=0.5f)
        {
            transform.DOLocalMoveY(_originPos.y+5, time).SetLink(gameObject);
        }

        /// <summary>
        /// Adds the clicked type to _clickOverFTypeList once per matching shown entry. Example:
        /// with shown [Apple, Peach], clicking Apple leaves Peach unmatched, so hints restart after
        /// 5 s instead of the callback running.
        /// </summary>
        public void CheckIsTrueClick(ZuoFruitManType manType,TweenCallback callback=null)
        {
            for (int i = 0; i < showFruitTypeList.Count; i++)
            {
                if (manType == showFruitTypeList[i])
                {
                    _clickOverFTypeList.Add(manType);
                }
            }
            // The callback runs only when Except returns an empty list.
            if (ChineseCharacterUtility.Except(showFruitTypeList.ToArray(), _clickOverFTypeList).Count == 0)
            {
                callback?.Invoke();
            }
            else
            {
                InvokeTip(5);
            }
        }

        /// <summary>
        /// Recomputes the unmatched icons. If any remain, it plays the error sound and the first
        /// one's voice; after the guide it also shakes that icon and restarts hints with an 8 s
        /// delay.
        /// </summary>
        public void CheckIsFalseClick()
        {
            _unClickUI.Clear();
            _unClickUI = ChineseCharacterUtility.Except(_showFruitUIList.ToArray(), _clickTrueUIList);
            if (_unClickUI.Count != 0)
            {
                Audio.Sound.Play("_segment#characterlearningmanager/audio/sound/sfxcgxzty022.ogg");
                PlayFruitTipVoice(_unClickUI[0]);
                if (_interactionW.isGuideOver)
                {
                    ShowUIShake();
                    InvokeTip(8);
                }
            }
        }
        /// <summary>
        /// Lights every shown slot of this type that is not lit yet, with a sound and the highlight
        /// material, and records it. When nothing is left unmatched, it ends the panel; otherwise
        /// it retargets the name voice to the first unmatched icon.
        /// </summary>
        public void ShowGreenLight(ZuoFruitManType manType, TweenCallback callback = null)
        {
            for (int i = 0; i < showFruitTypeList.Count; i++)
            {
                if (manType == showFruitTypeList[i])
                {
                    if (!_clickTrueUIList.Contains(_showFruitUIList[i]))
                    {
                        Audio.Sound.Play("z_0x5750.seg/audio/sound/sfxcgxzzuo10705.ogg");
                        IsShowGreen(_showFruitUIList[i].transform.GetChild(0),true);
                        _clickTrueUIList.Add(_showFruitUIList[i]);
                        _clickTrueFTypeList.Add(showFruitTypeList[i]);
                    }
                }
            }
            _unClickUI.Clear();
            _unClickUI = ChineseCharacterUtility.Except(_showFruitUIList.ToArray(), _clickTrueUIList);
            if (_unClickUI.Count == 0)
            {
                // This flag stops PlayFruitTipVoice's delayed name voice; StopPlayWrongAudio then
                // clears the busy flag that sequence would otherwise reset.
                _interactionW.isOverCurPanel = true;
                StopPlayWrongAudio();
                callback?.Invoke();
            }
            else
            {
                _aduioFruitManType = _unClickUI[0].fruitManType;
            }
        }
        /// <summary>
        /// Child 0 of fruitTF carries the effect holders; lighting swaps in the highlight material
        /// and shows them, unlighting restores the normal material and hides them.
        /// </summary>
        private void IsShowGreen(Transform fruitTF,bool isLight=false)
        {
            var render = fruitTF.transform.GetComponent<Renderer>();
            if (isLight)
            {
                render.material = _normalGreenMat[1];
                EffectManager.ShowHolders("水果", fruitTF.GetChild(0).gameObject);
            }
            else
            {
                render.material = _normalGreenMat[0];
                EffectManager.HideHolders("水果", fruitTF.GetChild(0).gameObject);
            }
        }

        /// <summary>
        /// Maps completed rounds to a fruit count. With thresholds 1 and 2, vectoryNum 0 or 1 gives
        /// 1 type (layout 0), 2 gives 2, and 3 or more gives 3. The layout must be read first
        /// because GetShowFruitUI uses its slot count, and lists must be cleared before new fruits
        /// are chosen.
        /// </summary>
        public void RefreshPanel(int vectoryNum,TweenCallback callback=null)
        {
            int numType = 3;
            if (vectoryNum <= _twoTypeComplectNum)
            {
                numType = 1;
            }
            else if(vectoryNum>_twoTypeComplectNum&&vectoryNum<=_threeTypeComplectNum)
            {
                numType = 2;
            }
            GetShowFruitUIPos(numType-1);
            ResetShowParamer();
            GetShowFruitUI();
            ShowFruitUI(callback);
        }

        /// <summary>
        /// The argument is a layout index (fruit count minus one), not a count.
        /// </summary>
        private void GetShowFruitUIPos(int numType)
        {
            _fruitUIPosList.Clear();
            for (int i = 0; i < _commandUIParent[numType].childCount; i++)
            {
                _fruitUIPosList.Add(_commandUIParent[numType].GetChild(i));       
            }
        }

        private void ResetShowParamer()
        {
            _showFruitUIList.Clear();
            showFruitTypeList.Clear();
            _clickTrueUIList.Clear();
            _clickTrueFTypeList.Clear();
            _clickOverFTypeList.Clear();
            _unClickUI.Clear();
        }

        /// <summary>
        /// Uses the guide and game-state flags of the widget from InitCommandPanel, so that call
        /// must come first.
        /// </summary>
        private void GetShowFruitUI()
        {
            // During the guide the round always shows only Peach, whatever the layout.
            if (!_interactionW.isGuideOver)
            {
                _showFruitUIList.Add(_fruitUIWidgets[(int)ZuoFruitManType.Peach]);
                showFruitTypeList.Add(ZuoFruitManType.Peach);
                _showOverTypeList.Add(ZuoFruitManType.Peach);
                return;
            }
            // For a single slot it shows the first type missing from _showOverTypeList; once all
            // four have been seen, it picks one at random.
            if (_fruitUIPosList.Count==1)
            {
                var tpyeList = ChineseCharacterUtility.Except(_allTpyeList.ToArray(), _showOverTypeList);
                if (tpyeList.Count != 0)
                {
                    _showFruitUIList.Add(_fruitUIWidgets[(int)tpyeList[0]]);
                    showFruitTypeList.Add(tpyeList[0]);
                    _showOverTypeList.Add(tpyeList[0]);
                }
                else
                {
                    // Integer Random.Range excludes the upper bound, giving 0 to 3.
                    int randInt = Random.Range(0, _allTpyeList.Count);
                    _showFruitUIList.Add(_fruitUIWidgets[(int)_allTpyeList[randInt]]);
                    showFruitTypeList.Add(_allTpyeList[randInt]);
                    _showOverTypeList.Add(_allTpyeList[randInt]);
                }
                return;
            }

            // Each returned index serves both as a widget index and as a type value, keeping icon
            // and type aligned. These rounds are not added to _showOverTypeList.
            var allTypeRandom = ChineseCharacterUtility.NoRepeatSelectEvent(4, _fruitUIPosList.Count);
            for (int i = 0; i < allTypeRandom.Count; i++)
            {
                _showFruitUIList.Add(_fruitUIWidgets[allTypeRandom[i]]);
                showFruitTypeList.Add((ZuoFruitManType)allTypeRandom[i]);
            }
        }

        /// <summary>
        /// Resets all four icons at once. After 0.1 s it places the chosen icons in their slots,
        /// pops them in and starts hints (after the guide only); the callback comes 0.8 s after
        /// that, 0.9 s after the call.
        /// </summary>
        private void ShowFruitUI(TweenCallback callback = null)
        {
            for (int i = 0; i < _fruitUIWidgets.Length; i++)
            {
                _fruitUIWidgets[i].transform.GetChild(0).gameObject.SetActive(false);
                IsShowGreen(_fruitUIWidgets[i].transform.GetChild(0));
            }

            RefSObject.Invoke(() =>
            {
                for (int i = 0; i < _showFruitUIList.Count; i++)
                {
                    _showFruitUIList[i].transform.SetParent(_fruitUIPosList[i]);
                    _showFruitUIList[i].transform.localPosition = Vector3.zero;
                    _showFruitUIList[i].transform.GetChild(0).gameObject.SetActive(true);
                    _showFruitUIList[i].ShowUI();
                }

                // The clicked list is empty at this point, so every shown icon starts out
                // unmatched.
                _unClickUI = ChineseCharacterUtility.Except(_showFruitUIList.ToArray(), _clickTrueUIList);

                if (_interactionW.isGuideOver)
                {
                    InvokeTip(5);
                }
                
                RefSObject.Invoke(() =>
                {
                    callback?.Invoke();
                }, 0.8f);

            }, 0.1f);
        }

        /// <summary>
        /// Cancels existing timers first so hints never stack, and schedules nothing once the game
        /// is over. It then sets one gesture at startTime, a shake repeating every
        /// _loopUIShakeTime, and a gesture repeating every 8 s.
        /// </summary>
        public void InvokeTip(float startTime=5)
        {
            CancleTip();
            if (_interactionW.isGameOver)
            {
                return;
            }
            _gestureHandler=RefSObject.Invoke(startTime,ShowGuesture);
            _showUIHandler = RefSObject.InvokeRepeating(ShowUIShake,startTime,_loopUIShakeTime);
            _playTipHandler = RefSObject.InvokeRepeating(ShowGuesture,startTime,8);
        }
        
        public void CancleTip()
        {
            ChineseCharacterUtility.CancelInvoke(_gestureHandler);
            ChineseCharacterUtility.CancelInvokeRepeating(_showUIHandler);
            ChineseCharacterUtility.CancelInvokeRepeating(_playTipHandler);
            // Also hides any guide already showing, not just future ones.
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
        }

        /// <summary>
        /// Points at the scene fruit for the first shown type not yet in _clickOverFTypeList, using
        /// its TipPos child. curFruitItems is indexed by the type value.
        /// </summary>
        public void ShowGuesture()
        {
            if (_clickTrueFTypeList.Count == showFruitTypeList.Count)
            {
                return;
            }

            if (_interactionW.isGameOver)
            {
                return;
            }
            var posTrans = ChineseCharacterUtility.Except(showFruitTypeList.ToArray(), _clickOverFTypeList);
            Vector3 guidePos=_interactionW.curFruitItems[(int)posTrans[0]].transform.Find("TipPos").position;
            AppCore.Facade.SendNotification("guidecmds_show_click_guide",guidePos);
        }
        
        public void ShowUIShake()
        {
            if (_unClickUI.Count == 0)
            {
                return;
            }
            var dragShakeTipHintW=_unClickUI[0].dragShakeTipHintW;
            // Makes the repeat interval match the full shake length; for example, hintLRCTime 0.05
            // with lRCShakeNum 3 gives 0.05 × 4 × 3 = 0.6 s.
            _loopUIShakeTime = dragShakeTipHintW.hintLRCTime*4 *dragShakeTipHintW.lRCShakeNum;
            dragShakeTipHintW.LRCShake();
        }
        
        /// <summary>
        /// Always records the type, even while busy, so a call made during the generic line changes
        /// which fruit name follows it. It plays the generic line, then after its length the
        /// fruit's name (unless the panel is over), and clears the busy flag after the name's
        /// length.
        /// </summary>
        public void PlayFruitTipVoice(SitFruitUIItem_Widget uiWidget)
        {
            _aduioFruitManType = uiWidget.fruitManType;
            if (_isPlayWrongAudio)
            {
                return;
            }

            _isPlayWrongAudio = true;
            var playResult =Audio.Voice.Play("z_0x5750.seg/audio/voice/vxzzuo003.ogg");
            RefSObject.Invoke(() =>
            {
                if (_interactionW.isOverCurPanel==false)
                {
                    // Every case overwrites this default with the clip length.
                    float playVTime = 1;
                    switch (_aduioFruitManType)
                    {
                        case ZuoFruitManType.Apple:
                            playVTime =Audio.Voice.Play("z_0x5750.seg/audio/voice/vxzzuo006.ogg").Length;
                            break;
                        case ZuoFruitManType.Orange:
                            playVTime = Audio.Voice.Play("z_0x5750.seg/audio/voice/vxzzuo007.ogg").Length;
                            break;
                        case ZuoFruitManType.Peach:
                            playVTime = Audio.Voice.Play("z_0x5750.seg/audio/voice/vxzzuo004.ogg").Length;
                            break;
                        default:
                            playVTime = Audio.Voice.Play("z_0x5750.seg/audio/voice/vxzzuo005.ogg").Length;
                            break;
                    }

                    RefSObject.Invoke(() =>
                    {
                        _isPlayWrongAudio = false;
                    }, playVTime);
                }
                
            },playResult.Length);
        }

        public void StopPlayWrongAudio()
        {
            _isPlayWrongAudio = false;
            // GetInfo can return null when a clip isn't playing, hence the null-conditional Stop
            // on each of the five voices.
            Audio.Voice.GetInfo("z_0x5750.seg/audio/voice/vxzzuo003.ogg")?.Stop(false, true);
            Audio.Voice.GetInfo("z_0x5750.seg/audio/voice/vxzzuo004.ogg")?.Stop(false, true);
            Audio.Voice.GetInfo("z_0x5750.seg/audio/voice/vxzzuo005.ogg")?.Stop(false, true);
            Audio.Voice.GetInfo("z_0x5750.seg/audio/voice/vxzzuo006.ogg")?.Stop(false, true);
            Audio.Voice.GetInfo("z_0x5750.seg/audio/voice/vxzzuo007.ogg")?.Stop(false, true);
        }
    }
}
