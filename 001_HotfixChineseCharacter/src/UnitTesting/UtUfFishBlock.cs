/*
 * Drives the fish in an underwater fishing test scene. On registration it wraps the scene's fish
 * as widgets, leaving the squid out on low performance, collects free target points and start
 * points, and hides every fish. It then runs each fish's MoveUpdate on a frame loop, and after 2.2
 * s sends four random fish swimming. Notifications then give the swimming fish their words, switch
 * clicking, reset or replace a fish, send fish away and show right or wrong icons. A fish moves
 * between the idle pool and the swimming list and takes or returns a target point; TV remote
 * bindings act only when ChineseCharacterUtility.IsTV() holds.
 */
using PureMVC.Interfaces;
using System.Collections.Generic;
using UnityEngine;
using ILRuntime.Redstone;
using System;
using Babybus.Evo.RemoteControl;
using DG.Tweening;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    /// <summary>
    /// 单元测试-水下钓鱼鱼的具体行为
    /// </summary>
    public class UtUfFishBlock : BlockMediator
    {

        #region 成员变量

        /// <summary>
        /// Signature of the per-frame move call; instances combine every fish widget's MoveUpdate
        /// into one chain.
        /// </summary>
        public delegate void OnUpdateDelegate();

        /// <summary>
        /// Set from ViewComponent with an `as` cast in OnRegistered, so it is null if the view
        /// component has another type.
        /// </summary>
        private UnitTestingUnderSeaFishingSceneView _view;
        public const string NAME = "UtUfFishBlock";
        /// <summary>
        /// 鱼
        /// </summary>
        private List<UtUfFishBaseWidget> _fishs;
        /// <summary>
        /// 静态目标点
        /// </summary>
        private List<Transform> _targetPoints;
        /// <summary>
        /// 处于游动中的鱼
        /// </summary>
        private List<UtUfFishBaseWidget> _swimmingFishs;
        /// <summary>
        /// 起始点的数组
        /// </summary>
        private Transform[] _startPoints;
        /// <summary>
        /// 代理
        /// </summary>
        private UnitTestingProxy _proxy;

        /// <summary>
        /// Handle of the frame loop added in OnRegistered; OnRemoved removes it.
        /// </summary>
        private ITimeHandler _fixedUpdateITimeHandler;

        private ILRSCoroutine.CoroutineID _coroutineID;
        /// <summary>
        /// Chain of every fish's MoveUpdate, invoked once per frame by OnFixedUpdate.
        /// </summary>
        private OnUpdateDelegate _fishUpdateCallBack;

        #endregion

        #region 函数

        public UtUfFishBlock() : base(NAME)
        {

        }

        /// <summary>
        /// The block registers no proxies of its own.
        /// </summary>
        public override List<IProxy> RegisterProxies()
        {
            return null;
        }

        /// <summary>
        /// The block registers no command types of its own.
        /// </summary>
        public override Dictionary<string, System.Type> RegisterCommandTypes()
        {
            return null;
        }

        public override List<string> ListenNotices()
        {
            // HandleNotices has a case for each name added here.
            List<string> notices = new List<string>();
            notices.Add("unittestingunderseafishingcmds_fish_get_target");
            notices.Add("unittestingunderseafishingcmds_show_item_word");
            notices.Add("unittestingunderseafishingcmds_hide_item_word");
            notices.Add("unittestingunderseafishingcmds_show_right_item_word");
            notices.Add("unittestingunderseafishingcmds_set_fish_click");
            notices.Add("unittestingunderseafishingcmds_reset_fish");
            notices.Add("unittestingunderseafishingcmds_show_fish_icon");
            notices.Add("unittestingunderseafishingcmds_unit_testing_under_sea_fishing_guide_animation");
            notices.Add("unittestingunderseafishingcmds_unit_testing_under_sea_fishing_make_fish_swim_away");
            return notices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "unittestingunderseafishingcmds_show_item_word":
                    OnShowItemWord();
                    break;
                case "unittestingunderseafishingcmds_fish_get_target":
                    OnFishGetTarget((UtUfFishBaseWidget)args[0]);
                    break;
                case "unittestingunderseafishingcmds_hide_item_word":
                    // With true, every swimming fish hides its word; with false, a fish whose word
                    // equals the current word is scaled up and each other fish hides its word.
                    if ((bool)args[0])
                    {
                        for (int i = 0; i < _swimmingFishs.Count; i++)
                        {
                            _swimmingFishs[i].HideWord();
                        }
                    }
                    else
                    {
                        string word = _proxy.GetCurrentWord();
                        for (int i = 0; i < _swimmingFishs.Count; i++)
                        {
                            UtUfFishBaseWidget fish = _swimmingFishs[i];
                            if (fish.Word == word)
                            {
                                fish.WordTranDoScale(true);
                            }
                            else
                            {
                                fish.HideWord();
                            }

                        }
                    }

                    break;
                case "unittestingunderseafishingcmds_show_right_item_word":
                    // Only fish holding the current word are scaled up; the others are left as
                    // they are.
                    string currentWord = _proxy.GetCurrentWord();
                    for (int i = 0; i < _swimmingFishs.Count; i++)
                    {
                        if (_swimmingFishs[i].Word == currentWord)
                        {
                            _swimmingFishs[i].WordTranDoScale(true);
                        }
                    }
                    break;
                case "unittestingunderseafishingcmds_set_fish_click":
                    for (int i = 0; i < _swimmingFishs.Count; i++)
                    {
                        // The same flag from args[0] is applied to every swimming fish.
                        _swimmingFishs[i].SetCanClick((bool)args[0]);
                    }
                    break;
                case "unittestingunderseafishingcmds_unit_testing_under_sea_fishing_guide_animation":
                    for (int i = 0; i < _swimmingFishs.Count; i++)
                    {
                        _swimmingFishs[i].PlayWordTranPulseAnimation(1.2f, 0.5f, 2);
                    }
                    break;
                case "unittestingunderseafishingcmds_reset_fish":
                    OnResetFish((UtUfFishBaseWidget)args[0]);
                    // The second argument is optional: only a bool true sends in a replacement
                    // fish, which keeps the number of swimming fish unchanged.
                    if (args.Length > 1 && args[1] is bool && (bool)args[1])
                    {
                        NewFish();
                    }
                    break;
                case "unittestingunderseafishingcmds_show_fish_icon":
                    SetQuestToFinish();
                    break;
                case "unittestingunderseafishingcmds_unit_testing_under_sea_fishing_make_fish_swim_away":
                    MakeFishSwimAway();
                    break;
            }
        }

        protected override void OnRegistered()
        {
            _view = ViewComponent as UnitTestingUnderSeaFishingSceneView;
            _swimmingFishs = new List<UtUfFishBaseWidget>();
            _proxy = AppCore.Facade.GetProxy<UnitTestingProxy>("UnitTestingProxy");

            // At the low performance level the squid is not wrapped and its object is hidden, so
            // the pool holds seven fish instead of eight.
            if (XPI.Sys.Perf.Overall == XPI.Sys.PerfLevel.LowBack)
            {
                _fishs = new List<UtUfFishBaseWidget> {
                AddWidget<UtUfAngelFishWidget>(_view.Fish_Parent.Find("天使鱼")),
                AddWidget<UtUfClownFishWidget>(_view.Fish_Parent.Find("小丑鱼")),
                AddWidget<UtUfGlobeFishWidget>(_view.Fish_Parent.Find("河豚")),
                AddWidget<UtUfSwordFishWidget>(_view.Fish_Parent.Find("剑鱼")),
                AddWidget<UtUfTurtleWidget>(_view.Fish_Parent.Find("海龟")),
                AddWidget<UtUfElectricRayWidget>(_view.Fish_Parent.Find("电鳐")),
                AddWidget<UtUfScaldFishWidget>(_view.Fish_Parent.Find("灯笼鱼"))
                };
                _view.Fish_Parent.Find("乌贼").gameObject.SetActive(false);
            }
            else
            {
                _fishs = new List<UtUfFishBaseWidget> {
                AddWidget<UtUfAngelFishWidget>(_view.Fish_Parent.Find("天使鱼")),
                AddWidget<UtUfClownFishWidget>(_view.Fish_Parent.Find("小丑鱼")),
                AddWidget<UtUfGlobeFishWidget>(_view.Fish_Parent.Find("河豚")),
                AddWidget<UtUfSquidWidget>(_view.Fish_Parent.Find("乌贼")),
                AddWidget<UtUfSwordFishWidget>(_view.Fish_Parent.Find("剑鱼")),
                AddWidget<UtUfTurtleWidget>(_view.Fish_Parent.Find("海龟")),
                AddWidget<UtUfElectricRayWidget>(_view.Fish_Parent.Find("电鳐")),
                AddWidget<UtUfScaldFishWidget>(_view.Fish_Parent.Find("灯笼鱼"))
                };
            }

            int count = _fishs.Count;
            GameObject[] fishGameObjects = new GameObject[count];
            // Chains each fish's MoveUpdate, routes its clicks to OnClickItem and gathers its
            // object for the TV config.
            for (int i = 0; i < count; i++)
            {
                var fish = _fishs[i];
                _fishUpdateCallBack += fish.MoveUpdate;
                fish.SetClickCallback(OnClickItem);
                fishGameObjects[i] = fish.gameObject;
            }

            AddBindTVConfig(_view.Fish_Parent.gameObject, fishGameObjects);
            TVButtonListenSwitch(true);
            _targetPoints = new List<Transform>();
            // Every direct child of Target_Parent becomes a free target point.
            for (int i = 0; i < _view.Target_Parent.childCount; i++)
            {
                _targetPoints.Add(_view.Target_Parent.GetChild(i));
            }

            // Found by name across the whole scene, not under the view.
            var startPointObject = GameObject.Find("鱼的起点").transform;
            _startPoints = new Transform[startPointObject.childCount];
            for (int i = 0; i < _startPoints.Length; i++)
            {
                _startPoints[i] = startPointObject.GetChild(i);
            }

            // All fish start hidden; DelayedReady hides them once more before releasing four.
            for (int i = 0; i < count; i++)
            {
                _fishs[i].SetActive(false);
            }

            ChineseCharacterUtility.StartCor(DelayedReady());
            // The loop calls MoveUpdate on every fish in the chain, whether it is shown or not.
            _fixedUpdateITimeHandler = SGlobal.CurrentScene.Time.AddFrameLoop(SGlobal.CurrentScene, OnFixedUpdate);
        }

        /// <summary>
        /// Hides every fish, waits 2.2 s, then releases the first four.
        /// </summary>
        System.Collections.IEnumerator DelayedReady()
        {
            for (int i = 0, cout = _fishs.Count; i < cout; i++)
            {
                _fishs[i].SetActive(false);
            }
            yield return Coro.Wait(2.2f);
            FishReady();
        }

        protected override void OnRemoved()
        {
            if (_fixedUpdateITimeHandler != null)
            {
                SGlobal.CurrentScene?.Time?.Remove(_fixedUpdateITimeHandler);
            }
            if (_coroutineID != null)
            {
                SGlobal.CurrentScene?.Coroutine?.Remove(_coroutineID);
            }
        }

        /// <summary>
        /// The frame time is not used; each fish moves on its own MoveUpdate.
        /// </summary>
        private void OnFixedUpdate(float time)
        {
            _fishUpdateCallBack?.Invoke();
        }

        /// <summary>
        /// Releases four random fish, each to a distinct random target point. Each chosen fish
        /// leaves the pool and its point leaves the free list, so neither is drawn twice. This
        /// needs at least four fish and four target points.
        /// </summary>
        private void FishReady()
        {
            int index = 0;
            // Four is the number of fish shown at once.
            for (int i = 0; i < 4; i++)
            {
                var fish = _fishs[Random.Range(0, _fishs.Count)];
                var targetPoint = _targetPoints[Random.Range(0, _targetPoints.Count)];//静态目标点
                // Start points are handed out in turn and wrap. With three start points the four
                // fish get 0, 1, 2, 0, and the idle fish below continue from 1.
                if (index >= _startPoints.Length)
                {
                    index = 0;
                }
                fish.SetPosition(_startPoints[index].position);
                index++;
                fish.SetActive(true);
                _swimmingFishs.Add(fish);
                fish.SetTarget(targetPoint, 1f);
                _fishs.Remove(fish);
                _targetPoints.Remove(targetPoint);
            }
            // The fish left in the pool stay hidden and are parked on the following start points.
            for (int i = 0; i < _fishs.Count; i++)
            {
                _fishs[i].SetActive(false);
                if (index >= _startPoints.Length)
                {
                    index = 0;
                }
                _fishs[i].SetPosition(_startPoints[index].position);
                index++;
            }
        }
        /// <summary>
        /// 点击
        /// </summary>
        /// <param name="fish"></param>
        private void OnClickItem(UtUfFishBaseWidget fish)
        {
            XPI.Log.Info($"===点击{fish.transform.name}====", Color.blue);
            // One click makes every swimming fish unclickable and removes its TV button, so only
            // one answer goes through, carried by the click_fish notice.
            for (int i = 0; i < _swimmingFishs.Count; i++)
            {
                var currentFish = _swimmingFishs[i];
                currentFish.SetCanClick(false);
                UnbindTVButton(currentFish.fish.gameObject);
            }
            SendNotification("unittestingunderseafishingcmds_click_fish", fish);
        }
        /// <summary>
        /// 出字
        /// </summary>
        private void OnShowItemWord()
        {
            // AR path: one random swimming fish gets the current word, and the AR question marker
            // follows its transform, offset 200 units up in y.
            if (_proxy.CheckIsAREnter())
            {
                var fish = _swimmingFishs[Random.Range(0, _swimmingFishs.Count)];
                fish.UpdateWord(_proxy.GetCurrentWord());
                SendNotification("unittestingunderseafishingcmds_right_fish_item", fish);//让AR显示问号
                //3D-AR问号定位辅助
                SendNotification("arquestionadditioncmds_set_question_follow_target", _view.MainCamera_Camera, fish.transform,
                    new Vector3(0, 200, 0));
                SendNotification("arquestionadditioncmds_show_question", _proxy.GetCurrentQuestionTypes(), _proxy.GetCurrentWordData());
            }
            else
            {
                // Non-AR path: four option words are asked for and spread over the swimming fish.
                var optionWords = _proxy.GetCurrentOptionWords(4);
                var currentQuestionTypes = _proxy.GetCurrentQuestionTypes();
                // When the current word is the fourth option it is swapped into the second slot:
                // options [A, B, C, X] with current word X become [A, X, C, B].
                if (optionWords.Length > 3 && _proxy.GetCurrentWord() == optionWords[3])
                {
                    string texts = optionWords[3];
                    optionWords[3] = optionWords[1];
                    optionWords[1] = texts;
                }
                for (int i = 0; i < optionWords.Length; i++)
                {
                    // Option words beyond the number of swimming fish are dropped, and a fish with
                    // no option keeps its old word.
                    if (i < _swimmingFishs.Count)
                    {
                        var fish = _swimmingFishs[i];
                        fish.UpdateWord(optionWords[i]);
                        BindTVButton(fish.fish.gameObject);
                    }
                }
                // For the 听音辫字判断 question type the fish go straight to the finished state.
                if (currentQuestionTypes == AnswerQuestionType.听音辫字判断)
                {
                    SetQuestToFinish();
                }
            }
            // The first swimming fish becomes the default TV selection.
            SetDefaultButton(_swimmingFishs[0].fish.gameObject);
           
        }
        /// <summary>
        /// 到达目标点
        /// </summary>
        /// <param name="fish"></param>
        private void OnFishGetTarget(UtUfFishBaseWidget fish)
        {
            // Fish not in the swimming list, such as fish sent away, get no new target. The new
            // point is drawn before the old one is put back, so a fish never draws the point it
            // has just reached.
            if (_swimmingFishs.Contains(fish))
            {
                var firstTarget = fish.Target; //第一个点
                var targetPoint = _targetPoints[Random.Range(0, _targetPoints.Count)];
                _targetPoints.Remove(targetPoint);
                _targetPoints.Add(firstTarget);
                fish.SetTarget(targetPoint, 1f);
            }


        }

        /// <summary>
        /// Moves the fish back to the idle pool and frees its target. It then restarts the fish at
        /// start point 1 or 3, chosen at random, facing a zero rotation; this needs at least four
        /// start points.
        /// </summary>
        private void OnResetFish(UtUfFishBaseWidget fish)
        {
            _swimmingFishs.Remove(fish);
            _fishs.Add(fish);
            _targetPoints.Add(fish.Target);
            fish.ResetFish(true);
            var position = new[] { 1, 3 };
            int index = position[Random.Range(0, position.Length)];
            fish.SetPosition(_startPoints[index].position);
            Vector3 vector = new Vector3(0, 0, 0);
            fish.SetInitialOrientation(vector);
        }

        private void NewFish()
        {
            // A point freed by OnResetFish just before is back in the list and may be drawn here.
            var targetPoint = _targetPoints[Random.Range(0, _targetPoints.Count)];
            var position = new[] { 1, 3 };
            int index = position[Random.Range(0, position.Length)];
            // The first idle fish is sent in. Reset fish join the end of the pool, so after pool
            // [A, B] and a reset of C the pool is [A, B, C] and A goes next.
            _fishs[0].SetActive(true);
            _fishs[0].ResetFish(false);
            _swimmingFishs.Add(_fishs[0]);
            _fishs[0].SetPosition(_startPoints[index].position);
            Vector3 vector = new Vector3(0, 0, 0);
            _fishs[0].SetInitialOrientation(vector);
            _fishs[0].SetTarget(targetPoint, 1f);
            // Removed only after all setup, so every call above still refers to the same fish.
            _fishs.Remove(_fishs[0]);
            _targetPoints.Remove(targetPoint);
        }

        #region TV
        /// <summary>
        /// On TV, adds a RemoteControlItemConfig to the fish parent with one entry per fish object,
        /// and registers it under the default manifest.
        /// </summary>
        private void AddBindTVConfig(GameObject bindMainObj, GameObject[] buttonObjs)
        {
            if (ChineseCharacterUtility.IsTV())
            {
                List<GameObject> configObjs = new List<GameObject>();
                var config = bindMainObj.AddComponent<RemoteControlItemConfig>();
                for (int i = 0; i < buttonObjs.Length;i++)
                {
                    RemoteControlItemConfigInfo configInfo = new RemoteControlItemConfigInfo();
                    // configObjs grows in step with the loop, so configObjs[i] is always
                    // buttonObjs[i].
                    configObjs.Add(buttonObjs[i].gameObject);
                    configInfo.item = configObjs[i];
                    config.configs.Add(configInfo);
                }
                AppCore.Facade.SendNotification("tvremotecontrollercmds_add_item_config", TVRemoteProxy.DefaultManifestName, config);
            }
        }

        private void MakeFishSwimAway()
        {
            // Works on a shuffled copy of the start points, so the array keeps its order.
            var targetPoint = new List<Transform>(_startPoints);
            Shuffle(targetPoint);
            for (int i = 0; i < _swimmingFishs.Count; i++)
            {
                // Fish i heads to start point i modulo the count, so fish only share a point when
                // there are more fish than points.
                var target = targetPoint[i % targetPoint.Count];
                _swimmingFishs[i].SetTarget(target, 3f);
            }
            // Clearing the list means OnFishGetTarget ignores these fish when they arrive, and
            // later word or click notices no longer reach them.
            _swimmingFishs.Clear();
        }

        /// <summary>
        /// Fisher–Yates shuffle: the int overload of Random.Range excludes its maximum, so
        /// randomIndex lies in [i, Count - 1].
        /// </summary>
        private void Shuffle<T>(List<T> list)
        {
            for (int i = 0; i < list.Count; i++)
            {
                int randomIndex = Random.Range(i, list.Count);
                T temp = list[i];
                list[i] = list[randomIndex];
                list[randomIndex] = temp;
            }
        }

        /// <summary>
        /// Removes the default manifest's item config and hides the remote cursor, on TV only.
        /// </summary>
        private void RemoveBindTVConfig()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_item_config", TVRemoteProxy.DefaultManifestName);
                Babybus.Evo.RemoteControl.RemoteControlManager.IsShowCursor = false;
            }
        }
        private void BindTVButton(GameObject buttonObj)
        {
            if(!ChineseCharacterUtility.IsTV())
            {
                return;
            }
            AppCore.Facade.SendNotification("tvremotecontrollercmds_add_button", TVRemoteProxy.DefaultManifestName, buttonObj);

        }

        /// <summary>
        /// LockCursor first releases the cursor and relocks it after 0.01 s; the default item is
        /// set in between and a lock is also sent right away.
        /// </summary>
        private void SetDefaultButton(GameObject buttonObj)
        {
            if (!ChineseCharacterUtility.IsTV())
            {
                return;
            }
            LockCursor();
            AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item", TVRemoteProxy.DefaultManifestName, buttonObj);
            AppCore.Facade.SendNotification("tvremotecontrollercmds_set_cursor_lock_config", TVRemoteProxy.DefaultManifestName, CursorLockMode.Locked);

        }

        /// <summary>
        /// Hides the remote cursor before removing the button from the default manifest.
        /// </summary>
        private void UnbindTVButton(GameObject buttonObj)
        {
            if (!ChineseCharacterUtility.IsTV())
            {
                return;
            }
            Babybus.Evo.RemoteControl.RemoteControlManager.IsShowCursor = false;
            AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_button", TVRemoteProxy.DefaultManifestName, buttonObj);
        }
        /// <summary>
        /// The same method reference is added when registering and removed in OnRemove, so the
        /// listener is detached.
        /// </summary>
        private void TVButtonListenSwitch(bool enable)
        {
            if (ChineseCharacterUtility.IsTV())
            {
                if (enable)
                {
                    Babybus.Evo.RemoteControl.RemoteControlManager.Caster.Add("HandlePress", OnPressTVButton);
                }
                else
                {
                    Babybus.Evo.RemoteControl.RemoteControlManager.Caster.Remove("HandlePress", OnPressTVButton);
                }
            }
        }

        private void OnPressTVButton(object buttonObject)
        {
            // Presses are ignored while another manifest is current.
            if(Babybus.Evo.RemoteControl.RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName)
            {
                return;
            }
            switch ((Babybus.Evo.RemoteControl.RemoteControlButton)buttonObject)
            {
                // A horizontal stick press locks vertical navigation, a vertical press locks
                // horizontal navigation, and OK only relocks the cursor.
                case Babybus.Evo.RemoteControl.RemoteControlButton.LeftStickLeft:
                case Babybus.Evo.RemoteControl.RemoteControlButton.LeftStickRight:
                    LockCursor();
                    AppCore.Facade.SendNotification("tvremotecontrollercmds_set_navigation_mode", TVRemoteProxy.DefaultManifestName, 0, Babybus.Evo.RemoteControl.RemoteControlNavigation.Mode.LockVertical);
                    break;
                case Babybus.Evo.RemoteControl.RemoteControlButton.LeftStickUp:
                case Babybus.Evo.RemoteControl.RemoteControlButton.LeftStickDown:
                    LockCursor();
                    AppCore.Facade.SendNotification("tvremotecontrollercmds_set_navigation_mode", TVRemoteProxy.DefaultManifestName, 0, Babybus.Evo.RemoteControl.RemoteControlNavigation.Mode.LockHorizontal);
                    break;
                case Babybus.Evo.RemoteControl.RemoteControlButton.OK:
                    LockCursor();
                    break;
            }
        }

        /// <summary>
        /// Unlocks the cursor, then relocks it after 0.01 s. SetLink ties the sequence to the view
        /// object, so DOTween kills it if that object is destroyed first.
        /// </summary>
        private void LockCursor()
        {

            AppCore.Facade.SendNotification("tvremotecontrollercmds_set_cursor_lock_config", TVRemoteProxy.DefaultManifestName, CursorLockMode.None);
            DOTween.Sequence().AppendInterval(0.01f).AppendCallback(() =>
            {
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_cursor_lock_config", TVRemoteProxy.DefaultManifestName, CursorLockMode.Locked);
            }).SetLink(_view.gameObject);
        }

        public override void OnRemove()
        {
            // Only fish in the idle pool have their TV buttons removed here.
            for (int i = 0; i < _fishs.Count; i++)
            {
                if (_fishs[i] != null && _fishs[i].fish != null)
                {
                    UnbindTVButton(_fishs[i].fish.gameObject);
                }
            }
            AppCore.Facade.SendNotification("tvremotecontrollercmds_set_cursor_lock_config", TVRemoteProxy.DefaultManifestName, CursorLockMode.None);
            RemoveBindTVConfig();
            TVButtonListenSwitch(false);
            base.OnRemove();
        }

        /// <summary>
        /// 让其中一个鱼提问，结束答题
        /// </summary>
        private void SetQuestToFinish()
        {
            var proxy = AppCore.Facade.GetProxy<UnitTestingUnderSeaFishingProxy>("UnitTestingUnderSeaFishingProxy");
            var currentWord = _proxy.GetCurrentWord();
            bool isRight = false;
            List<UtUfFishBaseWidget> wrongFishs = new List<UtUfFishBaseWidget>();
            for (int i = 0; i < _swimmingFishs.Count; i++)
            {
                _swimmingFishs[i].StopWordTranAction();
                if (_swimmingFishs[i].Word != currentWord)
                {
                    wrongFishs.Add(_swimmingFishs[i]);
                    _swimmingFishs[i].SetCanClick(false);
                }
                else
                {
                    // isRight compares the current word with the word on the fishing proxy; it
                    // stays false when no swimming fish holds the current word.
                    isRight = proxy.currentWord == currentWord;
                    _swimmingFishs[i].ShowRightOrErrorIcon(isRight);
                }
            }
            if (wrongFishs.Count > 0)
            {
                var rand = Random.Range(0, wrongFishs.Count);//随机选择一个鱼
                var fish = wrongFishs[rand];
                fish.SetCanClick(true);
                fish.ShowRightOrErrorIcon(!isRight);

                for (int i = 0; i < wrongFishs.Count; i++)
                {
                    if (i != rand)  
                    {
                        wrongFishs[i].HideWordTran();
                    }
                }
            }
        }

        #endregion
        #endregion
    }
}
