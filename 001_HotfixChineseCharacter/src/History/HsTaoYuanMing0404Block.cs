/*
 * Repairs a broken house one piece per round. The children of the node at "破房子/破损" are collected
 * in hierarchy order, and each right answer flies a hammer effect from the item to the child at
 * `_currentRoundCount`. After arriving it plays a sound, then activates that child 1.3s later and
 * advances the counter. It calls `base.OnAnswerRight` after a further 0.5s. Because the counter
 * indexes `_repairList`, rounds must not outnumber the children.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsTaoYuanMing0404Block : HsGameBaseBlock
    {
        public const string NAME = "HsTaoYuanMing0404Block";
        
        private Camera _sceneCamera;
        private Transform[] _repairList;
        private Transform _itemEffectTran;

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            var houseTrans = FindObjectInGame<Transform>("破房子/破损");
            // Child order sets the repair order: round 0 repairs child 0, round 1 repairs child 1,
            // and so on.
            _repairList = new Transform[houseTrans.childCount];
            for (int i = 0; i < houseTrans.childCount; i++)
            {
                _repairList[i] = houseTrans.GetChild(i);
            }
        }

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = "historystory.seg/effect/锤子特效/锤子特效.prefab";
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffectTran =  _itemEffectTrans[0];
        }
        

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            _itemEffectTran.gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            PlayItemColorEffectFlySound();
            _itemEffectTran.position = item.transform.position;
            // The off/on toggle restarts the hammer effect for each answer.
            _itemEffectTran.gameObject.SetActive(false);
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.
                DOMove(OnSetPos(_repairList[_currentRoundCount].position,_sceneCamera), 1).
                SetLink(_itemEffectTran.gameObject).OnComplete(() =>
                {
                    Audio.Sound.PlayAsync(
                        "hscharactertaoyuanming.seg/audio/sound/tym0404001.ogg", Token);
                    AddTimeOut(() =>
                    {
                        // The piece is shown using the counter value from before the increment, so
                        // each answer reveals exactly one piece.
                        _repairList[_currentRoundCount].gameObject.SetActive(true);
                        _currentRoundCount++;
                        // The base continues 1.8s after the effect arrives: 1.3s until the piece
                        // appears, plus this 0.5s.
                        AddTimeOut(() =>
                        {
                            base.OnAnswerRight(item);
                        }, 0.5f);
                    },1.3f);
                });
        }
        

        
    }
}
