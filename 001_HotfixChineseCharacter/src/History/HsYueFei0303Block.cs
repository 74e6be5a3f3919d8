/*
 * Gives every answer slot a fireball-cart model. Each correct answer flies the scene cannon at
 * index _currentRoundCount from that slot's screen position to its placed spot. Each placement
 * also plays a burst effect there, hides that spot's marker and lights the next one.
 * _currentRoundCount indexes both _cars and _carPosEffects, so each needs at least RoundCount
 * children. After the last round, the camera moves to CameraEndPoint.
 */
using UnityEngine;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using static XPI.Res;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.History
{
    public class HsYueFei0303Block : HsGameBaseBlock
    {
        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            var itemPre = await AppCore.Res.LoadAsync<GameObject>("hscharacteryuefei.seg/prefab/item/火球车.prefab",Token);
            if (Destroyed) return;
            if (itemPre != null&&itemPre.Result != null) _itemPre = itemPre.Result; 
            await base.Load().SuppressCancellationThrow();
        }
        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsYueFei0303ItemWidget>(tran);
            if (_itemPre != null)
            {
                var item = UnityEngine.Object.Instantiate(_itemPre,tran);
                ((HsYueFei0303ItemWidget)Items[index]).SetItem(item.transform);
            }
        }
        /// <summary>
        /// Lights the marker for the first spot, index 0, and plays the prompt sound once the items
        /// first appear.
        /// </summary>
        protected override void OnFirstInitItem()
        {
            base.OnFirstInitItem();
            App.Main.EffectManager.PlayHolders(_carPosEffects[0].name, _carPosEffects[0]);
            Audio.Sound.PlayAsync("hscharacteryuefei.seg/audio/sound/yf0303001.ogg", Token);
        }

        public const string NAME = "HsYueFei0303Block";

        private Camera _targetCamera;
        private Transform _carEffect;
        private Transform _cameraeEndPoint;
        private Transform[] _cars;
        private GameObject[] _carPosEffects;
        private readonly float _dep = 20f;
        /// <summary>
        /// The cannon overshoots 0.5 units upward for 1 s, then settles onto _endPos in 0.2 s.
        /// </summary>
        private readonly Vector3 _posOffset = new Vector3(0f, 0.5f, 0f);
        private Vector3 _endPos;
        private GameObject _itemPre;


        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            var item = ((HsYueFei0303ItemWidget)itemBase);
            // The slot cart's screen point is turned into a world point _dep (20) units deep, so
            // the cannon appears to come from the slot.
            var firstPos = AppCore.UI.UICamera.WorldToScreenPoint(item.Effect.position);
            firstPos.z = _targetCamera.transform.position.z + _dep;
            firstPos = _targetCamera.ScreenToWorldPoint(firstPos);

            item.Effect.gameObject.SetActive(false);
            var car = _cars[_currentRoundCount];
            // The effect position and _endPos are both taken before car.position is overwritten.
            // The order matters, because the spot is only known from the car's original position.
            _carEffect.position = car.position;
            _endPos= car.position;
            car.position = firstPos;
            car.gameObject.SetActive(true);
            car.DOMove(_endPos + _posOffset, 1f).SetLink(car.gameObject).OnComplete(() =>
            {
                car.DOMove(_endPos, 0.2f).SetLink(car.gameObject).OnComplete(() =>
                {
                    Audio.Sound.PlayAsync("hscharacteryuefei.seg/audio/sound/yf0303002.ogg", Token);
                    App.Main.EffectManager.PlayHolders(_carEffect.name, _carEffect.gameObject);
                    // The 0.2 s settle finishes before the 1 s timeout increments the counter, so
                    // this hides the current spot's marker, not the next one.
                    App.Main.EffectManager.HideHolders(_carPosEffects[_currentRoundCount].name, _carPosEffects[_currentRoundCount]);
                });
                // This timer starts when the overshoot ends and runs alongside the settle tween.
                AddTimeOut(() =>
                {
                    _currentRoundCount++;
                    // Example: with RoundCount 3, answers at counts 1 and 2 light the next marker,
                    // and count 3 moves the camera instead.
                    if (_currentRoundCount != RoundCount)
                    {
                        App.Main.EffectManager.PlayHolders(_carPosEffects[_currentRoundCount].name, _carPosEffects[_currentRoundCount]);
                        Audio.Sound.PlayAsync("hscharacteryuefei.seg/audio/sound/yf0303001.ogg", Token);
                    }
                    else
                    {
                        _targetCamera.transform.DOMove(_cameraeEndPoint.position, 1.2f)
                            .SetLink(_targetCamera.gameObject);
                    }
                    base.OnAnswerRight(item);
                }, 1f);
            });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _carEffect = FindObjectInGame<Transform>("放置特效01");
            _cameraeEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            var parent = FindObjectInGame<Transform>("大炮");
            // Cannons and markers are taken in child order, so the child order in the scene
            // decides which spot each round uses.
            _cars = new Transform[parent.childCount];
            for (int i = 0; i < parent.childCount; i++)
            {
                _cars[i] = parent.GetChild(i);
            }
            parent = FindObjectInGame<Transform>("光");
            _carPosEffects = new GameObject[parent.childCount];
            for (int i = 0; i < parent.childCount; i++)
            {
                _carPosEffects[i] = parent.GetChild(i).gameObject;
            }
        }
    }
}
