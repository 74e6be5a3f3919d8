/*
 * Mediator for the desert combat scene. AddWidget loads the desert audio and the boss-ship and
 * option prefabs, and wraps the prefabs in desert widgets that the coroutines later cast back to
 * their desert types. Option spawning and the wrong-answer attack run as coroutines on the current
 * scene, keyed by _refSObject. A wrong click starts the attack sequence, and that sequence ends by
 * starting the next option spawn.
 */
using System.Collections;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.StoryCombat
{
    public class StoryCombatDesertSceneMediator : StoryCombatBaseMediator
    {
        public new const string NAME = "StoryCombatDesertSceneMediator";
        private readonly StoryCombatDesertSceneView _view;
        private readonly SScene _sscene;

        public StoryCombatDesertSceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            _view = viewComponent as StoryCombatDesertSceneView;
            _sscene = scene;
        }

        protected override async UniTask AddWidget()
        {
            // Cancellation is suppressed instead of thrown, so Destroyed is checked after this
            // await and each later one, to stop work once the mediator has been torn down.
            await base.AddWidget().SuppressCancellationThrow();

            if (Destroyed) return;
            
            _storyCombatProxy.SceneType = SceneType.Desert;
            // Audio loading is started here but not awaited.
            LoadAllAudioClip(GetAllAudioAddress());
            
            var (_, bossShipPrefab) = await LoadPrefab("storycombatdesert.seg/prefab/bossshipdesert.prefab").SuppressCancellationThrow();
            if (Destroyed) return;

            var (_, optionPrefab) = await LoadPrefab("storycombatdesert.seg/prefab/desertoption.prefab").SuppressCancellationThrow();
            if (Destroyed) return;
            // A prefab that failed to load leaves its widget unset.
            if (bossShipPrefab != null)
            {
                _bossShipWidget = AddWidget<BossShipDesertWidget>(bossShipPrefab.transform);
            }
            if (optionPrefab != null)
            {
                _optionWidget = AddWidget<DesertOptionWidget>(optionPrefab.transform);
            }
        }

        private List<string> GetAllAudioAddress()
        {
            List<string> addressList = new();
            // Takes every generated sound address for the desert segment.
            addressList.AddRange(R.Main.StoryCombat.storycombatdesert_seg.audio.sound.all);
            return addressList;
        }

        protected override void DoSpawnOptionAnimation()
        {
            base.DoSpawnOptionAnimation();
            ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject,DoSpawnOptionAnimationCor());
        }

        private IEnumerator DoSpawnOptionAnimationCor()
        {
            var character = _storyCombatProxy.GetCurrentWord();
            // Both casts assume AddWidget created the desert widgets. If it did not, they are null
            // and the first call on them throws.
            var optionWidget = _optionWidget as DesertOptionWidget;
            var bearShipControl = _bossShipWidget as BossShipDesertWidget;
            
            bearShipControl.DoUpHand();
            yield return Coro.Wait(0.8f);
            var optionLength = 0;
            
            // After a right click, a new option count, wrong words and characters are chosen.
            // Otherwise the items still in use are spawned again, and SpawnOption returns them to
            // their stored positions.
            if (_isRightClick)
            {
                optionLength = GetOptionLength();
                var error = GetErrorWords(character, optionLength);
                _rightOptionWidget = optionWidget.SetOptionCharacter(optionLength, character, error);
            }
            else
            {
                optionLength = optionWidget.GetUseOptionWidgetCount();
            }
            
            optionWidget.SetCharacter(character);
            optionWidget.SpawnOption(optionLength, _isRightClick);
            
            yield return Coro.Wait(0.5f);
            // The think box appears 0.5 s after the options start growing, which is when their 0.5
            // s scale-in ends.
            ShowThinkBox();
        }

        protected override void ErrorClick(OptionItemWidget widget)
        {
            base.ErrorClick(widget);
            DoErrorAttackAnimation(widget as DesertOptionItemWidget);
        }

        private void DoErrorAttackAnimation(DesertOptionItemWidget widget)
        {
            ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject, DoErrorAttackAnimationCor(widget));
        }

        private IEnumerator DoErrorAttackAnimationCor(DesertOptionItemWidget widget)
        {
            var optionCtrl = _optionWidget as DesertOptionWidget;
            var bossShipCtrl = _bossShipWidget as BossShipDesertWidget;
            bossShipCtrl.DoUpHand();
            yield return Coro.Wait(0.8f);
            widget.DoMorph();
            yield return Coro.Wait(0.4f);
            // The strike falls 1.2 s after DoAttack starts and is aimed at the player's position
            // at this moment. The whole attack lasts 2.21 s.
            optionCtrl.DoAttack(widget, 1.2f, _playerWidget.transform.position);
            // Which side of the boss the option sits on, by local x, picks the boss's attack
            // direction.
            if (widget.transform.localPosition.x > 0)
            {
                bossShipCtrl.Attack(false);
            }
            else
            {
                // 小朋友坐在Boss右侧
                bossShipCtrl.Attack(true);
            }
            yield return Coro.Wait(2f);
            // The next spawn starts 2 s after DoAttack was called, and SpawnOption itself follows
            // 0.8 s later inside that coroutine.
            DoSpawnOptionAnimation();
        }
    }
}
