/*
 * Runs a hail-breaking stage with its own UI profile: each answer item sits on a hailstone taken
 * by index from the UI "冰雹" container, and a right answer makes the "太一" animator cast a spell
 * whose effect flies to the hailstone and shatters it. InitGameData fixes the launch point above
 * the caster once, converted through the scene camera. BrokenIce advances the round counter after
 * the spell, then shatters every hailstone on the last round or only the answered one otherwise.
 * Shattered items get isNeedGenerate set, so their widget replays its drop-in the next time
 * ShowItem runs.
 */
using static Hotfix.AppCore;
using static Hotfix.Audio;
using DG.Tweening;
using Hotfix.ChineseCharacter.Misc;
using ILRuntime.Redstone;
using System.Collections;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsHuangDi0504Block : HsGameBaseBlock
    {
        //名称
        public const string NAME = "HsHuangDi0504Block";

        private Camera _sceneCamera;
        private GameObject _effect;
        private Vector3 _moveEndPos;
        private Animator _targetAnima;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
            _uiProfile = UIs.FrmHuangDi0504;
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            HsHuangDi0504ItemWidget widget = AddWidget<HsHuangDi0504ItemWidget>(tran);
            Items[index] = widget;

            // Child order under "冰雹" must match item order, since the item index picks the
            // hailstone.
            Transform ice = FindObjectInUI<Transform>("冰雹").GetChild(index);
            widget.SetIce(ice);
            widget.transform.position = ice.position;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // Half a unit along the caster's up axis above its pivot; every flying effect starts
            // from this point.
            _moveEndPos = OnSetPos(_targetAnima.transform.position + _targetAnima.transform.up * 0.5f, _sceneCamera);
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = ((HsHuangDi0504ItemWidget)itemBase);
            // The item is not hidden here; its hailstone is scaled to zero when the effect lands.
            AddCoroutine(BrokenIce(item));
        }

        IEnumerator BrokenIce(HsHuangDi0504ItemWidget item)
        {
            // 播放特效
            _targetAnima.SetTrigger("Attack");
            yield return Coro.Wait(0.5f);
            // 防止掉帧显示不出来
            App.Main.EffectManager.HideHolders(_effect.name, _effect.gameObject);
            App.Main.EffectManager.PlayHolders(_effect.name, _effect.gameObject);
            yield return Coro.Wait(0.8f);
            _currentRoundCount++;
            if (_currentRoundCount == RoundCount)
            {
                for (int i = 0; i < Items.Length; i++)
                {
                    // Declared inside the loop, so each closure captures its own item rather than
                    // the last one.
                    var itemTemp = (HsHuangDi0504ItemWidget)Items[i];
                    // Each hailstone starts after a random 0 to 0.5s delay, so they break out of
                    // step; the effect then flies 1s from the caster to the item.
                    AddTimeOut(() => {
                        Sound.PlayAsync("hscharacterhuangdi.seg/audio/sound/hdhd0504001.ogg", Token);
                        App.Main.EffectManager.PlayHolders(itemTemp.DragEffect.name, itemTemp.DragEffect.gameObject);
                        itemTemp.DragEffect.position = _moveEndPos;
                        itemTemp.DragEffect.DOMove(itemTemp.transform.position, 1f).SetLink(itemTemp.DragEffect.gameObject).OnComplete(() => {
                            App.Main.EffectManager.PlayHolders(itemTemp.EndEffect.name, itemTemp.EndEffect);
                            Sound.PlayAsync("hscharacterhuangdi.seg/audio/sound/hdhd0504002.ogg", Token);
                            itemTemp.Ice.localScale = Vector3.zero;
                            itemTemp.isNeedGenerate = true;
                        });
                    }, Random.Range(0f, 0.5f));
                }
                
                // 2.2s covers the longest case, a 0.5s delay plus the 1s flight, before the Happy
                // trigger and base handling.
                yield return Coro.Wait(2.2f);
                _targetAnima.SetTrigger("Happy");
                base.OnAnswerRight(item);
            }
            else
            {
                Sound.PlayAsync("hscharacterhuangdi.seg/audio/sound/hdhd0504001.ogg", Token);
                App.Main.EffectManager.PlayHolders(item.DragEffect.name, item.DragEffect.gameObject);
                item.DragEffect.position = _moveEndPos;
                item.DragEffect.DOMove(item.transform.position, 1f).SetLink(item.DragEffect.gameObject).OnComplete(delegate {
                    App.Main.EffectManager.PlayHolders(item.EndEffect.name, item.EndEffect);
                    Sound.PlayAsync("hscharacterhuangdi.seg/audio/sound/hdhd0504002.ogg", Token);
                    item.Ice.localScale = Vector3.zero;
                    item.isNeedGenerate = true;
                    // In the single-item branch base handling waits 0.5s after the shatter.
                    AddTimeOut(() => {
                        base.OnAnswerRight(item);
                    }, 0.5f);
                });
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _targetAnima = FindObjectInGame<Animator>("太一");
            _effect = FindObjectInGame("太一/太一施法");
        }
    }
}
