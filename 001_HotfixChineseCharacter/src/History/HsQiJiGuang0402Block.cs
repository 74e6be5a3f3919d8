/*
 * On a correct answer, the shared item effect flies from the answered item to the screen point of
 * the current mountain. On arrival the mountain is shrunk to nothing and a transform effect plays
 * at its marker. Half a second later the round advances, and after the final round the camera
 * zooms and moves before the base handler runs. Mountains come from the children of one root and
 * are reordered once by OutOfOrder before play starts.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using App.Main;

namespace Hotfix.ChineseCharacter.History
{
    // ReSharper disable once IdentifierTypo
    public class HsQiJiGuang0402Block : HsGameBaseBlock
    {
        private Transform _itemEffectTran;
        private readonly Vector3 _endPoint = new Vector3(0.4f,1.23f,-16.17f);

        public const string NAME = "HsQiJiGuang0402Block";

        private Camera _sceneCamera;
        private Transform _mountParent;
        private List<Transform> _mountList = new List<Transform>();
        private GameObject _disEffect;

        protected override void FindGameObject()
        {
            base.FindGameObject();

            _sceneCamera = FindObjectInGame<Camera>("Camera");
            var root = FindObjectInGame<Transform>("山峰");
            foreach (Transform item in root)
            {
                _mountList.Add(item);
            }

            _mountList.OutOfOrder();
            _disEffect = FindObjectInGame("通用变身效果01_场景层");
        }

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            // Only one item effect is requested, and InitGameData keeps the first one for every
            // round.
            _itemEffectNum = 1;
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
            item.SpecialHide();
            PlayItemEffectFlySound();
            var parent = _mountList[_currentRoundCount].Find("特效位置");
            // Parenting under the marker copies its pose, and re-parenting keeps that world pose,
            // because SetParent keeps world position by default.
            _disEffect.transform.SetParent(parent);
            _disEffect.transform.localPosition = Vector3.zero;
            _disEffect.transform.localEulerAngles = Vector3.zero;
            _disEffect.transform.localScale = Vector3.one;
            _disEffect.transform.SetParent(_view.GamePrefab.transform);
            var endPos = OnSetPos(_mountList[_currentRoundCount].position, _sceneCamera);
            _itemEffectTran.position = item.transform.position;
            // Turning the effect off and then on makes it activate again each round, even while it
            // is still active from the last round.
            _itemEffectTran.gameObject.SetActive(false);
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(endPos, 1f).SetLink(_itemEffectTran.gameObject).OnComplete(() =>
            {
                // Zero scale hides the mountain while its object stays active.
                _mountList[_currentRoundCount].localScale = Vector3.zero;
                EffectManager.PlayHolders(_disEffect.name, _disEffect);
                PlayChangeSmokeSound();
                AddTimeOut(() =>
                {
                    // The counter is pre-incremented; with RoundCount 3, answers 1 and 2 go
                    // straight to the base handler, and the third takes the camera branch.
                    if (++_currentRoundCount >= RoundCount)
                    {
                        RemoveCameraScreenAdapter(_sceneCamera);
                        // The orthographic size tween to 1.4 runs alongside the move to _endPoint,
                        // and the base handler waits only for the move.
                        DOTween.To(() => _sceneCamera.orthographicSize, x => _sceneCamera.orthographicSize = x, 1.4f, 1f)
                            .SetLink(_sceneCamera.gameObject);
                        _sceneCamera.transform.DOMove(_endPoint, 1f).SetLink(_sceneCamera.gameObject)
                            .OnComplete(() => { base.OnAnswerRight(item); });
                        
                        return;
                    }
                    base.OnAnswerRight(item);

                },0.5f);
            });
        }
    }
}
