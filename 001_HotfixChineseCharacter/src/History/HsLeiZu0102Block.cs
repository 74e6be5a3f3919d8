/*
 * Drives a climbing round: each correct answer hides the item and flies the single shared effect
 * to the character's neck bone, projected through the scene camera. When it lands, the character
 * plays its climb animation and sound and moves to the next ladder node, then returns to idle and
 * the round is counted. The base OnAnswerRight runs right away, or on the final round only after
 * the camera has moved to its end point.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;


namespace Hotfix.ChineseCharacter.History
{
    public class HsLeiZu0102Block : HsGameBaseBlock
    {
        private Transform _effect;
        private int _currentIndex;      //当前击中物体索引
        public const string NAME = "HsLeiZu0102Block";

        private Camera _sceneCamera;
        private List<Transform> _endLists = new List<Transform>();
        private Transform _cameraEndPoint;
        private Animator _duoBaoAnim;
        private Transform _characterPoint;
        protected override void InitData()
        {
            base.InitData();

            _itemEffectPath    = GetCommonItemEffectPath();
            _itemEffectNum     = 1;
        }
        protected override void InitGameData()
        {
            base.InitGameData();
            // The first loaded item effect is reused for every answer.
            _effect = _itemEffectTrans[0];
        }
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera     = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint  = FindObjectInGame<Transform>("CameraEndPoint");
            _duoBaoAnim      = FindObjectInGame<Animator>("多宝");
            // This neck bone of the character is where the flying effect lands.
            _characterPoint  = FindObjectInGame<Transform>("多宝/pelvis/Spine1/Spine2/ribcage/Neck1");
            var endPoint     = FindObjectInGame<Transform>("多宝爬梯子节点");
            for (int i = 0; i < endPoint.childCount; i++)
            {
                _endLists.Add(endPoint.GetChild(i));
            }
        }
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            //设置特效
            PlayItemEffectFlySound();
            var pos = OnSetPos(_characterPoint.position, _sceneCamera);
            // Hiding, moving, then showing the effect restarts it from the clicked item's
            // position.
            _effect.gameObject.SetActive(false);
            _effect.position = item.transform.position;
            _effect.gameObject.SetActive(true);
            _effect.DOMove(pos, 1).SetLink(_effect.gameObject).OnComplete(() =>
            {
                _duoBaoAnim.SetTrigger("Climb");
                Audio.Sound.PlayAsync("hscharacterleizu.seg/audio/sound/lzhd0102001.ogg", Token);
                _duoBaoAnim.transform.DOMove(_endLists[_currentIndex].position, 1).SetLink(_duoBaoAnim.gameObject).OnComplete(() =>
                {
                    // Ladder nodes are used in steps of two: answers 1, 2 and 3 use nodes 0, 2 and
                    // 4, so the node list needs at least 2 × RoundCount − 1 children.
                    _currentIndex += 2;
                    _currentRoundCount++;
                    _duoBaoAnim.SetTrigger("Idle");
                    if (_currentRoundCount == RoundCount)
                    {
                        _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject).OnComplete(() =>
                        {
                            base.OnAnswerRight(item);
                        });
                    }
                    else
                    {
                        base.OnAnswerRight(item);
                    }
                });
            });
        }
    }
}
