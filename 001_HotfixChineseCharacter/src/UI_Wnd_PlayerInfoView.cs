/*
 * Binds the player-info prefab. InitFinder resolves the panel, its RectTransform, the flower
 * transform and a marker's world position under fixed hierarchy paths. InitMediator creates the
 * matching mediator and registers it through PureMVCUtil.
 */
using static Hotfix.AppCore;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// UI_Wnd_PlayerInfo
    /// </summary>
    public class UI_Wnd_PlayerInfoView : WindowView
    {
        public const string AB = "_com/prefab/ui_wnd_playerinfo.prefab";

        public GameObject LeftDown { get; private set; }

        public GameObject PlayerInfo { get; private set; }

        public RectTransform PlayerInfo_RectTransform { get; private set; }
        
        public Transform Flower { get; private set; }
        /// <summary>
        /// World position of the flowerPoint marker, read once in InitFinder. It is unlike the
        /// mediator's own stored flower local position.
        /// </summary>
        public Vector3 FlowerOriPos { get; private set; }

        protected override void InitMediator()
        {
            var mediator = new UI_Wnd_PlayerInfoMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }
        
        protected override void InitFinder()
        {
            LeftDown = FindObject("SafeArea/_LeftDown", transform);
            // The same node as LeftDown's child. The mediator tweens its RectTransform to show and
            // hide the panel.
            PlayerInfo = FindObject("SafeArea/_LeftDown/PlayerInfo", transform);
            
            PlayerInfo_RectTransform = PlayerInfo.GetComponent<RectTransform>();
            
            // Searched under PlayerInfo rather than the window root, so the flower moves with the
            // panel.
            Flower = FindObject("Flower", PlayerInfo.transform).transform;
            FlowerOriPos = FindObject("未登录/flowerPoint", PlayerInfo.transform).transform.position;
        }  
    }
}
