/*
 * Runs a skewer quiz round on a rotating grill plate. Each question flips the plate and places
 * four skewer widgets, one carrying the current word and the rest carrying distractors. A tap or
 * an AR scan result is sent to CheckSkewerItem, which plays an eating sequence or a head-shake
 * sequence; both end by calling SpawnSkewer for the next four. Shared counters link the steps:
 * _count selects the block of four in _allSkewerItems, _isBack alternates plate sides, and
 * _currentAniIndex/_lastAniIndex decide which skewer group carries the answer. Init must run
 * before StartGameCor's first SpawnSkewer, and SpawnSkewer calls Finish once _count reaches
 * _targetCount.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Babybus.Evo.RemoteControl;


using Cysharp.Threading.Tasks;

using DG.Tweening;

using Hotfix.ChineseCharacter.Main;
using Hotfix.ChineseCharacter.UnitTesting;
using ILRuntime.Redstone;

using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    /// <summary>
    /// Mediator for the skewer scene. It reads question data from the inherited _unitTestingProxy
    /// and talks to the question panels only through string notifications.
    /// </summary>
    public class UnitTestingSkewerSceneMediator : UnitTestingBaseMediator
    {

        /// <summary>
        /// Hides the base NAME and is passed to the base constructor as this mediator's
        /// registration name.
        /// </summary>
        public new const string NAME = "UnitTestingSkewerSceneMediator";

        /// <summary>
        /// Set with an "as" cast, so it is null when the constructor receives a view of another
        /// type.
        /// </summary>
        private readonly UnitTestingSkewerSceneView _view;
        private readonly SScene _sscene;
        //道具摄像机
        private Camera _propCamera;
        /// <summary>
        /// Two projection objects. SpawnSkewer swaps which one is active partway through each plate
        /// flip.
        /// </summary>
        private GameObject[] _shadowObjs;
        
        //木棒显示对象
        private SkewerItemWidget[] _skewerItems;
        /// <summary>
        /// Holds 4 * _targetCount slots filled by cycling the shuffled pool, so one widget can
        /// serve several questions. Example: a pool of 10 and TestCount 5 give 20 slots holding
        /// pool entries 0..9 and then 0..9 again.
        /// </summary>
        private SkewerItemWidget[] _allSkewerItems;
        //烤盘木棒正反面生成点
        private Transform[] _spawnFrontPoint;
        /// <summary>
        /// Holds the same children as _frontPoint/_backPoint, but SpawnSkewer shuffles these arrays
        /// in place on every use. The unshuffled pair keeps child order for ListenAndJudgeQuest.
        /// </summary>
        private Transform[] _spawnBackPoint;
        //烤盘
        private Transform _barbecuePlate;
        //烤炉的效果动画
        private Animator _barbecuePlateEffectAni;

        //多保的动画
        private Animator _duobaoAni;
        private Animator _duobaoHeadAni;
        private Transform _eatPoint;

        /// <summary>
        /// Target offset from _eatPoint for the first leg of the eat movement; the wrong-answer
        /// flight also uses it.
        /// </summary>
        private Vector3 _eatOffset = new Vector3(0.45f, 0, 0);
        /// <summary>
        /// Target offset for the second, delayed leg of the eat movement.
        /// </summary>
        private Vector3 _eatOffset2 = new Vector3(0.05f, 0.05f, 0);

        /// <summary>
        /// Number of questions already answered, right or wrong, except wrong AR answers. Block k
        /// of _allSkewerItems starts at k * 4.
        /// </summary>
        private int _count;
        private int _targetCount;
        /// <summary>
        /// True when the skewers placed last went onto the back-side spawn points; it toggles on
        /// every SpawnSkewer.
        /// </summary>
        private bool _isBack;
        /// <summary>
        /// Set by any correct answer; Finish uses it to choose the win or lose ending.
        /// </summary>
        private bool _isSucceeded;
        /// <summary>
        /// GetAniIndex group of the last eaten skewer, written by PlayAnimation. It starts at -1,
        /// so no group is excluded before the first reaction.
        /// </summary>
        private int _lastAniIndex;
        /// <summary>
        /// Group (0..3) that should carry the correct word in the next SpawnSkewer. It advances by
        /// one each round and wraps after 3.
        /// </summary>
        private int _currentAniIndex;
        
        /// <summary>
        /// Handle of the running Tips coroutine, kept so StopTips can remove it.
        /// </summary>
        private ILRSCoroutine.CoroutineID _tipsCor;

        /// <summary>
        /// Clip lengths read once in Init. PlayAnimation waits this long after a reaction before
        /// spawning the next skewers.
        /// </summary>
        private float _powerTime, _runTime, _waveTime, _burpTime;

        /// <summary>
        /// Guard that allows only one answer per question. The imagine-box callback in SpawnSkewer
        /// clears it, and so does ArScanResult.
        /// </summary>
        private bool _isCheckItemEd;

        /// <summary>
        /// Highlight color that RightOptionTips applies to the correct skewer after a wrong answer.
        /// </summary>
        private Color _tipsColor;

        /// <summary>
        /// Unshuffled copies of the spawn points. Slot order here tells ListenAndJudgeQuest which
        /// positions are 0 and 3.
        /// </summary>
        private Transform[] _frontPoint;
        private Transform[] _backPoint;

        /// <summary>
        /// First entry of GetTwoOptions, sent to the panel and compared with the current word for
        /// the 听音辫字判断 type.
        /// </summary>
        private string _readCharacter;

        private AnswerQuestionType _currentQuest;

        /// <summary>
        /// Only stores its arguments; all scene lookups wait until OnInitWidget.
        /// </summary>
        public UnitTestingSkewerSceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            _view = viewComponent as UnitTestingSkewerSceneView;
            _sscene = scene;

        }

        public override void ManualBindUI()
        {

        }
        /// <summary>
        /// 初始化
        /// </summary>
        public override void OnInitWidget()
        {
            // The base call runs first so inherited fields such as _unitTestingProxy are ready for
            // the lines below.
            base.OnInitWidget();
            LoadAllAudioClip(GetAllAudioAddress());
            // Both branches play the same track; only the BgmAudioType differs with the entrance
            // type.
            if(_unitTestingProxy.EntranceType == EntranceType.大地图)
                SendNotification("audioplaymanagercmds_play_bgm", "unittestingskewer.seg/audio/bgmcgcs002.ogg", BgmAudioType.None);
            else
                SendNotification("audioplaymanagercmds_play_bgm", "unittestingskewer.seg/audio/bgmcgcs002.ogg", BgmAudioType.Training);
            Init();
        }

        /// <summary>
        /// Collects the background track plus every voice and sound clip of this scene so they load
        /// together.
        /// </summary>
        private List<string> GetAllAudioAddress()
        {
            List<string> list = new List<string>();
            list.Add("unittestingskewer.seg/audio/bgmcgcs002.ogg");
            list.AddRange(R.Main.UnitTesting.unittestingskewer_seg.audio.voice.all);
            list.AddRange(R.Main.UnitTesting.unittestingskewer_seg.audio.sound.all);
            return list;
        }

        /// <summary>
        /// Plays the intro voice while both animators talk, and waits for the clip's length. It
        /// then spawns the first four skewers and starts hints after 4 s for 听音组词 or 2 s otherwise.
        /// </summary>
        private IEnumerator StartGameCor()
        {
            yield return Coro.Wait(0.5f);
            _duobaoAni.SetTrigger("Talk");
            _duobaoHeadAni.SetTrigger("Talk");
            yield return Coro.Wait(Audio.Voice.Play("unittestingskewer.seg/audio/voice/vcs04001.ogg").Length);
            _duobaoAni.SetTrigger("Idle");
            _duobaoHeadAni.SetTrigger("Idle");
            SpawnSkewer();
            if (_unitTestingProxy.GetCurrentQuestionTypes() == AnswerQuestionType.听音组词)
            {
                DoTips(4);
            }
            else
            {
                DoTips(2);
            }
        }
        #region 听列表通知
        /// <summary>
        /// 监听通知列表
        /// </summary>
        /// <returns></returns>
        public override List<string> ListenNotices()
        {
            // The base call fills _listenNotices before this mediator adds its own notice.
            base.ListenNotices();
            _listenNotices.Add("unittestingskewercmds_stop_guide_tips");
            return _listenNotices;
        }

        /// <summary>
        /// 处理通知列表
        /// </summary>
        public override void HandleNotices(string name, params object[] args)
        {
            base.HandleNotices(name, args);
            switch (name)
            {
                case "unittestingskewercmds_stop_guide_tips":
                    // The boolean argument chooses between restarting hints after a 5 s delay
                    // (true) and stopping them (false).
                    if ((bool)args[0])
                        DoTips(5);
                    else
                        StopTips();
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Sets up in order: panels, cameras, the widget pool, slot mapping, spawn points and
        /// animators. It then registers StartGameCor on the current scene; if there is no current
        /// scene, the round never starts.
        /// </summary>
        private void Init()
        {

            _tipsColor = Color.red;
            // -1 matches no group, so the first fallback in SpawnSkewer can choose any item.
            _lastAniIndex = -1;
            LoadWndSkewerImagineBox();
            LoadWndFinishEffect();
            _propCamera = _view.PropCamera.GetComponent<Camera>();
            // Async, but _shadowObjs is filled before its first await, so the array already exists
            // when SpawnSkewer toggles it.
            LoadShadowCamera();

            // Each child of Kao_chuan becomes a widget. It reports taps to CheckSkewerItem and
            // uses CloseItemsClick to lock all widgets.
            var skeweTf = _view.Kao_chuan.transform;
            var skeweCount = skeweTf.childCount;
            _skewerItems = new SkewerItemWidget[skeweCount];
            var objs = new GameObject[skeweCount];
            SkewerItemWidget skewerItem;
            for (var i = 0; i < skeweCount; i++)
            {
                var tf = skeweTf.GetChild(i);
                objs[i] = tf.gameObject;
                skewerItem = AddWidget<SkewerItemWidget>(tf);
                skewerItem.Init(_mainCamera, _propCamera, CheckSkewerItem, CloseItemsClick);
                _skewerItems[i] = skewerItem;
            }
            // TV bindings are made from objs, which keeps scene order, before the widget array is
            // shuffled.
            AddBindTVConfig(skeweTf.gameObject, objs, _propCamera);
            // One shuffle here sets the order in which pool widgets are cycled into question
            // blocks.
            SortRandomArray(_skewerItems);
            _targetCount = _unitTestingProxy.TestCount;
            // Four skewers per question, so the slot table needs four times the test count.
            int targetCount = 4 * _targetCount;
            skeweCount = _skewerItems.Length;
            int skewerIndex = 0;
            _allSkewerItems = new SkewerItemWidget[targetCount];
            for (int i = 0; i < targetCount; i++)
            {
                // Wraps back to the first pool widget once the pool runs out.
                if (skewerIndex >= skeweCount)
                {
                    skewerIndex = 0;
                }
                _allSkewerItems[i] = _skewerItems[skewerIndex];
                skewerIndex++;
            }

            _barbecuePlate = _view.Kao_pan.transform;

            var frontTf = _view.Zheng_mian.transform;
            var backTf = _view.Bei_mian.transform;
            // The count comes from the front side only, so Bei_mian must have at least as many
            // children as Zheng_mian.
            var count = frontTf.childCount;
            _spawnFrontPoint = new Transform[count];
            _spawnBackPoint = new Transform[count];
            _frontPoint = new Transform[count];
            _backPoint = new Transform[count];
            for (int i = 0; i < count; i++)
            {
                _spawnFrontPoint[i] = frontTf.GetChild(i);
                _spawnBackPoint[i] = backTf.GetChild(i);
                _frontPoint[i] = frontTf.GetChild(i);
                _backPoint[i] = backTf.GetChild(i);
            }

            _eatPoint = _view.SheTou.transform;

            // Body and head animators always receive the same triggers together.
            _duobaoAni = _view.Duo_bao_NOani_0.GetComponent<Animator>();
            _duobaoHeadAni = _view.Duo_bao_NOani_0.transform.Find("汉字@新多宝_NOani_0").GetComponent<Animator>();
            // Clip lengths are looked up by name on the body animator only.
            _powerTime = _unitTestingProxy.GetAnimatorLength(_duobaoAni, "多宝_烤串测试_变强动画");
            _runTime = _unitTestingProxy.GetAnimatorLength(_duobaoAni, "多宝_烤串测试_开心跑");
            _waveTime = _unitTestingProxy.GetAnimatorLength(_duobaoAni, "多宝_烤串测试_波浪手");
            _burpTime = _unitTestingProxy.GetAnimatorLength(_duobaoAni, "多宝_烤串测试_打嗝");


            //播放开始音效
            ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject, StartGameCor());
        }

        /// <summary>
        /// 加载投影摄像机
        /// </summary>
        private async void LoadShadowCamera()
        {

            // Fills _shadowObjs from the first two children of Tou_ying_xiang_ji. If the render
            // texture loads, it assigns the texture to the camera at child index 1 of each object
            // and enables that camera.
            _shadowObjs = new GameObject[2];
            var tf = _view.Tou_ying_xiang_ji.transform;
            for (int i = 0; i < 2; i++)
            {
                _shadowObjs[i] = tf.GetChild(i).gameObject;
            }
            var res = await AppCore.Res.LoadAsync<RenderTexture>("unittestingskewer.seg/texture/道具投影.rendertexture", Token, XPI.Res.ReleasePolicy.Never);
            if (res.IsLoaded)
            {
                for (int i = 0; i < 2; i++)
                {
                    Camera tem_Dao_ji = _shadowObjs[i].transform.GetChild(1).GetComponent<Camera>();
                    tem_Dao_ji.targetTexture = res.Result;
                    tem_Dao_ji.enabled = true;
                }
            }
        }

        /// <summary>
        /// 加载完成特效
        /// </summary>
        private async void LoadWndFinishEffect()
        {
            // Fire-and-forget: Init continues without waiting for the panel to appear.
            await AppCore.UI.ShowAsync(UIs.WndFinishEffect);
        }

        /// <summary>
        /// 加载烤串弹框界面
        /// </summary>
        private void LoadWndSkewerImagineBox()
        {
            // AR mode uses its own question panel in place of the imagine box.
            if (_isAR)
                AppCore.UI.Show(UIs.WndQuestionPanelAR);
            else
                AppCore.UI.Show(UIs.WndSkewerImagineBox);
        }

        #region 核心烤串流程
        /// <summary>
        /// Places the next four skewers and flips the plate to show them. When all questions are
        /// done, it calls Finish instead.
        /// </summary>
        private void SpawnSkewer()
        {
            _propCamera.enabled = false;
            // This is the only path to Finish. Both answer paths reach it through their final
            // SpawnSkewer call.
            if (_count >= _targetCount)
            {
                Finish();
                return;
            }
            // Each flip turns the plate 180° about x, alternating direction. The first call uses
            // the back points, rotates -180 and sets _isBack true; the next call uses the front
            // points and rotates +180.
            var angle = _barbecuePlate.localEulerAngles;
            Transform[] points;
            int hideShadowIndex = 0;
            if (_isBack)
            {
                angle.x += 180;
                points = _spawnFrontPoint;
                _isBack = false;
                hideShadowIndex = 1;
            }
            else
            {
                angle.x -= 180;
                points = _spawnBackPoint;
                _isBack = true;
            }

            // Shuffles the shared spawn array in place, so the four skewers land in different
            // slots each time.
            SortRandomArray(points);

            //剔除烤盘影响，重新计算下标
            int index = _count * 4;

            var word = _unitTestingProxy.GetCurrentWord();
            SkewerItemWidget rightItem = null;

            // Five option words minus the correct one leaves the distractors filled into slots
            // 0..3. AR mode skips this, and the widgets keep their characters.
            List<string> errorWords = null;
            if (!_isAR)
            {
                errorWords = new List<string>(_unitTestingProxy.GetCurrentOptionWords(5));
                errorWords.Remove(word);
            }

            // The slot's layer is applied to each skewer so the right camera renders it.
            var layer = points[0].gameObject.layer;
            for (int i = 0; i < 4; i++)
            {
                var item = _allSkewerItems[index + i];
                item.HideCorrectOrErrorIcon();
                if (!_isAR)
                    item.SetCharacter(errorWords[i]);
                //正确答案
                if (GetAniIndex(item.SkewerType) == _currentAniIndex && word != string.Empty)
                {
                    item.SetCharacter(word);
                    word = string.Empty;
                    rightItem = item;
                }
                var tf = item.transform;
                tf.parent = points[i];
                // AR entry lowers each skewer by 0.2 inside its slot.
                if (_unitTestingProxy.CheckIsAREnter())
                    tf.localPosition = Vector3.up * -0.2f;
                else
                    tf.localPosition = Vector3.zero;
                tf.localEulerAngles = Vector3.zero;
                tf.localScale = Vector3.one;
                // The slot's scale is applied to the skewer's effect object.
                item.Effect.transform.localScale = points[i].localScale;
                _unitTestingProxy.ChangeLayer(tf.gameObject, layer, false);
                item.gameObject.SetActive(true);
            }
            ListenAndJudgeQuest(index, _isBack, errorWords);
            // Example: _currentAniIndex 3 becomes 4 and is then reset to 0.
            _currentAniIndex++;
            if (_currentAniIndex > 3)
            {
                _currentAniIndex = 0;
            }
            if (word != string.Empty)//意味着没有匹配到所需要的动作，出现三次或以上了
            {
                for (int i = 0; i < 4; i++)
                {
                    // Fallback when no item in the target group appeared: the word goes to the
                    // first item whose group differs from the last eaten one. This is skipped for
                    // 听音辫字判断, where ListenAndJudgeQuest sets the characters.
                    var item = _allSkewerItems[index + i];
                    //匹配上一次不同的动画
                    if (GetAniIndex(item.SkewerType) != _lastAniIndex && _unitTestingProxy.GetCurrentQuestionTypes() != AnswerQuestionType.听音辫字判断)
                    {
                        item.SetCharacter(word);
                        rightItem = item;
                        break;
                    }
                }
            }
            //执行动画
            if (_barbecuePlateEffectAni == null)
                _barbecuePlateEffectAni = _view.Kao_lu_re_qi_xiao_guo.transform.GetChild(0).GetComponent<Animator>();
            bool isShow = false;
            if (_count > 0)
                _barbecuePlateEffectAni.SetTrigger("Hide");
            // Block shown on the previous flip. OnStart and OnComplete use it to switch that block
            // off.
            int oldindex = (_count - 1) * 4;
            // The rotation starts 0.4 s later and lasts 0.5 s. SetLink ties the tween to the view,
            // so it dies with it.
            _barbecuePlate.DOLocalRotate(angle, 0.5f).SetDelay(0.4f)
                .OnStart(() =>
                {
                    // Stops the sound that the previous flip's OnComplete started, then plays the
                    // flip sound and hides the old block's effects.
                    var info = Audio.Sound.GetInfo("unittestingskewer.seg/audio/sound/sfxcgcs002.ogg");
                    if (info != null)
                        info.Stop(false, true);
                    Audio.Sound.Play("unittestingskewer.seg/audio/sound/sfxcgcs001.ogg");
                    if (_count > 0)
                    {
                        oldindex = (_count - 1) * 4;
                        for (int i = 0; i < 4; i++)
                        {
                            _allSkewerItems[oldindex + i].Effect.SetActive(false);
                        }
                    }
                    _barbecuePlateEffectAni.gameObject.SetActive(false);
                })
                .OnUpdate(() =>
                {
                    // isShow makes the shadow swap happen once per flip.
                    if (isShow)
                        return;
                    if (_barbecuePlate.localEulerAngles.x < -33 || _barbecuePlate.localEulerAngles.x > 33)
                    {
                        isShow = true;
                        // hideShadowIndex 0 shows object 1 and hides object 0; 1 does the reverse.
                        if (hideShadowIndex == 0)
                        {
                            _shadowObjs[1].SetActive(true);
                        }
                        else
                        {
                            _shadowObjs[0].SetActive(true);
                        }
                        _shadowObjs[hideShadowIndex].SetActive(false);
                    }
                })
                .OnComplete(() =>
                {
                    // After the flip, it restores the heat effect and starts the plate sounds. It
                    // then opens the question, at the correct skewer's screen position in AR or
                    // through the imagine box otherwise.
                    _barbecuePlateEffectAni.gameObject.SetActive(true);
                    Audio.Sound.Play("unittestingskewer.seg/audio/sound/sfxcgcs002.ogg", true);
                    Audio.Sound.Play("unittestingskewer.seg/audio/sound/sfxcgcs003.ogg");
                    if (_isAR)
                    {
                        SendNotification("arquestionadditioncmds_show_question", _unitTestingProxy.GetCurrentQuestionTypes(), _unitTestingProxy.GetCurrentWordData(), WordToUIPosition(rightItem.GetShowQuestionPos()));

                        OpenARScanResult();
                    }
                    else
                    {
                        //延迟打开弹框
                        SendNotification("unittestingskewercmds_show_imagine_box", new Action(() =>
                        {
                            // The imagine box runs this callback when it is ready. It enables taps
                            // on the new block and clears the one-answer guard.
                            CurrentItemOpenClick(index);
                            _isCheckItemEd = false;
                        }));
                    }
                    
                    // Turns on the new block's effects, then deactivates and unbinds the previous
                    // block's objects.
                    for (int i = 0; i < 4; i++)
                        _allSkewerItems[index + i].Effect.SetActive(true);
                    if (_count > 0)
                    {
                        for (int i = 0; i < 4; i++)
                        {
                            var obj = _allSkewerItems[oldindex + i].gameObject;
                            obj.SetActive(false);
                            UnbindTVButton(obj);
                        }
                    }
                })
                .SetUpdate(false)
            .SetLink(_view.gameObject);
        }

        /// <summary>
        /// 监听并判断填句等题型
        /// </summary>
        /// <param name="index"></param>
        /// <param name="isBack"></param>
        /// <param name="errorWords"></param>
        private void ListenAndJudgeQuest(int index, bool isBack, List<string> errorWords)
        {
            // Only the 听音辫字判断 type needs this rearrangement; all other types return at once.
            if (_unitTestingProxy.GetCurrentQuestionTypes() != AnswerQuestionType.听音辫字判断)
                return;
            string word = _unitTestingProxy.GetCurrentWord();

            // The read character is sent to the panel before the skewers are relabeled.
            _readCharacter = _unitTestingProxy.GetTwoOptions()[0];
            SendNotification("unittestingskewercmds_set_current_read_character", _readCharacter);
            // isBack already holds the side just filled, so this chooses the unshuffled copy of
            // the same points.
            var points = isBack ? _backPoint : _frontPoint;
            List<SkewerItemWidget> frontItems = new List<SkewerItemWidget>();
            List<SkewerItemWidget> backItems = new List<SkewerItemWidget>();

            //1、遍历当前4个位置
            for (int i = 0; i < points.Length; i++)
            {
                // Finds each item's slot in child order. Slots 0 and 3 go to frontItems and the
                // middle slots go to backItems. Example: items in child slots 3,1,0,2 give front
                // [item0, item2] and back [item1, item3].
                var item = _allSkewerItems[index + i];
                for (int j = 0; j < points.Length; j++)
                {
                    if (item.transform.parent == points[j])
                    {
                        if (j == 0 || j == 3)
                        {
                            frontItems.Add(item);
                        }
                        else
                        {
                            backItems.Add(item);
                        }
                        break;
                    }
                }
            }

            // Both groups must be non-empty. The code below also assumes backItems has exactly two
            // entries, since otherIndex is always 0 or 1.
            if (frontItems.Count <= 0 || backItems.Count <= 0)
                return;
            // Front items receive distractors and are scaled to zero, which leaves two visible
            // skewers.
            for (int i = 0; i < frontItems.Count; i++)
            {
                frontItems[i].SetCharacter(errorWords[i]);
                frontItems[i].transform.localScale = Vector3.zero;
            }
            //2、剔除正面的汉字，然后随机抽取一面显示正确汉字
            var wordItemIndex = UnityEngine.Random.Range(0, backItems.Count);
            // A random back item shows the current word; the other back item receives the opposite
            // mark.
            var wordItem = backItems[wordItemIndex];
            //显示正确汉字
            if (word == _readCharacter)
            {
                // Word equals read character: the word item gets the true icon and the other shows
                // errorWords[2] with the false icon. Otherwise the word item gets false and the
                // other shows the read character with true.
                wordItem.SetCharacter(word);
                wordItem.ShowCorrectOrErroeIcon(true);
                //给其他显示错误汉字
                var otherIndex = wordItemIndex != 0 ? 0 : 1;
                backItems[otherIndex].ShowCorrectOrErroeIcon(false);
                backItems[otherIndex].SetCharacter(errorWords[2]);
            }
            else//填写错误汉字
            {
                wordItem.SetCharacter(word);
                wordItem.ShowCorrectOrErroeIcon(false);
                var otherIndex = wordItemIndex != 0 ? 0 : 1;
                backItems[otherIndex].ShowCorrectOrErroeIcon(true);
                backItems[otherIndex].SetCharacter(_readCharacter);
            }
        }

        /// <summary>
        /// Enables taps for the block starting at index. Skewers left of x = -0.4 are flagged
        /// through BindTVButton's second argument.
        /// </summary>
        private void CurrentItemOpenClick(int index)
        {
            for (int i = 0; i < 4; i++)
            {
                var item = _allSkewerItems[index + i];
                item.CanClick(true);
                BindTVButton(item.gameObject, item.transform.position.x < -0.4f);
            }
        }
        /// <summary>
        /// Maps skewer types to the four reaction groups used by PlayAnimation; any unlisted type
        /// falls into group 0.
        /// </summary>
        private int GetAniIndex(SkewerType type)
        {
            int index = 0;
            switch (type)
            {
                case SkewerType.烤翅:
                case SkewerType.烤肠:
                case SkewerType.烤肉:
                    index = 0;
                    break;
                case SkewerType.烤鱼:
                case SkewerType.烤鱿鱼:
                case SkewerType.烤虾:
                    index = 1;
                    break;
                case SkewerType.烤土豆:
                case SkewerType.烤豆腐:
                    index = 2;
                    break;
                case SkewerType.烤洋葱:
                    index = 3;
                    break;
            }
            return index;
        }

        /// <summary>
        /// Runs after each answer animation. Once every question is answered, it locks all taps and
        /// flips the plate once more with all effects off. _isBack is left unchanged because no new
        /// skewers follow.
        /// </summary>
        private void CheckIsLastOption()
        {
            if (_count >= _targetCount)
            {
                CloseItemsClick();
                var angle = _barbecuePlate.localEulerAngles;
                if (_isBack)
                {
                    angle.x += 180;
                }
                else
                {
                    angle.x -= 180;
                }
                _barbecuePlateEffectAni.SetTrigger("Hide");
                // Same timing as the spawn flip: 0.5 s rotation after a 0.4 s delay.
                _barbecuePlate.DOLocalRotate(angle, 0.5f).SetDelay(0.4f)
                    .OnStart(() =>
                    {
                        var info = Audio.Sound.GetInfo("unittestingskewer.seg/audio/sound/sfxcgcs002.ogg");
                        if (info != null)
                            info.Stop(false, true);
                        for (int i = 0; i < _allSkewerItems.Length; i++)
                        {
                            _allSkewerItems[i].Effect.SetActive(false);
                        }
                    })
                .SetLink(_view.gameObject);
            }
        }
        /// <summary>
        /// 播放动画
        /// </summary>
        private void PlayAnimation(SkewerItemWidget item)
        {
            // Eat animation. The skewer detaches to the view and flies to the mouth in two 0.3 s
            // legs. Its stick (child 0) splits off and slides to x = 3 while the skewer shrinks to
            // zero. The stick is then reattached as child 0 with a reset transform, so the widget
            // can be reused.
            var tf = item.transform;
            var bambooSkewer = tf.GetChild(0);
            // The target scale is read from the old parent before SetParent runs on the next line.
            tf.DOScale(tf.parent.localScale, 0.3f).SetLink(tf.gameObject);
            tf.SetParent(_view.transform);
            tf.DOMove(_eatPoint.position + _eatOffset, 0.3f).OnComplete(() =>
            {
                bambooSkewer.SetParent(_view.transform);
                bambooSkewer.DOMoveX(3, 0.5f).SetLink(tf.gameObject);
            }).SetLink(tf.gameObject);
            tf.DOMove(_eatPoint.position + _eatOffset2, 0.3f).SetDelay(0.3f).SetLink(tf.gameObject);
            tf.DOScale(Vector3.zero, 0.5f).SetDelay(0.3f).OnComplete(() =>
            {
                bambooSkewer.SetParent(tf);
                bambooSkewer.localEulerAngles = Vector3.zero;
                bambooSkewer.localPosition = Vector3.zero;
                bambooSkewer.localScale = Vector3.one;
                bambooSkewer.SetAsFirstSibling();
                _propCamera.enabled = false;
                // Checking for the last question here means the final plate flip waits until the
                // skewer has vanished.
                CheckIsLastOption();
            }).SetLink(tf.gameObject);
            _duobaoAni.SetTrigger("Eat");
            _duobaoHeadAni.SetTrigger("Eat");
            // Range with int bounds excludes the upper bound, so each of the two sounds has an
            // even chance.
            if (UnityEngine.Random.Range(0, 2) == 0)
                Audio.Sound.Play("unittestingskewer.seg/audio/sound/sfxcgcs005.ogg");
            else
                Audio.Sound.Play("unittestingskewer.seg/audio/sound/sfxcgcs006.ogg");

            //吃完后多保的动画
            _unitTestingProxy.StreakOfCorrectAnswers += 1;

            //显示连赞
            var offsetTime = CheckStreakShow();

            // After 2 s plus any streak delay, it plays the reaction for the eaten skewer's group.
            // It waits that clip's length, then spawns the next skewers with hints after 5 s.
            // Example: streak 3 on 听音组词 adds 1.5 s, so the reaction starts at 3.5 s.
            DOTween.Sequence().AppendInterval(2 + offsetTime).AppendCallback(() =>
            {
                var time = 0f;
                switch (item.SkewerType)
                {
                    case SkewerType.烤翅:
                    case SkewerType.烤肠:
                    case SkewerType.烤肉:
                        Audio.Sound.Play("unittestingskewer.seg/audio/sound/sfxcgcs010.ogg");
                        Audio.Sound.Play("unittestingskewer.seg/audio/sound/sfxcgcs011.ogg");
                        _duobaoAni.SetTrigger("Power");
                        _duobaoHeadAni.SetTrigger("Power");
                        time = _powerTime;
                        // Records the group so the next SpawnSkewer fallback avoids repeating this
                        // reaction.
                        _lastAniIndex = 0;
                        break;
                    case SkewerType.烤鱼:
                    case SkewerType.烤鱿鱼:
                    case SkewerType.烤虾:
                        _duobaoAni.SetTrigger("Wave");
                        _duobaoHeadAni.SetTrigger("Wave");
                        Audio.Sound.Play("unittestingskewer.seg/audio/sound/sfxcgcs007.ogg");
                        time = _waveTime;
                        _lastAniIndex = 1;
                        break;
                    case SkewerType.烤土豆:
                    case SkewerType.烤豆腐:
                        Audio.Sound.Play("unittestingskewer.seg/audio/sound/sfxcgcs008.ogg");
                        Audio.Voice.Play("unittestingskewer.seg/audio/voice/vcs04004.ogg");
                        _duobaoAni.SetTrigger("Run");
                        _duobaoHeadAni.SetTrigger("Run");
                        time = _runTime;
                        _lastAniIndex = 2;
                        break;
                    case SkewerType.烤洋葱:
                        _duobaoAni.SetTrigger("Burp");
                        _duobaoHeadAni.SetTrigger("Burp");
                        Audio.Sound.Play("unittestingskewer.seg/audio/sound/sfxcgcs013.ogg");
                        //打嗝特殊效果
                        var obj = _view.Duo_bao_kou_qi_xiao_guo_01;
                        App.Main.EffectManager.HideHolders("多宝口气效果_01", obj);
                        App.Main.EffectManager.ShowHolders("多宝口气效果_01", obj);
                        // The second effect starts 0.36 s after the first.
                        DOTween.Sequence().AppendInterval(0.36f).AppendCallback(() =>
                        {
                            obj = _view.Duo_bao_kou_qi_xiao_guo;
                            App.Main.EffectManager.HideHolders("多宝口气效果", obj);
                            App.Main.EffectManager.ShowHolders("多宝口气效果", obj); ;
                        });
                        time = _burpTime;
                        _lastAniIndex = 3;
                        break;
                }
                DOTween.Sequence().AppendInterval(time).AppendCallback(() =>
                {
                    SpawnSkewer();
                    DoTips(5);
                }).SetLink(_view.gameObject);
            }).SetLink(_view.gameObject);
        }

        /// <summary>
        /// Returns the extra delay PlayAnimation must add. On every third consecutive correct
        /// answer, it schedules the praise notice and returns 0.6 s (notice at 0.5 s), or 1.5 s
        /// (notice at 1.25 s) for the four listed types. In the delayed call, a streak of 6 or more
        /// is reset to 0, so the praise shows at 3 and 6 and then counts again.
        /// </summary>
        private float CheckStreakShow()
        {
            var offsetTime = 0f;
            if (_unitTestingProxy.StreakOfCorrectAnswers > 0 && _unitTestingProxy.StreakOfCorrectAnswers % 3 == 0)
            {
                var offsetTimeDA = 0.5f;
                offsetTime = 0.6f;
                var quest = _unitTestingProxy.GetCurrentQuest();
                if (quest == AnswerQuestionType.听音组词 || quest == AnswerQuestionType.看图填词 || quest == AnswerQuestionType.听音填词 || quest == AnswerQuestionType.选字填句)
                {
                    offsetTime = 1.5f;
                    offsetTimeDA = 1.25f;
                }

                DOVirtual.DelayedCall(offsetTimeDA, () =>
                {
                    SendNotification("settlementcmds_show_continuous_likes", _unitTestingProxy.StreakOfCorrectAnswers);
                    //重新赋值重置
                    if (_unitTestingProxy.StreakOfCorrectAnswers >= 6)
                    {
                        _unitTestingProxy.StreakOfCorrectAnswers = 0;
                    }
                }).SetLink(_view.gameObject);
            }

            return offsetTime;
        }

        /// <summary>
        /// 关闭点击
        /// </summary>
        private void CloseItemsClick()
        {
            // Locks every pool widget, not only the current block, so no earlier skewer stays
            // tappable.
            for (int i = 0; i < _skewerItems.Length; i++)
            {
                var item = _skewerItems[i];
                item.CanClick(false);
                UnbindTVButton(item.gameObject);
            }

            if (ChineseCharacterUtility.IsTV())
            {
                RemoteControlManager.IsShowCursor = false;
            }
        }
        #endregion
        /// <summary>
        /// Single entry point for answers, from widget taps and ArScanResult. The answer is right
        /// when the item's character equals the current word. A null item (an AR scan with no
        /// matching widget) takes the wrong branch, whose AR path never touches item.
        /// </summary>
        public void CheckSkewerItem(SkewerItemWidget item, string word)
        {
            if (_isCheckItemEd)
                return;
            _isCheckItemEd = true;
            StopTips();

            var rightWord = _unitTestingProxy.GetCurrentWord();

            // item is never null here, so it is safe to read the item's character.
            if (item != null && item.GetCharacter() == rightWord)
            {
                if (_isAR)
                {
                    SendNotification("arquestionadditioncmds_hide_question");
                    SendNotification("arquestionadditioncmds_show_question_result", word, true);
                    DOTween.Sequence().AppendInterval(1).AppendCallback(() =>
                    {
                        SendNotification("arquestionadditioncmds_hide_question_result");
                        item.AREnter();
                        PlayAnimation(item);
                    }).SetLink(item.gameObject);
                }
                else
                {
                    // Delay before closing the box: 0.3 s for the four phrase types. For 听音辫字判断 it
                    // is 0.5 s when the read character matched the word and 1.5 s when it did not.
                    float time = 0;
                    if (_unitTestingProxy.GetCurrentQuestionTypes() == AnswerQuestionType.看图填词 || _unitTestingProxy.GetCurrentQuestionTypes() == AnswerQuestionType.听音填词 || _unitTestingProxy.GetCurrentQuestionTypes() == AnswerQuestionType.听音组词 || _unitTestingProxy.GetCurrentQuestionTypes() == AnswerQuestionType.选字填句)
                    {
                        time = 0.3f;
                        SendNotification("unittestingskewercmds_show_complete_pharse");
                    }
                    if (_unitTestingProxy.GetCurrentQuestionTypes() == AnswerQuestionType.听音辫字判断)
                    {
                        SendNotification("unittestingskewercmds_play_judge_tips_voice");
                        if (_readCharacter.Equals(_unitTestingProxy.GetCurrentWord()))
                        {
                            time = 0.5f;
                        }
                        else
                        {
                            time = 1.5f;
                        }

                    }
                    // For 选字填句 the box stays open, the character voice plays, and the box closes
                    // 2.5 s later. Other types close the box after the delay. PlayAnimation runs
                    // alongside this sequence, not after it.
                    DOTween.Sequence().AppendInterval(time).AppendCallback(() =>
                    {
                        if (_unitTestingProxy.GetCurrentQuestionTypes() != AnswerQuestionType.选字填句)
                        {
                            SendNotification("unittestingskewercmds_hide_imagine_box");
                        }
                        else
                        {
                            SendNotification("unittestingskewercmds_play_chaacter_voice", new Args.PlayCharacterVoiceArgs());
                        }

                    }).AppendInterval(_unitTestingProxy.GetCurrentQuestionTypes() == AnswerQuestionType.选字填句 ? 2.5f : time).AppendCallback(() =>
                    {
                        if (_unitTestingProxy.GetCurrentQuestionTypes() == AnswerQuestionType.选字填句)
                        {
                            SendNotification("unittestingskewercmds_hide_imagine_box", false);
                        }
                            
                    }).SetLink(item.gameObject);
                    PlayAnimation(item);
                }
                // Counting happens now, even in AR, where PlayAnimation starts 1 s later.
                _isSucceeded = true;
                _unitTestingProxy.AddAnswerData(AnswerResultType.答对, true);
                SendNotification("segmentunittestingcmds_update_progress_bar", true, true);
                Audio.Sound.Play("unittestingcommon.seg/audio/sound/sfxcgcs004.ogg");
                _count++;
                // On the last question, the AR scan view is hidden at once.
                if (_count >= _targetCount)
                {
                    SendNotification("arquestionadditioncmds_hide_scan");
                }
            }
            else
            {
                // Any wrong answer or unmatched scan breaks the streak.
                _unitTestingProxy.StreakOfCorrectAnswers = 0;
                //测试多宝惊吓
                if (_isAR)
                {
                    // AR wrong answers show the result for 1 s and reopen scanning. _count is not
                    // incremented, so the same question stays.
                    SendNotification("arquestionadditioncmds_show_question_result", word, false);
                    ShakeDuoBaoHead();
                    DOTween.Sequence().AppendInterval(1).AppendCallback(() =>
                    {
                        SendNotification("arquestionadditioncmds_hide_question_result");
                        OpenARScanResult();
                    }).SetLink(_duobaoHeadAni.gameObject);
                }
                else
                {
                    if (_unitTestingProxy.GetCurrentQuest() == AnswerQuestionType.听音辫字判断 || _unitTestingProxy.GetCurrentQuest() == AnswerQuestionType.选字填句)
                    {
                        SendNotification("unittestingskewercmds_set_quest_answer_state");
                    }
                    else
                    {
                        SendNotification("unittestingskewercmds_hide_imagine_box", false);
                    }
                    // The wrong skewer flies to the mouth, and the other distractors shrink.
                    // Duobao shakes his head. The skewer then drops to y 0 and z -0.45 on layer 0
                    // and shrinks away, and its parent's layer is restored.
                    var tf = item.transform;
                    tf.DOScale(Vector3.one, 0.5f).SetLink(tf.gameObject);
                    tf.DOMove(_eatPoint.position + _eatOffset, 0.5f).OnComplete(() =>
                    {
                        // HideOtherOption and RightOptionTips use (_count - 1) * 4. They rely on
                        // _count++ below having run before this 0.5 s tween ends.
                        HideOtherOption(item, rightWord);
                        ShakeDuoBaoHead();
                        _unitTestingProxy.ChangeLayer(tf.gameObject, 0, false);
                        tf.DOMoveZ(-0.45f, 0.5f).SetLink(tf.gameObject);
                        tf.DOMoveY(0, 0.5f).OnComplete(() =>
                      {
                          tf.DOScale(0, 0.5f).SetLink(tf.gameObject);
                          item.Effect.SetActive(true);
                          _unitTestingProxy.ChangeLayer(tf.gameObject, tf.parent.gameObject.layer, false);
                          var voice = "unittestingcommon.seg/audio/voice/vcs05007.ogg";
                          if (_unitTestingProxy.GetCurrentQuest() == AnswerQuestionType.听音辫字判断)
                          {
                              voice = "unittestingcommon.seg/audio/voice/vcs04006.ogg";
                          }
                          var playCharacterVoiceArgs = new Args.PlayCharacterVoiceArgs();
                          if (_unitTestingProxy.GetCurrentQuest() == AnswerQuestionType.选字填句)
                          {
                              SendNotification("unittestingskewercmds_show_complete_pharse");
                          }
                          // After the voice, the correct skewer is highlighted and its character
                          // is read. 选字填句 then waits 2.5 s, and the judge or sentence types close
                          // the box. A final 0.3 s (those two types) or 2 s wait leads to the next
                          // question.
                          DOTween.Sequence().AppendInterval(Audio.Voice.Play(voice,false).Length).AppendCallback(() =>
                          {
                              RightOptionTips(rightWord);
                              SendNotification("unittestingskewercmds_play_chaacter_voice", playCharacterVoiceArgs);
                          })
                          .AppendInterval(_unitTestingProxy.GetCurrentQuest() == AnswerQuestionType.选字填句 ? 2.5f : 0).AppendCallback(() =>
                          {
                              if (_unitTestingProxy.GetCurrentQuest() == AnswerQuestionType.听音辫字判断 || _unitTestingProxy.GetCurrentQuest() == AnswerQuestionType.选字填句)
                              {
                                  SendNotification("unittestingskewercmds_hide_imagine_box", false);
                              }
                          })
                          //听读音判断距离不一样，需要单独延迟
                          .AppendInterval(_unitTestingProxy.GetCurrentQuest() == AnswerQuestionType.听音辫字判断 || _unitTestingProxy.GetCurrentQuest() == AnswerQuestionType.选字填句 ? 0.3f : 2).AppendCallback(() =>
                          {

                              // CheckIsLastOption runs before SpawnSkewer, so the final flip
                              // starts before Finish.
                              CheckIsLastOption();
                              SpawnSkewer();
                              DoTips(5);
                          }).SetLink(_view.gameObject);
                      }).SetLink(tf.gameObject);
                    }).SetLink(tf.gameObject);
                    SendNotification("segmentunittestingcmds_update_progress_bar", false);
                    _count++;
                }
                // The second argument is false only for AR.
                _unitTestingProxy.AddAnswerData(AnswerResultType.答错, !_isAR);
            }
        }
        #region 多宝惊吓表情
        /// <summary>
        /// 多宝摇头
        /// </summary>
        private void ShakeDuoBaoHead()
        {
            // The two sounds and both Shake triggers fire together.
            Audio.Sound.Play("unittestingskewer.seg/audio/sound/sfxcgcs012.ogg");
            Audio.Sound.Play("unittestingskewer.seg/audio/sound/sfxcgcs012_1.ogg");
            _duobaoAni.SetTrigger("Shake");
            _duobaoHeadAni.SetTrigger("Shake");
        }
        #endregion
        #region AR扫描逻辑
        /// <summary>
        /// Clears the guard first, so every scan result is judged even when the last question was
        /// already answered.
        /// </summary>
        protected override void ArScanResult(string word)
        {
            var item = GetItem(word);
            _isCheckItemEd = false;
            CheckSkewerItem(item, word);
        }

        /// <summary>
        /// Returns the first pool widget showing the scanned character, or null if none does.
        /// </summary>
        private SkewerItemWidget GetItem(string word)
        {
            for (int i = 0; i < _skewerItems.Length; i++)
            {
                if (word == _skewerItems[i].GetCharacter())
                    return _skewerItems[i];
            }
            return null;
        }
        #endregion
        private void RightOptionTips(string word)
        {
            // Block of the question just answered, since _count was already incremented; only the
            // first matching skewer is tinted.
            var index = (_count - 1) * 4;
            for (int i = 0; i < 4; i++)
            {
                var item = _allSkewerItems[index + i];
                if (item.GetCharacter() == word)
                {
                    item.DoColorTips(_tipsColor);
                    break;
                }
            }
        }
        private void HideOtherOption(SkewerItemWidget optionItem, string word)
        {
            var index = (_count - 1) * 4;
            for (int i = 0; i < 4; i++)
            {
                var item = _allSkewerItems[index + i];
                // Shrinks every skewer in the block except the tapped one and the correct one.
                if (optionItem != item && item.GetCharacter() != word)
                    item.transform.DOScale(0, 0.5f).SetLink(item.gameObject);
            }
        }
        /// <summary>
        /// 完成
        /// </summary>
        private void Finish()
        {
            // TV bindings are removed at once; the ending starts 0.3 s later.
            RemoveTVConfig();
            DOTween.Sequence().AppendInterval(0.3f).AppendCallback(() =>
            {
                var time = 1f;
                // 烤串正确
                if (_isSucceeded)
                {
                    SendNotification("segmentunittestingcmds_show_finish_effect");
                    // When IsDrawCard is true, the celebration is skipped and the default 1 s wait
                    // applies.
                    if (!IsDrawCard())
                    {
                        _duobaoAni.SetTrigger("Happy");
                        _duobaoHeadAni.SetTrigger("Happy");
                        Audio.Sound.Play("unittestingskewer.seg/audio/sound/sfxcgcs014.ogg");
                        time = Audio.Voice.Play("unittestingskewer.seg/audio/voice/vcs04003.ogg").Length;
                    }
                }
                else
                {
                    Audio.Sound.Play("unittestingskewer.seg/audio/sound/sfxcgcs015.ogg");
                    _duobaoAni.SetTrigger("Lose");
                    _duobaoHeadAni.SetTrigger("Lose");
                    time = Audio.Voice.Play("unittestingskewer.seg/audio/voice/vcs04002.ogg").Length;
                }
                // Returns both animators to idle after the voice, then calls FinishGame after
                // another 0.5 s.
                DOTween.Sequence().AppendInterval(time).AppendCallback(() =>
                {
                    _duobaoAni.SetTrigger("Idle");
                    _duobaoHeadAni.SetTrigger("Idle");
                }).AppendInterval(0.5f).AppendCallback(() => FinishGame()).SetLink(_duobaoAni.gameObject);
            }).SetLink(_view.gameObject);
        }
        /// <summary>
        /// Shuffles in place. Arrays of widgets or transforms are passed as object[] through array
        /// covariance. Because Range(0, n) never returns n, every element moves (Sattolo's
        /// algorithm). Example with 4 elements: slot 3 swaps with 0..2, then slot 2 with 0..1, then
        /// slot 1 with 0.
        /// </summary>
        private void SortRandomArray(object[] array)
        {
            int n = array.Length;
            while (n > 1)
            {
                --n;
                int index = UnityEngine.Random.Range(0, n);
                var tmpValue = array[n];
                array[n] = array[index];
                array[index] = tmpValue;
            }
        }
        /// <summary>
        /// 点击返回按钮
        /// </summary>
        protected override void ClickReturnButton()
        {
            // Hints stop before the base return handling runs.
            StopTips();
            base.ClickReturnButton();
        }
        #region 功能定制
        /// <summary>
        /// AR mode never starts hints, so there is nothing to stop.
        /// </summary>
        private void StopTips()
        {
            if (_isAR)
                return;
            if (_tipsCor != null)
                ILRSTunnel.CurrentScene?.Coroutine.Remove(_tipsCor);
            // Stops the hint voice if it is currently playing.
            Audio.Voice.GetInfo("unittestingskewer.seg/audio/voice/vcs04005.ogg")?.Stop(false, true);
        }

        private void DoTips(float delay = 0)
        {
            if (_isAR)
                return;
            // Restarting always stops the old coroutine first, so at most one hint loop runs.
            StopTips();
            // No new hints start once every question is answered.
            if (_count >= _targetCount)
                return;
            _tipsCor = ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject, Tips(delay));
        }

        /// <summary>
        /// After the delay, it plays the hint voice (a 0.01 s wait for 听音辫字判断 instead). It then
        /// asks the box to show its hint and waits 0.05 s. After that it waits 4.95 s plus the
        /// character voice length, and repeats the voice and hint until stopped. Example: a 1.2 s
        /// character voice gives a 6.15 s gap. The gap is computed once per run.
        /// </summary>
        private IEnumerator Tips(float delay)
        {
            yield return Coro.Wait(delay);
            _currentQuest = _unitTestingProxy.GetCurrentQuest();
            var waitTimeOne = Coro.Wait(0.01f);
            if (_currentQuest != AnswerQuestionType.听音辫字判断)
                waitTimeOne = Coro.Wait(Audio.Voice.Play("unittestingskewer.seg/audio/voice/vcs04005.ogg").Length + 0.2f);
            yield return waitTimeOne;
            SendNotification("unittestingskewercmds_tips_imagine_box");
            //加0.05s的等待时间，因为字提示最后会有个0.05s的延迟，怕会展示的问题
            yield return Coro.Wait(0.05f);
            // This sum is computed once, so later repeats keep the first gap even if another
            // character voice plays.
            var waitOffset = 4.95f;
            if (Audio.CharacterVoice.CurrentAudio != null)
                waitOffset += Audio.CharacterVoice.CurrentAudio.Length;
            var waitTimeTwo = Coro.Wait(waitOffset);
            yield return waitTimeTwo;
            while (true)
            {
                Audio.Voice.Play("unittestingskewer.seg/audio/voice/vcs04005.ogg");
                yield return waitTimeOne;
                SendNotification("unittestingskewercmds_tips_imagine_box");
                yield return waitTimeTwo;
            }
        }

        #endregion

        #region TV盒子交互

        /// <summary>
        /// Only on TV: adds one config entry per button, each with the given camera and a (15, 30)
        /// pointer offset, and registers it with the TV controller.
        /// </summary>
        protected override void AddBindTVConfig(GameObject bindMainObj, GameObject[] buttonObjs, Camera camera)
        {
            if (ChineseCharacterUtility.IsTV())
            {
                var buttons = new List<GameObject>();

                // 获取配置
                var config = bindMainObj.AddComponent<RemoteControlItemConfig>();

                for (var indexBtn = 0; indexBtn < buttonObjs.Length; indexBtn++)
                {
                    var itemInfo = new RemoteControlItemConfigInfo();
                    buttons.Add(buttonObjs[indexBtn].gameObject);
                    itemInfo.item = buttons[indexBtn];
                    itemInfo.camera = camera;
                    // 脱手状态下的指针所在位置偏移量
                    itemInfo.screenOffset = new Vector2(15, 30);
                    // 添加配置
                    config.configs.Add(itemInfo);
                }

                // 添加节点配置
                AppCore.Facade.SendNotification("tvremotecontrollercmds_add_item_config", TVRemoteProxy.DefaultManifestName, config);
            }
        }
        #endregion
        /// <summary>
        /// 停止游戏
        /// </summary>
        protected override void StopGame()
        {
            // Hides whichever question panel LoadWndSkewerImagineBox opened for this mode.
            if (_isAR)
            {
                AppCore.UI?.Hide(UIs.WndQuestionPanelAR);
            }
            else
            {
                AppCore.UI?.Hide(UIs.WndSkewerImagineBox);
            }
        }
        protected override void HideSceneObj()
        {
            _view.Kao_chuan.SetActive(false);
            _view.Kao_lu_re_qi_xiao_guo.SetActive(false);
            _view.Zheng_mian.SetActive(false);
            _view.Bei_mian.SetActive(false);
            _view.Duo_bao_NOani_0.SetActive(false);
            _view.Tou_ying_xiang_ji.SetActive(false);
            // Pool widgets are hidden one by one as well as their scene containers.
            for (int i = 0; i < _skewerItems.Length; i++)
            {
                _skewerItems[i].gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// 移除
        /// </summary>
        protected override void OnRemoved()
        {
            // Taps and TV bindings are released before the base removal runs.
            CloseItemsClick();
            RemoveTVConfig();
            base.OnRemoved();
        }
    }
}
