/*
 * Drives a game in which the boy stays put while everything under MoveParent slides left, and each
 * piggy bank he jumps into counts toward a rule. Init builds the child widgets and gives
 * OnHitPiggyBank to the boy. StartGame runs GetReady, which places a first pig, lets the boy speak
 * and starts moving and spawning. Update spawns pigs at random intervals and halts the world when
 * the boy reaches the first pig. DownScreen, from a screen tap or a TV Up/Ok key, restarts the
 * world once and makes the boy jump. Once the rules are met and all pigs have left, OnPiggyOut
 * brings in the big pig and MoveToFinalPoint plays the ending.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5143
{
    using App.Main;
    using Babybus.Evo.RemoteControl;
    using DG.Tweening;
    using ILRuntime.Redstone;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using static XPI.Res;

    /// <summary>
    /// 储钱罐的工作，控制逻辑
    /// </summary>
    public class GetYuanCoinControl : BaseWidgetWithSObject
    {
        private BoyRunToGetCoin _boyCtrl;//男孩控制
        private ItemPoolWidget _piggyPool;//储钱罐池子
        /// <summary>
        /// Indexed by _currentRuleIndex together with _ruleTargetCountArray, so both arrays must
        /// keep the same length; each entry holds the minimum and maximum seconds between spawns
        /// for that rule.
        /// </summary>
        private Vector2[] _ruleIntervalsArray;//每次规则持续时间范围
        private int[] _ruleTargetCountArray;//每个规则需要取的储钱罐数量
        private PassThroughItemControl[] _passItems;//路过的物品
        private MovingWaterAndShore[] _others;//海岸和河
        private Material[] _shoreMats;//海岸材质
        /// <summary>
        /// World units MoveParent shifts left per FixedUpdate call, not per second; the same amount
        /// is added to _currentMoveDis on each call.
        /// </summary>
        private float _speed;//单位速度1m/s
        /// <summary>
        /// Once _currentMoveDis reaches this, FixedUpdate puts MoveParent back at its start; at
        /// 0.05 per step that happens every 2000 fixed steps.
        /// </summary>
        private float _resetDis;//重置指点距离
        private float _currentMoveDis;//当前移动距离
                           //储钱罐生成部分
        private float _countTime;//计算时间
        /// <summary>
        /// Seconds Update waits before the next spawn. GetReady starts it at 1, so the first random
        /// pig appears one second after the world starts; each spawn then rerolls it from the
        /// current rule's range.
        /// </summary>
        private float _randomInterval;//随机生成时间间隔
        private float _finalMoveDuration;//储钱罐动画时长
        /// <summary>
        /// Seconds of frames, counted only after the big pig has been hit, before MoveToFinalPoint
        /// moves on to the explosion.
        /// </summary>
        private float _hitBigPiggyTime;//戳到大猪超时时间
        private float _xOffset;//材质偏移
        private PiggyBankItem _bigPiggy;//大猪
        private GameObject _characterEffect;//字特效
        /// <summary>
        /// MoveParent's world position when Init ran, restored by each FixedUpdate reset.
        /// </summary>
        private Vector3 _oriMoveParentPos;
        private int _currentRuleIndex;//当前规则下标
        /// <summary>
        /// Hits on small pigs under the current rule; after the last rule is reached it is no
        /// longer reset.
        /// </summary>
        private int _currentGetCount;//当前规则下已经取的储钱罐数量
        private bool _isMoving;//世界是否移动
        private bool _isGenerate;//储钱罐是否出现
        private bool _isMoveToFinalPoint;//是否进入最后点
        /// <summary>
        /// True until the first DownScreen call, which is what resumes the world after the stop at
        /// the first pig.
        /// </summary>
        private bool _isNeedGuide;
        private bool _isBigPiggyShow;//是否大猪已经出来
        private bool _isHitBigPiggy;//是否戳到大猪
        private bool _isShowGuide;//是否已经出现引导
        /// <summary>
        /// Set by GetReady and cleared after the first check succeeds, so Update stops the world at
        /// the first pig only once.
        /// </summary>
        private bool _isCheckPig;//是否进行碰见小猪判断
        private List<PiggyBankItem> _piggyBankList;//储钱罐列表
        private Action _finish;//完成
        private bool _isTv;//是不是tv端
        private bool _isFinish;//是否已经点击结束
        private Tween _hintTween;//提示Tween

        public Transform MoveParent { get; private set; }//移动父物体
        public Transform BoyTf { get; private set; }//男孩
        public Transform PoolTf { get; private set; }//储钱罐池子
        public Transform GroundTf { get; private set; }//地面
        public Transform BigPigTf { get; private set; }//大储钱罐
        public Transform PassThroughItemTf { get; private set; }//路过的物品
        public Transform CharacterEffect { get; private set; }//字特效
        public Transform StartPoint { get; private set; }//储钱罐生成点
        public Transform FinalBoyPoint { get; private set; }//男孩最后站立点
        public Renderer ShoreRenderer { get; private set; }//海岸渲染器
        public Transform InitialGeneratePoint { get; private set; }//初始生成点

        protected GetYuanCoinControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            MoveParent = BaseView.FindObject("移动父物体", transform).transform;
            StartPoint = BaseView.FindObject("存钱罐生成点", transform).transform;
            FinalBoyPoint = BaseView.FindObject("男孩最后站立点", transform).transform;
            PoolTf = BaseView.FindObject("存钱罐池子", transform).transform;
            CharacterEffect = BaseView.FindObject("字特效", transform).transform;
            BigPigTf = BaseView.FindObject("大储钱罐", transform).transform;
            InitialGeneratePoint = BaseView.FindObject("初始生成点", transform).transform;
            // The shore, passing items, boy and ground are looked up under the parent transform,
            // not under this widget's own transform.
            FindOutside(transform.parent);
        }

        /// <summary>
        /// 查找外部物体
        /// </summary>
        /// <param name="outParent"></param>
        public void FindOutside(Transform outParent)
        {
            ShoreRenderer = BaseView.FindObject("PageItems/底座/新汉字-新字教学-第10课场景-汉字东-底座", outParent).GetComponent<Renderer>();
            PassThroughItemTf = BaseView.FindObject("PageItems", outParent).transform;
            BoyTf = BaseView.FindObject("男童", outParent).transform;
            GroundTf = BaseView.FindObject("地面", outParent).transform;
        }

        protected override void Initialize()
        {
            base.Initialize();
            _isTv = ChineseCharacterUtility.IsTV();
            _speed = 0.05f;
            _resetDis = 100f;
            _isNeedGuide = true;
            _finalMoveDuration = 0.7f;
            _hitBigPiggyTime = 3f;
            _piggyBankList = new List<PiggyBankItem>();
            _ruleIntervalsArray = new Vector2[] { new Vector2(2.5f, 3f), new Vector2(1.5f, 2f), new Vector2(2.5f, 3f) };//[2.5,3] [1.5,2] [2.5,3]
            _ruleTargetCountArray = new int[] { 2, 4, 2 };//第一规则取2个 第二规则取4个 第三规则取2个
            // Update handles spawning and the first-pig stop, FixedUpdate the world scroll;
            // OnDispose unhooks both.
            gameObject.HandleUpdateEvent(Update);    
            gameObject.HandleFixedUpdateEvent(FixedUpdate);    
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Runs before the null check, so the TV key listener is removed even when the
            // GameObject is already gone.
            RemoveRemoteControlButtonListen();
            if (null == gameObject) return;
            AppCore.UI.Close(UIs.FrmScreenDownCheck);
            gameObject.UnHandleUpdateEvent(Update);  
            gameObject.UnHandleFixedUpdateEvent(FixedUpdate);  
        }

        /// <summary>
        /// 出一个固定小猪
        /// </summary>
        public void ShowInitialPig()
        {
            // Spawns at InitialGeneratePoint rather than StartPoint; as the first item added to
            // _piggyBankList, it is the element 0 that Update's first-pig check reads.
            GenerateOneObstacle(true);
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="character">要显示的汉字</param>
        /// <param name="finish">完成回调</param>
        public void Init(string character, Action finish)
        {
            LoadCharacterEffect(character);
            _boyCtrl = AddWidget<BoyRunToGetCoin>(BoyTf);//交给子类去初始化
            _piggyPool = AddWidget<ItemPoolWidget>(PoolTf);//交给子类去初始化
            int length = GroundTf.childCount;
            _others = new MovingWaterAndShore[length];
            for(int i = 0; i < GroundTf.childCount; i++)
            {
                _others[i] = AddWidget<MovingWaterAndShore>(GroundTf.GetChild(i));
            }
            // Expects at least two ground children; the first two are linked to each other so each
            // can reposition itself after the other as they scroll.
            _others[0].Init(_others[1].transform);
            _others[1].Init(_others[0].transform);          
            // Skips the first eight children of PassThroughItemTf, so there must be at least
            // eight; only the rest become moving items.
            length = PassThroughItemTf.childCount - 8;//前8个是静态的
            _passItems = new PassThroughItemControl[length];
            for (int i = 0; i < length; i++)
            {
                _passItems[i] = AddWidget<PassThroughItemControl>(PassThroughItemTf.GetChild(i + 8));//交给子类去初始化
            }         
            _bigPiggy = AddWidget<PiggyBankItem>(BigPigTf);//交给子类去初始化
            _finish = finish;
            _oriMoveParentPos = MoveParent.position;
            // Cached so FixedUpdate can scroll the second material's texture on each step without
            // fetching the array again.
            _shoreMats = ShoreRenderer.materials;
            // From here on the boy reports contacts through OnHitPiggyBank.
            _boyCtrl.InitBoy(OnHitPiggyBank, OnJumpFinish);
        }

        /// <summary>
        /// 跳跃结束回调
        /// </summary>
        private void OnJumpFinish()
        {
        }

        /// <summary>
        /// 加载字效果
        /// </summary>
        /// <param name="character"></param>
        private void LoadCharacterEffect(string character)
        {
            //加载预制体
            GameObject prefab = AppCore.Res.Load<GameObject>("_segment#interaction/prefab/charactereffect.prefab", ReleasePolicy.OnPageClose).Result;
            // One effect instance is made here and handed to every pig; each pig moves it to
            // itself when hit.
            _characterEffect = GameObject.Instantiate(prefab, CharacterEffect);
            //添加控件 并且生成特效
            var effectWidget = AddWidget<CharacterEffectWidget>(_characterEffect.transform);
            effectWidget.GetCharacterEffect(character, CharacterEffectType.少位移字);
            effectWidget.SetFaceColor(Color.white);
            effectWidget.SetOutLineColor(ColorType.粉色);
            _characterEffect.transform.localScale = Vector3.one * 0.8f;
            _characterEffect.transform.ChangeLayer(13);
            _characterEffect.SetActive(false);
        }

        /// <summary>
        /// 开始游戏
        /// </summary>
        public void StartGame()
        {
            RefSObject.StartCor(GetReady());
        }

        /// <summary>
        /// 准备
        /// </summary>
        /// <returns></returns>
        private IEnumerator GetReady()
        {
            ShowInitialPig();
            _boyCtrl.Show();
            yield return 0.3f.Wait();
            _boyCtrl.PlayTalk();
            // The boy talks for the length of the voice clip before turning right and setting off.
            yield return Audio.Voice.Play("z_0x5143.seg/audio/voice/vxzyuan001.ogg").Length.Wait();
            _boyCtrl.TurnToRight();
            yield return 0.3f.Wait();
            for (int i = 0; i < _passItems.Length; i++)
            {
                // Reparenting under MoveParent makes the passing items and ground tiles scroll
                // with the world; MoveToFinalPoint gives each one back its original parent.
                _passItems[i].transform.SetParent(MoveParent);//设置父物体
                _passItems[i].IsShowing=true;
                _passItems[i].IsUpdate=true;
            }
            for (int i = 0; i < _others.Length; i++)
            {
                _others[i].transform.SetParent(MoveParent);//设置父物体
                _others[i].IsUpdate = true;
            }
            _boyCtrl.StartWalk();
            _isMoving = true;
            _isGenerate = true;
            _randomInterval = 1f;
            _countTime = 0f;
            _isCheckPig = true;
        }

        /// <summary>
        /// 出现引导
        /// </summary>
        private void ShowGuide()
        {
            // No click guide on TV. _isShowGuide limits the guide to one showing until DownScreen
            // hides it.
            if (_isTv) return;
            if (!_isShowGuide)
            {
                AppCore.Facade.SendNotification("guidecmds_show_click_guide", _boyCtrl.transform.position + Vector3.up * 0.6f);
                _isShowGuide = true;
            }
        }

        /// <summary>
        /// 小男孩跳
        /// </summary>
        public void DownScreen()
        {
            // Every tap hides the guide and cancels any pending voice hint before the jump.
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            _isShowGuide = false;
            StopHint();
            //启动世界
            if (_isNeedGuide)
            {
                _isNeedGuide = false;
                _isMoving = true;
                _isGenerate = true;
            }
            _boyCtrl.Jump();
            // Restarts the five-second idle hint after each tap while the big pig is not out, so
            // the hint plays only once the player stops tapping.
            if (!_isBigPiggyShow)
            {
                StartHint();
            }
        }

        /// <summary>
        /// 打到存钱罐回调
        /// </summary>
        /// <param name="obj"></param>
        private void OnHitPiggyBank(GameObject obj)
        {
            // The contact goes to every listed pig whose GameObject matches. The big pig is added
            // to the list by OnPiggyOut, so it also gets PlayGetHit.
            for (int i = 0; i < _piggyBankList.Count; i++)
            {
                if(obj == _piggyBankList[i].gameObject)
                {
                   _piggyBankList[i].PlayGetHit();
                }
            }
            // Once the big pig is out, hits only start MoveToFinalPoint's timer and no longer
            // count toward rules.
            if(_isBigPiggyShow)
            {
                _isHitBigPiggy = true;
                return;
            }
            _currentGetCount++;//增加计数
            // Example with counts 2, 4, 2: two hits move the index to 1, four more to 2 and two
            // more to 3. At 3 the count is left as it is, and Update stops spawning because the
            // index has passed the interval array. Missed pigs never count, so spawning goes on
            // until enough pigs are hit.
            if (_currentRuleIndex < _ruleTargetCountArray.Length && _currentGetCount >= _ruleTargetCountArray[_currentRuleIndex])//达到规则需求
            {
                _currentRuleIndex++;//下一个规则
                if (_currentRuleIndex < _ruleTargetCountArray.Length)
                {
                    _currentGetCount = 0;//重置计数
                }
            }
        }

        private void Update()
        {
            if(_isGenerate)
            {
                _countTime += Time.deltaTime;//叠加时间
                // Spawning ends when _currentRuleIndex passes the last rule, even while
                // _isGenerate stays true.
                if(_countTime>=_randomInterval&&_currentRuleIndex<_ruleIntervalsArray.Length)//到达随机间隔且没达到规则限制时
                {
                    _randomInterval = UnityEngine.Random.Range(_ruleIntervalsArray[_currentRuleIndex].x, _ruleIntervalsArray[_currentRuleIndex].y);
                    _countTime = 0f;//重置最低时间
                    GenerateOneObstacle();//随机生成
                }
            }

            //当男孩碰到储钱罐时
            if(_isCheckPig && _boyCtrl.transform.position.x > _piggyBankList[0].transform.position.x - 0.2f)
            {
                _isCheckPig = false;
                // A zero delay plays the hint voice at once, and it repeats after that.
                StartHint(0f);
                ShowGuide();//显示引导
                _isMoving = false;//世界停止移动
                _isGenerate = false;//停止生成
                _boyCtrl.PlayIdle();
                if (_isTv) 
                {
                    AddRemoteControlButtonListen();//TV端允许接收遥控器按键的信号
                }
                AppCore.UI.Show(UIs.FrmScreenDownCheck);   
                AppCore.Facade.SendNotification("screendowncmds_register_down_screen_event");//允许玩屏
            }
        }

        /// <summary>
        /// 开始停留提示
        /// </summary>
        private void StartHint(float startDelay = 5f)
        {
            StopHint();
            // The first sequence waits startDelay, plays the hint voice, then replaces _hintTween
            // with an endless loop that replays it every clip length plus five seconds.
            // Reassigning the field is what lets StopHint kill the loop rather than the spent
            // first sequence. SetLink ties both sequences to the GameObject's lifetime.
            _hintTween = DOTween.Sequence().AppendInterval(startDelay).AppendCallback(() =>
            {
                var len = Audio.Voice.Play("z_0x5143.seg/audio/voice/vxzyuan002.ogg").Length + 5f;
                _hintTween = DOTween.Sequence().AppendInterval(len).AppendCallback(() => Audio.Voice.Play("z_0x5143.seg/audio/voice/vxzyuan002.ogg")).SetLoops(-1).SetLink(gameObject);
            }).SetLink(gameObject);
        }

        /// <summary>
        /// 暂停停留提示
        /// </summary>
        private void StopHint()
        {
            if (_hintTween != null)
            {
                _hintTween.Kill();
            }
        }

        private void FixedUpdate()
        {
            if (_isMoving)
            {
                //背景相对静止 动物和其他不静止
                MoveParent.Translate(Vector3.right * -_speed, Space.World);
                _currentMoveDis += _speed;//叠加移动值
                // At a speed of 0.05 the offset grows by about 0.0064 per call, and it wraps back
                // into the 0 to 1 range once it passes 1.
                _xOffset += 0.12820512f * _speed;//转化周期
                if (_xOffset > 1)
                {
                    _xOffset -= 1;//保持在1以内
                }
                _shoreMats[1].SetTextureOffset("_MainTex", new Vector2(_xOffset, 0));
                // Every 100 units of travel, the children are detached with their world positions
                // kept, MoveParent snaps back to its start, and the children are reattached.
                // MoveParent's coordinates stay bounded while nothing visible jumps.
                if (_currentMoveDis >= _resetDis)
                {
                    List<Transform> list = new List<Transform>(MoveParent.childCount);
                    Transform trans = null;
                    for(int i=MoveParent.childCount-1;i>=0;i--)//生成集合
                    {
                        trans = MoveParent.GetChild(i);
                        list.Add(trans);
                        trans.SetParent(transform);//先设置父物体
                    }
                    MoveParent.position = _oriMoveParentPos;//归位的位置   
                    for(int i=0;i<list.Count;i++)//重新设置
                    {
                        list[i].SetParent(MoveParent);
                    }
                    _currentMoveDis = 0f;//重置移动距离
                }
            }
        }

        /// <summary>
        /// 生成一个障碍物
        /// </summary>
        /// <param name="isInitial"></param>
        private void GenerateOneObstacle(bool isInitial =false)
        {
            // Pigs come from the pool. Each one is set up again with the shared character effect
            // and OnPiggyOut, then shown under MoveParent so it scrolls with the world.
            var item = _piggyPool.GetItemByType<PiggyBankItem>();
            item.Init(_characterEffect, OnPiggyOut, _piggyPool.transform);
            item.Show(isInitial ? InitialGeneratePoint.position : StartPoint.position, MoveParent);
            _piggyBankList.Add(item);
        }

        /// <summary>
        /// 出屏幕回调
        /// </summary>
        /// <param name="p"></param>
        private void OnPiggyOut(PiggyBankItem p)
        {
            // A pig leaves once it passes its x limit, whether it was hit or not.
            p.Recycle();
            _piggyBankList.Remove(p);//从集合中移除
            // The big pig appears only after the last rule is reached and the last small pig has
            // gone, and _isMoveToFinalPoint keeps this to once. It is added to _piggyBankList so
            // OnHitPiggyBank reaches it. Its in-position callback at the boy's final x starts
            // MoveToFinalPoint.
            if (_piggyBankList.Count <= 0 && _currentRuleIndex >= _ruleIntervalsArray.Length && !_isMoveToFinalPoint)//所有储钱罐都回收了
            {
                // Input is switched off while the big pig scrolls in, and switched on again in
                // MoveToFinalPoint.
                AppCore.UI.Hide(UIs.FrmScreenDownCheck);
                RemoveRemoteControlButtonListen();
                _isMoveToFinalPoint = true;
                _piggyBankList.Add(_bigPiggy);
                _bigPiggy.Init(_characterEffect, OnPiggyOut, _piggyPool.transform, true);
                _bigPiggy.SetInPositionCallback(FinalBoyPoint.position.x, () => { RefSObject.StartCor(MoveToFinalPoint()); });
                _bigPiggy.Show(StartPoint.position, MoveParent);
            }
        }

        /// <summary>
        /// 移动到最后点
        /// </summary>
        /// <returns></returns>
        private IEnumerator MoveToFinalPoint()
        {
            StopHint();
            // From here on OnHitPiggyBank routes hits to _isHitBigPiggy, and DownScreen no longer
            // restarts the idle hint.
            _isBigPiggyShow = true;
            _isMoving = false;//世界停止移动
            // The passing items and ground tiles stop updating and leave MoveParent.
            for (int i = 0; i < _passItems.Length; i++)
            {
                _passItems[i].IsUpdate = false;
                _passItems[i].ReturnParent();
            }
            for (int i = 0; i < _others.Length; i++)
            {
                _others[i].IsUpdate = false;
                _others[i].ReturnParent();
            }
            _boyCtrl.MoveToPos(FinalBoyPoint.position, _finalMoveDuration);
            // Waits for the same duration that was given to MoveToPos before showing the guide.
            yield return _finalMoveDuration.Wait();
            _isHitBigPiggy = false;
            //添加引导
            AppCore.Facade.SendNotification("guidecmds_show_click_guide",
                     _boyCtrl.transform.position + Vector3.up * 0.6f
                    );
            _boyCtrl.PlayIdle();
            _boyCtrl.AutoRun = false;
            AppCore.UI.Show(UIs.FrmScreenDownCheck);
            AddRemoteControlButtonListen();
            var time = 0f;
            // The timer only runs after the first big-pig hit, so the player may wait as long as
            // they like. After a hit, three more seconds of frames pass, with further jumps still
            // possible, before the explosion.
            while(time< _hitBigPiggyTime)
            {
                yield return null;
                if(_isHitBigPiggy)
                {
                    time +=Time.deltaTime;
                }
            }
            _isFinish = true;
            //播放爆储钱罐动画 然后男孩跳起来下落
            AppCore.UI.Hide(UIs.FrmScreenDownCheck);
            RemoveRemoteControlButtonListen();
            _bigPiggy.PlayExplode();
            // Waits for any jump in progress to end before turning the boy forward.
            while (_boyCtrl.IsJump)
            {
                yield return null;
            }
            yield return 0.1f.Wait();
            _boyCtrl.TurnToLookForward();
            _boyCtrl.PlayHappy();
            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
            // Waits for the closing voice plus 0.3 seconds, then hides the boy and fires the
            // finish callback.
            yield return (Audio.Voice.Play("z_0x5143.seg/audio/voice/vxzyuan003.ogg").Length + 0.3f).Wait();
            //清理东西
            _boyCtrl.Hide();
            Finish();
        }

        /// <summary>
        /// 完成
        /// </summary>
        private void Finish()
        {
            _finish?.Invoke();
        }

        #region tv端点击屏幕

        private void AddRemoteControlButtonListen()
        {
            // Adding and removing do nothing off TV, so callers need not check the platform.
            if (_isTv)
            {
                RemoteControlManager.Caster.Add("HandlePress", OnPressTVButton);
            }
        }

        private void RemoveRemoteControlButtonListen()
        {
            if (_isTv)
            {
                RemoteControlManager.Caster.Remove("HandlePress", OnPressTVButton);
            }
        }

        /// <summary>
        ///  按下tv按键回调
        /// </summary>
        /// <param name="buttonObject"></param>
        private void OnPressTVButton(object buttonObject)//监听TV端玩屏事件
        {
            // Ignores keys unless the default remote-control manifest is active; Up and Ok act
            // like a screen tap.
            if (RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName) return;
            RemoteControlButton value = (RemoteControlButton)buttonObject;
            if (value == RemoteControlButton.Up || value == RemoteControlButton.Ok)
            {
                DownScreen();
            }
        }

        #endregion
    }
}
