/*
 * Drives a group of animal obstacles, one per child transform, through three phases. While the
 * object is enabled, each animal loops between idling and short random walks near its spot. When
 * the car enters the check box, all animals turn toward the entry point and play a reaction. When
 * the obstacle is triggered, they play a scare sequence, are pushed sideways and hidden, and the
 * widget destroys itself. Subclasses fill the tuning fields in SetPropertyValue, which Initialize
 * calls before SetObstacleType loads the per-animal effects, and each per-animal list is indexed
 * by the same child index.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using Sirenix.Utilities;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Hotfix.VehicleWorld
{
    public class AnimalWidget : ObstacleItemWidget
    {
        /// <summary>
        /// Tuning values written by subclasses in SetPropertyValue: the scale of the disappear
        /// effect, the local pose of the scare effect, the delay from the scare trigger to its
        /// sound and effect, and the two sound paths.
        /// </summary>
        protected Vector3 _disEffectScaleVal;
        protected Vector3 _scareEffectPosVal;
        protected Vector3 _scareEffectEulerVal;
        protected Vector3 _scareEffectScaleVal;
        protected float _intervalScareTime;
        protected string _scareSound;
        protected string _enterSound;
        
        /// <summary>
        /// Animator of each child, filled by MoveSelfPre in child order, so index i matches
        /// ChildList[i] and the effect lists.
        /// </summary>
        private List<Animator> _animalAnimList;
        
        private Tween _animalScareT;
        private Tween _waitAnimalScareToCarT;
        private Tween _soundT;
        /// <summary>
        /// Current wander tween of each animal by child index; MoveSelf kills the tween an entry
        /// holds before replacing it.
        /// </summary>
        private List<Tween> _animalMoveT;
        private List<GameObject> _scareEffectList;

        private List<GameObject> _jumpEffectList;

        private List<GameObject> _disEffectList;

        private List<ILRSCoroutine.CoroutineID> _corList;

        /// <summary>
        /// Child indices 0..n-1, read in PlayScare so each closure captures its own index.
        /// </summary>
        private List<int> _animalNum;
        public const string AB = "vehicleworld/prefab/obstacle/animal.prefab";

        protected override void Initialize()
        {
            base.Initialize();
            _animalNum = new List<int>();
            // SetPropertyValue runs here, before SetObstacleType, so subclass values are set
            // before any effect or sequence reads them.
            SetPropertyValue();
        }

        /// <summary>
        /// Hook for subclasses; left empty, every tuning field keeps its default zero or null.
        /// </summary>
        protected virtual void SetPropertyValue()
        {
        }
        
        public override void SetObstacleType(Transform pName, MapItemProxy.ObstacleType obstacleType, string key, Action<ObstacleItemWidget, SingleObstacleWidget> downCallBack, Action<ObstacleItemWidget, SingleObstacleWidget> upCallBack)
        {
            _animalMoveT = new List<Tween>();
            _scareEffectList = new List<GameObject>();
            _disEffectList = new List<GameObject>();
            _jumpEffectList = new List<GameObject>();
            _corList = new List<ILRSCoroutine.CoroutineID>();
            // Each child gets three effects parented to it, hidden and stored at its child index:
            // the scare burst, the disappear effect and the jump effect.
            for (int i = 0; i < ChildList.Count; i++)
            {
                _animalNum.Add(i);
                var scareEffectGo = App.Main.EffectManager.Load("vehicleworld/effect/动物吓走特效.prefab", ChildList[i].transform).gameObject;
                scareEffectGo.SetActive(false);
                 _scareEffectList.Add(scareEffectGo);
                
                var disEffectGo = App.Main.EffectManager.Load("vehicleworld/effect/动物吓走特效-消失.prefab", ChildList[i].transform).gameObject;
                disEffectGo.SetActive(false);
                _disEffectList.Add(disEffectGo);
                 
                var jumpEffectGo = App.Main.EffectManager.Load("vehicleworld/effect/动物吓走特效-弹走.prefab", ChildList[i].transform).gameObject; 
                jumpEffectGo.SetActive(false);
                _jumpEffectList.Add(jumpEffectGo);
            }
            // The animators must be gathered here, because BeginMove and the scare sequences index
            // _animalAnimList.
            MoveSelfPre();
            // Until the obstacle guide is complete, the check box starts at this size;
            // EnterAreaBox widens it further in the same case.
            if (!SaveDataProxy.GetCompleteGuideObstacle())
            {
                _checkAreaBox.size = new Vector3(6.5f,2.27f,6.245f);
            }
            base.SetObstacleType(pName,obstacleType,key, downCallBack, upCallBack);
        }

        public override void EnterAreaBox(Camera cam)
        {
            if (!SaveDataProxy.GetCompleteGuideObstacle())
            {
                _checkAreaBox.size = new Vector3(9.03149f, 2.273241f, 6.245628f);
            }
            PlayScareToCar();
            base.EnterAreaBox(cam);
        }

        public override void ExitAreaBox()
        {
            // Leaving the box restarts each animal's wander loop with a forced idle, using where
            // it now stands as the center of later walks.
            for (int i = 0; i < ChildList.Count; i++)
            {
                MoveSelf(ChildList[i], i,ChildList[i].position, "idle", true);
            }
            base.ExitAreaBox();
        }

        private void MoveSelfPre()
        {
            _animalAnimList = new List<Animator>();
            for (int i = 0; i < ChildList.Count; i++)
            {
                _animalAnimList.Add(ChildList[i].GetComponent<Animator>());
            }
        }

        /// <summary>
        /// Registered on the enable event in InitFinder, so wandering restarts each time the object
        /// is enabled; each animal starts in state idle around its current position.
        /// </summary>
        private void BeginMove()
        {
            for (int i = 0; i < ChildList.Count; i++)
            {
                MoveSelf(ChildList[i], i,ChildList[i].position, "idle");    
            }
        }

        /// <summary>
        /// Runs one step of an animal's wander loop and schedules the next. The state argument is
        /// the animation state the animal is in, and a trigger fires only when the new random pick
        /// differs, unless mustIdle forces idle. An idle step waits 1 second; a walk step turns
        /// toward a point up to 0.3 units from oriPos on each horizontal axis over 0.3 seconds,
        /// then moves there. The loop stops once the game object is inactive when a step completes.
        /// </summary>
        private void MoveSelf(Transform trans, int index, Vector3 oriPos, string state, bool mustIdle = false)
        {
            string idleOrWalkStr;
            if (mustIdle)
            {
                idleOrWalkStr = "idle";
                _animalAnimList[index].SetTrigger(idleOrWalkStr);
                state = idleOrWalkStr;
            }
            else
            {
                idleOrWalkStr = Random.Range(0, 2) == 0 ? "idle" : "walk";
                if (!state.Equals(idleOrWalkStr))
                {
                    _animalAnimList[index].SetTrigger(idleOrWalkStr);
                    state = idleOrWalkStr;
                }
            }

            float oriDis = 0;
            float moveTime = 1;
            var newPos = trans.position;
           
            if (state != "idle")
            {
                var randomX = Random.Range(-0.3f, 0.3f);
                var randomZ = Random.Range(-0.3f, 0.3f);
                newPos = oriPos + new Vector3(randomZ, 0, randomX);
                oriDis = Vector3.Distance(newPos, trans.position);
                // Walk time is 1.5 seconds per unit of distance from the current position; a
                // target 0.5 units away gives 0.75 seconds.
                moveTime = 3f * oriDis / 2;
            }

            // Kill this animal's previous step so only one wander tween per animal runs.
            if (_animalMoveT.Count >= index + 1)
            {
                _animalMoveT[index]?.Kill();
            }
            var s = DOTween.Sequence();
            // Zero distance means an idle step, or a walk whose target equals the current
            // position, and is handled as a plain wait of moveTime.
            if (oriDis == 0)
            {
                s.AppendInterval(moveTime).OnComplete(() =>
                {
                    if (gameObject.activeSelf)
                    {
                        MoveSelf(trans, index, oriPos, state);
                    }
                });
            }
            else
            {
                s.Append(trans.DOLookAt(newPos,0.3f)).
                    Append(trans.DOPath(new []{newPos}, moveTime, PathType.Linear).SetLookAt(.01f)).
                    OnComplete(() =>
                    {
                        if (gameObject.activeSelf)
                        {
                            MoveSelf(trans, index, oriPos, state);    
                        }
                       
                    });
            }
            
            
            // A slot is appended the first time an index is seen, so first calls must come in
            // ascending index order, as in BeginMove.
            if (_animalMoveT.Count < index + 1)
            {
                _animalMoveT.Add(s);
            }
            else
            {
                _animalMoveT[index] = s;    
            }
        }

        /// <summary>
        /// Called once the obstacle is triggered: it stops wandering and disables the check box so
        /// the car cannot enter it again. After the scare sequence, it hides every animal and
        /// destroys the widget.
        /// </summary>
        private void MoveAnimal()
        {
            SetInSideBox(false);
            for (int i = 0; i < _animalMoveT.Count; i++)
            {
                _animalMoveT[i]?.Kill();
            }
            _checkAreaBox.enabled = false;
            PlayScare(()=>
            {
                for (int i = 0; i < ChildList.Count; i++)
                {
                    ChildList[i].DOKill();
                    ChildList[i].gameObject.SetActive(false);
                }
                DestroySelf();
            });
        }
        
        /// <summary>
        /// Stops wandering, turns every animal toward _enterTrans over 0.1 seconds and fires
        /// scareToCar after clearing pending idle and walk triggers, so a queued one cannot
        /// override it. After the same 0.1 seconds, once the turn is done, the single obstacles
        /// refresh their forward direction.
        /// </summary>
        private void PlayScareToCar()
        {
            for (int i = 0; i < _animalMoveT.Count; i++)
            {
                _animalMoveT[i]?.Kill();
            }
            for (int i = 0; i < ChildList.Count; i++)
            {
                ChildList[i].DOLookAt(_enterTrans.position,0.1f); 
            }

            for (int i = 0; i < _animalAnimList.Count; i++)
            {
                var anim = _animalAnimList[i];
                anim.ResetTrigger("idle");
                anim.ResetTrigger("walk");
                anim.SetTrigger("scareToCar");
            }
            Audio.Sound.Play(_enterSound, false);
            var s = DOTween.Sequence();
            s.AppendInterval(0.1f).AppendCallback(() =>
            {
                for (int i = 0; i < _singleObstacleList.Count; i++)
                {
                    _singleObstacleList[i].UpdateForward();
                }
            });
            _waitAnimalScareToCarT = s;
        }

        /// <summary>
        /// Builds one timeline for all animals. At 0 each fires its scare trigger; at
        /// _intervalScareTime the scare sound plays and each scare effect appears. From 0.9 to 1.9
        /// each animal slides 3 units along the widget's right axis, toward the side where
        /// _enterTrans lies in world x, or to the left when it is null. The jump effect restarts at
        /// 0.9 and 1.516, and the disappear effect goes to the effect controller at 1.716. callBack
        /// runs when the timeline ends, after the slide.
        /// </summary>
        protected virtual void PlayScare(Action callBack)
        {
            _animalScareT?.Kill();
            var s = DOTween.Sequence();
            s.AppendInterval(_intervalScareTime).AppendCallback(() =>
            {
                Audio.Sound.Play(_scareSound,false);
            });
            _soundT = s;
            var s1 = DOTween.Sequence();
            for (int i = 0; i < _animalAnimList.Count; i++)
            {
                // The index is copied into a local because the closures run later and the loop
                // variable i is shared by all iterations.
                var animaNum = _animalNum[i];
                _scareEffectList[i].transform.localPosition = _scareEffectPosVal;
                _scareEffectList[i].transform.localEulerAngles = _scareEffectEulerVal;
                _scareEffectList[i].transform.localScale = _scareEffectScaleVal;
                
                s1.InsertCallback(_intervalScareTime, () =>
                {
                    _scareEffectList[animaNum].SetActive(true);
                });
                
                var anim = _animalAnimList[i];
                s1.InsertCallback(0, () =>
                {
                    anim.SetTrigger("scare");
                });
                
                var  right = -1;
                if (null != _enterTrans)
                {
                    // An entry at x = 5 with the widget at x = 2 gives 1, so the animal moves
                    // along +transform.right.
                    right = (_enterTrans.position.x > transform.position.x ? 1 : -1);
                }
                 
                s1.Insert(0.9f, anim.transform.DOMove(anim.transform.position + right * transform.right * 3, 1).SetEase(Ease.Linear));
                
                s1.InsertCallback(0.9f, () =>
                {
                    // Deactivating before activating restarts the effect even if it is still
                    // showing from the previous burst.
                    _jumpEffectList[animaNum].SetActive(false);
                    _jumpEffectList[animaNum].SetActive(true);
                });
                
                s1.InsertCallback(1.516f, () =>
                {
                    _jumpEffectList[animaNum].SetActive(false);
                    _jumpEffectList[animaNum].SetActive(true);
                });
                s1.InsertCallback(1.716f, () =>
                {
                    _disEffectList[animaNum].transform.localScale = _disEffectScaleVal;
                    // The effect controller receives the effect with 1.7 and 0 as its further
                    // arguments, the same values AutoResolve passes.
                    AppCore.Facade.SendNotification("effectcontrollercmds_effect_add",
                        _disEffectList[animaNum].gameObject, 1.7f, 0f);
                });
            }
            s1.OnComplete(() =>
            {
                callBack?.Invoke();
            });
           
            _animalScareT = s1;
        }

        /// <summary>
        /// Resolving without a hit only plays the disappear effect, indexed by single obstacle,
        /// before the base handling.
        /// </summary>
        public override void AutoResolve()
        {
            for (int i = 0; i < _singleObstacleList.Count; i++)
            {
                AppCore.Facade.SendNotification("effectcontrollercmds_effect_add", _disEffectList[i].gameObject, 1.7f, 0f);
            }
            base.AutoResolve();
        }
        
        public override  void DownAction(SingleObstacleWidget singleObstacleWidget, CarWidget car, float time)
        {
            base.DownAction(singleObstacleWidget, car, time);
            
            // While the obstacle guide is not complete, a hit records the statistics event, hides
            // the guide and cancels the pending audio tip.
            if (!SaveDataProxy.GetCompleteGuideObstacle())
            {
                EventStatisticsTool.EventStatisticsCount("YXQC0004",null,null);
                AppCore.Facade.SendNotification("appcmd_hide_guide");
                AppCore.Facade.SendNotification("audioplaycmds_cancel_audio_tip_invoke", true);
            }
            for (int i = 0; i < _singleObstacleList.Count; i++)
            {
                _singleObstacleList[i].DestroyExclamationMark();
            }
           
            MoveAnimal();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            _soundT?.Kill();
            _animalScareT?.Kill();
            // Removes the handler that InitFinder added, so a later enable does not restart
            // wandering on a disposed widget.
            gameObject.UnHandleOnEnableEvent(BeginMove);
            if (!_animalMoveT.IsNullOrEmpty())
            {
                for (int i = 0; i < _animalMoveT.Count; i++)
                {
                    _animalMoveT[i].Kill();
                }
            }
        }

        protected AnimalWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            gameObject.HandleOnEnableEvent(BeginMove);
        }
    }
}
