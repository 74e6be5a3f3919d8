/*
 * Shows a compass whose needle spins and settles, after which one of four direction labels is
 * restyled as the chosen one. Initialize takes the four labels from child indices 1 to 4, makes
 * them white and hides them, then hides the compass. PlayCompass stores the index and starts a
 * coroutine that sets the needle's start angle and shows the compass. The coroutine then activates
 * and outlines the labels, spins the needle for 2.7 s, and finally recolors, enlarges and marks
 * the label at that index.
 */
using System.Collections;
using DG.Tweening;
using ILRuntime.Redstone;
using TMPro;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x897f
{
    public class CompassControl : BaseWidgetWithSObject
    {
        public GameObject CompassObj { get; private set; }
        public Transform Pointer { get; private set; }

        /// <summary>
        /// The four labels in child order 1 to 4; _pointIndex selects one of them.
        /// </summary>
        public TextMeshProUGUI[] textes;

        public Color pointColor;
        public Color pointOutlineColor;

        /// <summary>
        /// Set by PlayCompass; it must be 0 to 3 because it indexes textes.
        /// </summary>
        private int _pointIndex = 0;

        protected CompassControl(Transform transform) : base(transform)
        {
        }


        protected override void Initialize()
        {
            base.Initialize();
            pointColor = new Color(248 / 255.0f, 80 / 255f, 53 / 255f);
            pointOutlineColor = new Color(253 / 255.0f, 239 / 255f, 214 / 255f);

            textes = new TextMeshProUGUI[4];
            for (int i = 0; i < 4; i++)
            {
                textes[i] = transform.GetChild(i + 1).GetComponent<TextMeshProUGUI>();
                textes[i].color = Color.white;
                textes[i].gameObject.SetActive(false);
            }

            Hide();
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            CompassObj = BaseView.FindObject("新汉字-新字教学-第10课道具-指南针", transform);
            Pointer = BaseView.FindObject("新汉字-新字教学-第10课道具-指南针/箭头", transform).transform;
        }

        public void Show()
        {
            // Indexes 0, 1 and 2 start the needle at 180, 0 and 90 degrees; any other index keeps
            // -90.
            var angle = -90.0f;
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
            Audio.Sound.Play("z_0x897f.seg/audio/sound/sfxcgxzdong04002.ogg");
            CompassObj.SetActive(true);
            // From() makes the compass grow from zero to its current scale, overshooting slightly.
            CompassObj.transform.DOScale(0.0f, 0.4f).From().SetEase(Ease.OutBack).SetLink(CompassObj);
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

        private IEnumerator Play()
        {
            Show();

            //初始化字
            for (int i = 0; i < textes.Length; i++)
            {
                textes[i].gameObject.SetActive(true);
                // Each label gets a character widget with a brown outline before the spin starts.
                var c = AddWidget<CharacterSetWidget>(textes[i].transform);
                c.SetOutLineMode(0.54f, 0.45f);
                c.SetOutLineColor(new Color(107 / 255f, 77 / 255f, 62 / 255f, 1));
            }


            yield return Coro.Wait(0.3f);
            Audio.Sound.Play("z_0x897f.seg/audio/sound/sfxcgxzdong04003.ogg");
            //开始指南针动画
            Pointer.DOBlendableLocalRotateBy(new Vector3(0, 0, 360 * 3.25f), 2.7f, RotateMode.FastBeyond360).SetEase(Ease.OutQuart)
                .SetLink(Pointer.gameObject);
            // Waits out the full 2.7 s spin, which adds 1170 degrees, three full turns plus 90, so
            // a needle starting at 180 ends at 270.
            yield return Coro.Wait(2.7f);

            //删改字型，变粉色
            textes[_pointIndex].color = pointColor;
            // The chosen label gets the red fill set above, the light outline colour, font size
            // 118 and its first child shown.
            textes[_pointIndex].fontMaterial.SetColor(ShaderUtilities.ID_OutlineColor, pointOutlineColor);
            textes[_pointIndex].fontSize = 118f;
            textes[_pointIndex].transform.GetChild(0).gameObject.SetActive(true);
        }
    }
}
