/*
 * Runs a round-based puzzle in which each right answer flies the chosen item's brush copy to a
 * brush rest point, plays the _maoBi animation and tweens the material's _length value. Every
 * second answer also flies _qingJian along a path into the next child slot under the "请柬" object.
 * Load fetches the brush prefab and the material, FindGameObject caches scene objects,
 * InitGameData records start positions and resets the material, and OnAnswerRight chains the
 * tweens and timeouts. _currentRoundCount, _targetLength and _oldMaoBiPos carry state from one
 * answer to the next, and base.OnAnswerRight runs at the end of each chain.
 */
using System;
using static Hotfix.AppCore;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsCaiLun0402Block : HsGameBaseBlock
    {
        public const string NAME = "HsCaiLun0402Block";
        private Camera _sceneCamera;
        private Animator _maoBi;
        private Transform _qingJianAll;
        private Transform _qingJianEndPoint;
        private Transform _qingJian;
        private Transform _replacePos;
        private Transform _pathPos;
        private GameObject _itemPre;
        private Material _mat;
        /// <summary>
        /// Brush rest position. Its z moves by -0.25 after an odd answer and by +0.25 after an even
        /// one, so it alternates between two spots.
        /// </summary>
        private Vector3 _oldMaoBiPos;
        private Vector3 _oldQingJianPos;
        /// <summary>
        /// End value for the next _length tween: 0.05 after odd-count setup and 0.3 after an odd
        /// answer. Two answers therefore take the material from -0.2 through 0.05 to 0.3.
        /// </summary>
        private float _targetLength;
        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            // Loaded before base.Load. If it fails, _itemPre stays null and AddItemWidget adds
            // widgets without a brush copy.
            var brushRes = await AppCore.Res.LoadAsync<GameObject>("hscharactercailun.seg/prefab/item/笔.prefab", Token);
            // Once the block is destroyed during the await, this stops before base.Load or the
            // material load can run.
            if (Destroyed)
            {
                return;
            }
            if (brushRes != null && brushRes.Result != null)
            {
                _itemPre = brushRes.Result;
            }

            // SuppressCancellationThrow makes a cancelled base load return normally, so the
            // Destroyed check below still decides whether to go on.
            await base.Load().SuppressCancellationThrow();

            var invitationMatRes = await AppCore.Res.LoadAsync<Material>("hscharactercailun.seg/material/请柬.mat", Token);
            if (Destroyed)
            {
                return;
            }
            if (invitationMatRes != null && invitationMatRes.Result != null)
            {
                _mat = invitationMatRes.Result;
            }
        }

        /// <summary>
        /// Children of the "请柬" object in hierarchy order. Each even answer reveals the one at
        /// index _currentRoundCount / 2 - 1, so answer 2 reveals index 0 and answer 4 reveals index
        /// 1.
        /// </summary>
        private Transform[] _qingJians;

        protected override void InitGameData()
        {
            base.InitGameData();
            // Needs FindGameObject and Load first: the positions come from found transforms, and
            // _mat comes from the loaded material.
            _oldMaoBiPos = _replacePos.position;
            _oldQingJianPos = _qingJian.position;
            _mat.SetFloat("_length", -0.2f);
            _targetLength = 0.05f;
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsCaiLun0402ItemWidget>(tran);
            if (_itemPre != null)
            {
                // Each item gets its own copy, parented under the item's transform, which SetItem
                // then poses.
                var go = UnityEngine.Object.Instantiate(_itemPre, tran);
                ((HsCaiLun0402ItemWidget)Items[index]).SetItem(go.transform);
            }
        }
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _maoBi = FindObjectInGame<Animator>("毛笔/汉字@毛笔_互动_画图");
            _qingJianAll = FindObjectInGame<Transform>("请柬");
            _qingJianEndPoint = FindObjectInGame<Transform>("请柬展示点");
            _qingJian = FindObjectInGame<Transform>("新汉字-蔡伦关卡-请柬");
            _replacePos = FindObjectInGame<Transform>("毛笔");
            _pathPos = FindObjectInGame<Transform>("请柬/pos");
            var pa = FindObjectInGame<Transform>("请柬");
            _qingJians = new Transform[pa.childCount];
            for (int i = 0; i < pa.childCount; i++)
            {
                _qingJians[i] = pa.GetChild(i);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            var item = (HsCaiLun0402ItemWidget)itemBase;
            // The target is computed from the brush rest position before the odd/even branch below
            // shifts it.
            var endPos = OnSetPos(_oldMaoBiPos, _sceneCamera);
            // Counted up front, so the odd/even checks and the slot index below include this
            // answer.
            _currentRoundCount++;
            item.EffectObj.DORotateQuaternion(_replacePos.rotation, 1).SetLink(item.EffectObj.gameObject);
            item.EffectObj.DOScale(300, 1).SetLink(item.EffectObj.gameObject);
            item.EffectObj.DOMove(endPos, 1).SetLink(item.EffectObj.gameObject).OnComplete(() =>
            {
                // Zero scale hides the flown copy until ShowItem restores it.
                item.EffectObj.localScale = Vector3.zero;
                _replacePos.position = _oldMaoBiPos;
                _maoBi.gameObject.SetActive(true);
                _maoBi.SetTrigger("Play");
                Sound.PlayAsync("hscharactercailun.seg/audio/sound/cl0402002.ogg", Token);
                // A relative move of 0.3 back along z, lasting the same 1.5 s as the material
                // tween below.
                _replacePos.DOMoveZ(-0.3f, 1.5f).SetRelative(true).SetLink(_replacePos.gameObject);
                // Starts from the material's current value: an odd answer goes -0.2 → 0.05, and an
                // even one goes 0.05 → 0.3.
                float targetX = _mat.GetFloat("_length");
                DOTween.To(() => targetX,    // getter
                    x => targetX = x,       // setter
                    _targetLength,           // final value
                    1.5f                 // duration
                )
                    .OnUpdate(() =>
                    {
                        _mat.SetFloat("_length", targetX);
                    })
                    .SetLink(_view.GamePrefab).OnComplete(() =>
                    {
                        _maoBi.gameObject.SetActive(false);
                        item.EffectObj.localScale = Vector3.zero;
                        // An even answer completes a pair: the draw state is reset and _qingJian
                        // flies into its slot before the base handling runs.
                        if (_currentRoundCount % 2 == 0)
                        {
                            _targetLength = 0.05f;
                            // Subtracting a negative z offset adds 0.25, which undoes the odd
                            // branch's shift.
                            _oldMaoBiPos -= new Vector3(0, 0, -0.25f);
                            var pos = new[]
                            {
                                _pathPos.position,
                                _qingJians[_currentRoundCount / 2 - 1].position
                            };
                            // A CatmullRom path from the current position through _pathPos to the
                            // slot for this pair.
                            _qingJian.DOPath(pos, 1, PathType.CatmullRom).SetLink(_qingJian.gameObject).OnComplete(() =>
                            {
                                AddTimeOut(() =>
                                {
                                    // After 0.5 s the flying copy is hidden and the slot child is
                                    // shown. The material is reset so the next pair starts drawing
                                    // from -0.2.
                                    _qingJian.localScale = Vector3.zero;
                                    _qingJians[_currentRoundCount / 2 - 1].gameObject.SetActive(true);
                                    _mat.SetFloat("_length", -0.2f);
                                    _qingJian.position =new Vector3(-3, 1.1f, 0);
                                    // While rounds remain, _qingJian returns to its recorded
                                    // start. On the last round, the whole _qingJianAll group moves
                                    // to the end point instead.
                                    if (_currentRoundCount != RoundCount)
                                    {
                                        AddTimeOut(() =>
                                        {
                                            Sound.PlayAsync("hscharactercailun.seg/audio/sound/cl0402001.ogg", Token);
                                            _qingJian.localScale = Vector3.one * 1.5f;
                                            _qingJian.DOMove(_oldQingJianPos, 0.5f).SetLink(_qingJian.gameObject).OnComplete(() =>
                                            {
                                                base.OnAnswerRight(item);
                                            });
                                        }, 0.1f);
                                    }
                                    else
                                    {
                                        _qingJianAll.DOMove(_qingJianEndPoint.position, 1.5f).SetLink(_qingJian.gameObject)
                                            .OnComplete(() =>
                                            {
                                                base.OnAnswerRight(item);
                                            });
                                    }
                                }, 0.5f);

                            });
                        }
                        else
                        {
                            // Odd answer: the next one will draw from 0.05 to 0.3 with the brush
                            // 0.25 further along -z, and the base handling runs at once.
                            _targetLength = 0.3f;
                            _oldMaoBiPos += new Vector3(0, 0, -0.25f);
                            base.OnAnswerRight(item);
                        }
                    });
            });
        }
    }
}
