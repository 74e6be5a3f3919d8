/*
 * A stone obstacle. On touch it plays a sound at once and disables the piece's BoxCollider. After
 * the caller's delay it plays two more sounds and spawns a hit effect under the stone, rotated to
 * offset the stone's local angles. It grows the stone to 1.5 over 0.1 s and then reports it
 * overcome. Auto-resolve spawns the effect on every piece at once with a different angle offset
 * and the same growth. The outline step clones a hint effect under each child.
 */
using App.Main;
using static Hotfix.AppCore;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.VehicleWorld
{
    /// <summary>
    /// 石头
    /// </summary>
    public class StoneWidget : ObstacleItemWidget
    {
        public new const string AB = "vehicleworld/prefab/obstacle/stone/stone.prefab";

        /// <summary>
        /// 自动克服
        /// </summary>
        public override void AutoResolve()
        {
            // This is set before the per-piece effects, and base.AutoResolve runs after every
            // growth tween has started.
            _autoResolveTime = 0.1f;
            for (int i = 0; i < _singleObstacleList.Count; i++)
            {
                Transform _getTrans = App.Main.EffectManager.Load("vehicleworld/effect/打石头特效.prefab", _singleObstacleList[i].transform);
                // The effect's angles become its own angles plus the stone's plus (0, 369, 0). For
                // example, a stone at Y 30 gives _dir.y = -399, which raises the effect's Y by
                // 399.
                Vector3 _dir = new Vector3(0, -369, 0) - _singleObstacleList[i].transform.localEulerAngles;
                _getTrans.transform.localEulerAngles -= _dir;
                Facade.SendNotification("effectcontrollercmds_effect_add", _getTrans.gameObject,1.7f,0f);
                _singleObstacleList[i].transform.DOScale(1.5f, 0.1f).SetEase(Ease.Linear);
            }
            base.AutoResolve();
        }
        
        public override void DownAction(SingleObstacleWidget singleObstacleWidget,CarWidget car, float time)
        {
            // This sound plays before the base down action, unlike the two sounds that play after
            // the delay.
            Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6902097.ogg");
            base.DownAction(singleObstacleWidget,car, time);
            singleObstacleWidget.gameObject.GetComponent<BoxCollider>().enabled = false;
            singleObstacleWidget.DestroyExclamationMark();
            // The delay uses the time passed in, unlike the mound obstacle, which replaces it.
            DOTween.Sequence().AppendInterval(time).OnComplete(() =>
            {
                Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6902081.ogg");
                Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6902098.ogg");
                Transform _getTrans = App.Main.EffectManager.Load("vehicleworld/effect/打石头特效.prefab", singleObstacleWidget.transform);
                Vector3 _dir = singleObstacleWidget.transform.localEulerAngles;
                // Subtracting the stone's local angles cancels a single-axis rotation. For
                // example, a stone turned 30 degrees on Y gives the effect -30 degrees locally,
                // facing the way it would unrotated.
                _getTrans.transform.localEulerAngles -= _dir;
                Facade.SendNotification("effectcontrollercmds_effect_add", _getTrans.gameObject,1.7f,0f);
                // The overcome report fires only after the 0.1 s growth to 1.5 finishes.
                singleObstacleWidget.transform.DOScale(1.5f, 0.1f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    ObstacleOverCome(singleObstacleWidget);
                });
            });
        }
        
        /// <summary>
        /// 设置障碍物外描边
        /// </summary>
        protected override void SetObstacleOutLine()
        {
            Transform tipOut = App.Main.EffectManager.Load("vehicleworld/effect/障碍物提示-石头.prefab");
            if (null != tipOut)
            {
                // Each child gets its own clone of the hint effect. The loaded template is
                // destroyed once all clones exist.
                for (int i = 0; i < ChildList.Count; i++)
                {
                    Object.Instantiate(tipOut.gameObject, ChildList[i]);
                }
                Object.Destroy(tipOut.gameObject);
            }
        }

        protected StoneWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
