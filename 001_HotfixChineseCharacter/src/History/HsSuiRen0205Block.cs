/*
 * Runs a sweeping round in which each correct answer clears leaves one after another. Load fetches
 * the tool prefab before the base load. AddItemWidget puts a copy of that prefab under every
 * answer item. FindGameObject collects the leaves and the scene's tool, animator and effects. On a
 * right answer the item's copy flies toward the current leaf, the scene tool takes over and the
 * leaf shrinks away; this runs twice per answer, sharing _currentIndex, and only then does the
 * base handle the answer.
 */
using DG.Tweening;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSuiRen0205Block : HsGameBaseBlock
    {
        /// <summary>
        /// Children of the leaf container in hierarchy order; _currentIndex walks through them and
        /// nothing here resets it, so each leaf is cleared once.
        /// </summary>
        private System.Collections.Generic.List<UnityEngine.Transform> _leaves = new System.Collections.Generic.List<UnityEngine.Transform>();
        private UnityEngine.GameObject _itemPre;
        private int _currentIndex;

        public const string NAME = nameof(HsSuiRen0205Block);
        private UnityEngine.Camera _sceneCamera;
        private UnityEngine.GameObject _effect;
        private UnityEngine.Transform _saoBa;
        private UnityEngine.Animator _saoBaAnima;
        private UnityEngine.Transform _leavesAll;
        private UnityEngine.GameObject _cleanEffect;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async Cysharp.Threading.Tasks.UniTask Load()
        {
            var res = await AppCore.Res.LoadAsync<UnityEngine.GameObject>("hscharactersuiren.seg/prefab/item/扫把.prefab",Token);
            // If the block is destroyed during the await, it returns without running the base
            // load.
            if (Destroyed) return;
            // A failed load leaves _itemPre null, and AddItemWidget then gives the items no tool
            // copy.
            if (res != null && res.Result != null)
            {
                _itemPre = res.Result;
            }
            await base.Load().SuppressCancellationThrow();
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<UnityEngine.Camera>("Camera");
            _effect = FindObjectInGame("扫把/汉字@扫把_互动_清扫 (1)/saoba_00/saoba_01/saoba_02/saoba_03/saoba_04/saoba_05/saoba_06/扫地特效");
            _saoBa = FindObjectInGame<UnityEngine.Transform>("扫把");
            _saoBaAnima = FindObjectInGame<UnityEngine.Animator>("扫把/汉字@扫把_互动_清扫 (1)");
            _leavesAll = FindObjectInGame<UnityEngine.Transform>("树叶");
            _cleanEffect = FindObjectInGame("地面干净特效");
            foreach (UnityEngine.Transform leaf in _leavesAll)
            {
                _leaves.Add(leaf);
            }
        }

        protected override void AddItemWidget(int index, UnityEngine.Transform tran)
        {
            Items[index] = AddWidget<HsSuiRen0205ItemWidget>(tran);
            if (_itemPre != null)
            {
                // The copy is parented to the item so it moves with it, and the widget records its
                // start pose so ShowItem can restore it.
                var tool = UnityEngine.Object.Instantiate(_itemPre, tran);
                ((HsSuiRen0205ItemWidget)Items[index]).SetItem(tool.transform);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsSuiRen0205ItemWidget)itemBase;
            // Each answer runs two cleaning passes, and each pass advances _currentIndex, so the
            // first answer clears leaves 0 and 1 and the second clears 2 and 3. The first pass
            // moves the copy over 0.5 s. The second pass uses 0 s because the first pass has
            // already scaled the copy to zero.
            SetCleaning(item, 0.5f, false, () =>
            {
                SetCleaning(item, 0, true, () =>
                {
                    base.OnAnswerRight(item);
                });
            });
        }

        private void SetCleaning(HsSuiRen0205ItemWidget item,float toolMoveTime,bool isLast,System.Action action)
        {
            // The leaf's world position is mapped through OnSetPos with the scene camera, then
            // pushed 500 units along z.
            UnityEngine.Vector3 target = OnSetPos(_leaves[_currentIndex].position, _sceneCamera) + new UnityEngine.Vector3(0, 0, 500);
            item.SaoBa.DOMove(target, toolMoveTime).SetLink(item.SaoBa.gameObject).OnComplete(new DG.Tweening.TweenCallback(delegate ()
            {
                float delay = 0;
                if (isLast)
                {
                    // Travel time is the distance divided by 5, a speed of 5 units per second: a
                    // leaf 10 units away takes 2 s. The same value delays the shrink, so it starts
                    // when the tool arrives.
                    delay = UnityEngine.Vector3.Distance(_saoBa.position, _leaves[_currentIndex].position) / 5;
                    _saoBa.DOMove(_leaves[_currentIndex].position, delay).SetLink(_saoBa.gameObject);
                }
                else
                {
                    // In the first pass the item's copy is hidden, and the scene tool jumps
                    // straight to the leaf with no delay.
                    item.SaoBa.localScale = UnityEngine.Vector3.zero;
                    _saoBa.position = _leaves[_currentIndex].position;
                }
                _saoBaAnima.SetBool("循环扫地", true);
                _leaves[_currentIndex].DOScale(0, 1).SetLink(_leaves[_currentIndex].gameObject).SetDelay(delay).OnStart(() =>
                {
                    App.Main.EffectManager.PlayHolders(_effect.name, _effect);
                    Audio.Sound.PlayAsync("hscharactersuiren.seg/audio/sound/srhd0205001.ogg", Token);
                }).OnComplete(delegate ()
                {
                    App.Main.EffectManager.HideHolders(_effect.name, _effect);
                    Audio.Sound.GetInfo("hscharactersuiren.seg/audio/sound/srhd0205001.ogg")?.Stop(true);
                    _saoBaAnima.SetBool("循环扫地", false);
                    // Advanced only after the shrink ends, so the second pass, started from the
                    // callback, reads the next leaf.
                    _currentIndex++;
                    if (isLast)
                    {
                        _saoBa.DOBlendableMoveBy(UnityEngine.Vector3.right * 15, 0.5f).SetLink(_saoBa.gameObject).OnComplete(() =>
                        {
                            // Counted only in the last pass, so each answer counts one round; the
                            // clean-ground effect appears when the final round ends.
                            _currentRoundCount++;
                            if (RoundCount == _currentRoundCount)
                            {
                                _cleanEffect.SetActive(true);
                            }
                            action?.Invoke();
                        });
                    }
                    else
                    {
                        action?.Invoke();
                    }
                });
            }));
        }
    }
}
