/*
 * Digging round for a block game: the answer items are shovel tools, and the targets are the child
 * transforms of a pile root found in the scene. FindGameObject collects those children into _parts
 * in hierarchy order, so the child at index N is dug in round N. Load fetches the shovel and
 * dig-effect prefabs before the base load runs. AddItemWidget gives each item widget its own
 * shovel copy with an effect attached. A correct answer runs a chained tween sequence that shrinks
 * the current part away, then passes control back to the base handler.
 */
using DG.Tweening;

using System.Collections.Generic;

using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsBinMaYong0202Block : HsGameBaseBlock
    {
        public const string NAME = "HsBinMaYong0202Block";

        /// <summary>
        /// Parent of the dig targets; each direct child is one round's part.
        /// </summary>
        private Transform _root;

        private GameObject _itemPre;

        private GameObject _itemEffect;

        private List<Transform> _parts = new List<Transform>();

        private Camera _scenecamera;

        protected override void InitData()
        {
            base.InitData();
            // This block brings its own per-item visuals through AddItemWidget, so the base
            // stay-item effect is switched off.
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _root = FindObjectInGame<Transform>("沙堆");

            _scenecamera = FindObjectInGame<Camera>("Camera");

            // Enumerating a Transform yields its direct children only; their order fixes which
            // part each round uses.
            foreach (var item in _root)
            {
                _parts.Add((Transform)item);
            }
        }

        protected override async Cysharp.Threading.Tasks.UniTask Load()
        {
            var item = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/prefab/item/铲子.prefab", Token);
            // The block may be torn down while the await is pending; stopping here keeps the
            // prefab from being stored on a dead block.
            if (Destroyed)
            {
                return;
            }
            if (item != null && item.Result!=null)
            {
                _itemPre = item.Result;
            }

            var effect= await AppCore.Res.LoadAsync<GameObject>("hscharacterbinmayong.seg/effect/挖土特效/挖土特效.prefab", Token);
            if (Destroyed)
            {
                return;
            }
            if (effect != null && effect.Result != null)
            {
                _itemEffect = effect.Result;
            }

            // Cancellation of the base load is swallowed here rather than thrown to the caller.
            await base.Load().SuppressCancellationThrow();
        }


        protected override void AddItemWidget(int index, Transform tran)
        {
            // The widget is always registered, but it only gets a tool and effect when the shovel
            // prefab loaded.
            Items[index] = AddWidget<HsBinMaYong0202ItemWidget>(tran);
            if (_itemPre != null)
            {
                GameObject root = GameObject.Instantiate(_itemPre, tran);
                // The effect is parented under the tool so it follows the shovel as it moves.
                GameObject effect=GameObject.Instantiate(_itemEffect, root.transform);

                ((HsBinMaYong0202ItemWidget)Items[index]).SetItem(root.transform, effect);              
            }
        }


        //挖土的动画
        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {


            // Hides the widget's normal visuals; the tool object keeps animating on its own.
            itemBase.SpecialHide();
            HsBinMaYong0202ItemWidget item = (HsBinMaYong0202ItemWidget)itemBase;
            // The target is one world unit above the current part, converted with the scene camera
            // through OnSetPos, and the move lasts one second.
            item.ToolAnim.transform.DOMove(OnSetPos(_parts[_currentRoundCount].position + Vector3.up, _scenecamera), 1).SetLink(item.ToolAnim.gameObject).OnComplete(() =>
            {
                Audio.Sound.PlayAsync("hscharacterbinmayong.seg/audio/sound/bmy0202001.ogg", Token);
                item.ToolAnim.SetTrigger("挖土三次");
                item.Effect.SetActive(true);
                Transform part = _parts[_currentRoundCount];
                // The part grows to 2, drops to 1.5, then shrinks to 0, each step 0.5 s after a
                // 0.2 s delay, so the part is gone roughly 2.1 s after the dig starts.
                part.DOScale(2, 0.5f).SetDelay(0.2f).SetLink(part.gameObject).OnComplete(() =>
               {

                   part.DOScale(1.5f, 0.5f).SetDelay(0.2f).SetLink(part.gameObject).OnComplete(() =>
                   {
                       part.DOScale(0, 0.5f).SetDelay(0.2f).SetLink(part.gameObject).OnComplete(() =>
                      {
                          // The round advances only after the part has vanished, so
                          // _parts[_currentRoundCount] above always refers to the part being dug.
                          _currentRoundCount++;
                          item.ToolAnim.transform.DOMoveX(Screen.width, 1).SetDelay(0.2f).SetLink(item.ToolAnim.gameObject).OnComplete(() =>
                         {
                             item.Effect.SetActive(false);
                             // Base handling is deferred until the tool has slid to the screen's
                             // right edge and the effect is hidden.
                             base.OnAnswerRight(item);

                         });
                      });
                   });
               });
            });
        }
    }
}
