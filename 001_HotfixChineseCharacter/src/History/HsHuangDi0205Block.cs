/*
 * Runs the cloud-clearing round: each correct answer sends a glowing effect from the item to the
 * wood, animates the wood, fires its blast at the first remaining dark cloud and removes that
 * cloud. InitGameData caches screen positions, scales and the effect's start point, sets the wood
 * shader's `_length` to 22, starts the cloud bobbing, turns on fog and starts a background sound.
 * OnAnswerRight hands the whole sequence to the CleearCloud coroutine, which calls the base
 * handler only at its end. After the last round the remaining clouds part and the background sound
 * is stopped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using TMPro;
using UnityEngine;
using Hotfix;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.History
{
    public class HsHuangDi0205Block : HsGameBaseBlock
    {
        public const string NAME = "HsHuangDi0205Block";
        
        private Transform _itemEffectTran;
        /// <summary>
        /// Filled by FindGameObject in child order; CleearCloud removes index 0 each round, so this
        /// list needs one cloud per round.
        /// </summary>
        private List<Transform> _cloudList = new List<Transform>();
        private List<Transform> _leftCloudList = new List<Transform>();
        private List<Transform> _rightCloudList = new List<Transform>();

        private Transform _wood;
        private Animator _woodAnim;
        private SkinnedMeshRenderer _woodSkinnedMesh;

        /// <summary>
        /// The wood's position in UI-camera world space, used as the target of the item effect.
        /// </summary>
        private Vector3 _woodScreenPos;
        private Vector3 _woodOriScale;
        
        private Vector3 _oriEffectPos;
        private Camera _sceneCamera;
        
        private GameObject _boomEffect;
        
        private MaterialPropertyBlock _materialBlock;

        protected override void InitData()
        {
            base.InitData();

            _itemEffectPath = "historystory.seg/effect/汉字魔法特效/汉字魔法特效.prefab";
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();

            // Maps the wood from scene-camera world space to screen, then to UI-camera world
            // space; z is forced to -50.
            _woodScreenPos = AppCore.UI.UICamera.ScreenToWorldPoint(_sceneCamera.WorldToScreenPoint(_wood.transform.position));
            _woodScreenPos.z = -50;
            _woodOriScale = _wood.localScale;

            _oriEffectPos = _boomEffect.transform.position;
            
            // One shared property block drives the wood's `_length` value without editing its
            // material asset.
            _materialBlock = new MaterialPropertyBlock();
            _materialBlock.SetFloat("_length",22);
            _woodSkinnedMesh.SetPropertyBlock(_materialBlock);

            _itemEffectTran = _itemEffectTrans[0];

            // Each cloud bobs 0.3 up and back forever over 1 to 1.5 s, starting at a random point
            // so the clouds do not move in step.
            for (int i = 0; i < _cloudList.Count; i++)
            {
                _cloudList[i].DOBlendableLocalMoveBy(Vector3.up * 0.3f, 1 + UnityEngine.Random.Range(0, 0.5f)).SetLink(_cloudList[i].gameObject)
                    .SetEase(Ease.InOutQuad)
                    .SetLoops(-1, LoopType.Yoyo)
                    .Goto(UnityEngine.Random.Range(0f, 1f), true);
            }
            
            for (int i = 0; i < _leftCloudList.Count; i++)
            {
                _leftCloudList[i].DOBlendableLocalMoveBy(Vector3.up * 0.3f, 1 + UnityEngine.Random.Range(0, 0.5f)).SetLink(_leftCloudList[i].gameObject)
                    .SetEase(Ease.InOutQuad)
                    .SetLoops(-1, LoopType.Yoyo)
                    .Goto(UnityEngine.Random.Range(0f, 1f), true);
            }
            
            for (int i = 0; i < _rightCloudList.Count; i++)
            {
                _rightCloudList[i].DOBlendableLocalMoveBy(Vector3.up * 0.3f, 1 + UnityEngine.Random.Range(0, 0.5f)).SetLink(_rightCloudList[i].gameObject)
                    .SetEase(Ease.InOutQuad)
                    .SetLoops(-1, LoopType.Yoyo)
                    .Goto(UnityEngine.Random.Range(0f, 1f), true);
            }

            // Fog is switched on through the global RenderSettings, not per camera.
            RenderSettings.fog = true;
            RenderSettings.fogColor = new Color32(56, 56, 56, 255);
            RenderSettings.fogStartDistance = 10;
            RenderSettings.fogEndDistance = 125;

            // Stopped through Audio.Sound.GetInfo on this same path after the last round.
            Audio.Sound.PlayAsync("hscharacterhuangdi.seg/audio/sound/hdhd0204003.ogg",Token, true);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            // Base handling is deferred to the end of CleearCloud, so the next round waits for the
            // whole animation.
            App.Main.EffectManager.HideHolders(_boomEffect.name,_boomEffect);
            AddCoroutine(CleearCloud(item));
        }

        private IEnumerator CleearCloud(HsGameItemBaseWidget item)
        {
            PlayItemColorEffectFlySound();
            
            // The single effect instance is reused each round, moved back to the answered item and
            // flown to the wood in 1 s.
            _itemEffectTran.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_woodScreenPos,1f).SetLink(_itemEffectTran.gameObject);

            yield return Coro.Wait(1);
            
            // A 0.1 s scale up to 1.4 times the cached scale that yoyos back once, ending at the
            // original size.
            _wood.DOScale(_woodOriScale * 1.4f, 0.1f).SetLoops(2,LoopType.Yoyo).SetLink(_wood.gameObject);
            
            yield return Coro.Wait(0.1f);
            
            // The sound is scheduled on the scene timer for 0.9 s later while the coroutine goes
            // on.
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                Audio.Sound.PlayAsync("hscharacterhuangdi.seg/audio/sound/hdhd0204001.ogg",Token);
            },0.9f, true);
            
            // Lowers `_length` from 22 to 19 over 1 s; each new round restarts from 22, so the
            // value jumps back first.
            DOTween.To(() =>
            {
                return 22f;
            }, x =>
            {
                _materialBlock.SetFloat("_length", x);
                _woodSkinnedMesh.SetPropertyBlock(_materialBlock);
            }, 19f, 1).SetLink(_wood.gameObject);
            yield return Coro.Wait(1);
            
            _woodAnim.SetTrigger("施法");

            yield return Coro.Wait(1.36f);

            _itemEffectTran.gameObject.SetActive(false);
            
            // The blast is reset to its cached start before each shot, since the previous shot
            // left it at a cloud.
            _boomEffect.transform.position = _oriEffectPos;
            App.Main.EffectManager.PlayHolders(_boomEffect.name,_boomEffect);
            _boomEffect.transform.DOMove(_cloudList[0].position, 1).SetEase(Ease.Linear).SetLink(_boomEffect.gameObject);
            
            yield return Coro.Wait(1f);
            
            Audio.Sound.PlayAsync("hscharacterhuangdi.seg/audio/sound/hdhd0204002.ogg",Token);
            
            // Killing the bobbing tween before hiding and removing the cloud makes the next round
            // aim at the next cloud in the list.
            _cloudList[0].DOKill();
            _cloudList[0].gameObject.SetActive(false);
            _cloudList.RemoveAt(0);

            yield return Coro.Wait(0.3f);
            
            _currentRoundCount++;

            // For example, with RoundCount 3, rounds one and two take this branch and the third
            // takes the parting branch.
            if (_currentRoundCount < RoundCount)
            {
                // Holds `_length` at 19 for 1 s, then runs the base handler.
                DOTween.To(() =>
                {
                    return 19f;
                }, x =>
                {
                    _materialBlock.SetFloat("_length", x);
                    _woodSkinnedMesh.SetPropertyBlock(_materialBlock);
                }, 19f, 1).SetLink(_wood.gameObject).OnComplete(() =>
                {
                    base.OnAnswerRight(item);
                });
            }
            else
            {
                // Alternates the remaining dark clouds right, left, right by 80 units; blendable
                // moves add onto the bobbing tweens instead of replacing them.
                bool isLeft = false;
                
                for (int i = 0; i < _cloudList.Count; i++)
                {
                    if (isLeft)
                    {
                        _cloudList[i].DOBlendableLocalMoveBy(Vector3.left * 80,1);
                    }
                    else
                    {
                        _cloudList[i].DOBlendableLocalMoveBy(Vector3.right * 80,1);
                    }

                    isLeft = !isLeft;
                }

                // The side clouds move 20 units outward: the left group to negative x, the right
                // group to positive x.
                for (int i = 0; i < _leftCloudList.Count; i++)
                {
                    _leftCloudList[i].DOBlendableLocalMoveBy(Vector3.right * -20,1);
                }

                for (int i = 0; i < _rightCloudList.Count; i++)
                {
                    _rightCloudList[i].DOBlendableLocalMoveBy(Vector3.right * 20,1);
                }
                
                yield return Coro.Wait(1);
                // The base handler runs only after the clouds have had 1 s to move and the
                // background sound is stopped.
                Audio.Sound.GetInfo("hscharacterhuangdi.seg/audio/sound/hdhd0204003.ogg")?.Stop();
                base.OnAnswerRight(item);
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();

            // Child order under each parent decides list order, and so which dark cloud is cleared
            // first.
            Transform parent = FindObjectInGame<Transform>("乌云");
            for (int i = 0; i < parent.childCount; i++)
            {
                _cloudList.Add(parent.GetChild(i));
            }
            
            parent = FindObjectInGame<Transform>("左边云");
            for (int i = 0; i < parent.childCount; i++)
            {
                _leftCloudList.Add(parent.GetChild(i));
            }
            
            parent = FindObjectInGame<Transform>("右边云");
            for (int i = 0; i < parent.childCount; i++)
            {
                _rightCloudList.Add(parent.GetChild(i));
            }

            _wood = FindObjectInGame<Transform>("神木");
            _woodAnim = FindObjectInGame<Animator>("神木/汉字@神木_互动_施法");
            _woodSkinnedMesh = FindObjectInGame<SkinnedMeshRenderer>("神木/汉字@神木_互动_施法/神木");
            
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            
            _boomEffect = FindObjectInGame("神木/神木发射魔法特效");
        }
    }
}
