/*
 * This mediator runs the snowfield combat scene. AddWidget loads the scene's audio and two
 * prefabs, then creates the boss ship and option panel widgets, checking Destroyed after each
 * await. Each spawn round runs a coroutine: the boss ship moves above each spawn point in turn and
 * drops an option there, with rounds alternating direction. After the last drop the ship returns,
 * TV buttons are bound, and the think box appears. A wrong click makes the ship raise its hand,
 * the chosen item morph and charge at the player, and the ship attack; after that the options are
 * spawned again.
 */
using System.Collections;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.R.Main;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.StoryCombat {
    /// <summary>
    /// 雪地场景中介者
    /// </summary>
    public class StoryCombatSnowfieldSceneMediator : StoryCombatBaseMediator {
        public new const string NAME = "StoryCombatSnowfieldSceneMediator";

        readonly StoryCombatSnowfieldSceneView _view;
        readonly SScene _sscene;

        /// <summary>
        /// Flipped every round. The first round runs from the last spawn point down, and the next
        /// runs from the first point up.
        /// </summary>
        bool _isSpawnFromRight = false;

        /// <summary> 构造函数 </summary>
        public StoryCombatSnowfieldSceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent) {
            _view = viewComponent as StoryCombatSnowfieldSceneView;
            _sscene = scene;
        }

        protected override async UniTask AddWidget() {
            await base.AddWidget().SuppressCancellationThrow();
            // The mediator may be torn down while loading, so each await is followed by this
            // check.
            if (Destroyed)
                return;
            _storyCombatProxy.SceneType = SceneType.Snowfield;
            // 加载所有的预制件和声音
            LoadAllAudioClip(GetAllAudioAddress());
            // The cancel flags are not read; a null prefab simply means that widget is not
            // created.
            var (bossShipCanceled, bossShipPrefab) = await LoadPrefab("storycombatsnowfield.seg/prefab/bossshipsnowfield.prefab").SuppressCancellationThrow();
            if (Destroyed)
                return;
            var (optionCanceled, optionPrefab) = await LoadPrefab("storycombatsnowfield.seg/prefab/snowfieldoption.prefab").SuppressCancellationThrow();
            if (Destroyed)
                return;
            if (bossShipPrefab != null)
                _bossShipWidget = AddWidget<BossShipSnowfieldWidget>(bossShipPrefab.transform);
            if (optionPrefab != null)
                _optionWidget = AddWidget<SnowfieldOptionWidget>(optionPrefab.transform);
        }

        List<string> GetAllAudioAddress() {
            var list = new List<string>();
            list.AddRange(R.Main.StoryCombat.storycombatsnowfield_seg.audio.sound.all);
            return list;
        }

        protected override void DoSpawnOptionAnimation() {
            base.DoSpawnOptionAnimation();
            // Does nothing when there is no current scene. The coroutine is registered against
            // _refSObject.
            ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject, DoSpawnOptionAnimationCor());
        }

        IEnumerator DoSpawnOptionAnimationCor() {
            var word = _storyCombatProxy.GetCurrentWord();
            var optionCtrl = _optionWidget as SnowfieldOptionWidget;
            var bossShipCtrl = _bossShipWidget as BossShipSnowfieldWidget;
            // 计算需要生成的选项数量
            var count = 0;
            // 单右键
            if (_isRightClick) {
                count = GetOptionLength();
                var errorWords = GetErrorWords(word, count);
                _rightOptionWidget = optionCtrl.SetOptionCharacter(count, word, errorWords);
            }
            // 非右键数量从已有的数据生成
            else {
                count = optionCtrl.GetUseOptionWidgetCount();
            }
            // 设置选项面板显示的字
            optionCtrl.SetCharacter(word);
            var spawnPoints = optionCtrl.GetSpawnPoints(count);
            var bossShipTf = bossShipCtrl.transform;
            // Restored once all options have dropped.
            var oriPos = bossShipCtrl.transform.position;
            if (_isSpawnFromRight)
            {
                _isSpawnFromRight = false;
                // 从左
                for (int i = 0; i < spawnPoints.Length; i++)
                {
                    var widget = optionCtrl.GetOptionItemWidget(i);
                    Vector3 point;
                    if (_isRightClick) {
                        point = spawnPoints[i];
                        widget.OriSpawnPos = point;
                    }
                    else {
                        point = widget.OriSpawnPos;
                    }
                    // Stops the previous ship move before starting the next.
                    bossShipTf.DOKill();
                    bossShipTf.DOMoveX(point.x, 0.5f).SetEase(Ease.Linear).SetLink(bossShipTf.gameObject);
                    // The 0.51 s wait is just over the 0.5 s move, so the ship has reached the
                    // point before the option spawns.
                    yield return Coro.Wait(0.51f);
                    // The spawn starts from the ship's current position; SpawnOption then moves x
                    // to the point's x.
                    optionCtrl.SpawnOption(widget as SnowfieldOptionItemWidget, bossShipTf.position, point);
                    // Each option costs 0.76 s, so four options take about 3.04 s before the ship
                    // returns.
                    yield return Coro.Wait(0.25f);
                }
            }
            else
            {
                _isSpawnFromRight = true;
                // 从右
                for (int i = spawnPoints.Length - 1; i >= 0; i--)
                {
                    var widget = optionCtrl.GetOptionItemWidget(i);
                    Vector3 point;
                    if (_isRightClick) {
                        point = spawnPoints[i];
                        widget.OriSpawnPos = point;
                    }
                    else {
                        point = widget.OriSpawnPos;
                    }
                    bossShipTf.DOKill();
                    bossShipTf.DOMoveX(point.x, 0.5f).SetEase(Ease.Linear).SetLink(bossShipTf.gameObject);
                    yield return Coro.Wait(0.51f);
                    optionCtrl.SpawnOption(widget as SnowfieldOptionItemWidget, bossShipTf.position, point);
                    yield return Coro.Wait(0.25f);
                }
            }
            bossShipTf.DOKill();
            // The ship returns over 0.5 s. TV buttons are bound at 0.25 s and the think box is
            // shown at 0.5 s.
            bossShipTf.DOMove(oriPos, 0.5f).SetEase(Ease.Linear).SetLink(bossShipTf.gameObject);
            yield return Coro.Wait(0.25f);
            optionCtrl.BindTVButton();
            yield return Coro.Wait(0.25f);
            ShowThinkBox();
        }

        protected override void ErrorClick(OptionItemWidget widget) {
            base.ErrorClick(widget);
            // Assumes the clicked item is a SnowfieldOptionItemWidget.
            DoErrorAttackAnimation(widget as SnowfieldOptionItemWidget);
        }

        /// <summary>
        /// 点错攻击的动画
        /// </summary>
        void DoErrorAttackAnimation(SnowfieldOptionItemWidget widget) {
            ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject, DoErrorAttackAnimationCor(widget));
        }

        /// <summary>
        /// Sequence: the hand goes up, then 0.8 s later the item morphs, then 0.4 s later the
        /// charge is started with a 1 s delay after its 0.2 s turn. The ship attacks at the same
        /// time, and after 2.5 s the options are spawned again.
        /// </summary>
        IEnumerator DoErrorAttackAnimationCor(SnowfieldOptionItemWidget widget) {
            var optionCtrl = _optionWidget as SnowfieldOptionWidget;
            var bossShipCtrl = _bossShipWidget as BossShipSnowfieldWidget;
            bossShipCtrl.DoUpHand();
            yield return Coro.Wait(0.8f);
            widget.DoMorph();
            yield return Coro.Wait(0.4f);
            // The player's position is taken now, and the charge ends 10 units beyond it.
            optionCtrl.DoAttack(widget, 1f, _playerWidget.transform.position);
            // Items with a positive local x make the ship Attack(false); all others make it
            // Attack(true).
            if (widget.transform.localPosition.x > 0)
                bossShipCtrl.Attack(false);
            else
                bossShipCtrl.Attack(true);
            yield return Coro.Wait(2.5f);
            DoSpawnOptionAnimation();
        }
    }
}
