/*
 * Holds a dragging flag and a pointer position as public fields on a proxy registered under NAME,
 * so other code can share drag state; its hooks are empty.
 */
using PureMVC.Core;
using PureMVC.Interfaces;
using Hotfix.Table;
using UnityEngine;
using static XPI.Res;
namespace Hotfix
{
    public class DragCarPointerProxy : BaseProxy
    {
        public const string NAME = "DragCarPointerProxy";
        public bool isDraging;
        public Vector3 pointerPos;
        public DragCarPointerProxy() : base(NAME) { }


        protected override void OnRegistered()
        {
        }


        protected override void OnRemoved()
        {
        }
    }
}
