/*
 * Handles each correct answer by launching a fireball effect from the tapped item to the bird,
 * playing the bird's hit animation, and passing the round on to the base block after a delay; on
 * the last round a wrapping effect is turned on and the delay grows by a second.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsKongZi0103Block : HsGameBaseBlock
    {
        public const string NAME = "HsKongZi0103Block";
        
        private Animator _birdAnima;
        private Camera _sceneCamera;
        private GameObject _endEffect;
        
        public HsKongZi0103Block()
        { }

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = "historystory.seg/effect/火球弹道/火球弹道.prefab";
            _itemEffectNum = 1;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _birdAnima = FindObjectInGame<Animator>("大鹏鸟_NOani_0");
            _sceneCamera = FindObjectInGame<Camera>("Camera");

            _endEffect = this.FindObjectInGame("大鹏鸟_NOani_0/火魔法包裹特效");
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            PlayMagicCircleItemEffectSound(MagicCircleType.火魔法阵);
            _currentRoundCount++;
            var itemEffect = _itemEffectTrans[0];
            // The single effect is moved to the item and toggled off and on, so each round it
            // restarts from there.
            itemEffect.position = item.transform.position;
            itemEffect.gameObject.SetActive(false);
            itemEffect.gameObject.SetActive(true);
            itemEffect.DOMove(OnSetPos(_birdAnima.transform.position, _sceneCamera), 1)
                .SetLink(itemEffect.gameObject).OnComplete(() =>
                {
                    _birdAnima.SetTrigger("被攻击");
                    if (_currentRoundCount == RoundCount)
                    {
                        _endEffect.SetActive(true);
                        // With the default of 1 s, this makes the final hand-off wait 2 s instead
                        // of 1.
                        _delayNextTime++;
                    }
                    AddTimeOut(() =>
                    {
                        base.OnAnswerRight(item);
                    }, _delayNextTime);
                });
        }
        
        /// <summary>
        /// Delay in seconds before base.OnAnswerRight; it changes only on the final round.
        /// </summary>
        private float _delayNextTime = 1f;
    }
}
