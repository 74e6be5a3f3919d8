/*
 * Runs one draggable bath tool (hair dryer, brush or towel) in the homeland bathroom: it loads the
 * tool model, and a flower price tag for flower-priced tools, then answers the pointer events of
 * HlHouseToolBaseWidget. InitToolData must finish first, because it creates _dragTrans and records
 * the rest pose of _rotateTrans that the drag methods use later. ClickDown and BeginDrag let the
 * tool move only if it is unlocked or, when flower-priced, if GameProxy reports enough flowers.
 * OnDragAction raycasts on each drag frame to start or stop the tool's effect, animation and loop
 * sound, and EndDrag and ClickUp send the tool back to rest through RemoveDragState. The
 * _isEffectPlaying and _isPlayLoopSound flags make repeated per-frame start and stop calls run
 * only once.
 */
using static Hotfix.AppCore;
using static Hotfix.Audio;
using App.Main;
using TMPro;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using static XPI.Aud;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHouseBathWashToolWidget : HlHouseToolBaseWidget
    {
        /// <summary>道具类型</summary>
        public BathLittleToolType toolType;
        /// <summary>获取方式</summary>
        private ToolGetType _getType;
        /// <summary>价格(如果是小红花解锁)</summary>
        private int _price;
        /// <summary>是否锁住</summary>
        private bool _isLock;
        /// <summary>是否是刚刚解锁的</summary>
        private bool _isNewGet;
        
        /// <summary>可转动部分</summary>
        private Transform _rotateTrans;
        /// <summary>当前局部坐标</summary>
        private Vector3 _oriLocalPos;
        /// <summary>拖拽中局部坐标</summary>
        private Vector3 _dragLocalPos;
        /// <summary>当前局部角度</summary>
        private Vector3 _orilocalEulerAngles;
        /// <summary>拖拽中局部角度</summary>
        private Vector3 _draglocalEulerAngles;

        /// <summary>是否正在播放效果</summary>
        private bool _isEffectPlaying;
        /// <summary>价格标签花朵奖杯节点</summary>
        private Transform _flowerBarTrans;
        /// <summary>花朵条原始角度</summary>
        private Vector3 _oriFlowerBarTransLocalEangle;
        /// <summary>阴影</summary>
        private GameObject _shadow;
        /// <summary>射线投射点</summary>
        private Transform _rayPoint;

        /// <summary>
        /// Each is looked up by PlayEffect or StopEffect on first use and then cached; only the
        /// fields for the current toolType are ever filled.
        /// </summary>
        private GameObject _chuiFengJiEffect;
        private Animator _maoShuaAnima;
        private Animator _maoJinAnima;
        private GameObject _maoJinEffect;
        
        /// <summary>是否正在播放循环音效</summary>
        private bool _isPlayLoopSound;
        /// <summary>循环音效组件</summary>
        private IAudioPlaybackInfo _loopInfo;

        /// <summary>价格</summary>
        public int Price => _price;
        /// <summary>是否是新解锁的</summary>
        public bool IsNewGet => _isNewGet;

        /// <summary>
        /// Only hands the root transform to the base widget; there is no model, price tag or input
        /// setup until InitToolData runs.
        /// </summary>
        protected HlHouseBathWashToolWidget(Transform transform) : base(transform)
        {
        }
        
        /// <summary>
        /// Stores the settings and builds the visuals along one of three paths: flower-priced tools
        /// load a price tag and then the model, locked tools of other kinds are only hidden, and
        /// unlocked tools load the model, hidden for now if it was just unlocked. Input limits,
        /// input name and the rest pose are set only when a path reaches the end, so a failed tag
        /// load, a disposed widget or a locked tool leaves _rotateTrans unset.
        /// </summary>
        public async UniTask InitToolData(BathLittleToolType type, ToolGetType getType, int price, bool isLock, bool isNew)
        {
            toolType = type;
            _getType = getType;
            _isLock = isLock;
            _isNewGet = isNew;
            _price = price;

            // Flower-priced tools take this branch whether or not isLock is set.
            if (_getType == ToolGetType.小红花解锁)
            {
                var temp = await AppCore.Res.LoadAsync<GameObject>("_segment#homeland/prefab/道具价格标签.prefab", Token);
                if (temp.IsLoaded && !IsDisposed)
                {
                    // The tag goes under the "价格标签节点" child with an identity local transform, so
                    // the rest angle recorded next is zero, and ShakeFlowerBar restores it after
                    // each shake.
                    _flowerBarTrans = Object.Instantiate(temp.Result, BaseView.FindObject("价格标签节点", transform).transform).transform;
                    _flowerBarTrans.localPosition = Vector3.zero;
                    _flowerBarTrans.localEulerAngles = Vector3.zero;
                    _flowerBarTrans.localScale = Vector3.one;
                    _oriFlowerBarTransLocalEangle = _flowerBarTrans.localEulerAngles;
                    
                    // SuppressCancellationThrow keeps a cancelled load from throwing, so the
                    // IsDisposed check after it is what halts setup on a widget that was torn down
                    // during the await.
                    await GenerateTool().SuppressCancellationThrow();
                    if (IsDisposed) return;
                    // GetComponentInChildren returns the first TMP_Text found under the widget, so
                    // the price label has to be the first text component in the hierarchy.
                    transform.GetComponentInChildren<TMP_Text>().text = price.ToString();
                    
                    CheckFlowerIsEnough(_price);
                }
                else
                {
                    return;
                }
            }
            else if (isLock)
            {
                // A locked tool that is not flower-priced is hidden and gets no model, so none of
                // the drag setup below applies to it.
                gameObject.SetActive(false);
                return;
            }
            else
            {
                if (_isNewGet)
                {
                    if (_getType == ToolGetType.挑战塔解锁)
                    {
                        gameObject.SetActive(false);
                    }
                    await GenerateTool().SuppressCancellationThrow();
                    if (IsDisposed) return;
                    // The model is hidden right after creation so ShowNew can reveal it together
                    // with the unlock effect.
                    _dragTrans.gameObject.SetActive(false);
                }
                else
                {
                    await GenerateTool().SuppressCancellationThrow();
                    if (IsDisposed) return;
                }
            }
            
            InitNormalData();
            SetInputLimit(HouseLimitAreaType.卫生间限制区);
            _inputControl.ResetInputName(transform.name);
            // The rotating part has to be the first child of the first child of the model root, or
            // GetChild throws.
            _rotateTrans = _dragTrans.GetChild(0).GetChild(0);
            // Rest pose captured once here; RemoveDragState tweens _rotateTrans back to these
            // values after every drag.
            _oriLocalPos = _rotateTrans.localPosition;
            _orilocalEulerAngles = _rotateTrans.localEulerAngles;
            // Fixed offset stored in a base-class field for the inherited drag handling.
            _dragOffset = new Vector3(-0.1f, 0.1f, 0);
        }

        /// <summary>
        /// After the base recolor, the same color goes through a MaterialPropertyBlock's "_Color"
        /// to the dryer or towel mesh and to the price tag; the brush gets only the base behavior.
        /// The tag path relies on the "(Clone)" name that Instantiate gives the copy.
        /// </summary>
        protected override void ChangeColor(Color color)
        {
            base.ChangeColor(color);
            MaterialPropertyBlock mpb = new MaterialPropertyBlock();
            mpb.SetColor("_Color", color);
            switch(toolType)
            {
                case BathLittleToolType.洗澡区_洗澡道具_吹风机:
                    BaseView.FindObject("洗澡区_洗澡道具_吹风机/汉字主版本-精灵之家-洗澡区-吹风机",transform).GetComponent<MeshRenderer>().SetPropertyBlock(mpb);
                    BaseView.FindObject("价格标签节点/道具价格标签(Clone)",transform).GetComponent<MeshRenderer>().SetPropertyBlock(mpb);
                    break;
                case BathLittleToolType.洗澡区_洗澡道具_毛巾:
                    BaseView.FindObject("洗澡区_洗澡道具_毛巾/道具节点/汉字@毛巾_精灵之家_NOani_0/毛巾",transform).GetComponent<SkinnedMeshRenderer>().SetPropertyBlock(mpb);
                    BaseView.FindObject("价格标签节点/道具价格标签(Clone)",transform).GetComponent<MeshRenderer>().SetPropertyBlock(mpb);
                    break;
            }
        }
        
        /// <summary>
        /// 生成主体
        /// </summary>
        private async UniTask GenerateTool()
        {
            // The prefab path is built from the enum name, so each BathLittleToolType value needs
            // a prefab of that exact name under the 浴室 folder.
            var temp = await AppCore.Res.LoadAsync<GameObject>($"homelandspritehouse.seg/prefab/浴室/{toolType}.prefab", Token);
            if (temp != null && !IsDisposed)
            {
                _dragTrans = Object.Instantiate(temp.Result, transform).transform;
                // Renamed to the enum name so the FindObject paths used in this class, which all
                // begin with that name, resolve instead of hitting "(Clone)".
                _dragTrans.name = toolType.ToString();

                switch (toolType)
                {
                    case BathLittleToolType.洗澡区_洗澡道具_吹风机:
                        _shadow = BaseView.FindObject("洗澡区_洗澡道具_吹风机/投影", transform);
                        _rayPoint = BaseView.FindObject("洗澡区_洗澡道具_吹风机/汉字主版本-精灵之家-洗澡区-吹风机/射线投射点", transform).transform;
                        break;
                    case BathLittleToolType.洗澡区_洗澡道具_毛刷:
                        _shadow = BaseView.FindObject("洗澡区_洗澡道具_毛刷/投影", transform);
                        // Drag pose for the brush: BeginDrag applies this position and these
                        // angles to _rotateTrans, and RemoveDragState tweens back to the rest
                        // pose.
                        _dragLocalPos = new Vector3(0f, -0.107f, 0f);
                        _draglocalEulerAngles = new Vector3(-150f, -155f, 190f);
                        break;
                    case BathLittleToolType.洗澡区_洗澡道具_毛巾: 
                        _shadow = BaseView.FindObject("洗澡区_洗澡道具_毛巾/投影", transform);
                        break;
                }
            }
        }

        /// <summary>
        /// Starts a real drag. A flower-priced tool with too few flowers cancels instead: it scales
        /// back from the 1.1 press size, shakes the price tag, plays the not-enough prompt, and
        /// leaves _isDraging false so EndDrag passes the event to the base.
        /// </summary>
        protected override void BeginDrag(PointerEventData data)
        {
            if (!CheckIsCanInteractive()) return;
            
            if (_getType == ToolGetType.小红花解锁)
            {
                if (AppCore.Facade.GetProxy<GameProxy>("GameProxy").HlCheckFlowerIsEnough(_price))
                {
                    _isDraging = true;
                }
                else
                {
                    _isClicking = false;
                    _dragTrans.DOKill();
                    _dragTrans.DOScale(_oriScale, 0.125f).SetLink(_dragTrans.gameObject);
                    ShakeFlowerBar();
                    AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").ReadFlowerNotEnoughTool(true);
                    return;
                }
            }
            else
            {
                if (_isLock) return;
                _isDraging = true;
            }

            // If ClickDown already set the drag state, only the click flag is cleared; a drag that
            // starts without it sets the state here.
            if (!_isClicking) SetDragState();
            else _isClicking = false;

            HouseProxy.SendInteractive(toolType.ToString(),false);
            ReadToolName(toolType.ToString());
            if(toolType == BathLittleToolType.洗澡区_洗澡道具_毛刷)
            {
                _rotateTrans.localEulerAngles = _draglocalEulerAngles;
                _rotateTrans.localPosition = _dragLocalPos;
            }
            else if (toolType == BathLittleToolType.洗澡区_洗澡道具_毛巾)
            {
                _rotateTrans.localEulerAngles = _draglocalEulerAngles;
                _rotateTrans.localPosition = _dragLocalPos;
            }

            // The shadow stays hidden while the tool is held and comes back only when the return
            // tween in RemoveDragState completes.
            _shadow.SetActive(false);
        }
        
        /// <summary>
        /// After the base moves the tool, casts a ray from the pointer through every collider and
        /// picks the effect by tool type; hits count as sprites when the collider name contains
        /// "场景精灵检测".
        /// </summary>
        protected override void OnDragAction(Vector3 pos)
        {
            if (!_isCanDrag) return;
            base.OnDragAction(pos);
            switch(toolType)
            {
                case BathLittleToolType.洗澡区_洗澡道具_吹风机:
                    // The dryer's ray starts 100 pixels right of and 100 pixels above the pointer,
                    // and its effect plays on every drag frame whether or not anything is hit.
                    _ray = _mainCamera.ScreenPointToRay(pos + new Vector3(100,100,0));
                    _hits = Physics.RaycastAll(_ray);
                    
                    PlayEffect();
                    for (int l = 0; l < _hits.Length; l++)
                    {
                        if (_hits[l].transform.name.Contains("场景精灵检测"))
                        {
                            // The first hit on a sprite that is already in the dryer state ends
                            // the scan, so later hits in this frame are skipped.
                            if (HouseProxy.CheckIsChuiFengSprite(_hits[l].transform.name))
                            {
                                return;
                            }
                            HouseProxy.HideTargetEffect(_hits[l].transform.name);
                            // Any other sprite hit has its target effect hidden and is put into
                            // the dryer state by a notification that carries its collider name.
                            AppCore.Facade.SendNotification("hlhousespritecmds_set_chui_feng_state", _hits[l].transform.name);
                        }
                    }
                    break;
                case BathLittleToolType.洗澡区_洗澡道具_毛巾:
                    _ray = _mainCamera.ScreenPointToRay(pos);
                    _hits = Physics.RaycastAll(_ray);

                    for (int l = 0; l < _hits.Length; l++)
                    {
                        if (_hits[l].transform.name.Contains("场景精灵检测"))
                        {
                            // The towel works only on sprites in the tub or in the temporary tub
                            // form. Because RemoveDragState locks flower-priced tools again when
                            // they come to rest, the price is sent for deduction once in each drag
                            // that reaches such a sprite.
                            if (HouseProxy.CheckHasTargetTubSpriteSprite(_hits[l].transform.name))
                            {
                                PlayEffect();
                                if (_isLock)
                                {
                                    AppCore.Facade.SendNotification("homelandcmds_reduce_flower_title_flower_count", _price);
                                    _isLock = false;
                                    _flowerBarTrans.gameObject.SetActive(false); 
                                }
                                return;
                            }
                            else if (HouseProxy.CheckIsTempFormTubSpriteContain(_hits[l].transform.name))
                            {
                                PlayEffect();
                                if (_isLock)
                                {
                                    AppCore.Facade.SendNotification("homelandcmds_reduce_flower_title_flower_count", _price);
                                    _isLock = false;
                                    _flowerBarTrans.gameObject.SetActive(false); 
                                }
                                return;
                            }
                        }
                    }
                    
                    // No hit qualified in this frame, so the effect and sound stop until a sprite
                    // is reached again.
                    StopEffect();
                    break;
                case BathLittleToolType.洗澡区_洗澡道具_毛刷:
                    _ray = _mainCamera.ScreenPointToRay(pos);
                    _hits = Physics.RaycastAll(_ray);
                    
                    for (int l = 0; l < _hits.Length; l++)
                    {
                        if (_hits[l].transform.name.Contains("场景精灵检测"))
                        {
                            // The brush plays on any sprite hit, with no tub check.
                            PlayEffect();
                            return;
                        }
                    }
                    StopEffect();
                    break;
            }
        }

        /// <summary>
        /// A drag this widget accepted ends here with the effect stopped and the tool sent back;
        /// any other drag goes to the base handler.
        /// </summary>
        protected override void EndDrag(PointerEventData data)
        {
            if (_isDraging)
            {
                _isDraging = false;
                StopEffect();
                RemoveDragState();
                return;
            }
            base.EndDrag(data);
        }

        /// <summary>
        /// Press feedback: allowed tools enter the drag state at once, while a flower-priced tool
        /// with too few flowers only grows to 1.1 times its size, which ClickUp or BeginDrag scales
        /// back.
        /// </summary>
        protected override void ClickDown(PointerEventData data)
        {
            if (!CheckIsCanInteractive()) return;
            
            _isClicking = true;
            
            if (_getType == ToolGetType.小红花解锁)
            {
                if (AppCore.Facade.GetProxy<GameProxy>("GameProxy").HlCheckFlowerIsEnough(_price))
                {
                    SetDragState();
                }
                else
                {
                    _dragTrans.DOKill();
                    _dragTrans.DOScale(_oriScale * 1.1f, 0.125f).SetLink(_dragTrans.gameObject);
                }
            }
            else
            {
                if (_isLock) return;
                SetDragState();
            }
        }

        /// <summary>
        /// Over _removeTime, tweens the model root back to the origin and _rotateTrans back to its
        /// rest pose. The box collider is off during the return and comes back on in OnComplete
        /// together with the shadow. SetLink ties each tween to its object so a destroyed object
        /// does not leave a tween running.
        /// </summary>
        protected override void RemoveDragState(bool isSuccess = false)
        {
            base.RemoveDragState(isSuccess);
            _dragTrans.DOKill();
            _dragTrans.DOScale(_oriScale, 0.125f).SetLink(_dragTrans.gameObject);
            CloseBoxCollider();
            _rotateTrans.DOLocalMove(_oriLocalPos, _removeTime,false).SetLink(_rotateTrans.gameObject);
            _rotateTrans.DOLocalRotate(_orilocalEulerAngles, _removeTime, RotateMode.Fast).SetLink(_rotateTrans.gameObject);
            _dragTrans.DOLocalMove(Vector3.zero, _removeTime,false).OnComplete(() =>
                {
                    _shadow.SetActive(true);
                    OpenBoxCollider();
                    // A flower-priced tool locks again and shows its tag each time it returns, and
                    // the flower check runs again on the current count.
                    if (_getType == ToolGetType.小红花解锁)
                    {
                        _isLock = true;
                        _flowerBarTrans.gameObject.SetActive(true);
                        CheckFlowerIsEnough(_price);
                    }
                }).SetLink(_dragTrans.gameObject);
        }
        
        /// <summary>
        /// Acts only on a click that did not become a drag, since BeginDrag clears _isClicking;
        /// flower-priced tools without enough flowers undo the press and prompt instead of running
        /// the return tween.
        /// </summary>
        protected override void ClickUp(PointerEventData data)
        {
            if(!_isClicking) return;
            _isClicking = false;
            if (_getType == ToolGetType.小红花解锁)
            {
                if (!AppCore.Facade.GetProxy<GameProxy>("GameProxy").HlCheckFlowerIsEnough(_price))
                {
                    _dragTrans.DOKill();
                    _dragTrans.DOScale(_oriScale, 0.125f).SetLink(_dragTrans.gameObject);
                    // Resets the drag root to zero, as RemoveDragState does.
                    _dragTrans.localPosition = Vector3.zero;
                    AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").ReadFlowerNotEnoughTool(true);
                    return;
                }
            }
            else if (_isLock) return;
            RemoveDragState();
        }
        
        /// <summary>
        /// 抖动花朵条
        /// </summary>
        private void ShakeFlowerBar()
        {
            // DOKill(true) finishes any running shake first so shakes do not stack; a 0.25 second
            // shake with strength 40 can stop off-angle, so OnComplete puts the recorded rest
            // angle back.
            if (_flowerBarTrans != null)
            {
                _flowerBarTrans.DOKill(true);
                _flowerBarTrans.DOShakeRotation(0.25f, 40, 10, 90, true).SetLink(_flowerBarTrans.gameObject)
                    .OnComplete(() =>
                    {
                        _flowerBarTrans.localEulerAngles = _oriFlowerBarTransLocalEangle;
                    });
            }
        }

        /// <summary>
        /// The _isEffectPlaying flag lets OnDragAction call this on every frame while only the
        /// first call does the work: it finds and caches the effect holder or animator, shows the
        /// holder, sets the "播放" animator bool, starts the loop sound and then calls SetDragLayer.
        /// </summary>
        private void PlayEffect()
        {
            if(_isEffectPlaying) return;
            
            _isEffectPlaying = true;
            switch(toolType)
            {
                case BathLittleToolType.洗澡区_洗澡道具_吹风机:
                    if (_chuiFengJiEffect == null)
                    {
                        _chuiFengJiEffect = BaseView.FindObject("洗澡区_洗澡道具_吹风机/汉字主版本-精灵之家-洗澡区-吹风机/吹风机吹风特效_Holder", transform);
                        EffectManager.ShowHolders("吹风机吹风特效_Holder", _chuiFengJiEffect);
                    }
                    _chuiFengJiEffect.SetActive(true);
                    PlayLoopSound("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01025.ogg");
                    break;
                case BathLittleToolType.洗澡区_洗澡道具_毛刷:
                    if (_maoShuaAnima == null)
                    {
                        _maoShuaAnima = BaseView.FindObject("洗澡区_洗澡道具_毛刷/道具节点/汉字@毛刷_精灵之家_NOani_0", transform).GetComponent<Animator>();
                    }
                    _maoShuaAnima.SetBool("播放",true);
                    PlayLoopSound("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01027.ogg");
                    break;
                case BathLittleToolType.洗澡区_洗澡道具_毛巾:
                    if (_maoJinEffect == null)
                    {
                        _maoJinEffect = BaseView.FindObject("洗澡区_洗澡道具_毛巾/毛巾擦干特效_Holder", transform);
                        EffectManager.ShowHolders("毛巾擦干特效_Holder", _maoJinEffect);
                        _maoJinAnima = BaseView.FindObject("洗澡区_洗澡道具_毛巾/道具节点/汉字@毛巾_精灵之家_NOani_0", transform).GetComponent<Animator>();
                    }
                    _maoJinEffect.SetActive(true);
                    _maoJinAnima.SetBool("播放",true);
                    PlayLoopSound("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01028.ogg");
                    break;
            }
            SetDragLayer();
        }

        /// <summary>
        /// 播放循环音效
        /// </summary>
        private void PlayLoopSound(string key)
        {
            // The first call creates a looping playback with Sound.Play; later calls resume that
            // same _loopInfo with Play(0).
            if(_isPlayLoopSound) return;
            _isPlayLoopSound = true;
            if (_loopInfo == null)
            {
                // 播放音效
                _loopInfo = Sound.Play(key, true);
            }
            else
            {
                _loopInfo.Play(0);
            }
        }

        /// <summary>
        /// 停止循环音效
        /// </summary>
        private void StopLoopSound()
        {
            // Pausing keeps _loopInfo, so the next PlayLoopSound resumes it instead of creating
            // another playback.
            if(!_isPlayLoopSound || _loopInfo == null) return;
            _isPlayLoopSound = false;
            // 暂停音效
            _loopInfo.Pause(false);
        }

        private void StopEffect()
        {
            // The sound stops before the effect flag is checked, so it is silenced even when no
            // effect is marked as playing.
            StopLoopSound();
            if (!_isEffectPlaying) return;
            _isEffectPlaying = false;
            switch(toolType)
            {
                case BathLittleToolType.洗澡区_洗澡道具_吹风机:
                    // The lookup is repeated here so StopEffect works even if PlayEffect never ran
                    // for this tool.
                    if (_chuiFengJiEffect == null)
                    {
                        _chuiFengJiEffect = BaseView.FindObject("洗澡区_洗澡道具_吹风机/汉字主版本-精灵之家-洗澡区-吹风机/吹风机吹风特效_Holder", transform);
                        EffectManager.ShowHolders("吹风机吹风特效_Holder", _chuiFengJiEffect);
                    }
                    _chuiFengJiEffect.SetActive(false);
                    break;
                case BathLittleToolType.洗澡区_洗澡道具_毛刷:
                    if (_maoShuaAnima == null)
                    {
                        _maoShuaAnima = BaseView.FindObject("洗澡区_洗澡道具_毛刷/道具节点/汉字@毛刷_精灵之家_NOani_0", transform).GetComponent<Animator>();
                    }
                    _maoShuaAnima.SetBool("播放",false);
                    break;
                case BathLittleToolType.洗澡区_洗澡道具_毛巾:
                    if (_maoJinEffect == null)
                    {
                        _maoJinEffect = BaseView.FindObject("洗澡区_洗澡道具_毛巾/毛巾擦干特效_Holder", transform);
                        EffectManager.ShowHolders("毛巾擦干特效_Holder", _maoJinEffect);
                        _maoJinAnima = BaseView.FindObject("洗澡区_洗澡道具_毛巾/道具节点/汉字@毛巾_精灵之家_NOani_0", transform).GetComponent<Animator>();
                    }
                    _maoJinEffect.SetActive(false);
                    _maoJinAnima.SetBool("播放",false);
                    break;
            }
        }
        
        /// <summary>
        /// Returns 1 for a tool that was just unlocked and 0 for any other.
        /// </summary>
        public float GetNewShowTime()
        {
            if (_isNewGet) return 1f;
            return 0;
        }

        public void ShowNewEffect()
        {
            // The unlock effect is placed half a unit below the model; an id of -1 means none was
            // shown, so no hide is scheduled.
            var _id = AppCore.Facade.GetProxy<HlHouseProxy>("HlHouseProxy").ShowNewUnlockEffect(_dragTrans.position + Vector3.down * 0.5f, 1f);
            if (_id == -1) return;
            
            // Scene timer that hides the effect 1.5 seconds later using the id returned above.
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                AppCore.Facade.GetProxy<HlHouseProxy>("HlHouseProxy").HideNewUnlockEffect(_id);
            }, 1.5f, true);
        }
        
        public void ShowNew()
        {
            // Does nothing unless the tool was just unlocked; it plays the effect, then 0.1
            // seconds later shows the widget (for challenge tower unlocks) and the model that
            // InitToolData hid.
            if (_isNewGet)
            {
                ShowNewEffect();
                SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
                {
                    if (_getType == ToolGetType.挑战塔解锁)
                    {
                        gameObject.SetActive(true);
                    }
                    _dragTrans.gameObject.SetActive(true);
                }, 0.1f, true);                
            }
        }
    }
}
