/*
 * Heart made of small stars that attaches to a parent and later bursts into those stars. Init
 * builds 3 stars, or 5 for a boss, by cloning the first child and reusing it as the last. It also
 * stores fixed burst offsets and the resting pose. ShowHeadHeart attaches the heart and bobs the
 * first star. DownMove detaches it and, for non-bosses, drops it before ShowDown launches every
 * star to its offset. Each star that finishes is counted, and once all have finished the heart
 * hides and returns through the callback. MoveOutScreen stops everything and returns it at once.
 */
using System;
using Hotfix.ChineseCharacter;
using App.Main;
using static Hotfix.Audio;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class HeartWidget : BaseWidget
    {
        /// <summary>
        /// 是否是Boss
        /// </summary>
        private bool _isBoss;

        /// <summary>
        /// The star that bobs while the heart is attached; always element 0.
        /// </summary>
        private HeartStarWidget _headHeartStar;
        //小星星 上面的
        private HeartStarWidget[] _heartStars;
        /// <summary>
        /// Number of stars that have finished their shrink since ShowHeadHeart.
        /// </summary>
        private int _count;
        /// <summary>
        /// Number of finished stars needed before the heart is returned.
        /// </summary>
        private int _length;
        private Vector3 _oriPos;
        private Vector3 _oriRot;
        /// <summary>
        /// World offsets added to each star's position in ShowDown. Index i uses entry i, so a
        /// regular heart uses only the first three.
        /// </summary>
        private Vector3[] _targets;
        private Action<HeartWidget> _addHeartStarWidget;

        public void Init(Action<HeartWidget> addHeartStarWidget, bool isBoss = false)
        {
            _addHeartStarWidget = addHeartStarWidget;
            _isBoss = isBoss;
            _length = _isBoss ? 5 : 3;
            _heartStars = new HeartStarWidget[_length];
            var firstStar = transform.GetChild(0).gameObject;
            firstStar.SetActive(false);
            for (int index = 0; index < _length; index++)
            {
                // The last iteration reuses the template instead of cloning it, so 3 stars means 2
                // clones plus the original. Clones are made from the inactive template, so they
                // also start inactive.
                Transform heartStar = (index + 1) == _length ? firstStar.transform : GameObject.Instantiate(firstStar, transform).transform;
                HeartStarWidget heartStarWidget = AddWidget<HeartStarWidget>(heartStar);
                // Star i gets a shrink time of (i+1)*0.1 s (0.1, 0.2, 0.3 for a regular heart), so
                // the stars vanish one after another.
                heartStarWidget.Init((index + 1) * 0.1f, AddHeartStarCount);
                _heartStars[index] = heartStarWidget;
            }

            _targets = new[]
            {
                new Vector3(-0.04f, -0.31f, -1.5f),
                new Vector3(0.26f, -0.21f, -1.5f),
                new Vector3(-0.28f, -0.25f, -1.5f),
                new Vector3(0.52f, -0.46f, -1.5f),
                new Vector3(-0.52f, -0.46f, -1.5f)
            };
            _oriPos = new Vector3(0.0f, 0.45f, 0.125f);
            _oriRot = new Vector3(-30.0f, 0.0f, 0.0f);
        }

        
        public void ShowHeadHeart(Transform parent)
        {
            _count = 0;
            // Restores the target count that MoveOutScreen sets to zero.
            _length = _heartStars.Length;
            _headHeartStar = _heartStars[0];
            transform.SetParent(parent);
            transform.localPosition = _oriPos;
            transform.localEulerAngles = _oriRot;
            transform.localScale = Vector3.one;
            gameObject.SetActive(true);
            _headHeartStar.Show();
        }

        public void DownMove()
        {
            Transform oriParent = transform.parent;
            // Moves the heart up to the grandparent while keeping its world pose, so it stops
            // following the holder.
            transform.SetParent(oriParent.parent);
            Transform transHeader = _headHeartStar.transform;
            // Copies the first star's pose onto the others so every star starts the burst from the
            // same spot.
            for (int index = 1; index < _heartStars.Length; index++)
            {
                _heartStars[index].transform.localPosition = transHeader.localPosition;
                _heartStars[index].transform.localScale = transHeader.localScale;
            }

            if (!_isBoss)
            {
                Sound.Play("unittestingmagicpotionbase.seg/audio/sound/sfxcgcs055.ogg");
                // Drops the heart to the holder's position over 0.4 s and bursts on arrival. A
                // boss heart bursts in place.
                transform.DOMove(oriParent.position, 0.4f).SetEase(Ease.InCirc).OnComplete(ShowDown).SetLink(gameObject);
            }
            else
            {
                ShowDown();
            }
        }

        public void ShowDown()
        {
            for (int index = 0; index < _heartStars.Length; index++)
            {
                _heartStars[index].JumpOut(_heartStars[index].transform.position + _targets[index]);
            }
        }

        /// <summary>
        /// 增加星星
        /// </summary>
        private void AddHeartStarCount()
        {
            _count++;
            // For example, a regular heart is returned on the third star's callback. Later
            // callbacks do nothing, because _count has passed _length.
            if (_count != _length)
                return;
            gameObject.SetActive(false);
            _addHeartStarWidget?.Invoke(this);
        }

        public void MoveOutScreen()
        {
            // With _length at 0, _count is incremented before the comparison and never equals it,
            // so stars cannot return the heart a second time.
            _length = 0;
            gameObject.SetActive(false);
            for (int index = 0; index < _heartStars.Length; index++)
            {
                _heartStars[index].EndStop();
            }
            _addHeartStarWidget?.Invoke(this);
        }

        protected HeartWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
