/*
 * Drives the big elf in one character-learning mini game. After the finders and Initialize run,
 * the elf loads four tint textures, and InitBigElf places it at its start point and builds four
 * coloured character effects. MoveToNextPos flings it along a path; trigger hits then decide what
 * happens next. A "Respawn"-tagged collider drops it into the front hole of the interaction
 * widget's queue, which may feed it a mushroom. A "大蘑菇" collider lands it on the big mushroom and
 * ends the game through the finish callback. The hole queue, the hold index and the guide flag are
 * shared with Interaction_0x592a_Widget.
 */
using System;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x592a
{
    public class TaiBigElf_Widget : BaseWidgetWithSObject
    {
        /// <summary>
        /// Invoked only by LastElfFallDown, once the elf has settled on the big mushroom.
        /// </summary>
        private Action _finishAction;
        public Texture2D[] bigElfColorTexs;
        /// <summary>
        /// Four effects, one per mushroom type index (0 to 3), each parented under the matching
        /// slot in the interaction widget's chineseEffects.
        /// </summary>
        [Header("字特效")] public GameObject[] _chineseEFs;
        [Header("变色特效")] private GameObject[] _changeColorEFs;
        private Collider _collider;

        private Animator _elfAnim;
        private Material _mat;

        private Interaction_0x592a_Widget _interactionW;

        /// <summary>
        /// Mushroom type from the most recent fed hole; LastElfFallDown replays that type's effect
        /// because the big mushroom carries no type of its own.
        /// </summary>
        private int _lastTypeIndex;

        /// <summary>
        /// Counts "Respawn" hits and is compared against GetCount() - 1 to tell whether another
        /// hole is still to come.
        /// </summary>
        private int _hitNum;

        #region 大精灵自动生成

        public Renderer BigElfRender { get; private set; }
        public Transform MushRoomPos { get; private set; }
        public Transform OriBigElfTF { get; private set; }
        public GameObject LongClickEF { get; private set; }

        protected TaiBigElf_Widget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// 查找部件
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            BigElfRender = BaseView.FindObject(
                "汉字新字教学@大精灵_NOani_0/新汉字-新字教学-角色-大精灵",
                transform).GetComponent<Renderer>();
            MushRoomPos = BaseView.FindObject(
                "汉字新字教学@大精灵_NOani_0/dajl_01/dajl_02/dajl_03/dajl_05/dajl_06/dajl_07/dajl_08/MushRoom",
                transform).transform;
            LongClickEF = BaseView.FindObject(
                "汉字新字教学@大精灵_NOani_0/长按屏幕特效",
                transform);
        }

        public void FindOutside(Transform outParent)
        {
            // Must run before InitBigElf, which reads OriBigElfTF.position.
            OriBigElfTF = BaseView.FindObject("太_小游戏/BigElfOriPos", outParent).transform;
        }

        #endregion

        protected override void Initialize()
        {
            base.Initialize();
            // Unity's Renderer.materials hands back this renderer's own material instances, so the
            // texture swaps below tint only this elf.
            _mat = BigElfRender.materials[0];
            // The model under child 0 carries the Animator; the same child is hidden and shown
            // again for the disappear effects.
            _elfAnim = transform.GetChild(0).GetComponent<Animator>();
            _collider = transform.GetComponent<Collider>();
            // Physics trigger events arrive as an object and are routed to OnTriggerEnter;
            // OnDispose removes the handler.
            gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);
            LoadBigElfColor();
        }

        public async void LoadBigElfColor()
        {
            // The four loads run together. Array order decides the type mapping: slot 0 gets
            // bigelf3, 1 bigelf7, 2 bigelf2 and 3 bigelf4. SetTypeShow indexes by mushroom type,
            // so reordering these lines recolours every type.
            var request = await UniTask.WhenAll(
                    AppCore.Res.LoadAsync<Texture2D>("z_0x592a.seg/texture/bigelf3.png",
                        Token).AsUniTask(true),
                    AppCore.Res.LoadAsync<Texture2D>("z_0x592a.seg/texture/bigelf7.png",
                        Token).AsUniTask(true),
                    AppCore.Res.LoadAsync<Texture2D>("z_0x592a.seg/texture/bigelf2.png",
                        Token).AsUniTask(true),
                    AppCore.Res.LoadAsync<Texture2D>("z_0x592a.seg/texture/bigelf4.png",
                        Token).AsUniTask(true))
                .SuppressCancellationThrow();

            // SuppressCancellationThrow turns cancellation into a (isCanceled, results) tuple;
            // Item2 holds the four load handles in request order.
            var resArray = request.Item2;
            // The await can outlive the widget, so nothing is written after disposal.
            if (IsDisposed) return;
            bigElfColorTexs = new Texture2D[4];
            for (var i = 0; i < bigElfColorTexs.Length; i++)
            {
                bigElfColorTexs[i] = resArray[i].Result;
            }

            // Slot 0 is the starting tint until a mushroom changes it.
            _mat.SetTexture("_MainTex", bigElfColorTexs[0]);
        }

        private void LoadCharacterEffect(string character)
        {
            // Loaded synchronously through .Result, so the effects exist as soon as InitBigElf
            // returns.
            var chineseEFData = AppCore.Res
                .Load<GameObject>(
                    "_segment#interaction/prefab/charactereffect.prefab")
                .Result;

            _chineseEFs = new GameObject[4];
            for (var i = 0; i < _chineseEFs.Length; i++)
            {
                // Needs _interactionW already set; InitBigElf assigns it before calling this
                // method.
                _chineseEFs[i] = UnityEngine.Object.Instantiate(chineseEFData, _interactionW.chineseEffects[i]);
                var effW = this.AddWidget<CharacterEffectWidget>(_chineseEFs[i].transform);
                effW.GetCharacterEffect(character, CharacterEffectType.叠字);
                // Creation order matches the mushroom type index used in ElfFallDown.
                SetColor(i, effW);
                // Created hidden; PlayCharacterEFandAudio switches them on.
                _chineseEFs[i].SetActive(false);
            }
        }

        private void SetColor(int index, CharacterEffectWidget characterEffectWidget)
        {
            // Index 0 is blue, 1 orange, 2 green, and anything else dark purple. The outline is
            // white in every case.
            switch (index)
            {
                case 0:
                    characterEffectWidget.SetFaceColor(ColorType.蓝色);
                    characterEffectWidget.SetOutLineColor(Color.white);
                    break;
                case 1:
                    characterEffectWidget.SetFaceColor(ColorType.橙色);
                    characterEffectWidget.SetOutLineColor(Color.white);
                    break;
                case 2:
                    characterEffectWidget.SetFaceColor(ColorType.绿色);
                    characterEffectWidget.SetOutLineColor(Color.white);
                    break;
                default:
                    characterEffectWidget.SetFaceColor(ColorType.深紫色);
                    characterEffectWidget.SetOutLineColor(Color.white);
                    break;
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Unity's overloaded null check also catches a destroyed GameObject, so unregistering
            // is skipped then.
            if (null == gameObject)
            {
                return;
            }

            gameObject.UnHandleOnTriggerEnterEvent(OnTriggerEnter);
        }

        public void InitBigElf(string character, Action finish,
            Interaction_0x592a_Widget widget)
        {
            // Resets the elf to the start marker found by FindOutside before any throw.
            transform.position = OriBigElfTF.position;
            _finishAction = finish;
            _interactionW = widget;
            LoadCharacterEffect(character);
        }

        public void ElfFallDown(TaiHoldItem_Widget taiHoldItem)
        {
            // Passing false stops the flight tweens where they are instead of jumping them to
            // their end values.
            transform.DOKill(false);
            transform.SetParent(taiHoldItem.transform);
            // The hold index starts at -1, so -1 means the first hole. It gives no mushroom; in
            // guide mode the elf only speaks after one second.
            if (_interactionW.curElfHoldIndex == -1)
            {
                //第一个洞-没有赠送蘑菇-引导状态
                if (_interactionW.isGuide)
                {
                    ChineseCharacterUtility.Invoke(RefSObject, () => { SetElfAnim("Speak"); }, 1f);
                }
            }
            else
            {
                //蘑菇飞到大精灵体内
                Audio.Sound.Play("z_0x592a.seg/audio/sound/sfxcgxztai09504.ogg");
                // Feeding branch: the mole is hidden, the mushrooms carried on the elf are hidden,
                // and the hole's mushroom flies into the elf.
                taiHoldItem.IsShowMole(false);
                for (var i = 0; i < MushRoomPos.childCount; i++)
                {
                    MushRoomPos.GetChild(i).gameObject.SetActive(false);
                }

                taiHoldItem.MushRoomFlyToTaiElf(this);
                // Timeline: 0.2 s to reach the step-on point. At +0.15 s the tint, character
                // effect and Enjoy trigger fire together with the start of a 0.5 s drop to world Y
                // 0.6. AllObjMove follows 0.3 s after the drop ends.
                transform.DOMove(taiHoldItem.StepOnPosTF.position, 0.2f).OnComplete(delegate
                {
                    transform.localEulerAngles = Vector3.zero;
                    transform
                        .DOMoveY(0.6f, 0.5f)
                        .SetEase(Ease.InQuad)
                        .SetDelay(0.15f)
                        .OnComplete(() =>
                        {
                            ChineseCharacterUtility.Invoke(RefSObject, () =>
                            {
                                _interactionW.AllObjMove();
                            }, 0.3f);
                        })
                        .SetLink(gameObject);
                    ChineseCharacterUtility.Invoke(RefSObject, () =>
                    {
                        _lastTypeIndex = (int)taiHoldItem.mushRoomType;
                        PlayCharacterEFandAudio(_chineseEFs[_lastTypeIndex]);
                        SetTypeShow((int)taiHoldItem.mushRoomType);
                        SetElfAnim("Enjoy");
                    }, 0.15f);
                }).SetLink(gameObject);
            }

            // The first hole moves the index from -1 to 0; reaching 1 ends guide mode. The front
            // queue entry is removed so index 0 always points at the next hole.
            _interactionW.curElfHoldIndex++;
            _interactionW.showHoleItemW.RemoveAt(0);
            if (_interactionW.curElfHoldIndex == 1)
            {
                _interactionW.isGuide = false;
            }

            // With 5 holes, GetCount() - 1 is 4. After the fourth hit _hitNum is 4, the check
            // fails, and no mole is shown on the last hole.
            _interactionW.JudgeSpawnHole();
            //如果是最后一个洞，则不适用此方法
            if (_hitNum < _interactionW.GetCount() - 1)
            {
                _interactionW.showHoleItemW[0].IsShowMole(true);
            }
        }

        /// <summary>
        /// 最后一个洞让大精灵掉落到大蘑菇上
        /// </summary>
        /// <param name="taiHoldItem"></param>
        private void LastElfFallDown(TaiHoldItem_Widget taiHoldItem)
        {
            // Unlike ElfFallDown, this path calls neither JudgeSpawnHole nor the mole display,
            // because the game ends here.
            _interactionW.CancelGestureTip();
            transform.DOKill(false);
            transform.SetParent(taiHoldItem.transform);
            _interactionW.curElfHoldIndex++;
            _interactionW.showHoleItemW.RemoveAt(0);

            // Goes to 1 unit above the step-on point in 0.3 s, then drops to local Y 1.55 in 0.2 s
            // before the final effect and the finish callback.
            transform.DOMove(taiHoldItem.StepOnPosTF.position + Vector3.up * 1f, 0.3f).OnComplete(() =>
            {
                transform.localEulerAngles = Vector3.zero;
                transform.DOLocalMoveY(1.55f, 0.2f)
                    .SetEase(Ease.InQuad)
                    .OnComplete(() =>
                    {
                        PlayCharacterEFandAudio(_chineseEFs[_lastTypeIndex]);
                        SetElfAnim("Enjoy");
                        _finishAction?.Invoke();
                    }).SetLink(gameObject);
            }).SetLink(gameObject);
        }

        public void MoveToNextPos(Vector3[] movePath, TweenCallback callback)
        {
            // Captured so the elf can be reset here if the flight ends without a trigger ending
            // it.
            var bigElfPos = transform.position;
            var path = new System.Collections.Generic.List<Vector3>();
            path.Clear();
            var count = 0;
            path.AddRange(movePath);
            // Trims the path's tail from the end while points lie below Y 0.4, stopping at the
            // first point at or above it. Example heights [1.0, 0.8, 0.3, 0.1] leave 2 points.
            for (var i = movePath.Length - 1; i >= 0; i--)
            {
                if (movePath[i].y >= 0.4f)
                {
                    break;
                }

                count++;
                path.Remove(movePath[i]);
            }

            Audio.Sound.Play("z_0x592a.seg/audio/sound/sfxcgxztai09502.ogg");
            // Durations grow with point count: for 2 points, one full Z spin takes 0.04 s and the
            // Catmull-Rom flight 0.08 s.
            transform.DOLocalRotate(new Vector3(0f, 0f, 360f), path.Count * 0.02f, RotateMode.FastBeyond360)
                .SetEase(Ease.Linear)
                .SetLink(gameObject);

            // Reaching the path end means no trigger stopped the elf. The collider is turned off
            // and the Vertigo trigger fires. After 1 s the model hides; 0.5 s later it returns to
            // the start position with Idle and the collider on, then the callback runs.
            transform.DOPath(path.ToArray(), path.Count * 0.04f, PathType.CatmullRom).OnComplete(delegate
                {
                    _collider.enabled = false;
                    transform.localEulerAngles = Vector3.zero;
                    SetElfAnim("Vertigo");
                    ChineseCharacterUtility.Invoke(RefSObject, () =>
                        {
                            transform.GetChild(0).gameObject.SetActive(false);
                            ShowRelifeDisappearEF();
                            ChineseCharacterUtility.Invoke(RefSObject, () =>
                            {
                                transform.GetChild(0).gameObject.SetActive(true);
                                SetElfAnim("Idle");
                                transform.position = bigElfPos;
                                transform.localEulerAngles = Vector3.zero;
                                _collider.enabled = true;
                                callback?.Invoke();
                            }, 0.5f);
                        }, 1f);
                })
                .SetLink(gameObject);
        }

        public void OnTriggerEnter(object obj)
        {
            // The event payload is the other collider.
            var collider = (Collider)obj;
            if (collider.transform.tag.Equals("Respawn"))
            {
                _hitNum++;
                // The hole's collider is disabled first, so one hole cannot be counted twice.
                collider.transform.GetComponent<Collider>().enabled = false;
                ElfFallDown(_interactionW.showHoleItemW[0]);
            }

            // Not an else branch: a collider that has the tag and a name containing "大蘑菇" would
            // fire both paths.
            if (collider.transform.name.Contains("大蘑菇"))
            {
                var parentTrans = collider.transform;
                parentTrans.GetComponent<Collider>().enabled = false;
                DuangXiaoguo(parentTrans, 0.2f, 0.08f);
                LastElfFallDown(_interactionW.showHoleItemW[0]);
            }
        }

        /// <summary>
        /// Squash bounce over two phases of duangTime each. It drops by moveOffset while scaling to
        /// Y 0.8 and X 1.2, then rises by the same offset back to scale 1. The callback follows the
        /// Y scale restore.
        /// </summary>
        private void DuangXiaoguo(Transform parentTrans, float moveOffset = 0.2F, float duangTime = 0.08f, TweenCallback callback = null)
        {
            parentTrans.DOLocalMoveY(parentTrans.localPosition.y - moveOffset, duangTime).OnComplete(() =>
            {
                // Reads localPosition at completion, which is already lowered, so adding
                // moveOffset returns to the start height.
                parentTrans.DOLocalMoveY(parentTrans.localPosition.y + moveOffset, duangTime)
                    .SetEase(Ease.Linear).SetLink(parentTrans.gameObject);
            }).SetEase(Ease.Linear).SetLink(parentTrans.gameObject);

            parentTrans.DOScaleY(0.8f, duangTime).OnComplete(() =>
            {
                parentTrans.DOScaleY(1.0f, duangTime).SetEase(Ease.InOutBack).OnComplete(() =>
                {
                    callback?.Invoke();
                }).SetLink(parentTrans.gameObject);
            }).SetLink(parentTrans.gameObject);

            parentTrans.DOScaleX(1.2f, duangTime).OnComplete(() =>
            {
                parentTrans.DOScaleX(1f, duangTime).SetEase(Ease.InOutBack).OnComplete(() =>
                {
                }).SetLink(parentTrans.gameObject);
            }).SetLink(parentTrans.gameObject);
        }

        public void SetElfAnim(string animName)
        {
            _elfAnim.SetTrigger(animName);
        }

        public void SetTypeShow(int typeIndex)
        {
            // Type indexes at or above the texture count leave the current tint unchanged.
            if (typeIndex >= bigElfColorTexs.Length)
            {
                return;
            }

            _mat.SetTexture("_MainTex", bigElfColorTexs[typeIndex]);
        }

        //汉字读的音频
        public async void PlayCharacterEFandAudio(GameObject chineseEF)
        {
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");//播放表达汉字音频

            // The effect's parent slot is moved, not the effect itself. This lets LastElfFallDown
            // reuse the same slot later.
            var parentT = chineseEF.transform.parent;

            // Toggling off and on restarts the effect even if it is already active.
            chineseEF.SetActive(false);
            chineseEF.SetActive(true);
            ChineseCharacterUtility.ChangeLayer(chineseEF.transform, 13);
            parentT.SetParent(transform);

            // Shown just above the elf for 0.5 s, then detached so it no longer follows the elf.
            parentT.localPosition = new Vector3(0, 0.07f, 0);
            parentT.localScale = Vector3.one;

            await UniTask.Delay(TimeSpan.FromSeconds(0.5f), cancellationToken: Token).SuppressCancellationThrow();
            if (IsDisposed) return;

            parentT.SetParent(_interactionW.ChineseEffectParent.transform);

            var tagPos = AppCore.Facade.GetProxy<ProgressBarProxy>(nameof(ProgressBarProxy)).GetBarIconScreenPos();
            var sceneCam = AppCore.Facade.GetProxy<SceneCameraProxy>(nameof(SceneCameraProxy)).SceneCamera;
            var cameraTrans = sceneCam.transform;
            // Depth is the effect's distance along the camera's forward axis. ScreenToWorldPoint
            // then returns a point at that depth under the progress bar icon, so the effect flies
            // straight toward the icon on screen.
            var cameraProjectDis = Vector3.Project(parentT.position - cameraTrans.position, cameraTrans.forward);
            tagPos = new Vector3(tagPos.x, tagPos.y, cameraProjectDis.magnitude);
            var tagWorldPoint = sceneCam.ScreenToWorldPoint(tagPos);

            EffectManager.ShowHolders(parentT.name, parentT.gameObject);
            // Flight and shrink to 0.3 both last 0.5 s, matching the wait below.
            parentT.DOMove(tagWorldPoint, 0.5f).SetLink(parentT.gameObject);
            parentT.DOScale(0.3f, 0.5f).SetLink(parentT.gameObject);

            Audio.Sound.Play("z_0x592a.seg/audio/sound/sfxcgxztai09505.ogg");
            await UniTask.Delay(TimeSpan.FromSeconds(0.5f), cancellationToken: Token).SuppressCancellationThrow();
            if (IsDisposed) return;

            // The progress bar reacts and advances only after the effect has arrived; the effect
            // is then hidden.
            AppCore.Facade.SendNotification("interactionstepcmds_show_progress_bar_reaction_effect",
                ProgressBarReactionEffectType.通用UI光球拖尾反馈01);

            AppCore.Facade.SendNotification("interactionstepcmds_upprecent_progress_bar");

            EffectManager.HideHolders(parentT.name, parentT.gameObject);
        }

        public void SetSpeakStopAndDisappear(float time)
        {
            // The Idle trigger fires at once; the model hides after the given delay in seconds.
            SetElfAnim("Idle");
            ChineseCharacterUtility.Invoke(RefSObject, () => { ShowDisappearEF(); }, time);
        }

        public void ShowDisappearEF()
        {
            Audio.Sound.Play("globalassets.seg/audio/sound/sfxcgxzty026.ogg");
            // Only the model under child 0 is hidden; the root and its collider stay.
            transform.GetChild(0).gameObject.SetActive(false);
        }

        public void ShowRelifeDisappearEF()
        {
        }
    }
}
