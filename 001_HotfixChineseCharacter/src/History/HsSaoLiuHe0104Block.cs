/*
 * Runs a level in which each correct answer fires the catapult's stone at the next wall piece.
 * Load fetches the stone prefab before base.Load, so AddItemWidget can put a copy in each item
 * slot. On a correct answer, StoneFly moves the chosen item's stone toward the catapult on screen.
 * The catapult then turns toward the first remaining wall piece and throws a stone along a curved
 * path. That piece is hidden under a dust effect and removed from the list. After the last round
 * the catapult rolls forward before base.OnAnswerRight runs.
 */
using Coro = ILRuntime.Redstone.Coro;
using DG.Tweening;

using ArabicSupport;

using UnityEngine;

using Cysharp.Threading.Tasks;

using System;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// 攻守城——石头飞得远
/// </summary>
namespace Hotfix.ChineseCharacter.History
{
    public class HsSaoLiuHe0104Block : HsGameBaseBlock
    {

        /// <summary>
        /// Distance in world units the catapult rolls along its forward axis after the final round.
        /// </summary>
        float _moveInDistance = 3;

        /// <summary>
        /// Extra height of the path's middle control point above the straight line from stone to
        /// wall.
        /// </summary>
        float _height = 2;
        /// <summary>
        /// Fraction of the way from stone to wall at which the raised middle control point sits.
        /// </summary>
        float _rate = 0.5f;
        bool _isMoveBallista = true;
        /// <summary>
        /// Reused for every throw: start, raised middle and wall-piece end points.
        /// </summary>
        Vector3[] _stonePath = new Vector3[3];
        /// <summary>
        /// Wall pieces in child order, used front to back. Each throw targets and removes element
        /// 0, so there must be a piece left for every correct answer.
        /// </summary>
        List<Transform> _destroyPartList = new List<Transform>();
        GameObject _itemPre;
        Vector3 _ballistaOrignalRot;
        Vector3 _stoneOriginalRot;
        public new const string NAME = "HsSaoLiuHe0104Block";
        private Camera _sceneCamera;
        private Transform _throwingStone;
        private Transform _ballista;
        private GameObject _dustEffect;
        private Animator _ballistaAnim;
        private Transform _stoneParent;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect =false;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // These rotations are read before any throw, so the stone can be reset after each
            // throw and the catapult turned back after each shot.
            _ballistaOrignalRot = _ballista.localEulerAngles;
            _stoneOriginalRot = _throwingStone.localEulerAngles;
        }

        protected override async UniTask Load()
        {

            var item = await AppCore.Res.LoadAsync<GameObject>("hscharactersaoliuhe.seg/prefab/item/石头.prefab", Token);
            // If the block was destroyed during the await, it returns without running base.Load.
            if (Destroyed)
            {
                return;
            }

            // If the prefab fails to load, _itemPre stays null and AddItemWidget creates widgets
            // without a stone model.
            if (item != null && item.Result != null)
            {
                _itemPre = item.Result;
            }

            await base.Load().SuppressCancellationThrow();
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _throwingStone = FindObjectInGame<Transform>("投石机/汉字@投石机_互动_投石/toushiji_00/toushiji_01/toushiji_02/toushiji_03/help_point001/新汉字-石头");
            _ballista = FindObjectInGame<Transform>("投石机");
            _dustEffect = FindObjectInGame("城墙被砸特效");
            Transform parent = FindObjectInGame<Transform>("破城墙");
            for (int i = 0; i < parent.childCount; i++)
            {
                _destroyPartList.Add(parent.GetChild(i));
            }
            _ballistaAnim = _ballista.GetComponentInChildren<Animator>();
            _stoneParent = _throwingStone.parent;
        }


        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsSaoLiuHe0104ItemWidget>(tran);
            if (_itemPre != null)
            {
                GameObject go = GameObject.Instantiate(_itemPre, tran);
                ((HsSaoLiuHe0104ItemWidget)Items[index]).SetItem(go.transform);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            // Runs the throw sequence as a coroutine. base.OnAnswerRight is only called when that
            // sequence ends.
            AddCoroutine(StoneFly((HsSaoLiuHe0104ItemWidget)itemBase));
        }

        IEnumerator StoneFly(HsSaoLiuHe0104ItemWidget item)
        {
            Audio.Sound.PlayAsync("hscharactersaoliuhe.seg/audio/sound/slh0104001.ogg", Token);
            item.StoneMoveTo(OnSetPos(_stoneParent.position, _sceneCamera),_uiProfile.uiObj.transform, null);

            yield return Coro.Wait(0.5f);
            // Completing any running tween on the stone first lets the previous throw's OnComplete
            // reset run before the stone is reused.
            _throwingStone.DOKill(true);
            _throwingStone.gameObject.SetActive(true);
            // The turn duration grows with horizontal distance. For example, a wall piece 5 units
            // from the catapult in x gives a 0.5 s turn and a 0.5 s wait.
            float unit = Mathf.Abs((_destroyPartList[0].position.x - _ballista.transform.position.x) / 10f);
            _ballista.DOLookAt(_destroyPartList[0].position, unit).SetLink(_ballista.gameObject);
            yield return Coro.Wait(unit);
            _ballistaAnim.SetTrigger("投石");
            Audio.Sound.PlayAsync("hscharactersaoliuhe.seg/audio/sound/slh0104002.ogg", Token);
            yield return Coro.Wait(0.3f);
            // Moving the stone under the catapult root takes it off the animated arm chain for the
            // flight. The path's OnComplete puts it back under _stoneParent.
            _throwingStone.parent = _ballista;
            _stonePath[0] = _throwingStone.position;
            _stonePath[2] = _destroyPartList[0].position;
            // Example with start (0,0,0), end (10,0,0), rate 0.5 and height 2: the middle point is
            // (5,2,0), so the CatmullRom path arcs upward.
            _stonePath[1] = (_stonePath[2] - _stonePath[0]) * _rate + _stonePath[0] + Vector3.up * _height;
            // The path lasts 1 s but the stone is hidden at 0.6 s. The OnComplete reset of parent,
            // position and rotation still runs when the tween finishes.
            _throwingStone.DOPath(_stonePath, 1, PathType.CatmullRom, PathMode.Full3D, 10).SetLink(_throwingStone.gameObject).OnComplete(() =>
                {
                    _throwingStone.gameObject.SetActive(false);
                    _throwingStone.parent = _stoneParent;
                    _throwingStone.localPosition = Vector3.zero;
                    _throwingStone.localEulerAngles = _stoneOriginalRot;
                });

            yield return Coro.Wait(0.6f);
            _throwingStone.gameObject.SetActive(false);
            _ballista.DOLocalRotate(_ballistaOrignalRot, 0.5f).SetLink(_ballista.gameObject);
            _dustEffect.transform.position = _destroyPartList[0].position;
            App.Main.EffectManager.PlayHolders(_dustEffect.name, _dustEffect);
            _destroyPartList[0].gameObject.SetActive(false);
            // Removing the hit piece makes the next throw target the following child.
            _destroyPartList.RemoveAt(0);
            yield return Coro.Wait(1);

            if (_isMoveBallista)
            {
                // The round counter only goes up here. When it reaches RoundCount, this is the
                // final round.
                if (RoundCount == ++_currentRoundCount)
                {
                    _ballistaAnim.SetTrigger("Move");
                    // The catapult rolls forward over 3 s, then returns to Idle and finishes the
                    // answer. The yield break below keeps base.OnAnswerRight from running a second
                    // time.
                    _ballista.DOMove(_ballista.position + _ballista.forward * _moveInDistance, 3).SetLink(_ballista.gameObject).OnComplete(() =>
                    {
                        _ballistaAnim.SetTrigger("Idle");
                        base.OnAnswerRight(item);
                    });
                    yield break;

                }
            }


            base.OnAnswerRight(item);

        }

    }



    public class HsSaoLiuHe0104ItemWidget : HsGameItemBaseWidget
    {
        public Transform Stone
        {
            get;
            private set;
        }

        protected HsSaoLiuHe0104ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            Stone = item;
            // Places the stone at local (0,0,94) and scale 350, then records these as the values
            // ShowItem restores.
            Stone.localPosition = new Vector3(0, 0, 94);
            Stone.localEulerAngles = Vector3.zero;
            Stone.localScale = Vector3.one * 350;

            _oriScle = Stone.localScale;
            _oriPos = Stone.localPosition;
            _shakeTran = item;
        }

        public override void ShowItem()
        {
            Stone.localPosition = _oriPos;
            Stone.localScale = _oriScle;
            base.ShowItem();
        }

        Vector3 _oriScle;
        Vector3 _oriPos;
        /// <summary>
        /// Moves the stone under tempParent so it can leave its slot, then shrinks it to 150 and
        /// moves it to targetPosition over 0.5 s. Afterwards it goes back under the widget at zero
        /// scale, so it stays invisible until ShowItem resets its scale. A null callback is
        /// allowed.
        /// </summary>
        public void StoneMoveTo(Vector3 targetPosition, Transform tempParent, Action callback)
        {
            {
                Stone.SetParent(tempParent);
                Stone.DOScale(150, 0.5f).SetLink(Stone.gameObject);
                Stone.DOMove(targetPosition, 0.5f).SetLink(Stone.gameObject).OnComplete(() =>
                {
                    Stone.SetParent(transform);
                    Stone.localScale = Vector3.zero;
                    callback?.Invoke();
                });
            }
        }



    }
}
