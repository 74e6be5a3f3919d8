/*
 * Root widget of the 0x9f99 step. InitFinder looks up the Dragon, HitDoll and Plane children by
 * name under its transform and exposes them as read-only properties. The block uses Dragon and
 * HitDoll as roots for its dragon and shooting controls, and these properties are only filled once
 * InitFinder has run.
 */
using static XPI.Res;
using System;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep;
using Hotfix.ChineseCharacter.R;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using UnityEngine;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x9f99
{
    public class Interaction_0x9f99_Widget : InteractionBaseWidget
    {
        public const String AB = null;
    
        public GameObject Dragon { get; private set; }
        public GameObject HitDoll { get; private set; }
        public GameObject Plane { get; private set; }

        protected Interaction_0x9f99_Widget(Transform transform) : base(transform)
        {

        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Dragon = BaseView.FindObject("Dragon", transform);
            HitDoll = BaseView.FindObject("HitDoll", transform);
            Plane = BaseView.FindObject("Plane", transform);
        }
    }
}
