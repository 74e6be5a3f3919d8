/*
 * Plays a compass animation on a UI element made of a pointer and four text labels. Initialize
 * picks up children 1 to 4 as labels, turns them white and hides them along with the compass.
 * PlayCompass records the target index and starts a coroutine on RefSObject. The coroutine shows
 * the compass with the pointer preset for that index, outlines each label, spins the pointer, and
 * then highlights the label at the index.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using TMPro;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5357
{
    public class CompassControl : BaseWidgetWithSObject
    {
        public GameObject CompassObj { get; private set; }

        public Transform Pointer { get; private set; }

        public TextMeshProUGUI[] textes;


        protected CompassControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            CompassObj = FindObject("新汉字-新字教学-第10课道具-指南针", transform);
            Pointer = FindObject("新汉字-新字教学-第10课道具-指南针/箭头", transform).transform;
        }
        public Color pointColor;

        public Color pointOutlineColor;
        protected override void Initialize()
        {
            base.Initialize();
            pointColor = new Color(0.9725491f, 0.3137255f, 0.2078432f);
            pointOutlineColor = new Color(0.9921569f, 0.937255f, 0.8392158f);
            textes = new TextMeshProUGUI[4];
            for (int i = 0; i < 4; i++)
            {
                // Labels come from children 1 to 4 of this transform, and child 0 is skipped. Each
                // label's own child 0 is the mark that is switched on when the label is
                // highlighted.
                textes[i] = transform.GetChild(i + 1).GetComponent<TextMeshProUGUI>();
                textes[i].color = Color.white;
                textes[i].gameObject.SetActive(false);
            }
            
            Hide();
        }

        public void Show()
        {
            // Sets the pointer's starting angle from the index: 0 gives 180, 1 gives 0, 2 gives
            // 90, and any other value gives -90.
            float rotateZ = -90;
            switch (_pointIndex)
            {
                case 0:
                    rotateZ = 180; break;
                case 1:
                    rotateZ = 0; break;
                case 2:
                    rotateZ = 90; break;
            }

            Pointer.localEulerAngles = new Vector3(0, 0, rotateZ);
            Audio.Sound.Play("z_0x5357.seg/audio/sound/sfxcgxznan03701.ogg");
            CompassObj.SetActive(true);
            // From() makes the compass grow from scale 0 to its current scale, and OutBack
            // overshoots slightly before settling.
            CompassObj.transform.DOScale(0, 0.4f).From().SetEase(Ease.OutBack).SetLink(CompassObj);
        }

        public void Hide()
        {
            CompassObj.SetActive(false);
        }

        public void PlayCompass(int index)
        {
            _pointIndex = index;
            // The index is stored before the coroutine starts because Show and the final highlight
            // both read it. It must be 0 to 3, or indexing textes fails.
            ChineseCharacterUtility.StartCor(RefSObject,Play());
        }

        private int _pointIndex;

        IEnumerator Play()
        { Show();
            for (int i = 0; i < textes.Length; i++)
            {
                textes[i].gameObject.SetActive(true);
                // Each run adds a fresh CharacterSetWidget to every label and sets its outline.
                var  c1= AddWidget<CharacterSetWidget>(textes[i].transform);
                c1.SetOutLineMode(0.54f, 0.45f);
                c1.SetOutLineColor(new Color(0.4196079f, 0.3019608f, 0.2431373f, 1));
            }
                
            
            yield return Coro.Wait(0.3f);
            Audio.Sound.Play("z_0x5357.seg/audio/sound/sfxcgxzdong03603.ogg");
            // Rotates by 1170 degrees relative to the preset angle, which is three full turns plus
            // 90. For example, index 1 starts at 0 and comes to rest at 90. OutQuart makes the
            // spin slow down toward the end.
            Pointer.DOBlendableLocalRotateBy(new Vector3(0, 0, 1170), 2.7f, RotateMode.FastBeyond360).SetEase(Ease.OutQuart).SetLink(Pointer.gameObject);
            // The wait matches the spin duration, so the highlight appears only after the pointer
            // has stopped.
            yield return Coro.Wait(2.7f);
            textes[_pointIndex].color = pointColor;
            // TMP's fontMaterial returns a per-text material instance, so the outline colour
            // changes only on this label.
            textes[_pointIndex].fontMaterial.SetColor(ShaderUtilities.ID_OutlineColor, pointOutlineColor);
            textes[_pointIndex].fontSize = 118;
            textes[_pointIndex].transform.GetChild(0).gameObject.SetActive(true);
            
        }
    }
}
