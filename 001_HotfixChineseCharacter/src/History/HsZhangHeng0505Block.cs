/*
 * Repairs a broken object piece by piece. Each correct answer flies the shared item effect from
 * the answer item to the next child under the broken-parts node. On arrival that child is
 * activated, the round counter advances, and the base answer handler follows 0.6 s later.
 */
using App.Main;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsZhangHeng0505Block : HsGameBaseBlock
    {
        private Transform _itemEffectTran;
        public const string NAME = nameof(HsZhangHeng0505Block);

        #region Object find

        private Camera _sceneCamera;
        private Transform[] _repairList;

        protected override void FindGameObject()
        {
            base.FindGameObject();
            // The camera is used only to map world positions through OnSetPos for the flying
            // effect.
            _sceneCamera = FindObjectInGame<Camera>("道具/节点 65~-65/Camera");
            var parent = FindObjectInGame<Transform>("道具/破损");
            // Children are stored in sibling order, so round i reveals child i; the child count
            // must cover RoundCount.
            _repairList = new Transform[parent.childCount];
            for (int i = 0; i < parent.childCount; i++)
            {
                _repairList[i] = parent.GetChild(i);
            }
        }

        #endregion

        #region Init

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // Caches the first item effect, which is read after base.InitGameData runs.
            _itemEffectTran = _itemEffectTrans[0];
        }

        #endregion

        #region Logic

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            _itemEffectTran.gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            _itemEffectTran.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            // The target is mapped through OnSetPos with the scene camera, and the move takes 1
            // second.
            _itemEffectTran.DOMove(OnSetPos(_repairList[_currentRoundCount].position, _sceneCamera), 1)
                .SetLink(_itemEffectTran.gameObject).OnComplete(() =>
                {
                    // The index is read before the increment, so the piece revealed matches the
                    // piece the effect flew to.
                    _repairList[_currentRoundCount].gameObject.SetActive(true);
                    _currentRoundCount++;
                    // The 0.6 s pause keeps the revealed piece visible before the base handler
                    // moves on.
                    AddTimeOut(() => { OnAnswerRightCallBack(item); }, 0.6f);
                });
        }

        private void OnAnswerRightCallBack(HsGameItemBaseWidget item)
        {
            base.OnAnswerRight(item);
        }

        #endregion
    }
}
