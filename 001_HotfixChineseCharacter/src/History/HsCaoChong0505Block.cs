/*
 * Runs a round-based game where each right answer fires a fireball from the answered item at the
 * front ice block, plays a melt effect on that block and fades its material. FindGameObject
 * collects the ice blocks in child order. Every two right answers the front block is dropped, so
 * the next pair of answers hits the next block. The base handler runs only after the fade ends.
 */
using System.Collections.Generic;
using App.Main;
using static Hotfix.AppCore;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsCaoChong0505Block : HsGameBaseBlock
    {
        private List<Renderer> _iceRenders = new List<Renderer>();
        
        public new const string NAME = "HsCaoChong0505Block";

        private Camera _targetCamera;
        private Transform _itemEffectTran;
        private Vector3 _moveEnd;

        private GameObject _iceEffect;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath= "historystory.seg/effect/火球弹道/火球弹道.prefab";
            _itemEffectNum = 1;
            
        }

        protected override void InitGameData()
        {
            base.InitGameData();
          
            // With an effect count of 1 from InitData, this one pooled transform is reused for
            // every shot.
            _itemEffectTran = _itemEffectTrans[0];
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // The fireball is hidden here, not when its flight ends.
            _itemEffectTran.gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            _currentRoundCount++;

            PlayMagicCircleItemEffectSound(MagicCircleType.火魔法阵);
            // The fireball aims at the front block's first child, with the point converted by
            // OnSetPos using the scene camera.
            _moveEnd = OnSetPos(_iceRenders[0].transform.GetChild(0).position,_targetCamera);
            
            Transform parentTran = _iceRenders[0].transform.GetChild(0);
            // The single melt effect is moved under the block being hit and reset to zero offset
            // and unit scale on each answer.
            _iceEffect.transform.SetParent(parentTran);
            _iceEffect.transform.localPosition = Vector3.zero;
            _iceEffect.transform.localScale = Vector3.one;
            
            _itemEffectTran.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_moveEnd,1f).SetLink(_itemEffectTran.gameObject).OnComplete(() =>
            {
                EffectManager.PlayHolders(_iceEffect.name, _iceEffect);
                // SetRelative takes 0.5 off the current alpha on each hit, so two hits bring an
                // alpha of 1 down to 0.
                _iceRenders[0].material.DOFade(-0.5f, 0.5f).SetLink(_iceRenders[0].gameObject).SetRelative().OnComplete(()=> {
                    // Rounds 1 and 2 hit block 0, which is removed after round 2; rounds 3 and 4
                    // hit the next block. At least one block must remain whenever an answer
                    // arrives.
                    if (_currentRoundCount%2==0)
                    {
                        _iceRenders.RemoveAt(0);
                    }
                    base.OnAnswerRight(item);
                });
            });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _iceEffect = FindObjectInGame("冰块融化");
            
            Transform group = FindObjectInGame<Transform>("冰块");
            // The order of the children sets the order in which the blocks are hit.
            for (int i = 0; i < group.childCount; i++)
            {
                _iceRenders.Add(group.GetChild(i).GetComponent<Renderer>());
            }
        }
    }
}
