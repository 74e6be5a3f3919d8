/*
 * Field contraption that puts a straw effect on the car while the car is inside. Through the base
 * trigger, TriggerEnterPerform loads the effect into carEffect once, positions it for the current
 * vehicle type and parents it under the car. It subscribes to the car proxy's stopMove and moved
 * events, so the effect returns to the contraption when the car stops and rejoins it on moving. It
 * also starts a looping sound. A second collider on child 3, wrapped as a ColliderWidget, switches
 * the field effect on and off for an object named exactly "Car". Exit, dispose and disable stop
 * the sound or drop the listeners. _isCarEffectOnCar records where carEffect currently sits.
 */
using static Hotfix.AppCore;
using UnityEngine;

namespace Hotfix.VehicleWorld
{
    public class CtpFieldWidget : ContraptionWidget
    {
        /// <summary>
        /// true while carEffect is parented under the car. ResetCarEffect and SetCarEffect check it
        /// so each acts only once per change.
        /// </summary>
        private bool _isCarEffectOnCar;
        public GameObject fieldEffect;
        public Transform carEffect;
        /// <summary>
        /// Child 0 of the car proxy's animTrans. It is cached on enter and used as the parent when
        /// the effect goes onto the car.
        /// </summary>
        private Transform _carEffectP;
        /// <summary>
        /// Set once the effect has been loaded. A non-null value stops both load paths from loading
        /// it again.
        /// </summary>
        App.Main.EffectIdentity _carEffectIdentity;

        public const string AB = "vehicleworld/prefab/contraptions/ctpfield.prefab";

        protected override void Initialize()
        {
            base.Initialize();
            // Child index 3 is fixed by the prefab layout. Its trigger callbacks drive the field
            // effect separately from the base trigger.
            AddWidget<ColliderWidget>(transform.GetChild(3)).SetTriggerEventCallBack(EnterField, ExitField);
            // Stopping the sound on disable covers the object being switched off while the loop is
            // playing.
            gameObject.HandleOnDisableEvent(OnDisabled);
        }

        private void OnDisabled()
        {
            var info = Audio.Sound.GetInfo("vehicleworld/audio/sound/map/sfxs6902026.ogg");
            if (null != info)
            {
                info.Stop(false, true);
            }
        }

        public override void TriggerEnterPerform(Transform enterTrans)
        {
            if (IsDisposed || null == transform)
            {
                return;
            }
            // The disposed check comes before the base call, so no enter notification is sent
            // after disposal.
            base.TriggerEnterPerform(enterTrans);

            if (null == _carEffectIdentity && null != carEffect)
            {
                // Loads the address stored on carEffect's EffectHolder as a child of carEffect.
                // Identical to the load in EnterField.
                var fxTrans = App.Main.EffectManager.Load(
                    carEffect.GetComponent<App.Main.EffectHolder>().Address, carEffect);
                if (null != fxTrans)
                {
                    _carEffectIdentity = fxTrans.GetComponent<App.Main.EffectIdentity>();
                }
            }

            // Without a loaded effect, nothing is parented and no sound starts.
            if (null == _carEffectIdentity)
            {
                return;
            }

            var cp = Facade.GetProxy<CarProxy>("CarProxy");
            if (cp == null || null == cp.animTrans)
            {
                return;
            }

            _carEffectP = cp.animTrans.GetChild(0);
            // Uses the _carEffectP just set, so the effect is parented under the current car even
            // if an earlier one was cached.
            SetCarEffect();

            App.Main.EffectIdentity.TransformInfo ifc = null;
            // Only the first two vehicle types listed get a named transform info. The other five
            // cases, and any unlisted type, leave ifc null and keep the effect's loaded pose.
            switch (Facade.GetProxy<GameProxy>("GameProxy").CurVehicleData.type)
            {
                case LoadAssetsDataProxy.VehicleType.小汽车:
                    ifc = _carEffectIdentity.GetTransformInfo("小车位置");
                    break;
                case LoadAssetsDataProxy.VehicleType.卡车:
                    ifc = _carEffectIdentity.GetTransformInfo("大车位置");
                    break;
                case LoadAssetsDataProxy.VehicleType.面包车:
                    break;
                case LoadAssetsDataProxy.VehicleType.赛车:
                    break;
                case LoadAssetsDataProxy.VehicleType.武装车:
                    break;
                case LoadAssetsDataProxy.VehicleType.火车头:
                    break;
                case LoadAssetsDataProxy.VehicleType.工程车:
                    break;
            }

            if (null != ifc)
            {
                _carEffectIdentity.transform.localPosition = ifc.localPosition;
                _carEffectIdentity.transform.localEulerAngles = ifc.eulerAngles;
            }

            // Deactivating and then reactivating runs the effect object's OnDisable and OnEnable
            // again.
            if (null != carEffect)
            {
                carEffect.gameObject.SetActive(false);
                carEffect.gameObject.SetActive(true);
            }
            

            // Each handler is removed before it is added, so a repeated enter does not register it
            // a second time.
            cp.stopMove.RemoveListener(ResetCarEffect);
            cp.stopMove.AddListener(ResetCarEffect);
            cp.moved.RemoveListener(SetCarEffect);
            cp.moved.AddListener(SetCarEffect);

            Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6902026.ogg",
                new XPI.Aud.PlayOptions {Loop = true, FadeOptions = new XPI.Aud.FadeOptions(0f, 0.8f, 1f)});
        }

        public override void TriggerExitPerform(Transform exitTrans)
        {
            if (IsDisposed || null == transform)
            {
                return;
            }
            base.TriggerExitPerform(exitTrans);
            // Returns the effect to the contraption before the listeners go, so it is not left on
            // the car.
            ResetCarEffect();

            var cp = Facade.GetProxy<CarProxy>("CarProxy");
            if (cp != null)
            {
                cp.stopMove.RemoveListener(ResetCarEffect);
                cp.moved.RemoveListener(SetCarEffect);
            }
            
            // The loop is found by the same path it was played with and stopped.
            var info = Audio.Sound.GetInfo("vehicleworld/audio/sound/map/sfxs6902026.ogg");
            if (null != info)
            {
                info.Stop(false, true);
            }
        }

        private void EnterField(object coll, ColliderWidget arg2)
        {
            if (coll == null)
            {
                return;
            }

            if (arg2 == null)
            {
                return;
            }

            // Exact name match, unlike the substring check used by the stairs contraption.
            if (((UnityEngine.Collider) coll).gameObject.name.Equals("Car"))
            {
                // On entering the inner field the car effect is hidden, and TriggerEnterPerform's
                // off and on toggle shows it again.
                if (null != carEffect) carEffect.gameObject.SetActive(false);
                if (null != fieldEffect) fieldEffect.SetActive(true);
                if (null == _carEffectIdentity && null != carEffect)
                {
                    var fxTrans = App.Main.EffectManager.Load(
                        carEffect.GetComponent<App.Main.EffectHolder>().Address, carEffect);
                    if (null != fxTrans)
                    {
                        _carEffectIdentity = fxTrans.GetComponent<App.Main.EffectIdentity>();
                    }
                }
            }
        }

        private void ExitField(object coll, ColliderWidget arg2)
        {
            if (coll == null)
            {
                return;
            }

            if (arg2 == null)
            {
                return;
            }

            if (((UnityEngine.Collider) coll).gameObject.name.Equals("Car"))
            {
                if (null != carEffect) carEffect.gameObject.SetActive(false);
                // Returns the effect to the contraption when the car leaves the inner field.
                ResetCarEffect();
                if (null != fieldEffect) fieldEffect.SetActive(false);
            }
        }

        private void ResetCarEffect()
        {
            if (IsDisposed)
            {
                return;
            }

            // Acts only if the effect is on the car, then puts it back under the contraption's
            // root transform.
            if (_isCarEffectOnCar)
            {
                if (null != carEffect && null != transform)
                    carEffect.SetParent(transform);
                _isCarEffectOnCar = false;
            }
        }

        private void SetCarEffect()
        {
            if (IsDisposed)
            {
                return;
            }

            // Skipped when the effect is already on the car, so repeated moved events do not
            // re-parent or reset it.
            if (!_isCarEffectOnCar && null != carEffect)
            {
                // If no parent was cached by an enter, it is looked up from the car proxy. Without
                // a car, the flag stays false.
                if (null == _carEffectP)
                {
                    if (null != gameObject)
                    {
                        var cp = Facade.GetProxy<CarProxy>("CarProxy");
                        if (cp != null && null != cp.animTrans)
                        {
                            _carEffectP = cp.animTrans.GetChild(0);
                            carEffect.SetParent(_carEffectP);
                            // Resets carEffect's local placement under its new parent.
                            Utility.Reset(carEffect);
                            _isCarEffectOnCar = true;
                        }
                    }
                }
                else
                {
                    carEffect.SetParent(_carEffectP);
                    Utility.Reset(carEffect);
                    _isCarEffectOnCar = true;
                }
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            var cp = Facade.GetProxy<CarProxy>("CarProxy");
            if (cp != null)
            {
                cp.stopMove.RemoveListener(ResetCarEffect);
                cp.moved.RemoveListener(SetCarEffect);
            }
            
            // Removes the disable hook added in Initialize.
            gameObject.UnHandleOnDisableEvent(OnDisabled);
        }

        protected CtpFieldWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            fieldEffect = BaseView.FindObject("稻田特效", transform);
            carEffect = BaseView.FindObject("车上稻草特效", transform).transform;
        }
    }
}
