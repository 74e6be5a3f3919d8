/*
 * Wraps an item with the effect object its block gives it. SetItem fixes that object's local pose
 * and records it, and ShowItem restores the recorded pose each time, because the block tweens the
 * object away and zeroes its scale after a correct answer.
 */
using static Hotfix.Audio;
using Cysharp.Threading.Tasks; // UniTask
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLuBan0204ItemWidget : HsGameItemBaseWidget
    {
        public Transform Effect { get; private set; }
        private Vector3 _oriScle;
        private Vector3 _oriPos;
        private Quaternion _oriQua;

        protected HsLuBan0204ItemWidget(Transform transform) : base(transform)
        {

        }

        public void SetItem(Transform item)
        {
            Effect = item;
            item.localPosition = new Vector3(-87, 45, 188);
            item.localEulerAngles = new Vector3(-90, 0, -45);
            item.localScale = Vector3.one * 396.2f;
            _oriScle = Effect.localScale;
            _oriPos = Effect.localPosition;
            _oriQua = Effect.localRotation;
            // Pointing _shakeTran at the effect makes the base widget shake the effect object.
            _shakeTran = item;
        }

        public override void ShowItem()
        {
            Effect.localPosition = _oriPos;
            Effect.localScale = _oriScle;
            Effect.localRotation = _oriQua;
            base.ShowItem();
        }
    }
}
