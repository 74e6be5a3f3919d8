/*
 * Runs the sewing game. Init connects the sewing machine and the silk belt to this object's
 * callbacks, and GetReady moves the camera and props into place and starts the belt. OnSew counts
 * successful stitches over two rounds, then shows the finished scarf and calls the finish action.
 * The first knot arrival can pause everything for a click guide, which the first press clears for
 * good. On TV devices, the remote's OK buttons act as presses on the machine.
 */
using System;
using System.Collections;
using static Hotfix.Audio;
using DG.Tweening;
using UnityEngine;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using App.Main;
using Babybus.Evo.RemoteControl;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e1d
{
    public class SewClothesControl : BaseWidgetWithSObject
    {
        public SewingMachineControl sewingMachine;
        public OutSilkControl outControl;
        public Transform CameraPoint { get; private set; }
        public GameObject SilkScarf { get; private set; }
        public EffectHolder ShowEffect { get; private set; }
        public GameObject DisapearEffect { get; private set; }

        public Transform ClothPos { get; private set; }
        public Transform SewMachinePoint { get; private set; }

        private int _scarfCount = 0;

        private int _currentSewingCount = 0;

        /// <summary>
        /// Successful stitches per round; two rounds are needed, so 9 means 18 stitches in all.
        /// </summary>
        public int targetSewCount = 9;


        /// <summary>
        /// Stays true until the first press after a guided pause; it also decides whether the
        /// machine checks for knot arrivals.
        /// </summary>
        public bool isNeedGuide = true;

        private Action _finish;

        private bool _isTV;

        private bool _isBindTVButton;

        protected SewClothesControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            CameraPoint = FindObject("互动镜头", transform).transform;
            SilkScarf = FindObject("新汉字-新字教学-第6课道具-丝巾", transform);
            ShowEffect = FindObject("WeaveClothMachine/展示效果", transform).GetComponent<EffectHolder>();
            ClothPos = FindObject("WeaveClothMachine/clothPos", transform).transform;
            SewMachinePoint = FindObject("织布机互动点", transform).transform;
        }

        public void FindOutside(Transform outParent)
        {
        }

        public void Init(Action finish)
        {
            // Must be called before StartInteraction. Here the machine receives the scene's main
            // camera and its three callbacks, and the silk belt builds its knot schedule.
            var camera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").mainCameraWidget.Self_Camera;
            _finish = finish;
            sewingMachine.Init(camera, OnSew, OnKnotReach, OnDown);
            sewingMachine.isCheckKnotReatch = isNeedGuide;
            outControl.Init(OnKnotOut);
            sewingMachine.click.enabled = false;
            // Read once here; the same flag governs both adding and removing the remote listener.
            _isTV = ChineseCharacterUtility.IsTV();
        }

        public void StartInteraction()
        {
            RefSObject.StartCor(GetReady());
        }

        IEnumerator GetReady()
        {
            // The camera move and the machine move each take 0.5 s; the belt and sewing start 0.7
            // s after the camera begins to move.
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", CameraPoint, 0.5f);
            yield return Coro.Wait(0.2f);
            outControl.ShowBall();
            sewingMachine.MovoToPoint(SewMachinePoint, 0.5f);
            yield return Coro.Wait(0.5f);
            outControl.StartOutSilk();
            sewingMachine.isSewing = true;
            sewingMachine.SetInteractable(true);
            sewingMachine.click.enabled = false;
            AddRemoteControlButtonListen();
        }

        void OnKnotReach()
        {
            // Only the first arrival pauses, because OnDown clears isNeedGuide and turns off the
            // machine's knot check. The belt clock and the music stop together while the guide
            // points just above CheckPoint.
            if (isNeedGuide)
            {
                outControl.isPause = true;
                Bgm.Pause();
                AppCore.Facade.SendNotification("guidecmds_show_click_guide", sewingMachine.CheckPoint.position + Vector3.up * 0.2f);
                sewingMachine.SetInteractable(true);
            }
        }

        void OnDown()
        {
            if (isNeedGuide)
            {
                outControl.isPause = false;
                Bgm.UnPause();
                isNeedGuide = false;
                AppCore.Facade.SendNotification("guidecmds_hide_guide");
                sewingMachine.isCheckKnotReatch = false;
            }
        }

        void OnKnotOut()
        {
            // Called by the belt each time a knot passes its limit.
            sewingMachine.ShowMiss();
        }

        void OnSew(bool isSew)
        {
            // A false result is ignored. The first time the count reaches targetSewCount, the
            // cloth is changed and the count restarts; the second time, sewing and the belt stop,
            // the knots shrink away and the scarf is revealed.
            if (isSew)
            {
                _currentSewingCount++;
                if (_currentSewingCount >= targetSewCount)
                {
                    _scarfCount++;
                    if (_scarfCount == 1)
                    {
                        sewingMachine.ChangeCloth();
                        _currentSewingCount = 0;
                    }
                    else
                    {
                        sewingMachine.SetInteractable(false);
                        sewingMachine.isSewing = false;
                        outControl.StopOutSilk();
                        RefSObject.StartCor(ShowSilkScarf());
                        outControl.HideAllKnot();
                    }
                }
            }
        }


        IEnumerator ShowSilkScarf()
        {
            // After a 0.5 s wait, the cloth animation is frozen and slid to ClothPos over 0.5 s,
            // then hidden 0.8 s later. The transform effect, the scarf and the show effect follow
            // about 0.1 s apart, and _finish runs after a further 0.51 s.
            yield return Coro.Wait(0.5f);
            sewingMachine.ClothAnim.enabled = false;
            sewingMachine.ClothAnim.transform.DOMove(ClothPos.position, 0.5f).SetLink(gameObject);
            yield return Coro.Wait(0.8f);
            sewingMachine.ClothAnim.gameObject.SetActive(false);
            Sound.Play("z_0x4e1d.seg/audio/sound/sfxcgxzsi05702.ogg");
            sewingMachine.transform.Find("变身效果").GetComponent<EffectHolder>().Play();
            yield return Coro.Wait(0.1f);
            SilkScarf.SetActive(true);
            Sound.Play("z_0x4e1d.seg/audio/sound/sfxcgxzjin05603.ogg");
            sewingMachine.transform.Find("展示效果").GetComponent<EffectHolder>().Play();
            yield return Coro.Wait(0.01f);
            ChineseCharacterUtility.ChangeLayer(sewingMachine.transform.Find("变身效果"), 12);
            yield return Coro.Wait(0.5f);

            _finish();
        }

        public void HideScarf()
        {
            SilkScarf.SetActive(false);
            sewingMachine.transform.Find("展示效果").GetComponent<EffectHolder>().Hide();
            sewingMachine.transform.Find("变身效果").GetComponent<EffectHolder>().Hide();
        }

        public void HideSilk()
        {
            outControl.HideAllSilk();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Removes the remote listener under the same TV check that was used when adding it.
            RemoveRemoteControlButtonListen();
        }

        void AddRemoteControlButtonListen()
        {
            if (_isTV)
            {
                RemoteControlManager.Caster.Add("HandlePress", OnPressTVButton);
            }
        }

        void RemoveRemoteControlButtonListen()
        {
            if (_isTV)
            {
                RemoteControlManager.Caster.Remove("HandlePress", OnPressTVButton);
            }
        }

        void OnPressTVButton(object buttonObject)
        {
            // Presses count only while the default remote manifest is active; both OK and OkBack
            // try a press on the machine.
            if (RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName)
            {
                return;
            }
            RemoteControlButton button = (RemoteControlButton)buttonObject;
            if (button == RemoteControlButton.OkBack || button == RemoteControlButton.Ok)
            {
                sewingMachine.TryDown();
            }
        }
    }
}
