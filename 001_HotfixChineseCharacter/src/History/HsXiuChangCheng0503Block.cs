/*
 * Runs an attack round: each right answer hides the item and flies an attack effect from it to the
 * enemy's fixed position. When the effect arrives, it counts the round and plays the enemy's hit
 * reaction, or its final reaction on the last round, before the base answer handling.
 */
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsXiuChangCheng0503Block : HsGameBaseBlock
    {
        public const string NAME = nameof(HsXiuChangCheng0503Block);
        private Animator _anim;
        private Vector3 _fixedPos;
        private Camera _sceneCamera;
        
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _anim = FindObjectInGame<Animator>("奎木狼/奎木狼_NOani_0 (1)");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
        }
        
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = "historystory.seg/effect/被攻击特效/被攻击特效.prefab";
            _itemEffectNum = 1;
        }
        
        protected override void InitGameData()
        {
            base.InitGameData();
            // The target is computed once, from the enemy's parent through OnSetPos and the scene
            // camera, so later movement of the enemy does not change where effects land.
            _fixedPos = OnSetPos(_anim.transform.parent.position, _sceneCamera);
            _anim.SetTrigger("Run");
        }
        
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            PlayItemAttackEffectFlySound();
            // Toggling the object off and on restarts the effect before it is placed at the item.
            _itemEffectTrans[0].gameObject.SetActive(false);
            _itemEffectTrans[0].gameObject.SetActive(true);
            _itemEffectTrans[0].transform.position = item.transform.position;

            _itemEffectTrans[0].DOMove(_fixedPos, 1).OnComplete(() =>
            {
                // The round is counted only on arrival, so the last-round check compares the
                // updated count against RoundCount.
                _currentRoundCount++;
                PlayItemAttackEffectFinishSound();
                if (_currentRoundCount == RoundCount)
                {
                    _anim.SetTrigger("Die");
                }
                else
                {
                    _anim.SetTrigger("Attacked");
                }

                base.OnAnswerRight(item);
            }).SetLink(_itemEffectTrans[0].gameObject);
        }
    }
}
