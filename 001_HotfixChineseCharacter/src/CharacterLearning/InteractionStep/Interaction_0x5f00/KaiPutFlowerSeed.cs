/*
 * Runs the seed-planting stage of a flower game. Four option items are loaded into a shared option
 * bar, each with its own seed-bag texture, and the player drags one onto a flower pit in the 3D
 * scene. OnDrag raycasts for pits and starts a 0.8-second JudgeIsPut coroutine, while OnUp places
 * the seed on release; on TV, OnUp falls back to the first empty pit. Both paths end in
 * PutSeedMethod, which assigns the flower to the pit and plays a tween sequence. Once every flower
 * has a seed, the bar closes and OpenGameControl moves to the 浇水 step; InitThisStep must load the
 * options before EnterThisStep, because the tips read them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using static XPI.Aud;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;
using Object = UnityEngine.Object;
using XPI;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5f00;
using static XPI.Res;
using Random = UnityEngine.Random;
using Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5f00;
using Cinemachine;
using UnityEngine.EventSystems;



namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5f00
{
    public class KaiPutFlowerSeed:BaseWidgetWithSObject
    {
        /// <summary>
        /// Four seed-bag textures, one per option, filled by LoadTexture in option order.
        /// </summary>
        public Texture[] flowerBagTexs;
        /// <summary>
        /// Renderer of each option's bag, found two children deep in the option prefab; its
        /// material slot 1 carries the label texture.
        /// </summary>
        public Renderer[] fSeedBagRender;
        /// <summary>
        /// Indexed the same way as the options: option i plants flowerItems[i].
        /// </summary>
        public KaiFlowerItem[] flowerItems;
        public Transform CameraPos { get; private set; }
        /// <summary>
        /// Counts seeds whose pour animation has run for one second; reaching flowerItems.Length
        /// ends the step.
        /// </summary>
        public int putSeedNum = 0;
        /// <summary>
        /// Options already dropped on a pit; when the count equals the flower count, the bar is
        /// hidden.
        /// </summary>
        private List<KaiOptionItem_Widget> _usedOIList;
        private KaiOptionItem_Widget[] _optionItemsIList;
        /// <summary>
        /// False until the first seed is placed; it switches the tips from the gesture guide to the
        /// option highlight.
        /// </summary>
        private bool _isGuideOver = false;
        /// <summary>
        /// Pit last hit while dragging, so the coroutine restarts only when the pointer reaches a
        /// different pit; it is cleared on each press.
        /// </summary>
        private Transform _lastflowerPitTF;
        /// <summary>
        /// Pending JudgeIsPut coroutine, stopped when a new pit is hit or on release.
        /// </summary>
        private CoroutineID _coroutine;
        private Camera _sceneCamera;
        public OpenGameControl openGameControl;
        
        private List<ITimeHandler> _tipTimeHandlers = new List<ITimeHandler>();
        private ITimeHandler _tipTimeHandler;
        private ITimeHandler _delayHandler;
        /// <summary>
        /// Pit under the pointer, set by OnDrag (or picked in OnUp on TV) and cleared after every
        /// release.
        /// </summary>
        public Transform hitObj;
        protected override void Initialize()
        {
            base.Initialize();
            SceneCameraProxy sceneCameraProxy = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");
            _sceneCamera = sceneCameraProxy.SceneCamera;
            _usedOIList = new List<KaiOptionItem_Widget>();
            flowerBagTexs = new Texture[4];
            
            // One flag per option; a nonzero value means that option's seed is already placed.
            _finishIndex = new int[4];
        }

        /// <summary>
        /// Loads the option bar, then the bag textures, skipping the second load if the widget was
        /// disposed in between; as async void it cannot be awaited by callers.
        /// </summary>
        public async void InitThisStep()
        {
            await LoadOptionBar().SuppressCancellationThrow();
            if (IsDisposed)
                return;
            await LoadTexture().SuppressCancellationThrow();
        }
        protected override void OnDispose() 
        {
            base.OnDispose();
            // Closes the shared option bar that LoadOptionBar opened.
            AppCore.UI.Close(UIs.WndCommonOptionBar);
        }
        
        /// <summary>
        /// Wraps each flower transform in a KaiFlowerItem and loads the character effect on it;
        /// list order decides which option plants which flower.
        /// </summary>
        public void InitFlower(List<Transform> flowers,OpenGameControl gameControl,string character)
        {
            openGameControl = gameControl;
            flowerItems =new KaiFlowerItem[flowers.Count];
            
            for (int i = 0; i < flowers.Count; i++)
            {
                flowerItems[i] = AddWidget<KaiFlowerItem>(flowers[i]);
                flowerItems[i].LoadCharacterEffect(character);
            }
        }
        async UniTask LoadOptionBar ()
        {
            KaiOptionItem_Widget[] uiList = new KaiOptionItem_Widget[4];
            fSeedBagRender = new Renderer[4];
            // The loop below reads the first four entries of this generated asset list, one prefab
            // per option.
            string[] optionAssets = Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5f00.
                z_0x5f00_seg.prefab.optionitem.all;
            
            for (int i = 0; i < 4; i++)
            {
                IRes<GameObject> resList = await AppCore.Res.LoadAsync<GameObject>(optionAssets[i], Token);
                // On disposal or a failed load, it returns before the bar is shown.
                if (IsDisposed || resList == null) return;
                GameObject uiObj = GameObject.Instantiate<GameObject>(resList.Result,transform);
                
                uiObj.SetActive(false);
                // Bag renderer sits at child 0 of child 0 of the option prefab; PutSeedMethod
                // walks the same path to move the bag.
                fSeedBagRender[i] = uiObj.transform.GetChild(0).GetChild(0).GetComponent<MeshRenderer>();
                uiList[i] = AddWidget<KaiOptionItem_Widget>(uiObj.transform);
                // Index i is handed back to OnDown, OnDrag and OnUp, so each handler knows which
                // option is being dragged.
                uiList[i].Init(OnDown,OnDrag,OnUp,i);
            }
            
            _optionItemsIList = new KaiOptionItem_Widget[uiList.Length];
            for (int i = 0; i < uiList.Length; i++)
            {
                _optionItemsIList[i] = uiList[i];
            }
            // On TV the bar gets OptionUsedType.消失 as an extra argument; elsewhere it uses its
            // default.
            if (ChineseCharacterUtility.IsTV())
            {
                await AppCore.UI.ShowAsync(UIs.WndCommonOptionBar, _optionItemsIList,1.2f,OptionUsedType.消失);
            }else{
                await AppCore.UI.ShowAsync(UIs.WndCommonOptionBar, _optionItemsIList,1.2f);
            }
            if (IsDisposed)
                return;
            // Extra half-second wait before InitThisStep continues to the textures; cancellation
            // is swallowed rather than thrown.
            await UniTask.Delay(TimeSpan.FromSeconds(0.5f),false,PlayerLoopTiming.Update,Token).SuppressCancellationThrow();
        }
        async UniTask LoadTexture()
        {
            for (int i = 0; i < 4; i++)
            {
                // File names are numbered from 1, so option i loads file i+1: option 0 gets the
                // file ending in 01.
                var resList = await AppCore.Res.LoadAsync<Texture>("z_0x5f00.seg/texture/新汉字-新字教学-第31课道具-种子标签0"+(i+1).ToString()+".jpg",Token);
                // A missing texture stops the whole method, so no bag material is changed.
                if (resList == null || resList.Result == null)
                {
                    return;
                }
                flowerBagTexs[i] = resList.Result;
            }

            // Slot 1 of the first bag is the template; each bag gets its own new Material carrying
            // its own texture.
            Material CloneMaterial= fSeedBagRender[0].materials[1];

            for (int i = 0; i < fSeedBagRender.Length; i++)
            {
                var cloneTex = new Material(CloneMaterial);
                cloneTex.SetTexture("_MainTex",flowerBagTexs[i]);
                // Both the bag's slot 1 and the renderer on its first child end up with the cloned
                // properties.
                fSeedBagRender[i].materials[1].CopyPropertiesFromMaterial(cloneTex);
                fSeedBagRender[i].transform.GetChild(0).GetComponent<Renderer>().material =cloneTex;
            }
        }

        /// <summary>
        /// Shows the bar, moves the scene camera to CameraPos over 0.3 s, and starts the tips after
        /// that same 0.3 s.
        /// </summary>
        void UIBarShow()
        {
            AppCore.Facade.SendNotification("interactionstepcmds_show_common_option_bar");
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point",CameraPos,0.3f);
            _delayHandler = ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                InvokeTip(0.5f);
            }, 0.3f);
        }

        public void EnterThisStep() 
        {
            UIBarShow();
            
        }
        /// <summary>
        /// Release handler; in the TV fallback, if pits 0 and 1 already hold flowers and pit 2 is
        /// empty, the seed goes to pit 2.
        /// </summary>
        void OnUp(int index)
        {
            if (Hotfix.ChineseCharacter.ChineseCharacterUtility.IsTV()&&hitObj == null)
            {
                for (int i = 0; i < openGameControl.pitList.Length; i++)
                {
                    if (openGameControl.pitList[i].flowerItem == null)
                    {
                        hitObj = openGameControl.pitList[i].transform;
                        break;
                    }
                }
            }
            
            // Stops the hover coroutine, so it does not fire again after the release.
            if (_coroutine!=null)
            {
                ChineseCharacterUtility.RemoveCor(_coroutine);
            }
            // Only a pit found in the dictionary and still without a flower takes the seed.
            if (hitObj && openGameControl.kaiFlowerPitItemDic.TryGetValue(hitObj.gameObject, out var flowerPitItem))
            {
                if (flowerPitItem.flowerItem == null)
                {
                    PutSeedMethod(index, flowerPitItem);
                }
            }
            // Clearing hitObj makes the next drag find a pit afresh; InvokeTip restarts the hint
            // timers that OnDown cancelled.
            hitObj = null;
            InvokeTip();
        }

        /// <summary>
        /// A press cancels the hints and forgets the last hovered pit, so hovering that pit again
        /// restarts the timer.
        /// </summary>
        void OnDown(int index)
        {
            CancelTip();
            _lastflowerPitTF = null;
        }
        
        void OnDrag(int index)
        {
            // Casts up to 100 units through the pointer; the first hit whose name contains "花位置"
            // and differs from the last hovered pit wins.
            RaycastHit[] hits = Physics.RaycastAll(_sceneCamera.ScreenPointToRay(Input.mousePosition),100);
            for (int i = 0; i < hits.Length; i++)
            {
                if (hits[i].transform.name.Contains("花位置")&&_lastflowerPitTF != hits[i].collider.transform)
                {
                    if (_coroutine!=null)
                    {
                        ChineseCharacterUtility.RemoveCor(_coroutine);
                    }
                    hitObj = hits[i].collider.transform;
                    _lastflowerPitTF = hits[i].collider.transform;
                    // Hovering one pit for 0.8 s plants the seed without a release.
                    _coroutine = ChineseCharacterUtility.StartCor(RefSObject, JudgeIsPut(index));
                    break;
                }
            }
        }

        private int[] _finishIndex;
        /// <summary>
        /// Guarded per option by _finishIndex, so OnUp and JudgeIsPut cannot both place the same
        /// seed.
        /// </summary>
        void PutSeedMethod(int index, KaiFlowerPitItem flowerPitItem)
        {
            if (_finishIndex[index]>0)
            {
                return;
            }
            _finishIndex[index] = 1;
            if (!_isGuideOver)
            {
                _isGuideOver = true;
            }
            // Setting flowerItem marks the pit as occupied, which the null checks in OnUp,
            // JudgeIsPut and the TV fallback rely on.
            flowerPitItem.flowerItem = flowerItems[index];
            AppCore.Facade.SendNotification("interactionstepcmds_stop_hint_common_option");
            var optionItem = _optionItemsIList[index].transform.GetChild(0).GetChild(0);
            var seedTF = optionItem.GetChild(0);
            flowerPitItem.SetCollider(false);
            _usedOIList.Add(_optionItemsIList[index]);
            // The bag is moved onto the bar window and tweened to the pit's pour point, mapped
            // scene world to screen to UI world, at z 275.
            optionItem.SetParent(UIs.WndCommonOptionBar.uiObj.transform);
            var pourPos = AppCore.UI.uiCamera.ScreenToWorldPoint(_sceneCamera.WorldToScreenPoint(flowerPitItem.PourPosTF.position));
            optionItem.DOMove(new Vector3(pourPos.x,pourPos.y,275),0.2f).SetLink(optionItem.gameObject).OnComplete(delegate ()
            {
                // Hides the bar once every option has been used.
                if (_usedOIList.Count == flowerItems.Length)
                {
                    AppCore.Facade.SendNotification("interactionstepcmds_hide_common_option_bar");
                }
                
                
                // 播放音效
                Audio.Sound.Play("z_0x5f00.seg/audio/sound/sfxcgxzkai11101.ogg");
                // Tilts the bag for 0.3 s, then lifts it by 1000 and hides the option; at the same
                // time the seed is detached and drops by 200 before the pit effect and growth
                // start.
                optionItem.DOLocalRotate(new Vector3(0, 180, -140), 0.3f, RotateMode.Fast).SetLink(optionItem.gameObject).OnComplete(delegate ()
                {
                    optionItem.DOLocalMoveY(1000, 0.2f).SetRelative(true).SetEase(Ease.InQuart).SetLink(optionItem.gameObject).OnComplete(() =>
                    {
                        AppCore.Facade.SendNotification("interactionstepcmds_hide_common_option",index);
                    });
                    seedTF.SetParent(UIs.WndCommonOptionBar.uiObj.transform);
                    seedTF.DOLocalMoveY(-200, 0.3f).SetRelative(true).SetLink(seedTF.gameObject).OnComplete(() =>
                    {
                        seedTF.gameObject.SetActive(false);
                        flowerPitItem.ShowPutSeedEF(true);
                        flowerPitItem.SetFlowerSeedGrowth(null);
                    });
                    // 里面捡种子
                    // 播放音效
                    Audio.Sound.Play("z_0x5f00.seg/audio/sound/sfxcgxzkai11102.ogg");
                    // One second after the tilt ends, counts this seed; the last one closes the
                    // bar and hands control to the 浇水 step.
                    ChineseCharacterUtility.Invoke(RefSObject, () =>
                    {
                        putSeedNum++;
                        if (putSeedNum == flowerItems.Length)
                        {
                            Log.Info("下阶段");
                            CancelTip();
                            AppCore.UI.Close(UIs.WndCommonOptionBar);
                            openGameControl.ChangeCurStep(Kai_OpenGameStepType.浇水);
                        }
                    }, 1f);
                });
            });
        }
        
        /// <summary>
        /// Waits 0.8 s, then rechecks hitObj, which a release or a new hover may have changed in
        /// the meantime.
        /// </summary>
        IEnumerator JudgeIsPut(int index)
        {
            yield return Coro.Wait(0.8f);
            Log.Info("拖拽一段时间种花，花编号:" + index);
            if (hitObj&&openGameControl.kaiFlowerPitItemDic.ContainsKey(hitObj.gameObject))
            {
                var flowerPitItem = openGameControl.kaiFlowerPitItemDic[hitObj.gameObject];
                if (flowerPitItem.flowerItem == null)
                {
                    PutSeedMethod(index,flowerPitItem);
                }
            }
        }
        
        /// <summary>
        /// Before the first placement, shows the gesture guide after time seconds; afterwards,
        /// shows the option highlight after 5 s. The voice tip is also set repeating with 5 and 7.
        /// </summary>
        private  void InvokeTip(float time = 0.5f)
        {
            CancelTip();
            if (_isGuideOver)
            {
                _tipTimeHandler =  ChineseCharacterUtility.Invoke(RefSObject, OptionTip, 5f);
            }else{
                _tipTimeHandler = ChineseCharacterUtility.Invoke(RefSObject, GestureTip, time);
            }
            _tipTimeHandlers = ChineseCharacterUtility.InvokeRepeating(RefSObject, PlayTipSound, 5,7);
            
        }

        /// <summary>
        /// Clears both timers and hides the guide and the option highlight, so no hint shows while
        /// dragging.
        /// </summary>
        void CancelTip()
        {
            ChineseCharacterUtility.CancelInvoke(_tipTimeHandler);
            ChineseCharacterUtility.CancelInvokeRepeating(_tipTimeHandlers);
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            AppCore.Facade.SendNotification("interactionstepcmds_stop_hint_common_option");
        }

        void OptionTip()
        {
            AppCore.Facade.SendNotification("interactionstepcmds_hint_common_option_once");
            AppCore.Facade.SendNotification("interactionstepcmds_start_hint_common_option");
        }
        /// <summary>
        /// Both variants point at option 1: a click guide on TV, otherwise a drag guide from it to
        /// flower 1's position mapped into UI space.
        /// </summary>
        void GestureTip()
        {
            if (Hotfix.ChineseCharacter.ChineseCharacterUtility.IsTV())
            {
                AppCore.Facade.SendNotification("guidecmds_show_click_guide", _optionItemsIList[1].transform.position);
            }else{
                Vector3 startPos = _optionItemsIList[1].transform.position;
                var flowerPos = AppCore.UI.uiCamera.ScreenToWorldPoint(_sceneCamera.WorldToScreenPoint(flowerItems[1].transform.position));
                AppCore.Facade.SendNotification("guidecmds_show_drag_guide", startPos, flowerPos, true);
            }
            PlayTipSound();
        }

        private void PlayTipSound()
        {
            // Exclusive policy, so the repeated tip does not overlap itself.
            Audio.Voice.Play("z_0x5f00.seg/audio/voice/vxzkai002.ogg", PlayPolicy.Exclusive);
        }




        #region 自动生成代码


        protected KaiPutFlowerSeed(Transform transform) : base(transform) { }
 
        protected override void InitFinder()
        {
            base.InitFinder();
            // UIBarShow moves the scene camera to this object, found by name under this transform.
            CameraPos = BaseView.FindObject("CameraPos", transform).transform;

        }
        public void FindOutside(Transform outParent) {}
        #endregion
    }
}
