/*
 * Puts out scene fires: each correct answer hides the item and flies two water trail effects to
 * fires 2n and 2n+1 for round n. When the second effect lands, both fires are hidden and the round
 * advances. A background sound starts in InitGameData and is stopped by its path once the last
 * round completes. _fireAll comes from FindGameObject and must be set before InitGameData builds
 * the fire list from it.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.History
{
    public class HsFengHuang0303Block : HsGameBaseBlock
    {
        public const string NAME = "HsFengHuang0303Block";

        /// <summary>
        /// Fires in child order of the parent. Round n uses entries 2n and 2n+1, so round 2 uses 4
        /// and 5.
        /// </summary>
        private List<GameObject> _fireLists = new List<GameObject>();
        private Transform _itemEffect1;
        private Transform _itemEffect2;

        private Camera _sceneCamera;
        private Transform _fireAll;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = "historystory.seg/effect/水魔法拖尾/水魔法拖尾.prefab";
            _itemEffectNum = 2;
        }

        protected override void InitGameData()
        {
            base.InitGameData();

            // Started here and stopped by the same path in OnAnswerRight after the last round.
            Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty0000019.ogg", Token, true);

            _itemEffect1 = _itemEffectTrans[0];
            _itemEffect2 = _itemEffectTrans[1];

            for (int i = 0; i < _fireAll.childCount; i++)
            {
                _fireLists.Add(_fireAll.GetChild(i).gameObject);
            }
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();

            PlayItemWaterEffectFlySound();

            _itemEffect1.position = item.transform.position;
            // Toggling restarts each effect's on-enable playback even if it is still active.
            _itemEffect1.gameObject.SetActive(false);
            _itemEffect1.gameObject.SetActive(true);

            _itemEffect2.position = item.transform.position;
            _itemEffect2.gameObject.SetActive(false);
            _itemEffect2.gameObject.SetActive(true);

            _itemEffect1.DOMove(OnSetPos(_fireLists[_currentRoundCount * 2].transform.position,_sceneCamera), 1).SetLink(_itemEffect1.gameObject);
            // Both tweens last 1 s, and only this one has a completion, so fires are cleared and
            // the round advances once per answer.
            _itemEffect2.DOMove(OnSetPos(_fireLists[_currentRoundCount * 2 + 1].transform.position, _sceneCamera), 1).SetLink(_itemEffect1.gameObject).OnComplete(() =>
            {
                Audio.Sound.PlayAsync("hscharacterfenghuang.seg/audio/sound/fhhd0303001.ogg",Token, false);

                // Indexes are read before the increment, so they still point at this round's pair.
                _fireLists[_currentRoundCount * 2].SetActive(false);
                _fireLists[_currentRoundCount * 2 + 1].SetActive(false);
                _currentRoundCount++;

                if (_currentRoundCount == RoundCount)
                {
                    // GetInfo can return null here, and the null-conditional call then skips Stop.
                    Audio.Sound.GetInfo("historystory.seg/audio/sound/hdty0000019.ogg")?.Stop(true, true);
                }

                // Base handling runs after the increment, with both fires already hidden.
                base.OnAnswerRight(item);
            });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();

            _sceneCamera = FindObjectInGame<Camera>("Camera");

            _fireAll = FindObjectInGame<Transform>("场景着火特效");
        }
    }
}
