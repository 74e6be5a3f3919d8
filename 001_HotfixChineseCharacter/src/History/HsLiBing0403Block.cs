/*
 * Runs a round-based game in which each correct answer fires a single loaded projectile effect
 * from the chosen item to the next stone in the scene. When the projectile arrives, that stone's
 * material blends to its heated look. Rounds index the stone children in order, so the round
 * counter picks both the target and the renderer. After the last round the camera moves to an end
 * point before control returns to the base class.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLiBing0403Block : HsGameBaseBlock
    {
        private Transform _itemEffectTran;
        private Vector3 _firePos;
        /// <summary>
        /// Reset to 0 before each stone's blend, so every stone tweens from the cold look to the
        /// heated look.
        /// </summary>
        private float _mixValue;
        private MaterialPropertyBlock _materialBlock;

        public const string NAME = "HsLiBing0403Block";
        private Camera _targetCamera;
        private Transform _cameraEndPoint;
        private Transform[] _stoneTrans;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = "historystory.seg/effect/火球弹道/火球弹道.prefab";
            // Only one effect instance is requested; InitGameData takes it as the single shared
            // projectile.
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _materialBlock = new MaterialPropertyBlock();
            _itemEffectTran = _itemEffectTrans[0];
        }

        protected override void InitItems(List<string> words)
        {
            base.InitItems(words);
            // The projectile stays hidden after the items are set up, until an answer launches it.
            _itemEffectTran.gameObject.SetActive(false);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            // The target is the current stone's first child, converted by OnSetPos through the
            // scene camera. The stone array must hold at least RoundCount entries.
            _firePos = OnSetPos(_stoneTrans[_currentRoundCount].GetChild(0).position, _targetCamera);
            PlayMagicCircleItemEffectSound(MagicCircleType.火魔法阵);
            _itemEffectTran.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_firePos, 1).SetLink(_itemEffectTran.gameObject).OnComplete(() =>
            {
                // _currentRoundCount is still unchanged here because it is only incremented in the
                // 1 s timeout below. The blend therefore hits the same stone the projectile was
                // aimed at.
                var meshRenderer = _stoneTrans[_currentRoundCount].GetComponent<MeshRenderer>();
                _mixValue = 0f;
                DOTween.To(() =>
                {
                    return _mixValue;
                }, x => _mixValue = x, 1f, 0.5f).OnUpdate(() =>
                {
                    // The shared property block is rewritten and applied on every tween update,
                    // driving the shader's _Transitions value from 0 to 1 over 0.5 s.
                    _materialBlock.SetFloat("_Transitions", _mixValue);
                    meshRenderer.SetPropertyBlock(_materialBlock);
                }).SetLink(meshRenderer.gameObject);
                // The 1 s delay lets the 0.5 s blend finish before the round advances.
                AddTimeOut(() =>
                {
                    _currentRoundCount++;
                    if (_currentRoundCount == RoundCount)
                    {
                        _targetCamera.transform.DOMove(_cameraEndPoint.position, 1.2f).SetLink(_targetCamera.gameObject).OnComplete(() =>
                        {
                            base.OnAnswerRight(item);
                        });
                    }
                    else
                    {
                        base.OnAnswerRight(item);
                    }
                }, 1f);
            });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CamerEndPoint");
            var stoneTrans = FindObjectInGame<Transform>("石头");
            // The stone root's children are copied in hierarchy order, which is the order the
            // rounds visit them.
            _stoneTrans = new Transform[stoneTrans.childCount];
            for (int i = 0; i < stoneTrans.childCount; i++)
            {
                _stoneTrans[i] = stoneTrans.GetChild(i);
            }
        }
    }
}
