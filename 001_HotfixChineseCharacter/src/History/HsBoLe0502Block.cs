/*
 * Runs a flashlight reveal round: each right answer flies the item's flashlight to a UI anchor,
 * plays a light effect and sound, and slides the mask one step toward its end position. Load
 * fetches the flashlight prefab before the base load, so AddItemWidget can clone it into each
 * item; if the request or its result is null, items get no flashlight. InitGameData splits the
 * mask's travel into RoundCount equal steps and moves the anchor and effect under the UI object.
 * After the last step, the placeholder horse is swapped for the animated one, which turns and runs
 * while the camera pans, and only then is the base handler called.
 */
using UnityEngine;
using System;
using DG.Tweening;
using App.Main;
using App;
using ILRuntime.Redstone;
using Cysharp.Threading.Tasks;

namespace Hotfix.ChineseCharacter.History
{
    public class HsBoLe0502Block : HsGameBaseBlock
    {
        public const string NAME = "HsBoLe0502Block";

        private GameObject _itemPre;

        private Camera _targetCamera;
        private Transform _horseMask;
        private Transform _maskEndPos;
        private GameObject _appearEffect;
        private Transform _wuMa;
        private GameObject _horseTwo;
        private Transform _cameraEndPoint;
        private Transform _horseFlashlightTran;
        private GameObject _flashlightEffect;

        /// <summary>
        /// 蒙板移动距离
        /// </summary>
        private float _horseMoveDistance;

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = this.FindObjectInGame<Camera>("Camera");
            _horseMask = this.FindObjectInGame<Transform>("Mask");
            _maskEndPos = this.FindObjectInGame<Transform>("MaskEndPos");
            _appearEffect = FindObjectInGame("精灵消失特效01");

            _wuMa = this.FindObjectInGame<Transform>("午马_NOani_0");
            _horseTwo = FindObjectInGame("假马");
            _cameraEndPoint = this.FindObjectInGame<Transform>("CameraEnd");

            _horseFlashlightTran = this.FindObjectInGame<Transform>("手电筒位置");
            _flashlightEffect = FindObjectInGame("手电筒光特效");
        }

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            var itemPreReq = await AppCore.Res.LoadAsync<GameObject>($"hscharacterbole.seg/prefab/item/手电筒.prefab", Token);
            // Returns if the block was destroyed during the await, so the base load never starts.
            if (Destroyed)
                return;
            if (null != itemPreReq && null != itemPreReq.Result)
            {
                _itemPre = itemPreReq.Result;
            }

            // SuppressCancellationThrow turns cancellation of the base load into a result instead
            // of an exception.
            await base.Load().SuppressCancellationThrow();
        }
        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsBoLe0502ItemWidget>(tran);
            // Without the prefab, the item widget is created with no flashlight.
            if (_itemPre != null)
            {
                GameObject item = GameObject.Instantiate(_itemPre, tran);
                (Items[index] as HsBoLe0502ItemWidget).SetItem(item.transform);
            }
        }
        protected override void InitGameData()
        {
            base.InitGameData();
            // Each right answer moves the mask by one equal share of the distance to MaskEndPos.
            // For example, 6 units with RoundCount 3 gives 2 units per round.
            _horseMoveDistance = Vector3.Distance(_horseMask.position, _maskEndPos.position) / RoundCount * 1f;
            // The anchor and effect are reparented under the UI object with fixed local poses.
            // Dividing their scales by the UI root's x scale removes that root scale from their
            // world scale.
            _horseFlashlightTran.SetParent(_uiProfile.uiObj.transform);
            _horseFlashlightTran.localPosition = new Vector3(220, 224, -11f);
            _horseFlashlightTran.localEulerAngles = new Vector3(-53, 233, -148);
            _horseFlashlightTran.localScale = Vector3.one * 520 / AppCore.UI.UIRoot.transform.localScale.x;
            _flashlightEffect.transform.SetParent(_uiProfile.uiObj.transform);
            _flashlightEffect.transform.localPosition = new Vector3(189, 205, -11f);
            _flashlightEffect.transform.localEulerAngles = Vector3.zero;
            _flashlightEffect.transform.localScale = Vector3.one / AppCore.UI.UIRoot.transform.localScale.x;
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            HsBoLe0502ItemWidget item = (HsBoLe0502ItemWidget)itemBase;
            item.SpecialHide();
            // Counted before the tweens, so the mask callback can compare against RoundCount; the
            // last answer makes them equal.
            _currentRoundCount++;
            // The light effect is hidden now and played again once the flashlight arrives.
            EffectManager.HideHolders(_flashlightEffect.name, _flashlightEffect);
            item.Flashlight.DOMove(_horseFlashlightTran.position, 0.5f).SetLink(item.Flashlight.gameObject);
            item.Flashlight.DORotate(_horseFlashlightTran.eulerAngles, 0.5f).SetLink(item.Flashlight.gameObject);
            // All three tweens last 0.5 s, but only the scale tween's completion drives the rest.
            // SetLink kills each tween if its object is destroyed.
            item.Flashlight.DOScale(_horseFlashlightTran.lossyScale, 0.5f).SetLink(item.Flashlight.gameObject).OnComplete(() =>
            {
                EffectManager.PlayHolders(_flashlightEffect.name, _flashlightEffect);
                Audio.Sound.PlayAsync("hscharacterbole.seg/audio/sound/bl0502001.ogg", Token);

                // Steps the mask along its world right axis, applied to localPosition, by one
                // share of the travel.
                _horseMask.DOLocalMove(_horseMask.localPosition - _horseMask.right * _horseMoveDistance, 1f).SetLink(_horseMask.gameObject).OnComplete(() =>
                {
                    // Zero scale hides the flashlight; the item widget's ShowItem restores the
                    // recorded scale.
                    item.Flashlight.localScale = Vector3.zero;
                    if (_currentRoundCount == RoundCount)
                    {
                        EffectManager.PlayHolders(_appearEffect.name, _appearEffect);
                        _horseTwo.SetActive(false);
                        _wuMa.gameObject.SetActive(true);
                        _wuMa.GetComponent<Animator>().Play("午马_互动_待机");
                        // The turn starts after a 0.5 s delay, and OnStart fires the Run trigger
                        // as it begins.
                        _wuMa.transform.DORotate(new Vector3(0, -260, 0), 0.3f).SetDelay(0.5f).SetLink(_wuMa.gameObject).OnStart(() => _wuMa.GetComponent<Animator>().SetTrigger("Run")).OnComplete(() =>
                        {
                            _wuMa.transform.DOMoveX(14, 1).SetLink(_wuMa.gameObject);
                            // The camera pans 1 s after the run starts, and the base handler waits
                            // until the pan completes.
                            _targetCamera.transform.DOMove(_cameraEndPoint.position, 1.2f).SetDelay(1f).SetLink(_targetCamera.gameObject).OnComplete(() => base.OnAnswerRight(item));
                        });
                    }
                    else base.OnAnswerRight(item);
                });
            });
        }
    }
}
