/*
 * A spider-web obstacle pinned to a fixed position. DownAction fires the web's "begin" animation
 * and a fading sound. After a 2 s wait it pulls the piece into the car's tool while shrinking it
 * over 0.3 s. It then sends a statistics event and reports the piece overcome. UpAction kills
 * _waitT, sends "back" to the last animated web and stops the sound. Unlike the paper obstacle, no
 * material fades are involved.
 */
using static Hotfix.AppCore;
using DG.Tweening;
using UnityEngine;
using static XPI.Aud;

namespace Hotfix.VehicleWorld
{
    /// <summary>
    /// 蜘蛛网
    /// </summary>
    public class SpiderWebWidget : ObstacleItemWidget
    {
        public new const string AB = "vehicleworld/prefab/obstacle/spiderweb/spiderweb.prefab"; 
        
        private Animator _spiderWebAnim;

        private IAudioPlaybackInfo _audioPlaybackInfo;
        
        public override void SetObstacleType(Transform pName, MapItemProxy.ObstacleType obstacleType, string key, System.Action<ObstacleItemWidget, SingleObstacleWidget> downCallBack, System.Action<ObstacleItemWidget, SingleObstacleWidget> upCallBack)
        {
            _isFix = true;
            //保存原来的位置
            _pos = new Vector3(5.5f, 2.35f, 2.0f);
            base.SetObstacleType(pName, obstacleType, key, downCallBack, upCallBack);
        }

        /// <summary>
        /// 自动克服
        /// </summary>
        public override void AutoResolve()
        {
            base.AutoResolve();
        }
        
        public override void DownAction(SingleObstacleWidget singleObstacleWidget,CarWidget car, float time)
        {
            base.DownAction(singleObstacleWidget,car,time);
            // The Animator is cached so UpAction can reverse the animation on the same piece. It
            // remains null until the first touch.
            _spiderWebAnim = singleObstacleWidget.gameObject.GetComponent<Animator>();
            _spiderWebAnim.SetTrigger("begin");
            
            _audioPlaybackInfo = Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6902068.ogg", new PlayOptions() { FadeOptions = new FadeOptions(0f, 0.7f, 1f) });
            
            //延迟执行动画
            CheckLastTime(2.0f, () => {
                // Reparenting keeps the world position, so the local move to zero slides the web
                // from where it hung to the tool's origin.
                singleObstacleWidget.transform.SetParent(car._entityWidget.tool.transform);
                singleObstacleWidget.transform.DOLocalMove(Vector3.zero, 0.3f, false);
                singleObstacleWidget.transform.DOScale(0, 0.3f).OnComplete(() =>
                {
                    // The event name joins the grandparent's and own name with a hyphen and strips
                    // every "(Clone)". For example "Route(Clone)" and "spiderweb(Clone)" become
                    // "Route-spiderweb".
                    var eventStr = transform.parent.parent.name + "-" + transform.name;
                    eventStr = eventStr.Replace("(Clone)", "");
                
                    _eventStatisticsProxy.SendCollectResolveObstacle(eventStr);
                    ObstacleOverCome(singleObstacleWidget);
                });
            });
        }
        
        //上
        public override void UpAction()
        {
            // _waitT is killed before the reverse animation is triggered.
            _waitT?.Kill();

            if (null != _spiderWebAnim)
            {
                _spiderWebAnim.SetTrigger("back");
            }

            

            // It is only stopped when a DownAction has stored a playback handle.
            _audioPlaybackInfo?.Stop(false, true);

        }

        protected SpiderWebWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
