/*
 * Scene view for the welcome screen: it looks up the WelcomeUI root, its children, the play button
 * and the title, then creates the mediator and hands it to PureMVCUtil.
 */
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XPI;

namespace Hotfix
{
    public class VehicleWelcomeSceneView : SceneView
    {
        public const string AB = "vehiclewelcome/vehiclewelcome.unity";
        public GameObject Bg { get; private set; }
        public GameObject ButtonObj { get; private set; }
        public Transform[] backBoards;
        public Transform InternationalTitle;
        
        public VehicleWelcomeSceneView(SScene scene)
        {
            // Lookups run first so ButtonObj and InternationalTitle are set before the mediator is
            // created.
            InitFinder();
            InitMediator(scene);
        }

        protected override void InitMediator(SScene scene)
        {
            var m = new VehicleWelcomeSceneMediator(this, scene);
            PureMVCUtil.InitSceneMediator(this, m);
        }

        protected override void InitFinder()
        {
            Bg = FindObject("UI_Root/Container/FullLayer/WelcomeUI", transform);

            // Holds every direct child of WelcomeUI in sibling order.
            backBoards = new Transform[Bg.transform.childCount];
            for (int i = 0; i < backBoards.Length; i++)
            {
                backBoards[i] = Bg.transform.GetChild(i);
            }

            ButtonObj = FindObject("play",Bg.transform);
            InternationalTitle = FindObject("Title", Bg.transform).transform;
        }
    }
}
