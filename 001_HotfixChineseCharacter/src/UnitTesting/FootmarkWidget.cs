/*
 * Lays a trail of footmark objects along a NavMesh path from the player to a rabbit's hiding spot,
 * and redraws it on a timer. ShowFoot starts LoopShowTip, which waits 7 s and then, each cycle,
 * computes the path, recycles the old marks and starts ShowFootTip, which places marks one by one.
 * The two coroutines hand off through _isShowTiping: the loop spins until ShowFootTip clears it,
 * then waits 10 s. Marks are pooled between _tipsFootmarkEffects (shown) and
 * _canUseFootmarkEffects (hidden spares), cloned from the hidden first child. Init must set the
 * player transform before ShowFoot, and HideFoot stops both coroutines and hides every mark.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.AI;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class FootmarkWidget : BaseWidget
    {
        #region Fileds

        private Transform _playerTf;
        /// <summary>
        /// World height given to every mark, replacing the path's own y; Initialize sets -0.3 and
        /// SetPosY overrides it.
        /// </summary>
        private float _posY;
        private NavMeshPath _navPath;
        /// <summary>
        /// Distance between marks along a segment; segments shorter than this get no marks.
        /// </summary>
        private float _tileSpacing;
        private bool _isShowTip;
        /// <summary>
        /// True while ShowFootTip is still placing marks; LoopShowTip waits on it.
        /// </summary>
        private bool _isShowTiping;
        private GameObject _footmarkEffect;
        private List<GameObject> _tipsFootmarkEffects;
        private List<GameObject> _canUseFootmarkEffects;
        private ILRSCoroutine.CoroutineID _loopShowsCor;
        private ILRSCoroutine.CoroutineID _showFootTipCor;
        /// <summary>
        /// Owner passed to every coroutine Add call and disposed in OnDispose.
        /// </summary>
        protected ISObject _refSObject;
        
        #endregion
        
        #region Path

        public const string AB = "unittestingfindrabbitbase.seg/prefab/footmark.prefab";

        #endregion

        #region Life Period

        protected FootmarkWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        protected override void Initialize()
        {
            _refSObject = new SObjectInternal();
            _navPath = new NavMeshPath();
            _canUseFootmarkEffects = new List<GameObject>();
            _tipsFootmarkEffects = new List<GameObject>();
            // The first child is the template; it stays hidden and clones of it become the visible
            // marks.
            _footmarkEffect = transform.GetChild(0).gameObject;
            _footmarkEffect.SetActive(false);
            _posY = -0.3f;
            _tileSpacing = 0.5f;
        }

        protected override void OnDispose()
        {
            _refSObject?.Dispose();
        }

        #endregion

        #region External Methods

        public void Init(Transform playerTf)
        {
            _playerTf = playerTf;
        }

        public void SetPosY(float y)
        {
            _posY = y;
        }

        private void StopAllCor()
        {
            ILRSTunnel.CurrentScene?.Coroutine.Remove(_loopShowsCor);
            ILRSTunnel.CurrentScene?.Coroutine.Remove(_showFootTipCor);
        }

        public void ShowFoot(RabbitWidget rabbitWidget)
        {
            StopAllCor();
            // Stopping first means only one show loop runs at a time even if ShowFoot is called
            // twice.
            _loopShowsCor = ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject, LoopShowTip(rabbitWidget));
        }

        public void HideFoot()
        {
            StopAllCor();
            // Clearing the flag also ends the while loop in LoopShowTip if it were still resumed.
            _isShowTip = false;
            ReAdd();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Hides every shown mark and moves it into the spare list, so marks are reused rather than
        /// destroyed.
        /// </summary>
        private void ReAdd()
        {
            if (_tipsFootmarkEffects != null)
            {
                for (var i = 0; i < _tipsFootmarkEffects.Count; ++i)
                {
                    var item = _tipsFootmarkEffects[i];
                    item.SetActive(false);
                    _canUseFootmarkEffects.Add(item);
                }
            }

            _tipsFootmarkEffects?.Clear();
        }
        
        IEnumerator LoopShowTip(RabbitWidget rabbitWidget)
        {
            // First trail appears 7 s after ShowFoot; the 10 s wait object below is created once
            // and yielded every cycle.
            yield return Coro.Wait(7);
            _isShowTip = true;
            var waitTime = Coro.Wait(10);
            while (_isShowTip)
            {
                // A null rabbit ends the loop after this pass because the flag is cleared.
                if (rabbitWidget == null)
                {
                    _isShowTip = false;
                    StopAllCor();
                }
                else
                {
                    var hidePointWidget = rabbitWidget.GetHidePointWidget();
                    // Prefers the hide point's GuidePoint; without a hide point the rabbit itself
                    // is the destination.
                    var endPos =
                        hidePointWidget == null
                            ? rabbitWidget.transform.position
                            : hidePointWidget.GuidePoint.position;
                    var startPos = _playerTf.position;
                    // Puts the destination at the player's height before the path query.
                    endPos.y = startPos.y;
                    // Area mask -1 allows every NavMesh area; the result lands in _navPath, which
                    // ShowFootTip reads.
                    NavMesh.CalculatePath(startPos, endPos, -1, _navPath);
                    ReAdd();
                    _isShowTiping = true;
                    // Drops any previous placing coroutine before starting a new one for the fresh
                    // path.
                    ILRSTunnel.CurrentScene?.Coroutine.Remove(_showFootTipCor);
                    _showFootTipCor = ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject, ShowFootTip());
                    // Waits frame by frame until ShowFootTip finishes, so the 10 s pause starts
                    // after the trail is complete.
                    while (_isShowTiping)
                    {
                        yield return null;
                    }

                    yield return waitTime;
                }
            }
        }
        
        IEnumerator ShowFootTip()
        {
            yield return Coro.Wait(0.1f);
            var corLen = _navPath.corners.Length;
            // A path with fewer than two corners draws nothing but still clears the flag so the
            // loop can continue.
            if (corLen < 2)
            {
                _isShowTiping = false;
                yield break;
            }

            var rotation = Quaternion.identity;
            var waitTime = Coro.Wait(0.25f);
            for (var i = 0; i < corLen; i++)
            {
                if (i < corLen - 1)
                {
                    var dirVec = _navPath.corners[i + 1] - _navPath.corners[i];
                    // Rotation is updated before the length check, so even a skipped short segment
                    // sets the direction used by the end mark.
                    rotation = Quaternion.LookRotation(dirVec);
                    var distance = Vector3.Distance(_navPath.corners[i + 1], _navPath.corners[i]);
                    if (distance < _tileSpacing)
                    {
                        continue;
                    }

                    // Pitch of 90 lays the mark flat while keeping the segment's heading.
                    rotation =
                        Quaternion.Euler(90, rotation.eulerAngles.y,
                            rotation.eulerAngles.z);

                    var newSpacing = 0f;
                    // Distance 1.7 with spacing 0.5 gives floor(3.4) = 3 marks at 0, 0.5 and 1.0
                    // from corner i; the last corner gets its own mark below.
                    var leftCount = Mathf.FloorToInt(distance / _tileSpacing);

                    for (var j = 0; j < leftCount; ++j)
                    {
                        var normal = dirVec.normalized;
                        var pos = _navPath.corners[i] + newSpacing * normal;
                        var newEffect = GetFootmarkEffect();
                        pos.y = _posY;
                        newEffect.transform.position = pos;
                        newEffect.transform.rotation = rotation;
                        newEffect.SetActive(true);
                        _tipsFootmarkEffects.Add(newEffect);
                        newSpacing += _tileSpacing;
                        // One mark appears every 0.25 s, giving a walking effect.
                        yield return waitTime;
                    }
                }
                else
                {
                    // The final corner gets a single mark using the last segment's rotation.
                    var effect = GetFootmarkEffect();
                    var corPos = _navPath.corners[i];
                    corPos.y = _posY;
                    effect.transform.position = corPos;
                    effect.transform.rotation = rotation;
                    effect.SetActive(true);
                    _tipsFootmarkEffects.Add(effect);
                    yield return waitTime;
                }
            }

            // When every segment was shorter than the spacing only the end mark exists, and its
            // rotation never got the 90 tilt, so it is laid flat facing the player's yaw.
            if (_tipsFootmarkEffects.Count == 1)
            {
                _tipsFootmarkEffects[0].transform.localEulerAngles =
                    new Vector3(90, _playerTf.transform.localEulerAngles.y, 0);
            }

            _isShowTiping = false;
        }

        private GameObject GetFootmarkEffect()
        {
            // Takes the first spare if any; otherwise clones the template under this transform.
            if (_canUseFootmarkEffects.Count > 0)
            {
                GameObject obj = _canUseFootmarkEffects[0];
                _canUseFootmarkEffects.Remove(obj);
                return obj;
            }

            return Object.Instantiate(_footmarkEffect, transform);
        }

        #endregion
    }
}
