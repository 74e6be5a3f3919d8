/*
 * Runs a drag-and-stamp exercise. Four coloured stamp options and four matching hand textures are
 * loaded, and the user drops stamps onto the dashed blank slots of a drawing. Each accepted drop
 * places a coloured hand on the hand point with the same index as the blank, plays a countdown
 * voice, and lowers targetStampCount. When the count reaches zero, or confirm is clicked, the hand
 * tree is moved to its show point with an effect and the finish callback runs. Init and
 * FindOutside must run before StartInteraction. LoadOptions must complete before GetReady reads
 * the first option's position 0.3s later. On TV the raycast is skipped and the blanks are filled
 * in order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using App.Main;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;
using static XPI.Res;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e94
{
    public class StampHandControl : BaseWidgetWithSObject
    {
        /// <summary>
        /// Created in StartInteraction; a fresh HandItem is taken from it for every accepted stamp,
        /// including restamps.
        /// </summary>
        public ItemPoolWidget handPool; //拿章
        /// <summary>
        /// Assigned in GetCharacterEffectReady; OptionHitResult draws character effect items from
        /// it, so that method must have run before the first hit.
        /// </summary>
        public ItemPoolWidget characterEffectObjsPools; //字特效池
        
        public bool isShowShadow; //展示时是否开启阴影

        /// <summary>
        /// Must be set before GetCharacterEffectReady and before any hit, since both build
        /// character effects from it.
        /// </summary>
        public string character;

        /// <summary>
        /// Invoked by Finish at the end of ShowTree.
        /// </summary>
        private Action _finish;
        private string _hintAudioKey;
        private string _upEffectAudioKey;
        private string _showEffectAudioKey;

        private Camera _uiCam;
        private Camera _sceneCam;

        /// <summary>
        /// Kept in load order red, blue, yellow, green, so an option index also selects the
        /// matching entry in _stampTexes and GetColor.
        /// </summary>
        private OptionItemObjBaseWidget[] _options;
        private string _hitTargetName;
        private Ray _ray;
        /// <summary>
        /// Five-slot buffer created in Init; RaycastNonAlloc fills at most this many hits and drops
        /// the rest.
        /// </summary>
        private RaycastHit[] _hits;

        private Texture[] _stampTexes;
        private Vector3 _stampRot;

        /// <summary>
        /// Stops the drag guide being sent again until HideGuide clears it; the option hint is
        /// still restarted on each ShowGuide call.
        /// </summary>
        private bool _isShowingGuide;
        /// <summary>
        /// World position of the first option, cached in GetReady and used as the start point of
        /// the drag guide.
        /// </summary>
        private Vector3 _optionPos;

        private bool _isTV;
        /// <summary>
        /// Next blank to fill on TV; it advances only when a drop is applied.
        /// </summary>
        private int _hitBlankIndex;
        /// <summary>
        /// Lets ShowTree run once even if both the last stamp and the confirm button start it.
        /// </summary>
        private bool _isTreeShowing;

        public Transform CameraPoint { get; private set; }
        public Transform ShowCameraPoint { get; private set; }

        public Transform HandTree { get; private set; }
        public Transform ShowPoint { get; private set; }
        public GameObject ShowEffect { get; private set; }
        public GameObject ShowShadowObj { get; private set; }

        public List<Transform> handPointList = new List<Transform>();
        public List<BlankHandItem> blankList = new List<BlankHandItem>();

        /// <summary>
        /// Stamps still needed; decremented only when a blank is stamped for the first time. The
        /// code treats equality with blankList.Count as the state before anything is stamped, and
        /// zero or below as done.
        /// </summary>
        public int targetStampCount = 5;
        /// <summary>
        /// Index into handPointList of the hand point where the drag guide ends.
        /// </summary>
        public int guideHandPointIndex = 3;
        
        public bool isFive = true;
        
        protected StampHandControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            CameraPoint = BaseView.FindObject("互动镜头", transform).transform;
            ShowCameraPoint = BaseView.FindObject("展示镜头", transform).transform;
        }

        /// <summary>
        /// Must precede ShowGuide and CheckHit, which both convert positions through the UI and
        /// scene cameras.
        /// </summary>
        public void Init(Camera uiCam, Action finish)
        {
            _uiCam = uiCam;
            _sceneCam =  AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
            _finish = finish;

            _hits = new RaycastHit[5];

            _stampRot = new Vector3(75,180,0);
            
            // Selects sequential filling in CheckHit and suppresses the drag guide in ShowGuide.
            _isTV = ChineseCharacterUtility.IsTV();
            _hitBlankIndex = 0;
        }

        public void FindOutside(Transform outParent)
        {
            // Paths are resolved under outParent; StartInteraction reads HandTree, so this must
            // run first.
            HandTree = BaseView.FindObject("PageItems/图纸/图纸内容",outParent).transform;
            ShowPoint = BaseView.FindObject("PageItems/图纸/手掌树展示点",outParent).transform;
            ShowEffect = BaseView.FindObject("PageItems/图纸/图纸内容/手掌树展示特效",outParent);
        }

        public  async void LoadOptions()
        {
            // SuppressCancellationThrow yields a tuple whose Item2 holds the four results in
            // request order, which fixes the colour order of the options.
            var gos = await UniTask.WhenAll(new UniTask<IRes<GameObject>>[]
            {
                AppCore.Res.LoadAsync<GameObject>("z_0x4e94.seg/prefab/stampred.prefab", Token).AsUniTask(true),
                AppCore.Res.LoadAsync<GameObject>("z_0x4e94.seg/prefab/stampblue.prefab", Token).AsUniTask(true),
                AppCore.Res.LoadAsync<GameObject>("z_0x4e94.seg/prefab/stampyellow.prefab", Token).AsUniTask(true),
                AppCore.Res.LoadAsync<GameObject>("z_0x4e94.seg/prefab/stampgreen.prefab", Token).AsUniTask(true)
            }).SuppressCancellationThrow();
            // The widget may have been disposed while awaiting, so nothing is built in that case.
            if (!IsDisposed)
            {
                _options = new OptionItemObjBaseWidget[4];
                for (var i = 0; i < _options.Length; i++)
                {
                    // Instances start inactive under this transform; the common option bar
                    // receives them below.
                    var obj = UnityEngine.Object.Instantiate(gos.Item2[i].Result, transform);
                    obj.SetActive(false);
                    _options[i] = AddWidget<OptionItemObjBaseWidget>(obj.transform);
                    _options[i].Init();
                }

                _hitTargetName = "虚线";
                // The option bar is opened with these four widgets and told not to manage them
                // automatically; the call is not awaited.
                _ = AppCore.UI.ShowAsync(UIs.WndCommonOptionBar,_options, 1.5f,OptionUsedType.不自动控制);
            }
        }

        public async void GetCharacterEffectReady()
        {
            characterEffectObjsPools = AddWidget<ItemPoolWidget>(BaseView.FindObject("字特效池",transform).transform);
            
            var ce = await AppCore.Res.LoadAsync<GameObject>("_segment#interaction/prefab/charactereffect.prefab",Token);
            if (IsDisposed) return;

            // The effect is instantiated under the pool's first child and set up with the
            // character, blue face and white outline.
            GameObject characterEffectObj = UnityEngine.Object.Instantiate(ce.Result, characterEffectObjsPools.transform.GetChild(0));
            
            CharacterEffectWidget characterEffectWidget = AddWidget<CharacterEffectWidget>(characterEffectObj.transform);
            characterEffectWidget.GetCharacterEffect(character, CharacterEffectType.少位移字);
            characterEffectWidget.SetFaceColor(ColorType.蓝色);
            characterEffectWidget.SetOutLineColor(Color.white);
            
            //切换层级
            ChineseCharacterUtility.ChangeLayer(characterEffectObj.transform,13);
        
            await UniTask.Delay(100, false, PlayerLoopTiming.Update, new CancellationToken()).SuppressCancellationThrow();
        }

        public async void GetStampTexReady()
        {
            var stampTexs = await UniTask.WhenAll(new UniTask<IRes<Texture>>[]
            {
                AppCore.Res.LoadAsync<Texture>("z_0x4e94.seg/texture/redhand.png", Token).AsUniTask(true),
                AppCore.Res.LoadAsync<Texture>("z_0x4e94.seg/texture/bluehand.png", Token).AsUniTask(true),
                AppCore.Res.LoadAsync<Texture>("z_0x4e94.seg/texture/orangehand.png", Token).AsUniTask(true),
                AppCore.Res.LoadAsync<Texture>("z_0x4e94.seg/texture/greenhand.png", Token).AsUniTask(true)
            }).SuppressCancellationThrow();
            if (IsDisposed) return;
            // The array is sized from the result count, four here, and indexed like _options.
            _stampTexes = new Texture[stampTexs.Item2.Length];
            for (var i = 0; i < stampTexs.Item2.Length; i++)
            {
                _stampTexes[i] = stampTexs.Item2[i].Result;
            }
        }
        
        public async void StartInteraction()
        {
            // GetReady waits 0.3s before reading handPointList, so the lists below are filled
            // synchronously before the guide needs them.
            ChineseCharacterUtility.StartCor(RefSObject,GetReady());
            
            handPool = AddWidget<ItemPoolWidget>(BaseView.FindObject("手掌池",transform).transform);
            
            // Child order matters: blank i is paired with hand point i in OptionHitResult, so both
            // parents need children in matching order.
            var hand = BaseView.FindObject("手掌",HandTree.transform).transform;
            for (var i = 0; i < hand.childCount; i++)
            {
                handPointList.Add(hand.GetChild(i));
            }

            var black = BaseView.FindObject("虚线",HandTree.transform).transform;
            for (var i = 0; i < black.childCount; i++)
            {
                blankList.Add(AddWidget<BlankHandItem>(black.GetChild(i)));
            }

            var effectHolder = ShowEffect.GetComponent<EffectHolder>();
            // Loads the show effect under its holder now; ShowTree activates it later.
            EffectManager.LoadAsync(effectHolder.Address, effectHolder.transform);
        }

        public void SetHintAudioKey(string key)
        {
            _hintAudioKey = key;
        }

        public void SetShowEffectAudioKey(string upkey, string showkey)
        {
            _upEffectAudioKey = upkey;
            _showEffectAudioKey = showkey;
        }

        public void MoveCamera()
        {
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point",CameraPoint,0.7f);
        }

        private IEnumerator GetReady()
        {
            AppCore.Facade.SendNotification("interactionstepcmds_show_common_option_bar");
            // Gives the option bar time to appear before its first option's position is read.
            yield return Coro.Wait(0.3f);
            _optionPos = _options[0].transform.position;
            ShowGuide();
        }

        /// <summary>
        /// 展示选项引导
        /// </summary>
        private void ShowGuide()
        {
            if (_isTV)
            {
                return;
            }
            
            if (!_isShowingGuide)
            {
                var optionPos = _optionPos;
                // Projects the hand point from scene world space to screen, then back into UI
                // world space, so the guide ends over that hand on the UI layer.
                var bp = _uiCam.ScreenToWorldPoint(_sceneCam.WorldToScreenPoint(handPointList[guideHandPointIndex].position));
                
                AppCore.Facade.SendNotification("guidecmds_show_drag_guide",optionPos,bp,true);

                _isShowingGuide = true;
            }

            AppCore.Facade.SendNotification("interactionstepcmds_start_hint_common_option",0);
        }
        
        private void HideGuide()
        {
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            _isShowingGuide = false;
        }

        /// <summary>
        /// 选择某个选项
        /// </summary>
        /// <param name="index"></param>
        public void OnSelect(int index)
        {
            // Hides the guide as soon as a stamp is picked up.
            HideGuide();
            
            // When all stamps are done the confirm hint stops. Otherwise every unstamped blank
            // shines, and option hinting stops once at least one blank has been stamped.
            if (0 >= targetStampCount)
            {
                AppCore.Facade.SendNotification("interactionstepcmds_stop_hint_confirm_button");
            }else
            {
                for (var i = 0; i < blankList.Count; i++)
                {
                    if (!blankList[i].isStamped)
                    {
                        blankList[i].Shine();
                    }
                }
                
                if (targetStampCount < blankList.Count)
                {
                    AppCore.Facade.SendNotification("interactionstepcmds_stop_hint_common_option");
                }
            }

            // Tilts the picked option into the stamp pose while it is dragged.
            _options[index].transform.localEulerAngles = _stampRot;
        }

        /// <summary>
        /// 放置选项的操作
        /// </summary>
        /// <param name="screenP"></param>
        /// <param name="index"></param>
        public void OnDrop(Vector2 screenP, int index)
        {
            // After a drop: if everything is stamped the confirm button is hinted; before any
            // stamp option 0 is hinted specifically, and after that hinting restarts without an
            // index.
            if (0 >= targetStampCount)
            {
                AppCore.Facade.SendNotification("interactionstepcmds_hint_confirm_button");
            }else
            {
                if (targetStampCount == blankList.Count)
                {
                    AppCore.Facade.SendNotification("interactionstepcmds_start_hint_common_option", 0);
                }
                else
                {
                    AppCore.Facade.SendNotification("interactionstepcmds_start_hint_common_option");
                }
            }
            
            // Blank shining started in OnSelect is always cleared here, whatever the drop result.
            for (var i = 0; i < blankList.Count; i++)
            {
                blankList[i].StopShine();
            }
        }

        /// <summary>
        /// 放置选项完成后在该方法中检查
        /// </summary>
        /// <param name="screenP"></param>
        /// <param name="index"></param>
        public void CheckHit(Vector2 screenP, int index)
        {
            // On TV each drop goes to the next blank in list order with a move to that blank; once
            // _hitBlankIndex reaches the list length further drops do nothing here.
            if (_isTV)
            {
                if (_hitBlankIndex < blankList.Count)
                {
                    OptionHitResult(index, blankList[_hitBlankIndex].transform,true);
                    _hitBlankIndex++;
                }
            }
            else
            {
                bool isHit = false;
                
                _ray = _sceneCam.ScreenPointToRay(screenP);
                var hitCount = Physics.RaycastNonAlloc(_ray,_hits,100f);
                if (hitCount > 0)
                {
                    for (int i = 0; i < hitCount; i++)
                    {
                        // The first buffered hit whose name equals _hitTargetName is used; other
                        // colliders along the ray are skipped.
                        if (null!=_hits[i].transform && _hits[i].transform.name.Equals(_hitTargetName))
                        {
                            OptionHitResult(index, _hits[i].transform);
                            isHit = true;
                            break;
                        }
                    }
                }

                // A drop that hits nothing named like the target sends the option back with a
                // shake.
                if (!isHit)
                {
                    OptionBack(index);
                }
            }
        }

        private void OptionBack(int index)
        {
            AppCore.Facade.SendNotification("interactionstepcmds_common_option_move_back",index,OptionUsedType.摇晃并移回选项栏);

            // The guide is only re-shown while nothing is stamped. For option 0 the check repeats
            // after 0.3s, so a stamp landing in that gap suppresses it.
            if (targetStampCount == blankList.Count)
            {
                if (0 == index)
                {
                    ChineseCharacterUtility.Invoke(RefSObject,0.3f,()=>
                    {
                        if(targetStampCount == blankList.Count)
                            ShowGuide();    
                    });
                }
                else
                {
                    ShowGuide();
                }
            }
        }

        /// <summary>
        /// Applies a stamp on hitBlank; a transform that is not one of blankList's entries is
        /// treated as a miss.
        /// </summary>
        private void OptionHitResult(int index, Transform hitBlank,bool isNeedGotoBlank = false)
        {
            var opt = _options[index];
            BlankHandItem blank = null;
            for (var i = 0; i < blankList.Count; i++)
            {
                if (blankList[i].transform == hitBlank)
                {
                    blank = blankList[i];
                    break;
                }
            }

            if (null == blank)
            {
                OptionBack(index);
                return;
            }
            
            //盖章
            Sound.Play("z_0x4e94.seg/audio/sound/sfxcgxzwu01801.ogg", false);
            
            // Pairs the blank with the hand point of the same index; for example blank 2 stamps at
            // handPointList[2].
            var point = handPointList[blankList.FindIndex(item => item == blank)];
            
            //这里用遍历池来做了
            var cEffectItem = characterEffectObjsPools.GetItemByType<CharacterPooItemSetWidget>();
            cEffectItem.InitCharacterEffect(character,GetColor(index));
            var obj = cEffectItem.gameObject;
            obj.SetActive(false);

            obj.transform.position = point.position;
            
            // The voice is picked by the count before decrementing: the first of five stamps plays
            // vxzwu004, the last (count 1) plays vxzwu008 and reveals the effect. Restamping an
            // already stamped blank plays no voice.
            if (!blank.isStamped)
            {
                switch (targetStampCount)
                {
                    case 1:
                        obj.SetActive(true);
                        Voice.Play("z_0x4e94.seg/audio/voice/vxzwu008.ogg");
                        break; 
                    case 2:
                        Voice.Play("z_0x4e94.seg/audio/voice/vxzwu007.ogg");
                        break; 
                    case 3:
                        Voice.Play("z_0x4e94.seg/audio/voice/vxzwu006.ogg");
                        break; 
                    case 4:
                        Voice.Play("z_0x4e94.seg/audio/voice/vxzwu005.ogg");
                        break;
                    case 5:
                        Voice.Play("z_0x4e94.seg/audio/voice/vxzwu004.ogg");
                        break;
                }
            }
            
            WaitToFireAciton(1.5f, () =>
            {
                cEffectItem.Recycle();
            });
            
            AppCore.Facade.SendNotification("interactionstepcmds_disable_common_options");

            // Linked to the option object so the sequence is killed with it.
            var seq = DOTween.Sequence().SetLink(opt.gameObject);
            if (isNeedGotoBlank)
            {
                // Used on the TV path: the blank's scene position is projected into UI world
                // space, keeping the option's own z, so the option flies to the blank before
                // stamping.
                var pos = _uiCam.ScreenToWorldPoint(_sceneCam.WorldToScreenPoint(blank.transform.position));
                pos.z = opt.transform.position.z;
                seq.Append(opt.transform.DOMove(pos,0.3f));
            }
            // A quick punch, scaling up to 1.8 and back to 1, then the stamp is applied at the end
            // of the punch.
            seq
                .Append(opt.transform.DOScale(1.8f, 0.15f).SetEase(Ease.Linear))
                .Append(opt.transform.DOScale(1, 0.08f).SetEase(Ease.OutFlash))
                .AppendCallback(() =>
                {
                    // A restamp recycles the old hand and shows a new one in the new colour
                    // without changing the count; a first stamp lowers the count and hides the
                    // dashed line.
                    var hand = handPool.GetItemByType<HandItem>();
                    if (blank.isStamped)
                    {
                        blank.hand.Recycle();
                    }
                    else
                    {
                        // On the first stamp, general option hinting starts before the count
                        // drops.
                        if (targetStampCount == blankList.Count)
                        {
                            AppCore.Facade.SendNotification("interactionstepcmds_start_hint_common_option");
                        }
                        targetStampCount -= 1;
                        blank.isStamped = true;
                        blank.BlankLine.SetActive(false);
                    }
                            
                    hand.SetColor(_stampTexes[index]);
                    hand.SetPoint(point);

                    blank.hand = hand;

                    // The last stamp starts the tree display; the _isTreeShowing guard covers a
                    // later confirm click.
                    if (0 >= targetStampCount)
                    {
                        ChineseCharacterUtility.StartCor(RefSObject,ShowTree());
                    }
                }).Append(opt.transform.DOScaleY(1,0.08f).SetEase(Ease.Linear).SetLink(gameObject)).AppendCallback(() =>
                {
                    // Returns the option to the bar after the stamp animation.
                    AppCore.Facade.SendNotification("interactionstepcmds_common_option_move_back",index);
                });
        }

        /// <summary>
        /// Matches the load order of options and textures; any other index falls back to red.
        /// </summary>
        private ColorType GetColor(int index)
        {
            switch (index)
            {
                case 0:
                    return ColorType.红色;
                case 1:
                    return ColorType.蓝色;
                case 2:
                    return ColorType.橙色;
                case 3:
                    return ColorType.绿色;
                default:
                    return ColorType.红色;
            }
        }


        public void OnOptionHinted()
        {
            Voice.Play("z_0x4e94.seg/audio/voice/vxzwu002.ogg");
        }
        
        public void OnClickConfirm()
        {
            AppCore.Facade.SendNotification("interactionstepcmds_hide_confirm_button");
            AppCore.Facade.SendNotification("interactionstepcmds_hide_common_option_bar");
            ChineseCharacterUtility.StartCor(RefSObject,ShowTree());
        }
        
        /// <summary>
        /// Timeline of about 2s: wait 0.3s, hide the bar, wait 0.7s, switch cameras and fly to the
        /// show point, wait 0.5s, move and rotate the tree over 0.5s, wait 0.5s, then show the
        /// effect and finish.
        /// </summary>
        private IEnumerator ShowTree()
        {
            if (_isTreeShowing)
            {
                yield break;
            }
            _isTreeShowing = true;
            yield return Coro.Wait(0.3f);
            
            AppCore.Facade.SendNotification("interactionstepcmds_hide_common_option_bar");
            
            yield return Coro.Wait(0.7f);
            
            AppCore.Facade.SendNotification("scenecameracmds_disable_up_ui_camera");
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", ShowCameraPoint, 0.5f);

            yield return Coro.Wait(0.5f);

            HandTree.DOMove(ShowPoint.position, 0.5f).SetLink(HandTree.gameObject);
            HandTree.DORotate(ShowPoint.eulerAngles, 0.5f).SetLink(HandTree.gameObject);

            // The shadow is shown only when enabled by the flag and the object exists.
            if (isShowShadow && null != ShowShadowObj)
            {
                ShowShadowObj.transform.GetChild(0).GetComponent<Renderer>().material.renderQueue = 3001;
                ShowShadowObj.SetActive(true);    
            }

            yield return Coro.Wait(0.5f);
            
            ShowEffect.SetActive(true);
            Sound.Play("z_0x4e94.seg/audio/sound/sfxcgxzwu01802.ogg", false);
            
            Finish();
        }


        //完成时的回调
        private void Finish()
        {
            AppCore.UI.Close(UIs.WndCommonOptionBar);
            _finish();
        }

        //需要关闭树的情境 用来做展示测试时关闭树使用
        public void HideTree()
        {
            HandTree.gameObject.SetActive(false);
            if (null != ShowShadowObj)
            {
                ShowShadowObj.SetActive(false);
            }
            ShowEffect.SetActive(false);
        }
        
        /// <summary>
        /// Runs ac after d seconds on a coroutine owned by RefSObject.
        /// </summary>
        private ILRSCoroutine.CoroutineID WaitToFireAciton(float d, Action ac)
        {
            return ChineseCharacterUtility.StartCor(RefSObject, WaitToActon(d, ac));
        }

        private IEnumerator WaitToActon(float d, Action ac)
        {
            yield return Coro.Wait(d);
            ac?.Invoke();
        }

        /// <summary>
        /// Disposal also restores the camera state and closes both the option bar and confirm
        /// windows, so leaving mid-interaction removes its UI.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            AppCore.Facade.SendNotification("scenecameracmds_disable_up_ui_camera");
            AppCore.UI.Close(UIs.WndCommonOptionBar);
            AppCore.UI.Close(UIs.WndConfirmMark);
        }
    }
}
