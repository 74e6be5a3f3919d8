/*
 * Sets up one lesson target slot and later plays its unlock or highlight. InitTarget must run
 * first and must finish before PlayLightToTarget is called. It reads the lesson's checkpoint
 * config and stored task state and decides whether the target is finished. It then spawns either a
 * creature animator prefab or the lesson's sprite under Point, and loads the gold globe sprites.
 * ShowTarget freezes the creature on a frame that matches the finished state. PlayLightToTarget
 * starts a tween and returns its length, and the tween's end calls SetCurLearning. After each
 * await the code checks IsDisposed, so a widget torn down mid-load stops before it touches its
 * objects.
 */
using System.Collections.Generic;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    public class JoinTargetPartWidget : BaseWidget
    {
        public Transform Point { get; private set; }
        /// <summary>
        /// Three images, filled by InitFinder in index order 0 to 2, that pair by index with
        /// _goldGlobeSprites.
        /// </summary>
        public Image[] GlobeImages { get; private set; }
        public GameObject Cover { get; private set; }
        public GameObject LockMark { get; private set; }
        public GameObject FinishMark { get; private set; }
        public GameObject TitleLabel { get; private set; }

        /// <summary>
        /// True only when InitTarget took the sprite branch. ShowTarget skips the creature animator
        /// in that case, and PlayUnlockTarget picks its sound and lock handling from it.
        /// </summary>
        private bool _isShowingSprite;
        private Animator _tunTunGuaiAnim;
        private bool _isTargetFinish;
        private Sprite[] _goldGlobeSprites;
        private JoinPartTitleLabelWidget _titleLabelWidget;
        /// <summary>
        /// Only mode 1 creates _titleLabelWidget, and SetCurLearning checks the same value before
        /// it uses the widget.
        /// </summary>
        private int _mode;

        protected JoinTargetPartWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            // The base lookups run first, then each named child is found under this widget's
            // transform.
            base.InitFinder();
            Point = BaseView.FindObject("Point", transform).transform;
            GlobeImages = new Image[]
            {
                BaseView.FindObject("罩子0", transform).GetComponent<Image>(),
                BaseView.FindObject("罩子1", transform).GetComponent<Image>(),
                BaseView.FindObject("罩子2", transform).GetComponent<Image>()
            };
            Cover = BaseView.FindObject("罩子遮罩", transform);
            LockMark = BaseView.FindObject("锁", transform);
            FinishMark = BaseView.FindObject("完成", transform);
            TitleLabel = BaseView.FindObject("标题", transform);
        }

        public async UniTask InitTarget(int currentLessonIndex, int mode)
        {
            _mode = mode;
            var configProxy = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy");
            var checkpointGameData = configProxy.GetCheckpointGame(currentLessonIndex);

            var taskProxy = AppCore.Facade.GetProxy<StorageLessonTaskDataProxy>("StorageLessonTaskDataProxy");
            var taskData = taskProxy.GetTaskData(currentLessonIndex);
            // The stored task state is the default source for whether the target counts as done.
            _isTargetFinish = taskData.IsFinish();

            // 连续播放 或者 新字巩固
            if (AppCore.Facade.GetProxy<GameProxy>("GameProxy").isFromConnectCourse)
            {
                // When coming from a connected course, the result of RepeatPlay replaces the
                // stored finish state.
                _isTargetFinish = AppCore.Facade.GetProxy<GameProxy>("GameProxy").RepeatPlay();
            }

            if (_mode == 1)
            {
                TitleLabel.SetActive(true);
                // The title widget is only created in mode 1. It gets state 2 when finished, and
                // SetCurLearning later sets it to 0.
                _titleLabelWidget = AddWidget<JoinPartTitleLabelWidget>(TitleLabel.transform);
                _titleLabelWidget.Init("新字巩固");
                if (_isTargetFinish)
                {
                    _titleLabelWidget.SetState(2);
                }
            }
            
            // Gift checkpoints and connected-course entry show the creature prefab. Every other
            // case shows the lesson's sprite.
            if (checkpointGameData.IsGift() || AppCore.Facade.GetProxy<GameProxy>("GameProxy").isFromConnectCourse)
            {
                var tunTunGuaiRes = await AppCore.Res.LoadAsync<GameObject>("characterlearningjoinpart.seg/prefab/tuntunguai.prefab", Token);
                if (IsDisposed) return;
                if (tunTunGuaiRes.IsLoaded)
                {
                    // The Animator sits on the first child of the spawned prefab, not on its root.
                    _tunTunGuaiAnim =
                        Object.Instantiate(tunTunGuaiRes.Result, Point).transform.GetChild(0).GetComponent<Animator>();
                }

                // In the creature branch only the middle globe image stays visible, whether or not
                // the target is finished.
                GlobeImages[0].gameObject.SetActive(false);
                GlobeImages[2].gameObject.SetActive(false);
                if (_isTargetFinish)
                {
                    Cover.SetActive(false);
                    LockMark.SetActive(false);
                    FinishMark.SetActive(true);
                }
            }
            else
            {
                _isShowingSprite = true;
                var spriteRes = await AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy")
                    .LoadSpriteDefaultPrefab(checkpointGameData.SpriteOrGiftID);
                if (IsDisposed) return;
                if (spriteRes != null)
                {
                    var spriteObj = Object.Instantiate(spriteRes, Point);
                    // The scale is 230 times the per-sprite globe factor. For example, a factor of
                    // 0.5 gives a uniform local scale of 115.
                    spriteObj.transform.localScale = Vector3.one * 230 * configProxy.GetSpriteSizeInGlobe(checkpointGameData.SpriteOrGiftID);

                    var spriteTypeName = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy")
                        .GetSpriteTypeName(checkpointGameData.SpriteOrGiftID); 
                    ChineseCharacterUtility.ChangeLayer(spriteObj.transform, 5);

                    // Paper-sprite game types get the outline shader treatment. All other types
                    // get a frozen idle pose instead.
                    if (checkpointGameData.GameType.Equals(CheckpointGameType.粘纸片精灵.ToString()))
                    {
                        MakePaperSprite(spriteObj);
                    }
                    else
                    {
                        SetSpriteAnimator(checkpointGameData, spriteObj);
                    }
                }

                // A finished sprite target drops the cover, the lock and the outer globe images,
                // and shows the finish mark.
                if (_isTargetFinish)
                {
                    Cover.SetActive(false);
                    GlobeImages[0].gameObject.SetActive(false);
                    GlobeImages[2].gameObject.SetActive(false);
                    LockMark.SetActive(false);
                    FinishMark.SetActive(true);
                }
            }

            // Cancellation is suppressed here, so a cancelled load falls through to the IsDisposed
            // check instead of throwing.
            await LoadGoldSprites().SuppressCancellationThrow();
            if (IsDisposed) return;
            if (_isTargetFinish)
            {
                for (int i = 0; i < GlobeImages.Length; i++)
                {
                    // Finished targets switch to the gold sprites right away. Unfinished ones
                    // switch later in PlayUnlockTarget.
                    GlobeImages[i].sprite = _goldGlobeSprites[i];
                    GlobeImages[i].SetNativeSize();
                }
            }
        }

        public async UniTask LoadGoldSprites()
        {
            // The three sprites load in parallel. WhenAll returns them in array order, which is
            // the order that matches the GlobeImages indexes.
            var (isCanceled, ress) = await UniTask.WhenAll(new[]
                {
                    AppCore.Res.LoadAsync<Sprite>("_com#storymap/ui/lessoninfo/normal/globering1.png", Token).AsUniTask(),
                    AppCore.Res.LoadAsync<Sprite>("_com#storymap/ui/lessoninfo/normal/globebottom1.png", Token).AsUniTask(),
                    AppCore.Res.LoadAsync<Sprite>("_com#storymap/ui/lessoninfo/normal/globle1.png", Token).AsUniTask()
                })
                .SuppressCancellationThrow();
            // If the widget was disposed mid-load, _goldGlobeSprites stays unset.
            if (IsDisposed) return;
            _goldGlobeSprites = new Sprite[ress.Length];
            for (int i = 0; i < ress.Length; i++)
            {
                _goldGlobeSprites[i] = ress[i].Result;
            }
        }

        /// <summary>
        /// Runs as fire-and-forget async void, so callers cannot await it. It gathers every
        /// material on every SkinnedMeshRenderer under the sprite. Unity's Renderer.materials hands
        /// back per-renderer instances, so these edits leave the shared assets untouched.
        /// </summary>
        public async void MakePaperSprite(GameObject spriteObj)
        {
            var materialRes = await AppCore.Res.LoadAsync<Material>("_com#storymap/material/边缘发光.mat", Token);
            if (!IsDisposed && materialRes.IsLoaded)
            {
                List<Material> meshMaterials = new List<Material>();
                //得到所有的模型材质
                var skinnedMeshRenderers = spriteObj.GetComponentsInChildren<SkinnedMeshRenderer>();
                for (int i = 0; i < skinnedMeshRenderers.Length; i++)
                {
                    for (int j = 0; j < skinnedMeshRenderers[i].materials.Length; j++)
                    {
                        meshMaterials.Add(skinnedMeshRenderers[i].materials[j]);
                    }
                }
            
                for (int i = 0; i < meshMaterials.Count; i++)
                {
                    // Every collected material gets the prefix, including those skipped just
                    // below.
                    meshMaterials[i].name = "新的_" + meshMaterials[i].name;
                    // Materials using either of these transparent shaders keep their own shader
                    // and settings.
                    if (meshMaterials[i].shader.name == "Babybus/Unlit/Transparent" || meshMaterials[i].shader.name == "Unlit/Transparent")
                        continue;
                    meshMaterials[i].shader = materialRes.Result.shader;
                    // Queue 3000 is Unity's transparent range, so outlined materials draw after
                    // opaque geometry.
                    meshMaterials[i].renderQueue = 3000;
                    meshMaterials[i].SetColor("_Color", Color.white);
                    meshMaterials[i].SetColor("_OutlineColor", Color.white);
                    meshMaterials[i].SetFloat("_Outl", 1.0f);
                    meshMaterials[i].SetFloat("_Outline", 2.3f);
                    meshMaterials[i].SetFloat("_Factor", 0.0f);
                }
            }
        }

        /// <summary>
        /// Builds an override of the shared course-task controller. It swaps the clip of the named
        /// idle state for this sprite's own idle clip when one loads, so the base controller asset
        /// stays unchanged.
        /// </summary>
        public async void SetSpriteAnimator(CheckpointConfigData gameData, GameObject spriteObj)
        {
            var resProxy = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
            var res = await AppCore.Res.LoadAsync<RuntimeAnimatorController>(
                "_com#storymap/animator/sprite_coursetask.controller", Token);
            if (!IsDisposed && res != null)
            {
                var controller = new AnimatorOverrideController(res.Result);

                var idleRes2 = await AppCore.Res.LoadAsync<AnimationClip>(resProxy.GetSpriteIdlePath(gameData.SpriteOrGiftID), Token);
                if (IsDisposed) return;
                // If the idle clip is missing, the base controller's clip stays in place.
                if (idleRes2?.Result != null)
                {
                    controller["小嘀嗒_待机"] = idleRes2.Result;
                }

                var animator = spriteObj.GetComponent<Animator>();
                animator.runtimeAnimatorController = controller;
                // The animation starts 10% into the idle state, and speed 0 then holds that pose
                // as a still frame.
                animator.Play("小嘀嗒_待机", 0, 0.1f);
                animator.speed = 0;
            }
        }

        /// <summary>
        /// Activates the slot. For the creature variant it also freezes the animator on a static
        /// frame, so InitTarget must have completed first.
        /// </summary>
        public void ShowTarget()
        {
            gameObject.SetActive(true);
            if (!_isShowingSprite)
            {
                if (_isTargetFinish)
                {
                    // Normalized time 1 shows the last frame of the opened clip for a finished
                    // target. Otherwise the gift idle clip holds at 10%.
                    _tunTunGuaiAnim.Play("吞吞怪_打开静帧", 0, 1);
                }
                else
                {
                    _tunTunGuaiAnim.Play("吞吞怪_开礼物1_待机", 0, 0.1f);
                }

                _tunTunGuaiAnim.speed = 0;
            }
        }

        public void SetCurLearning()
        {
            if (_mode == 1)
            {
                _titleLabelWidget.SetState(0);
            }
        }

        /// <summary>
        /// Returns how many seconds the started effect lasts: 0.5 for a finished target, 1 for an
        /// unlock.
        /// </summary>
        public float PlayLightToTarget()
        {
            if (_isTargetFinish)
            {
                return PlayLight();
            }

            return PlayUnlockTarget();
        }

        float PlayUnlockTarget()
        {
            // Without ComplexData the ease is a constant-zero curve, so the lock rotation makes no
            // progress and only the scaling shows.
            var animationCurve = AppCore.ComplexData == null
                ? AnimationCurve.Constant(0, 1, 0)
                : AppCore.ComplexData.GetCurve("openCover");
            var makeTrans = LockMark.transform;
            var seq = DOTween.Sequence();
            if (_isShowingSprite)
            {
                DG.Tweening.Sequence sequence;
                Sound.PlayAsync("_com#storymap/audio/sound/sfxcgdt01024.ogg", Token);
                (sequence = seq).Append(makeTrans.DOLocalRotate(new Vector3(0, 0, 60), 0.8f)
                    .SetEase(animationCurve));
                sequence.Insert(0, LockMark.transform.DOScale(1.3f, 0.2f));
                sequence.Append(makeTrans.DOScale(0, 0.2f));
                // Linking to LockMark kills the sequence if that object is destroyed, so
                // OnComplete will not run on dead objects.
                sequence.SetLink(LockMark);
                sequence.OnComplete(() =>
                {
                    LockMark.SetActive(false);
                    SetCurLearning();
                    Cover.SetActive(false);
                });
            }
            else
            {
                DG.Tweening.Sequence sequence;
                Sound.PlayAsync("_com#storymap/audio/sound/sfxcgdt01025.ogg", Token);
                // The creature variant reactivates the lock before animating it. The sprite
                // variant animates it as it is.
                LockMark.SetActive(true);
                (sequence = seq).Append(makeTrans.DOLocalRotate(new Vector3(0, 0, 60), 0.8f)
                    .SetEase(animationCurve));
                sequence.Insert(0, makeTrans.DOScale(1.3f, 0.2f));
                sequence.Append(makeTrans.DOScale(0, 0.2f));
                sequence.SetLink(LockMark);
                sequence.OnComplete(() =>
                {
                    LockMark.SetActive(false);
                    SetCurLearning();
                    Cover.SetActive(false);
                });
            }

            // The gold sprites are applied at once while the lock animates. This needs
            // LoadGoldSprites to have filled _goldGlobeSprites during InitTarget.
            for (int i = 0; i < GlobeImages.Length; i++)
            {
                GlobeImages[i].sprite = _goldGlobeSprites[i];
                GlobeImages[i].SetNativeSize();
            }

            Sound.PlayAsync("characterlearningjoinpart.seg/audio/sound/sfxcgty01034.ogg", Token);
            return 1;
        }

        float PlayLight()
        {
            // A 0.5 s empty sequence delays SetCurLearning. It is linked to this widget's object,
            // so destroying that object kills the delay.
            DOTween.Sequence()
                .AppendInterval(0.5f)
                .OnComplete(() =>
                {
                    SetCurLearning();
                })
                .SetLink(gameObject);

            Sound.PlayAsync("characterlearningjoinpart.seg/audio/sound/sfxcgty01034.ogg", Token);
            return 0.5f;
        }
    }
}
