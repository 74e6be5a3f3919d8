/*
 * Looks up and holds the scene references this interaction step uses: two content parents, a
 * camera point, the pointer and GotoNorth objects, the boy object, the hula transform, and the
 * animators for the boy and the hula. Every lookup runs once in InitFinder through
 * BaseView.FindObject, relative to this widget's transform. The properties can only be set inside
 * this class.
 */
using App.Main;
using DG.Tweening;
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

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5317
{
    /// <summary>
    /// Interaction_0x5317_Widget
    /// </summary>
    public class Interaction_0x5317_Widget : InteractionBaseWidget
    {
        //Fill in all components that need to be serialized

        public const string AB = null;

        #region Widget generation Code

        //auto create widget code -- please don't change this comment

        public Transform OriMapItemParent { get; private set; }

        public Transform OriInteractionPageItemParent { get; private set; }

        public Animator BoyAnim { get; private set; }

        public Transform MapCameraPoint { get; private set; }

        public Transform Hula { get; private set; }

        public Animator HulaAnim { get; private set; }

        public GameObject Pointer { get; private set; }

        public GameObject GotoNorth { get; private set; }

        public GameObject InteractionBoy { get; private set; }


        protected Interaction_0x5317_Widget(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            //auto create widget variable code -- please don't change this comment

            OriMapItemParent = BaseView.FindObject("大地图书页内容", transform).transform;
            OriInteractionPageItemParent = BaseView.FindObject("互动书页内容", transform).transform;
            // Paths containing slashes reach into nested children. This path and both hula paths
            // start under the same boy object that InteractionBoy finds on its own.
            BoyAnim = BaseView.FindObject("PageItems/男童 (1)/汉字新字教学@新男孩1_红衣_NOani_0", transform).GetComponent<Animator>();
            MapCameraPoint = BaseView.FindObject("大地图镜头", transform).transform;
            // Hula holds the parent transform, while HulaAnim is the Animator on its child, so
            // moving Hula also carries the animated model.
            Hula = BaseView.FindObject("PageItems/男童 (1)/呼啦", transform).transform;
            HulaAnim = BaseView.FindObject("PageItems/男童 (1)/呼啦/汉字新字教学@呼啦_NOani_0", transform).GetComponent<Animator>();
            Pointer = BaseView.FindObject("提示箭头 (2)", transform);
            GotoNorth = BaseView.FindObject("GotoNorth", transform);
            // Found by name alone rather than by the PageItems path used in the lookups above.
            InteractionBoy = BaseView.FindObject("男童 (1)", transform);
            //auto create widget variable code -- please don't change this comment
        }

        #endregion Widget generation Code

    }
}
