/*
 * Runs a LuBan0203 house-assembly round in which each correct answer places two scattered parts.
 * Two loaded effect objects fly from the item to two consecutive parts. Each part then scales,
 * rotates and moves onto its matching assembled transform while a trail object follows it.
 * FindGameObject collects the parts, their effect anchors and the targets, and OnAnswerRight
 * drives SetMove for the pair. Only the second move's callback counts the round, and after the
 * last round the camera moves to its end point before the base right-answer handling runs.
 */
using System;
using System.Collections.Generic;
using App.Main;
using ArabicSupport;
using Cinemachine;
using DG.Tweening;
using Cysharp.Threading.Tasks;
using static Hotfix.Audio;
using Hotfix.ChineseCharacter.Misc;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XPI;
using static XPI.Res;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;
using Vector3 = UnityEngine.Vector3;

namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    ///   鲁班锁0203
    /// </summary>
    public class HsLuBan0203Block : HsGameBaseBlock
    {
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = "historystory.seg/effect/汉字魔法特效/汉字魔法特效.prefab";
            // Asks the base for two effect instances, which InitGameData takes as the two fliers.
            _itemEffectNum = 2;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffect = _itemEffectTrans[0];
            _itemEffect_2 = _itemEffectTrans[1];
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            PlayItemColorEffectFlySound();
            // The first move takes part _currentIndex with no callback, and the second takes the
            // next part and finishes the round. For example, the first answer moves parts 0 and 1
            // and leaves _currentIndex at 2.
            SetMove(_itemEffect, item.transform, _dragEffect, _currentIndex, null);
            _currentIndex++;
            SetMove(_itemEffect_2, item.transform, _dragEffect_2, _currentIndex, () =>
            {
                _currentRoundCount++;
                // Waits 0.2 s after the second part lands; in the final round, base handling runs
                // only after the 1 s camera move to _cameraPos completes.
                AddTimeOut(() =>
                {
                    if (_currentRoundCount == RoundCount)
                    {
                        //全部答完,镜头拉远
                        _sceneCamera.transform.DOMove(_cameraPos.position, 1).SetLink(_sceneCamera.gameObject)
                            .OnComplete(() => { base.OnAnswerRight(item); });
                    }
                    else
                    {
                        base.OnAnswerRight(item);
                    }
                }, 0.2f);
            });
            _currentIndex++;
        }

        private List<Transform> _parts = new List<Transform>();
        private List<Transform> _rightPos = new List<Transform>();
        private List<Transform> _effectPos = new List<Transform>();
        private Transform _itemEffect;
        private Transform _itemEffect_2;
        private int _currentIndex = 0;
        public new const string NAME = "HsLuBan0203Block";
        private Camera _sceneCamera;
        private Transform _root;
        private Transform _rightPosRoot;
        private Transform _cameraPos;
        private GameObject _dragEffect;
        private GameObject _dragEffect_2;

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = this.FindObjectInGame<Camera>("Camera");
            _root = this.FindObjectInGame<Transform>("房子部件/散落部件");
            _rightPosRoot = this.FindObjectInGame<Transform>("房子部件/组装完成");
            _cameraPos = this.FindObjectInGame<Transform>("CameraEndPoint");
            _dragEffect = FindObjectInGame("物件拖尾1");
            _dragEffect_2 = FindObjectInGame("物件拖尾2");

            // Each part's first child is its effect anchor, and _rightPos is matched to the parts
            // by index, so both roots must list their children in the same order.
            foreach (Transform tran in _root)
            {
                _parts.Add(tran);
                _effectPos.Add(tran.GetChild(0));
            }

            foreach (Transform tran in _rightPosRoot)
            {
                _rightPos.Add(tran);
            }
        }
        
         private void SetMove(Transform moveEffect, Transform itemTrans,GameObject dragEffect,int index,System.Action action)
        {
            moveEffect.position = itemTrans.position;
            // Deactivating and then activating the effect in the same frame re-runs its enable at
            // the item's position.
            moveEffect.gameObject.SetActive(false);
            moveEffect.gameObject.SetActive(true);
            moveEffect.DOMove(OnSetPos(_effectPos[index].position, _sceneCamera),1).SetLink(moveEffect.gameObject).OnComplete(() =>
            {
                Sound.PlayAsync("historystory.seg/audio/sound/hdty0000017.ogg", Token);
                dragEffect.transform.position = _effectPos[index].position;
                dragEffect.SetActive(false);
                dragEffect.SetActive(true);
                // Layer 2 is Unity's built-in Ignore Raycast layer; the part stays on it while
                // moving and returns to Default (0) when it lands.
                _parts[index].gameObject.SetLayer(2,true);
                // After a 1 s delay, the anchor pulses to 1.1 and back in two 0.07 s yoyo loops.
                _effectPos[index].DOScale(1.1f, 0.07f).SetDelay(1).SetLoops(2, LoopType.Yoyo).SetLink(_effectPos[index].gameObject);
                _parts[index].DOScale(_rightPos[index].lossyScale, 1).SetLink(_parts[index].gameObject);
                _parts[index].DORotateQuaternion(_rightPos[index].rotation, 1).SetLink(_parts[index].gameObject);
                // OnUpdate keeps the trail on the moving anchor for the whole 1 s move.
                _parts[index].DOMove(_rightPos[index].position,1).SetLink(_parts[index].gameObject).OnUpdate(()=>
                {
                    dragEffect.transform.position = _effectPos[index].position;
                }).OnComplete(() =>
                {
                    _parts[index].gameObject.SetLayer(0,true);
                    action?.Invoke();
                });
            });
        }
    }
}
