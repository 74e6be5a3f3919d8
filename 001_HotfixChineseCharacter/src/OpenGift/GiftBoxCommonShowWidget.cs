/*
 * Plays the reveal that follows opening a gift box: either a prop card flies out and, if the
 * sprite island is open, on toward the sprite entry, or a big flower bursts into small flowers
 * that fly to the player-info area. Calls go SetCommonUI, then InitGiftBox (which needs the child
 * transforms InitFinder looked up, and starts loading the card), then PrepareAndShowGiftBox, which
 * picks the card path only if that async load has already finished. Each path runs as a coroutine
 * held in _spriteCoroutine, and both end by setting the proxy's isSendData flag and invoking the
 * callback given to InitGiftBox. GiftBoxFlowerItemWidget drives each small flower and reports how
 * many flowers it stands for when it arrives.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ILRuntime.Redstone;
using DG.Tweening;
using XPI;
using static XPI.Sys;
using App.Main;
using static Hotfix.Audio;
using Babybus.CodingTools;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.OpenGift
{
    public class GiftBoxCommonShowWidget : BaseWidget
    {
        #region 属性
        public Transform StartPoint { get; private set; }
        public Transform EndPoint { get; private set; }
        public GameObject Canvas { get; private set; }
        public Transform BigFlowerTf { get; private set; }
        public Transform FlowerParent { get; private set; }
        public GameObject DisappearEffect { get; private set; }
        /// <summary>
        /// Passed by PrepareAndShowGiftBox as the duration of the card's flight to the sprite
        /// island in ShowProp.
        /// </summary>
        public readonly float moveTime = 0.9f;
        /// <summary>
        /// Extra delay at the end of the flower sequence before the finish callback runs.
        /// </summary>
        public float waitOverTime = 0.3f;
        #endregion
        private Transform _playInfoRT;
        private Transform _spriteRT;

        /// <summary>
        /// Full scale the big flower grows to in GiftFlyFromBox, after first reaching half of it.
        /// </summary>
        private readonly float _showFlowerScale = 2.5f;
        private GiftBoxFlowerItemWidget[] _flowerWidgets;
        private Camera _propCam;

        /// <summary>
        /// The widget's own layer, captured in InitGiftBox, which GiftFlyFromBox gives the flying
        /// item so it renders on the box's layer.
        /// </summary>
        private int _boxLayer;
        private GiftToolType _giftType;

        private int _flowerNum;
        private Action _showGiftOverAction;
        private OG_PropCardWidget _propCardWidget;
        private OpenGiftProxy _proxy;
        /// <summary>
        /// Set when PrepareAndShowGiftBox starts a sequence; only OnDispose clears it, after
        /// stopping the coroutine.
        /// </summary>
        private ILRSCoroutine.CoroutineID _spriteCoroutine;


        protected GiftBoxCommonShowWidget(Transform transform) : base(transform)
        {
        }

        public void SetCommonUI(Transform playerInfo, Transform spriteInfo)
        {
            _playInfoRT = playerInfo;
            _spriteRT = spriteInfo;
        }

        public void InitGiftBox(OpenGiftProxy proxy, Camera propCam, Action showGiftOverAction = null)
        {
            _proxy = proxy;
            _showGiftOverAction = showGiftOverAction;
            _propCam = propCam;

            // The big flower stays invisible at zero scale until a flower sequence grows it.
            BigFlowerTf.localScale = Vector3.zero;

            // One hidden item widget per child of FlowerParent; this count caps how many flowers
            // are animated later.
            var childCount = FlowerParent.childCount;
            _flowerWidgets = new GiftBoxFlowerItemWidget[childCount];
            for (var i = 0; i < childCount; i++)
            {
                var flowerWidget = AddWidget<GiftBoxFlowerItemWidget>(FlowerParent.GetChild(i));
                flowerWidget.ActiveSwitch(false);
                _flowerWidgets[i] = flowerWidget;
            }

            _boxLayer = gameObject.layer;

            LoadPropCard();
        }
      

        /// <summary>
        /// Fire-and-forget load: with no toolSprite no card is made and the flower path is used
        /// later; the IsDisposed check keeps a card from being added to a widget disposed during
        /// the await.
        /// </summary>
        private async void LoadPropCard()
        {
            if (_proxy.toolSprite != null)
            {
                var res = await AppCore.Res.LoadAsync<GameObject>("opengiftcommon.seg/prefab/propcard.prefab", Token);
                if (res.IsLoaded && !IsDisposed)
                {
                    _propCardWidget = AddWidget<OG_PropCardWidget>(Object.Instantiate(res.Result, Canvas.transform).transform);
                    _propCardWidget.SetSprite(_proxy.toolSprite);
                }
            }
        }

        /// <summary>
        /// True from the first PrepareAndShowGiftBox that started a sequence until disposal;
        /// finishing a sequence does not reset it.
        /// </summary>
        public bool CheckProp()
        {
            return _spriteCoroutine != null;
        }
        
        /// <summary>
        /// multiplier and upHeight matter only on the flower path; toolSetAction runs right after
        /// the card sequence starts, flowerSetAction after the big flower is reset and before its
        /// sequence starts. With no card and a gift type other than the two listed flower types,
        /// nothing is started and the finish callback is never invoked.
        /// </summary>
        public void PrepareAndShowGiftBox(float multiplier = 0.5f, float upHeight = 0f, Action toolSetAction = null, Action flowerSetAction = null)
        {
            _giftType = _proxy.giftType;
            _flowerNum = _proxy.flowerNum;

            if (_propCardWidget != null)
            {
                _spriteCoroutine = ChineseCharacterUtility.StartCor(ShowProp(0.001f , moveTime));
                toolSetAction?.Invoke();
            }
            else
            {
                switch (_giftType)
                {
                    case GiftToolType.小红花:
                    case GiftToolType.大红花卡:
                        BigFlowerTf.position = StartPoint.position;
                        BigFlowerTf.localPosition = Vector3.zero;
                        BigFlowerTf.localScale = Vector3.zero;
                        // Turn the big flower to the prop camera's rotation so it faces that
                        // camera.
                        BigFlowerTf.rotation = _propCam.transform.rotation;
                        flowerSetAction?.Invoke();
                        _spriteCoroutine = ChineseCharacterUtility.StartCor(FlowerShowMethod(multiplier, upHeight));
                        break;
                }
            }
        }

        //根据道具名读语音
        public float ReadToolShowName(string toolName)
        {
            // The clip length becomes the caller's wait time; with no voice path a fixed 0.5
            // seconds is returned.
            var voicePath = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").GetToolShowNameVoicePath(toolName);
            return !voicePath.IsNullOrEmpty() ? Voice.Play(voicePath).Length : 0.5f;
        }
        
        #region 动作
        
        /// <summary>
        /// Card sequence: fly out (1.5 s), reveal, voice, then either fly to the sprite island or
        /// just hide, and finally send the mask-off notification and signal completion. Coro.Wait
        /// with a float waits that many seconds, so each step lasts as long as the animation it
        /// started.
        /// </summary>
        private IEnumerator ShowProp(float showScale , float duration)
        {
            Canvas.SetActive(true);
            
            yield return Coro.Wait(PropFlyFromBox(showScale));
            
            yield return Coro.Wait(_propCardWidget.ShowCharacter());

            _propCardWidget.RemoveOutline();

            yield return Coro.Wait(0.6f);
            
            _propCardWidget?.ShowBroadcast(true);
            
            // The prop id serves as the tool name whose voice is read; the returned length also
            // sets the card's voice animation and the wait below.
            var voiceTime = ReadToolShowName(_proxy.GetPropId());
            
            _propCardWidget.PlayPropVoice(voiceTime);
            
            yield return Coro.Wait(voiceTime);
            
            AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy").newSpriteForMap.Add("抽卡奖励");

            //判断精灵岛是否开启
            if (AppCore.Facade.GetProxy<StorageBabyInfoProxy>("StorageBabyInfoProxy").SpriteIslandState)
            {
                AppCore.Facade.SendNotification("opengiftcommoncmds_sprite_button_move", true);
                yield return Coro.Wait(0.5f);
                var targetPos = _spriteRT.position;
                // Fixed z so the flight target sits at a set depth rather than at the sprite
                // button's own z.
                targetPos.z = -500;
            
                _propCardWidget?.ShowBroadcast(false);
                yield return Coro.Wait(0.5f);
                
                //修改精灵层级  飞向精灵岛
                AppCore.Facade.SendNotification("storymapcmds_change_sprite_layer");
                yield return Coro.Wait(_propCardWidget.DoFlyToSpriteLand(targetPos, duration, showScale));
            
                //提示可以点击精灵按钮
                AppCore.Facade.SendNotification("storymapcmds_tip_click_sprite_island_ui");
                yield return Coro.Wait(0.5f);
                
                _propCardWidget.HideCard(0.2f);
                
                //入口栏加光束效果
                AppCore.Facade.SendNotification("entrycmds_bridge_entry_button", "opengiftcommoncmds_add_tool_sprite", 4, 0);

                yield return Coro.Wait(1f);
                
                AppCore.Facade.SendNotification("opengiftcommoncmds_sprite_button_move", false);
            }
            else
            {
                _propCardWidget.HideCard(0.5f);
                //入口栏加光束效果
                AppCore.Facade.SendNotification("entrycmds_bridge_entry_button", "opengiftcommoncmds_add_tool_sprite", 4, 0);

                yield return Coro.Wait(0.75f);
            }
            // Both branches end here: hide the card, turn the mask off, mark the proxy's data
            // ready to send and run the finish callback.
            _propCardWidget.Hide();

            AppCore.Facade.SendNotification("opengiftcommoncmds_is_show_mask", false);
            _proxy.isSendData = true;
            _showGiftOverAction?.Invoke();
        }
        
        /// <summary>
        /// Flower sequence: the big flower flies out, waits and spins (2.4 s up to the burst),
        /// bursts into up to _flowerNum small flowers, which then fly one by one to the player-info
        /// target carrying shares of the total.
        /// </summary>
        private IEnumerator FlowerShowMethod(float multiplier, float upHeight)
        {
            BigFlowerTf.gameObject.SetActive(true);

            yield return Coro.Wait(GiftFlyFromBox(BigFlowerTf, _showFlowerScale));

            // Once the fly-out ends, the small flowers and then the big flower are switched to
            // layer 12, and the small flowers are turned to match the prop camera.
            ChineseCharacterUtility.ChangeLayer(FlowerParent, 12);


            FlowerParent.rotation = _propCam.transform.rotation;

            ChineseCharacterUtility.ChangeLayer(BigFlowerTf, 12);

            _propCam.enabled = true;
            AppCore.Facade.SendNotification("opengiftcommoncmds_is_show_mask", true);
            yield return Coro.Wait(1f);

            AppCore.Facade.SendNotification("opengiftcommoncmds_user_info_panel_move", true);

            Sound.PlayAsync("opengiftcommon.seg/audio/sound/sfxcggg01029_1.ogg",Token);

            var flowerModel = BigFlowerTf.GetChild(0);

            // Three 0.3 s turns of 360 degrees add up to the 0.9 s wait below.
            flowerModel.DOLocalRotate(new Vector3(0, 360f, 0f), 0.3f, RotateMode.LocalAxisAdd).SetLoops(3, LoopType.Restart).SetEase(Ease.Linear).SetLink(flowerModel.gameObject);

            yield return Coro.Wait(0.9f);

            // The burst effect is skipped at PerfLevel.PerfA.
            if (Perf.Overall != PerfLevel.PerfA)
            {
                EffectManager.ShowHolders(DisappearEffect.name, DisappearEffect, true);
            }

            // The big flower's model shrinks away while the small flowers burst out from its
            // position.
            flowerModel.DOScale(Vector3.zero, 0.2f).SetEase(Ease.Linear).SetLink(flowerModel.gameObject);

            var maxLength = _flowerWidgets.Length;

            // Animate min(_flowerNum, widget count) flowers: e.g. 3 flowers with 7 widgets
            // animates 3.
            maxLength = _flowerNum < maxLength ? _flowerNum : maxLength;
            
            for (var i = 0; i < maxLength; i++)
            {
                //小红花从大红花爆开出来
                _flowerWidgets[i].FlowerShowAndDisappear(BigFlowerTf.position, 0.6f, upHeight);
            }

            yield return Coro.Wait(2f);

            DisappearEffect.SetActive(false);

            //小红花飞向个人头像
            var targetPos = ScreenPos2WorldPos(BigFlowerTf.position + Vector3.back * 3f, (Vector3)GetFlowerPos(), _propCam);

            List<int> addNumList = new List<int>();
            
            // Split the total over the animated flowers so the shares sum to _flowerNum: 17 over 5
            // gives average 3 and remainder 2, so shares 4,4,3,3,3; when there are no more flowers
            // than widgets each carries 1.
            if (_flowerNum > maxLength)
            {
                int averageNum = _flowerNum / maxLength;
                int leftNum = _flowerNum % maxLength;
                for (int i = 0; i < leftNum; i++)
                {
                    addNumList.Add(averageNum + 1);
                }
                for (int i = leftNum; i < maxLength; i++)
                {
                    addNumList.Add(averageNum);
                }
            }
            else
            {
                for (int i = 0; i < maxLength; i++)
                {
                    addNumList.Add(1);
                }
            }

            for (int i = 0; i < maxLength; i++)
            {
                //小红花飞向个人头像
                _flowerWidgets[i].MoveToUserInfo(targetPos, multiplier, addNumList[i]);
                // 0.15 s stagger between departures; each flower reports its share when its 0.6 s
                // shrink ends.
                yield return Coro.Wait(0.15f);
            }

            yield return Coro.Wait(0.8f);

            AppCore.Facade.SendNotification("opengiftcommoncmds_user_info_panel_move", false);
            AppCore.Facade.SendNotification("opengiftcommoncmds_is_show_mask", false);
            // Mark the proxy's data ready to send before the final wait and callback, as in the
            // card path.
            _proxy.isSendData = true;
            yield return Coro.Wait(waitOverTime);

            _propCam.enabled = true;
            _showGiftOverAction?.Invoke();
        }
          
     
        //宝箱中飞出到起始点
        private float GiftFlyFromBox(Transform propTf, float showScale)
        {
            Sound.PlayAsync("opengiftcommon.seg/audio/sound/sfxcggg01029.ogg",Token);
            
            //更换层级
            ChineseCharacterUtility.ChangeLayer(propTf, _boxLayer);
            propTf.DOMove(EndPoint.position, 0.5f).SetLink(propTf.gameObject);

            propTf.DOScale(showScale * 0.5f * Vector3.one, 0.25f).OnComplete(() =>
            {
                propTf.DOScale(Vector3.one * showScale, 0.25f).SetEase(Ease.OutBack).SetLink(propTf.gameObject);
            }).SetLink(propTf.gameObject);
            
            return 0.5f;
        }
        
        //宝箱中飞出到起始点
        private float PropFlyFromBox(float showScale)
        {
            var propTf = _propCardWidget.transform;
            propTf.gameObject.SetActive(true);
            propTf.rotation = _propCam.transform.rotation;
            
            Sound.PlayAsync("opengiftcommon.seg/audio/sound/sfxcggg01029.ogg",Token);
            
            DOTween.Sequence().AppendCallback(()=>
            {
                propTf.DOScale(showScale * 0.5f * Vector3.one, 0.25f).SetEase(Ease.Linear).SetLink(propTf.gameObject);
                propTf.DOMove(EndPoint.position, 0.5f).SetEase(Ease.Linear).SetLink(propTf.gameObject);
            }).AppendInterval(0.25f).AppendCallback(()=>{
                propTf.DOScale(Vector3.one * showScale, 0.25f).SetEase(Ease.Linear).SetLink(propTf.gameObject);
            }).AppendInterval(0.25f).AppendCallback(() =>
            {
                AppCore.Facade.SendNotification("opengiftcommoncmds_hide_character");
                AppCore.Facade.SendNotification("opengiftcommoncmds_is_show_mask",true);
                //声音设置
                AppCore.Facade.SendNotification("audioplaymanagercmds_play_fade_in_bgm", "opengiftcommon.seg/audio/bgmcgty01041.ogg", BgmAudioType.None, 0.5f, 1f,false);
                var uiRoot = AppCore.UI.GetLayerTransform(ViewLayer.WindowLayer);
                // Convert the position before reparenting, while the prop camera still sees it, so
                // the card stays at the same spot on screen.
                var pos = WordToUIPosition(propTf.position);
                propTf.SetParent(uiRoot);
                propTf.gameObject.SetLayer(propTf.parent.gameObject.layer);
                _propCam.enabled = true;
                propTf.position = pos;
                propTf.localEulerAngles = Vector3.zero;
                // Enlarge by 200 on the UI layer; the tween below then brings it to scale one
                // along the curve.
                propTf.localScale *= 200;

                // Without ComplexData both tweens fall back to a flat curve.
                var scaleCurve = AppCore.ComplexData != null? AppCore.ComplexData.GetCurve("climbTreeJump"): AnimationCurve.Constant(0, 1, 0);
                var rotateCurve = AppCore.ComplexData != null? AppCore.ComplexData.GetCurve("pcPositionCure"): AnimationCurve.Constant(0, 1, 0);
            
                // Stop earlier tweens on the card so they don't fight the new move, scale and
                // rotation.
                propTf.DOKill();
                propTf.DOLocalMove(Vector3.zero, 0.5f).SetLink(propTf.gameObject);
                propTf.DOScale(Vector3.one, 1f).SetLink(propTf.gameObject).SetEase(scaleCurve);
                propTf.DOLocalRotate(new Vector3(0, 360f, 0f), 0.5f,RotateMode.FastBeyond360).SetLink(propTf.gameObject).SetEase(rotateCurve);
                Voice.Play("opengiftcommon.seg/audio/voice/vgg01015.ogg");
                Sound.Play("opengiftcommon.seg/audio/sound/sfxcggg01139.ogg",false);
            }).SetLink(propTf.gameObject);

            return 1.5f;
        }
             
        #endregion
        /// <summary>
        /// Projects a world point through the prop camera to the screen, sets depth 1 and
        /// unprojects it through the UI camera, giving a world position in UI space for the same
        /// screen spot.
        /// </summary>
        protected Vector3 WordToUIPosition(Vector3 wordPos)
        {
            wordPos = _propCam.WorldToScreenPoint(wordPos);
            wordPos.z = 1;
            wordPos = AppCore.UI.UICamera.ScreenToWorldPoint(wordPos);
            return wordPos;
        }
        
        /// <summary>
        /// Intersects the camera ray through screenPos with the plane through planePos whose normal
        /// is BigFlowerTf's forward. Raycast's result is not checked: a ray parallel to the plane
        /// yields distance 0, so the ray origin is returned.
        /// </summary>
        public Vector3 ScreenPos2WorldPos(Vector3 planePos, Vector3 screenPos, Camera mainCamera)
        {
            var plane = new Plane(BigFlowerTf.forward, planePos);

            var ray = mainCamera.ScreenPointToRay(screenPos);

            plane.Raycast(ray, out var value);
            return ray.GetPoint(value);
        }
              
        /// <summary>
        /// Screen position of the player-info transform via the UI camera, or (0,0) when
        /// SetCommonUI gave no player info.
        /// </summary>
        public Vector2 GetFlowerPos()
        {
            if (_playInfoRT != null)
            {
                return RectTransformUtility.WorldToScreenPoint( AppCore.UI.UICamera, _playInfoRT.position);
            }
            else
            {
                return Vector2.zero;
            }
        }

        /// <summary>
        /// Needs the sprite transform from SetCommonUI.
        /// </summary>
        public Vector2 GetSpritePos()
        {
            return RectTransformUtility.WorldToScreenPoint(AppCore.UI.UICamera, _spriteRT.position);
        }

        /// <summary>
        /// Stops a running sequence so it no longer drives this widget after disposal.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            if (_spriteCoroutine != null)
            {
                ChineseCharacterUtility.RemoveCor(_spriteCoroutine);
                _spriteCoroutine = null;
            }
        }

        #region 初始化
        /// <summary>
        /// Looks up the child objects by name; InitGiftBox and both sequences use them, so this
        /// must run first.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            StartPoint  =  BaseView.FindObject ("StartP",transform).transform;
            EndPoint  =  BaseView.FindObject ("EndP",transform).transform;
            BigFlowerTf = BaseView.FindObject("大红花", transform).transform;
            FlowerParent = BaseView.FindObject("小红花们", transform).transform;
            Canvas = BaseView.FindObject("Canvas",transform) ;
            DisappearEffect = BaseView.FindObject("通用变身效果01_场景层",transform);
        }
        #endregion
    }

    /// <summary>
    /// One small flower: it bursts from the big flower back to its layout spot, then flies to the
    /// player-info target and reports its share.
    /// </summary>
    public class GiftBoxFlowerItemWidget : BaseWidget
    {
        private Vector3 _oriPos;
        private GameObject _trailEffect;
        
        protected GiftBoxFlowerItemWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Layout position captured once; each burst ends back here.
            _oriPos = transform.localPosition;
            _trailEffect = transform.Find("新汉字-新字教学-小红花/通用小红花拖尾").gameObject;
        }
        
        public void ActiveSwitch(bool isShow)
        {
            gameObject.SetActive(isShow);
        }

        /// <summary>
        /// Snaps to the big flower's world position, shows itself and arcs back to _oriPos over
        /// time seconds with an overshoot ease.
        /// </summary>
        public void FlowerShowAndDisappear(Vector3 pos, float time = 1f, float upHeight = 1.5f)
        {
            transform.position = pos;

            ActiveSwitch(true);

            DoPathToTargetPos(_oriPos, 0.3f, upHeight, time, null, Ease.OutBack);
        }

        public void MoveToUserInfo(Vector3 targetPos, float multiplier, int num)
        {
            //小红花飞向人物
            Sound.PlayAsync("opengiftcommon.seg/audio/sound/sfxcggg01029_2.ogg",Token);
            // Trail effect skipped at PerfA, like the burst.
            if (Perf.Overall != PerfLevel.PerfA)
            {
                EffectManager.ShowHolders(_trailEffect.name, _trailEffect, true);
            }
            
            CurveMover.Move(gameObject, targetPos, Vector3.up, 0.6f, null, multiplier, Ease.OutCubic, false, false);

            // The shrink matches the 0.6 s move; only when it ends is the trail hidden and the
            // add-flower notification sent with num.
            transform.DOScale(Vector3.zero, 0.6f).SetEase(Ease.Linear).OnComplete(() =>
            {
                EffectManager.HideHolders(_trailEffect.name, _trailEffect);
                AppCore.Facade.SendNotification("opengiftcommoncmds_add_flower" ,num);
            }).SetLink(gameObject);
        }

        /// <summary>
        /// Three-point local path: start, a midpoint rate of the way to endPos raised by upHeight,
        /// and endPos. E.g. from (0,0,0) to (2,0,0) with rate 0.3 and upHeight 1 the midpoint is
        /// (0.6,1,0).
        /// </summary>
        public Tween DoPathToTargetPos(Vector3 endPos, float rate = 0.5f, float upHeight = 1.5f, float time = 0.5f, TweenCallback complete = null, Ease ease = Ease.Linear,PathType pathType = PathType.CatmullRom)
        {
            Vector3[] points = new Vector3[3];
            var localPosition = transform.localPosition;

            points[0] = localPosition;
            points[2] = endPos;
            points[1] = (endPos - localPosition) * rate + localPosition;
            points[1].y += upHeight;

            return transform.DOLocalPath(points, time,pathType).SetEase(ease).OnComplete(() =>
            {
                complete?.Invoke();
            }).SetLink(gameObject);
        }
    }
}
