/*
 * Each correct word launches a fireball effect from the chosen item toward the 申猴 animator.
 * FindGameObject resolves the animator, the scene camera and the camera end point. InitGameData
 * then turns the animator's position into a UI-space target and caches the single effect
 * transform, which InitItems hides. OnAnswerRight flies the effect, counts the round when the
 * flight finishes and, on the last round, plays the final animation and camera move before handing
 * over to the base class.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsWuChenEn0503Block : HsGameBaseBlock
    {
        /// <summary>
        /// 游戏类名字
        /// </summary>
        public const string NAME = "HsWuChenEn0503Block";

        private Animator _monkeyAnim;
        private Camera _targetCamera;
        private Transform _cameraEndPoint;
        private Transform _itemEffectTran;
        private Vector3 _endPos;
        
        /// <summary>
        /// 重载数据
        /// </summary>
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = "historystory.seg/effect/火球弹道/火球弹道.prefab";
            _itemEffectNum = 1;
        }
        
        /// <summary>
        /// 初始化游戏数据
        /// </summary>
        protected override void InitGameData()
        {
            base.InitGameData();
            // Projects the animator through the scene camera to screen space, then back out
            // through the UI camera, so the UI-space effect aims at where the animator appears on
            // screen. Both fields must already be set by FindGameObject.
            _endPos = AppCore.UI.UICamera.ScreenToWorldPoint(_targetCamera.WorldToScreenPoint(_monkeyAnim.transform.position));
            _endPos.y += 80;
            _endPos.z = 0;
            // _itemEffectNum is 1, so index 0 is the only effect.
            _itemEffectTran = _itemEffectTrans[0];
        }

        /// <summary>
        /// 初始化物件
        /// </summary>
        protected override void InitItems(List<string> words)
        {
            base.InitItems(words);
            _itemEffectTran.gameObject.SetActive(false);
        }
        
        /// <summary>
        /// 答对唯一一个词
        /// </summary>
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            PlayMagicCircleItemEffectSound(MagicCircleType.火魔法阵);
           
            AddTimeOut(()=>{
                // Fires the hurt trigger 0.2 s before the 1 s flight ends.
                _monkeyAnim.SetTrigger("Hurt");
            },0.8f);
            _itemEffectTran.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_endPos, 1f).SetEase(Ease.InQuart).SetLink(_itemEffectTran.gameObject).OnComplete(
                () =>
                {
                    // Counting happens only after the flight completes. The base handler then runs
                    // 0.5 s after impact, or 3 s after it on the last round, so the final
                    // animation and the 1.2 s camera move can play first.
                    _currentRoundCount++;
                    if (_currentRoundCount == RoundCount)
                    {
                        _monkeyAnim.SetBool("受伤累趴", true);
                        _targetCamera.transform.DOMove(_cameraEndPoint.position, 1.2f)
                            .SetLink(_targetCamera.gameObject);
                        AddTimeOut(() =>
                        {
                            base.OnAnswerRight(item);
                        }, 3f);
                    }
                    else
                    {
                        AddTimeOut(() =>
                        {
                            base.OnAnswerRight(item);
                        }, 0.5f);
                    }
                });

        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _monkeyAnim = this.FindObjectInGame<Animator>("申猴");
            _targetCamera = this.FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = this.FindObjectInGame<Transform>("CameraEndPoint");

        }
    }
}
