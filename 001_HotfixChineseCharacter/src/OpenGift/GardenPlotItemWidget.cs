/*
 * Wraps a plot object whose children are looked up by index: child 0 holds the flower container as
 * its first child, child 1 is the option anchor with two sub-anchors, child 2 is the camera point
 * and child 3 is the tips anchor. SetNode resolves these nodes and hides the widget, so every
 * rebind leaves it inactive until a caller shows it. Init must run before SetEffect, because
 * SetEffect takes the first stored effect, moves it under this widget and reveals the flowers.
 * ChangeSequare replaces children 0 and 1 with supplied objects and then calls SetNode again.
 */
using System;
using Animancer;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using App.Main;
using TMPro;
using UnityEngine.UI;
using Babybus.Evo.Gestures;

namespace Hotfix.ChineseCharacter.OpenGift
{
    public class GardenPlotItemWidget:BaseWidget
    {
        public  Transform[] OptionPosArray { get; set; } 
        public Transform CameraPoint { get; set; } 
        public GameObject CloundObj { get; set; } 
        public Transform TipsBoxPoint { get; set; } 
        private Transform _flowerParent;
        private Transform[] _flowers;
        private GameObject[] _effects;
        private SequareTypes _sequareType;

        protected override void Initialize()
        {
            SetNode();
        }
        /// <summary>
        /// Assumes at least four children, and at least two under child 1; a missing index throws.
        /// </summary>
        private void SetNode()
        {
            if (OptionPosArray != null)
            {
                Array.Clear(OptionPosArray, 0, OptionPosArray.Length);
            }
            // Slot 0 is the option anchor itself and slots 1 and 2 are its first two children.
            OptionPosArray = new Transform[3];
            OptionPosArray[0] = transform.GetChild(1);
            OptionPosArray[1] = OptionPosArray[0].GetChild(0);
            OptionPosArray[2] = OptionPosArray[0].GetChild(1);
            _flowerParent = transform.GetChild(0).GetChild(0);
            CameraPoint = transform.GetChild(2);
            TipsBoxPoint = transform.GetChild(3);
            _flowers = new Transform[_flowerParent.childCount];
            for (int i = 0; i < _flowers.Length; i++)
            {
                _flowers[i] = _flowerParent.GetChild(i);
            }
            // Flowers stay hidden until SetEffect runs.
            _flowerParent.gameObject.SetActive(false);
            gameObject.SetActive(false);
            OptionPosArray[0].gameObject.SetActive(false);
        }

        public void Init(GameObject[] effects, GameObject cloundObj)
        {
            CloundObj = cloundObj;
            _effects = effects;
        }

        public void SetEffectLayer(int layer)
        {
        }

        public void SetEffect()
        {
            _flowerParent.gameObject.SetActive(true);
            // Needs Init to have been called with a non-empty array, otherwise this line throws.
            var effectItem = _effects[0].transform;
            // The effect is reset to the widget's origin with identity rotation and unit scale.
            effectItem.SetParent(transform);
            effectItem.localPosition = Vector3.zero;
            effectItem.localEulerAngles = Vector3.zero;
            effectItem.localScale = Vector3.one;
            effectItem.GetChild(0).GetComponent<EffectIdentity>().UseTransformInfo("方块变身特效");
        }

        public void ChangeSequare(SequareTypes type,GameObject bigSequare,GameObject smallSequare)
        {
            _sequareType = type;
            var oldBigSequare = transform.GetChild(0);
            var oldSmallSequare = transform.GetChild(1);
            // Position and scale are copied as local values but rotation as world angles, so the
            // new objects take the old objects' world orientation.
            bigSequare.transform.parent = transform;
            bigSequare.transform.transform.localPosition = oldBigSequare.localPosition;
            bigSequare.transform.transform.eulerAngles = oldBigSequare.eulerAngles;
            bigSequare.transform.transform.localScale = oldBigSequare.localScale;
            smallSequare.transform.parent = transform;
            smallSequare.transform.transform.localPosition = oldSmallSequare.localPosition;
            smallSequare.transform.transform.eulerAngles = oldSmallSequare.eulerAngles;
            smallSequare.transform.transform.localScale = oldSmallSequare.localScale;
            bigSequare.transform.SetSiblingIndex(0);
            smallSequare.transform.SetSiblingIndex(1);
            // Destroy only takes effect at the end of the frame, so the old objects are moved out
            // first. After the sibling moves, the order is big, small, old0, old1, camera, tips.
            // If old0 and old1 stayed, SetNode would read old0 as CameraPoint and old1 as
            // TipsBoxPoint.
            oldBigSequare.parent = transform.parent;
            oldSmallSequare.parent = transform.parent;
            GameObject.Destroy(oldBigSequare.gameObject);
            GameObject.Destroy(oldSmallSequare.gameObject);
            SetNode();
        }
        protected GardenPlotItemWidget(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
