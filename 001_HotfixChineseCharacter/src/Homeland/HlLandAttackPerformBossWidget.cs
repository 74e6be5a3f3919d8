/*
 * Plays a scripted boss attack on a set of target buildings and reports the end through a
 * callback. StartPerform stores its inputs in fields and starts one of two coroutines on the
 * current scene. When isBen is true, animation events at fixed clip times call the four Throw
 * methods. Each throw flies an effect from the left or right point, alternating, to one building
 * and counts the landing in _moveCount, which the coroutine polls before it hides the boss.
 * Otherwise PlayDaiPerform applies the raining effect to four buildings on a fixed timer, and both
 * paths end by hiding the character and invoking the callback.
 */
using System.Collections;
using App.Main;
using App.Main.Effects;
using Babybus.CodingTools;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;
using XPI;
using DG.Tweening;
using System;
using Cysharp.Threading.Tasks;
using TMPro;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlLandAttackPerformBossWidget: BaseWidget
    {
        private bool _isBen;
        private Transform _floor;
        private EffectPlayer _effectPlayer;
        //目标建筑
        private HlLandBuildingWidget[] _targetBuilding;
        private System.Action _showEndCallback;
        private CoroutineID _playEffectCor;
        private GameObject _character;
        private Animator _characterAnimator;
        private Transform _leftEffectPoint;
        private Transform _rightEffectPoint;
        private Transform _effectPoint;
        /// <summary>
        /// Only the throw landing callbacks change this count, always by incrementing it, and
        /// PlayBenPerform reads it to know when enough throws have landed.
        /// </summary>
        private int _moveCount;

        public void StartPerform(bool isBen, Transform floor, EffectPlayer effectPlayer, HlLandBuildingWidget[] targetPos, System.Action showEndCallback)
        {
            _isBen = isBen;
            _floor = floor;
            _effectPlayer = effectPlayer;
            _targetBuilding = targetPos;
            _showEndCallback = showEndCallback;
            if (_isBen)
            {
                // Both branches register the coroutine with SGlobal.CurrentScene's coroutine list,
                // passing that scene as owner, and keep the returned id in _playEffectCor.
                _playEffectCor = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, PlayBenPerform());
            }
            else
            {
                _playEffectCor = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, PlayDaiPerform());
            }

        }

        //播放笨笨演出
        private IEnumerator PlayBenPerform()
        {
            //找到各种对象关联关系
            _character = BaseView.FindObject("Character", this.transform);
            _characterAnimator = BaseView.FindObject("Character/汉字@新笨笨大魔王_NOani_0", this.transform)
                .GetComponent<Animator>();
            _leftEffectPoint = BaseView.FindObject("LeftEffectPoint", this.transform).transform;
            _rightEffectPoint = BaseView.FindObject("RightEffectPoint", this.transform).transform;
            var throwEffectPoint = BaseView.FindObject("Character/汉字@新笨笨大魔王_NOani_0/pelvis/丢火球特效_氛围_精灵岛主场景_Holder", this.transform);
            EffectManager.ShowHolders(throwEffectPoint.name, throwEffectPoint);

            // The four events fire at 1.4, 1.633, 1.933 and 2.2 seconds into the same clip, about
            // 0.23 to 0.3 s apart, so the clip has to play past 2.2 s for the fourth throw to
            // start.
            _characterAnimator.AddAnimationEvent("笨笨大魔王_主场景_攻击_汉字@笨笨大魔王_大地图_开场", 1.4f, ThrowOne);
            _characterAnimator.AddAnimationEvent("笨笨大魔王_主场景_攻击_汉字@笨笨大魔王_大地图_开场", 1.6333333f, ThrowTwo);
            _characterAnimator.AddAnimationEvent("笨笨大魔王_主场景_攻击_汉字@笨笨大魔王_大地图_开场", 1.9333333f, ThrowThree);
            _characterAnimator.AddAnimationEvent("笨笨大魔王_主场景_攻击_汉字@笨笨大魔王_大地图_开场", 2.2f, ThrowFour);
            
            //显示角色
            _character.SetActive(true);
            //扔火球
            var targetMoveCount = Mathf.Min(_targetBuilding.Length, 4);
            // Each landed projectile increments _moveCount. The boss stays until each of the four
            // throws has hit its building, so a throw that never lands leaves this loop waiting.
            while (_moveCount < targetMoveCount)
            {
                yield return null;
            }
            // After the last counted landing the boss stays 1.3 s more before HideBoss, and the
            // end callback runs only after the hide.
            yield return Coro.Wait(1.3f);
            
            HideBoss();
            _showEndCallback?.Invoke();
        }

        
        //用什么特效 从哪里到哪里 到达后回调
        private void FlyEffect(Transform moveTrans, HlLandBuildingWidget targetBuilding, Action moveEndCallback)
        {
            EffectManager.ShowHolders(moveTrans.name, moveTrans.gameObject);
            // Reparenting moveTrans to this widget takes it out of its effect point, so the next
            // GetChild(0) on that point returns the following child; ThrowOne and ThrowThree
            // therefore fly two different children of the left point, and ThrowTwo and ThrowFour
            // two of the right.
            moveTrans.SetParent(transform);
            // The same 0.33 s drives both the scale tween and the curve flight, so the effect
            // reaches full size as it arrives.
            var moveTime = 0.33f;
            moveTrans.localScale = Vector3.one * 0.35f;
            // SetLink ties the DOTween scale tween to the effect's GameObject, so the tween is
            // killed if that object is destroyed mid-flight.
            moveTrans.DOScale(1.0f, moveTime)
                .SetLink(moveTrans.gameObject);
            moveTrans.gameObject.SetActive(true);
            
            //生成特效移动
            CurveMover.Move(moveTrans.gameObject, targetBuilding.GetBuildingHitPos(_isBen), moveTime, 
                () =>
                {
                    // On arrival the Eff_01 child of the cloned effect is hidden first, and only
                    // then does the caller's callback count the landing and start the building
                    // effect.
                    BaseView.FindObject("丢火球特效(Clone)/Eff_01", moveTrans).SetActive(false);
                    moveEndCallback?.Invoke();
                },0.5f);
        }

        private void ThrowOne()
        {
            // Only the first throw plays a sound, once for the whole volley; the other three only
            // log.
            Audio.Sound.Play("homelandmainland.seg/audio/sound/sfxcgjld03056.ogg");
            Log.Info("扔第1个");
            // Throw order is left child to building 0, right to 1, left to 2 and right to 3.
            var moveTrans = _leftEffectPoint.GetChild(0);
            var targetBuilding = _targetBuilding[0];
            FlyEffect(moveTrans, targetBuilding, () =>
            {
                Log.Info("扔第1个 完成");
                // Incrementing inside the landing callback, not when the throw starts, is what
                // keeps PlayBenPerform waiting until the effect has actually reached the building.
                _moveCount++;
                if (_isBen)
                {
                    _targetBuilding[0].ShowBurningEffect(0.5f);
                }
                else
                {
                    _targetBuilding[0].ShowRainingEffect(_effectPlayer,_floor,0.5f);
                }
            });
           
        }

        private void ThrowTwo()
        {
            Log.Info("扔第2个");
            var moveTrans = _rightEffectPoint.GetChild(0);
            var targetBuilding = _targetBuilding[1];
            FlyEffect(moveTrans, targetBuilding, () =>
            {
                Log.Info("扔第2个 完成");
                _moveCount++;
                if (_isBen)
                {
                    _targetBuilding[1].ShowBurningEffect(0.5f);
                }
                else
                {
                    _targetBuilding[1].ShowRainingEffect(_effectPlayer,_floor,0.5f);
                }
            });
        }

        private void ThrowThree()
        {
            Log.Info("扔第3个");
            var moveTrans = _leftEffectPoint.GetChild(0);
            var targetBuilding = _targetBuilding[2];
            FlyEffect(moveTrans, targetBuilding, () =>
            {
                Log.Info("扔第3个 完成");
                _moveCount++;
                if (_isBen)
                {
                    _targetBuilding[2].ShowBurningEffect(0.5f);
                }
                else
                {
                    _targetBuilding[2].ShowRainingEffect(_effectPlayer,_floor,0.5f);
                }
            });
        }

        private void ThrowFour()
        {
            Log.Info("扔第4个");
            var moveTrans = _rightEffectPoint.GetChild(0);
            var targetBuilding = _targetBuilding[3];
            FlyEffect(moveTrans, targetBuilding, () =>
            {
                Log.Info("扔第4个 完成");
                _moveCount++;
                if (_isBen)
                {
                    _targetBuilding[3].ShowBurningEffect(0.5f);
                }
                else
                {
                    _targetBuilding[3].ShowRainingEffect(_effectPlayer,_floor,0.5f);
                }
            });
        }

        private IEnumerator PlayDaiPerform()
        {
            //打开角色
            _character = BaseView.FindObject("Character", this.transform);
            _character.SetActive(true);
            // No animation events are used here: fixed waits place the hits on buildings 0 to 3 at
            // about 2.067, 2.4, 2.867 and 3.333 s after the coroutine starts.
            var buildingIndex = 0;
            //开始演出
            yield return Coro.Wait(1.5666667f);
            Audio.Sound.Play("homelandmainland.seg/audio/sound/sfxcgjld03057.ogg");
            yield return Coro.Wait(0.5f);
            _targetBuilding[buildingIndex].ShowRainingEffect( _effectPlayer,_floor,0.5f);
            buildingIndex++;
            
            yield return Coro.Wait(1.0f/3);
            _targetBuilding[buildingIndex].ShowRainingEffect( _effectPlayer,_floor,0.5f);
            buildingIndex++;
            
            yield return Coro.Wait(0.4666667f);
            _targetBuilding[buildingIndex].ShowRainingEffect( _effectPlayer,_floor,0.5f);
            buildingIndex++;

            yield return Coro.Wait(0.4666667f);
            _targetBuilding[buildingIndex].ShowRainingEffect( _effectPlayer,_floor,0.5f);
            buildingIndex++;
            
            // The holder is found under this widget's Character child, and its four named effect
            // objects are then passed to Object.Destroy.
            var charWaterObject = BaseView.FindObject("Character/汉字@呆呆大魔王_NOani_0/水球特效_Holder_Left (1)", this.transform);
            for (int i = 0; i < 4; i++)
            {
                UnityEngine.Object.Destroy(BaseView.FindObject("水球特效", charWaterObject.transform));
                UnityEngine.Object.Destroy(BaseView.FindObject("水球特效 (1)", charWaterObject.transform));
                UnityEngine.Object.Destroy(BaseView.FindObject("水球特效 (2)", charWaterObject.transform));
                UnityEngine.Object.Destroy(BaseView.FindObject("水球特效 (3)", charWaterObject.transform));
            }
            
            // The two waits add up to about 1.33 s between the fourth hit and hiding the boss.
            yield return Coro.Wait(1.0f / 3f);
            yield return Coro.Wait(1);
            HideBoss();
            _showEndCallback?.Invoke();
        }

        private void HideBoss()
        {
            // _character is assigned at the start of both perform coroutines, so HideBoss relies
            // on one of them having run first.
            _character.SetActive(false);
        }
        
        protected HlLandAttackPerformBossWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
