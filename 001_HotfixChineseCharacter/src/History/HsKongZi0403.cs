/*
 * Loads a carving-knife prefab before the base load finishes, and gives each answer widget its own
 * instance of it. On a correct answer, the widget's knife copy grows and flies toward the next
 * missing part of the character. A scene knife then plays its carve animation twice, revealing two
 * consecutive parts. The parts come from the children of 竹简/缺的字 and are shown in hierarchy order.
 * _currentIndex is the shared cursor into those parts. FindGameObject has to fill _parts before
 * any answer is handled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using static Hotfix.Audio;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsKongZi0403Block : HsGameBaseBlock
    {
        private GameObject _itemPre;
        public const string NAME = "HsKongZi0403Block";
        private Camera _sceneCamera;
        private Transform _zhuJian;
        private Transform _root;
        private Transform _effect;
        private Transform _xiaoDao;
        Animator _xiaoDaoAnim;

        /// <summary>
        /// Cursor into _parts for the next part to reveal; it advances by two per correct answer,
        /// so after the first right answer parts 0 and 1 are shown and it holds 2.
        /// </summary>
        private int _currentIndex = 0;
        /// <summary>
        /// Offset of -50 on y added to the target position that OnSetPos returns.
        /// </summary>
        private Vector3 _depth = new Vector3(0, -50, 0);
        private float _scale = 200;
        private List<Transform> _parts = new List<Transform>();
        GameObject _carveEffect;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            var res = await AppCore.Res.LoadAsync<GameObject>(
                    "hscharacterkongzi.seg/prefab/item/刻刀.prefab",
                      Token)
                  ;
            // Returns if the block was destroyed during the await; base.Load is then not called at
            // all.
            if (Destroyed) return;
            // A failed load leaves _itemPre null, and AddItemWidget then creates widgets without a
            // knife instance.
            if (res != null && res.Result != null)
            {
                _itemPre = res.Result;
            }
            // A cancelled base load completes quietly instead of throwing.
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsKongZi0403ItemWidget>(tran);

            if (_itemPre != null)
            {
                // The knife copy is parented under the widget's transform, and SetItem fixes its
                // local pose.
                var item = GameObject.Instantiate(_itemPre, tran);
                ((HsKongZi0403ItemWidget)Items[index]).SetItem(item.transform);
            }
        }
        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            // The widget is hidden at once, but base.OnAnswerRight runs only at the end of
            // ItemEffectFly, after waits of 1 + 1 + 0.5 + 1 + 0.2 = 3.7.
            itemBase.SpecialHide();
            AddCoroutine(ItemEffectFly((HsKongZi0403ItemWidget)itemBase));
        }

        IEnumerator ItemEffectFly(HsKongZi0403ItemWidget item)
        {
            Sound.PlayAsync("hscharacterkongzi.seg/audio/sound/kz0403001.ogg", Token);
            // The flight target is the current part's position, converted through OnSetPos with
            // the scene camera and then shifted by _depth.
            var pos = OnSetPos(_parts[_currentIndex].position, _sceneCamera) + _depth;
            item.Effect.DOScale(Vector3.one * _scale, 1f).SetLink(item.Effect.gameObject);
            item.Effect.DOMove(pos, 1f).SetLink(item.Effect.gameObject);
            yield return Coro.Wait(1);
            // The flown copy is deactivated here; ShowItem later restores its pose and activates
            // it again.
            item.Effect.gameObject.SetActive(false);

            // Places the scene knife 0.1 along the part's forward and 0.1 against its up, with the
            // same rotation as the flown copy.
            _xiaoDao.position = _parts[_currentIndex].position + _parts[_currentIndex].forward * 0.1f - _parts[_currentIndex].up * 0.1f;
            _xiaoDao.rotation = item.Effect.rotation;
            App.Main.EffectManager.PlayHolders(_carveEffect.name, _carveEffect);
            _xiaoDaoAnim.SetTrigger("Carve");
            yield return Coro.Wait(1);
            _effect.position = _parts[_currentIndex].position;
            App.Main.EffectManager.HideHolders(_effect.name, _effect.gameObject);
            App.Main.EffectManager.PlayHolders(_effect.name, _effect.gameObject);
            _parts[_currentIndex].gameObject.SetActive(true);
            // The first part of this answer is shown, and the cursor moves to the second part.
            _currentIndex++;
            App.Main.EffectManager.HideHolders(_carveEffect.name, _carveEffect);
            _xiaoDaoAnim.SetTrigger("End");
            // Over 0.5 the knife glides to the same offset at the next part before carving again.
            _xiaoDao.transform.DOMove(_parts[_currentIndex].position + _parts[_currentIndex].forward * 0.1f - _parts[_currentIndex].up * 0.1f, 0.5f).SetLink(_xiaoDao.gameObject);
            yield return Coro.Wait(0.5f);
            App.Main.EffectManager.PlayHolders(_carveEffect.name, _carveEffect);
            _xiaoDaoAnim.SetTrigger("Carve");
            yield return Coro.Wait(1);
            _effect.position = _parts[_currentIndex].position;
            App.Main.EffectManager.HideHolders(_effect.name, _effect.gameObject);
            App.Main.EffectManager.PlayHolders(_effect.name, _effect.gameObject);
            _parts[_currentIndex].gameObject.SetActive(true);
            _currentIndex++;
            yield return Coro.Wait(0.2f);
            _xiaoDaoAnim.SetTrigger("End");
            // The knife leaves by moving 10 on x relative to its position, after a 0.2 delay.
            _xiaoDao.DOMoveX(10, 1).SetRelative().SetDelay(0.2f).SetRelative().SetLink(_xiaoDao.gameObject);
            App.Main.EffectManager.HideHolders(_carveEffect.name, _carveEffect);

            // The round counter is raised here, before the base right-answer handler runs.
            _currentRoundCount++;
            base.OnAnswerRight(item);
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _xiaoDao = FindObjectInGame<Transform>("刀");
            _xiaoDaoAnim = _xiaoDao.GetComponent<Animator>();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _zhuJian = FindObjectInGame<Transform>("竹简");
            _root = FindObjectInGame<Transform>("竹简/缺的字");
            _effect = FindObjectInGame<Transform>("竹简/缺的字/字出现特效");
            _carveEffect = FindObjectInGame("刀/kedao01/kedao/雕刻特效_孔子");

            // Every child except the appear-effect object becomes a part, in hierarchy order,
            // which is also the reveal order.
            for (var i = 0; i < _root.childCount; i++)
                if (!_root.GetChild(i).name.Contains("字出现特效"))
                    _parts.Add(_root.GetChild(i));
        }
    }

    public class HsKongZi0403ItemWidget : HsGameItemBaseWidget
    {
        private Vector3 _oriScle;
        private Vector3 _oriPos;

        public Transform Effect { get; private set; }

        protected HsKongZi0403ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            Effect = item;
            // Fixed local pose for the knife copy; it is stored next so ShowItem can undo the
            // scale and move applied during the flight.
            item.localPosition = new Vector3(-90, 2, 188);
            item.localEulerAngles = new Vector3(-90, 0, -45);
            item.localScale = Vector3.one * 396.2f;
            _oriScle = Effect.localScale;
            _oriPos = Effect.localPosition;
            // The knife copy is also set as the base class's _shakeTran.
            _shakeTran = item;
        }

        public override void ShowItem()
        {
            Effect.localPosition = _oriPos;
            Effect.localScale = _oriScle;
            Effect.gameObject.SetActive(true);
            base.ShowItem();
        }
    }
}
