/*
 * Finds the scene objects the cake-stacking game uses and stores them in properties that only this
 * class can set. InitFinder must run before the other half of this partial class reads Plate,
 * Shadows, Cake, Desk, StartPoint or ThreeCharacter.
 */
using DG.Tweening;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_002
{
    public partial class CakeStackingGameWidget : InteractionPremiumBaseWidget
    {
        public UnityEngine.Transform Plate { get; private set; }
        public UnityEngine.Transform Shadows { get; private set; }
        public UnityEngine.Transform Cake { get; private set; }
        public UnityEngine.Transform Desk { get; private set; }
        public UnityEngine.Transform StartPoint { get; private set; }
        public UnityEngine.GameObject ThreeCharacter { get; private set; }
        
        protected CakeStackingGameWidget(Transform transform) : base(transform)
        {
        }
        protected override void InitFinder()
        {
            // The base lookups run first. Each path below is then resolved relative to this
            // widget's transform through BaseView.FindObject.
            base.InitFinder();
            Plate = BaseView.FindObject("GameMgr/汉字主版本_剧情版精品课_三四课_餐桌/汉字主版本_P2三字做蛋糕_三层草莓蛋糕_盘子", this.transform).transform;
            Shadows = BaseView.FindObject("GameMgr/虚影及位置引导", this.transform).transform;
            Cake = BaseView.FindObject("GameMgr/正常版蛋糕", this.transform).transform;
            Desk = BaseView.FindObject("GameMgr/汉字主版本_剧情版精品课_三四课_餐桌", this.transform).transform;
            StartPoint = BaseView.FindObject("GameMgr/移动起始点", this.transform).transform;
            // Stored as a GameObject because the other half of the class calls SetActive on it and
            // also reads its transform.
            ThreeCharacter = BaseView.FindObject("GameMgr/三字显示", this.transform).gameObject;
        }
    }
}
