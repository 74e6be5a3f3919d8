/*
 * Runs a round-based game in which each right answer hides the item, flies one shared effect to
 * the next flag on the map and reveals that flag. FindGameObject fills _flagList in child order,
 * and each answer consumes one entry from the front, so the list needs at least RoundCount
 * entries. After the flight and a half-second timeout, the last round scales the tool object
 * before the base handler runs.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLiBing0302Block : HsGameBaseBlock
    {
        public const string NAME = "HsLiBing0302Block";

        private Camera _sceneCamera;
        private Transform _toolTran;
        private Transform _itemEffectTran;
        private Vector3 _moveEnd;

        /// <summary>
        /// Flags not yet revealed; index 0 is the next target.
        /// </summary>
        private List<Transform> _flagList = new List<Transform>();

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
        }

        #region C#不写fix

        protected override void FindGameObject()
        {
            base.FindGameObject();

            _sceneCamera = FindObjectInGame<Camera>("BgCamera");
            _toolTran = FindObjectInGame<Transform>("道具");
            var parent = FindObjectInGame<Transform>("道具/新汉字-李冰关卡-水渠地图");
            for (var i = 0; i < parent.childCount; i++)
            {
                _flagList.Add(parent.GetChild(i));
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffectTran = _itemEffectTrans[0];
        }
        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            // The count rises before any tween, so the timeout's check already includes this
            // answer; example: with RoundCount 4, the fourth answer makes the count 4 and takes
            // the scale branch.
            _currentRoundCount++;
            item.SpecialHide();
            PlayItemEffectFlySound();
            _moveEnd = OnSetPos(_flagList[0].position, _sceneCamera);
            _itemEffectTran.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(false);
            // Switching the effect off and then on re-enables it even if it was still active from
            // an earlier answer.
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_moveEnd, 1f).SetLink(_itemEffectTran.gameObject).OnComplete(() =>
            {
                Audio.Sound.PlayAsync("hscharacterlibing.seg/audio/sound/lb0302001.ogg", Token);
                _flagList[0].gameObject.SetActive(true);
                // Removing the revealed flag makes the following child the next target.
                _flagList.RemoveAt(0);
                AddTimeOut(() =>
                {
                    if (_currentRoundCount == RoundCount)
                    {
                        // Scales the tool object uniformly to 1.2 over 1.2 seconds.
                        _toolTran.DOScale(1.2f, 1.2f).OnComplete(() =>
                        {
                            base.OnAnswerRight(item);
                        });
                        return;
                    }
                    base.OnAnswerRight(item);
                }, 0.5f);

            });


        }
        #endregion
    }
}
