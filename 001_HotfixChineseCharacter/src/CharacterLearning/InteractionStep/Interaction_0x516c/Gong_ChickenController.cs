/*
 * Runs a catch-the-chicken mini-game for learning a character: the chicken at child 0 of this
 * transform receives a completion callback, and the chickens at children 1 onward do not. Init
 * must run before StartGame. Init loads a character effect, shuffles a shared set of navigation
 * points and wires every chicken with callbacks back into this controller. StartGame grows the
 * chickens into view and starts two wander coroutines. When the child-0 chicken calls FirstOver,
 * the wandering stops, that chicken walks to a swap point, and a feather widget takes over until
 * GameFinish invokes the finish callback. On TV builds, the chickens are also registered as
 * remote-control buttons and the cursor is relocked after each key press.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Babybus.Evo.RemoteControl;
using ILRuntime.Redstone;
using UnityEngine;
using Random = UnityEngine.Random;
using static XPI.Res;
using Hotfix.ChineseCharacter;
using DG.Tweening;
using Animancer;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x516c
{
    /// <summary>
    /// 打鸡学字
    /// </summary>
    public class Gong_ChickenController: BaseWidgetWithSObject
    {
        #region AutoField
        public Transform CameraPoint2 { get; private set; }		//控制镜头的节点-点位2
        public Transform CameraPoint { get; private set; }		//控制镜头的节点-点位1
        public Transform NavParent { get; private set; }
        public Transform MovePoint { get; private set; }
        public GameObject CharacterEffect { get; private set; }

        protected Gong_ChickenController(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// FindOutside receives this transform's parent, so the scene objects it looks up must sit
        /// beside the chicken root rather than under it.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            FindOutside(transform.parent);
        }

        /// <summary>
        /// Looks up objects by name. The effect holder, swap point and nav-point container are
        /// searched under outParent, and the two camera points one level higher. The chained
        /// .transform means each named object must exist in that hierarchy.
        /// </summary>
        public void FindOutside(Transform outParent)
        {
            CharacterEffect = BaseView.FindObject("字", outParent);
            MovePoint = BaseView.FindObject("交换点", outParent).transform;
            NavParent = BaseView.FindObject("八个点位集合", outParent).transform;
            CameraPoint2 = BaseView.FindObject("CameraPoint2", outParent.parent).transform;
            CameraPoint = BaseView.FindObject("CameraPoint", outParent.parent).transform;
        }

        #endregion
        /// <summary>
        /// The child-0 chicken is the only one given FirstOver and a final argument of true in
        /// Init.
        /// </summary>
        public Gong_Chicken _gongChicken;

        /// <summary>
        /// Holds children 1 onward of this transform. ChangeStates reorders this array in place.
        /// </summary>
        public Gong_Chicken[] _chickens;

        public Gong_Feather _feather;

        /// <summary>
        /// One shuffled array instance that every chicken receives in Init.
        /// </summary>
        public Transform[] _navPoints;

        /// <summary>
        /// Coroutine handles are kept so StopAllCoroutines can remove them from the scene's
        /// coroutine list.
        /// </summary>
        ILRSCoroutine.CoroutineID _changeStateCor;

        ILRSCoroutine.CoroutineID _changeStatesCor;

        ILRSCoroutine.CoroutineID _continueLinkCor;

        /// <summary>
        /// The instantiated effect, hidden after loading and passed to every chicken and to the
        /// feather.
        /// </summary>
        GameObject _characterEffect;

        /// <summary>
        /// A single flag shared by all chickens, so at most one chicken at a time turns its walk
        /// sound on through PlayWalkEffect.
        /// </summary>
        public bool _isPlayingWalkEffect;

        /// <summary>
        /// Number of wrong choices reported through AddWorngCount. It is never reset in this class.
        /// </summary>
        public int _worngCount;

        public Action _finishCallBack;

        /// <summary>
        /// The effect is loaded first because the chickens receive _characterEffect. Child 0 is
        /// skipped for the array by using childCount - 1 and GetChild(i + 1). For example, 6
        /// children give 5 entries at indices 1 to 5 plus the child-0 chicken.
        /// </summary>
        public void Init(string character, Action finishCallBack)
        {
            _finishCallBack = finishCallBack;

            LoadCharacterEffect(character);

            int childCount = NavParent.childCount;
            _navPoints = new Transform[childCount];
            for (int i = 0; i < childCount; i++)
            {
                _navPoints[i] = NavParent.GetChild(i);
            }
            ChineseCharacterUtility.OutOfOrder(_navPoints);


            childCount = transform.childCount - 1;
            _chickens = new Gong_Chicken[childCount];

            Random.Range(0, childCount);

            Gong_Chicken chicken;
            for (int i = 0; i < childCount; i++)
            {
                chicken = AddWidget<Gong_Chicken>(transform.GetChild(i + 1));
                chicken.Init(_characterEffect, AddWorngCount, PlayWalkEffect, null, DoScaleToClose, _navPoints, false);
                _chickens[i] = chicken;
            }

            _gongChicken = AddWidget<Gong_Chicken>(transform.GetChild(0));
            _gongChicken.Init(_characterEffect, AddWorngCount, PlayWalkEffect, FirstOver, DoScaleToClose, _navPoints, true);

            // The feather is taken from a fixed path under the child-0 chicken: its second child,
            // then that child's fifth child.
            _feather = AddWidget<Gong_Feather>(_gongChicken.transform.GetChild(1).GetChild(4));

            // The chickens stay at zero scale until StartGame calls ShowChicken.
            HideChicken();
        }

        /// <summary>
        /// Blocks on the load through .Result. The effect is given pink text with a white outline
        /// and deactivated until something else shows it.
        /// </summary>
        void LoadCharacterEffect(string character)
        {
            CharacterEffect.SetActive(true);

            var prefab = AppCore.Res.Load<GameObject>("_segment#interaction/prefab/charactereffect.prefab").Result;

            _characterEffect = GameObject.Instantiate<GameObject>(prefab, CharacterEffect.transform);
            CharacterEffectWidget characterWidget = AddWidget<CharacterEffectWidget>(_characterEffect.transform);
            characterWidget.GetCharacterEffect(character, CharacterEffectType.少位移字);
            characterWidget.SetFaceColor(ColorType.粉色);
            characterWidget.SetOutLineColor(Color.white);

            _characterEffect.SetActive(false);
        }

        /// <summary>
        /// The child-0 chicken and the other chickens run separate coroutines at the same time. The
        /// TV key listener is enabled here and disabled in FirstOver or CloseAll.
        /// </summary>
        public void StartGame()
        {
            ShowChicken();
            _changeStateCor = ILRuntime.Redstone.ILRSTunnel.CurrentScene.Coroutine.Add(RefSObject,ChangeState());
            _changeStatesCor = ILRuntime.Redstone.ILRSTunnel.CurrentScene.Coroutine.Add(RefSObject, ChangeStates());
            Audio.Voice.Play("z_0x516c.seg/audio/voice/vxzgong001.ogg", false);
            TVButtonListenSwitch(true);
        }

        /// <summary>
        /// The first wrong choice plays the retry voice. The second and every later one call
        /// GuideToClick on the child-0 chicken instead.
        /// </summary>
        void AddWorngCount()
        {
            _worngCount++;
            if (_worngCount >= 2)
            {
                _gongChicken.GuideToClick(0f);
            }
            else
            {
                Audio.Voice.Play("z_0x516c.seg/audio/voice/vxzgong002.ogg", false);
            }
        }

        /// <summary>
        /// count is local, so it restarts at 0 on each call and counts the non-walking chickens met
        /// in this call, starting with the child-0 chicken. A walking chicken turns its own sound
        /// on only while the shared flag is false. The sound is switched off only on the chicken
        /// that brings count to 5. For example, with the child-0 chicken and five others all
        /// standing still, only the fifth other chicken is switched off.
        /// </summary>
        void PlayWalkEffect()
        {
            int count = 0;
            Gong_Chicken chicken = _gongChicken;
            if (chicken.IsWalk)
            {
                if (_isPlayingWalkEffect == false)
                {
                    chicken.WalkSoundSwitch(true);
                    _isPlayingWalkEffect = true;
                }
            }
            else
            {
                count++;
                if (count >= 5)
                {
                    chicken.WalkSoundSwitch(false);
                    _isPlayingWalkEffect = false;
                }
            }
            for (int i = 0; i < _chickens.Length; i++)
            {
                chicken = _chickens[i];
                if (chicken.IsWalk)
                {
                    if (_isPlayingWalkEffect == false)
                    {
                        chicken.WalkSoundSwitch(true);
                        _isPlayingWalkEffect = true;
                    }
                }
                else
                {
                    count++;
                    if (count >= 5)
                    {
                        chicken.WalkSoundSwitch(false);
                        _isPlayingWalkEffect = false;
                    }
                }
            }
        }
        
        /// <summary>
        /// Random.Range with integers excludes the upper bound, so the idle time is 3, 4 or 5
        /// seconds. After that, the chicken walks with sound for 3 seconds before StartLoopState
        /// takes over.
        /// </summary>
        IEnumerator ChangeState()
        {
            _gongChicken.Idle();

            int idleTime = Random.Range(3, 6);
            yield return Coro.Wait(idleTime);

            _gongChicken.ChickenMove();
            _gongChicken.WalkSoundSwitch(true);
            _isPlayingWalkEffect = true;
            yield return Coro.Wait(3.0f);
            _gongChicken.StartLoopState();
        }

        /// <summary>
        /// chickens refers to the same array as _chickens, so the shuffle reorders _chickens
        /// itself. After the shuffle, three chickens walk, one eats and any others stay idle. The
        /// fixed indices need at least four chickens.
        /// </summary>
        IEnumerator ChangeStates()
        {
            for (int i = 0; i < _chickens.Length; i++)
            {
                _chickens[i].Idle();
            }
            int idleTime = Random.Range(3, 6);
            yield return Coro.Wait(idleTime);

            Gong_Chicken[] chickens = _chickens;
            ChineseCharacterUtility.OutOfOrder(chickens);

            chickens[0].ChickenMove();
            chickens[1].ChickenMove();
            chickens[2].ChickenMove();
            chickens[3].Eat();

            yield return Coro.Wait(3.0f);
            for (int i = 0; i < _chickens.Length; i++)
            {
                _chickens[i].StartLoopState();
            }
        }

        /// <summary>
        /// Stops both wander coroutines and the TV listener before sending the child-0 chicken
        /// toward MovePoint. After that, ContinueLink takes over.
        /// </summary>
        void FirstOver()
        {
            StopAllCoroutines();
            TVButtonListenSwitch(false);
            _gongChicken.MoveToTarget(MovePoint);
            _gongChicken.WalkSoundSwitch(true);
            _continueLinkCor = ILRuntime.Redstone.ILRSTunnel.CurrentScene.Coroutine.Add(RefSObject, ContinueLink());
        }

        void StopAllCoroutines()
        {
            ILRuntime.Redstone.ILRSTunnel.CurrentScene.Coroutine.Remove(_continueLinkCor);
            ILRuntime.Redstone.ILRSTunnel.CurrentScene.Coroutine.Remove(_changeStateCor);
            ILRuntime.Redstone.ILRSTunnel.CurrentScene.Coroutine.Remove(_changeStatesCor);
        }

        /// <summary>
        /// Polls GetPath once per frame until it returns true. The chicken is then turned to a
        /// fixed yaw over 0.4 seconds and pulls when the turn completes. At the same time, the
        /// camera moves to CameraPoint2 and the feather starts with DoPain and GameFinish as
        /// callbacks.
        /// </summary>
        IEnumerator ContinueLink()
        {
            bool bo1 = _gongChicken.GetPath(MovePoint);
            while (bo1 == false)
            {
                bo1 = _gongChicken.GetPath(MovePoint);
                yield return null;
            }

            _gongChicken.WalkSoundSwitch(false);

            _gongChicken.transform.DOLocalRotate(new Vector3(0, 242.76f, 0), 0.4f).SetLink(_gongChicken.gameObject).OnComplete(() =>
            {
                _gongChicken.Pull();
            });

            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", CameraPoint2, 0.49f);
            _gongChicken.CloseAll();
            _feather.Init(_characterEffect, transform, CameraPoint, DoPain, GameFinish);
        }

        void DoPain()
        {
            _gongChicken.Pain();
        }

        /// <summary>
        /// Shrinks only the chickens in _chickens over 0.2 seconds and deactivates each one when
        /// its tween ends. The child-0 chicken is left in place.
        /// </summary>
        void DoScaleToClose()
        {
            for (int i = 0; i < _chickens.Length; i++)
            {
                var tf = _chickens[i].transform;
                tf.DOScale(Vector3.zero, 0.2f).SetLink(tf.gameObject).OnComplete(() =>
                {
                    tf.gameObject.SetActive(false);
                });
            }
            RemoveTVConfig();
        }

        void HideChicken()
        {
            for (int i = 0; i < _chickens.Length; i++)
            {
                _chickens[i].transform.localScale = Vector3.zero;
            }
            _gongChicken.transform.localScale = Vector3.zero;
        }

        /// <summary>
        /// Every grow tween is linked to the child-0 chicken's GameObject, so destroying that
        /// object kills all of them. The child-0 chicken is added to the button list last.
        /// </summary>
        void ShowChicken()
        {
            List<GameObject> gameObjs = new List<GameObject>();
            for (int i = 0; i < _chickens.Length; i++)
            {
                Gong_Chicken chicken = _chickens[i];
                chicken.transform.DOScale(Vector3.one, 0.2f).SetLink(_gongChicken.gameObject).OnComplete(() =>
                {
                    chicken.Idle();
                });
                gameObjs.Add(chicken.gameObject);
            }

            _gongChicken.transform.DOScale(Vector3.one, 0.2f).SetLink(_gongChicken.gameObject).OnComplete(() =>
            {
                _gongChicken.Idle();
            });
            gameObjs.Add(_gongChicken.gameObject);
            // The first entry in the list becomes the default remote item, which is the chicken at
            // _chickens[0] after Init.
            AddBindTVConfig(this.gameObject, gameObjs);
            _gongChicken.Idle();
        }

        void GameFinish()
        {
            _finishCallBack?.Invoke();
        }

        /// <summary>
        /// Stops TV input and the coroutines, then hides only the child-0 chicken.
        /// </summary>
        public void CloseAll()
        {
            RemoveTVConfig();
            TVButtonListenSwitch(false);
            StopAllCoroutines();
            _gongChicken.gameObject.SetActive(false);
        }


        #region TV键盘适配
        /// <summary>
        /// Unlocks the cursor, then locks it again 0.01 seconds later through a DOTween sequence
        /// linked to this GameObject.
        /// </summary>
        void LockCursor()
        {
            AppCore.Facade.SendNotification("tvremotecontrollercmds_set_cursor_lock_config",
                TVRemoteProxy.DefaultManifestName,
                CursorLockMode.None);

            DOTween.Sequence()
                .AppendInterval(0.01f)
                .AppendCallback(() =>
                {
                    AppCore.Facade.SendNotification("tvremotecontrollercmds_set_cursor_lock_config",
                        TVRemoteProxy.DefaultManifestName,
                        CursorLockMode.Locked);
                }).SetLink(gameObject);
        }

        /// <summary>
        /// Runs only on TV. It adds a config component to bindMainObj with one entry per object and
        /// marks buttonObjs[0] as the default, so the list must not be empty.
        /// </summary>
        void AddBindTVConfig(GameObject bindMainObj, List<GameObject> buttonObjs)
        {
            if (ChineseCharacterUtility.IsTV())
            {
                var controller = bindMainObj.AddComponent<RemoteControlItemConfig>();
                for (int i = 0; i < buttonObjs.Count; i++)
                {
                    var config = new RemoteControlItemConfigInfo();
                    config.item = buttonObjs[i];
                    controller.configs.Add(config);
                }
                AppCore.Facade.SendNotification("tvremotecontrollercmds_add_buttons", TVRemoteProxy.DefaultManifestName, buttonObjs.ToArray());
                AppCore.Facade.SendNotification("tvremotecontrollercmds_add_item_config", TVRemoteProxy.DefaultManifestName, controller);
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item", TVRemoteProxy.DefaultManifestName, buttonObjs[0]);
                LockCursor();
            }
        }

        /// <summary>
        /// Runs only on TV. It unregisters every chicken as a button, removes the item config and
        /// hides the remote cursor.
        /// </summary>
        void RemoveTVConfig()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                if (_chickens != null && _chickens[0].gameObject != null)
                {
                    for (int i = 0; i < _chickens.Length; i++)
                    {
                        AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_button", TVRemoteProxy.DefaultManifestName, _chickens[i].gameObject);
                    }
                }

                if (_gongChicken.gameObject != null)
                {
                    AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_button", TVRemoteProxy.DefaultManifestName, _gongChicken.gameObject);
                }

                AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_item_config", TVRemoteProxy.DefaultManifestName);
                RemoteControlManager.IsShowCursor = false;
            }
        }

        /// <summary>
        /// Disabling also unlocks and hides the cursor before removing the same handler that
        /// enabling added.
        /// </summary>
        void TVButtonListenSwitch(bool enable)
        {
            if (ChineseCharacterUtility.IsTV())
            {
                if (enable == true)
                {
                    RemoteControlManager.Caster.Add("HandlePress", OnPressTVButton);
                }
                else
                {
                    AppCore.Facade.SendNotification("tvremotecontrollercmds_set_cursor_lock_config",
                        TVRemoteProxy.DefaultManifestName,
                        CursorLockMode.None);

                    RemoteControlManager.IsShowCursor = false;
                    RemoteControlManager.Caster.Remove("HandlePress", OnPressTVButton);
                }
            }
        }

        /// <summary>
        /// Up, Down, Left, Right and Enter each relock the cursor. Any other button is ignored.
        /// </summary>
        void OnPressTVButton(object buttonObject)
        {
            switch ((RemoteControlButton)buttonObject)
            {
                case RemoteControlButton.Up:
                case RemoteControlButton.Down:
                    LockCursor();
                    break;
                case RemoteControlButton.Right:
                case RemoteControlButton.Left:
                    LockCursor();
                    break;
                case RemoteControlButton.Enter:
                    LockCursor();
                    break;
            }
        }
        #endregion
    }
}
