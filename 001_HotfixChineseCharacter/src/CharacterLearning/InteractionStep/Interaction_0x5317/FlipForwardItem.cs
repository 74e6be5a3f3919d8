/*
 * Drives one group of scene items that can be shown and flipped away. InitFlip gathers the listed
 * items under this transform and, for layers 1 and 2, attaches a colour animator to the grass on
 * the items. MoveToStartPos slides the group to showPos while the grass changes colour. MoveToHide
 * slides the group back, flattens it and reveals extra child objects. InitFlip has to run before
 * the colour or move methods, since _grassList is created only there.
 */
using App.Main;
using DG.Tweening;
using System;
using System.Collections.Generic;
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

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5317
{
    /// <summary>
    /// FlipForwardItem
    /// </summary>
    public class FlipForwardItem : BaseWidgetWithSObject
    {
        //Fill in all components that need to be serialized

        public int layer;
        public List<Transform> itemList=new List<Transform>();

        /// <summary>
        /// Local positions along z: the group sits at -1.4 when shown and at -1.8 when hidden.
        /// </summary>
        public Vector3 showPos = new Vector3(0f,0f,-1.4f);
        public Vector3 hidePos = new Vector3(0f,0f, -1.8f);

        public Material grassEndMat;

        private List<GrassChangeColor> _grassList;

        public Transform FlipParent { get; private set; }

        public GameObject DisapearEffect { get; private set; }

        protected FlipForwardItem(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            FlipParent = transform;
        }

        public void InitFlip() 
        {
            for (int i = 0; i < itemList.Count; i++)
            {
                // With every item parented under FlipParent, the single move and scale tweens
                // below carry them all.
                itemList[i].SetParent(FlipParent);
            }
            _grassList = new List<GrassChangeColor>();
            if (layer==1||layer==2)
            {
                // The last item gets no grass animator. Each other item's first child needs a
                // Renderer for GrassChangeColor.Init.
                for (int i = 0; i < itemList.Count - 1; i++)
                {
                    _grassList.Add(AddWidget<GrassChangeColor>(itemList[i].GetChild(0)));
                    // Layer 2 passes grassEndMat, so the grass swaps to a copy of it; layer 1
                    // passes null, so the grass animates its own material. Any other layer leaves
                    // _grassList empty, and the colour methods then do nothing.
                    _grassList[i].Init(layer == 2 ? grassEndMat : null);
                }
            }
        }

        public void ChangeToMiddleColor() 
        {
            for (int i = 0; i < _grassList.Count; i++)
            {
                _grassList[i].ChangeToMiddle(0.4f);
            }
        }

        public void MoveToStartPos() 
        {
            FlipParent.DOLocalMove(showPos, 0.4f).SetLink(FlipParent.gameObject);
            for (int i = 0; i < _grassList.Count; i++)
            {
                _grassList[i].ChangeColor(0.4f);
            }
        }

        public void MoveToHide() 
        {
            Audio.Sound.Play("z_0x5317.seg/audio/sound/sfxcgxzbei03801.ogg");
            FlipParent.DOLocalMove(hidePos,0.4f).SetEase(Ease.Linear).SetLink(FlipParent.gameObject);
            // Scaling y to 0 starts 0.3 s in and overlaps the last 0.1 s of the 0.4 s move, so the
            // group is flat after 0.6 s. OnStart runs once the delay ends, when the squash begins.
            FlipParent.DOScale(new Vector3(1f,0f,1f),0.3f).SetDelay(0.3f).SetEase(Ease.Linear).SetLink(FlipParent.gameObject)
              .OnStart(() =>
              {
                        //显示草从底边，草从消失
                        for (int i = 0; i < transform.childCount; i++)
                          {
                              if (transform.GetChild(i).name.Contains("草丛"))
                              {
                                    // Only children whose name contains the marker and that have
                                    // at least two children get their second child shown.
                                    if (transform.GetChild(i).childCount>1)
                                    {
                                   transform.GetChild(i).GetChild(1).gameObject.SetActive(true);
                                    }
                              }
                          }
              });
        }

        public void FindOutside(Transform outParent)
        {
        }
    }
}
