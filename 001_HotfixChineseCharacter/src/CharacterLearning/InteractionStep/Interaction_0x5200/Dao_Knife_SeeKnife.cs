/*
 * A "sea" knife target in the knife game. On Initialize it randomly shows the red or the green
 * model, adds a 3D press handler that calls OnDown, and fetches its NavMeshAgent and
 * NavMeshObstacle. While the game runs, ActionTimeWait restarts itself every 3 s and picks one of
 * four equally weighted actions: idle, slow swim, fast swim, or a toggle between diving and
 * surfacing. A press (OnDown) or touch (OnTouch) while isCanClick is set stops that loop and runs
 * Shootting. Shootting reports a hit to the controller, removes the knife from the controller's
 * lists and flies it to the progress-bar icon. isCanClick is cleared while the knife moves
 * vertically and set again only when the tween completes. The knife shares the controller's
 * isGameStartCanClick, isGameStart, knifes, guideLists, seaKnifeCount and waterGun fields.
 */
using System.Collections;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using ILRuntime.Redstone;
using DG.Tweening.Core;
using Babybus.Evo.Gestures;
using Babybus.Evo.SubAppSys;
using UnityEngine;
using UnityEngine.AI;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5200
{
    public class Dao_Knife_SeeKnife : Dao_Knife_Animator
    {
        #region

        /// <summary>
        /// find
        /// </summary>
        public GameObject RedKnife { get; private set; }
        /// <summary>
        /// Collider children sit at the end of each coloured model's hierarchy.
        /// </summary>
        public GameObject RedKnifeCollider { get; private set; }
        public GameObject GreedKnife { get; private set; }
        public GameObject GreedKnifeCollider { get; private set; }
        /// <summary>
        /// The ring gets the Shoot trigger and is hidden when the knife is hit.
        /// </summary>
        public GameObject Ring { get; private set; }
        #endregion
        protected Dao_Knife_SeeKnife(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            RedKnife = BaseView.FindObject("文具刀红_NOani_0", transform);
            RedKnifeCollider = BaseView.FindObject("文具刀红_NOani_0/文具刀红_1/文具刀红_2/文具刀红_3", transform);
            GreedKnife = BaseView.FindObject("文具刀绿_NOani_0", transform);
            GreedKnifeCollider = BaseView.FindObject("文具刀绿_NOani_0/文具刀绿_1/文具刀绿_2/文具刀绿_3", transform);
            Ring = BaseView.FindObject("汉字新字教学@游泳圈_NOani_0", transform);
        }

        public void FindOutside(Transform outParent)
        {
        }

        /// <summary>
        /// Animator of whichever coloured model Awake activated.
        /// </summary>
        private Animator _currentAnimator;

        private Animator _currentRingAnimator;

        /// <summary>
        /// Looping swim sound; every action method disposes it first, so the loop stops on any
        /// state change.
        /// </summary>
        private IAudioPlaybackInfo _swimInfo;

        // 是否按时潜水
        private bool _isUnthread;

        
        /// <summary>
        /// Child that is tweened up and down in local Y for diving and surfacing.
        /// </summary>
        private Transform _currentMoveTrans;

        private NavMeshAgent _navMeshAgent;
        private NavMeshObstacle _obstacle;
        private AudioHintManagerWidget
            _audioHintManager;

        /// <summary>
        /// Handles of delayed calls, kept so OnDispose can cancel them.
        /// </summary>
        private ITimeHandler _delayHandler;
        private ITimeHandler _getPointHandler;
        private ITimeHandler _effectHandler;
        private ITimeHandler _agentHandler;

        /// <summary>
        /// Handle of the current ActionTimeWait coroutine, replaced each time the loop restarts.
        /// </summary>
        private ILRSCoroutine.CoroutineID _animCor;

        /// <summary>
        /// Sets the knife type, adds the hint manager, then runs Awake explicitly from here.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            type = KnifeType.Sea;
            _audioHintManager = this.AddWidget<AudioHintManagerWidget>(transform);
            Awake();
        }
        private void Awake()
        {
            // The integer overload excludes the maximum, so the result is 0 or 1, a 50/50 split
            // between red and green.
            if (UnityEngine.Random.Range(0, 2) == 0)//这个方法左闭右开
            {
                RedKnife.SetActive(true);
                GreedKnife.SetActive(false);
                _currentAnimator = RedKnife.GetComponent<Animator>();
                // Child 0 is the move target for red and child 1 for green, so the child order
                // must match the models.
                _currentMoveTrans = transform.GetChild(0);
            }
            else
            {
                GreedKnife.SetActive(true);
                RedKnife.SetActive(false);
                _currentAnimator = GreedKnife.GetComponent<Animator>();
                _currentMoveTrans = transform.GetChild(1);
            }
            _currentRingAnimator = Ring.GetComponent<Animator>();
            //拖拽事件
            if (dragEvent3D == null)
            {
                // Created only once, with just the press callback supplied and the position-update
                // state turned off.
                dragEvent3D =
                    this.AddWidget<DragEvent3DWidget>(transform).SetDrag(_cam, OnDown,
                        null, null);
                dragEvent3D.SetUpdatePositionState(false);
            }
            _navMeshAgent = gameObject.GetComponent<NavMeshAgent>();
            _obstacle = gameObject.GetComponent<NavMeshObstacle>();
        }
        public override void SetCharacter(GameObject characterEffect, string character)
        {
            // Returns early once _characterEffect is set, so repeated calls do not add a second
            // rotate widget.
            if (_characterEffect != null)
            {
                return;
            }
 
            // The named child is assigned to _characterEffect before base.SetCharacter runs.
            _characterEffect = transform.Find("字").gameObject;
            // Pins the character child's world rotation while the knife turns.
            this.AddWidget<Dao_knife_SetRotate>(_characterEffect.transform);
            
            base.SetCharacter(characterEffect, character);
        }
        /// <summary>
        /// Starts submerged: plays the Unthread animation, blocks clicks, and sinks the move target
        /// to local Y -3.064 over 1 s. _isUnthread is false, so the next dive/surface pick surfaces
        /// it.
        /// </summary>
        public void Init()
        {
            Unthread();
            isCanClick = false;

            _currentMoveTrans.DOLocalMoveY(-3.064f, 1f).SetLink(_currentMoveTrans.gameObject);
          
            _isUnthread = false;
        }


        /// <summary>
        /// PreLoadTail runs on every press, even when the press is then ignored.
        /// </summary>
        public void OnDown(DragEvent3D dragEvent3D)
        {
            PreLoadTail();

            // Only the knife with this exact name acts as the guide knife. While the guide allows
            // it, a press here hides the guide and unlocks game clicks before the checks below, so
            // that same press can also count as a hit.
            if (transform.name.Equals("文具刀海里 (2)"))
            {
                if (_gameController.knifeGuide.canGunShoot)
                {
                    AppCore.Facade.SendNotification("guidecmds_hide_guide");
                    _audioHintManager.StopHint();
                    _gameController.isGameStartCanClick = true;
                }
            }

            if (!_gameController.isGameStartCanClick)
            {
                return;
            }
            
            if (!isCanClick)
            {
                return;
            }
            // Cleared at once so a second press cannot start another Shootting.
            isCanClick = false;
            
            // Stops the ActionTimeWait loop and any other coroutine tied to this object.
            ChineseCharacterUtility.RemoveAllCor(RefSObject);
            
            CloseRigibody();
            
            transform.DOKill();
            transform.localEulerAngles = new Vector3(0, 180, 0);
            
            // isNeedWait true makes Shootting poll for about 0.1 s of accumulated frame time
            // before treating the press as a hit.
            ChineseCharacterUtility.StartCor(RefSObject, Shootting(gameObject, true));

            // Tells the water gun it has a hit and where the target is.
            _gameController.waterGun.isHit = true;
            _gameController.waterGun.hitPoint = transform;
            _navMeshAgent.enabled = false;

            // Turning the object off and on fires its disable and enable events again, which
            // restarts the character effect.
            _characterEffect.SetActive(false);
            _characterEffect.SetActive(true);
            // The previous hit sound is disposed so only one plays.
            _info?.Dispose();

            _info = Audio.Sound.Play("z_0x5200.seg/audio/sound/sfxcgxzdao06207.ogg");
        }

        /// <summary>
        /// Same flow as OnDown, but with isNeedWait false, so the hit takes effect immediately. It
        /// does not preload the tail or restart the character effect.
        /// </summary>
        public override void OnTouch()
        {
            base.OnTouch();
            if (transform.name.Equals("文具刀海里 (2)"))
            {
                if (_gameController.knifeGuide.canGunShoot)
                {
                    AppCore.Facade.SendNotification("guidecmds_hide_guide");
                    _audioHintManager.StopHint();
                    _gameController.isGameStartCanClick = true;
                }
            }
            
            if (!_gameController.isGameStartCanClick)
            {
                return;
            }
            
            if (!isCanClick)
            {
                return;
            }
            isCanClick = false;
            _info?.Dispose();
            _info = Audio.Sound.Play("z_0x5200.seg/audio/sound/sfxcgxzdao06207.ogg");

            ChineseCharacterUtility.RemoveAllCor(RefSObject);
            
            CloseRigibody();
            
            transform.DOKill();
            transform.localEulerAngles = new Vector3(0, 180, 0);
            
            ChineseCharacterUtility.StartCor(RefSObject, Shootting(gameObject, false));

            _gameController.waterGun.isHit = true;
            _gameController.waterGun.hitPoint = transform;
            _navMeshAgent.enabled = false;
        }
        
        /// <summary>
        /// 根据权重生成动作
        /// </summary>
        /// <returns></returns>
        private IEnumerator ActionTimeWait()
        {
            _swimInfo?.Dispose();
            
            // Four weights of 25 out of 100. Results 0, 1 and 2 pick idle, slow swim or fast swim
            // only while surfaced (_isUnthread true). Any other case, including those values while
            // submerged, falls through to the dive/surface toggle.
            var num = _gameController.Rand(new int[] {25, 25, 25, 25}, 100);
            if (num == 0 && _isUnthread)
            {
                Idle();
            } 
            else if (num == 1 && _isUnthread)
            {
                SwimSpeed();
                // The slow swim uses 0.2; the fast branch below uses 0.4.
                _navMeshAgent.speed = 0.2f;
                // The destination is set 0.02 s later, after SwimSpeed's 0.01 s delay that
                // re-enables the agent. The call is skipped once isFinish is set.
                _getPointHandler = ChineseCharacterUtility.Invoke(RefSObject,() =>
                {
                    if (isFinish)
                    {
                        return;
                    }
                    _navMeshAgent.SetDestination(GetRandomLocation());

                }, 0.02f);
                // Looped swim sound, stored so the next action can stop it.
                _swimInfo =  Audio.Sound.Play("z_0x5200.seg/audio/sound/sfxcgxzdao06201.ogg", true);
            }
            else if (num == 2 && _isUnthread)
            {
                SwimSpeed();
                _navMeshAgent.speed = 0.4f;
                _getPointHandler = ChineseCharacterUtility.Invoke(RefSObject,() =>
                {
                    if (isFinish)
                    {
                        return;
                    }
                    _navMeshAgent.SetDestination(GetRandomLocation());
                }, 0.02f);
                _swimInfo =  Audio.Sound.Play("z_0x5200.seg/audio/sound/sfxcgxzdao06201.ogg", true);
            }
            else
            {
                Unthread();
                // 这个动作，如果是从使用游泳圈切换到潜水时，需要延时一段时间才能点击
                if (_isUnthread)
                {
                    isCanClick = false;
                    _currentMoveTrans.DOLocalMoveY(-3.064f, 1f).SetLink(_currentMoveTrans.gameObject);
                    _isUnthread = false;
                }
                else
                {
                    // Submerged, so surface: a splash plays after 0.5 s (MaxNumAllowed 1), the
                    // target rises to -0.664 over 1 s, and clicking returns only when that tween
                    // completes.
                    _isUnthread = true;
                    _effectHandler = ChineseCharacterUtility.Invoke(RefSObject, () =>
                    {
                        Audio.Sound.Play("z_0x5200.seg/audio/sound/sfxcgxzdao06202.ogg", new PlayOptions() {MaxNumAllowed = 1});
                    }, 0.5f);
                    
                    _currentMoveTrans.DOLocalMoveY(-0.664f, 1f).SetLink(_currentMoveTrans.gameObject).OnComplete(
                        () =>
                        {
                            Idle();
                            // 默认值为游成功以后就可以点击
                            isCanClick = true;
                        });
                }
            }
            // After 3 s the loop starts a new copy of itself and stores its handle. It runs until
            // removed through RemoveCor or RemoveAllCor.
            yield return Coro.Wait(3.0f);
            _animCor = ChineseCharacterUtility.StartCor(RefSObject, ActionTimeWait());
        }

        /// <summary>
        /// A stationary knife uses its NavMeshObstacle and a swimming one its NavMeshAgent; Idle
        /// and Unthread switch to the obstacle.
        /// </summary>
        public override void Idle()
        {
            _swimInfo?.Dispose();
            _currentAnimator.SetTrigger("Idle");
            _navMeshAgent.enabled = false;
            _obstacle.enabled = true;
        }

        public void SwimSpeed()
        {
            _swimInfo?.Dispose();
            _currentAnimator.SetTrigger("Swim");
            _obstacle.enabled = false;
            // The agent is enabled 0.01 s after the obstacle is turned off, not in the same call.
            _agentHandler = ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                _navMeshAgent.enabled = true;
                
            }, 0.01f);
        }

        public override void Shoot()
        {
            _swimInfo?.Dispose();
            // Sets both ShootA and Shoot on the model, plus Shoot on the ring.
            _currentAnimator.SetTrigger("ShootA");
            _currentAnimator.SetTrigger("Shoot");
            _currentRingAnimator.SetTrigger("Shoot");
        }

        public override void Unthread()
        {
            _swimInfo?.Dispose();
            _currentAnimator.SetTrigger("Unthread");
            _navMeshAgent.enabled = false;
            _obstacle.enabled = true;
        }

        /// <summary>
        /// With isNeedWait false, time starts at 100, so the loop is skipped and the hit runs at
        /// once. With true, each 0.02 s wait adds only one frame's Time.deltaTime. At 60 fps (about
        /// 0.0167 s) it takes 6 iterations to reach 0.1, or at least 0.12 s of real time.
        /// </summary>
        public IEnumerator Shootting(GameObject obj, bool isNeedWait)
        {
            _swimInfo?.Dispose();
            var time = 0.0f;
            var bo = true;
            if (!isNeedWait)
            {
                time = 100.0f;
                bo = false;
            }
            
            // Child 3 is turned off and on to replay it, and is turned off again once the hit is
            // processed.
            transform.GetChild(3).gameObject.SetActive(false);
            transform.GetChild(3).gameObject.SetActive(true);
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            Ring.SetActive(false);
            while (bo)
            {
                time += Time.deltaTime;
                if (time >= 0.1f)
                {
                    bo = false;
                }

                yield return Coro.Wait(0.02f);
            }
            
            
            if (time >= 0.1f)
            {
                transform.GetChild(3).gameObject.SetActive(false);
                _gameController.Succeed();
                _gameController.seaKnifeCount--;
                if (!_gameController.isGameStart)
                {
                    _gameController.isGameStart = true;
                }
                
                Wink();
                transform.GetComponent<BoxCollider>().enabled = false;
                transform.GetComponent<NavMeshObstacle>().enabled = false;
                if (_gameController.knifes.Contains(this))
                {
                    _gameController.knifes.Remove(this);
                }

                // 作为新手引导的刀，移除对他的引用，他不在激活依赖列表中，不然下一次引导的时候会报空
                if (_gameController.guideLists.Contains(this))
                {
                    _gameController.guideLists.Remove(this);
                }

                transform.localEulerAngles = new Vector3(30,0,0);
                _currentAnimator.transform.localEulerAngles = new Vector3(0, 180, 0);
                Audio.Sound.Play("z_0x5200.seg/audio/sound/sfxcgxzdao06203.ogg");
                // Three full turns (1080°) around local Z in 1 s with linear easing, while the
                // knife moves to the bar icon and shrinks to 0.2.
                transform.DOLocalRotate(new Vector3(0, 0, 1080), 1.0f, RotateMode.LocalAxisAdd).SetLink(gameObject).SetEase(Ease.Linear);
                if (_barProxy == null)
                {
                    _barProxy = AppCore.Facade.GetProxy<ProgressBarProxy>("ProgressBarProxy");
                }
                // The bar icon's screen position is turned into a world point by the controller.
                var barIconPos = _gameController.UIScreenToWorldPoint(_barProxy.GetBarIconScreenPos());
                // Moves the knife to layer 13 for the flight; SetIdel sets layer 12.
                ChineseCharacterUtility.ChangeLayer(transform, 13);
                transform.DOMove(barIconPos ,1f).SetLink(gameObject);
                App.Main.EffectManager.PlayHolders("通用道具拖尾",TailEffect);
                Audio.Sound.Play("z_0x5200.seg/audio/sound/sfxcgxzdao06208.ogg");
                // When the shrink finishes, the controller shows its effect. Only the guide-named
                // knife asks the controller to CreatKnife, and then the knife deactivates itself.
                transform.DOScale(0.2f, 1.0f).SetLink(gameObject).OnComplete(
                    () =>
                    {
                        _gameController.ShowEffect();
                        if (transform.name.Equals("文具刀海里 (2)"))
                        {
                            _gameController.CreatKnife();
                        }
                        gameObject.SetActive(false);
                    });
            }
            else
            {
                if (_gameController.isGameStart)
                {
                    isCanClick = true;
                    _delayHandler = ChineseCharacterUtility.Invoke(RefSObject, () =>
                    {
                        if (_animCor != null)
                        {
                            ChineseCharacterUtility.RemoveCor(_animCor);
                        }
                        _animCor = ChineseCharacterUtility.StartCor(RefSObject, ActionTimeWait());
                    }, 0.5f);
                }
                else
                {
                    Idle();
                    isCanClick = true;
                }

                AddRigibody();
            }
        }

        /// <summary>
        /// Stops the swim sound and plays the Wink trigger on the chosen model.
        /// </summary>
        public void Wink()
        {
            _swimInfo?.Dispose();
            _currentAnimator.SetTrigger("Wink");
        }

        /// <summary>
        /// Removes only the behaviour loop coroutine; scheduled delayed calls are not cancelled.
        /// </summary>
        public override void StopAnimation()
        {
            _swimInfo?.Dispose();
            ChineseCharacterUtility.RemoveCor(_animCor);
        }

        /// <summary>
        /// Tweens the whole transform, not the move child, to local Y 0.664. Clicking is blocked
        /// until that tween completes, and the behaviour loop is restarted, replacing any running
        /// one.
        /// </summary>
        public void StartAnimation()
        {
            _swimInfo?.Dispose();
            isCanClick = false;
            transform.DOLocalMoveY(0.664f, 1f).SetLink(gameObject).OnComplete(() =>
            {
                // 默认值为游成功以后就可以点击
                isCanClick = true;
            });
            if (_animCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_animCor);
            }

            _animCor = ChineseCharacterUtility.StartCor(RefSObject, ActionTimeWait());
        }

        /// <summary>
        /// Removes every coroutine on RefSObject, the behaviour loop included; delayed calls stay
        /// scheduled.
        /// </summary>
        public void StopAll()
        {
            _swimInfo?.Dispose();
            ChineseCharacterUtility.RemoveAllCor(RefSObject);
        }

        private void CloseRigibody()
        {
        }

        private void AddRigibody()
        {
        }


        /// <summary>
        /// Used by the guide. It stops coroutines, kills tweens on the move target and surfaces it
        /// to -0.664 in 0.1 s. Then it goes idle and becomes clickable. It also moves the knife to
        /// layer 12.
        /// </summary>
        public void SetIdel()
        {
            StopAll();
            _currentMoveTrans.DOKill();
            _currentMoveTrans.DOLocalMoveY(-0.664f, 0.1f).SetLink(_currentMoveTrans.gameObject).OnComplete(
                () =>
                {
                    Idle();

                    isCanClick = true;
                });
            ChineseCharacterUtility.ChangeLayer(transform, 12);
        }

        /// <summary>
        /// Picks a point inside a random triangle of the whole NavMesh; t is the first corner of
        /// that triangle, so t + 2 is always in range.
        /// </summary>
        public Vector3 GetRandomLocation()
        {
            // The triangulation is recalculated on every call. Example: 12 indices make 4
            // triangles, so t is 0, 3, 6 or 9; the first Lerp picks a point on one edge and the
            // second blends it toward the third corner.
            var navMeshData = NavMesh.CalculateTriangulation();

            var t = Random.Range(0, navMeshData.indices.Length / 3) * 3;
            return Vector3.Lerp(
                Vector3.Lerp(navMeshData.vertices[navMeshData.indices[t]],
                    navMeshData.vertices[navMeshData.indices[t + 1]], Random.value),
                navMeshData.vertices[navMeshData.indices[t + 2]], Random.value);
        }

        /// <summary>
        /// Stops the swim sound and all coroutines, then cancels each stored delayed-call handle
        /// that is set.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            _swimInfo?.Dispose();
            ChineseCharacterUtility.RemoveAllCor(RefSObject);
            if (_delayHandler != null)
            {
                ChineseCharacterUtility.CancelInvoke(_delayHandler);
            }

            if (_getPointHandler != null)
            {
                ChineseCharacterUtility.CancelInvoke(_getPointHandler);
            }

            if (_effectHandler != null)
            {
                ChineseCharacterUtility.CancelInvoke(_effectHandler);
            }

            if (_agentHandler != null)
            {
                ChineseCharacterUtility.CancelInvoke(_agentHandler);
            }
        }

    }
}
