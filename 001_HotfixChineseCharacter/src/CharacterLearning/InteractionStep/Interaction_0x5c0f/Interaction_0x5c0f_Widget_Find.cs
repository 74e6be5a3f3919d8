/*
 * Finds the platform, bee part and trampoline by path under the widget root. It also collects the
 * sprite prefab holder's children in order, which fixes the prefab indexes that InstanceNewSprite
 * draws from.
 */
using System.Collections.Generic;
using DG.Tweening;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5c0f
{
	public partial class Interaction_0x5c0f_Widget
	{
	    #region 公开的成员变量 
	    public UnityEngine.Transform PlatTrans { get; private set; }
	    public UnityEngine.Transform BeePart { get; private set; }
	    public UnityEngine.Transform Trampoline { get; private set; }
	    public List<UnityEngine.GameObject> SpritePres { get; private set; }
		#endregion
		
		#region 私有的成员变量 
        /// <summary>
        /// Starts at 1 because sprites 0 and 1 are placed at the start. GetBee advances it before
        /// feeding each later sprite.
        /// </summary>
        private int _hasMoveToPlatformNum = 1;
        /// <summary>
        /// Cleared by the first accepted input, which also stops the bee part's guidance.
        /// </summary>
        private bool _isFirstClick = true;
		#endregion

		protected Interaction_0x5c0f_Widget(UnityEngine.Transform transform) : base(transform) { }

        public void PreFind()
        {
        }
        
        protected override void InitFinder()
        {
            base.InitFinder();
            PlatTrans = BaseView.FindObject("小_小游戏/圆台(生成精灵)", transform).transform;
            BeePart = BaseView.FindObject("小_小游戏/蜂群", transform).transform;
            Trampoline = BaseView.FindObject("PageItems/蹦床", transform).transform;
            SpritePres = new List<UnityEngine.GameObject>();
            UnityEngine.Transform spritePresParent = BaseView.FindObject("小_小游戏/精灵Pres",transform).transform;
            for (int i = 0; i < spritePresParent.childCount; i++)
            {
                SpritePres.Add(spritePresParent.GetChild(i).gameObject); 
            }
        }
	}
}
