/*
 * Drives one bath-area tool. InitToolData records how the tool is obtained, its price and its lock
 * state, loads the tool prefab (plus a price tag for the 小红花解锁 type), and scales the widget in
 * from zero. ClickDown and ClickUp count a press as a tap only when the pointer moves no more than
 * _checkDelta. A tap either pays the price after a flower check or, for unlocked tools, starts the
 * Play coroutine, and _isShowing blocks further taps until Play ends. Paid tools relock after
 * every play, so each use costs the price again. ShowNew reveals what InitToolData hid for newly
 * obtained tools.
 */
using System.Collections;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using static XPI.Res;
using static UnityEngine.Object;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHouseBathInteractiveToolWidget : HlHouseToolBaseWidget
    {
        public BathLittleToolType toolType;
        private ToolGetType _getType;
        private int _price;
        private bool _isLock;
        public int Price => _price;
        private bool _isNewGet;
        public bool IsNewGet => _isNewGet;
        private Animator _animator;
        private Transform _flowerBarTrans;
        private Vector3 _oriFlowerBarTransLocalEangle;

        protected Vector3 _downPos;
        private GameObject _shadow;
        private string _hitName;
        private GameObject _daXiangEffect;
        private GameObject _jingYuEffecrt;
        private GameObject _jingYuWaterEffect;
        /// <summary>
        /// Measured against PointerEventData screen positions: a release 40 px from the press is
        /// over 30, so ClickUp returns before any interaction.
        /// </summary>
        private float _checkDelta = 30f; //检测滑动的最短距离 减少工具的拖拽判定
        protected HlHouseBathInteractiveToolWidget(Transform transform) : base(transform)
        {
        }
        /// <summary>
        /// The widget starts at scale zero and only grows after a path reaches InitNormalData.
        /// Early returns (failed load, disposal, a locked non-paid tool) leave it invisible or
        /// inactive.
        /// </summary>
        public async UniTask InitToolData(BathLittleToolType type, ToolGetType getType, int price, bool isLock,
            bool isNew)
        {
            this.toolType = type;
            this._getType = getType;
            _isLock = isLock;
            _isNewGet = isNew;
            this._price = price;
            transform.localScale = Vector3.zero;
            // 小红花解锁 tools are always shown and forced locked whatever isLock says; each tap
            // unlocks them by paying _price.
            if (getType == ToolGetType.小红花解锁)
            {
                _isLock = true;
                var ts = await AppCore.Res.LoadAsync<GameObject>("_segment#homeland/prefab/道具价格标签.prefab", Token,
                    ReleasePolicy.KeepingOnly);
                if (ts.IsLoaded && !IsDisposed)
                {
                    _flowerBarTrans = Instantiate(ts.Result, transform.GetChild(0)).transform;
                    _flowerBarTrans.localPosition = Vector3.zero;
                    _flowerBarTrans.localEulerAngles = Vector3.zero;
                    _flowerBarTrans.localScale = Vector3.one;
                    // Saved so ShakeFlowerBar can restore the tag's rest rotation after a shake.
                    _oriFlowerBarTransLocalEangle = _flowerBarTrans.localEulerAngles;
                    await GenerateTool().SuppressCancellationThrow();
                    // GenerateTool's cancellation is swallowed, so disposal must be checked here
                    // before the hierarchy is touched.
                    if (IsDisposed)
                    {
                        return;
                    }

                    // Writes the price into the first TMP_Text found under the widget.
                    this.transform.GetComponentInChildren<TMP_Text>().text = price.ToString();
                    CheckFlowerIsEnough(_price);
                }
                else
                {
                    return;
                }
            }
            else
            {
                // A locked tool of any other get type is hidden outright and skips the scale-in
                // and InitObj.
                if (isLock)
                {
                    gameObject.SetActive(false);
                    return;
                }
                else
                {
                    if (this._isNewGet)
                    {
                        //新获得的生成工具 隐藏之后播新动效
                        if (_getType == ToolGetType.挑战塔解锁)
                        {
                            gameObject.SetActive(false);
                        }

                        await GenerateTool().SuppressCancellationThrow();
                        if (IsDisposed)
                        {
                            return;
                        }

                        // New tools keep their model hidden until ShowNew re-enables it; 挑战塔解锁
                        // tools also have the whole widget hidden above.
                        _dragTrans.gameObject.SetActive(false);
                    }
                    else
                    {
                        await GenerateTool().SuppressCancellationThrow();
                        if (IsDisposed)
                        {
                            return;
                        }
                    }
                }
            }

            InitNormalData();
            // SetLink ties the tween to the GameObject, so the tween is killed when the object is
            // destroyed.
            transform.DOScale(1.0f, 0.25f).SetLink(gameObject);
            InitObj();
        }

        /// <summary>
        /// Caches the shadow child for the two tool types whose Play hides it; for other types
        /// _shadow stays null.
        /// </summary>
        void InitObj()
        {
            switch (toolType)
            {
                case BathLittleToolType.洗澡区_反馈道具_飞机:
                    _shadow = FindObject("洗澡区_反馈道具_飞机/投影", transform);
                    break;
                case BathLittleToolType.洗澡区_反馈道具_鲸鱼:
                    _shadow = FindObject("洗澡区_反馈道具_鲸鱼/投影", transform);
                    break;
            }
        }

      

        /// <summary>
        /// Tints through a MaterialPropertyBlock on the tool mesh and the price tag, so the shared
        /// material is left unchanged. Only the 飞机 and 鲸鱼 types get this extra tint.
        /// </summary>
        protected override void ChangeColor(Color color)
        {
            base.ChangeColor(color);
            MaterialPropertyBlock materialPropertyBlock = new MaterialPropertyBlock();
            materialPropertyBlock.SetColor("_Color", color);
            switch (toolType)
            {
                case BathLittleToolType.洗澡区_反馈道具_飞机:
                    FindObject("洗澡区_反馈道具_飞机/汉字@玩具飞机_NOani_0/玩具飞机", transform).GetComponent<SkinnedMeshRenderer>().SetPropertyBlock(materialPropertyBlock);
                    FindObject("价格标签节点/道具价格标签(Clone)", transform).GetComponent<MeshRenderer>().SetPropertyBlock(materialPropertyBlock);
                    break;
                case BathLittleToolType.洗澡区_反馈道具_鲸鱼:
                    FindObject("洗澡区_反馈道具_鲸鱼/汉字@玩具海豚_NOani_0/玩具鲸鱼", transform).GetComponent<SkinnedMeshRenderer>().SetPropertyBlock(materialPropertyBlock);
                    FindObject("价格标签节点/道具价格标签(Clone)", transform).GetComponent<MeshRenderer>().SetPropertyBlock(materialPropertyBlock);
                    break;
            }
        }

        /// <summary>
        /// Loads the prefab named after the enum value and instantiates it once; while _dragTrans
        /// is set, later calls do nothing. The Animator that Play triggers is taken from the
        /// model's first child.
        /// </summary>
        async UniTask GenerateTool()
        {
            if (null == _dragTrans)
            {
                var Tool = await AppCore.Res.LoadAsync<GameObject>(string.Format("homelandspritehouse.seg/prefab/浴室/{0}.prefab", toolType), Token,
                    ReleasePolicy.KeepingOnly);
                if (null != Tool && !IsDisposed)
                {
                    _dragTrans = Instantiate(Tool.Result, transform).transform;
                    _dragTrans.name = toolType.ToString();
                    this._animator = _dragTrans.GetChild(0).GetComponent<Animator>();
                }
            }
        }

        /// <summary>
        /// Ignored while interaction is off or a Play sequence is running. Otherwise it records the
        /// press position that ClickUp compares against and pops the scale to 1.1.
        /// </summary>
        protected override void ClickDown(PointerEventData data)
        {
            if (!CheckIsCanInteractive() || _isShowing)
            {
                return;
            }
            StartInput();
            _isClicking = true;
            Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg");
            // Kills any running scale tween, including the initial scale-in, before starting the
            // press tween.
            transform.DOKill();
            transform.DOScale(1.1f, 0.125f).SetLink(gameObject);
            _downPos = data.position;
        }

        protected override void ClickUp(PointerEventData data)
        {
            // Pairs each release with an accepted press, so a release after a rejected ClickDown
            // does nothing.
            if (!_isClicking)
            {
                return;
            }

            EndInput();
            _isClicking = false;
            transform.DOKill();
            transform.DOScale(1, 0.125f).SetLink(gameObject);
            if (Vector3.Distance(data.position, _downPos) > _checkDelta)
            {
                return;
            }

            // Paid tools check the flower balance on every tap. When it is short, the tag shakes,
            // the not-enough prompt is read, and nothing plays.
            if (_getType == ToolGetType.小红花解锁)
            {
                //检查小红花
                //如果不足
                //抖动
                if (!AppCore.Facade.GetProxy<GameProxy>("GameProxy").HlCheckFlowerIsEnough(_price))
                {
                    ShakeFlowerBar();
                    
                    AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").ReadFlowerNotEnoughTool(true);
                    return;
                }

                // Unlocks for this play only, hides the tag, then sends the deduction notification
                // carrying the price.
                _isShowing = true;
                _isLock = false;
                _flowerBarTrans.gameObject.SetActive(false);
                AppCore.Facade.SendNotification("homelandcmds_reduce_flower_title_flower_count", _price);
            }
            else if (_isLock)
            {
                return;
            }

            // Play runs on the scene's coroutine runner; _isShowing stays true until it finishes.
            this._isShowing = true;
            HouseProxy.SendInteractive(toolType.ToString());
            SGlobal.CurrentScene.Coroutine.Add(Play());
        }

        /// <summary>
        /// DOKill(true) completes any running shake first, and OnComplete restores the saved
        /// rotation, so repeated shakes don't leave the tag tilted.
        /// </summary>
        void ShakeFlowerBar()
        {
            if (_flowerBarTrans != null)
            {
                _flowerBarTrans.DOKill(true);
                _flowerBarTrans.DOShakeRotation(0.25f, 40, 10, 90.0f, true).SetLink(_flowerBarTrans.gameObject)
                    .OnComplete(() =>
                    {
                        _flowerBarTrans.localEulerAngles = _oriFlowerBarTransLocalEangle;
                    });
            }
        }

        /// <summary>
        /// Each branch sets delay, the last wait before the subtitle is hidden and the tool is
        /// released. For example, the 鲸鱼 branch waits 2 s and then 1 s, 3 s in all. Types without a
        /// branch wait 0.
        /// </summary>
        IEnumerator Play()
        {
            ReadToolName(toolType.ToString());
            _animator.SetTrigger("播放");
            float delay = 0;
            switch (toolType)
            {
                case BathLittleToolType.洗澡区_反馈道具_飞机:
                    _shadow.SetActive(false);
                    Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01029.ogg");
                    var relFlySeq = DOTween.Sequence();
                    delay = 3.133f;
                    HouseProxy.bashTubWidget.AutoSprrayWash(3);
                    break;
                case BathLittleToolType.洗澡区_反馈道具_大象:
                    AppCore.Facade.SendNotification("homelandspritehousecmds_show_subtitle", toolType.ToString(),
                        transform.position + Vector3.up * 0.5f);
                    // The effect holder is looked up and prepared only on the first play, then
                    // reused.
                    if (_daXiangEffect == null)
                    {
                        _daXiangEffect =
                            FindObject(
                                "洗澡区_反馈道具_大象/汉字@玩具大象_NOani_0/玩具大象_1/玩具大象_2/玩具大象_3/玩具大象_鼻子_00/玩具大象_鼻子_01/玩具大象_鼻子_02/玩具大象_鼻子_03/tx_001/大象喷水_Holder",
                                transform);

                        App.Main.EffectManager.ShowHolders("大象喷水_Holder", _daXiangEffect);
                    }

                    Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01022.ogg");

                    yield return Coro.Wait(0.43f);

                    // Switching off then on restarts the effect on every play.
                    _daXiangEffect.SetActive(false);
                    _daXiangEffect.SetActive(true);
                    delay = 3.003f;
                    if (HouseProxy.HasTubSprite())
                    {
                        SGlobal.CurrentScene.Time.AddTimeout(() => { HouseProxy.HideAllEffect(); }, 0.6f, true);
                    }

                    HouseProxy.bashTubWidget.ResetWater();
                    break;
                case BathLittleToolType.洗澡区_反馈道具_鲸鱼:
                    _shadow.SetActive(false);
                    AppCore.Facade.SendNotification("homelandspritehousecmds_show_subtitle", toolType.ToString(),
                        transform.position + new Vector3(-0.2f, 0.5f, -1));
                    if (_jingYuEffecrt == null)
                    {
                        _jingYuEffecrt = FindObject(
                            "洗澡区_反馈道具_鲸鱼/玩具鲸鱼特效_Holder", transform);
                        App.Main.EffectManager.ShowHolders(_jingYuEffecrt.name, _jingYuEffecrt);
                        _jingYuWaterEffect = FindObject(
                            "洗澡区_反馈道具_鲸鱼/汉字@玩具海豚_NOani_0/玩具鲸鱼_1/玩具鲸鱼_2/玩具鲸鱼_3/鲸鱼喷水特效_Holder",
                            transform);
                        _jingYuWaterEffect.SetActive(true);
                    }

                    // Same off/on restart as above; the water holder is shown again on every play.
                    _jingYuEffecrt.SetActive(false);
                    _jingYuEffecrt.SetActive(true);
                    App.Main.EffectManager.ShowHolders(_jingYuWaterEffect.name, _jingYuWaterEffect);
                    Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01023.ogg");
                    yield return Coro.Wait(2f);
                    _shadow.SetActive(true);
                    delay = 1;
                    break;
            }

            yield return Coro.Wait(delay);
            AppCore.Facade.SendNotification("homelandspritehousecmds_hide_subtitle", toolType.ToString());
            this._isShowing = false;
            // Paid tools go back to locked with the tag shown and affordability rechecked, so the
            // next tap charges again.
            if (_getType == ToolGetType.小红花解锁)
            {
                CheckFlowerIsEnough(_price);
                _flowerBarTrans.gameObject.SetActive(true);
                _isLock = true;
                if (_shadow != null)
                    _shadow.SetActive(true);
            }

            HouseProxy.PlayTargetTubSpriteAction();
        }

        /// <summary>
        /// 得到等待时间
        /// </summary>
        /// <returns></returns>
        public float GetNewShowTime()
        {
            // Returns 1.5 s for new tools, the same span after which ShowNewEffect hides its
            // unlock effect; other tools need no wait.
            return _isNewGet ? 1.5f : 0;
        }

        public void ShowNewEffect()
        {
            int index = AppCore.Facade.GetProxy<HlHouseProxy>("HlHouseProxy").ShowNewUnlockEffect(
                _dragTrans.position + Vector3.down * 0.5f, 1f);
            // An index of -1 is taken as no effect to hide, so no timeout is scheduled.
            if (index == -1)
            {
                return;
            }

            SGlobal.CurrentScene.Time.AddTimeout(() =>
            {
                AppCore.Facade.GetProxy<HlHouseProxy>("HlHouseProxy").HideNewUnlockEffect(index);
            }, 1.5f);
        }

        public void ShowNew()
        {
            if (_isNewGet)
            {
                ShowNewEffect();
                // After 0.1 s, shows again what InitToolData hid for new tools.
                SGlobal.CurrentScene.Time.AddTimeout((() =>
                {
                    if (_getType == ToolGetType.挑战塔解锁)
                    {
                        gameObject.SetActive(true);
                    }

                    _dragTrans.gameObject.SetActive(true);
                }), 0.1f);
            }
        }
    }
}
