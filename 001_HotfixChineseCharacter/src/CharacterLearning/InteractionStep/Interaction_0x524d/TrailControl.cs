/*
 * Draws a trail behind a followed object with a LineRenderer whose points scroll along with the
 * moving course. On each Update while isUpdate is set, it recomputes every stored point from the
 * parent's current position and its stored offset, drops points past a z limit, and adds a point
 * once the follower has moved far enough. The points are then written to the line newest first.
 * FindOutside must supply the moving parent, and OnInit must hook Update.
 */
using System.Collections.Generic;
using Hotfix.ChineseCharacter;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x524d
{
    public class TrailControl : BaseWidgetWithSObject
    {
        public LineRenderer Line { get; private set; }
        public Transform FollowPoint { get; private set; }

        public Transform MoveParent { get; private set; }
        public bool isUpdate;

        private List<Vector3> _ps = new List<Vector3>();
        private List<Vector3> _markedPosList = new List<Vector3>();
        /// <summary>
        /// Parallel to _markedPosList; each entry is the parent position minus the follower
        /// position at recording time.
        /// </summary>
        private List<Vector3> _offsetList = new List<Vector3>();
        public bool isAddNew = true;

        protected TrailControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Line = gameObject.GetComponent<LineRenderer>();
            FollowPoint = transform;
        }

        public void OnInit()
        {
            gameObject.HandleUpdateEvent(Update);
        }

        public void FindOutside(Transform outParent)
        {
            MoveParent = BaseView.FindObject("GameManage/移动父物体", outParent).transform;
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Update()
        {
            if (isUpdate)
            {
                if (_markedPosList.Count == 0)
                {
                    _markedPosList.Add(FollowPoint.position);
                    _offsetList.Add(MoveParent.position - FollowPoint.position);
                }
                else
                {
                    for (int i = _markedPosList.Count-1; i >= 0; i--)
                    {
                        // Example: a point recorded with the parent at z 0 and the follower at z 1
                        // has offset z -1; once the parent reaches z -3, the point sits at -2.
                        _markedPosList[i] = MoveParent.position - _offsetList[i];
                        // Points below z -4.8 are dropped; looping backwards keeps RemoveAt from
                        // skipping entries.
                        if (_markedPosList[i].z < -4.8f)
                        {
                            _markedPosList.RemoveAt(i);
                            _offsetList.RemoveAt(i);
                        }
                    }
                    // A point is added only while there are fewer than 160, adding is enabled, and
                    // the follower is more than 0.05 from the newest point.
                    if (_markedPosList.Count < 160 && isAddNew &&
                        Vector3.Distance(_markedPosList[_markedPosList.Count - 1], FollowPoint.position) > 0.05f)
                    {
                        _markedPosList.Add(FollowPoint.position);
                        _offsetList.Add(MoveParent.position - FollowPoint.position);
                    }
                }

                _ps.Clear();
                for (int i = 0; i < _markedPosList.Count; i++)
                {
                    _ps.Add(_markedPosList[i]);
                }

                // Reversed so the line starts at the newest point, next to the follower.
                _ps.Reverse();
                Line.positionCount = _ps.Count;
                Line.SetPositions(_ps.ToArray());
            }
        }
    }
}
