/*
 * Runs the bubble mini-game. Each right answer sends an effect from the chosen item to the bubble,
 * then shakes the camera and the bubble. On the last round the bubble bursts, the character inside
 * drops out and turns around, the bubble shrinks away and the camera glides to its end point. Only
 * after all of that does the base right-answer handling run. InitGameData works on `_bubble`, so
 * it relies on FindGameObject having filled the fields first.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.History{
    public class HsHouYi0505Block : HsGameBaseBlock {

        /// <summary>
        /// Burst effect instance, loaded asynchronously. It stays null if the load fails or has not
        /// finished yet, which is why the final round checks it before use.
        /// </summary>
        private GameObject _paoEffect;
        /// <summary>
        /// Kept so the next right answer can stop a shake that is still running before a new one
        /// starts.
        /// </summary>
        private Tweener _shakeCameraTweener;
        
        public const string NAME = "HsHouYi0505Block";

        private Camera _sceneCamera;
        
        //摄像机结束位置
        private Transform _cameraEndPoint;

        private Transform _bubble; //泡泡

        /// <summary>
        /// Sits under the bubble in the scene. At the end it is reparented out, so it does not
        /// shrink to zero along with the bubble.
        /// </summary>
        private Animator _lixiaAnim;
        
        
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = "hscharacterhouyi.seg/effect/魔法特效_后羿/魔法特效_后羿.prefab";
            // Only one effect instance is requested, and OnAnswerRight only ever uses index 0.
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            //气泡漂浮动画
            var bubbleBlock = AddWidget<FlowEffectControllerWidget>(_bubble);
            bubbleBlock.duration = 4f;
            bubbleBlock.rotationAmountX = 0;
            bubbleBlock.rotationAmountY = 0;
            // Only the Z rotation amount is nonzero, so the bubble floats with a single-axis sway
            // while it drifts.
            bubbleBlock.rotationAmountZ = 15;
            bubbleBlock.moveAmount = 0.45f;
            bubbleBlock.NewSequence(true, false);
            
            // Fire-and-forget. If the prefab arrives after the last answer, the ending simply
            // plays without the burst effect.
            LoadRainEffect();
        }

        private async void LoadRainEffect()
        {
            var res = await AppCore.Res.LoadAsync<GameObject>("hscharacterhouyi.seg/effect/气泡破裂/气泡破裂.prefab", Token);
            // The block may have been torn down during the await. Returning here avoids
            // instantiating under a destroyed UI.
            if(Destroyed)
                return;
            if (res != null && res.Result!=null)
            {
                _paoEffect = GameObject.Instantiate(res.Result, _uiProfile.uiObj.transform);
                // Kept hidden until the final round.
                _paoEffect.SetActive(false);
            }
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        //  动画开始
        //1、放下道具，特效飞向气泡
        //2、摄像机晃动，气泡晃动
        //3、最后一回合：气泡破了，立夏落下，回头
        //   音效气泡破了
        //4、立夏高兴，摄像机移到结束位置
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            // The target for the flying effect is derived from the bubble's position and the scene
            // camera through OnSetPos.
            var targetPos = OnSetPos(_bubble.position, _sceneCamera);
            Audio.Sound.PlayAsync("hscharacterhouyi.seg/audio/sound/hy0505001.ogg", Token);
            
            //杀死摄像机晃动动画
            if (_shakeCameraTweener != null && _shakeCameraTweener.IsActive() && _shakeCameraTweener.IsPlaying())
            {
                _shakeCameraTweener.Kill();
            }

            _itemEffectTrans[0].position = item.transform.position;
            // Switching the object off and then on restarts its effect from the beginning, even if
            // an earlier flight left it active.
            _itemEffectTrans[0].gameObject.SetActive(false);
            _itemEffectTrans[0].gameObject.SetActive(true);
            // SetLink ties the tween to the object, so destroying the object also kills the tween.
            _itemEffectTrans[0].transform.DOMove(targetPos, 1).SetLink(_itemEffectTrans[0].gameObject).OnComplete(() =>
            {
                _shakeCameraTweener = _sceneCamera.transform.DOShakePosition(0.5f, strength:0.03f, vibrato:50).SetLink(_sceneCamera.gameObject);
                _bubble.DOShakeScale(0.5f,new Vector3(1.5f,1.5f,1.5f),vibrato:8).SetLink(_bubble.gameObject);
                //回合结束
                _currentRoundCount++;
                if (_currentRoundCount >= RoundCount)
                {
                    AddTimeOut((() => {
                        
                        // Stops the running shake-scale so it cannot fight the shrink-to-zero
                        // tween below.
                        _bubble.DOKill();
                        if (_paoEffect != null)
                        {
                            _paoEffect.SetActive(false);
                            // Off then on restarts the burst even if it has played before.
                            _paoEffect.SetActive(true);
                        }
                        //气泡爆炸后→气泡消失
                        _lixiaAnim.transform.SetParent(_view.GamePrefab.transform);
                        //气泡爆炸后→Lixia降落
                        _lixiaAnim.transform.DOMoveY(0, 0.5f).SetEase(Ease.OutQuad).SetLink(_lixiaAnim.gameObject);
                        _lixiaAnim.transform.DOLocalRotate(Vector3.up * -180, 0.5f).SetLink(_lixiaAnim.gameObject);
                        //气泡爆炸后→音效
                        Audio.Sound.PlayAsync("hscharacterhouyi.seg/audio/sound/hy0503002.ogg", Token);
                        // The base handling waits for this 0.3 s shrink and then the 1 s camera
                        // move, so the round ends only after every animation is finished.
                        _bubble.DOScale(Vector3.zero,0.3f).SetEase(Ease.InBack).SetLink(_bubble.gameObject).OnComplete((() =>
                        {
                            //气泡消失后→立夏高兴
                            _lixiaAnim.SetTrigger("Happy");
                        
                            //气泡消失后→摄像机拉到结束位置
                            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject).OnComplete((() =>
                            {
                                //所有动画播完再结束
                                base.OnAnswerRight(item);
                            }));
                            
                        }));


                    }), 0.25f);
                }
                else
                {
                    // Non-final rounds hand over after 0.5 s, which matches the length of the
                    // shakes.
                    AddTimeOut((() => { base.OnAnswerRight(item); }), 0.5f);
                }

            });
        }

        public HsHouYi0505Block()
        {
           
            
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("cep");
            _bubble = FindObjectInGame<Transform>("新汉字-精灵训练3道具-气泡");
            _lixiaAnim = FindObjectInGame<Animator>("新汉字-精灵训练3道具-气泡/立夏_NOani_0 (1)");
           
        }
    }
    
}
