/*
 * Runs a round in which each item widget carries an instance of a straw prefab; a correct answer
 * sends the next scene prop in order from that instance's on-screen spot to its own place, growing
 * as it goes. Load fetches the prefab before base.Load, and AddItemWidget instantiates the prefab
 * under each widget. _currentRoundCount indexes _grass and rises only when the flight tween
 * completes, so _grass needs at least RoundCount children.
 */
using System;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsQiJiGuang0303Block : HsGameBaseBlock
    {
        public const string NAME = "HsQiJiGuang0303Block";
        /// <summary>
        /// Added to the scene camera's z to give the screen point its depth before conversion to a
        /// world point.
        /// </summary>
        private readonly float _dep = 28f;
        private Camera _sceneCamera;
        private Transform[] _grass;
        private GameObject _itemPre;
        private AnimationCurve _moveCurve; 

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }
        
        
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            var grassParent = FindObjectInGame<Transform>("道具");
            _grass = new Transform[grassParent.childCount];
            for (int i = 0; i < grassParent.childCount; i++)
            {
                _grass[i] = grassParent.GetChild(i);
            }
            
        }
        
        protected override async UniTask Load()
        {
            var resPre = await AppCore.Res.LoadAsync<GameObject>("hscharacterqijiguang.seg/prefab/item/稻草.prefab", Token);
            // The block may be destroyed during the await, so the prefab is not stored in that
            // case.
            if (Destroyed) return;
            if (resPre!=null && resPre.Result!=null)
            {
                _itemPre = resPre.Result;
            }
            // _itemPre is already set when base loading runs; a cancelled base load is swallowed
            // instead of thrown.
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index,Transform tran)
        {
            Items[index] = AddWidget<HsQiJiGuang0303ItemWidget>(tran);
            // If the prefab failed to load, no instance is made and the widget's Effect stays
            // unset.
            if (_itemPre != null)
            {
                var ins = GameObject.Instantiate(_itemPre,tran);
                (Items[index] as HsQiJiGuang0303ItemWidget).SetItem(ins.transform);
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            if (AppCore.ComplexData!=null)
            {
                _moveCurve = AppCore.ComplexData.GetCurve("拼东西运动");
            }
            else
            {
                // Fallback curve holding 0 over time 0 to 1, used as the move ease when no curve
                // data exists.
                _moveCurve = AnimationCurve.Constant(0f,1f,0f);
            }
        }
        
        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            var item = itemBase as HsQiJiGuang0303ItemWidget;
            
            // The instance's UI position becomes a screen point, which is then turned into a scene
            // point at the fixed depth.
            var effectPos = AppCore.UI.UICamera.WorldToScreenPoint(item.Effect.position);

            effectPos.z = _sceneCamera.transform.position.z + _dep;
            effectPos = _sceneCamera.ScreenToWorldPoint(effectPos);
            item.Effect.gameObject.SetActive(false);
            
            _ = Audio.Sound.PlayAsync("hscharacterqijiguang.seg/audio/sound/qjg0303001.ogg",Token);
            
            // The prop starts at half scale and grows to full size over one second.
            _grass[_currentRoundCount].localScale = Vector3.one*0.5f;
            _grass[_currentRoundCount].DOScale(1f,1f).SetLink(_grass[_currentRoundCount].gameObject);
                // With From, the prop starts at the converted effect point and moves back to its
                // placed position.
                _grass[_currentRoundCount].DOMove(effectPos,1.2f).SetEase(_moveCurve).From().SetLink(_grass[_currentRoundCount].gameObject).OnComplete(() =>
                {
                    // The index is advanced only after the flight, so the callback above still
                    // targets the same prop.
                    _currentRoundCount++;
                    base.OnAnswerRight(item);
                });
        }
        
        
    }
}
