/*
 * Turns each correct answer into a short scene: rounds 1 to 6 dig a hole, and later rounds drop
 * straw into it. Load stores a shovel, a dig effect and a straw prefab before awaiting base.Load.
 * AddItemWidget places copies of them in each answer slot. FindGameObject must run before
 * OnAnswerRight, because the answer code reads the camera, the hole mesh and the straw objects it
 * finds. _currentRoundCount picks the branch and the straw index. _oldScale and _currentScale
 * carry the hole's blend-shape weight from one dig to the next.
 */
using UnityEngine;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using static XPI.Res;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.History
{
    public class HsYueFei0302Block : HsGameBaseBlock
    {
        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        /// <summary>
        /// After each await, the method returns early if the block was destroyed, so no field is
        /// set afterwards. A null handle or null result leaves that prefab field null.
        /// </summary>
        protected override async UniTask Load()
        {
            var itemPre = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/prefab/item/铲子.prefab",Token);
            if (Destroyed) return;
            if (itemPre != null&&itemPre.Result != null) _itemPre = itemPre.Result; 
            var itemEffect = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/effect/铲土特效/铲土特效.prefab", Token);
            if (Destroyed) return;
            if (itemEffect != null&&itemEffect.Result != null) _itemEffect = itemEffect.Result;
            var itemStrawPre = await AppCore.Res.LoadAsync<GameObject>("hscharacteryuefei.seg/prefab/item/稻草.prefab",Token);
            if (Destroyed) return;
            if (itemStrawPre != null&&itemStrawPre.Result != null) _itemStrawPre = itemStrawPre.Result; 
            await base.Load().SuppressCancellationThrow();
        }
        /// <summary>
        /// Only the shovel prefab is checked. If it is missing, the widget gets no tool and its
        /// CurrentTool stays null. The effect is made a child of the shovel so it moves with it,
        /// while the straw is a child of the slot.
        /// </summary>
        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsYueFei0302ItemWidget>(tran);
            if (_itemPre != null)
            {
                var item = UnityEngine.Object.Instantiate(_itemPre,tran);
                var effect = UnityEngine.Object.Instantiate(_itemEffect, item.transform);
                var straw = UnityEngine.Object.Instantiate(_itemStrawPre, tran);
                ((HsYueFei0302ItemWidget)Items[index]).SetItem(item.transform,straw.transform,effect);
            }
        }

        public const string NAME = "HsYueFei0302Block";

        private Camera _targetCamera;
        private SkinnedMeshRenderer _holeMeshRender;
        public Transform[] _grass;

        protected override void InitGameData()
        {
            base.InitGameData();
            // Six digs share the 100 weight, so each step is 16.67.
            _delta = 100 / 6f;
        }
        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            var item = ((HsYueFei0302ItemWidget)itemBase);
            _currentRoundCount++;

            // The counter was already incremented, so this branch covers the first six correct
            // answers.
            if (_currentRoundCount < 7)
            {
                // The first dig leaves the weight at 100, so its tween runs from 100 to 100. The
                // second runs from 100 to 83.33, and the sixth from 33.33 to 16.67.
                if (_currentRoundCount > 1)
                {
                    _oldScale = _currentScale;
                    _currentScale -= _delta;
                }
                var endPos = OnSetPos(_holeMeshRender.transform.position, _targetCamera);
                item.CurrentTool.DOMove(endPos, 0.5f).SetLink(item.CurrentTool.gameObject).OnComplete(() =>
                {
                    Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty08001.ogg",Token);
                    item.ToolAnim.SetTrigger("挖土");
                    // The 0.32 s delay matches SetDelay on the blend-shape tween, so the dirt
                    // effect appears as the hole starts changing.
                    AddTimeOut(() =>
                    {
                        if (_currentRoundCount == 1)
                        {
                            AddWidget<ManGu_Space2Widget>(_sceneObj.transform).HideHole();
                        }
                        item.Effect.SetActive(true);
                    }, 0.32f);
                    // The getter supplies the start value, and the setter writes only the blend
                    // shape, so _oldScale itself is not changed by the tween.
                    DOTween.To(()=> _oldScale, x=> _holeMeshRender.SetBlendShapeWeight(0, x), _currentScale,0.45f).SetLink(_holeMeshRender.gameObject).SetDelay(0.32f).OnComplete(()=>
                    {
                        // base.OnAnswerRight runs only after this final 1000-unit slide along x. A
                        // dig therefore takes about 0.5 + 0.32 + 0.45 + 1 s before the round
                        // advances.
                        item.ToolAnim.transform.DOMove(item.ToolAnim.transform.position + new Vector3(1000f, 0f, 0f), 1f).SetLink(item.ToolAnim.gameObject).OnComplete(() =>
                        {
                            item.Effect.SetActive(false);
                            base.OnAnswerRight(item);
                            // After the sixth dig, every slot switches to its straw prop (Tools
                            // index 1) for the rounds that follow.
                            if (_currentRoundCount == 6)
                            {
                                for (int i = 0; i < Items.Length; i++)
                                {
                                    ((HsYueFei0302ItemWidget)Items[i]).SetCurrentTool(1);
                                }
                            }

                        });
                    }) ;
                });
            }
            else
            {
                // The tool's UI-camera screen point becomes the start of the straw's flight. Its z
                // is set to the scene camera's z plus _dep (30), and ScreenToWorldPoint uses that
                // as depth.
                var firstPos = AppCore.UI.UICamera.WorldToScreenPoint(item.CurrentTool.position);
                firstPos.z = _targetCamera.transform.position.z + _dep;
                firstPos = _targetCamera.ScreenToWorldPoint(firstPos);
                item.CurrentTool.gameObject.SetActive(false);
                // Round 7 uses _grass[0] and round 12 uses _grass[5].
                var grass = _grass[_currentRoundCount - 7];
                grass.localScale = Vector3.one * 0.5f;
                grass.gameObject.SetActive(true);
                grass.DOScale(1.5f, 1f).SetLink(grass.gameObject);
                // From() makes the straw fly from the slot position to its own placed position
                // while it scales from 0.5 to 1.5.
                grass.DOMove(firstPos, 1f).From().SetLink(grass.gameObject).OnComplete(() =>
                {
                    Audio.Sound.PlayAsync("hscharacteryuefei.seg/audio/sound/yf0302001.ogg",Token);
                    base.OnAnswerRight(item);
                });
            }

        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _holeMeshRender = FindObjectInGame<SkinnedMeshRenderer>("汉字@土坑_互动_挖土_NOani_0/土坑");
            // Straw objects are collected in child order from the hole's parent. Only six slots
            // exist, so more than six matching children would throw.
            _grass = new Transform[6];
            var parent = _holeMeshRender.transform.parent;
            var grassIndex = 0;
            for (int i = 0; i < parent.childCount; i++)
            {
                if (parent.GetChild(i).name.Contains("稻草"))
                {
                    _grass[grassIndex] = parent.GetChild(i);
                    grassIndex++;
                }
            }
        }

        private float _delta;
        private GameObject _itemPre;
        private GameObject _itemStrawPre;
        private GameObject _itemEffect;
        private readonly float _dep = 30f;
        /// <summary>
        /// Both values start at full weight, 100, and are lowered only by OnAnswerRight.
        /// </summary>
        private float _oldScale = 100;
        private float _currentScale = 100;
    }
}
