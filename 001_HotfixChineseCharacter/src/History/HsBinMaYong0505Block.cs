/*
 * Rebuilds a broken figure piece by piece. Each right answer flies the single item effect from the
 * item to the next hidden part and reveals that part. After every fourth part, the whole figure
 * turns before the base class handles the answer. FindGameObject lists the figure's children in
 * order, and the round counter picks the next part.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsBinMaYong0505Block : HsGameBaseBlock
    {
        public const string NAME = "HsBinMaYong0505Block";
        private Camera _sceneCamera;
        private Transform _root;
        /// <summary>
        /// Filled in child order, so part n is revealed by right answer n+1; the root needs at
        /// least as many children as rounds.
        /// </summary>
        private List<Transform> _parts = new List<Transform>();

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = this.FindObjectInGame<Camera>("Camera");
            _root = this.FindObjectInGame<Transform>("新汉字-秦始皇关卡-兵马俑破损");
            for (var i = 0; i < _root.childCount; i++)
            {
                _parts.Add(_root.GetChild(i));
            }
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            _itemEffectTrans[0].gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            _itemEffectTrans[0].position = item.transform.position;
            _itemEffectTrans[0].gameObject.SetActive(true);

            // The target is read using the count from before this answer, and the count rises only
            // in the completion callback, after that part is shown.
            _itemEffectTrans[0].DOMove(OnSetPos(_parts[_currentRoundCount].position, _sceneCamera), 1).SetLink(_itemEffectTrans[0].gameObject).OnComplete(()=>
            {
                _parts[_currentRoundCount].gameObject.SetActive(true);
                _currentRoundCount++;
                // Absolute angles: after parts 4, 8 and 12 the figure turns to -90, 90 and -180
                // degrees around Y, and the base call waits for the turn; other rounds hand over
                // at once.
                if(_currentRoundCount == 4) {
                    _root.DORotate(new Vector3(0, -90, 0), 1).SetDelay(0.5f).SetLink(_root.gameObject).OnComplete(()=>
                    {
                        base.OnAnswerRight(item);
                    });
                }else if(_currentRoundCount == 8) {
                    _root.DORotate(new Vector3(0, 90, 0), 1).SetDelay(0.5f).SetLink(_root.gameObject).OnComplete(()=>
                    {
                        base.OnAnswerRight(item);
                    });
                }else if(_currentRoundCount == 12) {
                    _root.DORotate(new Vector3(0, -180, 0), 0.8f).SetDelay(0.3f).SetLink(_root.gameObject).OnComplete(()=>
                    {
                        base.OnAnswerRight(item);
                    });
                }else {
                    base.OnAnswerRight(item);
                }
            });
        }
    }
}
