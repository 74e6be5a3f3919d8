/*
 * Runs a wall-building round game. A brick prefab is loaded before the base load, and one copy is
 * placed under each answer item. Each right answer flies the next hidden wall brick from that
 * item's screen position along a curved path into its place in the wall. FindGameObject collects
 * the wall's child bricks into _parts in child order, and _currentRoundCount picks which brick
 * flies next, so the wall needs at least RoundCount children. The count only advances in the
 * tween's completion callback, and the base OnAnswerRight waits until the brick lands; on the
 * final round it also waits for an extra drop animation.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    
    public class HsXiuChangCheng0303Block : HsGameBaseBlock
    {
        public const string NAME = "HsXiuChangCheng0303Block";
    
        /// <summary>
        /// Added to the scene camera's z to give the depth used when the item's screen point is
        /// mapped back into the scene.
        /// </summary>
        private readonly float _relativeDep = 70;
        private readonly float _high = 3;
        private readonly float _scale = 0.8f;
        private GameObject _itemPre;
        private Camera _sceneCamera;
        private Transform _putEffect;
        private Vector3[] _paths = new Vector3[2];
        private List<Transform> _parts = new List<Transform>();
        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            var wall = FindObjectInGame<Transform>("建造城墙");
            _putEffect = FindObjectInGame<Transform>("放置特效02");
            foreach (Transform part in wall)
            {
                _parts.Add(part);
            }
        }

        protected override async UniTask Load()
        {
            var preLoad = AppCore.Res.LoadAsync<GameObject>("hscharacterxiuchangcheng.seg/prefab/item/砖头.prefab", Token);
            await preLoad;
            // Returns without running the base load if the block was destroyed while the prefab
            // was loading.
            if(Destroyed)return;
            // The prefab is kept only when both the load result and its inner result exist;
            // otherwise _itemPre stays null and items get no brick.
            if (preLoad.Result != null && preLoad.Result.Result != null)
            {
                _itemPre = preLoad.Result.Result;
            }
            await base.Load().SuppressCancellationThrow();
        }
        
        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsXiuChangCheng0303ItemWidget>(tran);
            // Without a loaded prefab SetItem is never called, so the widget's Effect stays unset.
            if (_itemPre != null)
            {
                var item = GameObject.Instantiate(_itemPre, tran);
                ((HsXiuChangCheng0303ItemWidget)Items[index]).SetItem(item.transform);
            }
        }

        //计算运动路径
        private Vector3[] GetPath(Vector3 starPos,Transform endPos)
        {
            // Arc apex is the point 80% (_scale) of the way from start to end, raised by _high;
            // for example, start (0,0,0) and end (10,0,0) give (8,3,0).
            var centerPos = (endPos.position - starPos) * _scale + starPos;
            // _paths is one shared array that is refilled each call, and DOPath below reads it
            // directly rather than the returned value.
            _paths[0] = centerPos +  Vector3.up * _high;
            _paths[1] = endPos.position;
            return _paths;
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            var item = (HsXiuChangCheng0303ItemWidget)itemBase;
            // Converts the item brick's position from UI-camera space to screen space, then back
            // to world space through the scene camera at the adjusted depth.
            var pos = AppCore.UI.UICamera.WorldToScreenPoint(item.Effect.position);
            pos.z = _sceneCamera.transform.position.z + _relativeDep;
            pos = _sceneCamera.ScreenToWorldPoint(pos);
            // Hides the item's own brick so that only the wall brick appears to fly out.
            item.Effect.gameObject.SetActive(false);
            //飞出砖块
            var brick = _parts[_currentRoundCount];
            GetPath(pos, _parts[_currentRoundCount]);
            
            brick.position = pos;
            brick.gameObject.SetActive(true);
            // Catmull-Rom curve through the raised midpoint to the brick's resting spot over 1
            // second; SetLink ties the tween to the brick's GameObject.
            brick.DOPath(_paths, 1, PathType.CatmullRom).SetLink(brick.gameObject).OnComplete(()=>
            {
                // Read before the increment, so the index still points at the brick that just
                // landed.
                _putEffect.position = _parts[_currentRoundCount].position;
                
                App.Main.EffectManager.PlayHolders(_putEffect.name,_putEffect.gameObject);
                Audio.Sound.PlayAsync("hscharacterxiuchangcheng.seg/audio/sound/xcc0202001.ogg", Token,false);

                _currentRoundCount++;
                if (_currentRoundCount == RoundCount)
                {
                    brick.gameObject.SetActive(true);
                    // On the last brick, after 0.5 s it animates from 10 units above its spot back
                    // down (From with SetRelative), and the base handler runs only after that.
                    brick.DOMoveY(10, 1).SetLink(brick.gameObject).SetDelay(0.5f).From().SetRelative().OnComplete(()=>
                    {
                        base.OnAnswerRight(item);
                    });
                    return;
                }

                base.OnAnswerRight(item);
            });
        }
    }
}
