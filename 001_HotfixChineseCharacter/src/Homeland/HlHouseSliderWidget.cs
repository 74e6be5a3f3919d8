/*
 * Runs the slide furniture in the homeland scene. If the widget is still alive and unlocked after
 * the base init, InitFurniture registers it with HouseProxy and shows two effect holders.
 * SetNormalState looks up the sit check area, the landing point and the Animator on the slide
 * node. PutSprite parents a sprite to that node, while PutBall hands the node to the ball widget.
 * Each then starts a coroutine that restarts the effects, plays the slide, releases the rider and
 * brings the sit check area back. Both puts depend on the references that SetNormalState finds.
 */
using System.Collections;
using System.Collections.Generic;
using App.Main;
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRSCoroutine = ILRuntime.Redstone.ILRSCoroutine;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
        public class HlHouseSliderWidget : HlHouseFurnitureBaseWidget
        {
                private HlHouseSpriteWidget _currentSprite;
                private GameObject _sitCheckGameObject;
                private Transform _fallPoint;
                private Animator _sliderAnima;
                /// <summary>
                /// Overwritten each time PutSprite or PutBall starts a slide.
                /// </summary>
                private ILRSCoroutine.CoroutineID _currentSliderCor;

                /// <summary>
                /// Both effects are found only for unlocked furniture; the slide coroutines
                /// deactivate and reactivate them to restart them.
                /// </summary>
                private GameObject _priteSlideEffect_huti;
                private GameObject _spriteSlideEffect;

                protected HlHouseSliderWidget(Transform transform) : base(transform)
                {
                }

                public override async UniTask InitFurniture(List<string> newShowUnlockTool, List<string> unlockTool)
                {
                        // The tag is found and made interactive before the base init, whether or
                        // not the furniture turns out to be locked.
                        _tag = BaseView.FindObject("标签", transform);
                        AddTagInteractive();

                        // SuppressCancellationThrow turns cancellation into a result instead of an
                        // exception, so the IsDisposed check below decides whether to go on.
                        await base.InitFurniture(newShowUnlockTool, unlockTool).SuppressCancellationThrow();
                        
                        if (!IsDisposed)
                        {
                                if (!_isLock)
                                {
                                        HouseProxy.AddToolMissionFurniture(this);
                                        //需要支持点击进入
                                        _checkBoxCollider = BaseView.FindObject("正常/检测区/坐检测区_玩耍区_家具_滑滑梯", transform).GetComponent<BoxCollider>();
                                        _spriteSlideEffect = BaseView.FindObject("正常/玩耍区_家具_滑滑梯|精灵点位/滑动节点/SpriteSlideEffect_Holder", transform);
                                        App.Main.EffectManager.ShowHolders(_spriteSlideEffect.name, _spriteSlideEffect);
                                        _priteSlideEffect_huti = BaseView.FindObject("正常/汉字主版本-精灵之家-种植区-滑滑梯/SpriteSlideEffect_huti_Holder", transform);
                                        App.Main.EffectManager.ShowHolders(_priteSlideEffect_huti.name, _priteSlideEffect_huti);
                                        HouseProxy.sliderWidget = this;
                                }
                        }
                        
                }
                
                public override void SetIsCanInteractive(bool isCanInteractive)
                {
                        base.SetIsCanInteractive(isCanInteractive);
                        // Before SetNormalState has found the sit check area, only the base call
                        // has any effect.
                        if (_sitCheckGameObject != null)
                        {
                                _sitCheckGameObject.SetActive(isCanInteractive);
                        }
                }
                
                
                public override async UniTask SetNormalState()
                {
                        // Lookups happen only when IsNeedInitNormal allows; otherwise the earlier
                        // references are kept.
                        if (IsNeedInitNormal())
                        {
                                _sitCheckGameObject =  BaseView.FindObject("正常/检测区/坐检测区_玩耍区_家具_滑滑梯", transform);
                                _sitCheckGameObject.SetActive(true);
                                _fallPoint = BaseView.FindObject("正常/玩耍区_家具_滑滑梯_落地点位", transform).transform;
                                _sliderAnima = BaseView.FindObject("正常/玩耍区_家具_滑滑梯|精灵点位/滑动节点", transform).GetComponent<Animator>();
                        }

                        await base.SetNormalState().SuppressCancellationThrow();
                }

                
                /// <summary>
                /// The slide node is reset to its local identity before the sprite is parented and
                /// zeroed on it, so each slide starts from the node's rest pose. The sit check area
                /// stays hidden until PlaySlider ends.
                /// </summary>
                public override void PutSprite(HlHouseSpriteWidget sprite, int posState)
                {
                        base.PutSprite(sprite, posState);
                        ReadToolName();
                        
                        _sitCheckGameObject.SetActive(false);
                        _currentSprite = sprite;
                        _currentSprite.ShowShadow();
                        _sliderAnima.transform.LocalIdentity();
                        _currentSprite.transform.SetParent(_sliderAnima.transform);
                        _currentSprite.transform.LocalIdentity();
                        _currentSliderCor = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, PlaySlider());
                }

                private IEnumerator PlaySlider()
                {
                        // Turning each effect off and then on restarts it even if it is still
                        // active from an earlier slide.
                        _priteSlideEffect_huti.SetActive(false);
                        _priteSlideEffect_huti.SetActive(true);
                        _spriteSlideEffect.SetActive(false);
                        _spriteSlideEffect.SetActive(true);
                        
                        Facade.SendNotification("hlhousespritecmds_move_sprite_by_force_judge_limit", new Vector2(42f, 44f));
                        Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01090.ogg");
                        // The Animator runs only during a slide and is disabled again at the end.
                        _sliderAnima.enabled = true;
                        _sliderAnima.Play("", 0, 0);
                        // The sprite slides for 1.883 s, then idles; 0.8 s later it leaves at the
                        // landing point, about 2.68 s in all.
                        yield return Coro.Wait(1.883f);
                        _currentSprite.PlayIdle();
                        yield return Coro.Wait(0.8f);
                        _currentSprite.ExitSitState(_fallPoint.transform.position);
                        _sliderAnima.enabled = false;
                        _sitCheckGameObject.SetActive(true);
                }

                /// <summary>
                /// Needs HouseProxy.ballWidget to be set. Unlike the sprite path, the ball is
                /// released through ExitSlider after a single 2.5 s wait.
                /// </summary>
                public void PutBall()
                {
                        _sliderAnima.transform.LocalIdentity();
                        HouseProxy.ballWidget.PutSlider(_sliderAnima.transform);
                        _sitCheckGameObject.SetActive(false);
                        _currentSliderCor = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, PlayBallSlider());
                }

                private IEnumerator PlayBallSlider()
                {
                        _priteSlideEffect_huti.SetActive(false);
                        _priteSlideEffect_huti.SetActive(true);
                        _spriteSlideEffect.SetActive(false);
                        _spriteSlideEffect.SetActive(true);
                        
                        Facade.SendNotification("hlhousespritecmds_move_sprite_by_force_judge_limit", new Vector2(42f, 44f));
                        Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01090.ogg");
                        _sliderAnima.enabled = true;
                        _sliderAnima.Play("", 0, 0);
                        yield return Coro.Wait(2.5f);
                        HouseProxy.ballWidget.ExitSlider();
                        _sliderAnima.enabled = false;
                        _sitCheckGameObject.SetActive(true);
                }

                /// <summary>
                /// Plays the new effect at the widget's position and switches to the new state 0.1
                /// s later through a scene timeout. It returns 0.6 whatever the base returns.
                /// </summary>
                public override float ShowNew()
                {
                        base.ShowNew();
                        ShowNewEffect(transform.position, 2);
                        SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
                        {
                                this.SetNewState();
                        }, 0.1f, true);
                        return 0.6f;
                }
        }
}
