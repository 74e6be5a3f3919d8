/*
 * Holds a toy whose parts sit under a child named Parts and controls how they appear and render.
 * InitToy collects the parts and hides them, and AppearToy scales them in. The gray and normal
 * render calls set the _BlendRange shader value on each renderer through one shared
 * MaterialPropertyBlock, 1 for gray and 0 for normal.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class ToyModifyBaseWidget : BaseWidget
    {
        /// <summary>
        /// Filled by InitToy; its indices are the part indices that SetOnePartNormalRender takes.
        /// </summary>
        public List<Transform> toyPartTfs;
        public GameObject Parts { get; private set; }
        public GameObject CardsPos { get; private set; }

        private MaterialPropertyBlock _matBlock;
        protected ToyModifyBaseWidget(Transform transform) : base(transform)
        {

        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Parts = BaseView.FindObject("Parts", transform);
            CardsPos = BaseView.FindObject("CardsPos", transform);
        }

        public void InitToy(int strokeCount)
        {
            _matBlock = new MaterialPropertyBlock();
            toyPartTfs ??= new List<Transform>();
            toyPartTfs.Clear();
            // Starting at 1 leaves the first child of Parts out of the list, so four children give
            // a list of children 1 to 3.
            for (int index = 1; index < Parts.transform.childCount; index++)
            {
                toyPartTfs.Add(Parts.transform.GetChild(index));
            }
            // The parts stay hidden until AppearToy runs.
            Parts.SetActive(false);
        }

        public void AppearToy()
        {
            Parts.SetActive(true);
            // The current scale is the tween target. SetLink ties the tween to Parts so it ends
            // with that object.
            var scale = Parts.transform.localScale;
            Parts.transform.localScale = Vector3.zero;
            Parts.transform.DOScale(scale,0.5f).SetLink(Parts);
        }

        public void SetAllPartsGrayRender()
        {
            for (int i = 0; i < toyPartTfs.Count; i++)
            {
                var renders = toyPartTfs[i].GetComponentsInChildren<Renderer>();
                for (int j = 0; j < renders.Length; j++)
                {
                    SetPartColor(renders[j]);
                }
            }
        }

        /// <summary>
        /// An index outside the list matches no entry and changes nothing.
        /// </summary>
        public void SetOnePartNormalRender(int index)
        {
            for (int i = 0; i < toyPartTfs.Count; i++)
            {
                if (index == i)
                {
                    var renders = toyPartTfs[i].GetComponentsInChildren<Renderer>();
                    for (int j = 0; j < renders.Length; j++)
                    {
                        SetPartColor(renders[j], false);
                    }
                }
                
            }
        }

        private void SetPartColor(Renderer renderer, bool isGray = true)
        {
            if (_matBlock == null)
            {
                _matBlock = new MaterialPropertyBlock();
            }
            // Reading before writing keeps the renderer's other block values; the shared block
            // serves only as a buffer.
            renderer.GetPropertyBlock(_matBlock);
            if (isGray == true)
            {
                _matBlock.SetFloat("_BlendRange", 1);
            }
            else
            {
                _matBlock.SetFloat("_BlendRange", 0);

            }
            renderer.SetPropertyBlock(_matBlock);
        }
    }
}
