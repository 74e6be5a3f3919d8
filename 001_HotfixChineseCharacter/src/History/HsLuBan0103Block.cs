/*
 * Runs a herb-healing round game. Each right answer sends the answered item's herb copy to one of
 * six wound points under the hand object. There the herb is shaken, a heal effect plays and the
 * wound shrinks. Load fetches the herb prefab before the base load, AddItemWidget gives each item
 * its own instance, and InitGameData re-parents the effect and the hand under the UI object.
 * _currentRoundCount picks the wound and is advanced only at the end of each answer sequence.
 */
using System;
using System.Runtime.CompilerServices;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;
using Object = UnityEngine.Object;
using static Hotfix.Audio;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLuBan0103Block : HsGameBaseBlock
    {
        public const string NAME = "HsLuBan0103Block";
        private GameObject _itemPre;
        /// <summary>
        /// Target scale of the herb as it reaches a wound, compared with the 1.4 set by the widget.
        /// </summary>
        private readonly float _scale = 0.6f;
        private Transform _effect;
        private Transform[] _shangKou;
        private Transform _hand;
        
        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            //必须先加载此prefab，再加载父类，父类会根据此prefab的存在情况判断是否AddItemWidget
            var temp = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/prefab/item/草药.prefab", Token);
            if (!Destroyed)
            {

                // A failed or empty load leaves _itemPre null, and AddItemWidget then creates
                // widgets without herb copies.
                if (temp != null && temp.Result != null)
                {
                    _itemPre = temp.Result;
                }

                // Reached only while the block is alive; a cancelled base load ends quietly
                // instead of throwing.
                await base.Load().SuppressCancellationThrow();
            }

        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsLuBan0103ItemWidget>(tran);
            if (_itemPre != null)
            {
                var item = Object.Instantiate(_itemPre,tran);
                ((HsLuBan0103ItemWidget)Items[index]).SetItem(item.transform);
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            
            _effect.SetParent(_uiProfile.uiObj.transform);
            _effect.localPosition = Vector3.zero;
            _effect.localEulerAngles = Vector3.zero;
            _effect.localScale = Vector3.one;
            
            _hand.SetParent(_uiProfile.uiObj.transform);
            // A local z of 102 and a scale of 1.4 place the hand relative to the UI object; the
            // wound points move with it as its children.
            _hand.localPosition = new Vector3(0,0,102);
            _hand.localEulerAngles = Vector3.zero;
            _hand.localScale = Vector3.one * 1.4f;
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            HsLuBan0103ItemWidget item = (HsLuBan0103ItemWidget)itemBase;
            //先隐藏草药
            item.SpecialHide();
            item.EffectObj.DOScale(Vector3.one*_scale,1).SetLink(item.EffectObj.gameObject);
            var endPos = _shangKou[_currentRoundCount].position;
            // z is forced to 0, while x and y follow the current wound.
            endPos.z = 0;
            item.EffectObj.DOMove(endPos,1).SetLink(item.EffectObj.gameObject).OnComplete((() =>
            {
                Sound.PlayAsync("historystory.seg/audio/sound/qy0104001.ogg", token: Token);
                item.EffectObj.DOShakePosition(0.5f,new Vector3(30,30,0),10,90f).SetLink(item.EffectObj.gameObject).OnComplete((() =>
                {
                    // Scale zero hides the herb without deactivating it; the widget's ShowItem
                    // restores its scale and position.
                    item.EffectObj.localScale = Vector3.zero;

                    _effect.position = _shangKou[_currentRoundCount].position;
                    
                    // Hiding before playing restarts the effect on every answer.
                    EffectManager.HideHolders(_effect.name,_effect.gameObject);
                    EffectManager.PlayHolders(_effect.name,_effect.gameObject);
                    
                    // After 0.2 s the current wound shrinks away. The count is only incremented
                    // here, so every callback in this chain uses the same wound.
                    AddTimeOut(() =>
                    {
                        _shangKou[_currentRoundCount].DOScale(0, 0.5f).SetLink(_hand.gameObject);
                        _currentRoundCount++;
                        base.OnAnswerRight(item);
                    },0.2f);
                }));
            }));
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _effect = FindObjectInGame<Transform>("治疗特效");
            _hand = FindObjectInGame<Transform>("手和伤口");
            // Wounds are the first six children of the hand, so the hand needs at least six
            // children and the round index must stay below six.
            _shangKou = new Transform[6];
            for (int i = 0; i < _shangKou.Length; i++)
            {
                _shangKou[i] = _hand.GetChild(i);
            }
        }
    }
}
