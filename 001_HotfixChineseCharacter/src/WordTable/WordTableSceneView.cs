/*
 * Scene view for the word table bundle: its constructor first resolves the background and table
 * page frames by hierarchy path, then creates the mediator and passes both to PureMVCUtil, so the
 * frames are looked up before the mediator exists.
 */
using UnityEngine;
using ILRuntime.Redstone;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.WordTable
{
    public class WordTableSceneView : SceneView
    {
        /// <summary>
        /// Bundle path that the mediator's ReInitScene also uses to reload this scene.
        /// </summary>
        public const string AB = "wordtable.seg/wordtable.unity";
        
        public GameObject UI_Frm_WtBg
        {
            get;
            private set;
        }

        public GameObject UI_Frm_WtTablePage
        {
            get;
            private set;
        }

        public WordTableSceneView(SScene scene)
        {
            InitFinder();
            InitMediator(scene);
        }
        
        protected override void InitMediator(SScene scene)
        {
            WordTableSceneMediator mediator = new WordTableSceneMediator(this, scene);
            PureMVCUtil.InitSceneMediator(this, mediator);
        }
        
        protected override void InitFinder()
        {
               UI_Frm_WtBg = FindObject("UI_Root/Container/FullLayer/UI_Frm_WtBg", null);
               UI_Frm_WtTablePage = FindObject("UI_Root/Container/WindowLayer/UI_Frm_WtTablePage", null);
               
        }
    }
}
