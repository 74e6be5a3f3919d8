/*
 * Shows effect objects after a delay and then destroys them, driven by the
 * "effectcontrollercmds_effect_add" notice. The handler moves the object under the view's
 * EffectController transform and hides it. A DOTween sequence then waits intervalTime seconds,
 * activates the object, waits time seconds, deactivates it and destroys it. _effectParent is set
 * in OnRegistered, so notices must arrive after registration.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.VehicleWorld
{
    /// <summary>
    ///     用来生成定时销毁的特效的block
    ///     通知："effectcontrollercmds_effect_add"
    /// </summary>
    public class EffectControllerBlock:BlockMediator
    {
        public new const string NAME = "EffectControllerBlock";

        private Transform _effectParent;

        private VehicleWorldSceneView _view;

        public EffectControllerBlock() : base(NAME)
        {
        }

        public override List<PureMVC.Interfaces.IProxy> RegisterProxies()
        {
            // Registers no proxies and no commands.
            return null;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        public override List<string> ListenNotices()
        {
            var notice = new List<string> {"effectcontrollercmds_effect_add"};

            return notice;
        }

        public override void HandleNotices(string name, object[] args)
        {
            if (name == "effectcontrollercmds_effect_add")
            {
                // args are [GameObject, duration, delay]; the unboxing casts need exact floats, so
                // a boxed int or double throws InvalidCastException.
                var target = (GameObject) args[0];

                var time = (float) args[1];
                var intervalTime = (float) args[2];
                UpdateDictionary(target, time, intervalTime);
            }
        }

        private void UpdateDictionary(GameObject go, float time, float intervalTime)
        {
            go.transform.SetParent(_effectParent);
            go.SetActive(false);
            var seq = DOTween.Sequence()
                .AppendInterval(intervalTime)
                .AppendCallback(() =>
                {
                    go.SetActive(true);
                })
                .AppendInterval(time)
                .AppendCallback(() =>
                {
                    go.SetActive(false);
                    UnityEngine.Object.Destroy(go);
                });
        }

        protected override void OnRegistered()
        {
            _view = ViewComponent as VehicleWorldSceneView;
            _effectParent = _view.EffectController.transform;
        }
    }
}
