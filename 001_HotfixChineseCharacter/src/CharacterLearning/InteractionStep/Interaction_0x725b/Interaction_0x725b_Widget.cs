/*
 * Root widget of the interaction step: it holds the asset-bundle prefix used by the load paths in
 * this folder, and in InitFinder it finds the Cow, ChangeColor and Decoration child objects by
 * name under its own transform.
 */
using System;
using UnityEngine;
using static XPI.Res;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x725b
{
    /// <summary>
    /// 0x725b Interaction Widget
    /// </summary>
    public class Interaction_0x725b_Widget : InteractionBaseWidget
    {
        /// <summary>
        /// Matches the prefix of every resource path that the cow and decoration widgets load.
        /// </summary>
        public const string AB = "z_0x725b.seg";

        #region UI_AutoBind
    
        public GameObject Cow { get; private set; }

        public GameObject ChangeColor { get; private set; }

        public GameObject Decoration { get; private set; }
      
        protected Interaction_0x725b_Widget(Transform transform) : base(transform)
        { }

		protected override void InitFinder()
		{
            base.InitFinder();
			Cow = BaseView.FindObject("Cow",transform);
			ChangeColor = BaseView.FindObject("ChangeColor",transform);
			Decoration = BaseView.FindObject("Decoration",transform);
		}
        #endregion
    }
}
