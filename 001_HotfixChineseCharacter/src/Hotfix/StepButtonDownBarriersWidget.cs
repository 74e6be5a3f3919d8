/*
 * Turns two step buttons into a one-time barrier drop. When the car triggers the contraption, both
 * buttons show as pressed and the trigger is disabled. A coroutine on the MapArea area then locks
 * car movement and the map menu, cuts to a virtual camera, lowers the barriers with a camera shake
 * and removes the blocking object. It then blends back, restores control and reports the
 * contraption finished. The second button is found by child index and gets its own material, so
 * its pressed texture can change independently.
 */
using System.Collections;
using static Hotfix.AppCore;
using ILRuntime.Redstone;
using Babybus.Uno;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.VehicleWorld
{
    [FinderGenerator]
    public class StepButtonDownBarriersWidget : StepButtonWidget
    {

        #region Generated Content
        public const string AB = "vehicleworld/prefab/contraptions/stepbuttondownbarriers.prefab";

        public UnityEngine.Transform barriers = null;
        public UnityEngine.GameObject block = null;
        public UnityEngine.GameObject vcam = null;
        public UnityEngine.GameObject effect = null;
        public UnityEngine.GameObject hintEffect2 = null;

        protected override void InitFinder()
        {
            base.InitFinder();

            this.barriers = BaseView.FindObject("Barriers", this.transform).transform;
            this.block = BaseView.FindObject("block", this.transform);
            this.vcam = BaseView.FindObject("CM", this.transform);
            this.effect = BaseView.FindObject("effect", this.transform);
            // Relies on prefab child order: the second button is root child 2, its pressed part is
            // that button's first child, and the hint effect is the first child of the pressed
            // part.
            _buttonTrans2 = this.transform.GetChild(2);
            _buttonPressTrans2 = _buttonTrans2.GetChild(0);
            hintEffect2 = _buttonPressTrans2.GetChild(0).gameObject;
            // The hint stays visible until BtnPress2 hides it.
            hintEffect2.SetActive(true);
        }
        #endregion

        private float _downY;
        private Material _btnMat2;
        protected Transform _buttonTrans2;
        protected Transform _buttonPressTrans2;

        protected StepButtonDownBarriersWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();

            // Local Y that the barriers are lowered to.
            _downY = -0.9f;

            Renderer _renderer = _buttonPressTrans2.GetComponent<Renderer>();
            // The renderer gets its own Material, so setting the pressed texture does not alter
            // other renderers that share the original.
            _btnMat2 = new Material(_renderer.material);
            _renderer.material = _btnMat2;

        }

        public override void TriggerEnterPerform(Transform enterTrans)
        {
            base.TriggerEnterPerform(enterTrans);
            BtnPress();
            BtnPress2();
            // Disabling the trigger makes the sequence one-shot.
            _triggerObj.SetActive(false);
            SArea sArea = SGlobal.CurrentScene.GetArea("MapArea");
            // The coroutine runs on the MapArea area rather than on this widget.
            sArea.Coroutine.Add(sArea, PlayBarriersDown());
            
            Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6902061.ogg", false);
        }

        private IEnumerator PlayBarriersDown()
        {
            Facade.SendNotification(MapCmds.HIDE_MAP_MENU);
            Facade.SendNotification(VehicleWorldCmds.CAR_MOVE_LIMIT, false);
            Facade.SendNotification(CamerasCmds.SET_CAM_BLEND_TIME, 1.2f);
            vcam.SetActive(true);
            HideBtn();
            _buttonTrans2.gameObject.SetActive(false);
            
            // Waits 1.3 s, slightly longer than the 1.2 s camera blend, before moving the
            // barriers.
            yield return Coro.Wait(1.3f);
            Facade.SendNotification(CamerasCmds.SHAKE_CAMERA,2f,1f,1.5f);
            // SetLink ties the tween's lifetime to the barriers object, so the tween is killed if
            // that object is destroyed.
            barriers.DOLocalMoveY(_downY, 1.2f).SetEase(Ease.Linear).SetLink(barriers.gameObject);
            effect.SetActive(true);
            // Waits out the 1.2 s tween so block is removed only once the barriers reach _downY.
            yield return Coro.Wait(1.2f);
            block.SetActive(false);
            Facade.SendNotification(CamerasCmds.SET_CAM_BLEND_TIME, 1.2f);
            vcam.SetActive(false);

            yield return Coro.Wait(1.3f);
            Facade.SendNotification(VehicleWorldCmds.CAR_MOVE_LIMIT, true);
            Facade.SendNotification(MapCmds.SHOW_MAP_MENU);
            // Identifies the contraption by its grandparent's name and its own name.
            Facade.SendNotification(GuideRoadCmds.FINISH_ONE_TIME_CONTRAPTION, transform.parent.parent.gameObject.name, gameObject.name, true);
            
            effect.SetActive(false);
            Object.Destroy(effect);
        }

        public void BtnPress2()
        {
            Vector3 t = _buttonPressTrans2.localPosition;
            // Puts the second button's pressed part at the pressed height held in _buttonY.x.
            t.y = _buttonY.x;
            _buttonPressTrans2.localPosition = t;
            // Without a pressed texture, only the height changes.
            if (null != _pressedTex)
            {
                _btnMat2.mainTexture = _pressedTex;
            }

            hintEffect2.SetActive(false);
        }
        
        
        
        
    }
}
