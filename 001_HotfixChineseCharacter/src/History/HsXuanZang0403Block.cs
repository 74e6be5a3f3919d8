/*
 * Builds a round in which each correct item flies into the next slot of a circle box, and the
 * finished box opens and reveals a hidden object. Load fetches the box prefab, which it places
 * under the game prefab, and a card prefab, which AddItemWidget instantiates under every item
 * widget. OnAnswerRight moves the card to slot _endIndex, fixes its text there and then advances
 * _endIndex. When every slot is filled, the box opens and a coroutine reveals _robe and moves the
 * camera before the base class handles the answer. FindGameObject must resolve the camera, the end
 * point and _robe before the last answer arrives.
 */
using System;
using System.Collections;
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Res;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.History
{
    public class HsXuanZang0403Block:HsGameBaseBlock
    {
        /// <summary>
        /// Index of the next slot to fill, which is also the count of slots filled so far.
        /// OnAnswerRight compares it with RoundCount.
        /// </summary>
        private int _endIndex;
        private CircleBoxWidget _circleBox;
        private GameObject _itemCard;
        public const string NAME = "HsXuanZang0403Block";
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private Transform _robe;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }
        
       protected override async UniTask Load()
       {
           var res = await AppCore.Res.LoadAsync<GameObject>(GetCircleBoxPath(), Token);
           // The block can be destroyed while the await is pending, so nothing is instantiated
           // into a torn-down view.
           if (Destroyed) return;
           if (res != null && res.Result != null)
           {
               var go = Object.Instantiate(res.Result, _view.GamePrefab.transform);
               go.transform.localScale = Vector3.one * 3;
               go.transform.localPosition = new Vector3(0, 0.01f, 5.314495f);
               go.transform.localEulerAngles = Vector3.zero;
               _circleBox = AddWidget<CircleBoxWidget>(go.transform);
           }
           
           var res1 = await AppCore.Res.LoadAsync<GameObject>(GetCircleBoxItemPath(), Token);
           if (Destroyed) return;
           if (res1 != null && res1.Result != null)
           {
               // Only the prefab is kept here; AddItemWidget makes one instance per item.
               _itemCard = res1.Result;
           }
           // A cancelled Token ends the base load quietly instead of throwing out of Load.
           await base.Load()
               .SuppressCancellationThrow();
       }

       protected override void AddItemWidget(int index, Transform tran)
       {
           Items[index] = AddWidget<CircleBoxItemWidget>(tran);
           // If the card prefab did not load, the widget is created without a card.
           if (_itemCard != null)
           {
               var item = Object.Instantiate(_itemCard, tran);
               ((CircleBoxItemWidget)Items[index]).SetCard(item.transform);
           }
       }

       protected override void OnAnswerRight(HsGameItemBaseWidget item)
       {
           item.SpecialHide();
           _circleBox.PlayCardFlySound();
           CircleBoxItemWidget card = (CircleBoxItemWidget)item;
           card.CardTran.DOScale(Vector3.one * 320, 0.5f).SetLink(card.CardTran.gameObject);
           // The target is the slot's world position raised 0.5 units, passed through OnSetPos
           // together with the scene camera.
           card.CardTran.DOMove(OnSetPos(_circleBox.cardSlots[_endIndex].position + Vector3.up * 0.5f, _sceneCamera),
               0.5f).SetLink(card.CardTran.gameObject).OnComplete(() =>
           {
               card.CardTran.gameObject.SetActive(false);
               _circleBox.SetFixEffectPos(_endIndex);
               // base.OnAnswerRight is deferred until FixCard reports completion, so the round
               // advances only after the card sits in its slot.
               _circleBox.FixCard(_endIndex, card.UIText.text, () =>
               {
                   _endIndex++;
                   // With RoundCount 3, the third fixed card raises _endIndex to 3 and opens the
                   // box; earlier cards go straight to the base handling.
                   if (_endIndex == RoundCount)
                   {
                       _circleBox.OpenBox();
                       // The base call comes about 4.5 s later: 2.5 s of waiting, then the reveal
                       // tweens, then another 2 s.
                       AddCoroutine(WaitSomeTime(2.5f, () =>
                       {
                           base.OnAnswerRight(item);
                       }));
                   }
                   else
                   {
                       base.OnAnswerRight(item);
                   }
               });
           });
       }
       private IEnumerator WaitSomeTime(float time, Action action)
       {
           yield return Coro.Wait(time);
           _circleBox.PlayShowSound();
           _robe.gameObject.SetActive(true);
           // From() makes _robe grow from zero and rise from 1.1 units below to its placed pose
           // over 1.5 s.
           _robe.DOScale(0, 1.5f).From().SetLink(_robe.gameObject);
           _robe.DOBlendableLocalMoveBy(Vector3.up*-1.1f, 1.5f).From().SetLink(_robe.gameObject);
           // The camera turns and moves to the CEP transform over 1 s, while the reveal is still
           // playing.
           _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1).SetLink(_sceneCamera.gameObject);
           _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject);
           yield return Coro.Wait(2f);
           action.Invoke();
       }

       protected override void FindGameObject()
       {
           base.FindGameObject();
           _sceneCamera = FindObjectInGame<Camera>("Camera");
           _cameraEndPoint = FindObjectInGame<Transform>("CEP");
           _robe = FindObjectInGame<Transform>("新汉字-玄奘关卡-袈裟");
       }
    }
}
