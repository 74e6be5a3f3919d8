/*
 * Runs a LuBan0202 drawing round in which each correct answer draws two scroll parts, one after
 * the other, before the base class's right-answer handling runs. Each item gets its own instance
 * of the loaded brush prefab. On a correct answer that instance flies to a scroll part and hands
 * over to the scene brush object, which plays its animator trigger while the part's shader
 * "_length" value is tweened. HsLuBan0202Block holds the shared state: the part index, the scene
 * brush, one MaterialPropertyBlock and the renderers found in FindGameObject.
 * HsLuBan0202ItemWidget holds each item's brush instance and puts it back in place when the item
 * is shown.
 */
using System;
using System.Collections.Generic;
using App.Main;
using ArabicSupport;
using Cinemachine;
using DG.Tweening;
using Cysharp.Threading.Tasks;
using static Hotfix.Audio;
using Hotfix.ChineseCharacter.Misc;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XPI;
using static XPI.Res;
using Debug = UnityEngine.Debug;

namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    ///   鲁班锁0202
    /// </summary>

    public class HsLuBan0202Block : HsGameBaseBlock
    {
        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
            _uiProfile = UIs.FrmLuBan0202;
        }

        protected override async UniTask Load()
        {
            // Awaits the brush prefab with the block's token; the Destroyed check drops the result
            // if the block was torn down during the await.
            IRes<GameObject> go = await AppCore.Res.LoadAsync<GameObject>("hscharacterluban.seg/prefab/item/毛笔.prefab", Token);
            if (Destroyed)
                return;
            // A failed load leaves _itemPre null, and AddItemWidget then creates items without a
            // brush instance.
            if (go != null && go.Result != null)
            {
                _itemPre = go.Result;
            }

            // SuppressCancellationThrow returns cancellation of the base load as a flag instead of
            // throwing, and that flag is ignored here.
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsLuBan0202ItemWidget>(tran);
            if (_itemPre != null)
            {
                // Each item gets its own brush instance parented under its transform; SetItem
                // positions it and records the pose that ShowItem restores.
                var obj = UnityEngine.Object.Instantiate(_itemPre, tran);
                ((HsLuBan0202ItemWidget)Items[index]).SetItem(obj.transform);
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _materialBlock = new MaterialPropertyBlock();
        }

        protected override void OnFirstInitItem()
        {
            for (int i = 0; i < _meshMaterials.Length; i++)
            {
                // Sets every part to its start value, y * 1.4; for part 0 that is -63 * 1.4 =
                // -88.2. The one property block is reused, so each renderer takes the value set
                // just before its own SetPropertyBlock call.
                _materialBlock.SetFloat("_length", _shaderLength[i].y * 1.4f);
                _meshMaterials[i].SetPropertyBlock(_materialBlock);
            }

            base.OnFirstInitItem();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsLuBan0202ItemWidget)itemBase;
            item.SpecialHide();
            //被解决的积木块数
            var index = _currentIndex;
            // The index is copied so the callbacks keep this part even after PlayOver advances
            // _currentIndex; z is zeroed so the brush instance flies to the part in the z = 0
            // plane.
            var effectPos = _parts[index].position;
            effectPos.z = 0;
            item.EffectObj.DOLocalRotate(new Vector3(90, -180, -8.362f), 0.5f).SetLink(item.EffectObj.gameObject);
            item.EffectObj.DOMove(effectPos, 0.5f).SetLink(item.EffectObj.gameObject)
                .OnComplete(() =>
                {
                    // Tweens "_length" from y * 1.4 to x * 1.4 over 1.44 s; for part 0 this runs
                    // from -88.2 to 105.
                    DOTween
                        .To(() => _shaderLength[index].y * 1.4f, x =>
                        {
                            _materialBlock.SetFloat("_length", x);
                            _meshMaterials[index].SetPropertyBlock(_materialBlock);
                        }, _shaderLength[index].x * 1.4f, 1.44f).SetLink(_view.GamePrefab);
                    Sound.PlayAsync($"hscharacterluban.seg/audio/sound/gsp0202001.ogg", Token);
                    // The scene brush takes over at the instance's spot plus _offest, so the
                    // animator trigger plays on one shared object.
                    _maoBi.position = item.EffectObj.position + _offest;
                    item.EffectObj.gameObject.SetActive(false);
                    _maoBi.gameObject.SetActive(true);
                    _animatorController.SetTrigger($"Play");
                    _parts[index].gameObject.SetActive(true);
                    // After 1.4 s, PlayOver decides whether this item still has its second part to
                    // draw.
                    AddTimeOut(() => { PlayOver(item); }, 1.4f);
                });
        }

        /// <summary>
        /// Each correct answer covers two parts, so an even index after the increment means the
        /// item is done. Traced from 0: part 0 is drawn, then the index becomes 1 (odd) and part 1
        /// is drawn, then it becomes 2 (even) and the item goes to the base handler.
        /// </summary>
        public void PlayOver(HsLuBan0202ItemWidget item)
        {
            _currentIndex++;
            if (_currentIndex % 2 == 0)
            {
                _maoBi.gameObject.SetActive(false);
                //切换到下个积木块
                _currentRoundCount++;
                item.transform.localScale = Vector3.zero;
                base.OnAnswerRight(item);
            }
            else
            {
                var index = _currentIndex;
                var effectPos = _parts[index].position;
                effectPos.z = 0;
                // Glides the scene brush to the odd part, keeping the same _offest, then repeats
                // the drawing steps used for the first part.
                _maoBi.transform.DOMove(effectPos + _offest,0.5f)
                    .SetLink(_maoBi.gameObject).OnComplete(() =>
                    {
                        DOTween
                            .To(() => _shaderLength[index].y * 1.4f, x =>
                            {
                                _materialBlock.SetFloat("_length", x);
                                _meshMaterials[index].SetPropertyBlock(_materialBlock);
                            }, _shaderLength[index].x * 1.4f, 1.44f).SetLink(_view.GamePrefab);
                        Sound.PlayAsync($"hscharacterluban.seg/audio/sound/gsp0202001.ogg", Token);
                        _animatorController.SetTrigger($"Play");
                        _parts[index].gameObject.SetActive(true);
                        AddTimeOut(() => { PlayOver(item); }, 1.4f);
                    });
            }
        }

        /// <summary>
        /// Per-part shader values, indexed like _parts and _meshMaterials: y is the start and x the
        /// end of "_length", each scaled by 1.4 where used. The 12 entries match the 12 renderer
        /// slots.
        /// </summary>
        private readonly Vector2[] _shaderLength =
        {
            new(75, -63),
            new(65, -50),
            new(88, -75),
            new(95, -75),
            new(188, -143),
            new(167, -148),
            new(230, 60),
            new(336, 174),
            new(300, 207),
            new(-29, -106),
            new(-87, -256),
            new(-107, -303)
        };

        private readonly Vector3 _offest = new Vector3(50, -30, 0);
        private List<Transform> _parts = new List<Transform>();
        private MeshRenderer[] _meshMaterials = new MeshRenderer[12];
        private GameObject _itemPre;
        private MaterialPropertyBlock _materialBlock;
        /// <summary>
        /// Index of the next part to draw; it rises by two per correct answer, so answer n uses
        /// parts 2n and 2n + 1.
        /// </summary>
        private int _currentIndex = 0;
        public const string NAME = "HsLuBan0202Block";
        private Transform _maoBi;
        private Animator _animatorController;

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _maoBi = this.FindObjectInUI<Transform>("毛笔");
            _animatorController = this.FindObjectInUI<Animator>("毛笔/汉字@毛笔_互动_画图");
            var root = this.FindObjectInUI<Transform>("卷轴");
            // Every child of the "卷轴" root becomes a part, in child order, but only the first 12
            // children supply a renderer.
            for (int i = 0; i < root.childCount; i++)
            {
                _parts.Add(root.GetChild(i));
                if (i < _meshMaterials.Length)
                {
                    _meshMaterials[i] = root.GetChild(i).GetComponent<MeshRenderer>();
                }
            }
        }
    }

    public class HsLuBan0202ItemWidget : HsGameItemBaseWidget
    {
        public Transform EffectObj { get; private set; }

        protected HsLuBan0202ItemWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Gives the brush instance a fixed local pose and records it, so ShowItem can undo the
        /// move, turn and hiding done in OnAnswerRight.
        /// </summary>
        public void SetItem(Transform item)
        {
            EffectObj = item;
            item.localPosition = new Vector3(-16f, 17f, 0);
            item.localEulerAngles = new Vector3(0, -180, 37);
            item.localScale = Vector3.one * 439.6f;
            _oriScle = EffectObj.localScale;
            _oriPos = EffectObj.localPosition;
            _oriQua = EffectObj.localRotation;
            _shakeTran = item;
        }

        /// <summary>
        /// Restores the brush instance first, because an earlier correct answer moved, rotated and
        /// deactivated it.
        /// </summary>
        public override void ShowItem()
        {
            EffectObj.localPosition = _oriPos;
            EffectObj.localScale = _oriScle;
            EffectObj.localRotation = _oriQua;
            EffectObj.gameObject.SetActive(true);
            base.ShowItem();
        }

        private Vector3 _oriScle;
        private Vector3 _oriPos;
        private Quaternion _oriQua;
    }
    public class UI_Frm_LuBan0202Mediator : UI_Frm_HsGameBaseMediator
    {
        public new const string NAME = "UI_Frm_LuBan0202Mediator";

        public UI_Frm_LuBan0202Mediator(object viewComponent) : base(viewComponent)
        {
            // Keeps a typed view reference; if the component is another type, the `as` cast leaves
            // it null.
            _view = viewComponent as UI_Frm_LuBan0202View;
        }

        private readonly UI_Frm_LuBan0202View _view;
    }
}
