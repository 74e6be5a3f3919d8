/*
 * Item widget that parents a scaled copy of a source transform under ItemParent, then tweens that
 * copy onto a target's transform and returns control through a callback. SetPos has to run before
 * SetItem, because SetItem parents the clone under ItemParent. Hide and SetItem both destroy any
 * clone still held. MoveToTarget hands the clone over to the target's parent and clears the
 * reference once its tweens finish, so later Hide or SetItem calls leave it in place.
 */
using static Hotfix.Audio;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsMengMu0202ItemWidget : HsGameItemBaseWidget
    {
        protected HsMengMu0202ItemWidget(Transform transform) : base(transform) { }
        public Transform ItemParent { get; private set; }
        public Transform ItemPos { get; private set; }

        private Transform _itemClone;

        public void SetPos(Transform item)
        {
            ItemParent = item.Find("Item");
            ItemPos = item.Find("字的位置");

            // Points the inherited shake settings at ItemParent, so the clone's holder is what
            // shakes.
            _shakeVec3 = new Vector3(50,50,0);
            _shakeVibrato = 15;
            _shakeTran = ItemParent;
        }

        public override void Hide()
        {
            base.Hide();
            if (_itemClone)
            {
                Object.Destroy(_itemClone.gameObject);
                _itemClone = null;
            }
        }

        public void SetItem(Transform item)
        {
            if (_itemClone)
            {
                Object.Destroy(_itemClone.gameObject);
            }

            _itemClone = null;
            // The first name check that matches wins. A name that matches none keeps 0, which
            // gives the clone a zero scale.
            int scaleIndex = 0;
            if (item.name.Contains("陶碗")) { scaleIndex = 300; }
            else if (item.name.Contains("长凳")) { scaleIndex = 133; }
            else if (item.name.Contains("凳子")) { scaleIndex = 187; }
            else if (item.name.Contains("罐子")) { scaleIndex = 220; }
            _itemClone = Object.Instantiate(item);
            _itemClone.parent = ItemParent;
            _itemClone.localPosition = Vector3.zero;
            _itemClone.localEulerAngles = Vector3.zero;
            // For example, a name containing 长凳 gives a localScale of (133,133,133).
            _itemClone.localScale = Vector3.one * scaleIndex;//放大了 功物体显示正常
            _itemClone.gameObject.SetActive(true);
        }

        /// <summary>
        /// SetItem must have run first, because every step here uses _itemClone.
        /// </summary>
        public void MoveToTarget(Transform target,System.Action callback)
        {
            // Reparenting first makes the local move and local rotation below run in the target's
            // own space.
            _itemClone.parent = target.parent;
            //旋转
            if (target.name.Contains("长凳"))
            {
                _itemClone.DOLocalRotateQuaternion(target.localRotation, 1).SetLink(_itemClone.gameObject);
            }
            _itemClone.DOScale(target.localScale, 1).SetLink(_itemClone.gameObject);
            // The rotation takes 0.5 s, and the sound plays only when it completes.
            _itemClone.DORotate(target.eulerAngles, 0.5f, RotateMode.FastBeyond360)
                .SetLink(_itemClone.gameObject)
                .OnComplete(() =>
                {
                    Sound.PlayAsync("hscharactermengmu.seg/audio/sound/mm0202001.ogg",Token);
                });
            // After 0.6 s this adds (0.05,-0.05,0.05) over 0.08 s and yoyos back, ending near 0.76
            // s. Clearing _itemClone before the callback keeps Hide from destroying the clone,
            // which now lives under the target.
            _itemClone.DOScale(new Vector3(0.05f, -0.05f, 0.05f),0.08f).SetRelative().SetDelay(0.6f).SetLoops(2, LoopType.Yoyo).SetLink(_itemClone.gameObject).OnComplete(() =>
            {
                _itemClone = null;
                callback();
            });
            _itemClone.DOLocalMove(target.localPosition, 0.7f).SetLink(_itemClone.gameObject);
        }
    }
}
