/*
 * Each correct answer flies the single item effect from the item to the next child of the ice
 * root. It then plays a sound, moves one shared placement effect under that child's first child,
 * plays it through the effect manager and shows the child. InitGameData collects the children in
 * order and needs _iceRoot already set by FindGameObject. _currentRoundCount indexes the children,
 * and base handling follows 0.5 s after each placement.
 */
using System;
using System.Collections.Generic;
using static Hotfix.AppCore;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.History
{
    public class HsZhengHe0503Block : HsGameBaseBlock
    {
        public const string NAME = nameof(HsZhengHe0503Block);
        private UnityEngine.Transform _iceRoot;
        private UnityEngine.Camera _sceneCamea;
        private UnityEngine.GameObject _effect;
        private List<UnityEngine.Transform> _parts = new List<UnityEngine.Transform>();
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
            
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            for (int i = 0; i < _iceRoot.childCount; i++)
            {
                _parts.Add(_iceRoot.GetChild(i));
            }
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }
        
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            item.SpecialHide();
            _itemEffectTrans[0].position = item.transform.position;
            // Switching the effect off and on re-enables it even when it is still active from an
            // earlier round.
            _itemEffectTrans[0].gameObject.SetActive(false);
            _itemEffectTrans[0].gameObject.SetActive(true);
            _itemEffectTrans[0]
                .DOMove(OnSetPos(_parts[_currentRoundCount], _sceneCamea), 1f)
                .OnComplete(() =>
                {
                    //播放音频
                    Sound.PlayAsync("hscharacterzhenghe.seg/audio/sound/zh0503001.ogg", Token);
                    //播放特效表演
                    _effect.transform.SetParent(_parts[_currentRoundCount].GetChild(0));
                    // Resetting local position and scale after reparenting puts the shared effect
                    // at the anchor at unit scale each round.
                    _effect.transform.localPosition = UnityEngine.Vector3.zero;
                    _effect.transform.localScale = UnityEngine.Vector3.one;
                    App.Main.EffectManager.PlayHolders(_effect.name,_effect);
                    _parts[_currentRoundCount].gameObject.SetActive(true);
                    // The counter is incremented only after every use of the current index in this
                    // callback.
                    _currentRoundCount += 1;
                    AddTimeOut(() =>
                    {
                        base.OnAnswerRight(item);
                    }, 0.5f);
                });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _iceRoot = FindObjectInGame<UnityEngine.Transform>("冰块");
            _sceneCamea = FindObjectInGame<UnityEngine.Camera>("Camera");
            _effect = FindObjectInGame("冰块放置特效1");
        }
    }
}
