/*
 * Each right answer throws the next cabbage from the basket in an arc onto the spot of a hidden
 * floating cabbage, then leaves it bobbing on the water. InitGameData pairs basket child i with
 * floating child i and hides the floating ones, which serve only as target poses. OnAnswerRight
 * takes the head of both lists and flies the basket child to its target along a path eased by
 * _fallCurve. It plays splash and ripple effects, and removes both heads only once the flight has
 * ended. The base class receives the answer after the cabbage lands.
 */
using System.Collections.Generic;
using App.Main;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using XPI;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.History
{
    public class HsXuanZang0103Block : HsGameBaseBlock
    {
        public new const string NAME = "HsXuanZang0103Block";

        #region private var

        private List<Transform> _cabbageInBasketList = new List<Transform>();
        private List<Transform> _flowCabbageList = new List<Transform>();
        private Camera _sceneCamera;
        private Transform _basket;
        private Vector3 _basketScreenPos;
        private AnimationCurve _fallCurve;
        private Transform _flowCabbageParent;
        private Transform _fallIntoWaterEffect;
        private Transform _ripplesEffect;

        #endregion private var
        
        protected override void InitGameData()
        {
            base.InitGameData();
            
            // The basket must have at least as many children as _flowCabbageParent, because each
            // index reads from both.
            for (int i = 0; i < _flowCabbageParent.childCount; i++)
            {
                _flowCabbageList.Add(_flowCabbageParent.GetChild(i));
                _flowCabbageList[i].gameObject.SetActive(false);
                _cabbageInBasketList.Add(_basket.GetChild(i));
            }
            _basketScreenPos = OnSetPos(_basket.position, _sceneCamera);
            if (AppCore.ComplexData != null)
            {
                // A curve from ComplexData eases the fall. Without ComplexData, a constant curve
                // is used instead.
                _fallCurve = AppCore.ComplexData.GetCurve("玄奘_关卡1-3");
            }
            else
            {
                _fallCurve =  AnimationCurve.Constant(0,1,0);
            }
        }
        
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.Hide();
            var cabbage = _cabbageInBasketList[0];
            // The cabbage leaves the basket's hierarchy, but _cabbageInBasketList still points at
            // it until the flight completes.
            cabbage.parent = _flowCabbageParent;
           
            Vector3[] paths = new Vector3[3];
            
            paths[0] = cabbage.position;
            paths[2] = _flowCabbageList[0].position; 
           
            // The control point sits 40% of the way along and 1.8 up. Start (0,1,0) and end
            // (5,0,0) give (2,-0.4,0)+(0,1,0)+(0,1.8,0) = (2,2.4,0).
            paths[1] = (paths[2] - paths[0]) * 0.4f + paths[0] + Vector3.up * 1.8f;

            _fallIntoWaterEffect.position = _flowCabbageList[0].position;
            
            // The splash plays at 1.4 s, shortly before the 1.7 s flight lands.
            AddTimeOut(() =>
            {  
                EffectManager.PlayHolders(_fallIntoWaterEffect.name,_fallIntoWaterEffect.gameObject);
            }, 1.4f);
            
            Audio.Sound.PlayAsync("hscharacterxuanzang.seg/audio/sound/xz0103001.ogg", Token, false);
            cabbage.DOScale(_flowCabbageList[0].localScale,1.7f).SetLink(cabbage.gameObject);
            cabbage.DOPath(paths, 1.7f, PathType.CatmullRom).SetEase(_fallCurve).SetLink(cabbage.gameObject).OnComplete(() =>
            {
                Transform ripples = Object.Instantiate(_ripplesEffect,_view.GamePrefab.transform);
                ripples.position = _flowCabbageList[0].position;
                ripples.rotation = _flowCabbageList[0].rotation;
                EffectManager.PlayHolders(ripples.name,ripples.gameObject);
                // Both heads are removed only here, so the next answer uses the next pair.
                _cabbageInBasketList.RemoveAt(0);
                _flowCabbageList.RemoveAt(0);
                // Endless bob: a +10 and then a -10 yoyo rotation about cabbage.forward, 1.6 s
                // each, with a 0.2 dip inserted at time 0 that lasts 3.2 s. It repeats until the
                // cabbage is destroyed, through SetLink.
                DOTween.Sequence().Append(cabbage.DOBlendableLocalRotateBy(cabbage.forward * 10, 0.8f).SetLoops(2, LoopType.Yoyo))
                    .Append(cabbage.DOBlendableLocalRotateBy(cabbage.forward * -10, 0.8f).SetLoops(2, LoopType.Yoyo))
                    .Insert(0,cabbage.DOBlendableLocalMoveBy(Vector3.up * -0.2f, 1.6f).SetLoops(2, LoopType.Yoyo)).SetLoops(-1)
                    .SetLink(cabbage.gameObject);
                base.OnAnswerRight(item);
            });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _basket = FindObjectInGame<Transform>("新汉字-仓颉关卡-篮子");
            _flowCabbageParent = FindObjectInGame<Transform>("白菜");
            _fallIntoWaterEffect = FindObjectInGame<Transform>("入水特效");
            _ripplesEffect = FindObjectInGame<Transform>("水面水波特效");
        }
    }
}
