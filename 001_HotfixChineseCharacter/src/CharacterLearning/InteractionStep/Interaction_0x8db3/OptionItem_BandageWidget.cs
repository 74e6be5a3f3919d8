/*
 * Option widget for the bandage prefab at AB. InitFinder finds the "创可贴" child, and Init takes the
 * root's first child as _dryEF. TVBindOnClick registers a click handler that reports the bound
 * index, so a TV selection list can tell which option was chosen.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using Babybus.Evo.Gestures;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8db3
{
    public class OptionItem_BandageWidget : OptionItemObjBaseWidget
    {
        public const string AB = "z_0x8db3.seg/prefab/optionitem_bandage1.prefab";
        public GameObject Bandage { get; private set; }
        
        private GameObject _dryEF;
        private Vector3 _dragRotate;
        private float _dragPosZ;
        public AdhasiveBandageInteraction adhasiveBandage;

        protected OptionItem_BandageWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Bandage = BaseView.FindObject("创可贴", transform);
        }

        public override void Init()
        {
            base.Init();
            _dryEF = transform.GetChild(0).gameObject;
        }

        public void TVBindOnClick(int num, Action<int> callback)
        {
            // The lambda captures num, so each item reports the index it was bound with, and a
            // null callback is skipped.
            gameObject.OnClick(() => { callback?.Invoke(num); });
        }
    }
}
