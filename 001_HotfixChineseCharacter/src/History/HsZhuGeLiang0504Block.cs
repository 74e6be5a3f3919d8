/*
 * Runs a fireball round. Each right answer flies one fireball effect from the chosen item to a
 * fixed target and triggers "Attacked" on arrival. On the last round "Die" plays 0.5 s later,
 * before the base class continues.
 */
using App.Main;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsZhuGeLiang0504Block : HsGameBaseBlock
    {
        public const string NAME = "HsZhuGeLiang0504Block";
        
        private Vector3 _fixedPos;
        private Camera _sceneCamera;
        private Animator _anim;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = "historystory.seg/effect/火球弹道/火球弹道.prefab";
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // The target is computed once here from the flyer's parent, so later moves of the
            // flyer don't change where fireballs land.
            _fixedPos = OnSetPos(_anim.transform.parent.position, _sceneCamera);
            _anim.SetTrigger("Fly");
        }
        
        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            PlayMagicCircleItemEffectSound(MagicCircleType.火魔法阵);
            // Turning the effect off, moving it to the item and turning it back on restarts it
            // there for each answer.
            _itemEffectTrans[0].gameObject.SetActive(false);
            _itemEffectTrans[0].position = item.transform.position;
            _itemEffectTrans[0].gameObject.SetActive(true);
            _itemEffectTrans[0].DOMove(_fixedPos, 1F).SetLink(_itemEffectTrans[0].gameObject).OnComplete(delegate
            {
                // The counter rises only when the fireball arrives, so during the 1 s flight
                // _currentRoundCount still holds the previous count.
                _currentRoundCount++;
                _anim.SetTrigger("Attacked");
                if (_currentRoundCount == RoundCount)
                {
                    AddTimeOut(delegate
                    {
                        _anim.SetTrigger("Die");
                        base.OnAnswerRight(item);
                    }, 0.5f);
                    return;
                }
                base.OnAnswerRight(item);
            });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _anim = FindObjectInGame<Animator>("霜降/霜降_NOani_0");
        }
    }
}
