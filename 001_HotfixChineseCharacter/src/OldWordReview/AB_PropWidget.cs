/*
 * Keeps a pool of pickup props and places one at a time at a spawn point. Init records the spawn
 * positions and the prop children, reorders both lists with OutOfOrder, and gives each prop a
 * click sound. SpawnProp takes the head of the pool, places it, scales it in and sends
 * FINGER_SWITCH true when the scale-in ends. DoHideProp sends FINGER_SWITCH false and scales the
 * prop out. HideProp turns the prop off at once. Init must run before any spawn.
 */
using System.Collections.Generic;
using App.Main;
using Babybus.Evo.Gestures;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.OldWordReview
{
    public class AB_PropWidget : BaseWidget
    {
        private List<Vector3> _propSpawnPoints; //生成道具的点位
        private Vector3 _firstPropSpawnPoint; //第一个道具生成的点位
        private bool _isFirst; //是否第一次生成道具
        private List<Transform> _props; //道具缓存池
        private Transform _currentProp; //当前的道具
        private Transform _playerTf;

        protected AB_PropWidget(Transform transform) : base(transform)
        {
        }

        public void Init(Transform playerTf, Transform pointParent)
        {
            _playerTf = playerTf;
            _propSpawnPoints = new List<Vector3>();
            foreach (Transform point in pointParent)
            {
                _propSpawnPoints.Add(point.position);
                // Only the first point named "2-2" is kept, and _isFirst marks it for the next
                // GetSpawnPoint. If no child has that name, the first spawn goes through the
                // normal search.
                if (!_isFirst && point.name.Equals("2-2"))
                {
                    _isFirst = true;
                    _firstPropSpawnPoint = point.position;
                }
            }

            _propSpawnPoints.OutOfOrder();

            _props = new List<Transform>();
            foreach (Transform item in transform)
            {
                item.OnClick(() => { Audio.Sound.Play(R.Main.OldWordReview.oldwordreviewavoidbears_seg.audio.sound.sfxcgfx01077_ogg); });
                _props.Add(item);
            }

            _props.OutOfOrder();
        }


        public Vector3 GetPropPos()
        {
            return _currentProp == null ? Vector3.zero : _currentProp.transform.position;
        }

        public void SpawnProp(Vector3[] points)
        {
            // The Props object needs at least one child, or this index fails.
            Transform proc = _props[0];
            proc.position = GetSpawnPoint(points);
            _currentProp = proc;
            proc.localScale = Vector3.zero;
            proc.gameObject.SetActive(true);
            Audio.Sound.Play(R.Main.OldWordReview.oldwordreviewavoidbears_seg.audio.sound.sfxcgfx01076_ogg);
            proc.DOScale(Vector3.one, 0.25f).OnComplete(() => { AppCore.Facade.SendNotification(OldWordReviewCmds.FINGER_SWITCH, true); }).SetLink(proc.gameObject);
            //切换一下
            _props.Remove(proc);
            _props.Add(proc);
        }

        public void HideProp()
        {
            if (_currentProp != null)
            {
                _currentProp.gameObject.SetActive(false);
                _currentProp = null;
            }
        }

        public void DoHideProp()
        {
            AppCore.Facade.SendNotification(OldWordReviewCmds.FINGER_SWITCH, false);
            // The prop is held in a local because _currentProp is cleared at once. The completion
            // callback then still deactivates this prop, even if SpawnProp assigns a new one
            // during the 0.25s tween.
            var prop = _currentProp;
            _currentProp = null;
            prop.DOScale(Vector3.zero, 0.25f).OnComplete(() => { prop.gameObject.SetActive(false); }).SetLink(prop.gameObject);
        }

        private Vector3 GetSpawnPoint(Vector3[] points)
        {
            //第一次生成道具，可以直接返回，不需要特殊的生成处理
            if (_isFirst)
            {
                _isFirst = false;
                return _firstPropSpawnPoint;
            }

            Vector3 playerPoint = _playerTf.position;
            // Takes the first point in list order that passes every check. The chosen point is
            // moved to the end, so later calls try other points first.
            for (int i = 0; i < _propSpawnPoints.Count; i++)
            {
                var pos = _propSpawnPoints[i];
                //Z轴与轨道的位置不能重叠
                bool isMathZ1 = Mathf.Abs(pos.z - points[0].z) > 1f;
                bool isMathZ2 = Mathf.Abs(pos.z - points[1].z) > 1f;

                //与主角的距离需要大于1，避免生成后立马触发碰撞的现象
                if ((pos - playerPoint).sqrMagnitude > 1f && isMathZ1 && isMathZ2)
                {
                    // The method returns right after this reordering, so the loop never goes on
                    // over the changed list.
                    _propSpawnPoints.Remove(pos);
                    _propSpawnPoints.Add(pos);
                    return pos;
                }
            }

            // Zero means no point fit. GetPropPos also returns zero when there is no prop, and the
            // mediator's ShowFinger shows no finger for a zero position.
            return Vector3.zero;
        }
    }
}
