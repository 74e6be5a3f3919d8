/*
 * Runs a two-ended teleporter in the maze scene. Child 0 is end A and child 1 is end B, and each
 * end has a trigger, a NavMeshObstacle and an exit effect. A collider named "Model" that enters an
 * end is added to that end's list. If it is the only model on either end, its parent is spun and
 * shrunk to nothing, moved to the other end, then spun and grown back. A move-switch notice with
 * false is sent before the tween and one with true after it. The obstacles stay off while either
 * list holds a model and come back on when both lists are empty.
 */
using UnityEngine;
using UnityEngine.AI;
using DG.Tweening;
using System.Collections.Generic;
using App.Main;

namespace Hotfix.ChineseCharacter.CharacterLearning.LearnStep
{
    public class PortalsItemWidget : PropItemBaseWidget
    {
        private NavMeshObstacle[] _navMeshObstacles;
        private Transform[] _pointTfs;
        private GameObject[] _outEffects;
        private int _isFromA;
        /// <summary>
        /// The running teleport sequence. Starting a new teleport kills this one first, so only one
        /// sequence animates at a time.
        /// </summary>
        private Tween _tween;
        private GameObject _currentUseObj;
        private bool _isUsed;
        /// <summary>
        /// The models now overlapping end A, with no duplicates. An entry leaves when the model
        /// exits A or when a teleport that started at A finishes.
        /// </summary>
        private List<GameObject> _colliderListA;
        private List<GameObject> _colliderListB;

        protected PortalsItemWidget(Transform transform) : base(transform) { }

        protected override void Initialize()
        {
            _isFromA = -1;
            // Child order matters: index 0 is A and index 1 is B. Both children must have the
            // named effect child and a NavMeshObstacle.
            _pointTfs = new Transform[]{transform.GetChild(0), transform.GetChild(1)};

            _outEffects = new GameObject[2];
            _outEffects[0] = _pointTfs[0].Find("传送出来特效").gameObject;
            _outEffects[1] = _pointTfs[1].Find("传送出来特效").gameObject;

            _navMeshObstacles = new NavMeshObstacle[2];
            _navMeshObstacles[0] = _pointTfs[0].GetComponent<NavMeshObstacle>();
            _navMeshObstacles[1] = _pointTfs[1].GetComponent<NavMeshObstacle>();

            // OnDispose unsubscribes these same method groups, so the handlers must stay identical
            // in both places.
            _pointTfs[0].gameObject.HandleOnTriggerEnterEvent(OnOnTriggerEnterA);
            _pointTfs[0].gameObject.HandleOnTriggerExitEvent(OnOnTriggerExitA);
            
            _pointTfs[1].gameObject.HandleOnTriggerEnterEvent(OnOnTriggerEnterB);
            _pointTfs[1].gameObject.HandleOnTriggerExitEvent(OnOnTriggerExitB);

            _colliderListA = new List<GameObject>();
            _colliderListB = new List<GameObject>();
        }

        protected override void OnDispose()
        {
            // Skips unsubscribing when Initialize never ran, because no handlers were attached.
            if (_pointTfs == null)
            {
                return;
            }
            _pointTfs[0].gameObject.UnHandleOnTriggerEnterEvent(OnOnTriggerEnterA);
            _pointTfs[0].gameObject.UnHandleOnTriggerExitEvent(OnOnTriggerExitA);

            _pointTfs[1].gameObject.UnHandleOnTriggerEnterEvent(OnOnTriggerEnterB);
            _pointTfs[1].gameObject.UnHandleOnTriggerExitEvent(OnOnTriggerExitB);
        }

        public override void PropObstacleSwitch(bool enable)
        {
            // Outside requests only take effect while no model is on either end. While one is,
            // ObstacleSwitch keeps the obstacles off and this call is ignored.
            if (_colliderListB.Count == 0 && _colliderListA.Count == 0)
            {
                for (int i = 0; i < _navMeshObstacles.Length; i++)
                {
                    _navMeshObstacles[i].enabled = enable;
                }
            }
        }
        
        private void ObstacleSwitch()
        {
            // Trace: if A holds 1 model and B holds 0, every obstacle is disabled. When that model
            // leaves A and both lists are empty, the else branch enables them again.
            if (_colliderListB.Count > 0 || _colliderListA.Count > 0)
            {
                for (int i = 0; i < _navMeshObstacles.Length; i++)
                {
                    _navMeshObstacles[i].enabled = false;
                }
            }
            else
            {
                // This branch is only reached when both lists are empty, so enable is always false
                // here and the obstacles end up enabled.
                bool enable = !(_colliderListB.Count == 0 && _colliderListA.Count == 0);
                for (int i = 0; i < _navMeshObstacles.Length; i++)
                {
                    _navMeshObstacles[i].enabled = !enable;
                }
            }
        }

        #region PointA
        private void OnOnTriggerEnterA(object obj)
        {
            Collider collider = (Collider)obj;

            // Only colliders named "Model" count. Every other collider is ignored.
            if (collider.name.Equals("Model"))
            {
                if (!_colliderListA.Contains(collider.gameObject))
                {
                    _colliderListA.Add(collider.gameObject);
                }

                ObstacleSwitch();
                
                // The teleport starts only when this model is alone. After an A-to-B move, the
                // model is re-enabled at B while it is still listed in A, so entering B registers
                // it but does not send it back. A second model that steps onto A while the first
                // is there (count 2) also waits.
                if (_colliderListB.Count > 0 || _colliderListA.Count > 1)
                {
                    return;
                }
                // The collider's parent is moved, not the collider itself. Index 0 marks A as the
                // start end.
                MoveIn(collider, collider.transform.parent, _pointTfs[0].position, _pointTfs[1].position, 0); //A_B
            }
        }

        private void OnOnTriggerExitA(object obj)
        {
            Collider collider = (Collider)obj;

            if (collider.name.Equals("Model"))
            {
                if (_colliderListA.Contains(collider.gameObject))
                {
                    _colliderListA.Remove(collider.gameObject);
                }
                
                ObstacleSwitch();
            }
        }
        
        private void MoveIn(Collider collider, Transform tf, Vector3 startPos, Vector3 targetPos, int index)
        {
            // Kill without completing skips the earlier sequence's OnComplete callbacks, including
            // its true notice and its list cleanup.
            if (_tween != null)
            {
                _tween.Kill();
            }

            // The collider stays off while the model shrinks, so it fires no triggers. It is
            // turned back on only after the model has been placed at the target.
            collider.enabled = false;
            tf.DOKill();
            // The model is snapped onto the start pad so the spin happens in place.
            tf.position = startPos;
            AppCore.Facade.SendNotification("learnstepmazecmds_move_switch", tf, false);

            // Each half of the move lasts 0.9 s, so a full teleport takes 1.8 s.
            float duration = 0.9f;
            Audio.Sound.Play("learnstepmaze.seg/audio/sound/sfxxzxue034.ogg");

            // The model spins 720° while scaling to zero. At zero scale it is relocated, then it
            // spins again while scaling back to one.
            _tween = DOTween.Sequence()
                .Append(tf.DORotate(new Vector3(0, 720, 0), duration, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLink(tf.gameObject))
                .Join(tf.DOScale(Vector3.zero, duration).OnComplete(() => {
                    tf.position = targetPos;
                    collider.enabled = true;

                    // The effect plays at the destination end: index 0 (from A) shows effect 1 at
                    // B, and index 1 shows effect 0 at A.
                    int outEffectIndex = index == 1 ? 0 : 1;

                    ShowOutEffect(_outEffects[outEffectIndex]);

                    
                }).SetLink(tf.gameObject))
                .Append(tf.DORotate(new Vector3(0, 720, 0), duration, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLink(tf.gameObject))
                .Join(tf.DOScale(Vector3.one, duration).SetLink(tf.gameObject))
                .OnComplete(() => {
                    AppCore.Facade.SendNotification("learnstepmazecmds_move_switch", tf, true);
                    // Only the start end's list is cleared here. The entry the model gained on
                    // arrival at the destination stays until it walks off that end.
                    if (index == 0)
                    {
                        if (_colliderListA.Contains(collider.gameObject))
                        {
                            _colliderListA.Remove(collider.gameObject);
                        }
                    }
                    else
                    {
                        if (_colliderListB.Contains(collider.gameObject))
                        {
                            _colliderListB.Remove(collider.gameObject);
                        }
                    }
                }).SetLink(tf.gameObject);
        }
        #endregion
        
        #region PointB
        private void OnOnTriggerEnterB(object obj)
        {
            Collider collider = (Collider)obj;

            if (collider.name.Equals("Model"))
            {
                if (!_colliderListB.Contains(collider.gameObject))
                {
                    _colliderListB.Add(collider.gameObject);
                }
                
                ObstacleSwitch();
                
                // This mirrors end A. A model already listed on A, such as one that has just
                // arrived there, blocks a teleport from B.
                if (_colliderListA.Count > 0 || _colliderListB.Count > 1)
                {
                    return;
                }
                // Index 1 marks B as the start end, so the model moves from B to A.
                MoveIn(collider, collider.transform.parent, _pointTfs[1].position, _pointTfs[0].position, 1); //B_A
            }
        }
        
        private void OnOnTriggerExitB(object obj)
        {
            Collider collider = (Collider)obj;

            if (collider.name.Equals("Model"))
            {
                if (_colliderListB.Contains(collider.gameObject))
                {
                    _colliderListB.Remove(collider.gameObject);
                }
                
                ObstacleSwitch();
            }
        }
        #endregion
        
        private void ShowOutEffect(GameObject obj)
        {
            // The holders are hidden and then shown each time, so the effect is shown anew on
            // every arrival, even when the previous one is still visible.
            EffectManager.HideHolders(obj.name, obj);
            EffectManager.ShowHolders(obj.name, obj);
        }
    }
}
