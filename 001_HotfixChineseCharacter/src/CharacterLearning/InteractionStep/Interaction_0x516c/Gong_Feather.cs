/*
 * Spawns feathers one at a time on six target points and lets the player release each one. Every
 * feather grows in with a springy Y-scale bounce. The first release hides the click guide and
 * starts ShowFeather, which spawns the other five. Each release restarts a timed loop that nudges
 * a random remaining feather, shows an effect at the released feather and invokes the pain
 * callback. _downCount counts releases; the sixth cancels the loop, moves the camera and calls the
 * finish callback 3.5 s after the feather has dropped. On TV, each feather is also registered with
 * the remote-control system, and focus moves to a random remaining feather.
 */
using Babybus.Evo.Gestures;
using DG.Tweening;
using ILRuntime.Redstone;
using System;
using System.Collections;
using System.Collections.Generic;
using static ILRuntime.Redstone.ILRSCoroutine;
using Babybus.Evo.RemoteControl;
using App.Main;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x516c
{
    public class Gong_Feather : BaseWidgetWithSObject
    {
        /// <summary>
        /// Templates cloned by CreatFeathers; taken from children 3 to 5 of this widget.
        /// </summary>
        private GameObject[] _feather;
        /// <summary>
        /// Six spawn parents in spawn order, mixing this widget's own children with the two points
        /// found in InitFinder.
        /// </summary>
        private Transform[] _targetPoints;
        /// <summary>
        /// Number spawned so far and also the index of the next target point; it is not
        /// bounds-checked, so CreatFeathers is called exactly six times, once from Init and five
        /// times from ShowFeather.
        /// </summary>
        private int _creatCount = 0;
        private int _targetCount;
        /// <summary>
        /// Releases so far; compared with 1 to run first-release setup and with _targetCount to
        /// detect the last feather.
        /// </summary>
        private int _downCount = 0;
        private GameObject _characterEffect;
        private Transform _cameraPoint;
        private Transform _parent;

        private Action _finishCallBack;
        private Action _painCallBack;

        /// <summary>
        /// Init reads these two points, so InitFinder must have set them first.
        /// </summary>
        public Transform TargetParent15 { get; private set; }
        public Transform Targe4 { get; private set; }


        /// <summary>
        /// Feathers spawned and not yet released; the nudge loop and the TV focus both pick
        /// randomly from this list.
        /// </summary>
        List<Transform> _creatFeathers = new List<Transform>();

        private CoroutineID _guideCor;
        private CoroutineID _showFeatherCor;
        private Tween _hintTween;
        private RemoteControlItemConfig _controlItemConfig;

        protected Gong_Feather(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Stores the callbacks and camera point, collects templates and targets, then spawns only
        /// the first feather; the rest wait for the first release.
        /// </summary>
        public void Init(GameObject characterEffect, Transform parent, Transform cameraPoint, Action painCallBack, Action finishCallBack)
        {
            _parent = parent;
            _painCallBack = painCallBack;
            _finishCallBack = finishCallBack;
            _cameraPoint = cameraPoint;
            _characterEffect = characterEffect;
            _feather = new GameObject[3];
            _feather[0] = transform.GetChild(3).gameObject;
            _feather[1] = transform.GetChild(4).gameObject;
            _feather[2] = transform.GetChild(5).gameObject;

            _targetPoints = new Transform[6];
            _targetPoints[0] = TargetParent15.GetChild(1);
            _targetPoints[1] = transform.GetChild(0);
            _targetPoints[2] = transform.GetChild(1);
            _targetPoints[3] = Targe4;
            _targetPoints[4] = TargetParent15.GetChild(2);
            _targetPoints[5] = transform.GetChild(2);
            _targetCount = 6;
            CreatFeathers();
        }

        public void CreatFeathers()
        {
            GameObject obj;
            // The target point named "6" gets the second template; every other point gets the
            // first.
            if (_targetPoints[_creatCount].name == "6")
            {
                obj = GameObject.Instantiate(_feather[1], _targetPoints[_creatCount]);
            }
            else
            {
                obj = GameObject.Instantiate(_feather[0], _targetPoints[_creatCount]);
            }
            obj.transform.localPosition = new Vector3(0, 0.1f, 0);
            obj.SetActive(true);
            _creatFeathers.Add(obj.transform);
            // Y scale starts at zero so the bounce below grows the feather up from flat.
            obj.transform.localScale = new Vector3(1, 0, 1);
            // Incremented before the bounce starts, but the callback reads _creatCount only after
            // the 0.5 s bounce. By then ShowFeather, which also spawns every 0.5 s, may have
            // advanced it.
            _creatCount++;
            LikeOutElastic(obj.transform, () =>
            {
                DragEvent3DWidget dragEvent3DWidget = AddWidget<DragEvent3DWidget>(obj.transform);
                // Only an up handler is supplied; the drag itself is handled by OnUp on release.
                dragEvent3DWidget.SetDrag(AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera, null, null, OnUp).SetUpdatePositionState(false);
                BindTVButton(obj);
                // Only the first feather shows the click guide, offset by (+0.15, -0.2) from the
                // feather, and starts the repeating voice hint.
                if (_creatCount == 1)
                {
                    AppCore.Facade.SendNotification("guidecmds_show_click_guide", new Vector3(obj.transform.position.x + 0.15f, obj.transform.position.y - 0.2f, obj.transform.position.z));
                    StartHint();
                    SetDefaultButton(obj);
                }
                if (_creatCount == 2)
                {
                    SetDefaultButton(obj);
                }
            });
        }
        
        private void StartHint()
        {
            StopHint();
            // The hint plays once now, then again every clip length plus 5 s. For example, a 3 s
            // clip repeats every 8 s, indefinitely, until StopHint runs or the gameObject is
            // destroyed.
            float time = Audio.Voice.Play("z_0x516c.seg/audio/voice/vxzgong004.ogg").Length + 5;
            _hintTween = DOTween.Sequence().AppendInterval(time)
                      .AppendCallback(() => { Audio.Voice.Play("z_0x516c.seg/audio/voice/vxzgong004.ogg"); }).SetLoops(-1).SetLink(gameObject);
        }

        private void StopHint()
        {
            // Does nothing if no hint has been started.
            _hintTween?.Kill();
        }

        void OnUp(DragEvent3D dragEvent3D)
        {
            StopHint();
            // Disabling the drag component stops the same feather from being counted twice.
            dragEvent3D.enabled = false;

            _downCount++;
            // The running nudge loop is stopped before a new one is started below, so only one
            // runs at a time.
            ChineseCharacterUtility.RemoveCor(_guideCor);
            if (_downCount == 1)
            {
                AppCore.Facade.SendNotification("guidecmds_hide_guide");
                _showFeatherCor = ChineseCharacterUtility.StartCor(RefSObject, ShowFeather());
                // The first release starts spawning the rest and waits 3 s before nudging. Later
                // releases wait 7 s, which matches the loop's own period.
                _guideCor = ChineseCharacterUtility.StartCor(RefSObject, StartGuide(3));
            }
            else
            {
                _guideCor = ChineseCharacterUtility.StartCor(RefSObject, StartGuide(7));
            }
            // Removed before BindTVButton picks a new default, so the feather just released can't
            // regain focus.
            _creatFeathers.Remove(dragEvent3D.transform);
            UnbindTVButton(dragEvent3D.gameObject);
            BindTVButton();
            PlayCharacterEffect(dragEvent3D.transform.position);
            _painCallBack?.Invoke();
            Transform tf = dragEvent3D.transform;
            if (_downCount < _targetCount)
            {
                // Not the last feather: it is moved under _parent, hops up 0.35 locally in 0.2 s,
                // drops to world Y 0 in 0.3 s, and is then hidden.
                tf.SetParent(_parent);
                tf.DOLocalMoveY(0.35f, 0.2f).SetLink(tf.gameObject);
                tf.DOMoveY(0, 0.3f).SetDelay(0.2f).SetLink(tf.gameObject).OnComplete(() =>
                {
                    tf.gameObject.SetActive(false);
                });

            }
            else
            {
                // Cancels the loop that was just started for this final release.
                ChineseCharacterUtility.RemoveCor(_guideCor);

                tf.DOLocalMoveY(0.35f, 0.2f).SetLink(tf.gameObject);
                tf.DOMoveY(0, 0.3f).SetDelay(0.2f).SetLink(tf.gameObject).OnComplete(() =>
                {
                    // The camera move takes 0.49 s; the voice and finish effect follow at 0.5 s,
                    // and the finish callback at 3.5 s. All three times count from the end of the
                    // drop, about 0.5 s after release.
                    AppCore.Facade.SendNotification("scenecameracmds_move_to_point", _cameraPoint, 0.49f);
                    ChineseCharacterUtility.Invoke(RefSObject, () =>
                    {
                        Audio.Voice.Play("z_0x516c.seg/audio/voice/vxzgong006.ogg");
                        AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
                    }, 0.5f);
                    ChineseCharacterUtility.Invoke(RefSObject, () =>
                    {

                        _finishCallBack?.Invoke();
                    }, 3.5f);
                    tf.gameObject.SetActive(false);
                });
            }
        }

        /// <summary>
        /// Waits, then loops forever and stops only when RemoveCor cancels it. Each pass flattens
        /// one random pending feather and bounces it three times in a row, then waits 7 s.
        /// </summary>
        private IEnumerator StartGuide(float delay)
        {
            yield return Coro.Wait(delay);
            while (true)
            {
                Transform tf = _creatFeathers.GetRandom<Transform>();
                tf.localScale = new Vector3(1, 0, 1);
                LikeOutElastic(tf, () =>
                {
                    LikeOutElastic(tf, () =>
                    {
                        LikeOutElastic(tf, null);
                    });
                    // Plays after the first of the three bounces, alongside the random feather
                    // sound that each bounce plays.
                    Audio.Voice.Play("z_0x516c.seg/audio/voice/vxzgong004.ogg");
                });
                yield return Coro.Wait(7);
            }
        }

        /// <summary>
        /// Waits 1 s, then spawns targets 1 to 5 at 1, 1.5, 2, 2.5 and 3 s; TV focus is set at 3.5
        /// s, after the last wait.
        /// </summary>
        private IEnumerator ShowFeather()
        {
            yield return Coro.Wait(1);
            for (int i = 1; i < _targetCount; i++)
            {
                CreatFeathers();
                yield return Coro.Wait(0.5f);
            }
            BindTVButton();
        }

        /// <summary>
        /// 点击角色特效
        /// </summary>
        /// <param name="pos"></param>
        private void PlayCharacterEffect(Vector3 pos)
        {
            _characterEffect.transform.localScale = Vector3.one * 0.3f;
            _characterEffect.transform.position = pos;
            // Turning the effect off and on restarts it even when it is already active from an
            // earlier release.
            _characterEffect.SetActive(false);
            _characterEffect.SetActive(true);
            Audio.CharacterVoice.Play("z_0x516c.seg/audio/voice/vxzgong007.ogg");
        }

        /// <summary>
        /// Plays a feather sound, then bounces the Y scale to 1.2 (0.2 s), 0.8 (0.2 s) and back to
        /// 1 (0.1 s), for 0.5 s in total. The tween is linked to tf and then runs action.
        /// </summary>
        public void LikeOutElastic(Transform tf, Action action)
        {
            PlayFeatherVioce();
            DOTween.Sequence().SetLink(tf.gameObject).Append(tf.DOScaleY(1.2f, 0.2f).SetEase(Ease.Linear).SetLink(tf.gameObject)).Append(tf.DOScaleY(0.8f, 0.2f).SetEase(Ease.Linear).SetLink(tf.gameObject))
                .Append(tf.DOScaleY(1, 0.1f).SetEase(Ease.Linear).SetLink(tf.gameObject)).OnComplete(() => { action?.Invoke(); });

        }

        void PlayFeatherVioce()
        {
            // The integer overload excludes the upper bound, so the result is 1, 2 or 3 with equal
            // chance.
            int random = UnityEngine.Random.Range(1, 4);
            if (random == 1)
            {
                Audio.Sound.Play("z_0x516c.seg/audio/sound/sfxcgxzgong02105.ogg");
            }
            else if (random == 2)
            {
                Audio.Sound.Play("z_0x516c.seg/audio/sound/sfxcgxzgong02106.ogg");

            }
            else
            {
                Audio.Sound.Play("z_0x516c.seg/audio/sound/sfxcgxzgong02107.ogg");
            }
        }

        private void CloseAll()
        {
            ChineseCharacterUtility.RemoveCor(_guideCor);
            ChineseCharacterUtility.RemoveCor(_showFeatherCor);
        }

        /// <summary>
        /// Unregisters the feathers still pending and stops both coroutines when the widget is
        /// disposed.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            UnbindTVButton();
            CloseAll();
        }
        
        #region TV切换

        private void BindTVButton(GameObject buttonObj)
        {
            if (ChineseCharacterUtility.IsTV())
            {
                // The config component is added once and reused; each call appends another entry
                // to it.
                if (_controlItemConfig == null)
                {
                    _controlItemConfig = gameObject.AddComponent<RemoteControlItemConfig>();
                }

                RemoteControlItemConfigInfo itemConfig = new RemoteControlItemConfigInfo();
                itemConfig.item = buttonObj;
                // The "Anchor" lookup is under the feather's parent, the target point; if there is
                // no such child, the entry has no anchor.
                Transform anchor = buttonObj.transform.parent.Find("Anchor");
                if (anchor != null)
                {
                    itemConfig.anchor = anchor.gameObject;
                }

                _controlItemConfig.configs.Add(itemConfig);
                AppCore.Facade.SendNotification("tvremotecontrollercmds_add_button", TVRemoteProxy.DefaultManifestName,
                    buttonObj);
                AppCore.Facade.SendNotification("tvremotecontrollercmds_add_item_config",
                    TVRemoteProxy.DefaultManifestName, _controlItemConfig);

            }
        }

        private void SetDefaultButton(GameObject buttonObj)
        {
            AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item",
                TVRemoteProxy.DefaultManifestName, buttonObj);
        }


        /// <summary>
        /// Moves TV focus to a random remaining feather. When none are left, the cursor is hidden
        /// instead.
        /// </summary>
        private void BindTVButton()
        {
            if (ChineseCharacterUtility.IsTV())
            {

                if (_creatFeathers.Count > 0)
                {
                    SetDefaultButton(_creatFeathers.GetRandom().gameObject);
                }
                else
                {
                    //全部吃完后、隐藏光标
                    RemoteControlManager.IsShowCursor = false;
                }

            }
        }

        private void UnbindTVButton(GameObject buttonObj)
        {
            if (ChineseCharacterUtility.IsTV())
            {
                AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_button",
                    TVRemoteProxy.DefaultManifestName, buttonObj);
            }
        }

        private void UnbindTVButton()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                // Only feathers still pending are removed; released ones were removed one by one
                // in OnUp.
                for (int i = 0; i < _creatFeathers.Count; i++)
                {
                    AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_button",
                        TVRemoteProxy.DefaultManifestName, _creatFeathers[i].gameObject);
                }
            }
            // Sent whether or not this is a TV build.
            AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_item_config",
                TVRemoteProxy.DefaultManifestName);
        }
        #endregion
        
        protected override void InitFinder()
        {
            base.InitFinder();
            // Both paths are resolved from this widget's parent, not from its own transform.
            Targe4 = BaseView.FindObject("公鸡_2/公鸡_3/公鸡_4/4", transform.parent).transform;
            TargetParent15 = BaseView.FindObject("公鸡_101/公鸡_102/公鸡_103/公鸡_104/公鸡_105/公鸡_106/公鸡_107", transform.parent).transform;

        }
    }
}
