/*
 * Each correct answer flies one fireball effect from the answered item toward the first remaining
 * ice block. On arrival the callback plays a melt effect there, shrinks that block to zero scale
 * and drops it from the list. The blocks are the children of 冰块 in child order, so answers clear
 * them front to back. On the final round the camera tweens to _cameraEndPoint before the base
 * handler runs; on other rounds the base handler runs as soon as the fireball lands.
 */
using App.Common;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// 历史人文 人文探案  规则：没有拓本规则「收集不重复」。
    /// </summary>
    public class HsWuChenEn0304Block : HsGameBaseBlock
    {
        private Transform _itemEffectTran;
        private Vector3 _endPos;

        public const string NAME = "HsWuChenEn0304Block";
        private Transform _iceEffect;
        private Transform _iceTran;
        /// <summary>
        /// The list is used from the front and shortened by one each round, so 冰块 needs at least
        /// RoundCount children.
        /// </summary>
        private List<Transform> _iceList = new List<Transform>();
        private Camera _targetCamera;
        private Transform _cameraEndPoint;

        #region 获取物体

        /// <summary>
        /// 获取/赋值 物体
        /// </summary>
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _iceEffect = FindObjectInGame<Transform>("融化特效");
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CamereEndPoint");
            Transform icesParent = FindObjectInGame<Transform>("冰块");
            for (int i = 0; i < icesParent.childCount; i++)
            {
                _iceList.Add(icesParent.GetChild(i));
            }
        }
        #endregion

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = "historystory.seg/effect/火球弹道/火球弹道.prefab";
            _itemEffectNum = 1;
        }
        /// <summary>
        /// 初始化游戏所需要的数据--所有游戏都要调用，特别是涉及到生成物体的提前加载的，都要添加到这个方法中。
        /// </summary>
        protected override void InitGameData()
        {
            base.InitGameData();
            // InitData requests one effect, so index 0 is the only instance and every round reuses
            // it.
            _itemEffectTran = _itemEffectTrans[0];
        }

        /// <summary>
        /// 播放正确音效
        /// </summary>
        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        /// <summary>
        /// 小块正确
        /// </summary>
        /// <param name="item">小块</param>
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            _endPos = OnSetPos(_iceList[0].position,_targetCamera);
            // The count is raised before the flight, so the final-round check in the completion
            // callback sees the updated total.
            _currentRoundCount++;
            
            PlayMagicCircleItemEffectSound(MagicCircleType.火魔法阵);
            // Deactivating first makes the effect activate afresh even if it is still active from
            // the previous round.
            _itemEffectTran.gameObject.SetActive(false);
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.position = item.transform.position;
            _itemEffectTran.DOMove(_endPos, 1f).SetLink(_itemEffectTran.gameObject).OnComplete(delegate ()
            {
                _ = Audio.Sound.PlayAsync("hscharacterlimingyu.seg/audio/sound/lmy0304001.ogg", this.Token, false);
                _iceEffect.position = _iceList[0].position;
                // The melt effect is likewise switched off and on again, so it replays at each new
                // block.
                _iceEffect.gameObject.SetActive(false);
                _iceEffect.gameObject.SetActive(true);
                _iceList[0].localScale = Vector3.zero;
                // Removing the cleared block makes index 0 point at the next block for the
                // following answer.
                _iceList.RemoveAt(0);
                if (_currentRoundCount == RoundCount)
                {
                    // On the last round the base handler waits for the 0.5 s delay plus the 1 s
                    // camera move; the return keeps it from also running immediately below.
                    _targetCamera.transform.DOMove(_cameraEndPoint.position,1f).SetLink(_targetCamera.gameObject).SetDelay(0.5f).OnComplete(()=>
                    {
                        base.OnAnswerRight(item);
                    });
                    return;
                }
                base.OnAnswerRight(item);
            });
        }
    }
}
