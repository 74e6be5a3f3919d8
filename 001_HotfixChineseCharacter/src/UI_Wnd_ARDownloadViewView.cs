/*
 * Binds the download window's prefab nodes to typed properties and attaches a
 * UI_Wnd_ARDownloadViewMediator to the view. InitFinder resolves each child by a slash-separated
 * path under this window's transform, then caches one component from it. InitMediator creates the
 * mediator around this view and registers the pair through PureMVCUtil.
 */
namespace Hotfix.ChineseCharacter
{
    using UnityEngine;
using UnityEngine.UI;
    
    
    /// <summary>
    /// Each node is exposed twice: as its GameObject and as the one component the code fetches from
    /// it, so callers don't repeat GetComponent lookups.
    /// </summary>
    public class UI_Wnd_ARDownloadViewView : WindowView
    {
        public const string AB = "agereading.seg/prefab/download/ui_wnd_ardownloadview.prefab";

        public GameObject Mask { get; private set; }
        
        public UnityEngine.UI.Button Mask_Button { get; private set; }
        
        public GameObject ContentView { get; private set; }
        
        public UnityEngine.RectTransform ContentView_RectTransform { get; private set; }
        
        public GameObject Close { get; private set; }
        
        public UnityEngine.UI.Button Close_Button { get; private set; }
        
        public GameObject ScrollView { get; private set; }
        
        public UnityEngine.UI.ScrollRect ScrollView_ScrollRect { get; private set; }
        
        public GameObject Content { get; private set; }
        
        public UnityEngine.RectTransform Content_RectTransform { get; private set; }
        
        protected override void InitMediator()
        {
            UI_Wnd_ARDownloadViewMediator mediator;
            mediator = new UI_Wnd_ARDownloadViewMediator(this);
            // The mediator keeps this view as its view component, so the view and mediator are
            // linked both ways after this call.
            PureMVCUtil.InitViewMediator(this, mediator);
        }
        
        protected override void InitFinder()
        {
            // Every path is relative to this window's transform, and each component line uses the
            // object found just above it. Renaming or moving a node in the prefab means updating
            // the matching path string here.
            this.Mask = BaseView.FindObject("Mask", this.transform);
            this.Mask_Button = this.Mask.GetComponent<UnityEngine.UI.Button>();
            this.ContentView = BaseView.FindObject("SafeArea/ContentView", this.transform);
            this.ContentView_RectTransform = this.ContentView.GetComponent<UnityEngine.RectTransform>();
            // The Close button sits deeper inside ContentView than the scroll view does, so its
            // path keeps the prefab's node names exactly as they appear.
            this.Close = BaseView.FindObject("SafeArea/ContentView/底板/收起", this.transform);
            this.Close_Button = this.Close.GetComponent<UnityEngine.UI.Button>();
            this.ScrollView = BaseView.FindObject("SafeArea/ContentView/ScrollView", this.transform);
            this.ScrollView_ScrollRect = this.ScrollView.GetComponent<UnityEngine.UI.ScrollRect>();
            this.Content = BaseView.FindObject("SafeArea/ContentView/ScrollView/Viewport/Content", this.transform);
            this.Content_RectTransform = this.Content.GetComponent<UnityEngine.RectTransform>();
        }
    }
}
