/*
 * Binds the interaction window and its page widget to named children of a prefab hierarchy. The
 * view finds four thought boxes, each with its content child, and four arrows together with their
 * Image components, and it registers a mediator that is built from the view itself. The widget
 * finds four wooden stakes, each with an elf-location child, and attaches a NiGameManagerWidget to
 * the NiGameManager child.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;
using Babybus.Evo.Gestures;
using UnityEngine;
using UnityEngine.UI;

// Wnd初始化部分
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4f60
{
    public class UI_Wnd_Interaction0x4f60View : WindowView
    {
        public const string AB = "z_0x4f60.seg/prefab/ui_wnd_interaction0x4f60.prefab";
        //浮想框
        public GameObject ThinkBox1 { get; private set; }
        public GameObject ThinkContext1 { get; private set; }
               
        public GameObject ThinkBox2 { get; private set; }
        public GameObject ThinkContext2 { get; private set; }
               
        public GameObject ThinkBox3 { get; private set; }
        public GameObject ThinkContext3 { get; private set; }
               
        public GameObject ThinkBox4 { get; private set; }
        public GameObject ThinkContext4 { get; private set; }
        

        //气泡
        public GameObject Arrow1 { get; private set; }
        public Image Arrow1_Image { get; private set; }
        
        public GameObject Arrow2 { get; private set; }
        public Image Arrow2_Image { get; private set; }
        
        public GameObject Arrow3 { get; private set; }
        public Image Arrow3_Image { get; private set; }
        
        public GameObject Arrow4 { get; private set; }
        public Image Arrow4_Image { get; private set; }
        

        protected override void InitMediator()
        {
            // The mediator receives this view so it can reach the public objects found in
            // InitFinder, and PureMVCUtil then links the view and mediator together.
            var t_Mediator = new UI_Wnd_Interaction0x4f60Mediator(this);
            PureMVCUtil.InitViewMediator(this, t_Mediator);
        }

        protected override void InitFinder()
        {
            ThinkBox1 = FindObject("Panel/浮想框 (1)", transform);
            // Each content path repeats its box path with one more segment, so renaming a box in
            // the prefab means changing both strings.
            ThinkContext1 = FindObject("Panel/浮想框 (1)/浮想内容", transform);
            
            ThinkBox2 = FindObject("Panel/浮想框 (2)", transform);
            ThinkContext2 = FindObject("Panel/浮想框 (2)/浮想内容", transform);
            
            ThinkBox3 = FindObject("Panel/浮想框 (3)", transform);
            ThinkContext3 = FindObject("Panel/浮想框 (3)/浮想内容", transform);
            
            ThinkBox4 = FindObject("Panel/浮想框 (4)", transform);
            ThinkContext4 = FindObject("Panel/浮想框 (4)/浮想内容", transform);

            Arrow1 = FindObject("Panel/Arrow1", transform);
            // The Image is read from the object found on the line above, so each arrow must be
            // assigned before its image.
            Arrow1_Image = Arrow1.GetComponent<Image>();
            
            Arrow2 = FindObject("Panel/Arrow2", transform);
            Arrow2_Image = Arrow2.GetComponent<Image>();
            
            Arrow3 = FindObject("Panel/Arrow3", transform);
            Arrow3_Image = Arrow3.GetComponent<Image>();
            
            Arrow4 = FindObject("Panel/Arrow4", transform);
            Arrow4_Image = Arrow4.GetComponent<Image>();
        }
    }
}


// Widget初始化部分
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4f60
{
    public class Interaction_0x4f60_Widget : InteractionBaseWidget
    {
        /// <summary>
        /// The new modifier hides the base class constant of the same name, and this widget sets
        /// its own value to null.
        /// </summary>
        public new const string AB = null;
        
        public GameObject Wooden_stakes1 { get; private set; }
        public GameObject Elf_Location1 { get; private set; }
        
        public GameObject Wooden_stakes2 { get; private set; }
        public GameObject Elf_Location2 { get; private set; }
        
        public GameObject Wooden_stakes3 { get; private set; }
        public GameObject Elf_Location3 { get; private set; }
        
        public GameObject Wooden_stakes4 { get; private set; }
        public GameObject Elf_Location4 { get; private set; }
        
        //游戏管理器
        public GameObject NiGameManager { get; private set; }
        public NiGameManagerWidget NiGameManager_Widget { get; private set; }
        
        /// <summary>
        /// The constructor adds nothing and passes the transform straight to the base widget.
        /// </summary>
        protected Interaction_0x4f60_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            // The base lookups run first, before this widget adds its own fields.
            base.InitFinder();

            // Property numbers run one ahead of the prefab suffixes: Wooden_stakes1 is the
            // unsuffixed stake, and Wooden_stakes4 is the stake with suffix (3).
            Wooden_stakes1 = FindObject("PageItems/木桩", transform);
            Elf_Location1 = FindObject("PageItems/木桩/精灵位置", transform);
            
            Wooden_stakes2 = FindObject("PageItems/木桩 (1)", transform);
            Elf_Location2 = FindObject("PageItems/木桩 (1)/精灵位置", transform);
            
            Wooden_stakes3 = FindObject("PageItems/木桩 (2)", transform);
            Elf_Location3 = FindObject("PageItems/木桩 (2)/精灵位置", transform);
            
            Wooden_stakes4 = FindObject("PageItems/木桩 (3)", transform);
            Elf_Location4 = FindObject("PageItems/木桩 (3)/精灵位置", transform);
            
            
            NiGameManager=FindObject("NiGameManager",transform);
            // The sub-widget is attached to the transform of the object found just above, so that
            // lookup must come first.
            NiGameManager_Widget=this.AddWidget<NiGameManagerWidget>(NiGameManager.transform);
        }
    }
}
