/*
 * Each correct answer flies one fire effect to the next fire slot in the door and lights that
 * slot, and after the last round the door opens. FindGameObject caches the slots in child order,
 * and _currentRoundCount, shared with the base class, picks the slot and detects the final round.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsNvWa0203Block : HsGameBaseBlock
    {
        public const string NAME = "HsNvWa0203Block";
        private Camera _sceneCamera;
        private Transform _door;
        private Transform[] _firePosLists;
        private Transform _itemEffect;
        
        #region 加载游戏组件

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = this.FindObjectInGame<Camera>("Camera");
            _door = this.FindObjectInGame<Transform>("山洞背景－机关门");
            var firePosTrans =  this.FindObjectInGame<Transform>("山洞背景－机关门/火焰");
            // Slots keep child order, so round n lights child n, and RoundCount must not exceed
            // the child count.
            _firePosLists = new Transform[firePosTrans.childCount];
            for (int i = 0; i < firePosTrans.childCount; i++)
            {
                _firePosLists[i] = firePosTrans.GetChild(i);
            }
        }

        protected override void InitData()
        {
            base.InitData();

            _itemEffectPath = "historystory.seg/effect/汉字火焰魔法/汉字火焰魔法.prefab";
            _itemEffectNum = 1;

        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffect = _itemEffectTrans[0];

        }
        #endregion

        #region 答题逻辑
        
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            
            Audio.Sound.PlayAsync("hscharacternvwa.seg/audio/sound/nwhd0203001.ogg", Token, false);
            _itemEffect.gameObject.SetActive(true);
            _itemEffect.position = item.transform.position;
            // The flight starts after 0.5 s and lasts 1 s. It heads to the point OnSetPos gives
            // for the slot and the camera.
            _itemEffect.DOMove(OnSetPos(_firePosLists[_currentRoundCount].position,_sceneCamera), 1).SetDelay(0.5f).SetLink(_itemEffect.gameObject).OnComplete(() =>
            {
                _itemEffect.gameObject.SetActive(false);
                // The slot is lit before the increment, so it still uses this round's index.
                _firePosLists[_currentRoundCount].gameObject.SetActive(true);
                _currentRoundCount++;
                // After another 0.5 s, the last round slides the door to a fixed local position
                // over 1.2 s, following a 0.5 s delay, and only then calls base.OnAnswerRight.
                AddTimeOut(() =>
                {
                    if (_currentRoundCount == RoundCount)
                    {
                        Audio.Sound.PlayAsync("hscharacternvwa.seg/audio/sound/nwhd0203002.ogg", Token, false);
                        _door.DOLocalMove(new Vector3(0.62f, 3.43f, 8.49f), 1.2f).SetDelay(0.5f).SetLink(_door.gameObject)
                            .OnComplete(() => { base.OnAnswerRight(item); });

                    }
                    else
                    {
                        base.OnAnswerRight(item);    
                    }
                   
                },.5f);
            });

        }

        #endregion
    }
}
