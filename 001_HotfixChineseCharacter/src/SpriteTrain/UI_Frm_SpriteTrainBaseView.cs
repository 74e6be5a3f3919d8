/*
 * Finds the training screen's shared objects by name when the view initialises: the safe-area
 * transform that the progress widgets and listen button are parented to, plus the finish effect
 * and progress-tail glow that the mediator toggles.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class UI_Frm_SpriteTrainBaseView : WindowView
    {
        public Transform SafeArea_Transform { get; private set; }
        public GameObject FinishedEffect { get; private set; }
        public GameObject ProgressTailEffect { get; private set; }
        protected override void InitFinder()
        {
            SafeArea_Transform = FindObject("SafeArea",transform).transform;
            FinishedEffect = FindObject("通用鼓励结算", transform);
            ProgressTailEffect = FindObject("通用UI光球拖尾01", transform);
        }
    }
}
