/*
 * Each correct answer sends a single trail effect from the item to just below the next sluice
 * gate. On arrival the gate is hidden, a water effect plays at it, and the sea surface rises, with
 * the round advancing after the rise ends. The surface is first lowered to y -0.01, and each rise
 * is a step derived from its authored height. After the final answer the camera moves to an end
 * point before the base class handles the answer.
 */
using System;
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSaoLiuHe0103Block : HsGameBaseBlock
    {
        public const string NAME = "HsSaoLiuHe0103Block";

        private Camera _sceneCamera;
        private Transform _cameraEndPoint;

        private GameObject _waterEffect;

        private Transform _itemEffectTran;

        private Transform _seaSurface;
        private float _seaSurfaceUpFactor;

        private List<Transform> _sluiceGateList = new List<Transform>();

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = $"historystory.seg/effect/水魔法拖尾/水魔法拖尾.prefab";
            // Only one trail is requested; InitGameData keeps the first one as the trail shared by
            // every answer.
            _itemEffectNum = 1;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("cep");
            _waterEffect = FindObjectInGame("水流特效");
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffectTran = _itemEffectTrans[0];

            var parent = _sceneObj.transform.Find("场景/堤坝/闸门");

            for (int i = 0; i < parent.childCount; i++)
            {
                _sluiceGateList.Add(parent.GetChild(i));
            }
            
            _seaSurface = _sceneObj.transform.Find("场景/堤坝/海面").transform;
            // Computed before the surface is lowered, so it uses the authored height. For example,
            // y 3 with 6 gates gives a step of 0.5.
            _seaSurfaceUpFactor = _seaSurface.position.y / parent.childCount;
            // Only y changes; x and z are kept.
            _seaSurface.position = new Vector3(_seaSurface.position.x, -0.01f, _seaSurface.position.z);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // Stops the water effect, which OnAnswerRight starts and nothing else in this class
            // hides.
            EffectManager.HideHolders(_waterEffect.name, _waterEffect);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            PlayItemWaterEffectFlySound();
            // The target is one world unit below the first remaining gate.
            var pos = OnSetPos(_sluiceGateList[0].position - Vector3.up * 1, _sceneCamera);
            // Turning the trail off and then on re-enables it before it is placed at the item.
            _itemEffectTran.gameObject.SetActive(false);
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.position = item.transform.position;
            _itemEffectTran.DOMove(pos, 1f).SetLink(_itemEffectTran.gameObject).OnComplete(() =>
            {
                Audio.Sound.PlayAsync("hscharactersaoliuhe.seg/audio/sound/slh0103001.ogg", Token);
                _sluiceGateList[0].gameObject.SetActive(false);
                _waterEffect.transform.position = _sluiceGateList[0].position;
                _waterEffect.transform.rotation = _sluiceGateList[0].rotation;
                EffectManager.PlayHolders(_waterEffect.name, _waterEffect);
                _sluiceGateList.RemoveAt(0);
                //海平面上升
                var upHeight = _seaSurfaceUpFactor;
                // When the zero-based counter is 5, which is the sixth answer, the rise is three
                // steps. With a step of 0.5 that gives 1.5.
                if (5 == _currentRoundCount)
                {
                    upHeight += _seaSurfaceUpFactor * 2;
                }
                // A relative rise after a 0.5 second delay, linear over 1.5 seconds. The round
                // counter only advances once the rise completes.
                _seaSurface.DOBlendableMoveBy(Vector3.up * upHeight, 1.5f).SetEase(Ease.Linear).SetDelay(0.5f).SetLink(_seaSurface.gameObject).OnComplete(() =>
                {
                    // Same last-round check as the dig block: the counter reaching RoundCount
                    // moves the camera first, and otherwise base handling runs immediately.
                    if (RoundCount == ++_currentRoundCount)
                    {
                        // 过渡动画
                        _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1f).SetLink(_sceneCamera.gameObject);
                        _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).OnComplete(() =>
                        {
                            base.OnAnswerRight(item);
                        }).SetLink(_sceneCamera.gameObject);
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
