/*
 * Shows a compass whose pointer spins and lands on one of four text labels, then highlights that
 * label. PlayCompass stores the target index and starts a coroutine. The coroutine calls Show,
 * which sets the pointer's starting angle from that index. It then spins the pointer a fixed
 * amount and styles the chosen label once the spin ends.
 */
using DG.Tweening;
using ILRuntime.Redstone;
using TMPro;
using UnityEngine;
using Coro = ILRuntime.Redstone.Coro;
using UnityEngine.UI;
using System.Collections;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e1c
{
    public class CompassControl: BaseWidgetWithSObject
    {
        public GameObject CompassObj { get; private set; }
        public Transform Pointer { get; private set; }
        /// <summary>
        /// Filled from children 1 to 4 of this transform. Child 0 is not used as a label.
        /// </summary>
        public TextMeshProUGUI[] textes;
        public Color pointColor;
        public Color pointOutlineColor;
        /// <summary>
        /// Must be 0 to 3; Play indexes textes with it. It is read again after the waits, so a
        /// later PlayCompass call changes which label gets highlighted.
        /// </summary>
        private int _pointIndex;

        protected CompassControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            CompassObj = BaseView.FindObject("新汉字-新字教学-第10课道具-指南针", transform);
            Pointer = BaseView.FindObject("新汉字-新字教学-第10课道具-指南针/箭头",transform).transform;
        }

        protected override void Initialize()
        {
            base.Initialize();
            pointColor = new Color(0.9725491f, 0.3137255f, 0.2078432f);
            pointOutlineColor = new Color(0.9921569f, 0.937255f, 0.8392158f);
            textes = new TextMeshProUGUI[4];
            for (int i = 0; i < 4; i++)
            {
                textes[i] = transform.GetChild(i+1).GetComponent<TextMeshProUGUI>();
                textes[i].color = Color.white;
                textes[i].gameObject.SetActive(false);
            }
            // The compass starts hidden, with every label white and inactive.
            Hide();
        }

        public void Show()
        {
            // Start angles: index 0 gives 180, 1 gives 0, 2 gives 90, and 3 or any other value
            // falls through to -90.
            float angle = -90;
            switch (_pointIndex)
            {
                case 0:
                    angle = 180;
                    break;
                case 1:
                    angle = 0;
                    break;
                case 2:
                    angle = 90;
                    break;
            }
            Pointer.localEulerAngles = new Vector3(0, 0, angle);
            Audio.Sound.Play("z_0x4e1c.seg/audio/sound/sfxcgxzdong03602.ogg", false);
            CompassObj.SetActive(true);
            // Pops in from zero scale to its current scale over 0.4 s with an overshoot ease.
            CompassObj.transform.DOScale(0, 0.4f).From().SetEase(Ease.OutBack).SetLink(CompassObj.gameObject);
        }

        public void Hide()
        {
            CompassObj.SetActive(false);
        }

        public void PlayCompass(int index)
        {
            _pointIndex = index;
            ChineseCharacterUtility.StartCor(RefSObject, Play());
        }

        IEnumerator Play()
        {
            Show();
            for (int i = 0; i < textes.Length; i++)
            {
                textes[i].gameObject.SetActive(true);
                // Each Play adds a new CharacterSetWidget to every label, so repeated calls stack
                // widgets on the same labels.
                var aa = AddWidget<CharacterSetWidget>(textes[i].transform);
                aa.SetOutLineMode(0.54f,0.45f);
                aa.SetOutLineColor(new Color(0.4196079f, 0.3019608f, 0.2431373f, 1));
            }
            yield return Coro.Wait(0.3f);
            Audio.Sound.Play("z_0x4e1c.seg/audio/sound/sfxcgxzdong03603.ogg", false);
            // 1170 degrees is three full turns plus 90, so the pointer ends 90 degrees past its
            // start. Example: index 1 starts at 0 and stops at 90; index 3 starts at -90 and stops
            // at 0.
            Pointer.DOBlendableLocalRotateBy(new Vector3(0, 0, 1170), 2.7f, RotateMode.FastBeyond360)
                .SetEase(Ease.OutQuart)
                .SetLink(Pointer.gameObject);
            // Waits the full spin time so the highlight appears as the pointer stops.
            yield return Coro.Wait(2.7f);
            textes[_pointIndex].color = pointColor;
            textes[_pointIndex].fontMaterial.SetColor(ShaderUtilities.ID_OutlineColor, pointOutlineColor);
            textes[_pointIndex].fontSize = 118;
            textes[_pointIndex].transform.GetChild(0).gameObject.SetActive(true);
        }
    }
}
