/*
 * Disposes of items in an animated sequence. PutRubbish reparents an item to the bin's out point,
 * shrinks it to 0.6 while moving it there over 0.2 seconds, and then moves it to the entry point
 * over 0.15 seconds. There it plays a sound and the bin animation, then hides and destroys the
 * item. The points and the animator are resolved in InitFinder, which must run before PutRubbish.
 */
using System;
using App.Main;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHouseNormalRubbishWidget : HlHouseNormalClickToolBaseWidget
    {
        private Animator _nromalAnima;
        // 垃圾桶向外输出点
        private Transform _outPoint;
        // 垃圾桶进入点
        private Transform _enterPoint;

        /// <summary>
        /// 可被消除物的名称
        /// </summary>
        public string RubbishName { get; private set; }


        public void PutRubbish(Transform temp)
        {
            // 向外移动
            temp.SetParent(_outPoint);
            temp.DOScale(0.6f, 0.2f).SetLink(temp.gameObject);
            temp.DOMove(_outPoint.position, 0.2f).SetEase(Ease.Linear).SetLink(temp.gameObject).OnComplete(() =>
            {
                // The item is switched to layer 0 after the first move, so it stays on its
                // previous layer until it reaches the out point.
                ChineseCharacterUtility.ChangeLayer(temp, 0);
                // 缩小进垃圾桶
                temp.DOMove(_enterPoint.position, 0.15f).SetEase(Ease.Linear).SetLink(temp.gameObject).OnComplete(() =>
                {
                    Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01072.ogg", false);
                    _nromalAnima.SetTrigger("表演");
                    // Hiding the item at once and destroying it one second later removes it from
                    // view without waiting for the destroy.
                    temp.gameObject.SetActive(false);
                    Object.Destroy(temp.gameObject, 1.0f);
                });
            });
        }

        protected HlHouseNormalRubbishWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // RubbishName simply mirrors the GameObject's name.
            RubbishName = transform.name;
            _nromalAnima = BaseView.FindObject("垃圾桶", transform).GetComponent<Animator>();
            _outPoint = BaseView.FindObject("垃圾桶/外部点", transform).transform;
            _enterPoint = BaseView.FindObject("垃圾桶/进入点", transform).transform;
        }
    }
}
