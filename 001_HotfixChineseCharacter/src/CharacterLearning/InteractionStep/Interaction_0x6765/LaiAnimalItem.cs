/*
 * Drives one pooled animal in a ride-the-train game. SetMovePath places it at a start point, pops
 * it in with a squash-and-stretch scale, and then can start an endless orbit along a path. Trigger
 * enter and exit with an object whose name contains "SlideStartPos" switch clicking on and off and
 * remember that slide start. A correct click stops the orbit and reparents the animal through the
 * manager. The animal then jumps along the slide start's child points and settles into its
 * carriage seat. _gameManager is set only in SetMovePath, so the click, trigger and recycle
 * methods all rely on that call having run first.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using static XPI.Aud;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6765
{
    public class LaiAnimalItem : ItemInPoolBaseWidget
    {
        /// <summary>
        /// Set by SetCarriagePos and compared with the manager's curClickAType to decide whether a
        /// click is the right animal.
        /// </summary>
        public LaiAnimalType animalType;

        private BoxCollider _boxCollider;
        private Animator _anim;
        /// <summary>
        /// Scale of the first child as found at Initialize. The pop-in scales are multiples of it,
        /// and InitParamer restores it.
        /// </summary>
        private Vector3 _oriAScale;
        private LaiComeGameManager _gameManager;

        /// <summary>
        /// Looping orbit sequence. Null means no orbit has been built, and InitParamer sets it back
        /// to null after killing it.
        /// </summary>
        public Tween moveTween = null;

        /// <summary>
        /// Local offset applied after SetAnimalParent, so it is relative to the parent the manager
        /// assigns.
        /// </summary>
        public Vector3 inCarriageLocalPos;

        /// <summary>
        /// True only while the animal overlaps a slide start trigger. InitParamer also clears it.
        /// </summary>
        private bool _isCanClick;
        
        public bool IsCanClick
        {
            get
            {
                return _isCanClick;
            }

            set
            {
                _isCanClick = value;
            }
        }

        public Renderer ShadowRender { get; private set; }

        public Transform PreJumpPos { get; private set; }

        public GameObject DisappearEF { get; private set; }

        /// <summary>
        /// Kept so that a later correct click can stop a wrong-click voice that is still playing.
        /// </summary>
        private IAudioPlaybackInfo _errorAudio;

        protected LaiAnimalItem(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            _boxCollider = transform.GetComponent<BoxCollider>();
            // The root is moved and rotated, while the first child is the visual model whose scale
            // is animated.
            _anim = transform.GetChild(0).GetComponent<Animator>();
            _oriAScale = transform.GetChild(0).localScale;
            ShadowRender.enabled = false;
            DisappearEF.SetActive(false);
            // These subscriptions are removed again in OnDispose.
            gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);
            gameObject.HandleOnTriggerExitEvent(OnTriggerExit);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            if (null != gameObject)
            {
                gameObject.UnHandleOnTriggerEnterEvent(OnTriggerEnter);
                gameObject.UnHandleOnTriggerExitEvent(OnTriggerExit);
            }
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            ShadowRender = transform.GetChild(0).Find("影子").GetComponent<Renderer>();
            DisappearEF = BaseView.FindObject("消失特效", transform);
        }

        /// <summary>
        /// 设置车厢位置点
        /// </summary>
        /// <param name="currentAnimalType"></param>
        public void SetCarriagePos(LaiAnimalType currentAnimalType)
        {
            // Seat offsets per type. The default branch (for example None) keeps whatever offset
            // was set before.
            animalType = currentAnimalType;
            switch (currentAnimalType)
            {
                case LaiAnimalType.Cat:
                    inCarriageLocalPos = new Vector3(0.009f, 0.148f, 0.05f);
                    break;
                case LaiAnimalType.Dog:
                    inCarriageLocalPos = new Vector3(0f, 0.18f, 0.056f);
                    break;
                case LaiAnimalType.Monkey:
                    inCarriageLocalPos = new Vector3(0.016f, 0.095f, 0.166f);
                    break;
                case LaiAnimalType.Rabbit:
                    inCarriageLocalPos = new Vector3(0.008f, 0.11f, 0.075f);
                    break;
                case LaiAnimalType.Sheep:
                    inCarriageLocalPos = new Vector3(0.01f, 0.129f, 0.035f);
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// Returns the item to a visible, idle, unclickable state with its orbit killed. It is
        /// called at the start of SetMovePath and before each Recycle.
        /// </summary>
        public void InitParamer()
        {
            gameObject.SetActive(true);
            _boxCollider.enabled = true;
            _anim.enabled = true;
            _anim.SetTrigger("Idle");
            transform.GetChild(0).localScale = _oriAScale;
            IsCanClick = false;
            moveTween?.Kill();
            moveTween = null;
            DisappearEF.SetActive(false);
        }

        public override void ResetItem()
        {
            base.ResetItem();
            gameObject.SetActive(false);
        }

        /// <summary>
        /// With isGuideOver false, the pop-in callback does nothing, so the animal stays at startTF
        /// until something else moves it.
        /// </summary>
        public void SetMovePath(LaiComeGameManager gameManager, Transform startTF, List<Transform> pathTFs, bool isGuideOver = true, float oneAroundTime = 12f)
        {
            InitParamer();
            _gameManager = gameManager;
            transform.position = startTF.position;
            transform.localScale = Vector3.one;
            transform.eulerAngles = startTF.eulerAngles;
            ShadowRender.enabled = true;
            SetPutDownMethod(() =>
            {
                if (isGuideOver)
                {
                    if (null == moveTween)
                    {
                        ChangeAnimalRotatePos(pathTFs, oneAroundTime);
                    } else
                    {
                        // An existing orbit is rewound to its start and played again instead of a
                        // second orbit being stacked on top.
                        moveTween.Goto(0f, true);
                    }
                }
            });

        }

        /// <summary>
        /// 动物下落前动作
        /// </summary>
        /// <param name="callback"></param>
        public void SetPutDownMethod(TweenCallback callback = null)
        {
            Tween putDownTween = null;
            // The pop-in scales only the child model, so the root position set by SetMovePath is
            // untouched.
            Transform scaleTF = transform.GetChild(0);
            scaleTF.localScale = Vector3.zero;
            if (putDownTween == null)
            {
                // The sequence runs 0.15 s squash, 0.15 s stretch and 0.2 s OutBack back to the
                // original scale, with the callback at 0.5 s. With _oriAScale (1,1,1), the scale
                // goes (1.15,0.85,1.15), then (0.9,1.15,0.9), then (1,1,1).
                putDownTween = DOTween.Sequence().SetLink(gameObject).Append(
                                               scaleTF.DOScale(new Vector3(_oriAScale.x * 1.15f, _oriAScale.y * 0.85f, _oriAScale.z * 1.15f), 0.15f)
                                               .SetEase(Ease.Linear).SetLink(gameObject))
                                          .Append(
                                              scaleTF.DOScale(new Vector3(_oriAScale.x * 0.9f, _oriAScale.y * 1.15f, _oriAScale.z * 0.9f), 0.15f)
                                                 .SetEase(Ease.Linear).SetLink(gameObject))
                                          .Append(scaleTF.DOScale(_oriAScale, 0.2f).SetEase(Ease.OutBack).SetLink(gameObject))
                                          .SetAutoKill(false)
                                          .AppendCallback(() =>
                                          {
                                              //  动物下落后做有引导的操作
                                              callback?.Invoke();
                                          });
            }
            putDownTween.Pause();
            // Goto with andPlay true starts the paused sequence from time zero.
            putDownTween.Goto(0f, true);
            // 掉进湖水的音效
            Audio.Sound.Play("z_0x6765.seg/audio/sound/sfxcgxzlai12907.ogg", PlayPolicy.DoNotPlay);
        }
        /// <summary>
        /// 固定动物到某一个区域再进行围绕运动
        /// </summary>
        private void ChangeAnimalRotatePos(List<Transform> pathTFs, float oneAroundTime)
        {
            // The path move and the rotation sequence are joined, and both last oneAroundTime, so
            // the facing stays in step with the position. SetLoops(-1) repeats the whole lap
            // without end.
            Sequence aroundSequence = DOTween.Sequence().SetLink(gameObject);
            List<Vector3> pointVectors = GetTransformVectors(pathTFs);
            aroundSequence.Append(transform.DOPath(pointVectors.ToArray(), oneAroundTime, PathType.CatmullRom, PathMode.Full3D).SetEase(Ease.Linear).SetLink(gameObject));
            aroundSequence.Join(AnimalRotate(pathTFs, oneAroundTime));
            
            aroundSequence.SetLoops(-1);
            moveTween = aroundSequence;
        }
        /// <summary>
        /// 小饲养员动物自身旋转任务
        /// </summary>
        private Sequence AnimalRotate(List<Transform> pathTFs, float oneAroundTime)
        {
            Sequence sequence = DOTween.Sequence().SetLink(gameObject);
            // Each rotation step gets an equal share of the lap: 12 s over 4 path points gives 3 s
            // per point, adding up to exactly one lap.
            for (int i = 0; i < pathTFs.Count; i++)
            {
                // 计算动物绕圈第一个点到第二个点旋转的夹角度数
                sequence.Append(transform.DORotate(pathTFs[i].eulerAngles, oneAroundTime/pathTFs.Count).SetEase(Ease.Linear).SetLink(gameObject));
            }
            return sequence;
        }

        /// <summary>
        /// 点击了动物的事件
        /// </summary>
        public void ClickDownEvent()
        {
            Log.Info("====animalType：" + animalType.ToString() + "=======_gameManager.curClickAType" + _gameManager.curClickAType.ToString());
            // A click counts only while the animal is in the slide zone and its type is the one
            // the manager currently asks for.
            if (IsCanClick && animalType == _gameManager.curClickAType)
            {
                // 点到动物的音效
                Audio.Sound.Play("z_0x6765.seg/audio/sound/sfxcgxzlai12901.ogg", false);

                // Turning off the collider blocks a second click while the jump is running.
                _boxCollider.enabled = false;
                // 播放动物跳入滑梯动画
                moveTween?.Kill();
                // Kills the orbit and any remaining tweens on the transform so they cannot fight
                // the jump tweens.
                transform.DOKill();
                _gameManager.ClickDownEvent();
                ShadowRender.enabled = false;
                _anim.SetTrigger("JumpSlider");
                // 动物设置父级
                _gameManager.SetAnimalParent(this);
                // 动物进入滑梯位置点
                List<Vector3> pathList = GetChildrenVectors(PreJumpPos);

                // 动物旋转到面向摄像机
                transform.DOLocalRotate(new Vector3(0, 180, 0), 0.3f).SetLink(transform.gameObject);
                transform.DOMove(pathList[0], 0.3f).SetEase(Ease.OutCubic).SetLink(transform.gameObject).OnComplete(() =>
                {
                    // The reached point is dropped so the slide path starts where the animal now
                    // stands.
                    pathList.RemoveAt(0);
                    // 播放掉进水里特效
                    var delay = 0.7f;
                    // The splash fires 0.7 s into the 1.0 s slide.
                    RefSObject.Invoke(() =>
                    {
                        _gameManager.PlayFallDownEF(true);
                        // 落进水中音效
                        Audio.Sound.Play("z_0x6765.seg/audio/sound/sfxcgxzlai12905.ogg", false);
                    }, delay);
                    transform.DOPath(pathList.ToArray(), 1.0f, PathType.CatmullRom, PathMode.Full3D).SetEase(Ease.InOutSine).SetLink(transform.gameObject).OnComplete(() =>
                    {
                        _gameManager.PlayCharacterEffect();

                        transform.DOLocalMove(inCarriageLocalPos, 0.2f).SetLink(transform.gameObject).OnComplete(() =>
                        {
                            // 动物进入车厢
                            _gameManager.TrainGetAnimalEvent(this);
                        });
                    });
                });
                _errorAudio?.Stop();
            }
            else if (_gameManager.curClickAType != LaiAnimalType.None)
            {
                _errorAudio = Audio.Voice.Play("z_0x6765.seg/audio/voice/vxzlai002.ogg", PlayPolicy.DoNotPlay);
                // 点错动物的音效
                Audio.Sound.Play("z_0x6765.seg/audio/sound/sfxcgxzlai12902.ogg", false);
            }
        }

        /// <summary>
        /// 点着玩回收动物
        /// </summary>
        public void UnClickRecyleAnimal()
        {
            // Moving under the first pool takes the animal off the train or path. After 2 s, once
            // the shrink and effect have run, it is reset and returned to the pool.
            transform.SetParent(_gameManager.animalPools[0].transform);
            transform.GetChild(0).DOScale(Vector3.zero, 0.2f).SetLink(transform.gameObject);
            ShowDisappearEF();
            RefSObject.Invoke(() =>
            {
                transform.localPosition = Vector3.zero;
                InitParamer();
                Recycle();
            }, 2f);
    }

        /// <summary>
        /// 点击动物回收动物
        /// </summary>
        public void ClickRecycleAnim()
        {
            transform.SetParent(_gameManager.animalPools[0].transform);
            // Hides the animal at once and recycles it after a shorter 1 s delay.
            transform.GetChild(0).localScale = Vector3.zero;
            RefSObject.Invoke(() =>
            {
                transform.localPosition = Vector3.zero;
                InitParamer();
                Recycle();
            }, 1f);
        }

        /// <summary>
        /// 执行动物消失
        /// </summary>
        public void ShowDisappearEF()
        {
            // Switching off before on restarts the effect even if it is already active. It is
            // hidden again after 2 s.
            DisappearEF.SetActive(false);
            DisappearEF.SetActive(true);
            RefSObject.Invoke(() =>
            {
                DisappearEF.SetActive(false);
            }, 2f);
        }


        public void OnTriggerEnter(object collider)
        {
            Collider col = collider as Collider;
            // The name is matched as a substring, so any trigger whose name contains it counts.
            if (col.transform.name.Contains("SlideStartPos"))
            {
                IsCanClick = true;
                // Remembered here so ClickDownEvent can read the jump and slide points from this
                // trigger's children.
                PreJumpPos = col.transform;
                _gameManager.StartTip(this);
                _gameManager.ChangeAreaLight(animalType);
            }
        }
        public void OnTriggerExit(object collider)
        {
            Collider col = collider as Collider;
            if (col.transform.name.Contains("SlideStartPos"))
            {
                IsCanClick = false;
                _gameManager.ChangeAreaLight(LaiAnimalType.None);
            }
        }


        #region 私有方法
        /// <summary>
        /// 获取object列表中Vector3位置集合
        /// </summary>
        /// <param name="tfList"></param>
        /// <returns></returns>
        public List<Vector3> GetTransformVectors(List<Transform> tfList)
        {
            // An empty list yields null, not an empty list.
            if (tfList.Count == 0)
            {
                return null;
            }
            List<Vector3> pathList = new List<Vector3>();
            for (int i = 0; i < tfList.Count; i++)
            {
                pathList.Add(tfList[i].position);
            }
            return pathList;
        }

        /// <summary>
        /// 获取transform子级transform列表
        /// </summary>
        public static List<Vector3> GetChildrenVectors(Transform tf)
        {
            // Returns the children's world positions in sibling order, or null when there are
            // none.
            if (tf.childCount == 0)
            {
                return null;
            }
            List<Vector3> pathList = new List<Vector3>();
            for (int i = 0; i < tf.childCount; i++)
            {
                pathList.Add(tf.GetChild(i).position);
            }
            return pathList;
        }
        #endregion

    }
}
