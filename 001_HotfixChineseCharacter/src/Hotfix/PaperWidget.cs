/*
 * A paper obstacle pinned to a fixed position. Setup loads a crack effect and records, for each
 * particle renderer in it, the first material and its original tint alpha. DownAction starts the
 * tear animation and sound and fades every tint to 0 over 2 s. After a 2 s wait it hides the
 * effect, pulls the piece into the car's tool and shrinks it, sends a statistics event and reports
 * it overcome. UpAction undoes the visible part: it restores the alphas, plays the back animation
 * and stops the sound.
 */
using System.Collections.Generic;
using App.Main;
using static Hotfix.AppCore;
using DG.Tweening;
using UnityEngine;
using static XPI.Aud;

namespace Hotfix.VehicleWorld
{
    /// <summary>
    /// 纸
    /// </summary>
    public class PaperWidget : ObstacleItemWidget
    {
        public new const string AB = "vehicleworld/prefab/obstacle/paper/paper.prefab"; 

        private GameObject _paperLightEffect;
        
        /// <summary>
        /// _paperMat and _matOriVal are parallel lists. The alpha at index i is the starting tint
        /// alpha of the material at index i.
        /// </summary>
        private List<Material> _paperMat;	//破纸特效材质
        private List<float> _matOriVal; //破纸特效材质值

        private Animator _paperAnim;

        private IAudioPlaybackInfo _audioPlaybackInfo;
        
        public override void SetObstacleType(Transform pName, MapItemProxy.ObstacleType obstacleType, string key, System.Action<ObstacleItemWidget, SingleObstacleWidget> downCallBack, System.Action<ObstacleItemWidget, SingleObstacleWidget> upCallBack)
        {
            _isFix = true;
            //保存原来的位置
            _pos = new Vector3(83.3f, -1.4f,-23.3f);
			//破纸闪电特效
            _paperLightEffect = App.Main.EffectManager.Load("vehicleworld/effect/破纸裂缝特效/破纸裂缝特效.prefab", transform.GetChild(0)).gameObject;
			
            _paperMat = new List<Material>();
            _matOriVal = new List<float>();
            // Every transform returned must have a ParticleSystemRenderer, or the GetComponent
            // result is null and reading its materials throws.
            List<Transform> tranList = Utility.GetChildrenTransforms(_paperLightEffect.transform,true);
            for (int i = 0; i < tranList.Count; i++)
            {
                var _effectMat = tranList[i].GetComponent<ParticleSystemRenderer>().materials[0];
                _matOriVal.Add(_effectMat.GetColor("_TintColor").a);
                _paperMat.Add(_effectMat);
            }
			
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
            // The Animator is kept so UpAction can send "back" to the same piece. It stays null
            // until the first DownAction.
            _paperAnim = singleObstacleWidget.gameObject.GetComponent<Animator>();
            _paperAnim.SetTrigger("begin");
            _audioPlaybackInfo = Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6902069.ogg", new PlayOptions { FadeOptions = new FadeOptions(0f, .7f, 1f) });
        

            for (int i = 0; i < _paperMat.Count; i++)
            {
                // Any running fade on a material is killed first, so a restore started by UpAction
                // cannot fight the fade to 0.
                _paperMat[i].DOKill();
                _paperMat[i].DOFade(0, "_TintColor", 2f).SetEase(Ease.Linear);
            }
			
            //延迟执行动画
            CheckLastTime(2.0f, () => {
                _paperLightEffect.SetActive(false);			//关闭破纸特效
                // SetParent keeps the world position, so the 0.3 s move and shrink carry the piece
                // from its place into the tool's origin.
                singleObstacleWidget.transform.SetParent(car._entityWidget.tool.transform);
                singleObstacleWidget.transform.DOLocalMove(Vector3.zero, 0.3f, false);
                singleObstacleWidget.transform.DOScale(0, 0.3f).OnComplete(() =>
                {
                    // The event name is grandparent name, a hyphen, then own name, with every
                    // "(Clone)" removed. For example "Area(Clone)" and "paper(Clone)" become
                    // "Area-paper".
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
            // _waitT is killed first, then each material fades back to its recorded alpha over 0.5
            // s.
            _waitT?.Kill();
            for (int i = 0; i < _paperMat.Count; i++)
            {
                _paperMat[i].DOKill();
                _paperMat[i].DOFade(_matOriVal[i], "_TintColor", 0.5f).SetEase(Ease.Linear);
            }
            
            if (null != _paperAnim)
            {
                _paperAnim.SetTrigger("back");
            }
            // The stored playback handle is stopped only if DownAction created one.
            _audioPlaybackInfo?.Stop(false, true);
        }

        protected PaperWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
        
    }
}
