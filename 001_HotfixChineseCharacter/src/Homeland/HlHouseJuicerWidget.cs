/*
 * Runs a juicer piece of furniture in a homeland house. While locked, it shows a broken model that
 * the player buys with flowers. Once unlocked, it takes food dropped into it, picks a juice type
 * from the colour families of the distinct foods, plays a lid-close, progress and pour sequence,
 * and stacks the filled cups, which the player can drag away. PutFood gathers food and either
 * waits for the start button or presses it itself at the third food; OnClickCallback then calls
 * StartJuice, whose coroutine starts the progress widget, and the widget's completion runs
 * ShowJuiceCor, which announces the juice and clears the per-run lists. StartJuice and the two
 * drag callbacks keep the cup list, the cup under the spout and the cup data saved in GameProxy in
 * step, and SetNormalState must have built the nodes, lists and caches before any food or cup
 * callback runs.
 */
using System.Collections;
using System.Collections.Generic;
using Coro = ILRuntime.Redstone.Coro;
using App.Main;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using static XPI.Aud;
using Log = XPI.Log;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHouseJuicerWidget : HlHouseFurnitureBaseWidget
    {
        /// <summary>
        /// Cached once in Initialize; it holds the saved juice-cup list that SeDesktCupFromData
        /// reads and that StartJuice and the drag callbacks add to and remove from.
        /// </summary>
        private GameProxy _gameProxy;

        /// <summary>
        /// Scales the food-shrink and liquid-rise tweens in StartJuiceCor and is passed to the
        /// progress widget; with 1, the food shrinks from 0.2 s to 0.7 s and the liquid rises from
        /// 0.2 s to 0.8 s after the progress starts.
        /// </summary>
        private float _progressTime = 1f;

        private Animator _normalJuicerAnima;

        private GameObject _checkObj;
        private Transform _foodOutPoint;
        private Transform _foodEnterPoint;
        private Transform _firstGeneratePoint;

        private Transform _stackPoint;
        /// <summary>
        /// Counts every food put in, repeats included, while _foodTypes holds each type once;
        /// reaching 3 marks the juicer busy and makes the landed food press the button itself.
        /// </summary>
        private int _foodCount;
        /// <summary>
        /// Distinct food types in order of arrival, read by ReadVoice and GetReadName; ResetJuice
        /// clears them after each pour.
        /// </summary>
        private List<FridgeFoodType> _foodTypes;
        /// <summary>
        /// Distinct colour families of the foods in this run; GetJuiceType derives the juice type
        /// from how many there are and which ones.
        /// </summary>
        private List<ColorType> _colorTypes;
        /// <summary>
        /// Transforms of food that has finished landing inside the machine; StartJuiceCor shrinks
        /// them and ResetJuice destroys them.
        /// </summary>
        private List<Transform> _tempFood;

        private HlHouseJuicerButtonWidget _buttonWidget;
        private HlHouseProgressWidget _progressWidget;

        /// <summary>
        /// Set by StartJuice and read by ShowJuiceCor to choose the pour effect and the subtitle
        /// for this run.
        /// </summary>
        private JuiceType _currentJuiceType;
        private MeshRenderer _juiceMeshrender;
        /// <summary>
        /// Caches keyed by juice type, filled on first use by CheckIsContainJuice and
        /// CheckIsContainJuiceEffect and only added to in this class, so each material and effect
        /// is loaded once per widget.
        /// </summary>
        private Dictionary<JuiceType, Material> _juiceMatDic;
        private Dictionary<JuiceType, GameObject> _juiceEffectDic;

        /// <summary>
        /// Template cups found under the first-generate node; they are only cloned, never moved
        /// themselves.
        /// </summary>
        private GameObject _normalCupPrefab;
        private GameObject _specialCupPrefab;
        /// <summary>
        /// The cup under the spout: StartJuice adds it as the last entry of _deskCupWidget and
        /// moves it onto the stack when the next run starts; it is null after loading saved cups
        /// and after the player drags it away.
        /// </summary>
        private HlHouseJuicerCupWidget _nextCupWidget;
        /// <summary>
        /// Ordered as stacked cups from bottom to top, then the spout cup if there is one; stack
        /// positions are read from neighbouring entries, so the order must follow height.
        /// </summary>
        private List<HlHouseJuicerCupWidget> _deskCupWidget;
        /// <summary>
        /// Vertical local-space gap between stacked cups, e.g. three cups sit at y 0, 0.2 and 0.4.
        /// </summary>
        private float _cupInterval = 0.2f;

        /// <summary>
        /// Set by StopAll when a run ends, so a late button release or hold calling PlayNormal or
        /// PlayFast does nothing; StartJuiceCor clears it when the next run starts.
        /// </summary>
        private bool _isStopAllInfo;
        /// <summary>
        /// Stops PlayFast from replaying the fast loop on every update tick while the button is
        /// held; PlayNormal clears it.
        /// </summary>
        private bool _isPlayFastSound;
        /// <summary>
        /// Looping sounds created on first use within a run and set to null by StopAll, so every
        /// run starts with new ones.
        /// </summary>
        private IAudioPlaybackInfo _normalLoopInfo;
        private IAudioPlaybackInfo _fastLoopInfo;

        protected HlHouseJuicerWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
        }

        public override async UniTask InitFurniture(List<string> newShowUnlockTool, List<string> unlockTool)
        {
            // The tag is found and made interactive before the base initialisation is awaited.
            _tag = BaseView.FindObject("标签", transform);
            AddTagInteractive();

            // Cancellation is suppressed; the widget can be disposed during the await, so the
            // check below stops registration on a disposed widget.
            await base.InitFurniture(newShowUnlockTool, unlockTool).SuppressCancellationThrow();

            if (IsDisposed)
            {
                return;
            }

            // Only a finished, non-disposed init registers the widget with HouseProxy as
            // tool-mission furniture and as its juicerWidget, and binds the check-area collider.
            HouseProxy.AddToolMissionFurniture(this);
            _checkBoxCollider = BaseView.FindObject("正常/检测区/厨房_家具_榨汁机检测区", transform).GetComponent<BoxCollider>();
            HouseProxy.juicerWidget = this;
        }

        protected override async UniTask SetFlowerState(int price)
        {
            await base.SetFlowerState(price).SuppressCancellationThrow();

            if (IsDisposed)
            {
                return;
            }

            // Locked state: a box collider sized to the broken model (centre raised 0.3, size 1.63
            // × 1.37 × 1) makes it tappable for buying, and the broken model replaces the normal
            // one.
            BoxCollider bx = gameObject.AddComponent<BoxCollider>();
            bx.center = new Vector3(0, 0.3f, 0);
            bx.size = new Vector3(1.63f, 1.37f, 1);

            SetInteractiveState(gameObject);

            SetIsCanClick(true);

            BaseView.FindObject("正常", transform).SetActive(false);
            BaseView.FindObject("破损", transform).SetActive(true);
        }

        protected override void ChangeColor(Color color)
        {
            base.ChangeColor(color);
            // One property block is reused: the table mesh and material slot 0 of the broken
            // juicer get only _Color; _RimColor is then added to the same block, so slot 1 gets
            // the tint plus a white rim.
            MaterialPropertyBlock mpb = new MaterialPropertyBlock();
            mpb.SetColor("_Color", color);
            BaseView.FindObject("破损/汉字主版本-精灵之家-厨房-榨汁机桌子-破损", transform).GetComponent<MeshRenderer>().SetPropertyBlock(mpb);
            BaseView.FindObject("破损/厨房_家具_榨汁机_破损", transform).GetComponent<MeshRenderer>().SetPropertyBlock(mpb, 0);

            mpb.SetColor("_RimColor", new Color(1, 1, 1, 1));
            BaseView.FindObject("破损/厨房_家具_榨汁机_破损", transform).GetComponent<MeshRenderer>().SetPropertyBlock(mpb, 1);
        }

        protected override void ClickDown(PointerEventData data)
        {
            // Presses are ignored while interaction is blocked, so neither the sound nor the scale
            // pop plays.
            if (!CheckIsCanInteractive())
            {
                return;
            }

            base.ClickDown(data);
            Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg", false);
            // Pops to 110% of the original scale in 0.125 s; SetLink ties the tween to the object
            // so it stops if the object is destroyed.
            transform.DOScale(_oriScale * 1.1f, 0.125f).SetLink(gameObject);
        }

        protected override void ClickUp(PointerEventData data)
        {
            // Only a release after a press on the machine tries the unlock.
            if (!opb)
            {
                return;
            }

            base.ClickUp(data);

            // The base handling runs first; a release that CheckIsIgnoreClick rejects by pointer
            // position then skips the unlock attempt.
            if (CheckIsIgnoreClick(data.position))
            {
                return;
            }

            CheckFlowerUnlock(true);
        }

        protected override void PlayFlowerEnough()
        {
            base.PlayFlowerEnough();
            // Tells the title to subtract the price, then starts a cost trail from the flower bar.
            AppCore.Facade.SendNotification("homelandcmds_reduce_flower_title_flower_count", _flowerTagBaseWight.price);
            // The flower bar's world point, nudged 0.16 left and 0.05 up, is projected to the
            // screen by the main camera and back into world space by the UI camera with z forced
            // to 0, so the trail starts over the bar in UI space.
            Vector3 start = _flowerTagBaseWight.MainCamera.WorldToScreenPoint(_flowerTagBaseWight.flowerBar.position + new Vector3(-0.16f, 0.05f, 0));
            start = AppCore.UI.UICamera.ScreenToWorldPoint(start);
            start.z = 0;
            AppCore.Facade.SendNotification("homelandcmds_play_cost_and_trail_effect", _flowerTagBaseWight.price, start, "精灵之家道具", _flowerTagBaseWight);
            // Taps are blocked from here until the state changes again.
            SetUnInteractive();
        }

        protected override void ReduceFlowerCallBack()
        {
            base.ReduceFlowerCallBack();

            // After payment: the bar is hidden, the unlock is recorded as a 精灵之家道具 tool, _isLock
            // is cleared and the new effect plays 0.3 below the widget.
            _flowerTagBaseWight.IsEnableFlowerBar(false);
            AppCore.Facade.GetProxy<GameProxy>("GameProxy").AddUnlockToolData(toolName, HlToolType.精灵之家道具, true, false, false);
            _isLock = false;
            ShowNewEffect(transform.position + Vector3.down * 0.3f, 2f);

            // The model swap and the normal-state setup run 0.1 s later in a scene timeout;
            // SetNormalState is not awaited there.
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                BaseView.FindObject("正常", transform).SetActive(true);
                BaseView.FindObject("破损", transform).SetActive(false);

                SetNormalState();

                ReadTag();
            }, 0.1f, true);
        }

        public override async UniTask SetNormalState()
        {
            // IsNeedInitNormal guards the one-time lookup of the normal model's nodes, so repeated
            // calls reuse them and the saved cups are not rebuilt.
            if (IsNeedInitNormal())
            {
                _normalCheckObj = BaseView.FindObject("正常/检测区", transform);
                _checkObj = BaseView.FindObject("正常/检测区/厨房_家具_榨汁机检测区", transform);
                // The check-area object is shown here; it is hidden while juicing and shown again
                // after the pour.
                _checkObj.SetActive(true);
                _normalJuicerAnima = BaseView.FindObject("正常/汉字@榨汁机_NOani_0", transform).GetComponent<Animator>();
                _normalJuicerAnima.enabled = true;
                _foodOutPoint = BaseView.FindObject("正常/节点管理/榨汁机外点", transform).transform;
                _foodEnterPoint = BaseView.FindObject("正常/节点管理/榨汁机入点", transform).transform;
                _firstGeneratePoint = BaseView.FindObject("正常/节点管理/榨汁机杯子首发点", transform).transform;
                _stackPoint = BaseView.FindObject("正常/节点管理/榨汁机杯子存放点", transform).transform;
                _juiceMeshrender = BaseView
                    .FindObject("正常/汉字@榨汁机_NOani_0/盖子_1/盖子_2/盖子_3/anniu2/汉字主版本-精灵之家-厨房-大象果汁榨汁机液体", transform)
                    .GetComponent<MeshRenderer>();
                _buttonWidget = AddWidget<HlHouseJuicerButtonWidget>
                    (BaseView.FindObject("正常/检测区/榨汁机按钮", transform).transform);
                // Button callbacks: a click starts a run, each update while held switches to the
                // fast loop and calls UpdateProgress, and a release returns to the normal loop.
                _buttonWidget.InitButton(OnClickCallback, UpdateJuiceProgress, ClickUpCallback);
                _progressWidget = AddWidget<HlHouseProgressWidget>(BaseView.FindObject("正常/进度条", transform).transform);
                _normalCupPrefab = BaseView.FindObject("正常/节点管理/榨汁机杯子首发点/普通杯子", transform);
                _specialCupPrefab = BaseView.FindObject("正常/节点管理/榨汁机杯子首发点/大象杯子", transform);
                // The lists and caches are created before SeDesktCupFromData because it reads
                // _juiceMatDic and appends to _deskCupWidget.
                _foodTypes = new List<FridgeFoodType>();
                _colorTypes = new List<ColorType>();
                _juiceMatDic = new Dictionary<JuiceType, Material>();
                _juiceEffectDic = new Dictionary<JuiceType, GameObject>();
                _tempFood = new List<Transform>();
                _deskCupWidget = new List<HlHouseJuicerCupWidget>();

                SeDesktCupFromData();
            }

            await base.SetNormalState().SuppressCancellationThrow();
        }

        /// <summary>
        /// Rebuilds the cup stack from the saved cup data when the normal state is first set up.
        /// </summary>
        private void SeDesktCupFromData()
        {
            List<HouseJuiceCupData> juiceCupData = _gameProxy.HlGetJuiceCupDatas();
            // At most the first five saved cups are shown: a count of six or more is cut to five.
            int tc = juiceCupData.Count;
            if (tc >= 6)
            {
                tc = 5;
            }

            for (int i = 0; i < tc; i++)
            {
                // Loads the material for this cup's juice type before the dictionary lookup below
                // needs it.
                CheckIsContainJuice(juiceCupData[i].juiceType);

                // Cups holding 黑色果汁 use the special prefab and all others the normal one, both
                // placed under the stack point.
                if (juiceCupData[i].juiceType == JuiceType.黑色果汁)
                {
                    _nextCupWidget = AddWidget<HlHouseJuicerCupWidget>(Object.Instantiate(_specialCupPrefab, _stackPoint).transform);
                }
                else
                {
                    _nextCupWidget = AddWidget<HlHouseJuicerCupWidget>(Object.Instantiate(_normalCupPrefab, _stackPoint).transform);
                }

                _nextCupWidget.InitCup(juiceCupData[i], _juiceMatDic[juiceCupData[i].juiceType]);
                _nextCupWidget.SetCallback(BeginDragCallback, EndDragCallback);
                // Each cup goes one interval above the previous list entry, so loaded cups sit at
                // y 0, 0.2, 0.4 and so on.
                _nextCupWidget.SetToolFallPos(GetNextStackLocalPosFromInit());
                _nextCupWidget.ShowFullCup();
                _deskCupWidget.Add(_nextCupWidget);
            }

            // No cup is under the spout after loading, so the next StartJuice skips the move-out
            // step and only its new cup joins the list.
            _nextCupWidget = null;
        }

        public void PutFood(FridgeFoodType foodType, Transform foodTrans)
        {
            // While HouseProxy reports juicing, new food is destroyed at once and neither counted
            // nor voiced.
            if (HouseProxy.IsJuicering)
            {
                Object.Destroy(foodTrans.gameObject);
                return;
            }

            ReadToolVoice(foodType);
            // Only a new food type adds to _foodTypes and may add a colour family; a repeat only
            // raises _foodCount.
            if (!_foodTypes.Contains(foodType))
            {
                _foodTypes.Add(foodType);
                SetColorType(foodType);
            }

            _foodCount++;
            // At the third food the juicer is marked busy and the check area hidden at once,
            // before this food has landed; the run starts when it lands.
            if (_foodCount >= 3)
            {
                HouseProxy.UpdateJuicerState(true);
                _checkObj.gameObject.SetActive(false);
            }

            // The button is reset while food is in flight and enabled again by OpenStartButton
            // once the food lands.
            StopStartButton();
            // Parenting to the entry point makes the second leg's local target relative to it.
            foodTrans.SetParent(_foodEnterPoint);
            Vector3 target = _foodOutPoint.position;

            // The first leg to the out point takes distance/2 seconds, capped at 0.45: 0.6 units
            // takes 0.3 s, 2 units takes 0.45 s.
            float time = Vector3.Distance(foodTrans.position, target) / 2f;
            if (time > 0.45f)
            {
                time = 0.45f;
            }

            foodTrans.DOMove(target, time).OnComplete(() =>
            {
                // The second leg goes to a random spot around the entry point's origin (y 0, x
                // between -0.1 and 0.017, z between -0.06 and 0.06), taking local distance/3
                // seconds capped at 0.45, while shrinking to scale 0.6.
                target = Vector3.zero;
                target.x = Random.Range(-0.1f, 0.017f);
                target.z = Random.Range(-0.06f, 0.06f);

                time = Vector3.Distance(foodTrans.localPosition, target) / 3f;
                if (time > 0.45f)
                {
                    time = 0.45f;
                }

                foodTrans.DOScale(0.6f, time).SetLink(foodTrans.gameObject);
                foodTrans.DOLocalMove(target, time).OnComplete(() =>
                {
                    // On landing, the food moves to layer 0, is recorded for shrinking and
                    // destruction, and the button is enabled again; at three or more foods
                    // ForceClick starts the run as if pressed.
                    ChineseCharacterUtility.ChangeLayer(foodTrans, 0);
                    _tempFood.Add(foodTrans);
                    OpenStartButton();
                    if (_foodCount >= 3)
                    {
                        _buttonWidget.ForceClick();
                    }
                }).SetLink(foodTrans.gameObject);
            }).SetLink(foodTrans.gameObject);
        }

        private void OpenStartButton()
        {
            _buttonWidget.SetIsCanDrag(true);
        }

        /// <summary>
        /// Click path of the start button: plays the sound, marks the juicer busy, hides the check
        /// area and starts the run.
        /// </summary>
        private void OnClickCallback()
        {
            Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01051.ogg", false);
            HouseProxy.UpdateJuicerState(true);
            _checkObj.gameObject.SetActive(false);
            StartJuice();
        }

        private void StopStartButton()
        {
            _buttonWidget.ResetButton();
        }

        /// <summary>
        /// Chooses the juice type from the colour families, makes sure its material and effect are
        /// cached, dresses the liquid and moves the previous spout cup to the stack before creating
        /// a new empty cup.
        /// </summary>
        public void StartJuice()
        {
            _currentJuiceType = GetJuiceType();
            CheckIsContainJuice(_currentJuiceType);
            CheckIsContainJuiceEffect(_currentJuiceType);
            // Reading .material gives the renderer's own instance, so destroying it frees the copy
            // from the previous run; the new material is a copy of the cached one, so tweening
            // _high and amplitude leaves the cached asset unchanged, and render queue 3000 is
            // Unity's transparent queue.
            Object.Destroy(_juiceMeshrender.material);
            _juiceMeshrender.material = new Material(_juiceMatDic[_currentJuiceType])
            {
                renderQueue = 3000
            };
            // The liquid starts at height 0.4; StartJuiceCor raises it to 0.7 and ShowJuiceCor
            // brings it back to 0.4.
            _juiceMeshrender.material.SetFloat("_high", 0.4f);
            _juiceMeshrender.material.SetFloat("amplitude", 0.009f);
            string name;

            // The previous spout cup, still the last list entry, is moved onto the stack before
            // the new cup replaces it under the spout.
            if (_nextCupWidget != null)
            {
                // With six or more entries, the entry just before the spout cup (the top stacked
                // cup) is removed from the saved data, disposed and dropped from the list, and the
                // spout cup takes its place, so the stack stops growing at that height.
                if (_deskCupWidget.Count >= 6)
                {
                    HlHouseJuicerCupWidget last = _deskCupWidget[_deskCupWidget.Count - 2];
                    _gameProxy.HlRemoveJuiceCup(last.JuiceCupData);
                    last.Dispose(true);
                    _deskCupWidget.Remove(last);
                    _nextCupWidget.MoveOut(_stackPoint, last.ToolLocalPos);
                }
                else if (_deskCupWidget.Count <= 1)
                {
                    // Only the spout cup is in the list, so it goes to the stack origin.
                    _nextCupWidget.MoveOut(_stackPoint, Vector3.zero);
                }
                else
                {
                    // Otherwise it sits one interval above the top stacked cup, e.g. with stacked
                    // cups at 0 and 0.2 it goes to y 0.4.
                    Vector3 target = _deskCupWidget[_deskCupWidget.Count - 2].ToolLocalPos;
                    target.y += _cupInterval;
                    _nextCupWidget.MoveOut(_stackPoint, target);
                }
            }

            if (_currentJuiceType == JuiceType.黑色果汁)
            {
                name = _specialCupPrefab.name;
                // New cups are cloned under the prefabs' parent, the first-generate node, so they
                // appear under the spout rather than on the stack.
                _nextCupWidget = AddWidget<HlHouseJuicerCupWidget>(Object.Instantiate(_specialCupPrefab, _specialCupPrefab.transform.parent)
                    .transform);
            }
            else
            {
                name = _normalCupPrefab.name;
                _nextCupWidget = AddWidget<HlHouseJuicerCupWidget>(Object.Instantiate(_normalCupPrefab, _specialCupPrefab.transform.parent)
                    .transform);
            }

            // The data takes the prefab name and juice type; the cup is added as the last list
            // entry, shown empty and saved at once, before it is filled.
            HouseJuiceCupData data = new HouseJuiceCupData(name, _currentJuiceType);
            _nextCupWidget.InitCup(data, _juiceMatDic[_currentJuiceType]);
            _nextCupWidget.SetCallback(BeginDragCallback, EndDragCallback);
            _deskCupWidget.Add(_nextCupWidget);
            _nextCupWidget.ShowEmptyCup();
            _gameProxy.HlAddJuiceCup(data);
            Log.Info(string.Format("生成果汁颜色类型：{0}", _currentJuiceType), Color.green);
            // The rest of the run continues in a scene coroutine.
            SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, StartJuiceCor());
        }

        /// <summary>
        /// Gives one interval above the last list entry, or the origin for an empty list; it is
        /// used only while loading, when the list has no spout cup.
        /// </summary>
        private Vector3 GetNextStackLocalPosFromInit()
        {
            Vector3 half = Vector3.zero;
            if (_deskCupWidget.Count > 0)
            {
                half.y = _deskCupWidget[_deskCupWidget.Count - 1].ToolLocalPos.y + _cupInterval;
            }

            return half;
        }

        /// <summary>
        /// Scans from the end and skips the spout cup, so a returned cup lands above the highest
        /// stacked cup: stacked cups at 0 and 0.2 plus a spout cup give 0.4, and no stacked cups
        /// give the origin.
        /// </summary>
        private Vector3 GetNextStackLocalPosFromDrag()
        {
            Vector3 resTar = Vector3.zero;
            if (_deskCupWidget.Count > 0)
            {
                for (int i = _deskCupWidget.Count - 1; i >= 0; i--)
                {
                    if (_deskCupWidget[i] != _nextCupWidget)
                    {
                        resTar.y = _deskCupWidget[i].ToolLocalPos.y + _cupInterval;
                        break;
                    }
                }
            }

            return resTar;
        }

        private IEnumerator StartJuiceCor()
        {
            // Lets the loop sounds play again after the previous run's StopAll.
            _isStopAllInfo = false;
            // The interactive message carries true only when the current mission targets the
            // juicer furniture type.
            if (HouseProxy.CheckTargetMissionTypeSprite(FurnitureType.厨房_家具_榨汁机.ToString()))
            {
                HouseProxy.SendInteractive(toolName, true);
            }
            else
            {
                HouseProxy.SendInteractive(toolName, false);
            }

            Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01052.ogg", false);
            // Triggers the lid-close animation and waits 0.533 s before the loop sound and the
            // progress start.
            _normalJuicerAnima.SetTrigger("关盖");
            yield return Coro.Wait(0.533f);
            PlayNormal();
            // The progress widget calls CompleteJuice when it finishes; the button may send hold
            // updates only from this point.
            _progressWidget.StartProgressWithSlow(CompleteJuice, _progressTime, 0, 0.1f);
            _buttonWidget.SetIsCanUpdate(true);
            // The food shrinks and the liquid rises over times scaled by _progressTime.
            for (int i = 0; i < _tempFood.Count; i++)
            {
                _tempFood[i].DOScale(0, 0.5f * _progressTime).SetDelay(0.2f * _progressTime).SetLink(_tempFood[i].gameObject);
            }

            _juiceMeshrender.material.DOFloat(0.7f, "_high", 0.6f * _progressTime).SetDelay(0.2f * _progressTime).SetLink(_juiceMeshrender.gameObject);
        }

        /// <summary>
        /// Resumes the normal loop and pauses the fast one, creating the normal loop with a 0.3
        /// fade on first use in a run; it does nothing after StopAll.
        /// </summary>
        private void PlayNormal()
        {
            if (_isStopAllInfo)
            {
                return;
            }

            _isPlayFastSound = false;
            if (_normalLoopInfo == null)
            {
                _normalLoopInfo = Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01053.ogg", new PlayOptions()
                {
                    Loop = true,
                    FadeOptions = new FadeOptions(0, 0.3f, 1)
                });
            }

            _normalLoopInfo?.Play();
            _fastLoopInfo?.Pause(false);
        }

        /// <summary>
        /// Mirror of PlayNormal for the fast loop; the _isPlayFastSound check limits it to the
        /// first tick after a switch.
        /// </summary>
        private void PlayFast()
        {
            if (_isStopAllInfo || _isPlayFastSound)
            {
                return;
            }

            _isPlayFastSound = true;
            if (_fastLoopInfo == null)
            {
                _fastLoopInfo = Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01054.ogg", new PlayOptions()
                {
                    Loop = true,
                    FadeOptions = new FadeOptions(0, 0.3f, 1)
                });
            }

            _fastLoopInfo?.Play();
            _normalLoopInfo?.Pause(false);
        }

        /// <summary>
        /// Stops and drops both loops; the flag keeps either from playing again until StartJuiceCor
        /// clears it.
        /// </summary>
        private void StopAll()
        {
            _isStopAllInfo = true;
            _normalLoopInfo?.Stop();
            _normalLoopInfo = null;
            _fastLoopInfo?.Stop();
            _fastLoopInfo = null;
        }

        private void UpdateJuiceProgress()
        {
            PlayFast();
            _progressWidget.UpdateProgress();
        }

        private void ClickUpCallback()
        {
            PlayNormal();
        }

        /// <summary>
        /// Completion handler of the progress widget: disables the button and starts the pour
        /// coroutine.
        /// </summary>
        private void CompleteJuice(int index)
        {
            StopStartButton();
            SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, ShowJuiceCor());
        }

        private IEnumerator ShowJuiceCor()
        {
            StopAll();
            Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01055.ogg", false);
            // DOKill(true) completes the rise tween at once, so the liquid reaches its final
            // height before it starts falling and only one tween drives _high.
            _juiceMeshrender.material.DOKill(true);
            // Opens the lid and waits 0.667 s for the animation before pouring.
            _normalJuicerAnima.SetTrigger("开盖");
            yield return Coro.Wait(0.667f);
            bool isChecking = true;

            Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01056.ogg", false);

            // Shows the pour effect, fills the cup over 0.7, and lowers the liquid back to 0.4
            // over 1.5 s; the loop below polls every 0.1 s until the tween's OnComplete clears
            // isChecking.
            _juiceEffectDic[_currentJuiceType].SetActive(true);
            _nextCupWidget.PlayFullCup(0.7f);
            _juiceMeshrender.material.DOFloat(0.4f, "_high", 1.5f).SetLink(_juiceMeshrender.gameObject).OnComplete(() =>
            {
                isChecking = false;
            });
            while (isChecking)
            {
                yield return Coro.Wait(0.1f);
            }

            // ShowToolPop reads _foodTypes for the name and the voice line, so it must run before
            // ResetJuice clears them.
            ShowToolPop(_currentJuiceType);
            _juiceEffectDic[_currentJuiceType].SetActive(false);
            ResetJuice();
            // Clears the busy state and shows the check area again, ready for the next food.
            HouseProxy.UpdateJuicerState(false);

            _checkObj.gameObject.SetActive(true);
        }

        /// <summary>
        /// Destroys the landed food and clears the per-run lists and counter; cached materials,
        /// effects and the cups stay.
        /// </summary>
        private void ResetJuice()
        {
            for (int i = 0; i < _tempFood.Count; i++)
            {
                Object.Destroy(_tempFood[i].gameObject);
            }

            _tempFood.Clear();
            _foodTypes.Clear();
            _colorTypes.Clear();
            _foodCount = 0;
        }

        private void ReadToolVoice(FridgeFoodType foodType)
        {
            // The eight listed foods put in stay silent; any other food type plays a voice line.
            switch (foodType)
            {
                case FridgeFoodType.厨房_冰箱_哈密瓜:
                case FridgeFoodType.厨房_冰箱_牛奶:
                case FridgeFoodType.厨房_冰箱_彩色菠萝:
                case FridgeFoodType.厨房_冰箱_苹果:
                case FridgeFoodType.厨房_冰箱_草莓:
                case FridgeFoodType.厨房_冰箱_蓝莓:
                case FridgeFoodType.厨房_冰箱_西瓜:
                case FridgeFoodType.厨房_冰箱_西红柿:
                    break;
                default:
                    Audio.Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01217.ogg", false);
                    break;
            }
        }

        /// <summary>
        /// Maps the food to a colour family, with 黑色系 for any type not listed, and records the
        /// family once.
        /// </summary>
        private void SetColorType(FridgeFoodType foodType)
        {
            ColorType colorType = ColorType.彩色系;
            switch (foodType)
            {
                case FridgeFoodType.厨房_冰箱_草莓:
                case FridgeFoodType.厨房_冰箱_西瓜:
                case FridgeFoodType.厨房_冰箱_西红柿:
                    colorType = ColorType.红色系;
                    break;
                case FridgeFoodType.厨房_冰箱_哈密瓜:
                case FridgeFoodType.厨房_冰箱_苹果:
                    colorType = ColorType.黄色系;
                    break;
                case FridgeFoodType.厨房_冰箱_蓝莓:
                    colorType = ColorType.蓝色系;
                    break;
                case FridgeFoodType.厨房_冰箱_彩色菠萝:
                    colorType = ColorType.彩色系;
                    break;
                case FridgeFoodType.厨房_冰箱_牛奶:
                    colorType = ColorType.白色系;
                    break;
                default:
                    colorType = ColorType.黑色系;
                    break;
            }

            if (!_colorTypes.Contains(colorType))
            {
                _colorTypes.Add(colorType);
            }
        }

        /// <summary>
        /// Derives the juice type from the set of colour families; counts of 0 or above 3 keep the
        /// default 彩色果汁.
        /// </summary>
        private JuiceType GetJuiceType()
        {
            JuiceType type = JuiceType.彩色果汁;
            switch (_colorTypes.Count)
            {
                case 1:
                    // One family maps directly to its juice type.
                    switch (_colorTypes[0])
                    {
                        case ColorType.黄色系:
                            type = JuiceType.黄色果汁;
                            break;
                        case ColorType.彩色系:
                            type = JuiceType.彩色果汁;
                            break;
                        case ColorType.红色系:
                            type = JuiceType.红色果汁;
                            break;
                        case ColorType.白色系:
                            type = JuiceType.白色果汁;
                            break;
                        case ColorType.黑色系:
                            type = JuiceType.黑色果汁;
                            break;
                        case ColorType.蓝色系:
                            type = JuiceType.蓝色果汁;
                            break;
                    }

                    break;
                case 2:
                    // Two families: 彩色系 wins, then 黑色系; with 红色系 the partner decides (白色系 gives
                    // 粉色果汁, 黄色系 gives 橙色果汁, the only one left, 蓝色系, gives 紫色果汁); then 白色系 with 黄色系
                    // or 蓝色系; last, 黄色系 and 蓝色系 give 绿色果汁.
                    if (_colorTypes.Contains(ColorType.彩色系))
                    {
                        type = JuiceType.彩色果汁;
                    }
                    else if (_colorTypes.Contains(ColorType.黑色系))
                    {
                        type = JuiceType.黑色果汁;
                    }
                    else if (_colorTypes.Contains(ColorType.红色系))
                    {
                        if (_colorTypes.Contains(ColorType.白色系))
                        {
                            type = JuiceType.粉色果汁;
                        }
                        else if (_colorTypes.Contains(ColorType.黄色系))
                        {
                            type = JuiceType.橙色果汁;
                        }
                        else
                        {
                            type = JuiceType.紫色果汁;
                        }
                    }
                    else if (_colorTypes.Contains(ColorType.白色系))
                    {
                        if (_colorTypes.Contains(ColorType.黄色系))
                        {
                            type = JuiceType.淡黄色果汁;
                        }
                        else
                        {
                            type = JuiceType.淡蓝色果汁;
                        }
                    }
                    else
                    {
                        type = JuiceType.绿色果汁;
                    }

                    break;
                case 3:
                    // Three families without 彩色系 or 黑色系 are three of 红, 黄, 白 and 蓝: missing 红
                    // gives 淡绿色果汁, missing 黄 gives 淡紫色果汁, missing 白 gives 黑色果汁, and missing 蓝
                    // gives 淡橙色果汁.
                    if (_colorTypes.Contains(ColorType.彩色系))
                    {
                        type = JuiceType.彩色果汁;
                    }
                    else if (_colorTypes.Contains(ColorType.黑色系))
                    {
                        type = JuiceType.黑色果汁;
                    }
                    else if (!_colorTypes.Contains(ColorType.红色系))
                    {
                        type = JuiceType.淡绿色果汁;
                    }
                    else if (!_colorTypes.Contains(ColorType.黄色系))
                    {
                        type = JuiceType.淡紫色果汁;
                    }
                    else if (!_colorTypes.Contains(ColorType.白色系))
                    {
                        type = JuiceType.黑色果汁;
                    }
                    else
                    {
                        type = JuiceType.淡橙色果汁;
                    }

                    break;
            }

            return type;
        }

        /// <summary>
        /// Loads the material for a juice type once with ReleasePolicy.Never, waiting on .Result; a
        /// type not listed adds nothing.
        /// </summary>
        private void CheckIsContainJuice(JuiceType juiceType)
        {
            if (_juiceMatDic.ContainsKey(juiceType))
            {
                return;
            }

            switch (juiceType)
            {
                case JuiceType.彩色果汁:
                    _juiceMatDic.Add(juiceType, AppCore.Res.Load<Material>("homelandspritehouse.seg/material/juice/彩色果汁.mat", XPI.Res.ReleasePolicy.Never).Result);
                    break;
                case JuiceType.橙色果汁:
                    _juiceMatDic.Add(juiceType, AppCore.Res.Load<Material>("homelandspritehouse.seg/material/juice/橙色果汁.mat", XPI.Res.ReleasePolicy.Never).Result);
                    break;
                case JuiceType.淡橙色果汁:
                    _juiceMatDic.Add(juiceType, AppCore.Res.Load<Material>("homelandspritehouse.seg/material/juice/淡橙色果汁.mat", XPI.Res.ReleasePolicy.Never).Result);
                    break;
                case JuiceType.淡紫色果汁:
                    _juiceMatDic.Add(juiceType, AppCore.Res.Load<Material>("homelandspritehouse.seg/material/juice/淡紫色果汁.mat", XPI.Res.ReleasePolicy.Never).Result);
                    break;
                case JuiceType.淡绿色果汁:
                    _juiceMatDic.Add(juiceType, AppCore.Res.Load<Material>("homelandspritehouse.seg/material/juice/淡绿色果汁.mat", XPI.Res.ReleasePolicy.Never).Result);
                    break;
                case JuiceType.淡蓝色果汁:
                    _juiceMatDic.Add(juiceType, AppCore.Res.Load<Material>("homelandspritehouse.seg/material/juice/淡蓝色果汁.mat", XPI.Res.ReleasePolicy.Never).Result);
                    break;
                case JuiceType.淡黄色果汁:
                    _juiceMatDic.Add(juiceType, AppCore.Res.Load<Material>("homelandspritehouse.seg/material/juice/淡黄色果汁.mat", XPI.Res.ReleasePolicy.Never).Result);
                    break;
                case JuiceType.白色果汁:
                    _juiceMatDic.Add(juiceType, AppCore.Res.Load<Material>("homelandspritehouse.seg/material/juice/白色果汁.mat", XPI.Res.ReleasePolicy.Never).Result);
                    break;
                case JuiceType.粉色果汁:
                    _juiceMatDic.Add(juiceType, AppCore.Res.Load<Material>("homelandspritehouse.seg/material/juice/粉色果汁.mat", XPI.Res.ReleasePolicy.Never).Result);
                    break;
                case JuiceType.紫色果汁:
                    _juiceMatDic.Add(juiceType, AppCore.Res.Load<Material>("homelandspritehouse.seg/material/juice/紫色果汁.mat", XPI.Res.ReleasePolicy.Never).Result);
                    break;
                case JuiceType.红色果汁:
                    _juiceMatDic.Add(juiceType, AppCore.Res.Load<Material>("homelandspritehouse.seg/material/juice/红色果汁.mat", XPI.Res.ReleasePolicy.Never).Result);
                    break;
                case JuiceType.绿色果汁:
                    _juiceMatDic.Add(juiceType, AppCore.Res.Load<Material>("homelandspritehouse.seg/material/juice/绿色果汁.mat", XPI.Res.ReleasePolicy.Never).Result);
                    break;
                case JuiceType.蓝色果汁:
                    _juiceMatDic.Add(juiceType, AppCore.Res.Load<Material>("homelandspritehouse.seg/material/juice/蓝色果汁.mat", XPI.Res.ReleasePolicy.Never).Result);
                    break;
                case JuiceType.黄色果汁:
                    _juiceMatDic.Add(juiceType, AppCore.Res.Load<Material>("homelandspritehouse.seg/material/juice/黄色果汁.mat", XPI.Res.ReleasePolicy.Never).Result);
                    break;
                case JuiceType.黑色果汁:
                    _juiceMatDic.Add(juiceType, AppCore.Res.Load<Material>("homelandspritehouse.seg/material/juice/黑色果汁.mat", XPI.Res.ReleasePolicy.Never).Result);
                    break;
            }
        }

        /// <summary>
        /// Instantiates the pour-effect holder for a juice type as a child of this widget,
        /// registers it through EffectManager.ShowHolders under its object name and hides it until
        /// the pour; a type not listed returns without caching.
        /// </summary>
        private void CheckIsContainJuiceEffect(JuiceType juiceType)
        {
            if (_juiceEffectDic.ContainsKey(juiceType))
            {
                return;
            }

            GameObject go;
            switch (juiceType)
            {
                case JuiceType.彩色果汁:
                    go = Object.Instantiate(AppCore.Res.Load<GameObject>("homelandspritehouse.seg/prefab/厨房/果汁特效/果汁特效_彩色果汁_holder.prefab", XPI.Res.ReleasePolicy.Never).Result, transform);
                    break;
                case JuiceType.橙色果汁:
                    go = Object.Instantiate(AppCore.Res.Load<GameObject>("homelandspritehouse.seg/prefab/厨房/果汁特效/果汁特效_橙色果汁_holder.prefab", XPI.Res.ReleasePolicy.Never).Result, transform);
                    break;
                case JuiceType.淡橙色果汁:
                    go = Object.Instantiate(AppCore.Res.Load<GameObject>("homelandspritehouse.seg/prefab/厨房/果汁特效/果汁特效_淡橙色果汁_holder.prefab", XPI.Res.ReleasePolicy.Never).Result, transform);
                    break;
                case JuiceType.淡紫色果汁:
                    go = Object.Instantiate(AppCore.Res.Load<GameObject>("homelandspritehouse.seg/prefab/厨房/果汁特效/果汁特效_淡紫色果汁_holder.prefab", XPI.Res.ReleasePolicy.Never).Result, transform);
                    break;
                case JuiceType.淡绿色果汁:
                    go = Object.Instantiate(AppCore.Res.Load<GameObject>("homelandspritehouse.seg/prefab/厨房/果汁特效/果汁特效_淡绿色果汁_holder.prefab", XPI.Res.ReleasePolicy.Never).Result, transform);
                    break;
                case JuiceType.淡蓝色果汁:
                    go = Object.Instantiate(AppCore.Res.Load<GameObject>("homelandspritehouse.seg/prefab/厨房/果汁特效/果汁特效_淡蓝色果汁 _holder.prefab", XPI.Res.ReleasePolicy.Never).Result, transform);
                    break;
                case JuiceType.淡黄色果汁:
                    go = Object.Instantiate(AppCore.Res.Load<GameObject>("homelandspritehouse.seg/prefab/厨房/果汁特效/果汁特效_淡黄色果汁_holder.prefab", XPI.Res.ReleasePolicy.Never).Result, transform);
                    break;
                case JuiceType.白色果汁:
                    go = Object.Instantiate(AppCore.Res.Load<GameObject>("homelandspritehouse.seg/prefab/厨房/果汁特效/果汁特效_白色果汁_holder.prefab", XPI.Res.ReleasePolicy.Never).Result, transform);
                    break;
                case JuiceType.粉色果汁:
                    go = Object.Instantiate(AppCore.Res.Load<GameObject>("homelandspritehouse.seg/prefab/厨房/果汁特效/果汁特效_粉色果汁_holder.prefab", XPI.Res.ReleasePolicy.Never).Result, transform);
                    break;
                case JuiceType.紫色果汁:
                    go = Object.Instantiate(AppCore.Res.Load<GameObject>("homelandspritehouse.seg/prefab/厨房/果汁特效/果汁特效_紫色果汁_holder.prefab", XPI.Res.ReleasePolicy.Never).Result, transform);
                    break;
                case JuiceType.红色果汁:
                    go = Object.Instantiate(AppCore.Res.Load<GameObject>("homelandspritehouse.seg/prefab/厨房/果汁特效/果汁特效_红色果汁_holder.prefab", XPI.Res.ReleasePolicy.Never).Result, transform);
                    break;
                case JuiceType.绿色果汁:
                    go = Object.Instantiate(AppCore.Res.Load<GameObject>("homelandspritehouse.seg/prefab/厨房/果汁特效/果汁特效_绿色果汁_holder.prefab", XPI.Res.ReleasePolicy.Never).Result, transform);
                    break;
                case JuiceType.蓝色果汁:
                    go = Object.Instantiate(AppCore.Res.Load<GameObject>("homelandspritehouse.seg/prefab/厨房/果汁特效/果汁特效_蓝色果汁_holder.prefab", XPI.Res.ReleasePolicy.Never).Result, transform);
                    break;
                case JuiceType.黄色果汁:
                    go = Object.Instantiate(AppCore.Res.Load<GameObject>("homelandspritehouse.seg/prefab/厨房/果汁特效/果汁特效_黄色果汁_holder.prefab", XPI.Res.ReleasePolicy.Never).Result, transform);
                    break;
                case JuiceType.黑色果汁:
                    go = Object.Instantiate(AppCore.Res.Load<GameObject>("homelandspritehouse.seg/prefab/厨房/果汁特效/果汁特效_黑色果汁_holder.prefab", XPI.Res.ReleasePolicy.Never).Result, transform);
                    break;
                default:
                    return;
            }

            _juiceEffectDic.Add(juiceType, go);
            EffectManager.ShowHolders(_juiceEffectDic[juiceType].name, _juiceEffectDic[juiceType]);
            _juiceEffectDic[juiceType].SetActive(false);
        }

        /// <summary>
        /// Plays the voice line for this run's foods and returns the played clip's Length; 黑色果汁
        /// plays nothing and returns 0.
        /// </summary>
        private float ReadVoice(JuiceType juiceType)
        {
            if (juiceType == JuiceType.黑色果汁)
            {
                return 0;
            }

            float length = 0;
            switch (_foodTypes.Count)
            {
                case 1:
                    switch (_foodTypes[0])
                    {
                        case FridgeFoodType.厨房_冰箱_苹果:
                            length = Audio.Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01131.ogg").Length;
                            break;
                        case FridgeFoodType.厨房_冰箱_西红柿:
                            length = Audio.Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01204.ogg").Length;
                            break;
                        case FridgeFoodType.厨房_冰箱_草莓:
                            length = Audio.Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01132.ogg").Length;
                            break;
                        case FridgeFoodType.厨房_冰箱_西瓜:
                            length = Audio.Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01133.ogg").Length;
                            break;
                        case FridgeFoodType.厨房_冰箱_蓝莓:
                            length = Audio.Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01134.ogg").Length;
                            break;
                        case FridgeFoodType.厨房_冰箱_哈密瓜:
                            length = Audio.Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01135.ogg").Length;
                            break;
                        case FridgeFoodType.厨房_冰箱_彩色菠萝:
                            length = Audio.Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01136.ogg").Length;
                            break;
                        case FridgeFoodType.厨房_冰箱_牛奶:
                            length = Audio.Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01145.ogg").Length;
                            break;
                        default:
                            length = Audio.Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01144.ogg").Length;
                            break;
                    }

                    break;
                case 2:
                    // Two foods with milk: the first match in the order 苹果, 草莓, 西瓜, 蓝莓, 哈密瓜, 彩色菠萝
                    // picks the line, and any other partner uses the same line as milk alone.
                    if (_foodTypes.Contains(FridgeFoodType.厨房_冰箱_牛奶))
                    {
                        if (_foodTypes.Contains(FridgeFoodType.厨房_冰箱_苹果))
                        {
                            length = Audio.Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01137.ogg").Length;
                        }
                        else if (_foodTypes.Contains(FridgeFoodType.厨房_冰箱_草莓))
                        {
                            length = Audio.Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01138.ogg").Length;
                        }
                        else if (_foodTypes.Contains(FridgeFoodType.厨房_冰箱_西瓜))
                        {
                            length = Audio.Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01139.ogg").Length;
                        }
                        else if (_foodTypes.Contains(FridgeFoodType.厨房_冰箱_蓝莓))
                        {
                            length = Audio.Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01140.ogg").Length;
                        }
                        else if (_foodTypes.Contains(FridgeFoodType.厨房_冰箱_哈密瓜))
                        {
                            length = Audio.Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01141.ogg").Length;
                        }
                        else if (_foodTypes.Contains(FridgeFoodType.厨房_冰箱_彩色菠萝))
                        {
                            length = Audio.Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01142.ogg").Length;
                        }
                        else
                        {
                            length = Audio.Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01145.ogg").Length;
                        }
                    }
                    else
                    {
                        length = Audio.Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01144.ogg").Length;
                    }

                    break;
                default:
                {
                    // Three or more foods, or none, depend only on whether milk is among them.
                    if (_foodTypes.Contains(FridgeFoodType.厨房_冰箱_牛奶))
                    {
                        length = Audio.Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01145.ogg").Length;
                    }
                    else
                    {
                        length = Audio.Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01144.ogg").Length;
                    }
                }
                    break;
            }

            return length;
        }

        private void ShowToolPop(JuiceType juiceType)
        {
            // No subtitle is shown for 黑色果汁; ReadVoice is evaluated as an argument, so the voice
            // starts as the notification is sent and its length goes with it, placed up and left
            // of the first-generate point.
            if (juiceType == JuiceType.黑色果汁)
            {
                return;
            }

            AppCore.Facade.SendNotification("homelandspritehousecmds_show_subtitle",
                GetReadName(juiceType), _firstGeneratePoint.transform.position + new Vector3(-0.2f, 0.3f, 0),
                false, true, ReadVoice(_currentJuiceType));
        }

        /// <summary>
        /// Builds the spoken name from the enum name and this run's foods; 黑色果汁 returns its own
        /// enum text.
        /// </summary>
        private string GetReadName(JuiceType juiceType)
        {
            if (juiceType == JuiceType.黑色果汁)
            {
                return juiceType.ToString();
            }

            string readName = string.Empty;
            int cnt = _foodTypes.Count;
            FridgeFoodType type;
            switch (cnt)
            {
                case 1:
                    type = _foodTypes[0];
                    switch (type)
                    {
                        case FridgeFoodType.厨房_冰箱_哈密瓜:
                        case FridgeFoodType.厨房_冰箱_彩色菠萝:
                        case FridgeFoodType.厨房_冰箱_苹果:
                        case FridgeFoodType.厨房_冰箱_草莓:
                        case FridgeFoodType.厨房_冰箱_蓝莓:
                        case FridgeFoodType.厨房_冰箱_西瓜:
                        case FridgeFoodType.厨房_冰箱_西红柿:
                            // Takes the third underscore-separated part of the enum name plus 汁:
                            // 厨房_冰箱_苹果 splits into 厨房, 冰箱, 苹果 and gives 苹果汁.
                            readName = _foodTypes[0].ToString().Split('_')[2] + "汁";
                            break;
                        case FridgeFoodType.厨房_冰箱_牛奶:
                            readName = "奶昔";
                            break;
                        default:
                            readName = "果汁";
                            break;
                    }

                    break;
                case 2:
                    if (_foodTypes.Contains(FridgeFoodType.厨房_冰箱_牛奶))
                    {
                        type = _foodTypes[0];
                        // The partner is whichever of the two entries is not milk; a listed
                        // partner gives its third name part plus 奶昔, and any other type gives
                        // plain 奶昔.
                        FridgeFoodType other = type.Equals(FridgeFoodType.厨房_冰箱_牛奶) ? _foodTypes[1] : _foodTypes[0];
                        switch (other)
                        {
                            case FridgeFoodType.厨房_冰箱_哈密瓜:
                            case FridgeFoodType.厨房_冰箱_彩色菠萝:
                            case FridgeFoodType.厨房_冰箱_苹果:
                            case FridgeFoodType.厨房_冰箱_草莓:
                            case FridgeFoodType.厨房_冰箱_蓝莓:
                            case FridgeFoodType.厨房_冰箱_西瓜:
                                readName = other.ToString().Split('_')[2] + "奶昔";
                                break;
                            default:
                                readName = "奶昔";
                                break;
                        }
                    }
                    else
                    {
                        readName = "果汁";
                    }

                    break;
                default:
                    // Three or more foods give 奶昔 when milk is among them and 果汁 otherwise.
                    readName = _foodTypes.Contains(FridgeFoodType.厨房_冰箱_牛奶) ? "奶昔" : "果汁";
                    break;
            }

            return readName;
        }

        private void BeginDragCallback(HouseJuiceCupData data)
        {
            // Dragging the spout cup clears _nextCupWidget and skips restacking, because the spout
            // cup takes no part in the stack height.
            bool isNeedMoveAll = true;
            if (_nextCupWidget != null && _nextCupWidget.JuiceCupData == data)
            {
                _nextCupWidget = null;
                isNeedMoveAll = false;
            }

            // 1000 is above any list size, so when no entry matches nothing is removed and
            // SetAotoMoveNextPos's loop starts past the end.
            int targetIndex = 1000;
            for (int i = 0; i < _deskCupWidget.Count; i++)
            {
                if (_deskCupWidget[i].JuiceCupData == data)
                {
                    targetIndex = i;
                    // The widget is handed to HouseProxy for the drag and its data removed from
                    // the saves; EndDragCallback gets it back and either disposes it or saves it
                    // again.
                    HouseProxy.AddJuiceCupInBeginDrag(_deskCupWidget[i]);
                    _gameProxy.HlRemoveJuiceCup(_deskCupWidget[i].JuiceCupData);
                    _deskCupWidget.RemoveAt(i);
                    break;
                }
            }

            if (isNeedMoveAll)
            {
                SetAotoMoveNextPos(data, targetIndex);
            }
        }

        /// <summary>
        /// Each entry from the removed index upward drops one interval, skipping the spout cup:
        /// with cups at 0, 0.2 and 0.4, dragging the middle one moves the top cup to 0.2.
        /// </summary>
        private void SetAotoMoveNextPos(HouseJuiceCupData data, int targetIndex)
        {
            Vector3 now = Vector3.zero;
            int cnt = _deskCupWidget.Count;
            for (int i = targetIndex; i < cnt; i++)
            {
                if (_deskCupWidget[i] != _nextCupWidget)
                {
                    now = _deskCupWidget[i].ToolLocalPos;
                    now.y -= _cupInterval;
                    _deskCupWidget[i].SetToolFallPos(now, true);
                }
            }
        }

        private void EndDragCallback(bool isSuccess, HouseJuiceCupData data)
        {
            HlHouseJuicerCupWidget cup = HouseProxy.RevertJuiceCupInEndDrag(data);
            // HouseProxy returns the cup taken in BeginDragCallback; without it nothing can be
            // restored, so the callback logs and stops.
            if (cup == null)
            {
                Log.Error("EndDragCallback为空 检查榨汁机");
                return;
            }

            if (isSuccess)
            {
                // A successful drop only disposes the cup; its saved data was already removed when
                // the drag began.
                cup.Dispose(false);
            }
            else
            {
                // A failed drop returns the cup to the top of the stack, skipping the spout cup,
                // and saves it again as a new last entry. In the list it goes before the spout
                // cup, which StartJuice expects last.
                cup.transform.SetParent(_stackPoint);
                cup.ResetTool();
                cup.CloseBoxCollider();
                cup.JuiceCupData.ResetData();
                cup.DragEndMoveBack(GetNextStackLocalPosFromDrag());

                _deskCupWidget.Insert(_nextCupWidget != null ? _deskCupWidget.IndexOf(_nextCupWidget) : _deskCupWidget.Count, cup);
                // The data was removed when the drag began, so adding it again keeps one saved
                // entry per cup.
                _gameProxy.HlAddJuiceCup(cup.JuiceCupData);
            }
        }

        /// <summary>
        /// Forwards the interaction state to the button and to every cup; both are null until
        /// SetNormalState builds them.
        /// </summary>
        public override void SetIsCanInteractive(bool isCanInteractive)
        {
            base.SetIsCanInteractive(isCanInteractive);
            if (_buttonWidget != null)
            {
                _buttonWidget.SetIsCanInteractive(isCanInteractive);
            }

            if (_deskCupWidget != null)
            {
                for (int i = 0; i < _deskCupWidget.Count; i++)
                {
                    _deskCupWidget[i].SetIsCanInteractive(isCanInteractive);
                }
            }
        }

        /// <summary>
        /// Plays the new effect at the widget, switches to the new state 0.1 s later in a scene
        /// timeout, and returns a fixed 0.6 to the caller.
        /// </summary>
        public override float ShowNew()
        {
            base.ShowNew();
            ShowNewEffect(transform.position, 2f);
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () => { SetNewState(); }, 0.1f, true);
            return 0.6f;
        }
    }
}
