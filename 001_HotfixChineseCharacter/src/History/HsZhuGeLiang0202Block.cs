/*
 * Runs a sweeping game in which the chosen item's 扫把 flies to the leaf pile for the current round
 * and then hides. The scene broom is placed on that pile and plays its sweep animation, effect and
 * sound while the pile shrinks away. _currentRoundCount, shared with the base class, picks the
 * pile from _leaves and is advanced here once the broom has moved off. After the last round the
 * ground-clean effect shows half a second before the base handler runs.
 */
using System;
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using XPI;
using static XPI.Res;


namespace Hotfix.ChineseCharacter.History
{
    public class HsZhuGeLiang0202Block : HsGameBaseBlock
    {
        public const string NAME = "HsZhuGeLiang0202Block";
        GameObject _effect;
        Transform _saoBa;
        Animator _saoBaAnima;
        private Transform _leavesAll;
        private GameObject _cleanEffect;
        private Camera _sceneCamera;

        List<Transform> _leaves = new List<Transform>();

        private GameObject _itemPre;

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _effect = FindObjectInGame(
                "树叶场景/扫把/汉字@扫把_互动_清扫 (1)/saoba_00/saoba_01/saoba_02/saoba_03/saoba_04/saoba_05/saoba_06/扫地特效");
            _saoBa = FindObjectInGame<Transform>("树叶场景/扫把");
            _saoBaAnima = FindObjectInGame<Animator>("树叶场景/扫把/汉字@扫把_互动_清扫 (1)");
            _leavesAll = FindObjectInGame<Transform>("树叶场景/树叶");
            _cleanEffect = FindObjectInGame("地面干净特效");
            _sceneCamera = FindObjectInGame<Camera>("树叶场景/Camera");
            // Piles are kept in child order of 树叶; round n sweeps _leaves[n], so there must be at
            // least RoundCount children.
            foreach (Transform leaf in _leavesAll)
            {
                _leaves.Add(leaf);
            }
        }

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            MusicNames = new[]
                { MusicName.Pre_Cry_Intonation_2_Music, MusicName.Game_PreGetPrize_Rand_Main_music };
            var res = await AppCore.Res.LoadAsync<GameObject>("hscharacterzhugeliang.seg/prefab/item/扫把.prefab", Token);
            if (Destroyed)
                return;
            if (res != null && res.Result != null)
                _itemPre = res.Result;
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = this.AddWidget<HsZhuGeLiang0202ItemWidget>(tran);
            if (_itemPre != null)
            {
                var go = UnityEngine.Object.Instantiate(_itemPre, tran);
                ((HsZhuGeLiang0202ItemWidget)Items[index]).SetItem(go.transform);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            HsZhuGeLiang0202ItemWidget item = (HsZhuGeLiang0202ItemWidget)itemBase;
            item.SpecialHide();
            // Projects the pile through the scene camera to the screen, then back into the UI
            // camera's world space pushed 500 along Z, so the UI broom flies to where the pile
            // appears.
            var pos = _sceneCamera.WorldToScreenPoint(_leaves[_currentRoundCount].position);
            pos = AppCore.UI.UICamera.ScreenToWorldPoint(pos) + new Vector3(0, 0, 500);
            item.SaoBa.transform.DOMove(pos, 0.5f).SetLink(item.SaoBa.gameObject).OnComplete(
                () =>
                {
                    // The UI broom is hidden by zero scale, and the scene broom takes over at the
                    // pile.
                    item.SaoBa.localScale = Vector3.zero;
                    _saoBa.position = _leaves[_currentRoundCount].position;
                    EffectManager.PlayHolders(_effect.name, _effect);
                    _saoBaAnima.SetTrigger("扫地");
                    // The sound is started with a true flag and stopped explicitly once the pile
                    // is gone, so it lasts through the 2 s shrink.
                    Audio.Sound.PlayAsync("hscharacterzhugeliang.seg/audio/sound/zgl0202001.ogg", Token, true);
                    _leaves[_currentRoundCount].DOScale(0, 2f).SetLink(_leaves[_currentRoundCount].gameObject)
                        .OnComplete(() =>
                        {
                            EffectManager.HideHolders(_effect.name, _effect);
                            Audio.Sound.GetInfo("hscharacterzhugeliang.seg/audio/sound/zgl0202001.ogg")?.Stop(true, true);
                            // SetRelative makes 15 an offset, so the broom slides 15 units along X
                            // off the swept spot.
                            _saoBa.DOMoveX(15, 0.5f).SetRelative().SetLink(_saoBa.gameObject).OnComplete(
                                () =>
                                {
                                    // Advancing before the base call makes the next answer target
                                    // the next pile; with RoundCount 3, the rounds sweep piles 0,
                                    // 1 and 2, and the third reaches the clean branch.
                                    _currentRoundCount++;
                                    if (_currentRoundCount >= RoundCount)
                                    {
                                        _cleanEffect.SetActive(true);
                                        AddTimeOut(()=>{ base.OnAnswerRight(item);},0.5f);
                                    }
                                    else
                                    {
                                        base.OnAnswerRight(item);
                                    }
                                    
                                });
                        });
                });
        }
    }
}
