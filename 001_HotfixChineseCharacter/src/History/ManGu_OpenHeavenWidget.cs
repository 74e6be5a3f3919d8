/*
 * Drives the staged cloud-parting animations of three sub-level scenes, and Init's index picks
 * which one: 0 for 4_2, 1 for 4_3 and 2 for 4_4. InitFinder finds the scene roots, the blend-mesh
 * renderer and one cloud. Init shows one scene and looks up the transforms that the later calls
 * move. The 4_2 scene advances through the timed OnTakeChange overload, the 4_3 scene through the
 * one-argument overload and the 4_4 scene through OnTakeChange4. The last two share _currentStep,
 * which starts at 1 and picks the next stage on each call, and they report completion through the
 * stored callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.Serialization;

namespace Hotfix.ChineseCharacter.History
{
    public class ManGu_OpenHeavenWidget : BaseWidget
    {
        /// <summary>
        /// Holds the target Y, not the live position. Each 4_2 step adds the delta to it, so
        /// back-to-back calls keep stepping from the last target even while a tween is still
        /// running.
        /// </summary>
        private float _upCurrentY; //上云当前y
        private float _upDelta; //上云移动Y距离
        private float _downCurrentY; //下云当前y
        private float _downDelta; //下云下移动距离
        /// <summary>
        /// Callback shared by the 4_3 and 4_4 paths. Tween completions and the Step coroutine read
        /// it when they end, so a later call replaces the callback that an earlier, still-running
        /// stage will fire.
        /// </summary>
        private Action _action;
        public Transform[] upCloud;
        public Transform[] downCloud;
        public RectTransform[] clouds; //云朵
        public Transform[] clouds4_4; //小关卡4_4,场景上的云数组
        public RectTransform[] yeZis; //4_2下页子
        /// <summary>
        /// Index 0 is used by 4_3 stage 1 and index 1 by stage 2, in local Y.
        /// </summary>
        private readonly float[] _upEndY = {0.9f, 1.73f}; //上云最终移动距离
        private readonly float[] _downEndY = {-1.17f, -2.59f}; //下云最终移动距离
        /// <summary>
        /// YeZiMove indexes this by each leaf's position in yeZis, so yeZis can hold at most two
        /// entries.
        /// </summary>
        private readonly float[] _yeZiEndX = {100, -172};

        /// <summary>
        /// Stage 5 uses entries 0 and 1, and stage 6 uses entries 2 and 3, in anchored UI X.
        /// </summary>
        private readonly float[] _cloudsEndX =
        {
            199, -260, 313, -215 //分别为左右的云需要移动的最终距离
        };

        /// <summary>
        /// Stages 4 to 6 of 4_4 read indices 0, 3, 2, 1 and 4 in that order, so the upper piece
        /// goes 0.65, 0.91, 0.81, 0.73 and then 1. The lower array is read with the same indices.
        /// </summary>
        private readonly float[] _upCloudY = {0.65f, 0.73f, 0.81f, 0.91f, 1f}; //上云朵4_3阶段1-2    4_4阶段1-5
        private readonly float[] _downCloudY = {-0.4838f, -0.4838f, -0.526f, -0.6614f, -0.75f}; //1-2    4_4阶段1-5
        /// <summary>
        /// OnTakeChange(Action) increments this as soon as it starts a stage, and Step increments
        /// it only after its waits. Values above 6 match no case in either switch.
        /// </summary>
        private int _currentStep = 1; //当前阶段 
        /// <summary>
        /// Index 0 is used in stages 1 and 3, and index 1 in stages 2 and 4.
        /// </summary>
        private readonly float[] _cloudx_1 = {1.85f, 3.04f}; //关卡4_4阶段1和2的靠右边的两块云左移x距离
        private readonly float[] _cloudx_2 = {-2.1f, -2.96f}; //关卡4_4阶段1和2的靠左边的两块云左移x距离
        private readonly float[] _cloudx_3 = {1.87f, 2.86f}; //关卡4_4阶段3和4的靠右边的两块云左移x距离
        private readonly float[] _cloudx_4 = {-1.98f, -2.93f}; //关卡4_4阶段3和4的靠左边的两块云左移x距离
        public GameObject scene4_2;
        public GameObject scene4_3;
        public GameObject scene4_4;

        /// <summary>
        /// Assigned only by Init(2). Step writes its integer parameter twice per stage.
        /// </summary>
        private Animator _panGuAni;

        /// <summary>
        /// Hides all three scenes, then shows the one picked by index and rebuilds upCloud and
        /// downCloud from it. Any index other than 0, 1 or 2 leaves all three scenes hidden and the
        /// arrays unchanged. The scene roots come from InitFinder, so that must have run first.
        /// </summary>
        public void Init(int index = 0)
        {
            scene4_2.SetActive(false);
            scene4_3.SetActive(false);
            scene4_4.SetActive(false);
            switch (index)
            {
                case 0: //小关卡4_2云朵
                    scene4_2.SetActive(true);
                    upCloud = new[]
                    {
                        BaseView
                            .FindObject("开天辟地/场景关卡4-2/上云", transform)
                            .transform,
                        BaseView
                            .FindObject("开天辟地/场景关卡4-2/上云（最终位置）", transform)
                            .transform, //上云  
                        //上云的最终位置
                    };
                    downCloud = new[]
                    {
                        BaseView
                            .FindObject("开天辟地/场景关卡4-2/下云", transform)
                            .transform,
                        BaseView
                            .FindObject("开天辟地/场景关卡4-2/下云（最终位置）", transform)
                            .transform //下云云
                        //下云的最终位置
                    };
                    // Splits the path from each cloud to its marker object into six equal
                    // world-space Y steps. For example, a start y of 2 and a marker y of 5 give a
                    // delta of 0.5, so six timed OnTakeChange calls land exactly on 5.
                    _upCurrentY = upCloud[0].position.y;
                    _downCurrentY = downCloud[0].position.y;
                    _upDelta = (upCloud[1].position.y - _upCurrentY) / 6; //将y移动分为6份
                    _downDelta = (downCloud[1].position.y - _downCurrentY) / 6;
                    break;
                case 1:
                    scene4_3.SetActive(true);
                    upCloud = new[]
                    {
                        BaseView
                            .FindObject("开天辟地/场景关卡4-3/1上云", transform)
                            .transform
                    };
                    downCloud = new[]
                    {
                        BaseView
                            .FindObject("开天辟地/场景关卡4-3/2下云", transform)
                            .transform
                    };
                    break;
                case 2:
                    scene4_4.SetActive(true);
                    upCloud = new[]
                    {
                        BaseView //开天辟地02
                            .FindObject("开天辟地/场景关卡4-4/开天辟地02", transform)
                            .transform
                    };
                    downCloud = new[]
                    {
                        BaseView //开天辟地01
                            .FindObject("开天辟地/场景关卡4-4/开天辟地01", transform)
                            .transform
                    };
                    clouds4_4 = new[]
                    {
                        BaseView //云3
                            .FindObject("开天辟地/场景关卡4-4/云雾01", transform)
                            .transform,
                        BaseView
                            .FindObject("开天辟地/场景关卡4-4/云雾02", transform)
                            .transform, //云4
                        BaseView
                            .FindObject("开天辟地/场景关卡4-4/云雾03", transform)
                            .transform, //云2
                        BaseView
                            .FindObject("开天辟地/场景关卡4-4/云雾04", transform)
                            .transform //云1
                    };
                    // These three are set only in this case, so OnTakeChange4 and its helpers need
                    // Init(2) first.
                    _effectPan = BaseView.FindObject("开天辟地/场景关卡4-4/盘古施力", transform);
                    _effectNor = BaseView.FindObject("开天辟地/场景关卡4-4/天地震颤", transform);
                    _panGuAni = BaseView.FindObject("开天辟地/场景关卡4-4/汉字@劈开天地_互动_顶天立地", transform)
                        .GetComponent<Animator>();
                    break;
            }
        }

        /// <summary>
        /// Moves the 4_2 clouds one sixth of the way to their markers. Only Init(0) computes the
        /// deltas this method needs, and a seventh call goes past the marker. Both tweens wait 0.5
        /// s and use OutBack with overshoot 20, so they swing well past the target before settling.
        /// </summary>
        public void OnTakeChange(Action action, float time) //4_2上下云
        {
            _upCurrentY += _upDelta; //准备上云
            upCloud[0]
                .DOMoveY(_upCurrentY, time)
                .SetDelay(0.5f)
                .SetEase(Ease.OutBack, 20f, -0.5f)
                .SetLink(upCloud[0].gameObject);
            _downCurrentY += _downDelta;
            downCloud[0]
                .DOMoveY(_downCurrentY, time)
                .SetDelay(0.5f)
                .SetEase(Ease.OutBack, 20f, -0.5f)
                .SetLink(downCloud[0].gameObject)
                .OnComplete(() => action());
        }
        
        /// <summary>
        /// Plays the 4_3 stage picked by _currentStep and keeps the action for that stage's
        /// completion. The counter advances right away rather than when the tweens end, so a quick
        /// second call starts the next stage over the running one. Once the step is past 6, no case
        /// matches, nothing plays and the action is never invoked.
        /// </summary>
        public void OnTakeChange(Action action)
        {
            //小关卡4_3上下云
            _action = action;
            switch (_currentStep)
            {
                // Stages 1 and 2 close the two clouds in local Y to the first and then the second
                // end values. Only the lower tween carries the callback, and both tweens last 0.5
                // s.
                case 1:
                    Audio.Sound.PlayAsync("hscharacterpangu.seg/audio/sound/pghd0403001.ogg", Token, false);
                    upCloud[0]
                        .DOLocalMoveY(_upEndY[0], 0.5f)
                        .SetLink(upCloud[0].gameObject);
                    downCloud[0]
                        .DOLocalMoveY(_downEndY[0], 0.5f)
                        .OnComplete(() => _action?.Invoke())
                        .SetLink(downCloud[0].gameObject);
                    break;
                case 2:
                    Audio.Sound.PlayAsync("hscharacterpangu.seg/audio/sound/pghd0403001.ogg", Token, false);
                    upCloud[0]
                        .DOLocalMoveY(_upEndY[1], 0.5f)
                        .SetLink(upCloud[0].gameObject);
                    downCloud[0]
                        .DOLocalMoveY(_downEndY[1], 0.5f)
                        .OnComplete(() => _action?.Invoke())
                        .SetLink(downCloud[0].gameObject);
                    break;
                // Animates the shader float _BlendRange on the background material down to 0 over
                // 0.5 s.
                case 3: //4-3大背景闭合
                    bgMeshRender.material
                        .DOFloat(0, "_BlendRange", 0.5f)
                        .OnComplete(() => _action?.Invoke())
                        .SetLink(bgMeshRender.gameObject);
                    break;
                // The cloud tween has no callback; this stage's completion comes from YeZiMove.
                case 4:
                    Audio.Sound.PlayAsync("hscharacterpangu.seg/audio/sound/pghd0403001.ogg", Token, false);
                    cloud
                        .DOLocalMoveY(0.5973438f, 0.5f);
                    YeZiMove();
                    break;
                // Stages 5 and 6 each slide one pair of UI clouds apart, and the second cloud of
                // the pair fires the callback.
                case 5:
                    clouds[0]
                        .DOAnchorPosX(_cloudsEndX[0], 0.5f)
                        .SetLink(clouds[0].gameObject);
                    clouds[1]
                        .DOAnchorPosX(_cloudsEndX[1], 0.5f)
                        .OnComplete(() => _action?.Invoke())
                        .SetLink(clouds[1].gameObject);
                    break;
                case 6:
                    clouds[2]
                        .DOAnchorPosX(_cloudsEndX[2], 0.5f)
                        .SetLink(clouds[2].gameObject);
                    clouds[3]
                        .DOAnchorPosX(_cloudsEndX[3], 0.5f)
                        .OnComplete(() => _action?.Invoke())
                        .SetLink(clouds[3].gameObject);
                    break;
            }

            _currentStep++;
        }

        /// <summary>
        /// Slides each leaf to its _yeZiEndX entry in 0.5 s. The local counter is captured by every
        /// completion closure, and the count it reaches decides when the stored callback fires.
        /// </summary>
        private void YeZiMove()
        {
            int count = 0;
            for (int i = 0; i < yeZis.Length; i++)
            {
                yeZis[i]
                    .DOAnchorPosX(_yeZiEndX[i], 0.5f)
                    .OnComplete(() =>
                    {
                        count++;
                        if (count == yeZis.Length - 1) _action?.Invoke();
                    })
                    .SetLink(yeZis[i].gameObject);
            }
        }

        /// <summary>
        /// Queues 4_4 stage _currentStep as a Step coroutine on the current scene's coroutine
        /// runner. If the scene or its runner is null, the stage silently does not start and the
        /// counter stays put. A null action keeps the previous callback. Because the step only
        /// advances when the coroutine ends, calling again before the callback arrives replays the
        /// same stage.
        /// </summary>
        public void OnTakeChange4(Action action) //4_4
        {
            if (action != null) _action = action;
            switch (_currentStep)
            {
                // Stage 1 pulses the force effect, waits 1.5 s, then pulses again while the inner
                // cloud pair spreads to its first offsets, and waits another 1.5 s.
                case 1:
                    SGlobal.CurrentScene?.Coroutine?.Add(SGlobal.CurrentScene, Step(OnChangeAnima, 1.5f,
                        () => {
                            OnChangeAnima();
                            OnMoveCloudX(clouds4_4[0], _cloudx_1[0], clouds4_4[1], _cloudx_2[0]);
                        },1.5f));
                    break;
                // Stages 2 and 3 move the clouds in the first half. Stage 2 takes the inner pair
                // to its second offsets, and stage 3 takes the outer pair to its first offsets.
                // Each ends with a second pulse.
                case 2:
                    SGlobal.CurrentScene?.Coroutine?.Add(SGlobal.CurrentScene, Step(
                        () => {
                            OnChangeAnima();
                            OnMoveCloudX(clouds4_4[0], _cloudx_1[1], clouds4_4[1], _cloudx_2[1]);
                        }, 1.5f, OnChangeAnima,1.5f));
                    break;
                case 3:
                    SGlobal.CurrentScene?.Coroutine?.Add(SGlobal.CurrentScene, Step(
                        () => {
                            OnChangeAnima();
                            OnMoveCloudX(clouds4_4[2], _cloudx_3[0], clouds4_4[3], _cloudx_4[0]);
                        }, 1.5f, OnChangeAnima,1.5f));
                    break;
                // Stage 4 takes the outer pair to its second offsets, then moves the upper and
                // lower pieces to the first Y pair with the isback flag false, so neither piece
                // uses the InBack ease.
                case 4:
                    SGlobal.CurrentScene?.Coroutine?.Add(SGlobal.CurrentScene, Step(
                        () => {
                            OnChangeAnima();
                            OnMoveCloudX(clouds4_4[2], _cloudx_3[1], clouds4_4[3], _cloudx_4[1]);
                        }, 1.5f, () => OnMoveCloudY(upCloud[0], _upCloudY[0], downCloud[0], _downCloudY[0],false),1.2f));
                    break;
                // Stages 5 and 6 only shuttle the Y pair: first to 0.91/-0.6614, then 0.81/-0.526,
                // then 0.73/-0.4838 and finally 1/-0.75. Each move takes a 1.2 s wait.
                case 5:
                    SGlobal.CurrentScene?.Coroutine?.Add(SGlobal.CurrentScene, Step(
                        () => OnMoveCloudY(upCloud[0], _upCloudY[3], downCloud[0], _downCloudY[3]), 1.2f,
                        () => OnMoveCloudY(upCloud[0], _upCloudY[2], downCloud[0], _downCloudY[2]),1.2f));
                    break;
                case 6:
                    SGlobal.CurrentScene?.Coroutine?.Add(SGlobal.CurrentScene, Step(
                        () => OnMoveCloudY(upCloud[0], _upCloudY[1], downCloud[0], _downCloudY[1]), 1.2f,
                        () => OnMoveCloudY(upCloud[0], _upCloudY[4], downCloud[0], _downCloudY[4],false),1.2f));
                    break;
            }
        }

        /// <summary>
        /// Runs one stage in two timed halves. It sets the Animator integer to 2n-1 and runs
        /// stepOne, waits, sets 2n and runs stepTwo, then waits again. For example, stage 3 writes
        /// 5 and then 6, taking 3 s for 1.5 + 1.5. The callback runs before the increment, so a
        /// callback that calls OnTakeChange4 straight away still reads the stage that just played.
        /// </summary>
        private IEnumerator Step(Action stepOne, float waitTime1, Action stepTwo, float waitTime2)
        {
            _panGuAni.SetInteger("顶天立地", _currentStep * 2 - 1);
            stepOne?.Invoke();
            yield return Coro.Wait(waitTime1);
            _panGuAni.SetInteger("顶天立地", _currentStep * 2);
            stepTwo?.Invoke();
            yield return Coro.Wait(waitTime2);
            _action?.Invoke();
            _currentStep++;
        }

        /// <summary>
        /// Plays the force sound and turns the effect off and then on, so the object is re-enabled
        /// even when it was already active.
        /// </summary>
        private void OnChangeAnima()
        {
            Audio.Sound.PlayAsync("hscharacterpangu.seg/audio/sound/pghd0405001.ogg", Token, false);
            _effectPan.SetActive(false);
            _effectPan.SetActive(true);
        }

        /// <summary>
        /// Slides two clouds to the given local X targets in 0.5 s, starting both sounds together.
        /// </summary>
        private void OnMoveCloudX(Transform trans1, float endValue1, Transform trans2,
            float endValue2) //伸展开天辟地04和05
        {
            Audio.Sound.PlayAsync("hscharacterpangu.seg/audio/sound/pghd0405002.ogg", Token, false);
            Audio.Sound.PlayAsync("hscharacterpangu.seg/audio/sound/pghd0405003.ogg", Token, false);
            trans1.DOLocalMoveX(endValue1, 0.5f)
                .SetLink(trans1.gameObject);
            trans2.DOLocalMoveX(endValue2, 0.5f)
                .SetLink(trans2.gameObject);
        }

        /// <summary>
        /// Moves the pair in local Y over 0.8 s and re-enables the tremor effect. With isback, the
        /// first piece starts at once with an InBack ease of overshoot 4, so it pulls back before
        /// going. Without it, the first piece also waits 0.4 s, so both move together with the
        /// default ease.
        /// </summary>
        private void OnMoveCloudY(Transform trans1, float endValue1, Transform trans2, float endValue2, bool isback = true) //收缩开天辟地
        {
            Audio.Sound.PlayAsync("hscharacterpangu.seg/audio/sound/pghd0405002.ogg", Token, false);
            Audio.Sound.PlayAsync("hscharacterpangu.seg/audio/sound/pghd0405003.ogg", Token, false);
            _effectNor.SetActive(false);
            _effectNor.SetActive(true);
            if (isback)
            {
                trans1.DOLocalMoveY(endValue1, 0.8f)
                    .SetEase(Ease.InBack, 4)
                    .SetLink(trans1.gameObject);
            }
            else
            {
                trans1.DOLocalMoveY(endValue1, 0.8f)
                    .SetDelay(0.4f)
                    .SetLink(trans1.gameObject);
            }

            trans2.DOLocalMoveY(endValue2, 0.8f)
                .SetDelay(0.4f)
                .SetLink(trans2.gameObject);
        }

        #region 小关卡：天昏地暗

        /// <summary>
        /// bgMeshRender and cloud are set by InitFinder; 4_3 stages 3 and 4 use them.
        /// </summary>
        public MeshRenderer bgMeshRender;
        public Transform cloud;
        private GameObject _effectPan; //关卡应用的盘古施力特效
        private GameObject _effectNor; //天地震颤特效

        #endregion

        protected ManGu_OpenHeavenWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Finds the 4_3 renderer, the 4_3 cloud and the three scene roots by path under this
        /// widget. Init toggles those roots, so this must run before it.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            bgMeshRender = BaseView.FindObject("开天辟地/场景关卡4-3/5-6过度", transform).GetComponent<MeshRenderer>();
            cloud = BaseView.FindObject("开天辟地/场景关卡4-3/7开天辟地02", transform).transform;
            scene4_2 = BaseView.FindObject("开天辟地/场景关卡4-2", transform);
            scene4_3 = BaseView.FindObject("开天辟地/场景关卡4-3", transform);
            scene4_4 = BaseView.FindObject("开天辟地/场景关卡4-4", transform);
        }
    }
}
