/*
 * Animates a compass with four labels. PlayCompass stores a target index and starts a coroutine
 * that pops the compass in, shows the four labels with an outline, spins the pointer and then
 * highlights the label at that index. The start angle chosen in Show is paired with the fixed
 * 1170-degree spin, so the pointer always stops 90 degrees past where it started. Initialize hides
 * the labels and the compass, so nothing is visible until PlayCompass runs.
 */
using App.Main;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UINamespace = UnityEngine.UI;
using Babybus.Evo;
using DG.Tweening;
using UnityEngine;
using ILRuntime.Redstone;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using DG.Tweening.Plugins;
using TMPro;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5317
{
    /// <summary>
    /// CompassControl
    /// </summary>
    public class CompassControl : BaseWidgetWithSObject
    {
        //Fill in all components that need to be serialized


        public TextMeshProUGUI[] textes;
        /// <summary>
        /// Overwritten in Initialize from 0–255 channel values, and applied to the target label's
        /// text only after the spin ends.
        /// </summary>
        public Color pointColor;
        public Color pointOutlineColor;

        /// <summary>
        /// Which of the four labels the pointer lands on. It must stay within 0–3, because Play
        /// uses it to index textes.
        /// </summary>
        private int _pointIndex = 0;

        protected override void Initialize()
        {
            base.Initialize();
            pointColor = new Color(248f / 255f, 80f / 255f, 53f / 255f);
            pointOutlineColor = new Color(253f / 255f, 239f / 255f, 214f / 255f);
            textes = new TextMeshProUGUI[4];
            for (int i = 0; i < 4; i++)
            {
                // Children 1 to 4 are the labels; child 0 is skipped.
                textes[i] = transform.GetChild(i+1).GetComponent<TextMeshProUGUI>();
                textes[i].color = Color.white;
                textes[i].gameObject.SetActive(false);
            }
            Hide();
        }

        public GameObject CompassObj { get; private set; }

        public Transform Pointer { get; private set; }

        protected CompassControl(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            CompassObj = BaseView.FindObject("新汉字-新字教学-第10课道具-指南针", transform);
            Pointer = BaseView.FindObject("新汉字-新字教学-第10课道具-指南针/箭头", transform).transform;
        }

        public void Show() 
        {
            // The start angle is 90 degrees behind the final heading. For index 1 the pointer
            // starts at 0, spins 1170 = 3 × 360 + 90 degrees, and rests at 90. An index outside
            // 0–3 keeps -90.
            float degree = -90f;
            switch (_pointIndex)
            {
                case 0:
                    degree= 180;
                    break;
                case 1:
                    degree= 0;
                    break;
                case 2:
                    degree= 90;
                    break;
                case 3:
                    degree= -90;
                    break;
            }
            Pointer.localEulerAngles = new Vector3(0,0,degree);
            Audio.Sound.Play("z_0x5317.seg/audio/sound/sfxcgxzdong03602.ogg");
            CompassObj.SetActive(true);
            // From() makes the compass grow from scale 0 to its current scale, and OutBack
            // overshoots briefly before settling. SetLink ends the tween if the object is
            // destroyed.
            CompassObj.transform.DOScale(0f,0.4f).From().SetEase(Ease.OutBack).SetLink(CompassObj.gameObject);
        }
        public void Hide() 
        {
            CompassObj.SetActive(false);
        }

        public void PlayCompass(int index) 
        {
            _pointIndex = index;
           ChineseCharacterUtility.StartCor(RefSObject,Play());
        }

        IEnumerator Play() 
        {
            Show();
            for (int i = 0; i < textes.Length; i++)
            {
                textes[i].gameObject.SetActive(true);
                var setWidget = AddWidget<CharacterSetWidget>(textes[i].transform);
                setWidget.SetOutLineMode(0.54f, 0.45f);
                setWidget.SetOutLineColor(new Color(107f / 255f, 77f / 255f, 62f / 255f));
            }
            // Waits 0.3 s into the 0.4 s pop-in before the spin and its sound begin.
            yield return Coro.Wait(0.3f);
            Audio.Sound.Play("z_0x5317.seg/audio/sound/sfxcgxzdong03603.ogg");
            // The rotation is relative, and FastBeyond360 keeps all three full turns instead of
            // reducing them to 90 degrees. OutQuart slows the pointer to a stop.
            Pointer.DOBlendableLocalRotateBy(new Vector3(0, 0, 1170), 2.7f, RotateMode.FastBeyond360).SetEase(Ease.OutQuart).SetLink(Pointer.gameObject);
            // Matches the 2.7 s spin length, so the highlight appears only after the pointer has
            // stopped.
            yield return Coro.Wait(2.7f);
            textes[_pointIndex].color = pointColor;
            // fontMaterial gives this label its own material instance, so the outline colour
            // change does not reach the other labels.
            textes[_pointIndex].fontMaterial.SetColor(ShaderUtilities.ID_OutlineColor, pointOutlineColor);
            textes[_pointIndex].fontSize = 118;
            textes[_pointIndex].transform.GetChild(0).gameObject.SetActive(true);
        }
    }
}
