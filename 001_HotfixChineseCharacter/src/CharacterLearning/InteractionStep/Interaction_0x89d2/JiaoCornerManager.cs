/*
 * Runs a dig-for-coins interaction: it finds the scene parts, picks the holes that will hold
 * coins, changes one large coin into smaller coins that fly into those holes, and reacts each time
 * the unicorn digs a hole. The expected order is InitFinder and FindOutside, then OnInit, InitGame
 * and StartGame; StartGame moves the camera, shows the progress bar and then enables dragging and
 * starts the tips. The main shared state is currentMoneyPos, the holes still holding coins, with
 * the guide hole first. Digging removes entries from it, while JudgeDogPos and the tip methods
 * read its first entry. isGuideOver and isGuidDragLoopOver decide which tip runs and how long it
 * waits.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using App.Main;
using ILRuntime.Redstone;
using static XPI.Res;


namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x89d2
{
    /// <summary>
    /// Hands itself to the coin widgets and the unicorn controller through their OnInit calls.
    /// </summary>
    public class JiaoCornerManager:BaseWidgetWithSObject
    {
        /// <summary>
        /// Invoked from GameOverMethod.
        /// </summary>
        public System.Action finishAction;
        public Transform CameraPosTF { get; private set; }
        public UnityEngine.GameObject[] planeNav;
        public Transform YuanCoin { get; private set; }
        public Transform GuideMoneyHidePos { get; private set; }
        /// <summary>
        /// Candidate holes other than the guide hole; GetRandomHideMoneyPos picks targetCount - 1
        /// of them by index.
        /// </summary>
        public Transform[] moneyHidePos;
        /// <summary>
        /// Holes that still hold coins: the guide hole first, then the random picks. Digging
        /// removes entries, and an empty list means every hole has been dug.
        /// </summary>
        public List<Transform> currentMoneyPos = new List<Transform>();
        public UnityEngine.GameObject ChangeCoinsEF { get; private set; }
        public UnityEngine.GameObject ArrowEF { get; private set; }
        public UnityEngine.GameObject DigEF { get; private set; }
        /// <summary>
        /// The last mound always goes to the guide hole and the first targetCount - 1 go to the
        /// random holes, so at least targetCount children are needed.
        /// </summary>
        public Transform[] sandHole;
        public JiaoCoinsItem[] jiaoCoins;
        /// <summary>
        /// Mounds of dug holes, collected so GameOverMethod can shrink them together.
        /// </summary>
        private List<Transform> _sandHoleList = new List<Transform>();
        /// <summary>
        /// One landing point per coin, matched by index in JiaoCoinFlyToGround.
        /// </summary>
        public Transform[] flyToGroudPos;
        /// <summary>
        /// One guide hole plus random holes; with the default 4, three random holes are used.
        /// </summary>
        public int targetCount = 4;
        /// <summary>
        /// Coins found under the hole being dug; filled by IsShowSandHole and read by
        /// FlyToCollectPos.
        /// </summary>
        private List<JiaoCoinsItem> _flyCoinsList = new List<JiaoCoinsItem>();
        public UnityEngine.GameObject Unicorn { get; private set; }
        public JiaoUnicornController unicornController;
        private Camera _mainCam;
        /// <summary>
        /// Set by the first dug hole. Until then only the guide hole's collider is enabled and tips
        /// start without delay.
        /// </summary>
        public bool isGuideOver;
        /// <summary>
        /// Set by the first press after the guide ends. Until then FindTipMethod shows the looping
        /// drag hint instead of the hole tip.
        /// </summary>
        public bool isGuidDragLoopOver;

        /// <summary>
        /// Handles of scheduled callbacks, kept so they can be cancelled; null means nothing is
        /// scheduled.
        /// </summary>
        private List<ITimeHandler> _loopVoiceTip;
        private ITimeHandler _gestureTip;
        private List<ITimeHandler> _playVoiceTip;

        private ITimeHandler _arrowTip;

        private GameObject _charactEff;

        protected JiaoCornerManager(Transform transform) : base(transform)
        {
            
        }
        /// <summary>
        /// HoleP4 to HoleP7 and HoleP9 appear both as hiding holes and as landing points.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            CameraPosTF = BaseView.FindObject("CameraPos", transform).transform;
            YuanCoin = BaseView.FindObject("DogParent/Unicorn/汉字新字教学@小独角兽_NOani_0/28课-独角兽幼年_1/28课-独角兽幼年_2/pelvis/Tail1/28课-独角兽幼年_3/元", transform).transform;
            GuideMoneyHidePos = BaseView.FindObject("HolePointParent/HoleP9", transform).transform;
            ChangeCoinsEF = BaseView.FindObject("DogParent/Unicorn/汉字新字教学@小独角兽_NOani_0/28课-独角兽幼年_1/28课-独角兽幼年_2/pelvis/Tail1/28课-独角兽幼年_3/通用变身效果01_场景层", transform);
            ArrowEF = BaseView.FindObject("箭头引导特效01", transform);
            DigEF = BaseView.FindObject("挖土效果", transform);

            // The array is sized from the child count, so mounds can be added in the scene without
            // changing this code.
            Transform sandHoleParent = BaseView.FindObject("土堆们", transform).transform;
            sandHole = new Transform[sandHoleParent.childCount]; 
            for(int i = 0; i < sandHole.Length; i++)
            {
                sandHole[i] = sandHoleParent.GetChild(i);
            }
            moneyHidePos = new Transform[]
            {
                BaseView.FindObject("HolePointParent/HoleP6", transform).transform,
                BaseView.FindObject("HolePointParent/HoleP7", transform).transform,
                BaseView.FindObject("HolePointParent/HoleP4", transform).transform,
                BaseView.FindObject("HolePointParent/HoleP5", transform).transform
            };

            
            flyToGroudPos = new Transform[]
            {
                BaseView.FindObject("HolePointParent/HoleP9", transform).transform,
                BaseView.FindObject("HolePointParent/HoleP8", transform).transform,
                BaseView.FindObject("HolePointParent/HoleP7", transform).transform,
                BaseView.FindObject("HolePointParent/HoleP6", transform).transform,
                BaseView.FindObject("HolePointParent/HoleP5", transform).transform,
                BaseView.FindObject("HolePointParent/HoleP4", transform).transform,
                BaseView.FindObject("HolePointParent/HoleP3", transform).transform,
                BaseView.FindObject("OtherFlyPos/HoleP2", transform).transform,
                BaseView.FindObject("OtherFlyPos/HoleP1", transform).transform,
                BaseView.FindObject("OtherFlyPos/HoleP0", transform).transform,
            };
            Unicorn = BaseView.FindObject("DogParent/Unicorn", transform);
        }
        /// <summary>
        /// Must run before InitGame, because ShowPlaneNav indexes planeNav.
        /// </summary>
        public void FindOutside(Transform outParent)
        {
            planeNav = new GameObject[]
            {
                BaseView.FindObject("PageItems/底座/PlaneNav/角_Plane4：3", outParent),
                BaseView.FindObject("PageItems/底座/PlaneNav/角_Plane", outParent)
            };
        }
        /// <summary>
        /// Each child of the collect point becomes a coin widget. The first five get a 0.5 s fall
        /// time and the rest get 0.7 s; with seven children, items 5 and 6 fall for 0.7 s.
        /// </summary>
        public void InitCoins()
        {
            GameObject obj = BaseView.FindObject("DogParent/Unicorn/汉字新字教学@小独角兽_NOani_0/28课-独角兽幼年_1/28课-独角兽幼年_2/pelvis/Tail1/28课-独角兽幼年_3/CollectPos", transform);
            int num = obj.transform.childCount;
            jiaoCoins = new JiaoCoinsItem[num];
            for(int i = 0;i < num; i++)
            {
                jiaoCoins[i]= AddWidget<JiaoCoinsItem>(obj.transform.GetChild(i));
                jiaoCoins[i].fallDwonTime = i < 5 ? 0.5f : 0.7f;
                jiaoCoins[i].OnInit(this);
            }
        }
        /// <summary>
        /// Uses the transforms found in InitFinder. The coins are created before the unicorn
        /// controller, and the large coin stays hidden until YuanCoinChangeJiao.
        /// </summary>
        public void OnInit(Camera mainCam)
        {
            _mainCam = mainCam;
            _sandHoleList.Clear();
            YuanCoin.gameObject.SetActive(false);
            IsShowChangeCoinsEF(false);
            InitCoins();
            unicornController = AddWidget<JiaoUnicornController>(Unicorn.transform);
            unicornController.OnInit(this, mainCam);
        }
        /// <summary>
        /// Needs unicornController from OnInit, since both ShowPlaneNav and InitShow use it.
        /// </summary>
        public void InitGame()
        {
            ShowPlaneNav();
            GetRandomHideMoneyPos();
            unicornController.InitShow();
            HideTipArrowEF();
        }
        /// <summary>
        /// The first wait of 0.6 s equals the camera move duration sent with the notification. Half
        /// a second after the progress bar appears, OnProgressShowEnd runs.
        /// </summary>
        public void StartGame()
        {
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", new object[2]
            {
                CameraPosTF,
                0.6f
            });
            ChineseCharacterUtility.Invoke(RefSObject, delegate
            {
                AppCore.Facade.SendNotification("interactionstepcmds_show_progress_bar");
                ChineseCharacterUtility.Invoke(RefSObject, delegate
                {
                    OnProgressShowEnd();
                }, 0.5f);
            }, 0.6f);
        }
        public void ShowPlaneNav()
        {
            // A 1024x768 screen gives 1.333, which is at most 4/3, so it uses the first plane; a
            // 1920x1080 screen gives 1.78 and uses the second. The chosen plane is also handed to
            // the unicorn controller.
            if(Screen.width * 1f / Screen.height <= 4f /3)
            {
                planeNav[0].SetActive(true);
                planeNav[1].SetActive(false);
                unicornController.PlaneTF = planeNav[0].transform;
            }
            else
            {
                planeNav[1].SetActive(true);
                planeNav[0].SetActive(false);
                unicornController.PlaneTF = planeNav[1].transform;
            }
        }
        public void GetRandomHideMoneyPos()
        {
            List<int> c = new List<int>();
            // Returns targetCount - 1 indices into moneyHidePos; the empty list created on the
            // line above is replaced by this result.
            c = ChineseCharacterUtility.NoRepeatSelectEvent(moneyHidePos.Length, targetCount - 1);

            currentMoneyPos.Clear();
            // The guide hole always comes first, so the guide tips point at it, and it always gets
            // the last mound.
            currentMoneyPos.Add(GuideMoneyHidePos);
            sandHole[sandHole.Length - 1].SetParent(GuideMoneyHidePos);
            sandHole[sandHole.Length - 1].localPosition = Vector3.zero;
            
            for(int i = 0; i< c.Count; i++)
            {
                currentMoneyPos.Add(moneyHidePos[c[i]]);
                moneyHidePos[c[i]].gameObject.SetActive(true);
                sandHole[i].SetParent(moneyHidePos[c[i]]);
                sandHole[i].localPosition = Vector3.zero;
            }
            // Disables the first-child collider of every chosen hole except the guide hole at
            // index 0; GuideTipOverMethod enables them again for the holes still listed.
            for(int j = 1; j < currentMoneyPos.Count; j++)
            {
                currentMoneyPos[j].GetChild(0).GetComponent<Collider>().enabled = false;
            }
            
        }
        /// <summary>
        /// Returns a wait time for the caller: 0.5 + 3 + 0.2 × 3 = 4.1 s. The coin grows for 0.5 s;
        /// the sound then plays, the effect shows at +1.3 s and the spin starts at +1 s.
        /// </summary>
        public float YuanCoinChangeJiao()
        {
            float t = 0.5f;
            float t1 = 0.2f;
            int num = 3;
            YuanCoin.gameObject.SetActive(true);
            YuanCoin.localScale = Vector3.zero;
            YuanCoin.GetChild(0).gameObject.SetActive(false);
            YuanCoin.DOScale(1.6f, t).SetEase(Ease.InExpo).SetLink(YuanCoin.gameObject).OnComplete(delegate
            {
                Audio.Sound.Play("z_0x89d2.seg/audio/sound/sfxcgxzjiao10201.ogg");
                YuanCoin.GetChild(0).gameObject.SetActive(true);
                ChineseCharacterUtility.Invoke(RefSObject, delegate {
                    IsShowChangeCoinsEF();
                }, 1.3f);
                ChineseCharacterUtility.Invoke(RefSObject, delegate {
                    // Two full turns of 0.2 s each, then 330° more at the same rate (0.2 / 360 ×
                    // 330 ≈ 0.183 s), so the child stops 30° short of a whole turn.
                    YuanCoin.GetChild(0).DOLocalRotate(new Vector3(0, 360, 0), t1, RotateMode.LocalAxisAdd).SetLink(YuanCoin.gameObject).SetLoops(2).SetEase(Ease.Linear).OnComplete(() => { 
                        YuanCoin.GetChild(0).DOLocalRotate(new Vector3(0, 330, 0), t1 / 360 * 330, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLink(YuanCoin.gameObject); });
                    // 0.6 s after the spin starts, the large coin is hidden and the small coins
                    // launch.
                    ChineseCharacterUtility.Invoke(RefSObject, delegate {
                        YuanCoin.gameObject.SetActive(false);
                        JiaoCoinFlyToGround();
                    }, 0.6f);
                }, 1f);
            });
            return t + 3 +t1 * num;
        }

        /// <summary>
        /// Gives each coin a hole by cycling through currentMoneyPos. With 4 holes and 7 coins,
        /// coins 0–3 go to holes 0–3 and coins 4–6 go to holes 0–2. The wrap subtracts the count
        /// only once, so there can be at most twice as many coins as holes.
        /// </summary>
        private void JiaoCoinFlyToGround()
        {
            List<Transform> trans = new List<Transform>();
            for (int i = 0; i < jiaoCoins.Length; i++)
            {
                Transform T = currentMoneyPos[i < currentMoneyPos.Count ? i : i - currentMoneyPos.Count];
                trans.Add(T);
            }
            for (int i = 0;i< jiaoCoins.Length; i++)
            {
                jiaoCoins[i].FlyToGround(flyToGroudPos[i], trans[i]);
            }
        }

        /// <summary>
        /// Showing the effect hides it again after 2 s; hiding takes effect at once. Nothing
        /// happens if the effect was not found.
        /// </summary>
        public void IsShowChangeCoinsEF(bool isShow = true)
        {
            if (!ChangeCoinsEF) return;
            if (isShow)
            {
                EffectManager.ShowHolders(ChangeCoinsEF.name,ChangeCoinsEF);
                ChineseCharacterUtility.Invoke(RefSObject,()=> { EffectManager.HideHolders(ChangeCoinsEF.name, ChangeCoinsEF); },2f);
                return;
            }
            EffectManager.HideHolders(ChangeCoinsEF.name, ChangeCoinsEF);
        }
        /// <summary>
        /// Drops a hole from the pending list without digging it; a hole that is not listed is
        /// ignored.
        /// </summary>
        public void ReMoveNoFindHole(Transform hole)
        {
            if (currentMoneyPos.Contains(hole))
            {
                currentMoneyPos.Remove(hole);
            }
            
        }
        /// <summary>
        /// Digs a hole: the dig effect plays, the mound grows, the coins fly to the unicorn, and
        /// 2.5 s after the mound finishes the voice, tips, callback and progress update follow.
        /// </summary>
        public void IsShowSandHole(Transform holeTF,TweenCallback callback = null)
        {
           
            if (currentMoneyPos.Contains(holeTF))
            {
                currentMoneyPos.Remove(holeTF);
            }
            // Read after the removal, so 0 means this was the last hole; OnProgressUpEnd uses this
            // to end the game.
            int _remainCount = currentMoneyPos.Count;
            // Expected hole layout: the first child holds the coins and child 3 anchors the
            // character effect. The first and third children of the last child are the mound and
            // the dig-effect anchor.
            Transform sandHole = holeTF.GetChild(holeTF.childCount - 1).GetChild(0);
            _flyCoinsList.Clear();
            // Maps each coin transform back to its widget; a transform that is not in jiaoCoins
            // gives null.
            for (int i = 0; i < holeTF.GetChild(0).transform.childCount; i++)
            {
                _flyCoinsList.Add(GetCoinsItemByTrans(holeTF.GetChild(0).GetChild(i)));
            }
            SetShowDigHoleEF(holeTF);
            sandHole.gameObject.SetActive(true);
            // The mound grows for 0.7 s after a 0.6 s delay; the coins fly when it finishes, and
            // the rest runs 2 s later.
            sandHole.DOScale(Vector3.one, 0.7f).SetEase(Ease.Linear).SetDelay(0.6f).SetLink(sandHole.gameObject).OnComplete(delegate
            {
                ChineseCharacterUtility.StartCor(RefSObject,FlyToCollectPos());
                ChineseCharacterUtility.Invoke(RefSObject,()=>
                {
                    // Once the last hole is dug, the controller's game flag is cleared before the
                    // unicorn turns to the viewer.
                    if (currentMoneyPos.Count == 0)
                    {
                        unicornController.isStartGame = false;
                    }
                    unicornController.SetLookAtUs();
                    PlayCharacterEFandAudio(holeTF.GetChild(3));
                    ChineseCharacterUtility.Invoke(RefSObject, () => {
                        float _dalayTime = 3f;
                        // During the guide, the wait is the length of the guide voice, and the
                        // light effect turns off when it ends. After the guide, a fixed 3 s is
                        // used and the unicorn idles after 1 s.
                        if (!isGuideOver)
                        {
                            _dalayTime = Audio.Voice.Play("z_0x89d2.seg/audio/voice/vxzjiao004.ogg").Length;
                            unicornController.SetBoolAnim("Speak");
                            ChineseCharacterUtility.Invoke(RefSObject, ()=> { 
                                unicornController.IsShowLightEF(false);
                                unicornController.SetBoolAnim("Idle");
                            }, _dalayTime);
                        }
                        else
                        {
                            ChineseCharacterUtility.Invoke(RefSObject, () => { unicornController.SetBoolAnim("Idle"); }, 1f);
                        }
                        // Ends the guide on the first dug hole, which enables the colliders of the
                        // remaining holes; later calls do nothing.
                        GuideTipOverMethod();
                        // While the drag-loop hint is still pending, the callback waits for
                        // _dalayTime; in both cases it runs only if holes remain.
                        if (!isGuidDragLoopOver)
                        {
                            ChineseCharacterUtility.Invoke(RefSObject, () =>
                            {
                                if (currentMoneyPos.Count > 0)
                                {
                                    callback?.Invoke();
                                }
                            }, _dalayTime);
                        }
                        else
                        {
                            if (currentMoneyPos.Count > 0)
                            {
                                callback?.Invoke();
                            }
                        }
                        _sandHoleList.Add(sandHole);
                        AppCore.Facade.SendNotification("interactionstepcmds_upprecent_progress_bar");
                        // The remaining count was captured when this hole was dug, because more
                        // holes may be dug before this runs.
                        ChineseCharacterUtility.Invoke(RefSObject, delegate
                        {
                            OnProgressUpEnd(_remainCount);
                        }, 0.5f);
                    }, 0.5f);
                },2f);
            });
        }
        /// <summary>
        /// Sends the coins in reverse list order, 0.2 s apart, to the unicorn's show points by
        /// matching index, so showPos needs at least as many entries as one hole has coins.
        /// </summary>
        IEnumerator FlyToCollectPos()
        {
            yield return Coro.Wait(0.5f);
            Audio.Sound.Play("z_0x89d2.seg/audio/sound/sfxcgxzjiao10202.ogg");
            for (int i = _flyCoinsList.Count - 1; i >= 0; i--)
            {
                _flyCoinsList[i].FlyMove(unicornController.showPos[i], unicornController.CollectPos);
                yield return Coro.Wait(0.2f);
            }
        }
        /// <summary>
        /// Hiding before showing restarts the effect; it is then moved onto the hole's dig anchor.
        /// </summary>
        void SetShowDigHoleEF(Transform holeTF)
        {
            Audio.Sound.Play("z_0x89d2.seg/audio/sound/sfxcgxzjiao10204.ogg");
            EffectManager.HideHolders(DigEF.name, DigEF);
            EffectManager.ShowHolders(DigEF.name, DigEF);
            DigEF.transform.SetParent(holeTF.GetChild(holeTF.childCount - 1).GetChild(2));
            DigEF.transform.localPosition = Vector3.zero;
        }
        /// <summary>
        /// _charactEff stays null until the load finishes, and PlayCharacterEFandAudio skips while
        /// it is null. The effect is built inactive and shown when a hole is dug.
        /// </summary>
        public async void LoadCharacterEffect(string character)
        {
            IRes<GameObject> r = await AppCore.Res.LoadAsync<GameObject>("_segment#interaction/prefab/charactereffect.prefab",Token);
            if (r != null && r.Result != null)
            {
                GameObject obj = GameObject.Instantiate(r.Result, transform);
                CharacterEffectWidget characterEffectWidget = AddWidget<CharacterEffectWidget>(obj.transform);
                characterEffectWidget.GetCharacterEffect(character, CharacterEffectType.叠字);
                characterEffectWidget.SetFaceColor(ColorType.粉色);
                characterEffectWidget.SetOutLineColor(Color.white);
                _charactEff = obj;
                _charactEff.SetActive(false);
            }
        }
        void PlayCharacterEFandAudio(Transform chineseEFPos)
        {
            if (_charactEff == null) return;
            _charactEff.transform.SetParent(chineseEFPos);
            _charactEff.transform.localPosition = Vector3.zero;
            _charactEff.transform.localEulerAngles = Vector3.zero;
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            // Turning it off and on again restarts it even if it is already visible.
            _charactEff.gameObject.SetActive(false);
            _charactEff.gameObject.SetActive(true);
        }
        /// <summary>
        /// Shrinks every dug mound over 0.5 s, cancels the tips, runs finishAction and hides the
        /// progress bar.
        /// </summary>
        public void GameOverMethod()
        {
            for(int i = 0; i < _sandHoleList.Count; i++)
            {
                _sandHoleList[i].DOScale(0, 0.5f).SetLink(_sandHoleList[i].gameObject);
            }
            CancelTipHole();
            finishAction?.Invoke();
            AppCore.Facade.SendNotification("interactionstepcmds_hide_progress_bar");
        }
        /// <summary>
        /// Returns -1 if no holes remain. During the guide it returns the distance to the guide
        /// hole and leaves index unchanged. Afterwards it sets index only when a hole is nearer
        /// than the first one, so the caller's starting value stands for index 0. For example,
        /// distances 5, 2 and 3 return 2 and set index to 1.
        /// </summary>
        public float JudgeDogPos(ref int index)
        {
            if (currentMoneyPos.Count == 0)
            {
                return -1;
            }
            float dis = Vector3.Distance(currentMoneyPos[0].position, unicornController.transform.position);
            if (!isGuideOver)
            {
                return dis;
            }
            for (int i = 0; i < currentMoneyPos.Count; i++)
            {
                float temp = Vector3.Distance(currentMoneyPos[i].position, unicornController.transform.position);
                if(temp < dis)
                {
                    dis = temp;
                    index = i;  
                }
            }
            return dis;
        }

        public void GuideTipOverMethod()
        {
            if (!isGuideOver)
            {
                isGuideOver = true;
                for (int i = 0; i < currentMoneyPos.Count; i++)
                {
                    currentMoneyPos[i].GetChild(0).GetComponent<Collider>().enabled = true;
                }
            }
        }

        /// <summary>
        /// The first press after the guide only stops the drag-loop hint and marks it done; every
        /// other press cancels the hole tips.
        /// </summary>
        public void DownCancelTip()
        {
            if (isGuideOver)
            {
                if (!isGuidDragLoopOver)
                {
                    isGuidDragLoopOver = true;
                    CancelDragLoopTip();
                    return;
                }
                else
                {
                    CancelTipHole();
                }
            }
            else
            {
                CancelTipHole();
            }
        }
        /// <summary>
        /// On release, tips restart after 3 s once the guide is over, or at once during the guide.
        /// </summary>
        public void UpInvokeTip()
        {
            if (isGuideOver)
            {
                InvokeTipHole(3f);
            }
            else
            {
                InvokeTipHole(0f);
            }
        }
        /// <summary>
        /// When the drag loop is done, InvokeArrowTipHole is called a second time; that call
        /// cancels the first and schedules it again.
        /// </summary>
        public void FindTipMethod()
        {
            InvokeArrowTipHole(3f);
            if (!isGuidDragLoopOver)
            {
                InvokeDragLoopTip();
            }
            else
            {
                InvokeTipHole(3f);
                InvokeArrowTipHole(3f);
            }
        }

        public void CancelDragLoopTip()
        {
            StopDragLoopVoiceTip();
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
        }
        /// <summary>
        /// Skipped on TV. Any running voice loop is cancelled first, so only one loop plays: once
        /// now and then every 8 s.
        /// </summary>
        public void InvokeDragLoopTip()
        {
            if (ChineseCharacterUtility.IsTV()) return;
            LoopDragTip();
            StopDragLoopVoiceTip();
            _loopVoiceTip = ChineseCharacterUtility.InvokeRepeating(RefSObject, PlayDragLoopVoiceTip, 0, 8);
        }
        private void StopDragLoopVoiceTip()
        {
            if (_loopVoiceTip == null) return;
            ChineseCharacterUtility.CancelInvokeRepeating(_loopVoiceTip);
            _loopVoiceTip = null;
        }
        void LoopDragTip()
        {
            // Drags from 0.5 above the unicorn to 0.8 to its right. The second point uses the
            // two-argument Vector3 constructor, so its z offset is 0.
            AppCore.Facade.SendNotification("guidecmds_show_drag_guide_from_middle", new object[2]
            {
                unicornController.transform.position + new Vector3(0f, 0.5f, 0f),
                unicornController.transform.position + new Vector3(0.8f,0.5f)
            });
        }
        void PlayDragLoopVoiceTip()
        {
            Audio.Voice.Play("z_0x89d2.seg/audio/voice/vxzjiao005.ogg");
        }

        public void CancelTipHole()
        {
            StopGestureTip();
            StopPlayVoiceTip();
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
        }
        /// <summary>
        /// Cancels pending tips first and schedules nothing on TV. The gesture runs once after
        /// startTime; the voice starts at startTime and repeats every 6 s.
        /// </summary>
        public void InvokeTipHole(float startTime = 3f)
        {
            CancelTipHole();
            if (ChineseCharacterUtility.IsTV()) return;
            _gestureTip = ChineseCharacterUtility.Invoke(RefSObject, GestureTip, startTime);
            _playVoiceTip = ChineseCharacterUtility.InvokeRepeating(RefSObject, PlayVoiceTip, startTime, 6);
        }
        void GestureTip()
        {
            if(currentMoneyPos.Count == 0) { return; }
            // Converts a main-camera world position to a UI-camera position through screen space,
            // with z set to 0 to lie on the UI plane. The last notification argument is the
            // distance divided by 250.
            Vector3 fromPos = AppCore.UI.uiCamera.ScreenToWorldPoint(_mainCam.WorldToScreenPoint(unicornController.transform.position + new Vector3(0f, 0.5f, 0f)));
            fromPos.z = 0f;
            Vector3 toPos = AppCore.UI.uiCamera.ScreenToWorldPoint(_mainCam.WorldToScreenPoint(currentMoneyPos[0].position));
            toPos.z = 0f;
            AppCore.Facade.SendNotification("guidecmds_show_drag_guide", new object[4]
            {
                fromPos,
                toPos,
                true,
                Vector2.Distance(fromPos, toPos) / 250f
            });
        }
        void PlayVoiceTip()
        {
            Audio.Voice.Play("z_0x89d2.seg/audio/voice/vxzjiao005.ogg");
        }

        void StopGestureTip()
        {
            if (_gestureTip == null) return;
            ChineseCharacterUtility.CancelInvoke(_gestureTip);
            _gestureTip = null;
        }
        void StopPlayVoiceTip()
        {
            if (_playVoiceTip == null) return;
            ChineseCharacterUtility.CancelInvokeRepeating(_playVoiceTip);
            _playVoiceTip = null;
        }

        public void HideTipArrowEF()
        {
            StopArrowTip();
            ArrowEF.SetActive(false);
        }
        /// <summary>
        /// Shows the arrow on the first remaining hole after startTime; any pending arrow is
        /// cancelled first.
        /// </summary>
        public void InvokeArrowTipHole(float startTime = 3f)
        {
            HideTipArrowEF();
            _arrowTip = ChineseCharacterUtility.Invoke(RefSObject, ArrowTip, startTime);
        }
        void ArrowTip()
        {
            if(currentMoneyPos.Count == 0) { return; }
            ArrowEF.SetActive(true);
            ArrowEF.transform.position = currentMoneyPos[0].position;
        }
        void StopArrowTip()
        {
            if (_arrowTip == null) return;
            ChineseCharacterUtility.CancelInvoke(_arrowTip);
            _arrowTip = null;
        }

        /// <summary>
        /// Runs 0.5 s after the progress bar appears; it enables dragging and starts the arrow and
        /// hole tips at once.
        /// </summary>
        public void OnProgressShowEnd()
        {
            unicornController.SetStartDrag();
            InvokeArrowTipHole(0f);
            InvokeTipHole(0f);
        }
        /// <summary>
        /// cont is the number of holes that remained when the hole was dug; 0 cancels the tips and
        /// sends the unicorn to its end position.
        /// </summary>
        void OnProgressUpEnd(int cont)
        {
            if(cont == 0)
            {
                CancelTipHole();
                unicornController.MoveToEndPos();
            }
        }

        /// <summary>
        /// Linear search by transform; returns null when no coin matches.
        /// </summary>
        public JiaoCoinsItem GetCoinsItemByTrans(Transform trans)
        {
            for(int i = 0; i < jiaoCoins.Length; i++)
            {
                if (jiaoCoins[i].transform == trans)
                {
                    return jiaoCoins[i];
                }
            }
            return null;
        }
    }
}
