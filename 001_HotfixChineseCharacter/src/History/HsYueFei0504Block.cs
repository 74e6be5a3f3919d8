/*
 * Fires a rocket from the answered item at the character; the item widgets show a rocket prefab
 * loaded in Load. Each shot maps the item's rocket from the UI camera into the scene camera and
 * flies a scene rocket to a launch point. Timers then send it on to the hit point. Each hit
 * triggers the character's Attacked animation. The last round also sets 累趴 and waits 0.5 s before
 * base handling.
 */
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System;
using UnityEngine;
using static Hotfix.Audio;

namespace Hotfix.ChineseCharacter.History
{
    public class HsYueFei0504Block : HsGameBaseBlock
    {
        public const string NAME = "HsYueFei0504Block";
        private Camera _targetCamera;
        private Animator _anim;
        private Transform _arrow;
        private Transform _arrowBeginTran;
        private Transform _arrowHitTran;

        private GameObject _hitEffectObj;
        private GameObject _arrowEffectObj;

        private AnimationCurve _curve;
        private Vector3 _oriArrowEuler;
        private Vector3 _oriArrowScale;
        private float _distance;
        private GameObject _itemPre;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected async override UniTask Load()
        {
            var _perfabReq = AppCore.Res.LoadAsync<GameObject>("hscharacteryuefei.seg/prefab/item/火箭.prefab", Token);
            await _perfabReq;
            // The prefab is kept only if the block was not destroyed during the await and a result
            // came back. Otherwise _itemPre stays null and AddItemWidget adds no rocket.
            if (!Destroyed && _perfabReq is { Result: not null })
                this._itemPre = _perfabReq.Result.Result;
            await base.Load();
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // Depth of the rocket in front of the camera minus the near plane. At 10 units with a
            // near plane of 0.3 this gives 9.7, the distance later walked along a ray that starts
            // at the near plane.
            _distance = Vector3.Dot(_arrow.position - _targetCamera.transform.position, _targetCamera.transform.forward) - _targetCamera.nearClipPlane;
            _oriArrowEuler = this._arrow.eulerAngles;
            _oriArrowScale = this._arrow.localScale;
            // Without ComplexData the strike falls back to a flat curve of value 0 over time 0 to
            // 1.
            if (AppCore.ComplexData)
            {
                this._curve = AppCore.ComplexData.GetCurve("敲击");
            }
            else
            {
                this._curve = AnimationCurve.Constant(0, 1, 0);
            }
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsYueFei0504ItemWidget>(tran);
            if (_itemPre != null)
            {
                // A fresh rocket copy is parented under each item and handed to its widget.
                var itemPre = GameObject.Instantiate(this._itemPre, tran);
               
                (Items[index] as HsYueFei0504ItemWidget)!.SetItem(itemPre.transform);
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _anim = FindObjectInGame<Animator>("小寒/小寒_NOani_0");
            _arrow = FindObjectInGame<Transform>("Camera/新汉字-大禹关卡2-火箭");
            _arrowBeginTran = FindObjectInGame<Transform>("箭出发位置");
            _arrowHitTran = FindObjectInGame<Transform>("箭攻击位置");
            _hitEffectObj = FindObjectInGame("马鞭抽马特效");
            _arrowEffectObj = FindObjectInGame("Camera/新汉字-大禹关卡2-火箭/火箭特效");
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsYueFei0504ItemWidget)itemBase;
            // Takes the UI rocket's screen position, casts a ray through that pixel from the scene
            // camera and walks _distance along it. The scene rocket thus appears over the item at
            // about its starting depth.
            _arrow.position = AppCore.UI.UICamera.WorldToScreenPoint(item.Arrow.transform.position);
            _arrow.position =
                _targetCamera.ScreenPointToRay(_arrow.position).GetPoint(_distance);
            // Restores the rotation and scale saved in InitGameData, since the previous shot
            // tweened them to the launch pose.
            _arrow.eulerAngles = _oriArrowEuler;
            _arrow.localScale=_oriArrowScale;
            item.Arrow.SetActive(false);
            _arrow.gameObject.SetActive(true);
            _arrow.DOScale(_arrowBeginTran.localScale, 1f).SetLink(_arrow.gameObject);
            _arrow.DORotate(_arrowBeginTran.eulerAngles, 1f).SetLink(_arrow.gameObject);
            _arrow.DOMove(_arrowBeginTran.position, 1f).SetLink(_arrow.gameObject).OnComplete(() =>
            {
                EffectManager.PlayHolders(_arrowEffectObj.name, _arrowEffectObj);
                // Both timers start together when the launch move ends. The strike move begins at
                // 0.5 s and the hit is resolved at 0.6 s.
                AddTimeOut(()=>
                {
                    Sound.PlayAsync("hscharacteryuefei.seg/audio/sound/yf0505001.ogg",Token);
                    _arrow.DOMove(_arrowHitTran.position, 0.5f).SetLink(_arrow.gameObject).SetEase(_curve);
                }, 0.5f);
                AddTimeOut(() =>
                {
                    EffectManager.PlayHolders(_hitEffectObj.name, _hitEffectObj);
                    _arrow.gameObject.SetActive(false);
                    EffectManager.HideHolders(_arrowEffectObj.name, _arrowEffectObj);
                    _currentRoundCount++;
                    _anim.SetTrigger("Attacked");
                    if (_currentRoundCount == RoundCount)
                    {
                        _anim.SetBool("累趴", true);
                        AddTimeOut(() => { base.OnAnswerRight(item); }, 0.5f);
                    }
                    else
                    {
                        base.OnAnswerRight(item);
                    }
                }, 0.6f);
            });
        }
    }
}
