/*
 * Raises a lift platform once when the car presses its button. Initialize records the platform's
 * authored height as the top and moves the platform down to the bottom marker's height. The
 * trigger presses the button, disables itself and starts Play on the MapArea area. Play tweens the
 * platform up and plays a sound chosen by the object name. It then makes the off-mesh link two-way
 * and enables the walkable object.
 */
using System.Collections;
using static Hotfix.AppCore;
using ILRuntime.Redstone;
using Babybus.Uno;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.VehicleWorld
{
    [FinderGenerator]
    public class StepButtonLifeUpWidget : StepButtonWidget
    {

        #region Generated Content
        public const string AB = "vehicleworld/prefab/contraptions/stepbuttonlifeup.prefab";
        
		private Transform _platFrom;
		private GameObject _walkableObj;

        protected override void InitFinder()
        {
            base.InitFinder();

            _platFrom = BaseView.FindObject("platform", this.transform).transform;
            _walkableObj = BaseView.FindObject("walkable", this.transform);
            // Only the bottom marker's local y is used.
            _bottomY = BaseView.FindObject("bottom", this.transform).transform.localPosition.y;
        }               
        #endregion

        private float _bottomY;
        private float _upY;
        private Cinemachine.CinemachineVirtualCamera _cam;

        protected StepButtonLifeUpWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            
            _walkableObj.SetActive(false);
            Vector3 v = _platFrom.transform.localPosition;
            _upY = v.y;
            v.y = _bottomY;
            _platFrom.transform.localPosition = v;
        }
        
        public override void TriggerEnterPerform(Transform enterTrans)
        {
            base.TriggerEnterPerform(enterTrans);
            BtnPress();
            _triggerObj.SetActive(false);
            SArea sArea = SGlobal.CurrentScene.GetArea("MapArea");
            sArea.Coroutine.Add(sArea, Play());
        }

        private IEnumerator Play()
        {
            HideBtn();
            // The duration is half the travel distance, with a minimum of 0.6 s. For example, a
            // 2-unit rise takes 1 s, and a 0.8-unit rise gives 0.4 s, raised to 0.6 s.
            float t = (_upY - _bottomY) * 0.5f;
            t = t < 0.6f ? 0.6f : t;
            AnimationCurve curve = ComplexData.GetCurve("LiftUpCurve");
            
            _platFrom.DOLocalMoveY(_upY, t).SetEase(curve).SetLink(_platFrom.gameObject);

            // Objects whose name ends in A0 get a different sound.
            if (gameObject.name.EndsWith("A0"))
            {
                Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6902033.ogg", false);
            }
            else
            {
                Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6902041.ogg", false);
            }
            
            // Waits 0.1 s past the tween so the platform has arrived before the link and walkable
            // area open.
            yield return Coro.Wait(t + 0.1f);
            _offMeshLink.biDirectional = true;
            _offMeshLink.UpdatePositions();
            _walkableObj.SetActive(true);
        }
    }
}
