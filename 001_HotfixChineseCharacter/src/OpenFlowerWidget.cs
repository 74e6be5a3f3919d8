/*
 * Drives a reading step in which a bee character waters flowers, with the result of the reading
 * deciding what it shows. InitFinder looks up scene objects by hierarchy path, and Init then
 * caches materials, textures and path positions and resets the scene. PlayStart runs the intro
 * coroutine. AfterHidePanel (the success path) and PlayBadFeedback (the failure path) both first
 * raise the water by the inherited _level through SetWaterHigh, then chain tweens. Each returns a
 * duration for the caller. _tempScaleFlower is shared state: the two feedback methods set it, and
 * Init and Skip read it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using ILRuntime.Redstone;
using static Hotfix.AppCore;
using App.Main;
using static Hotfix.Audio;
using static XPI.Res;
using static XPI.Aud;
using Hotfix.ChineseCharacter.CharacterLearning;
using Hotfix.ChineseCharacter.CharacterLearning.ReadStep;
using Hotfix.ChineseCharacter.R.CharacterLearning;
using Coro = ILRuntime.Redstone.Coro;
using XPI;

namespace Hotfix.ChineseCharacter
{
    public class OpenFlowerWidget : ReadInteractionBase
    {
        #region Variables
        /// <summary>
        /// World positions of the outer path points, cached once in Init and used as the bee's
        /// watering route in AfterHidePanel.
        /// </summary>
        private List<Vector3> _waterOutsidePathV3;
        public Texture[] smallFlowerTexList;//小花icon列表
        private Texture _smallFlowerTex;//小花icon
        private Material _waterMat;//水部分材质球
        private Transform[] _tempScaleFlower;//需要放大的花
        /// <summary>
        /// Index of the texture picked last time. It starts at 0, so on the first pick a draw of 0
        /// is bumped to 1.
        /// </summary>
        private int _smallFlowerNum;//随机不重复的材质序号，防止重复
        /// <summary>
        /// Id of the intro coroutine, kept so that Skip can remove it.
        /// </summary>
        ILRSCoroutine.CoroutineID _cor;//协程id
        /// <summary>
        /// Base delay before the first flower grows. Flower i starts at i * 0.2 + delayTime, so
        /// with 0.5 the flower at i = 3 starts at 1.1s.
        /// </summary>
        public float delayTime = 0.5f;//放大花之间的间隔时间

        public const string AB = "readstepopenflower.seg/prefab/openflower.prefab";
        public Transform[] normalFlowers;
        public Transform[] normalFlowersOutSide; public Transform[] normalFlowersInSide;
        public Transform[] childFlower; public Animator flowerAnim;
        public MeshRenderer waterMeshRenderer;
        public Transform[] waterInsidePath; public Transform[] waterOutsidePath;
        public Transform beeRole; public Animator beeAnim;
        public GameObject tool; public Animator toolAnim;
        #endregion

        #region override methods
        protected OpenFlowerWidget(Transform transform) : base(transform) { }

        /// <summary>
        /// Fills the fields that Init reads (tool, waterMeshRenderer, waterOutsidePath, flowers),
        /// so it has to run before Init.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            //浇水工具
            tool = BaseView.FindObject("书页内容/角色/Parent/水壶", transform);
            toolAnim = tool.transform.GetChild(0).GetComponent<Animator>();

            //蜜蜂角色
            beeRole = BaseView.FindObject("书页内容/角色", transform).transform;
            beeAnim = beeRole.GetChild(0).GetChild(0).GetComponent<Animator>();

            //外圈路径
            waterOutsidePath = new Transform[21];
            var waterOutsidePaths = BaseView.FindObject("路径/外圈路径", transform).transform;
            for (int i = 0; i < waterOutsidePaths.childCount; i++)
            {
                waterOutsidePath[i] = waterOutsidePaths.GetChild(i);
            }

            waterMeshRenderer = BaseView.FindObject("书页内容/角色/Parent/水壶/汉字新字教学@玄蜂_跟读开花_水壶_NOani_0/shuihu01/shuihu02/shuihu03/新字教学-跟读开花-水壶-液体", transform).GetComponent<MeshRenderer>();

            //大朵花装饰
            //外圈
            flowerAnim = BaseView.FindObject("书页内容/花朵/大朵/花/汉字新字教学@黄花_NOani_0", transform).GetComponent<Animator>();
            normalFlowersOutSide = new Transform[10];
            var flowersParent = BaseView.FindObject("书页内容/花朵/大朵/花", transform).transform;
            // Child index 0 is skipped, so children 1 to 10 become the outer flowers.
            for (int i = 0; i < normalFlowersOutSide.Length; i++) { normalFlowersOutSide[i] = flowersParent.GetChild(i + 1); }

            //小朵花
            childFlower = new Transform[1];
            childFlower[0] = BaseView.FindObject("书页内容/花朵/小朵/新字教学-跟读开花-幼苗", transform).transform;

            //尾迹特效定点
            tailMoveLastPoint = new Transform[1];
            // The trail end point is searched under the water mesh, not under the widget root.
            tailMoveLastPoint[0] = BaseView.FindObject("tailLastPoint", waterMeshRenderer.transform).transform;

            //尾迹特效路径点 
            tailEffectMovePath = new Transform[5];
            // Takes the first five children of "path" as trail points; the lookup is repeated on
            // each pass.
            for (int i = 0; i < 5; i++)
            {
                tailEffectMovePath[i] = BaseView.FindObject("path", transform).transform.GetChild(i);
            }

            //初始化需要动效的物体字典信息
            pageItem = BaseView.FindObject("书页内容", transform);
            infoDic = new Dictionary<int, PageItemInfo>();
            for (int i = 0; i < pageItem.transform.childCount; i++)
            {
                // Each page-content child is keyed by its sibling index and staggered by 0.05s, so
                // the child at i = 9 shows at 0.45s.
                infoDic.Add(i, new PageItemInfo() { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = i * 0.05f });
            }

            //远机位
            farCameraPoint = BaseView.FindObject("远机位", transform).transform;
        }

        public override void Init(GameObject[] gotoShowSpriteEffectObjs = null)
        {
            // Sound keys come first and voice keys follow, starting right after the last sound
            // index.
            _audioClips = new string[readstepopenflower_seg.audio.sound.all.Length + readstepopenflower_seg.audio.voice.all.Length];
            readstepopenflower_seg.audio.sound.all.CopyTo(_audioClips, 0);
            readstepopenflower_seg.audio.voice.all.CopyTo(_audioClips, readstepopenflower_seg.audio.sound.all.Length);

            splitPoint = new int[1];

            //指向展示一个常用特效
            showCommonTailEffect = true;
            singleCommonTailEffect = true;

            // The tail effect flags are set before this call so that they are in place when the
            // base Init runs.
            base.Init(gotoShowSpriteEffectObjs);

            // Must come before RandomSmallFlowerTex, which indexes the list this loads.
            LoadTex();

            // Unity's Renderer.materials returns per-renderer instances, so changing "_high" on
            // this material affects only this water mesh.
            _waterMat = waterMeshRenderer.materials[0];

            _waterOutsidePathV3 = new List<Vector3>();
            for (int i = 0; i < waterOutsidePath.Length; i++)
            {
                _waterOutsidePathV3.Add(waterOutsidePath[i].position);
            }
            RandomSmallFlowerTex();

            tool.SetActive(false);
            toolAnim.enabled = false;
            beeAnim.SetTrigger("idle");

            if (null != flowerAnim)
            {
                flowerAnim.gameObject.SetActive(false);
                flowerAnim.enabled = false;
            }
            // Hides the flowers left over from the last feedback, either the outer ring or the
            // seedling. The field is still null on the first Init.
            if (null != _tempScaleFlower && _tempScaleFlower.Length > 0)
            {
                for (int i = 0; i < _tempScaleFlower.Length; i++)
                {
                    _tempScaleFlower[i].gameObject.SetActive(false);
                }
            }

            // -0.5 is the empty water level, the same value WaterFlow drains back to.
            _waterMat.SetFloat("_high", -0.5f);
            beeRole.localEulerAngles = new Vector3(0, 52.136f, 0);

            EffectManager.StopHolders("播撒种子特效", tool);
            EffectManager.StopHolders("水滴特效", tool);
            EffectManager.StopHolders("水滴特效氛围", gameObject);
            EffectManager.StopHolders("中等水流特效", tool);
        }

        //加载小花所需的贴图
        private void LoadTex()
        {
            smallFlowerTexList = new Texture[5];
            for (int i = 0; i < smallFlowerTexList.Length; i++)
            {
                // Loads the first five texture keys one after another by blocking on Result, so
                // the texture list must have at least five entries.
                smallFlowerTexList[i] = AppCore.Res.Load<Texture>(readstepopenflower_seg.texture.all[i], XPI.Res.ReleasePolicy.Package).Result;
            }
        }

        //选择不重复的随机贴图
        private void RandomSmallFlowerTex()
        {
            // Range with int arguments excludes the upper bound. On a repeat, the index steps to
            // the next one and wraps: with 5 textures, a repeat of 4 becomes (4 + 1) % 5 = 0.
            int random = UnityEngine.Random.Range(0, smallFlowerTexList.Length);
            if (_smallFlowerNum == random)
            {
                random = (++random) % smallFlowerTexList.Length;
            }
            _smallFlowerNum = random;
            _smallFlowerTex = smallFlowerTexList[random];
        }

        /// <summary>
        /// The reading levels set through SetLevel.
        /// </summary>
        private static class WordLevel
        {
            public const int Bad = 0;
            public const int OK = 1;
            public const int Good = 2;
        }

        //调节水的高度
        private float SetWaterHigh(Action callBack)
        {
            float index = 0.13f;
            switch (_level)
            {
                case WordLevel.Good:
                    break;
                case WordLevel.OK:
                    index = 0.5f;
                    break;
                case WordLevel.Bad:
                    index = -0.2f;
                    break;
            }
            float min = 0, change = 0;
            if (index >= 0) { change = index / 0.7f * 0.5f; } else { change = min; }

            //水位上升
            _waterMat.DOFloat(index, "_high", change).SetLink(gameObject).OnComplete(() => { if (callBack != null) callBack(); });

            return change;
        }

        //水面流动特效展示
        private void WaterFlow()
        {
            //恢复水位高度
            _waterMat.DOFloat(-0.5f, "_high", 5).SetLink(gameObject);

            switch (_level)
            {
                case WordLevel.Good:
                    break;
                case WordLevel.OK:
                    EffectManager.ShowHolders("中等水流特效", tool);
                    _soundList.Add(Sound.Play(readstepopenflower_seg.audio.sound.sfxcgxzty131_ogg, false));
                    break;
                case WordLevel.Bad:
                    EffectManager.ShowHolders("水滴特效", tool);
                    EffectManager.ShowHolders("水滴特效氛围", gameObject);
                    _soundList.Add(Sound.Play(readstepopenflower_seg.audio.sound.sfxcgxzty134_ogg, false));
                    break;
            }
        }

        //答完后需要的操作
        public override float AfterHidePanel()
        {
            string finishAnim = "happy";
            string scaleKey = null;
            List<Vector3> movePath = new List<Vector3>();
            bool isNeedFlowerAnim = false;
            float moveTime = 0;
            float scaleTime = 0.5f;
            float pathTime = 2.5f;

            movePath = _waterOutsidePathV3;
            _tempScaleFlower = normalFlowersOutSide;
            isNeedFlowerAnim = true;
            scaleKey = readstepopenflower_seg.audio.sound.sfxcgxzty132_ogg;

            float time = pathTime + 0.5f;//动画总时长

            // No closing voice on this path, unlike PlayBadFeedback.
            _endVoiceKey = null;

            return time + SetWaterHigh(() =>
            {
                ChineseCharacterUtility.Invoke(RefSObject, () =>
                {
                    beeAnim.SetTrigger("water1"); toolAnim.SetTrigger("water1");

                    _soundList.Add(Sound.Play(readstepopenflower_seg.audio.sound.sfxcgxzty130_ogg, false));

                    WaterFlow();

                    //角色转头
                    beeRole.DOBlendableRotateBy(new Vector3(0f, 53f, 0f), 0.3f).OnComplete(() =>
                    {

                        //角色施洒移动
                        beeRole.DOPath(movePath.ToArray(), pathTime - 0.3f, PathType.Linear, PathMode.Full3D, 10).SetEase(Ease.Linear).SetLookAt(0.1f).OnComplete(() => { AfterMoveToWater(finishAnim); }).SetLink(beeRole.gameObject);

                    }).SetLink(beeRole.gameObject);

                    // Each flower's current scale is stored, it is set to zero, textured and
                    // shown, then it grows back. With 10 outer flowers, the last one starts at 9 *
                    // 0.2 + 0.5 = 2.3s, and each start plays scaleKey.
                    for (int i = 0; i < _tempScaleFlower.Length; i++)
                    {
                        Vector3 tempVecScale = _tempScaleFlower[i].localScale;
                        _tempScaleFlower[i].localScale = Vector3.zero;
                        // Every flower gets the single texture chosen in Init, written to its own
                        // material instance.
                        _tempScaleFlower[i].GetComponent<MeshRenderer>().materials[0].SetTexture("_MainTex", _smallFlowerTex);
                        _tempScaleFlower[i].gameObject.SetActive(true);

                        _tempScaleFlower[i].DOScale(tempVecScale, scaleTime).SetDelay(i * 0.2f + delayTime).SetLink(_tempScaleFlower[i].gameObject).OnStart(() =>
                        {
                            if (scaleKey != null)
                            {
                                _soundList.Add(Sound.Play(scaleKey, false));
                            }
                        });
                    }

                    //更换大花动画
                    if (null != flowerAnim && isNeedFlowerAnim)
                    {
                        ChineseCharacterUtility.Invoke(RefSObject, () =>
                        {
                            _soundList.Add(Sound.Play(readstepopenflower_seg.audio.sound.sfxcgxzty132_ogg, false));
                            flowerAnim.gameObject.SetActive(true);
                            flowerAnim.enabled = true;
                        }, _tempScaleFlower.Length * 0.2f);
                    }
                }, moveTime);
            });
        }

        /// <summary>
        /// Turns the bee back and sets idleBottle before the finish trigger on both animators. The
        /// sound depends on whether finishAnim is "disapointed"; AfterHidePanel passes "happy", so
        /// it takes the second sound.
        /// </summary>
        private void AfterMoveToWater(string finishAnim)
        {
            beeRole.DOLookAt(beeRole.position - Vector3.forward * 0.3f, 0.4f).SetLink(beeRole.gameObject);

            beeAnim.SetTrigger("idleBottle");
            toolAnim.SetTrigger("idleBottle");
            beeAnim.SetTrigger(finishAnim); toolAnim.SetTrigger(finishAnim);

            if (finishAnim == "disapointed")
            {
                _soundList.Add(Sound.Play(readstepopenflower_seg.audio.sound.sfxcgxzty136_ogg, false));
            }
            else
            {
                _soundList.Add(Sound.Play(readstepopenflower_seg.audio.sound.sfxcgxzty137_ogg, false));
            }
        }

        //播放错误反馈
        public override float PlayBadFeedback()
        {
            List<Vector3> movePath = new List<Vector3>();
            float moveTime = 0.5f;
            movePath.Add(beeRole.transform.position + new Vector3(-0.23f, -0.48f, 0));//移动点

            // Sets the closing voice for the failure path.
            _endVoiceKey = readstepopenflower_seg.audio.voice.vxzty1002_ogg;

            return 1 + SetWaterHigh(() =>
            {
                //角色移动
                beeRole.DOPath(movePath.ToArray(), moveTime, PathType.Linear, PathMode.Full3D, 10).SetEase(Ease.Linear).OnComplete(() =>
                {
                    beeRole.DOLocalRotate(new Vector3(0f, 90f, 0f), 0.2f).SetEase(Ease.Linear).SetLink(beeRole.gameObject);
                    toolAnim.SetTrigger("water1"); beeAnim.SetTrigger("water1");

                    XPI.Aud.IAudioPlaybackInfo sound;

                    sound = Sound.Play(readstepopenflower_seg.audio.sound.sfxcgxzty133_ogg, false);
                    _soundList.Add(sound);
                    EffectManager.ShowHolders("水滴特效", tool);
                    EffectManager.ShowHolders("水滴特效氛围", gameObject);
                    sound = Sound.Play(readstepopenflower_seg.audio.sound.sfxcgxzty134_ogg, false);
                    _soundList.Add(sound);

                    //角色转头回来                    
                    beeRole.DOLookAt(beeRole.position - Vector3.right * 0.3f, 1.8f).SetDelay(0.2f).SetLink(beeRole.gameObject).OnComplete(() =>
                    {
                        beeRole.DOLookAt(beeRole.position - Vector3.forward * 0.3f, 0.4f).SetLink(beeRole.gameObject);
                        beeAnim.SetTrigger("idleBottle");
                        toolAnim.SetTrigger("idleBottle");
                        beeAnim.SetTrigger("disapointed");
                        toolAnim.SetTrigger("disapointed");
                        sound = Sound.Play(readstepopenflower_seg.audio.sound.sfxcgxzty136_ogg, false);
                        _soundList.Add(sound);
                    });

                    // Switching to the seedling makes Skip and the next Init act on it instead of
                    // the outer ring.
                    _tempScaleFlower = childFlower;

                    //缩放出小朵花
                    for (int i = 0; i < _tempScaleFlower.Length; i++)
                    {
                        Vector3 tempVecScale = _tempScaleFlower[i].localScale;
                        _tempScaleFlower[i].localScale = Vector3.zero;

                        _tempScaleFlower[i].gameObject.SetActive(true);

                        // The single seedling grows over 1.5s with no stagger, since i is only 0.
                        _tempScaleFlower[i].DOScale(tempVecScale, 1.5f).SetDelay(i * 0.2f).SetLink(_tempScaleFlower[i].gameObject);
                    }

                    sound = Sound.Play(readstepopenflower_seg.audio.sound.sfxcgxzty135_ogg, false);

                    _soundList.Add(sound);
                }).SetLink(beeRole.gameObject);

            });
        }

        public override void PlayStart(Action cb)
        {
            base.PlayStart(cb);
            // The coroutine id is kept so Skip can stop the intro partway through.
            _cor = ChineseCharacterUtility.StartCor(RefSObject, StartCor(cb));
        }

        /// <summary>
        /// Intro timeline: wait 0.5s, scatter seeds with two sounds, wait 1.5s, turn over 0.3s,
        /// show the watering can, wait 2s, then talk for as long as the voice clip lasts. The
        /// callback fires only after the final idle triggers.
        /// </summary>
        IEnumerator StartCor(Action callBack)
        {
            yield return Coro.Wait(0.5f);
            beeAnim.SetTrigger("scatter");

            //播放绽放种子特效
            EffectManager.ShowHolders("播撒种子特效", beeAnim.gameObject);

            XPI.Aud.IAudioPlaybackInfo sound;

            sound = Sound.Play(readstepopenflower_seg.audio.sound.sfxcgxzty124_ogg, false);
            _soundList.Add(sound);
            sound = Sound.Play(readstepopenflower_seg.audio.sound.sfxcgxzty125_ogg, false);
            _soundList.Add(sound);

            yield return Coro.Wait(1.5f);

            beeAnim.SetTrigger("idle");

            //角色转头
            beeRole.DOLookAt(beeRole.position - Vector3.forward * 0.3f, 0.3f).SetEase(Ease.Linear).SetLink(beeRole.gameObject);

            yield return Coro.Wait(0.3f);

            //角色出现浇水壶
            tool.SetActive(true);
            toolAnim.enabled = true;
            beeAnim.SetTrigger("takeBottle");

            yield return Coro.Wait(2);

            beeAnim.SetTrigger("talkBottle");
            toolAnim.SetTrigger("talkBottle");

            // Waits exactly the length of the voice clip that Play returns.
            yield return Coro.Wait(Voice.Play(readstepopenflower_seg.audio.voice.vxzty1001_ogg, false).Length);

            beeAnim.SetTrigger("idleBottle");
            toolAnim.SetTrigger("idleBottle");

            if (null != callBack)
            {
                callBack();
            }
        }

        /// <summary>
        /// Stops the intro coroutine and shrinks the bee and tool to zero over 0.3s.
        /// </summary>
        public override void Skip()
        {
            base.Skip();

            if (null != _cor)
            {
                ChineseCharacterUtility.RemoveCor(_cor);
            }

            // beeAnim sits two levels below beeRole, so the tween is tied to beeRole's lifetime.
            beeAnim.transform.DOScale(0, 0.3f).SetEase(Ease.Linear).SetLink(beeRole.gameObject);
            toolAnim.transform.DOScale(0, 0.3f).SetEase(Ease.Linear).SetLink(toolAnim.gameObject);

            if (null != _tempScaleFlower && _tempScaleFlower.Length > 0)
            {
                for (int i = 0; i < _tempScaleFlower.Length; i++)
                {
                    // Killing first stops pending delayed grow tweens from starting after this
                    // shrink and restoring the scale.
                    _tempScaleFlower[i].DOKill();
                    _tempScaleFlower[i].DOScale(0, 0.3f).SetEase(Ease.Linear).SetLink(_tempScaleFlower[i].gameObject);
                }
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Tweens on beeRole are killed here on dispose; the others rely on SetLink to their
            // GameObjects.
            if (null != beeRole)
            {
                beeRole.DOKill();
            }
        }
        #endregion
    }
}
