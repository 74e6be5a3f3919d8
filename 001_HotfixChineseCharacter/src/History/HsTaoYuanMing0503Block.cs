/*
 * Runs an attack round: a correct answer hides the item and flies a hit effect from it to a point
 * above the monster over 1s. The round count rises only when that flight lands, and a hit sound
 * plays. Before the last round the monster plays "Attacked" and returns to "Idle" after 0.92s.
 * Once RoundCount is reached it plays "FallDown" and the base handler runs after 0.5s.
 */
using App.Main;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsTaoYuanMing0503Block : HsGameBaseBlock
    {
        public const string NAME = "HsTaoYuanMing0503Block";

        private Camera _sceneCamera;
        private Animator _monsterAnim;
        private Transform _itemEffectTran;

        private Vector3 _monsterScreenPos;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = "historystory.seg/effect/被攻击特效/被攻击特效.prefab";
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffectTran = _itemEffectTrans[0];
            // Depends on _monsterAnim from FindGameObject. The point is raised 0.2 units before
            // OnSetPos maps it, and z is zeroed so the effect flies in a flat plane.
            _monsterScreenPos = OnSetPos(_monsterAnim.transform.position + new Vector3(0, 0.2f, 0));
            _monsterScreenPos.z = 0;
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            PlayItemAttackEffectFlySound();
            _itemEffectTran.position = item.transform.position;
            // Toggling active off and on restarts the effect for each hit.
            _itemEffectTran.gameObject.SetActive(false);
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_monsterScreenPos, 1).SetLink(_itemEffectTran.gameObject)
                .OnComplete(() => {
                    _currentRoundCount++;
                    Audio.Sound.PlayAsync("hscharactertaoyuanming.seg/audio/sound/tym0503001.ogg", Token, false);
                    // With RoundCount 3, the third landed hit triggers "FallDown" and the first
                    // two trigger "Attacked".
                    if (_currentRoundCount >= RoundCount)
                    {
                        _monsterAnim.SetTrigger("FallDown");
                        AddTimeOut(() => {
                            base.OnAnswerRight(item);
                        }, 0.5f);
                    }
                    else
                    {
                        _monsterAnim.SetTrigger("Attacked");
                        AddTimeOut(() => {
                            _monsterAnim.SetTrigger("Idle");
                            base.OnAnswerRight(item);
                        }, 0.92f);
                    }
                });
        }
        
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _monsterAnim = FindObjectInGame<Animator>("白露_NOani_0");
        }
    }
}
