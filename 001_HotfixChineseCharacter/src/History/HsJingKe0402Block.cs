/*
 * Runs one round-based history game level. Load places a magic-circle prefab under the game prefab
 * and prepares the 多宝 character's animator and materials. InitGameData then gathers that
 * character's materials. Each right answer hides the item and flies the single item effect to the
 * circle point for the current round. When the point plays, the round counter advances. After the
 * final round the circle's finish effect plays, the character fades, the camera moves to its end
 * point, and base answer handling runs last.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsJingKe0402Block : HsGameBaseBlock
    {
        public const string NAME = "HsJingKe0402Block";
        /// <summary>
        /// Left null if the prefab load yields nothing; it is set only in Load.
        /// </summary>
        private MagicCircleWidget _magicCircle;
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        /// <summary>
        /// Materials of every skinned mesh directly under the character, filled once in
        /// InitGameData and faded together on the last round.
        /// </summary>
        private List<Material> _duBaoMaterials = new List<Material>();
        private HsGameBaseBlock.MagicCircleType _magicType;
        private Animator _duoBaoAnim;

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
        }

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetMagicCircleItemEffectPath(_magicType);
            _itemEffectNum = 1;
            _duoBaoAnim = FindObjectInGame<Animator>("多宝");
        }

        protected override async UniTask Load()
        {
            await base.Load().SuppressCancellationThrow();

            var go = await AppCore.Res
                .LoadAsync<GameObject>(GetMagicCirclePath(_magicType), Token,
                    XPI.Res.ReleasePolicy.Load);
            // The load can finish after the block is gone, so nothing is instantiated into a
            // destroyed view.
            if (Destroyed)
            {
                return;
            }

            if (go != null && go.Result != null)
            {
                // Scale, position and tilt below are fixed values relative to the game prefab, so
                // the circle's points sit where the flying effect is aimed.
                var obj = GameObject.Instantiate(go.Result,_view.GamePrefab.transform);
                obj.transform.localScale = Vector3.one * 1.35f;
                obj.transform.localPosition = new Vector3(14.1f,0.23f,14.92f);
                obj.transform.localEulerAngles = new Vector3(25,0,0);
                _magicCircle = AddWidget<MagicCircleWidget>(obj.transform);
            }

            // Cancellation is swallowed here, so an aborted load ends quietly without throwing.
            await LoadDuobaoCommonAnimator(_duoBaoAnim).SuppressCancellationThrow();
            await LoadDuobaoClearMaterial(_duoBaoAnim.transform).SuppressCancellationThrow();
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            for (int i = 0; i < _duoBaoAnim.transform.childCount; i++)
            {
                // Only direct children are checked; deeper renderers are not collected.
                SkinnedMeshRenderer render = _duoBaoAnim.transform.GetChild(i).GetComponent<SkinnedMeshRenderer>();
                if (render != null)
                {
                    for (int j = 0; j < render.materials.Length; j++)
                    {
                        _duBaoMaterials.Add(render.materials[j]);
                    }
                }
            }
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // Hides the single flying effect once the right-answer sound plays.
            _itemEffectTrans[0].gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            PlayMagicCircleItemEffectSound(_magicType);
            _itemEffectTrans[0].position = item.transform.position;
            _itemEffectTrans[0].gameObject.SetActive(true);
            // The effect starts at the answered item and takes 1 second to reach the circle point
            // indexed by the current round, so the circle needs at least RoundCount points.
            _itemEffectTrans[0].DOMove(OnSetPos(_magicCircle.Points[_currentRoundCount].position,_sceneCamera), 1).SetLink(_itemEffectTrans[0].gameObject).OnComplete
                    (() =>
                    {
                        _magicCircle.PlayPoint(_currentRoundCount);
                        // The counter goes up only after the point lights. With RoundCount 3, the
                        // third answer lights point 2 and makes the count 3, which takes the
                        // finish branch.
                        _currentRoundCount++;
                        if (_currentRoundCount == RoundCount)
                        {
                            _magicCircle.PlayFinishEffect();
                            for (int i = 0; i < _duBaoMaterials.Count; i++)
                            {
                                _duBaoMaterials[i].DOFade(0.3f, 1.2f).SetLink(_duoBaoAnim.gameObject);
                            }
                            // Waits 0.5 seconds after the finish effect before the camera and
                            // character react; base handling runs inside this delay.
                            AddTimeOut(() =>
                            {
                                _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1.2f).SetLink(_sceneCamera.gameObject);
                                _duoBaoAnim.SetTrigger("Happy");
                                PlayDuoBaoHappySound();
                                base.OnAnswerRight(item);
                            },0.5f);
                        }
                        else
                        {
                            // Rounds before the last wait 1 second before base handling continues
                            // the game.
                            AddTimeOut(() => { base.OnAnswerRight(item); },1);
                        }
                    });
        }
    }
}
