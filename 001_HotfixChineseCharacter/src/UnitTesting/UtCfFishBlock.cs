/*
 * Runs a fish-catching word quiz. On registration it wraps the scene's fish transforms as widgets
 * and sends four of them swimming toward random target points. The rest stay inactive at start
 * points, and a frame loop calls every widget's MoveUpdate through one multicast delegate.
 * Notifications then give words to the swimming fish, show or hide those words, toggle clicking,
 * swap targets when a fish arrives, and move fish between the pools. Three lists are the shared
 * state: idle widgets, swimming widgets and free targets. A widget or target is moved between
 * them, never held in two at once. On TV builds the fish are also registered with the
 * remote-control system.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using Babybus.Evo.RemoteControl;
using DG.Tweening;
//项目特性：识字
namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class UtCfFishBlock : BlockMediator
    {
        /// <summary>
        /// Hides the base NAME and is passed to the base constructor, so notices are routed to this
        /// mediator under this key.
        /// </summary>
        public new const string NAME = "UtCfFishBlock";

        private UnitTestingCatchFishSceneView _view;
        /// <summary>
        /// Idle pool. It holds every widget at registration, and FishReady then removes the
        /// swimming ones.
        /// </summary>
        private List<UtCfFishBaseWidget> _fishs;
        /// <summary>
        /// Free target points only. A target held by a swimming fish is absent from this list until
        /// that fish gets a new target or is reset.
        /// </summary>
        private List<Transform> _targetPoints;

        private List<UtCfFishBaseWidget> _swimmingFishs;    // 游泳中的鱼
        private Transform[] _startPoints;   // 起始点
        private UnitTestingProxy _proxy;

        /// <summary>
        /// Frame-loop handle from OnRegistered, removed again in OnRemoved.
        /// </summary>
        private ITimeHandler _fixedUpdateITimeHandler;

        private ILRSCoroutine.CoroutineID _coroutineID;

        /// <summary>
        /// Built from the MoveUpdate of every widget, idle ones included, because it is filled
        /// before FishReady splits the pools.
        /// </summary>
        private OnUpdateDelegate _fishUpdateCallBack;    // 鱼的更新回调

        public delegate void OnUpdateDelegate();

        public UtCfFishBlock()
            : base(NAME)
        {
        }
        #region 接口实现

        /// <summary>
        /// Registers no proxies or commands of its own. The proxies it uses are fetched from the
        /// facade in OnRegistered.
        /// </summary>
        public override List<IProxy> RegisterProxies()
        {
            return null;
        }
        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }
        /// <summary>
        /// Each notice listed here has a matching case in HandleNotices; a notice left out of this
        /// list never reaches that switch.
        /// </summary>
        public override List<string> ListenNotices()
        {
            var notices = new List<string>();
            notices.Add(UnitTestingCatchFishCmds.FISH_GET_TARGET);
            notices.Add(UnitTestingCatchFishCmds.SHOW_ITEM_WORD);
            notices.Add(UnitTestingCatchFishCmds.HIDE_ITEM_WORD);
            notices.Add(UnitTestingCatchFishCmds.SHOW_RIGHT_ITEM_WORD);
            notices.Add(UnitTestingCatchFishCmds.SET_FISH_CLICK);
            notices.Add(UnitTestingCatchFishCmds.RESET_FISH);
            notices.Add(UnitTestingCatchFishCmds.SHOW_FISH_ICON);
            return notices;
        }
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case UnitTestingCatchFishCmds.SHOW_ITEM_WORD:
                    {
                        OnShowItemWord();
                    }
                    break;
                case UnitTestingCatchFishCmds.FISH_GET_TARGET:
                    {
                        OnFishGetTarget((UtCfFishBaseWidget)args[0]);
                    }
                    break;
                case UnitTestingCatchFishCmds.HIDE_ITEM_WORD:
                    {
                        // True hides every word. False keeps the word of any fish holding the
                        // current word and hides the others.
                        if ((bool)args[0])
                        {
                            for (int i = 0; i < _swimmingFishs.Count; i++)
                            {
                                _swimmingFishs[i].HideWord();
                            }
                        }
                        else
                        {
                            var currentWord = _proxy.GetCurrentWord();
                            for (int i = 0; i < _swimmingFishs.Count; i++)
                            {

                                var fish = _swimmingFishs[i];
                                if (fish.Word == currentWord)
                                {
                                    fish.WordTranDoScale(true);
                                }
                                else
                                {
                                    fish.HideWord();
                                }
                            }
                        }
                    }
                    break;
                // Only fish whose word equals the current word are scaled; the other fish are left
                // as they are.
                case UnitTestingCatchFishCmds.SHOW_RIGHT_ITEM_WORD:
                    {
                        var currentWord = _proxy.GetCurrentWord();
                        for (int i = 0; i < _swimmingFishs.Count; i++)
                        {
                            if (_swimmingFishs[i].Word == currentWord)
                            {
                                _swimmingFishs[i].WordTranDoScale(true);
                            }
                        }
                    }
                    break;
                case UnitTestingCatchFishCmds.SET_FISH_CLICK:
                    {
                        for (int i = 0; i < _swimmingFishs.Count; i++)
                        {
                            _swimmingFishs[i].SetCanClick((bool)args[0]);
                        }
                    }
                    break;
                // Here args[0] is the fish to send back to the idle pool, and args[1] is optional.
                // When args[1] is true, the front idle fish is launched. Because the reset fish is
                // appended, with one idle fish A, resetting B gives [A, B] and A is launched, not
                // B.
                case UnitTestingCatchFishCmds.RESET_FISH:
                    {
                        OnResetFish((UtCfFishBaseWidget)args[0]);
                        if (args.Length > 1)
                        {
                            var v = args[1];
                            if (v is bool && ((bool)v) == true)
                            {
                                NewFish();
                            }
                        }
                        break;
                    }
                case UnitTestingCatchFishCmds.SHOW_FISH_ICON:
                    {
                        SetQuestToFinish();
                    }
                    break;
            }
        }
        protected override void OnRegistered()
        {
            // Every later lookup of fish, targets and the camera goes through this cast view.
            _view = ViewComponent as UnitTestingCatchFishSceneView;
            _swimmingFishs = new List<UtCfFishBaseWidget>();
            _proxy = AppCore.Facade.GetProxy<UnitTestingProxy>(UnitTestingProxy.NAME);

            // At the low performance level the squid is dropped and its object hidden, giving five
            // widgets instead of six.
            if (XPI.Sys.Perf.Overall == XPI.Sys.PerfLevel.Low)
            {
                _fishs = new List<UtCfFishBaseWidget>()
                {
                    AddWidget<UtCfAngelFishWidget>(_view.Fish_Parent.Find("天使鱼")),
                    AddWidget<UtCfClownFishWidget>(_view.Fish_Parent.Find("小丑鱼")),
                    AddWidget<UtCfGlobeFishWidget>(_view.Fish_Parent.Find("河豚")),
                    AddWidget<UtCfSwordFishWidget>(_view.Fish_Parent.Find("剑鱼")),
                    AddWidget<UtCfTurtleWidget>(_view.Fish_Parent.Find("海龟")),
                };
                _view.Fish_Parent.Find("乌贼").gameObject.SetActive(false);
            }
            else
            {
                _fishs = new List<UtCfFishBaseWidget>()
                {
                    AddWidget<UtCfAngelFishWidget>(_view.Fish_Parent.Find("天使鱼")),
                    AddWidget<UtCfClownFishWidget>(_view.Fish_Parent.Find("小丑鱼")),
                    AddWidget<UtCfGlobeFishWidget>(_view.Fish_Parent.Find("河豚")),
                    AddWidget<UtCfSquidWidget>(_view.Fish_Parent.Find("乌贼")),
                    AddWidget<UtCfSwordFishWidget>(_view.Fish_Parent.Find("剑鱼")),
                    AddWidget<UtCfTurtleWidget>(_view.Fish_Parent.Find("海龟")),
                };
            }
            // Every widget is hooked to the frame update and the click callback, and collected for
            // TV binding, before FishReady decides which ones swim.
            int fishCount = _fishs.Count;
            var buttonObjs = new GameObject[fishCount];
            for (int i = 0; i < fishCount; i++)
            {
                var fish = _fishs[i];
                _fishUpdateCallBack += fish.MoveUpdate;
                fish.SetClickCallback(OnClickItem);
                buttonObjs[i] = fish.gameObject;
            }
            AddBindTVConfig(_view.Fish_Parent.gameObject, buttonObjs);
            TVButtonListenSwitch(true);

            // Targets are the direct children of Target_Parent. FishReady needs at least four of
            // them, because it removes one per launched fish.
            _targetPoints = new List<Transform>();
            for (int i = 0; i < _view.Target_Parent.childCount; i++)
            {
                _targetPoints.Add(_view.Target_Parent.GetChild(i));
            }
            // Start points are the children of a scene object found by name anywhere in the scene.
            Transform startP = GameObject.Find("鱼的起点").transform;
            _startPoints = new Transform[startP.childCount];
            for (int i = 0; i < _startPoints.Length; i++)
            {
                _startPoints[i] = startP.GetChild(i);
            }

            // Runs before the frame loop is added, so the first MoveUpdate already sees positions
            // and targets set.
            FishReady();

            _fixedUpdateITimeHandler = SGlobal.CurrentScene.Time.AddFrameLoop(SGlobal.CurrentScene, OnFixedUpdate);
        }

        protected override void OnRemoved()
        {
            // The null-conditional calls let removal go through even when the scene or its time
            // service is already gone.
            if (_fixedUpdateITimeHandler != null)
            {
                SGlobal.CurrentScene?.Time?.Remove(_fixedUpdateITimeHandler);

            }
            if (_coroutineID != null)
            {
                SGlobal.CurrentScene?.Coroutine?.Remove(_coroutineID);
            }
        }
        #endregion

        private void OnFixedUpdate(float time)
        {
            _fishUpdateCallBack?.Invoke();
        }

        /// <summary>
        /// Each of the four picks removes the chosen fish and target from their pools, so no fish
        /// or target is picked twice. One counter assigns start points to swimming fish and then
        /// idle fish, wrapping to zero. With three start points and six fish, the swimmers get
        /// points 0, 1, 2, 0 and the idle two get 1, 2.
        /// </summary>
        private void FishReady()
        {
            int count = 0;
            //游泳的鱼
            for (int i = 0; i < 4; i++)
            {
                var fish = _fishs[UnityEngine.Random.Range(0, _fishs.Count)];
                var target = _targetPoints[UnityEngine.Random.Range(0, _targetPoints.Count)];
                if (count >= _startPoints.Length)
                {
                    count = 0;
                }
                fish.SetPosition(_startPoints[count].position);
                count++;
                fish.SetActive(true);
                _swimmingFishs.Add(fish);
                fish.SetTarget(target);

                _fishs.Remove(fish);
                _targetPoints.Remove(target);
            }

            //未运动的鱼
            for (int i = 0; i < _fishs.Count; i++)
            {
                _fishs[i].SetActive(false);
                if (count >= _startPoints.Length)
                {
                    count = 0;
                }
                _fishs[i].SetPosition(_startPoints[count].position);
                count++;
            }
        }

        /// <summary>
        /// After the first click, clicking is disabled and TV buttons are removed for every
        /// swimming fish, so only one answer is sent per question. The clicked fish is then
        /// forwarded with CLICK_FISH.
        /// </summary>
        private void OnClickItem(UtCfFishBaseWidget fish)
        {
            XPI.Log.Info($"===点击{fish.transform.name}====", Color.blue);
            for (int i = 0; i < _swimmingFishs.Count; i++)
            {
                var f = _swimmingFishs[i];
                f.SetCanClick(false);
                UnbindTVButton(f.fish.gameObject);
            }
            SendNotification(UnitTestingCatchFishCmds.CLICK_FISH, fish);
        }

        private void OnShowItemWord()
        {
            // In AR mode one random swimming fish gets the current word. The question UI is told
            // to follow it with a 200-unit vertical offset, using the main camera.
            if (_proxy.CheckIsAREnter())
            {
                var fish = _swimmingFishs[UnityEngine.Random.Range(0, _swimmingFishs.Count)];
                fish.UpdateWord(_proxy.GetCurrentWord());
                SendNotification(UnitTestingCatchFishCmds.RIGHT_FISH_ITEM, fish);
                SendNotification(ArQuestionAdditionCmds.SET_QUESTION_FOLLOW_TARGET, _view.MainCamera_Camera, fish.transform, new Vector3(0, 200f, 0));
                SendNotification(ArQuestionAdditionCmds.SHOW_QUESTION, _proxy.GetCurrentQuestionTypes(), _proxy.GetCurrentWordData());
            }
            else
            {
                // Outside AR mode, up to four option words go to swimming fish by index. A word
                // with no fish at its index is skipped.
                var words = _proxy.GetCurrentOptionWords(4);
                var questionType = _proxy.GetCurrentQuestionTypes();
                for (int i = 0; i < words.Length; i++)
                {
                    if (i < _swimmingFishs.Count)
                    {
                        var fish = _swimmingFishs[i];
                        fish.UpdateWord(words[i]);
                        BindTVButton(fish.fish.gameObject);
                    }
                }
                // For this question type the answer is resolved at once instead of waiting for a
                // click.
                if (questionType == AnswerQuestionType.听音辫字判断)
                {
                    SetQuestToFinish();
                }
            }

            // Requires at least one swimming fish. On TV, the first one becomes the default
            // focused button.
            SetDefaultButton(_swimmingFishs[0].fish.gameObject);
        }

        /// <summary>
        /// Fish that are not swimming are ignored.
        /// </summary>
        private void OnFishGetTarget(UtCfFishBaseWidget fish)
        {
            if (_swimmingFishs.Contains(fish))
            {
                var thisTarget = fish.Target;
                // The new target is drawn before the old one goes back to the pool, so a fish is
                // never given the target it just reached.
                var newTarget = _targetPoints[UnityEngine.Random.Range(0, _targetPoints.Count)];
                _targetPoints.Remove(newTarget);
                _targetPoints.Add(thisTarget);
                fish.SetTarget(newTarget);
            }
        }

        /// <summary>
        /// Moves the fish to the idle pool, frees its target, resets it and places it at a random
        /// start point.
        /// </summary>
        private void OnResetFish(UtCfFishBaseWidget fish)
        {
            _swimmingFishs.Remove(fish);
            _fishs.Add(fish);
            _targetPoints.Add(fish.Target);
            fish.ResetFish(true);
            fish.SetPosition(_startPoints[UnityEngine.Random.Range(0, _startPoints.Length)].position);
        }

        /// <summary>
        /// Takes the front idle fish and a random free target, and removes both from their pools.
        /// The idle pool must not be empty.
        /// </summary>
        private void NewFish()
        {
            var target = _targetPoints[UnityEngine.Random.Range(0, _targetPoints.Count)];
            _fishs[0].SetActive(true);
            _fishs[0].ResetFish(false);
            _swimmingFishs.Add(_fishs[0]);
            _fishs[0].SetTarget(target);
            _fishs.Remove(_fishs[0]);
            _targetPoints.Remove(target);
        }

        #region 按钮绑定

        /// <summary>
        /// Only on TV. One config entry is added per fish object to a component placed on the fish
        /// parent. The component is then registered under the default manifest.
        /// </summary>
        private void AddBindTVConfig(GameObject bindMainObj, GameObject[] buttonObjs)
        {
            if (ChineseCharacterUtility.IsTV())
            {
                var newObjectArray = new List<GameObject>();
                var itemConfig = bindMainObj.AddComponent<RemoteControlItemConfig>();

                for (int i = 0, length = buttonObjs.Length; i < length; i++)
                {
                    var config = new RemoteControlItemConfigInfo();
                    newObjectArray.Add(buttonObjs[i].gameObject);
                    config.item = newObjectArray[i];
                    itemConfig.configs.Add(config);
                }
                AppCore.Facade.SendNotification(TVRemoteControllerCmds.ADD_ITEM_CONFIG, TVRemoteProxy.DefaultManifestName, itemConfig);
            }
        }

        /// <summary>
        /// Besides removing the config, this hides the remote-control cursor.
        /// </summary>
        private void RemoveBindTVConfig()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                AppCore.Facade.SendNotification(TVRemoteControllerCmds.REMOVE_ITEM_CONFIG, TVRemoteProxy.DefaultManifestName);
                RemoteControlManager.IsShowCursor = false;
            }
        }

        private void BindTVButton(GameObject buttonObj)
        {
            if (!ChineseCharacterUtility.IsTV())
            {
                return;
            }
            AppCore.Facade.SendNotification(TVRemoteControllerCmds.ADD_BUTTON, TVRemoteProxy.DefaultManifestName, buttonObj);
        }

        /// <summary>
        /// The cursor is unlocked and relocked by LockCursor, the default item is set, and then a
        /// lock is requested right away.
        /// </summary>
        private void SetDefaultButton(GameObject buttonObj)
        {
            if (!ChineseCharacterUtility.IsTV())
            {
                return;
            }
            LockCursor();
            AppCore.Facade.SendNotification(TVRemoteControllerCmds.SET_DEFAULT_ITEM, TVRemoteProxy.DefaultManifestName, buttonObj);
            AppCore.Facade.SendNotification(TVRemoteControllerCmds.SET_CURSOR_LOCK_CONFIG, TVRemoteProxy.DefaultManifestName, CursorLockMode.Locked);
        }

        /// <summary>
        /// Hides the cursor, then removes the object from the default manifest's buttons.
        /// </summary>
        private void UnbindTVButton(GameObject buttonObj)
        {
            if (!ChineseCharacterUtility.IsTV())
            {
                return;
            }
            RemoteControlManager.IsShowCursor = false;
            AppCore.Facade.SendNotification(TVRemoteControllerCmds.REMOVE_BUTTON, TVRemoteProxy.DefaultManifestName, buttonObj);
        }

        /// <summary>
        /// Adds or removes the press handler only on TV, so enable and disable calls must be paired
        /// on the same platform check.
        /// </summary>
        private void TVButtonListenSwitch(bool enable)
        {
            if (ChineseCharacterUtility.IsTV())
                if (enable)
                {
                    RemoteControlManager.Caster.Add("HandlePress", OnPressTVButton);
                }
                else
                {
                    RemoteControlManager.Caster.Remove("HandlePress", OnPressTVButton);
                }
        }

        /// <summary>
        /// Presses are ignored while a manifest other than the default is current.
        /// </summary>
        private void OnPressTVButton(object buttonObject)
        {
            if (RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName)
                return;
            switch ((RemoteControlButton)buttonObject)
            {
                // Left and right set the Vertical mode value, and up and down set Horizonal. Each
                // branch first re-locks the cursor.
                case RemoteControlButton.dpadLeft:
                case RemoteControlButton.dpadRight:
                    LockCursor();
                    AppCore.Facade.SendNotification(TVRemoteControllerCmds.SET_NAVIGATION_MODE, TVRemoteProxy.DefaultManifestName, 0, RemoteControlNavigation.Mode.Vertical);
                    break;
                case RemoteControlButton.dpadDown:
                case RemoteControlButton.dpadUp:
                    LockCursor();
                    AppCore.Facade.SendNotification(TVRemoteControllerCmds.SET_NAVIGATION_MODE, TVRemoteProxy.DefaultManifestName, 0, RemoteControlNavigation.Mode.Horizonal);
                    break;
                case RemoteControlButton.dpadCenter:
                    LockCursor();
                    break;
            }
        }

        /// <summary>
        /// Unlocks the cursor, then locks it again 0.01 seconds later. SetLink ties the sequence to
        /// the view object, so it is killed with that object.
        /// </summary>
        private void LockCursor()
        {
            AppCore.Facade.SendNotification(TVRemoteControllerCmds.SET_CURSOR_LOCK_CONFIG, TVRemoteProxy.DefaultManifestName, CursorLockMode.None);
            DOTween.Sequence()
                .AppendInterval(0.01f)
                .AppendCallback(() => { AppCore.Facade.SendNotification(TVRemoteControllerCmds.SET_CURSOR_LOCK_CONFIG, TVRemoteProxy.DefaultManifestName, CursorLockMode.Locked); })
                .SetLink(_view.gameObject);
        }
        #endregion

        /// <summary>
        /// Removes TV buttons only for fish in the idle pool. Then it unlocks the cursor, removes
        /// the TV config and the press listener, and finally calls the base removal.
        /// </summary>
        public override void OnRemove()
        {
            for (int i = 0; i < _fishs.Count; i++)
            {
                if (_fishs[i] != null && _fishs[i].fish != null)
                {
                    UnbindTVButton(_fishs[i].fish.gameObject);
                }
            }
            AppCore.Facade.SendNotification(TVRemoteControllerCmds.SET_CURSOR_LOCK_CONFIG, TVRemoteProxy.DefaultManifestName, CursorLockMode.None);
            RemoveBindTVConfig();
            TVButtonListenSwitch(false);
            base.OnRemove();
        }


        /// <summary>
        /// Every swimming fish stops its word animation. A fish whose word matches the current word
        /// shows an icon. That icon is right or wrong depending on whether the catch-fish proxy's
        /// currentWord equals the current word. Fish with other words are disabled and collected.
        /// If several fish match, result comes from the last one checked, and if none match it
        /// stays false.
        /// </summary>
        private void SetQuestToFinish()
        {
            UnitTestingCatchFishProxy proxy = AppCore.Facade.GetProxy<UnitTestingCatchFishProxy>(UnitTestingCatchFishProxy.NAME);
            var currentWord = _proxy.GetCurrentWord();
            var result = false;
            var fishs = new List<UtCfFishBaseWidget>();
            for (int i = 0; i < _swimmingFishs.Count; i++)
            {
                _swimmingFishs[i].StopWordTranAction();
                if (_swimmingFishs[i].Word != currentWord)
                {
                    fishs.Add(_swimmingFishs[i]);
                    _swimmingFishs[i].SetCanClick(false);
                }
                else
                {
                    result = proxy.currentWord == currentWord;
                    _swimmingFishs[i].ShowRightOrErrorIcon(result);
                }
            }
            // One random non-matching fish is re-enabled and shows the opposite icon, while the
            // rest hide their word. With four fish, one match and result true, the match shows the
            // true icon, one other shows the false icon, and two hide their words.
            if (fishs.Count > 0)
            {
                var randomIndex = UnityEngine.Random.Range(0, fishs.Count);
                var right = fishs[randomIndex];
                right.SetCanClick(true);
                right.ShowRightOrErrorIcon(!result);

                for (int i = 0; i < fishs.Count; i++)
                {
                    if (i != randomIndex)
                    {
                        fishs[i].HideWordTran();
                    }
                }
            }
        }
       
    }
}
