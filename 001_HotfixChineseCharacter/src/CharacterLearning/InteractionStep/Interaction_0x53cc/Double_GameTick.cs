/*
 * Runs a two-round shoe-picking mini game. GetReady awaits loading of the character effect, then
 * Init builds the shoe cabinet and insect widgets and plays an intro on timed delays. Only at the
 * end of that intro does it give CheckGameState to the cabinet as its callback. Each callback adds
 * to a click counter, which is checked against the threshold for the current round in targetNums.
 * Both widgets get the round index _progressNum through their Init calls. After the second round
 * the insect talks, hides itself, and GameFinish runs.
 */
using UnityEngine;
using Cysharp.Threading.Tasks;
using System.Collections.Generic;
using System;
using DG.Tweening;
using XPI;
using static XPI.Res;
using static XPI.Log;
using System.Security.AccessControl;
using App.Main;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x53cc
{
    public class Double_GameTick : GameTickBase
    {
        /// <summary>
        /// Resolved in InitFinder and shown through EffectManager only when play moves from round 0
        /// to round 1.
        /// </summary>
        public GameObject ChangeInsectEffect { get; private set; }
        public InsectController_040 insectCtrl;
        public ShoeCabinetController_040 shoeCabinetCtrl;
        private int _progressNum;
        /// <summary>
        /// These are cumulative thresholds, because _clickCorrectNum is never reset between rounds:
        /// round 0 ends on the 3rd callback and round 1 on the 7th, which is 4 more callbacks.
        /// </summary>
        public int[] targetNums = new int[2] { 3, 7 };
        private int _clickCorrectNum;
        private GameObject _characterEffect;
        private string _character;


        /// <summary>
        /// This is async void, so callers cannot await it. SuppressCancellationThrow turns
        /// cancellation of the load into a result instead of an exception, so the IsDisposed check
        /// still runs and Init is skipped if the widget was disposed while loading.
        /// </summary>
        public async void GetReady(string character, Action finishCallBack)
        {
            await LoadCharacterEffect(character).SuppressCancellationThrow();
            if (IsDisposed)
            {
                return;
            }
            Init(finishCallBack);
        }
        /// <summary>
        /// This depends on LoadCharacterEffect having already set _characterEffect and _character,
        /// because both are passed straight to SetCharacter.
        /// </summary>
        public override void Init(Action finishCallBack)
        {
            base.Init(finishCallBack);
            shoeCabinetCtrl = AddWidget<ShoeCabinetController_040>(transform.Find("鞋柜"));
            shoeCabinetCtrl.SetCharacter(_characterEffect, _character);
            insectCtrl = AddWidget<InsectController_040>(transform.Find("昆虫s"));
            insectCtrl.Init(_progressNum);
            insectCtrl.PlayTalk();
            shoeCabinetCtrl.MoveCabinet();
            // Intro timeline: wait 0.9 s, play the voice, wait for its length, turn the insect and
            // set it idle, then after 0.3 s more open the cabinet. Shoe callbacks can only reach
            // CheckGameState after this chain has finished.
            ChineseCharacterUtility.Invoke(RefSObject, 0.9f, delegate ()
            {
                ChineseCharacterUtility.Invoke(RefSObject, Audio.Voice.Play("z_0x53cc.seg/audio/voice/vxzshuang001.ogg").Length, delegate
                {
                    insectCtrl.RotateInsect();
                    insectCtrl.PlayIdle();
                    ChineseCharacterUtility.Invoke(RefSObject, 0.3f, delegate
                    {
                        shoeCabinetCtrl.Init(_progressNum, CheckGameState);
                    });
                });


            });


        }
        /// <summary>
        /// The character node is looked up before the async load, so it is set even if the load
        /// fails. The load uses Token, so it is tied to this widget's cancellation.
        /// </summary>
        private async UniTask LoadCharacterEffect(string character)
        {
            _character = character;
            _characterEffect = transform.parent.Find("字特效").gameObject;
            IRes<GameObject> prefab = await AppCore.Res.LoadAsync<GameObject>("_segment#interaction/prefab/charactereffect.prefab", Token, ReleasePolicy.Tutorial);
            if (prefab != null && prefab.Result != null)
            {
                GameObject prefabObj = UnityEngine.Object.Instantiate(prefab.Result, _characterEffect.transform);
                ChineseCharacterUtility.ChangeLayer(prefabObj.transform, 12);
                CharacterEffectWidget characterEffectWidget = AddWidget<CharacterEffectWidget>(prefabObj.transform);
                characterEffectWidget.GetCharacterEffect(character, CharacterEffectType.少位移字);
                characterEffectWidget.SetFaceColor(ColorType.橙色);
                characterEffectWidget.SetOutLineColor(Color.white);
                // The node stays inactive after setup. The shoe cabinet receives it through
                // SetCharacter.
                _characterEffect.SetActive(false);
            }
        }



        private void CheckGameState(List<ShoeController_040> transList)
        {

            _clickCorrectNum++;
            // Example: in round 1 (threshold 7), the 6th callback gives isWrong true and the 7th
            // gives false. TakeShoes receives this flag along with two callbacks.
            bool isWrong = !(_clickCorrectNum == targetNums[_progressNum]);
            insectCtrl.TakeShoes(isWrong, transList, () =>
            {
                shoeCabinetCtrl.SetAllShoesBox(true);
            }, () =>
            {
                
                // The TV button and guidance are stopped before the happy animation, so no input
                // is taken during the round transition.
                shoeCabinetCtrl.UnBindTvButton();
                shoeCabinetCtrl.StopGuidance();
                insectCtrl.PlayHappy(() =>
                {
                    _progressNum++;
                    // After round 1 finishes the index becomes 2. The early return keeps that
                    // index from being used with targetNums, which has only two entries.
                    if (_progressNum == 2)
                    {
                        insectCtrl.PlayTalk();
                        ChineseCharacterUtility.Invoke(RefSObject, Audio.Voice.Play("z_0x53cc.seg/audio/voice/vxzshuang004.ogg").Length, delegate
                        {
                            insectCtrl.PlayIdle();
                            ChineseCharacterUtility.Invoke(RefSObject, 1.2f, delegate
                            {
                                insectCtrl.SetDis();
                                GameFinish();
                            });
                        });
                        return;
                    }
                    // Sets up round 1: shows the transform effect, re-inits the insect with the
                    // new index, and reopens the cabinet with the same callback once the voice
                    // ends.
                    EffectManager.ShowHolders(ChangeInsectEffect.name, ChangeInsectEffect);
                    insectCtrl.Init(_progressNum);
                    insectCtrl.PlayTalk();
                    ChineseCharacterUtility.Invoke(RefSObject, Audio.Voice.Play("z_0x53cc.seg/audio/voice/vxzshuang009.ogg").Length, delegate
                    {
                        insectCtrl.PlayIdle();
                        shoeCabinetCtrl.Init(_progressNum, CheckGameState);
                    });

                });
            });


        }




        /// <summary>
        /// Protected; instances are created through AddWidget.
        /// </summary>
        protected Double_GameTick(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            ChangeInsectEffect = BaseView.FindObject("昆虫s/蜻蜓变身特效", transform);
        }
    }
}
