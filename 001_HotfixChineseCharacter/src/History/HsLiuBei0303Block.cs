/*
 * Runs a sword-reveal round in which each correct answer flies that item's card onto the circle
 * box slot for the round and fixes its text there. Load places the circle box under the game
 * prefab and then loads the card prefab, one instance per answer widget. After the last card the
 * box opens, and 2.5 s later the camera moves while the sword is shown, turned to an anchor and
 * shaken with the curve from InitGameData.
 */
using System;
using Cysharp.Threading.Tasks;
using UnityEngine;
using XPI;
using static Hotfix.Audio;
using DG.Tweening;
using TMPro;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLiuBei0303Block : HsGameBaseBlock
    {
        CircleBoxWidget _circleBox;
        public const string NAME = "HsLiuBei0303Block";
        Camera _targetCamera;
        GameObject _itemCard;
        Transform _showThing;
        Transform _showThingPos;
        Transform _rotatePos;
        /// <summary>
        /// Eases the final shake; it is a flat curve at 0 when ComplexData is absent.
        /// </summary>
        AnimationCurve _shakeCurve;
        Transform _cameraEndPoint;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            if(AppCore.ComplexData!=null)
            {
                // The return skips the fallback below.
                _shakeCurve = AppCore.ComplexData.GetCurve("出现摇晃");
                return;
            }
            // A constant 0 curve used as an ease keeps the shake tween at its start rotation.
            _shakeCurve = AnimationCurve.Constant(0,1,0);
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = this.FindObjectInGame<Camera>("Camera");
            _showThing = this.FindObjectInGame<Transform>("剑");
            _showThingPos = this.FindObjectInGame<Transform>("ThingShowPos");
            _rotatePos = this.FindObjectInGame<Transform>("旋转位置");
            _cameraEndPoint = this.FindObjectInGame<Transform>("CameraEndPoint");
        }

        protected override async UniTask Load()
        {
            var resCircle = await AppCore.Res.LoadAsync<GameObject>(GetCircleBoxPath(),Token);
            if (Destroyed) return;
            if(resCircle!=null && resCircle.Result!=null)
            {
                // Placed under the game prefab with a fixed local scale, position and rotation.
                var go = GameObject.Instantiate(resCircle.Result,_view.GamePrefab.transform);
                go.transform.localScale = Vector3.one*2.1f;
                go.transform.localPosition = new Vector3(-19.06f,0.007f,13.75f);
                go.transform.localEulerAngles = new Vector3(0,-90,0);
                _circleBox = AddWidget<CircleBoxWidget>(go.transform);
            }
            
            // The second await is checked for teardown just like the first.
            var resCard = await AppCore.Res.LoadAsync<GameObject>(GetCircleBoxItemPath(),Token);
            if (Destroyed) return;
            if(resCard!=null && resCard.Result!=null)
                _itemCard = resCard.Result;
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<CircleBoxItemWidget>(tran);
            if(_itemCard!=null)
            {
                var item = GameObject.Instantiate(_itemCard,tran);
                ((CircleBoxItemWidget)Items[index]).SetCard(item.transform);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            _currentRoundCount++;
            // The slot index is zero-based: the first correct answer raises the count to 1 and
            // uses slot 0.
            _circleBox.SetFixEffectPos(_currentRoundCount - 1);
            _circleBox.PlayCardFlySound();
            var card = (CircleBoxItemWidget)item;
            // The card moves to the slot's effect position, passed through OnSetPos with
            // _targetCamera, while growing to a scale of 300; both take 0.5 s.
            card.CardTran.DOMove(OnSetPos(_circleBox.fixEffect.transform.position, _targetCamera),0.5f).SetLink(card.CardTran.gameObject);
            card.CardTran.DOScale(Vector3.one*300,0.5f).SetLink(card.CardTran.gameObject).OnComplete(()=>{
                card.CardTran.gameObject.SetActive(false);
                // The rest of the round waits for the box to finish fixing the card's text.
                _circleBox.FixCard(_currentRoundCount - 1,card.UIText.text,()=>{
                    if(_currentRoundCount==RoundCount)
                    {
                        _circleBox.OpenBox();
                        // The reveal starts 2.5 s after OpenBox, and the 1.5 s camera move runs
                        // alongside ShowThing.
                        AddTimeOut(()=>{
                            _targetCamera.transform.DOMove(_cameraEndPoint.position,1.5f).SetLink(_targetCamera.gameObject);
                            _circleBox.ShowThing(_showThing,_showThingPos,()=>{
                                // The sword first turns to the anchor's world rotation over 0.5 s.
                                _showThing.DORotate(_rotatePos.eulerAngles,0.5f).OnComplete
                                (()=>
                                {
                                    // Once parented to the anchor, the sword shakes toward local
                                    // (0, 0, 10) over 1 s, and the base handler runs without
                                    // waiting for the shake to end.
                                    _showThing.SetParent(_rotatePos);
                                    _showThing.DOLocalRotate(new Vector3(0,0,10),1).SetLink(_showThing.gameObject).SetEase(_shakeCurve);
                                    base.OnAnswerRight(item);
                                });
                                
                            });
                        },2.5f);
                    }
                    else
                    {
                        base.OnAnswerRight(item);
                    }
                });
            });
        }


    }
}
