/*
 * Runs the group of bees. Init creates targetCount bees from random prefabs and starts loading the
 * character effect they share. _beeNum counts hits and is also the index of the bee in play.
 * OneBeeToFly launches bee _beeNum, a hit raises _beeNum through BeeHitSprite, and MoveOutScreen
 * then acts on the bee just hit at _beeNum - 1. SlowDownBeeSpeed and StopGuidance address the bee
 * at _beeNum, which is the one still flying before its hit. Account flies the first three bees
 * along the ending path and then reports finish.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ILRuntime.Redstone;
using UnityEngine;
using App.Main;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5c0f
{
    public partial class BeePartController_021 : BaseWidgetWithSObject
    {
        public int targetCount;
        public List<int> speedData;
        private List<SpriteController_021> _successSpriteCtrls;
        private List<BeeController_021> _beeCtrls;
        /// <summary>
        /// Hits so far; also the index of the next bee to fly.
        /// </summary>
        private int _beeNum;
        private Action<Transform> _beeHitSpriteCallBack;
        private Action _canClickCallBack;
        private Action _finishCallBack;
        private Action _guidanceCallBack;
        public void Init(string character,Action<Transform> beeHitSpriteCallBack,Action canClickCallBack,Action finishCallBack)
        {
            _beeCtrls = new List<BeeController_021>();
            _successSpriteCtrls = new List<SpriteController_021>();
            transform = transform;
            InstanceBee();
            LoadCharacterEffect(character);
            _beeHitSpriteCallBack = beeHitSpriteCallBack;
            _canClickCallBack = canClickCallBack;
            _finishCallBack = finishCallBack;
        }

        /// <summary>
        /// The effect object is active while the prefab loads and is deactivated once the loaded
        /// instance is set up. IsDisposed is checked again after the await because the widget may
        /// be disposed during the load.
        /// </summary>
        private async void LoadCharacterEffect(string character)
        {
            AppCore.Facade.SendNotification("scenecameracmds_enable_prop_camera");
            CharacterEffect.SetActive(true);
            if (IsDisposed)
            {
                return;
            }
            var sphereRes = await AppCore.Res.LoadAsync<GameObject>("_segment#interaction/prefab/charactereffect.prefab");
            if (sphereRes != null && !IsDisposed)
            {
                GameObject temPre = UnityEngine.Object.Instantiate(sphereRes.Result, CharacterEffect.transform);
                CharacterEffectWidget effect = AddWidget<CharacterEffectWidget>(temPre.transform);
                effect.GetCharacterEffect(character,CharacterEffectType.叠字);
                effect.SetFaceColor(ColorType.红色);
                effect.SetOutLineColor(Color.white);
                CharacterEffect.SetActive(false);
            }
        }
        private void InstanceBee()
        {
            for (int i=0;i<targetCount;i++)
            {
                // Integer Random.Range excludes its upper bound, so only prefab 0 or 1 is picked;
                // BeePres needs at least two entries.
                int num = UnityEngine.Random.Range(0,2);
                GameObject temPre = UnityEngine.Object.Instantiate(BeePres[num],transform);
                BeeController_021 temCtrl = AddWidget<BeeController_021>(temPre.transform);
                // Every bee gets the same CharacterEffect object, and each hit moves it to that
                // bee.
                temCtrl.Init(CharacterEffect, BeeHitSprite, CanClick);
                _beeCtrls.Add(temCtrl);
            }
        }

        /// <summary>
        /// Forwards the click permission only while unhit bees remain, so the exit after the last
        /// hit does not re-enable clicking.
        /// </summary>
        private void CanClick()
        {
            if (_beeNum < _beeCtrls.Count)
            {
                _canClickCallBack?.Invoke();
            }
        }
        private void BeeHitSprite(Transform bee)
        {
            _beeNum ++;
            _beeHitSpriteCallBack?.Invoke(bee);
        }

        /// <summary>
        /// Bee n flies at speedData[n], so speedData needs at least targetCount entries. Once every
        /// bee has been hit, no bee moves and the callback receives true.
        /// </summary>
        public void OneBeeToFly(bool isNeedGuidance,Action<bool> isOverCallBack)
        {
            bool isOver = false;
            if (_beeNum < _beeCtrls.Count)
            {
                _beeCtrls[_beeNum].Show();
                _beeCtrls[_beeNum].Fly(speedData[_beeNum],isNeedGuidance);
            }
            else
            {
                isOver = true;
            }
            isOverCallBack?.Invoke(isOver);
        }

        public void Account()
        {
            ChineseCharacterUtility.StartCor(RefSObject,AccountShow());
        }

        /// <summary>
        /// Builds the ending path from AccountPath and drops its last point after each bee. With
        /// five points, bee 0 flies all five, bee 1 the first four and bee 2 the first three, each
        /// starting 0.2 s after the previous one. This needs at least three bees. The final wait is
        /// the voice length, but never less than 2.3 s.
        /// </summary>
        private IEnumerator AccountShow()
        {
            yield return Coro.Wait(1.5f);

            List<Vector3> pathVecs = new List<Vector3>();
            for (int i =0;i<AccountPath.Count;i++)
            {
                pathVecs.Add(AccountPath[i].position);
            }
            for (int i=0;i<3;i++)
            {
                _beeCtrls[i].MoveToScreenCenter(pathVecs.ToArray());
                pathVecs.RemoveAt(pathVecs.Count - 1);
                yield return Coro.Wait(0.2f);
            }
            float length = Audio.Voice.Play("z_0x5c0f.seg/audio/voice/vxzxiao004.ogg",false).Length;
            yield return Coro.Wait(length > 2.3f ? length : 2.3f);
            _finishCallBack?.Invoke();
        }


        public void MoveOutScreen()
        {
            _beeCtrls[_beeNum - 1]?.MoveOutScreen();
        }


        public void SlowDownBeeSpeed()
        {
            _beeCtrls[_beeNum].slowDownSpeed = true;
        }

        public void StopGuidance()
        {
            _beeCtrls[_beeNum].StopGuidance();
        }
        
    }
}
