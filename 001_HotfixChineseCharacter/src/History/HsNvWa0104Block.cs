/*
 * Runs a round game where each right answer feeds a soil pile and adds one clay figure to a row of
 * slots. A right answer flies a shared item effect from the selected item to the pile and grows
 * the pile along a curve. It then clones a template figure and moves it to the next free slot.
 * base.OnAnswerRight is called only when that move completes. Slot positions are read once from
 * the children of a marker object and used in order.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsNvWa0104Block:HsGameBaseBlock
    {
        public const string NAME = "HsNvWa0104Block";
        
        //土堆
        private Transform _shaDui;
        //模版泥人
        private GameObject _oriModel;
        
        private Transform _itemEffect;
        
        private List<Vector3> _modelPosList = new List<Vector3>();
        
        private Transform _modelPosAll;

        private Camera _sceneCamera;

        private AnimationCurve _curve;

        protected override void InitData()
        {
            base.InitData();
            // A single item effect is requested, and InitGameData keeps it as the one reused for
            // every answer.
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
        }


        protected override void FindGameObject()
        {
            base.FindGameObject();
            _shaDui = FindObjectInGame<Transform>("场景/新汉字-土堆");
            _oriModel = FindObjectInGame ("场景/泥人啊/泥人模板");
            _modelPosAll = FindObjectInGame<Transform>("场景/泥人位置");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
        }
        
        protected override void InitGameData()
        {
            base.InitGameData();
            // Slots are world positions in child order; MakeModel uses them from the front.
            for (int i = 0; i < _modelPosAll.childCount; i++)
            {
                _modelPosList.Add(_modelPosAll.GetChild(i).position);
            }
            _itemEffect = _itemEffectTrans[0];
            if (AppCore.ComplexData != null)
            {
                _curve = AppCore.ComplexData.GetCurve("女娲_关卡1-4");
            }
            else
            {
                // Fallback when no complex data exists: a curve whose value is 0 from time 0 to 1.
                _curve = AnimationCurve.Constant(0, 1, 0);
            }

            // Moves the tip button under the UI root, anchors it to the centre, and offsets it by
            // (24, 99).
            RectTransform rectTransform = _proxy.currentTipbutton.GetComponent<RectTransform>();
            rectTransform.SetParent(_uiProfile.uiObj.transform);
            rectTransform.anchorMin = Vector2.one*0.5f;
            rectTransform.anchorMax = Vector2.one*0.5f;
            rectTransform.anchoredPosition3D = new Vector3(24,99,0);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
            // Hides the flying effect once the right sound plays.
            _itemEffect.gameObject.SetActive(false);
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            // Base handling is deferred to the end of MakeModel.
            AddCoroutine(MakeModel(item));
        }

        private IEnumerator MakeModel(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            _itemEffect.gameObject.SetActive(true);
            _itemEffect.position = _selectItem.transform.position;
            // The target is the pile position shifted 0.15 on x, mapped through OnSetPos with the
            // scene camera.
            _itemEffect.DOMove(OnSetPos(_shaDui.position + new Vector3(0.15f, 0f, 0f),_sceneCamera),1f).SetLink(_itemEffect.gameObject);
            yield return Coro.Wait(1f);
            _shaDui.DOScale(1f,1f).SetEase(_curve).SetLink(_shaDui.gameObject);
            yield return Coro.Wait(1f);
            // The clone shares the template's parent and position, starts at scale zero, and is
            // activated before it grows to full size in 0.3 s.
            GameObject item1 = GameObject.Instantiate(_oriModel, _oriModel.transform.parent);
            item1.transform.position = _oriModel.transform.position;
            item1.transform.localScale = Vector3.zero;
            item1.SetActive(true);
            item1.transform.DOScale(Vector3.one, 0.3f).SetLink(item1);
            item1.transform.DOMove(_modelPosList[0],0.5f).SetLink(item1).OnComplete(() =>
            {
                // Removing the used slot makes index 0 the next slot in child order, so each right
                // answer takes one slot.
                _modelPosList.RemoveAt(0);
                base.OnAnswerRight(item);
            });
        }
    }
}
