/*
 * Each right answer flies one hammer effect from the tapped item toward the screen-mapped spot of
 * the next missing board, then shows that board. InitData names the effect prefab with a count of
 * one, and InitGameData takes that instance. _currentRoundCount picks the board and rises only 2 s
 * after the flight, so the 1.2 s reveal uses the same board.
 */
namespace Hotfix.ChineseCharacter.History
{
    using System.Collections.Generic;
    using UnityEngine;
    using DG.Tweening;
    using Cysharp.Threading.Tasks;
    using static Hotfix.Audio;
    using static Hotfix.AppCore;

    /// <summary>
    /// 鲁班释字
    /// </summary>
    public class HsLuBan0505Block : HsGameBaseBlock
    {
        public const string NAME = nameof(HsLuBan0505Block);
        // 组件
        private Transform _itemEffect;
        private Camera _sceneCamera;

        private List<Transform> _parts = new List<Transform>();
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = "historystory.seg/effect/锤子特效/锤子特效.prefab";
            _itemEffectNum = 1;
        }
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            var parts = FindObjectInGame<Transform>("缺失的木板");
            // Children are kept in hierarchy order, so board i appears on the i-th correct answer.
            foreach (Transform item in parts)
            {
                _parts.Add(item);
            }

        }
        protected override void InitGameData()
        {
            base.InitGameData();
            // Uses the first effect instance, the only one requested in InitData.
            _itemEffect = _itemEffectTrans[0];
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            PlayItemColorEffectFlySound();
            _itemEffect.position = item.transform.position;
            // Turning the object off and on again restarts the effect at its new position.
            _itemEffect.gameObject.SetActive(false);
            _itemEffect.gameObject.SetActive(true);
            _itemEffect.DOMove(OnSetPos(_parts[_currentRoundCount].position, _sceneCamera), 1f).SetLink(_itemEffect.gameObject).
                OnComplete(() => {
                    Sound.PlayAsync("hscharacterluban.seg/audio/sound/gsp0505001.ogg", Token, false).Forget();
                    AddTimeOut(() =>
                    {
                        _parts[_currentRoundCount].gameObject.SetActive(true);

                    },1.2f);
                    AddTimeOut(() =>
                    {
                        // The round count is advanced before base.OnAnswerRight runs.
                        _currentRoundCount++;
                        base.OnAnswerRight(item);
                    }, 2f); ;
                });

        }


    }
}
