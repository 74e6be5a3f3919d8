/*
 * Mediator for the grassland combat scene. After the base widgets load, it records the scene type,
 * starts loading its sound clips, then loads the boss and CocoOptionWidget prefabs and wraps each
 * in a widget. Each option round starts in DoSpawnOptionAnimation. A wrong click runs a timed
 * coroutine that moves the boss over the chosen option, attacks the player and then calls
 * DoSpawnOptionAnimation again, so rounds repeat until something else stops them.
 */
namespace Hotfix.ChineseCharacter.StoryCombat
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using UnityEngine;
    using UnityEngine.UI;
    using PureMVC.Interfaces;
    using DG.Tweening;
    using TMPro;
    using Babybus;
    using XPI;
    using ILRuntime.Redstone;
    using Cysharp.Threading.Tasks;

    /// <summary>
    /// 汉字传奇·文字对战的草原场景Mediator
    /// </summary>
    public class StoryCombatGrasslandSceneMediator : StoryCombatBaseMediator
    { 
        public new const string NAME = "StoryCombatGrasslandSceneMediator";

        private readonly StoryCombatGrasslandSceneView _view;

        private readonly SScene _sscene;

        /// <summary>
        /// 汉字传奇·文字对战的草原场景Mediator构造函数
        /// </summary>
        /// <param name="viewComponent">场景View</param>
        /// <param name="scene">场景</param>
        public StoryCombatGrasslandSceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            _view = viewComponent as StoryCombatGrasslandSceneView;
            _sscene = scene;
        }

        protected async override UniTask AddWidget()
        {
            await base.AddWidget().SuppressCancellationThrow();
            // Destroyed is checked after every await because the mediator can be torn down while a
            // load is pending; no widget is added once that happens.
            if (Destroyed)
            {
                return;
            }
            _storyCombatProxy.SceneType = SceneType.Grassland;
            // Not awaited: clip loading only starts here and may finish after the widgets exist.
            LoadAllAudioClip(GetAllAudioAddress());
            (bool success, GameObject bossObj) = await LoadPrefab("storycombatgrassland.seg/prefab/bossshipgrassland.prefab").SuppressCancellationThrow();
            if (Destroyed)
            {
                return;
            }
            (bool success1, GameObject cocoObj) = await LoadPrefab("storycombatgrassland.seg/prefab/cocooption.prefab").SuppressCancellationThrow();
            if (Destroyed)
            {
                return;
            }
            // Each widget is added only when its prefab object is non-null; otherwise the field
            // keeps its previous value.
            if (bossObj != null)
            {
                _bossShipWidget = AddWidget<BossShipGrasslandWidget>(bossObj.transform);
            }
            if (cocoObj != null)
            {
                _optionWidget = AddWidget<CocoOptionWidget>(cocoObj.transform);
            }
        }

        private List<string> GetAllAudioAddress()
        {
            List<string> list = new List<string>();
            list.AddRange(R.Main.StoryCombat.storycombatgrassland_seg.audio.sound.all);
            return list;
        }

        protected override void DoSpawnOptionAnimation()
        {
            base.DoSpawnOptionAnimation();
            string curWord = _storyCombatProxy.GetCurrentWord();
            CocoOptionWidget widget = _optionWidget as CocoOptionWidget;
            widget.SetCharacter(curWord);
            BossShipGrasslandWidget bossShipWidget = _bossShipWidget as BossShipGrasslandWidget;
            bossShipWidget.DoTossCoconutAnimation();
            int optionCount = 0;
            // After a right click a fresh option set is built from the current word plus
            // GetErrorWords fillers, and the correct option is remembered. Otherwise the options
            // already in use are respawned with their count unchanged.
            if (_isRightClick)
            {
                optionCount = GetOptionLength();
                string[] result = GetErrorWords(curWord, optionCount);
                _rightOptionWidget = widget.SetOptionCharacter(optionCount, curWord, result);
            }
            else
            {
                optionCount = widget.GetUseOptionWidgetCount();
            }
            // The callback runs when spawning finishes; it ends the toss animation and shows the
            // think box.
            widget.DoSpawnOption(optionCount, _isRightClick, () => 
            {
                bossShipWidget.HideTossCoconutAnimation();
                ShowThinkBox();
            });
        }

        protected override void ErrorClick(OptionItemWidget widget)
        {
            base.ErrorClick(widget);
            ChineseCharacterUtility.StartCor(_refSObject, AttackAnimationCor(widget as CocoOptionItemWidget));
        }

        private IEnumerator AttackAnimationCor(CocoOptionItemWidget widget)
        {
            CocoOptionWidget optionWidget = _optionWidget as CocoOptionWidget;
            BossShipGrasslandWidget bossWidget = _bossShipWidget as BossShipGrasslandWidget;
            Transform tf = widget.transform;
            // The boss moves only along x, to the clicked option's x, keeping its own y and z.
            Vector3 oriPos = bossWidget.transform.position;
            Vector3 movePos = oriPos;
            movePos.x = tf.position.x;
            bossWidget.transform.DOMove(movePos, 0.5f).SetLink(_view.gameObject);
            yield return Coro.Wait(0.5f);
            Vector3 playerPos = _playerWidget.transform.position;
            Vector3 attackPos = playerPos;
            optionWidget.ShowWarningEffect(attackPos, widget.transform.position);
            yield return Coro.Wait(0.1f);
            // The attack side comes from the option's local x: -1.5 or 0 gives hitLeft true, 2
            // gives false.
            bool hitLeft = tf.localPosition.x > 0 ? false : true;
            bossWidget.Attack(hitLeft);
            // The waits total 0.5+0.1+1.05+0.35+0.02+0.1+0.5 = 2.62 s from the click until the
            // next round spawns.
            yield return Coro.Wait(1.05f);
            attackPos.y += 0.427f;
            widget.AttackPlayer(attackPos);
            optionWidget.HideWarningEffect();
            yield return Coro.Wait(0.35f);
            widget.ShowFallGroundEffect();
            yield return Coro.Wait(0.02f);
            // The option is collapsed to zero scale once its ground effect has started, hiding it
            // until it is respawned.
            tf.localScale = Vector3.zero;
            yield return Coro.Wait(0.1f);
            bossWidget.DoOriPos();
            yield return Coro.Wait(0.5f);
            DoSpawnOptionAnimation();
        }
    }
}
