/*
 * Runs one clothes-washing round game. Load fetches four clothing prefabs, and AddItemWidget puts
 * one under each item widget by index. FindGameObject caches scene objects and reads the basket
 * slots from the children of the in-basket transform. A correct answer runs a timed chain: the
 * scene clothing flies out of the chosen item's on-screen spot, drops into the water, and is
 * replaced by a fresh animated clone that is washed and then arcs into the next basket slot.
 * _currentRoundCount picks that slot and counts finished rounds, and base.OnAnswerRight runs only
 * after the clone lands.
 */
using System.Collections.Generic;
using static Hotfix.AppCore;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsXiShi0102Block : HsGameBaseBlock
    {
        private GameObject _itemPre0;
        private GameObject _itemPre1;
        private GameObject _itemPre2;
        private GameObject _itemPre3;
        public const string NAME = "HsXiShi0102Block";

        private Animator _washClothAnim;
        private Transform _washCloth;
        private Transform _cloth;
        private Transform _clothAnimTransform;
        private Transform _clothInBasket;
        private Transform _basket;
        private Transform _basketShowPoint;
        private Camera _sceneCamera;
        private GameObject _waveletEffect;

        /// <summary>
        /// GetPath uses these two values: _rate is how far along the start-to-end line the middle
        /// point sits, and _offestY is how high that point is lifted in world units.
        /// </summary>
        private float _rate = 0.75f;
        private float _offestY = 1.8f;
        /// <summary>
        /// Distance past the scene camera's z at which GetWorldPosition places a UI point.
        /// </summary>
        private float _depth = 15;
        private float _washClothFromScale = 1.8f;
        private List<Transform> _clothPointList = new ();

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            var itemPre0Request = await AppCore.Res.LoadAsync<GameObject>("hscharacterxishi.seg/prefab/item/衣服0.prefab", Token, ReleasePolicy.Level5);
            // The block can be destroyed during any await, so each load is followed by this check,
            // which stops the remaining loads and base.Load. A failed load leaves its prefab null,
            // and AddItemWidget then adds the widget without clothing.
            if (Destroyed) return;
            if (itemPre0Request != null && itemPre0Request.Result!=null) _itemPre0 = itemPre0Request.Result;
            
            var itemPre1Request = await AppCore.Res.LoadAsync<GameObject>("hscharacterxishi.seg/prefab/item/衣服1.prefab", Token, ReleasePolicy.Level5);
            if (Destroyed) return;
            if (itemPre1Request != null && itemPre1Request.Result!=null) _itemPre1 = itemPre1Request.Result;
            
            var itemPre2Request = await AppCore.Res.LoadAsync<GameObject>("hscharacterxishi.seg/prefab/item/衣服2.prefab", Token, ReleasePolicy.Level5);
            if (Destroyed) return;
            if (itemPre2Request != null && itemPre2Request.Result!=null) _itemPre2 = itemPre2Request.Result;
            
            var itemPre3Request = await AppCore.Res.LoadAsync<GameObject>("hscharacterxishi.seg/prefab/item/衣服3.prefab", Token, ReleasePolicy.Level5);
            if (Destroyed) return;
            if (itemPre3Request != null && itemPre3Request.Result!=null) _itemPre3 = itemPre3Request.Result;
            
            // Cancellation of the base load comes back as a result instead of an exception, so it
            // does not escape this method.
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = this.AddWidget<HsXiShi0102ItemWidget>(tran);
            // Indexes above 3 get no prefab, so their widgets stay without a Cloth.
            GameObject itemPre = index switch
            {
                0 => _itemPre0,
                1 => _itemPre1,
                2 => _itemPre2,
                3 => _itemPre3,
                _ => null
            };
            if (itemPre != null)
            {
                ((HsXiShi0102ItemWidget)Items[index]).SetItem(index, Object.Instantiate(itemPre, tran).transform);
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _washCloth = this.FindObjectInGame<Transform>("衣服");
            _clothAnimTransform = this.FindObjectInGame<Transform>("汉字@衣服_互动_洗衣服");
            _clothInBasket = this.FindObjectInGame<Transform>("新汉字-仓颉关卡-篮子 (1)/衣服位置");
            _basket = this.FindObjectInGame<Transform>("新汉字-仓颉关卡-篮子 (1)");
            _basketShowPoint = this.FindObjectInGame<Transform>("篮子展示位置");
            _waveletEffect = FindObjectInGame("出水特效");
            _sceneCamera = this.FindObjectInGame<Camera>("Camera");

            // Child order sets the slot for each round: the first finished round fills child 0,
            // and so on. The basket needs at least RoundCount children, or indexing
            // _clothPointList fails.
            for (int i = 0; i < _clothInBasket.childCount; i++)
            {
                _clothPointList.Add(_clothInBasket.GetChild(i));
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            HsXiShi0102ItemWidget item = (HsXiShi0102ItemWidget)itemBase;
            //新的衣服
            _cloth = Object.Instantiate(_clothAnimTransform,_clothAnimTransform.position,_clothAnimTransform.rotation,_clothAnimTransform.parent);
            _washClothAnim = _cloth.gameObject.GetComponent<Animator>();
            //打开洗衣服动画的衣服
            _washCloth.GetChild(item.ID).gameObject.SetActive(true);
            
            AddTimeOut(() =>
            {
                App.Main.EffectManager.PlayHolders(_waveletEffect.name,_waveletEffect);
            }, 1.2f);

            // From() makes both tweens run from the given values to the current ones. _washCloth
            // starts at 1.8 scale at the item's screen spot mapped into the world, then shrinks
            // back to its own pose, so it looks as if it comes out of the UI item.
            _washCloth.DOScale(_washClothFromScale, 1).From().SetLink(_washCloth.gameObject);
            item.Cloth.gameObject.SetActive(false);
            _washCloth.DOMove(GetWorldPosition(item.Cloth.position), 1).From().SetLink(_washCloth.gameObject).OnComplete(() =>
            {
                // The position is saved so it can be restored after the drop to the animator's
                // height. Without this, the From() tweens in later rounds would end at the lowered
                // spot.
                var originalPos = _washCloth.position;
                Sound.PlayAsync("hscharacterxishi.seg/audio/sound/xs0102001.ogg",Token);
                _washCloth.DOMoveY(_washClothAnim.transform.position.y, 0.5f).SetLink(_washCloth.gameObject).OnComplete(
                    () =>
                    {
                        _washCloth.GetChild(item.ID).gameObject.SetActive(false);
                        _washCloth.position = originalPos;
                        _cloth.Find("衣服" + item.ID).gameObject.SetActive(true);
                        App.Main.EffectManager.PlayHolders(_waveletEffect.name, _waveletEffect);
                        _washClothAnim.SetTrigger("Wash");
                
                        // This is an absolute world y, not an offset from where the clone is.
                        _cloth.DOMoveY(0.2f, 2).SetLink(_cloth.gameObject);
                        AddTimeOut(()=> { _cloth.GetChild(0).gameObject.SetActive(true); }, 1);
                        // Runs 3.6 s after the wash trigger. The clone is reparented under the
                        // basket slots and then scales, rotates and travels over the same 1.8 s.
                        AddTimeOut(() =>
                        {
                            _cloth.SetParent(_clothInBasket);
                            // _currentRoundCount is read when this callback runs, so it still
                            // points at the slot for the current round.
                            _cloth.DOScale(_clothPointList[_currentRoundCount].localScale, 1.8f)
                                .SetLink(_cloth.gameObject);
                            _cloth.DORotate(_clothPointList[_currentRoundCount].eulerAngles, 1.8f).SetDelay(0)
                                .SetLink(_cloth.gameObject);
                            _cloth.DOPath(GetPath(_cloth.position, _clothPointList[_currentRoundCount].position), 1.8f,
                                PathType.Linear,
                                PathMode.Full3D, 10).SetLink(_cloth.gameObject).OnComplete(() =>
                            {
                                // The count goes up only on arrival. With RoundCount 4, the fourth
                                // arrival makes it 4, so the basket moves to its show point first
                                // and the base handling runs after that move.
                                if (++_currentRoundCount >= RoundCount)
                                {
                                    _basket.DOMove(_basketShowPoint.position, 1).SetLink(_basket.gameObject).OnComplete(() =>
                                    {
                                        base.OnAnswerRight(item);
                                    });
                                }
                                else
                                {
                                    base.OnAnswerRight(item);
                                }
                            });
                        }, 4 - 0.4f);
                    });
            });
        }

        private Vector3 GetWorldPosition(Vector3 uiPos)
        {
            // UI point to screen, then to the world at _depth past the scene camera's z; exact only
            // when the camera looks along +z from z 0.
            Vector3 screenPos = AppCore.UI.UICamera.WorldToScreenPoint(uiPos);
            screenPos.z = _sceneCamera.transform.position.z + _depth;
            return _sceneCamera.ScreenToWorldPoint(screenPos);
        }

        private Vector3 GetUIPosition(Vector3 worldPos)
        {
            Vector3 screenPos = _sceneCamera.WorldToScreenPoint(worldPos);
            return AppCore.UI.UICamera.ScreenToWorldPoint(screenPos);
        }

        private Vector3[] GetPath(Vector3 starPos, Vector3 endPos)
        {
            Vector3[] path = new Vector3[3];
            // Example: start (0,0,0) and end (4,0,0) with _rate 0.75 give a middle point of
            // (3,0,0), which is raised to (3,1.8,0). The linear path makes a raised bend three
            // quarters of the way along.
            Vector3 midPos = (endPos - starPos) * _rate + starPos;
            path[0] = starPos;
            path[1] = midPos + Vector3.up * _offestY;
            path[2] = endPos;
            return path;
        }
    }
}
