/*
 * Runs a horse-feeding round: the straw prefab is loaded before base loading, and a copy is placed
 * under each answer item. A correct answer flies that item's straw to the screen point of the
 * scene's straw pile. It then shows every child of the pile, plays the burst and eating effects
 * with the horse's Eat trigger, and hides the pile's children one by one. The base handling runs
 * 2.5 seconds later. If the prefab fails to load, items are created without straw.
 */
using System.Collections;
using Babybus.Evo.Paint;
using App.Main;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSunBin0302Block : HsGameBaseBlock
    {
        public new const string NAME = "HsSunBin0302Block";

        private Vector3 _targetPos;
        private int[] _dispearOrder; //消失顺序
        private GameObject _itemPre; //稻草盒子
        private Animator _horseAnim;

        private Transform _strawTargetPoint;
        private Transform _straw;
        private GameObject _eatEffect;
        private GameObject _boomEffect;
        private Camera _sceneCamera;


        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            var res = await AppCore.Res.LoadAsync<GameObject>("hscharactersunbin.seg/prefab/item/稻草.prefab", Token);
            // If the block was destroyed during the await, base loading is skipped.
            if (!Destroyed)
            {
                if (res != null && res.Result != null) _itemPre = res.Result;
                // SuppressCancellationThrow keeps a cancelled Token from surfacing as an exception
                // out of Load.
                await base.Load().SuppressCancellationThrow();
            }
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsSunBin0302ItemWidget>(tran);
            if (_itemPre != null)
            {
                // The copy is parented to the item transform, so it follows the item until SetItem
                // repositions it.
                var straw = Object.Instantiate(_itemPre, tran);
                ((HsSunBin0302ItemWidget)Items[index]).SetItem(straw.transform);
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // The order is the identity, so children disappear by index 0, 1, 2 and so on. The
            // child count is taken once at setup.
            _dispearOrder = new int[_straw.childCount];
            for (int i = 0; i < _dispearOrder.Length; i++)
            {
                _dispearOrder[i] = i;
            }

            // The target is computed once with the scene camera and reused for every answer.
            _targetPos = OnSetPos(_strawTargetPoint.position, _sceneCamera);
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsSunBin0302ItemWidget)itemBase;
            item.SpecialHide();
            item.MoveToTarget(_targetPos, () =>
            {
                Audio.Sound.PlayAsync("hscharactersunbin.seg/audio/sound/sb0302001.ogg", Token);
                // Hiding before playing restarts the burst effect even if it is still showing.
                App.Main.EffectManager.HideHolders(_boomEffect.name, _boomEffect);
                App.Main.EffectManager.PlayHolders(_boomEffect.name, _boomEffect);
                // Reactivates all pile children that the previous round's coroutine hid.
                for (int i = 0; i < _straw.childCount; i++)
                {
                    _straw.GetChild(i).gameObject.SetActive(true);
                }

                AddTimeOut(() =>
                {
                    App.Main.EffectManager.PlayHolders(_eatEffect.name, _eatEffect);
                }, 0.8f);

                Audio.Sound.PlayAsync("hscharactersunbin.seg/audio/sound/sb0302002.ogg", Token);
                _horseAnim.SetTrigger("Eat");

                AddCoroutine(DispearStraw());

                // With five pile children, the last one disappears at 2.0 seconds, before this 2.5
                // second step ends the round.
                AddTimeOut(() =>
                {
                    _horseAnim.SetTrigger("Idle");
                    App.Main.EffectManager.HideHolders(_eatEffect.name, _eatEffect);
                    base.OnAnswerRight(item);
                }, 2.5f);
            });
        }


        private IEnumerator DispearStraw()
        {
            for (int i = 0; i < _dispearOrder.Length; i++)
            {
                // The wait comes before each hide, so the first child vanishes at 0.4 seconds.
                yield return Coro.Wait(0.4f);
                _straw.GetChild(_dispearOrder[i]).gameObject.SetActive(false);
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();

            _horseAnim = FindObjectInGame<Animator>("马");
            _strawTargetPoint = FindObjectInGame<Transform>("稻草");
            _straw = FindObjectInGame<Transform>("稻草");
            _eatEffect = FindObjectInGame("马/吃草特效");
            _boomEffect = FindObjectInGame("帐篷消失特效");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
        }
    }
}
