/*
 * A trigger zone next to a role that remembers the last object to enter it. While something is
 * inside, it shows the highlighted outline instead of the plain one and reports the zone's
 * position to the controller on each entry. Trigger handlers are attached in Initialize and
 * detached in OnDispose. ResetHint clears the state after a catch, or when the remembered object
 * leaves.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7acb
{
    /// <summary>
    /// 处理水果是否进入孩子张开的口里
    /// </summary>
    public class LI_HintPoke : BaseWidgetWithSObject
    {
        public GameObject EnterFruit { get; set; }
        public GameObject HightlightLine { get; set; }
        public GameObject Line { get; set; }
        public bool IsEnter { get; set; }

        /// <summary>
        /// Optional, because Init may never be called; entries still update the state without it.
        /// </summary>
        private Action<Vector3> _onTriggerEnter;

        protected LI_HintPoke(Transform transform) : base(transform)
        {
            
        }

        protected override void InitFinder()
        {
            base.InitFinder();

            Line = BaseView.FindObject("新汉字-新字教学-UI-点击区域提示圈-Parent", transform);
            HightlightLine = BaseView.FindObject("新汉字-新字教学-UI-点击区域提示圈-亮-Parent", transform);
        }
        
        protected override void Initialize()
        {
            base.Initialize();

            gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);
            gameObject.HandleOnTriggerExitEvent(OnTriggerExit);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            
            gameObject.UnHandleOnTriggerEnterEvent(OnTriggerEnter);
            gameObject.UnHandleOnTriggerExitEvent(OnTriggerExit);
        }

        public void Init(Action<Vector3> onTriggerEnter)
        {
            _onTriggerEnter = onTriggerEnter;
        }
        
        private void OnTriggerEnter(object other)
        {
            // Each entry overwrites EnterFruit, so with two objects inside only the later one
            // counts.
            var g = ((Collider) other).gameObject;
            //触发的物体不为空
            if (g != null)
            {
                EnterFruit = g;
                HightlightLine.SetActive(true);
                Line.SetActive(false);
                IsEnter = true;

                 // The zone's world position is reported, not the entering object's position; the
                 // controller uses it to place the click guide.
                 _onTriggerEnter?.Invoke(transform.position);
            }
        }
        
        private void OnTriggerExit(object other)
        {
            // Only the remembered object's exit clears the state; any other collider leaving is
            // ignored.
            if (EnterFruit == ((Collider) other).gameObject)
            {
                ResetHint();
            }
        }
        
        /// <summary>
        /// Restores the no-fruit state; DoEat calls this after a catch so the next eat on this side
        /// needs a fresh entry.
        /// </summary>
        public void ResetHint()
        {
            EnterFruit = null;
            HightlightLine.SetActive(false);
            Line.SetActive(true);
            IsEnter = false;
        }
    }
}
