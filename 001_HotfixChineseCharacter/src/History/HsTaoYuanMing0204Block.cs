/*
 * Runs a round-based game in which each correct answer pours one ingredient into a jar. Load
 * fetches an item prefab, and AddItemWidget gives each answer widget its own copy. InitItems
 * switches every widget to the current ingredient type. OnAnswerRight copies that ingredient into
 * the scene, flies it in from the chosen widget's screen spot and plays a per-type pour animation.
 * After a per-type delay it counts the round, moves to the next ingredient every three rounds, and
 * closes the jar with a camera move once RoundCount is reached.
 */
using System;
using System.Collections.Generic;
using static Hotfix.Audio;
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using XPI.Impl;

namespace Hotfix.ChineseCharacter.History
{
    public class HsTaoYuanMing0204Block : HsGameBaseBlock
    {
        #region 名字

        public new const string NAME = "HsTaoYuanMing0204Block";
        #endregion

        /// <summary>
        /// The order of these values matters: the integer value is used as the child index into
        /// _materials and into each widget's material list, so both hierarchies must list the
        /// ingredients in this same order.
        /// </summary>
        public enum WineMaterial
        {
            菊花,
            枸杞,
            酒,
            糯米
        }

        #region 零件

        /// <summary>
        /// Scene templates, one child per WineMaterial value; copies are made from here and the
        /// template itself is never moved.
        /// </summary>
        private Transform _materials;
        private Transform _cover;
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private Transform _waterPlane;

        #endregion
        #region 方法

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        /// <summary>
        /// The x value is the water surface's start height and the y value its end height; _upDelta
        /// splits the gap between them into three equal steps.
        /// </summary>
        private Vector2 _waterPlaneStartEndEnd = new Vector2(-0.09f, 0);

        protected override async UniTask Load()
        {
            var itemPre = await AppCore.Res.LoadAsync<GameObject>("hscharactertaoyuanming.seg/prefab/item/材料.prefab", Token);
            // The block can be torn down while the load is pending, so it stops here rather than
            // touching a dead block.
            if (Destroyed) return;

            if (itemPre != null)
            {
                if(itemPre.Result!=null)
                    _itemPre = itemPre.Result;
            }
            // Cancellation of the base load is swallowed so that leaving mid-load does not surface
            // as an exception from this override.
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsTaoYuanMing0204ItemWidget>(tran);
            // Without the prefab the widget is created but SetItem is never called, so it gets no
            // materials.
            if (_itemPre != null)
            {
                var item=UnityEngine.Object.Instantiate(_itemPre, tran);
                ((HsTaoYuanMing0204ItemWidget)Items[index]).SetItem(item.transform);
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _materials = FindObjectInGame<Transform>("材料");
            _cover= FindObjectInGame<Transform>("新汉字-李白互动-酒缸/新汉字-李白互动-酒缸封口");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CEP");
            _waterPlane= FindObjectInGame<Transform>("新汉字-李白互动-酒缸/水面特效");
        }


        private GameObject _pourWineEffect;
        private GameObject _pourRiceEffect;

        protected override void InitGameData()
        {
            base.InitGameData();
            _currentMaterial = null;
            // With the range (-0.09, 0) this gives 0.09 / 3 = 0.03 per rice pour, so three pours
            // lift the surface across the whole range.
            _upDelta = (_waterPlaneStartEndEnd.y - _waterPlaneStartEndEnd.x)/3;
        }

        protected override void InitItems(List<string> words)
        {
            // The scene copy from the previous correct answer still exists at this point;
            // destroying it first keeps copies from piling up round after round.
            if (_currentMaterial != null)
            {
                UnityEngine.Object.Destroy(_currentMaterial.gameObject);
            }
            _currentMaterial = null;
            base.InitItems(words);
            // This runs after base.InitItems so the widgets already exist; each one is switched to
            // the ingredient for the current block of three rounds.
            for (int i = 0; i < Items.Length; i++)
            {
                ((HsTaoYuanMing0204ItemWidget)Items[i]).SetMaterial((int)_currentMaterialType);
            }
        }

        private float _upDelta;
        private GameObject _itemPre;

        /// <summary>
        /// Converts a point on the UI camera to the scene camera, so a scene object can appear to
        /// come out of a UI widget. The depth passed to ScreenToWorldPoint is the scene camera's
        /// own z plus 10.
        /// </summary>
        private Vector3 GetWorldPosition(Vector3 uiPos)
        {
            var uiScreenPosition = AppCore.UI.UICamera.WorldToScreenPoint(uiPos);
            uiScreenPosition.z = _sceneCamera.transform.position.z + 10;
            return _sceneCamera.ScreenToWorldPoint(uiScreenPosition);
        }
        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsTaoYuanMing0204ItemWidget)itemBase;
            itemBase.SpecialHide();
            // Hides the widget's own icon so that only the scene copy appears to leave the widget.
            item.CurrentMaterial.gameObject.SetActive(false);
            _currentMaterial = UnityEngine.Object.Instantiate(_materials.GetChild((int)_currentMaterialType), _materials);
            _currentMaterial.gameObject.SetActive(true);
            // This is the delay before the round is counted. Wine adds 0.5 s and rice adds 0.7 s,
            // to cover their longer pours: 3.5 s and 3.7 s.
            var time = 3f;
            switch (_currentMaterialType)
            {
                case WineMaterial.菊花:
                case WineMaterial.枸杞:
                    // From() plays the move in reverse, so the copy starts at the widget's
                    // position and lands on its template spot. The 45° tilt then slides the first
                    // child 0.8 to the left, shrinks it to nothing, levels the copy again and
                    // slides it 4 units out to the right.
                    _currentMaterial.DOMove(GetWorldPosition(item.CurrentMaterial.position), 0.5f)
                        .From()
                        .OnComplete(() =>
                        {
                            var ball = _currentMaterial.GetChild(0);
                            Sound.PlayAsync("hscharactertaoyuanming.seg/audio/sound/tym0204001.ogg", Token, false);
                            _currentMaterial.DOLocalRotate(Vector3.forward * 45, 0.5f)
                                .SetEase(Ease.InBack).SetLink(_currentMaterial.gameObject).OnComplete(() =>
                                {
                                    ball.DOLocalMoveX(-0.8f, 0.8f).SetLink(ball.gameObject).OnComplete(() =>
                                    {
                                        ball.localScale = Vector3.zero;
                                        _currentMaterial.DOLocalRotate(Vector3.zero, 0.5f).SetLink(_currentMaterial.gameObject)
                                            .OnComplete(() =>
                                            {
                                                _currentMaterial.DOBlendableLocalMoveBy(Vector3.right * 4, 1)
                                                    .SetDelay(0.1f).SetLink(_currentMaterial.gameObject);
                                            });
                                    });
                                });
                        });
                    break;
                case WineMaterial.酒:
                    time += 0.5f;
                    // The effect is found on the new copy before any tween runs, because the
                    // callbacks below use this field.
                    _pourWineEffect = _currentMaterial.Find("陶渊明_倒酒特效").gameObject;
                    _currentMaterial.DOMove(GetWorldPosition(item.CurrentMaterial.position), 0.5f)
                        .From().SetLink(_currentMaterial.gameObject);
                    Sound.PlayAsync("hscharactertaoyuanming.seg/audio/sound/tym0204002.ogg", Token, false);
                    _currentMaterial.DOLocalRotate(Vector3.forward * 61.5f, 0.5f)
                        .SetEase(Ease.InQuad).SetLink(_currentMaterial.gameObject).OnComplete(() =>
                        {
                            App.Main.EffectManager.PlayHolders(_pourWineEffect.name, _pourWineEffect);
                            AddTimeOut(() =>
                            {
                                App.Main.EffectManager.HideHolders(_pourWineEffect.name, _pourWineEffect);
                            }, 1.2f);
                            // The 1.5 s delay lets the pour effect, which is hidden after 1.2 s,
                            // finish before the jug tips back.
                            _currentMaterial.DOLocalRotate(Vector3.zero, 0.6f).SetEase(Ease.InBack)
                                .SetDelay(1.5f)
                                .SetLink(_currentMaterial.gameObject)
                                .OnComplete(
                                    () =>
                                    {
                                        _currentMaterial.DOBlendableLocalMoveBy(Vector3.right * 4, 1)
                                            .SetDelay(0.3f).SetLink(_currentMaterial.gameObject);
                                    });
                        });

                    break;
                case WineMaterial.糯米:
                    time += 0.7f;
                    _pourRiceEffect = _currentMaterial.Find("陶渊明_倒米特效").gameObject;
                    _currentMaterial.DOMove(GetWorldPosition(item.CurrentMaterial.position), 0.5f)
                        .From()
                        .SetLink(_currentMaterial.gameObject)
                        .OnComplete(() =>
                        {
                            var rice = _currentMaterial.GetChild(0);
                            // Both rotations are relative: +40° to pour and -36° to return, so the
                            // sack ends 4° off its starting angle before it slides away.
                            _currentMaterial.DOBlendableLocalRotateBy(Vector3.forward * 40, 0.5f)
                                .SetLink(_currentMaterial.gameObject)
                                .SetEase(Ease.InBack).OnComplete(() =>
                                {
                                    App.Main.EffectManager.PlayHolders(_pourRiceEffect.name, _pourRiceEffect);
                                    Sound.PlayAsync("hscharactertaoyuanming.seg/audio/sound/tym0204003.ogg", Token, false);
                                    // SetRelative adds _upDelta to the current height, so each
                                    // rice pour raises the water one step from wherever it already
                                    // is.
                                    _waterPlane.DOLocalMoveY(_upDelta, 1.2f).SetRelative()
                                        .SetEase(Ease.Linear).SetDelay(0.2f).SetLink(_waterPlane.gameObject);
                                    AddTimeOut(() =>
                                    {
                                        App.Main.EffectManager.HideHolders(_pourRiceEffect.name, _pourRiceEffect);
                                    }, 0.8f);
                                    rice.DOScale(Vector3.zero, 1.2f).SetLink(rice.gameObject);
                                    AddTimeOut(() =>
                                    {
                                        _currentMaterial.DOBlendableLocalRotateBy(Vector3.forward * -36, 0.5f)
                                            .SetLink(_currentMaterial.gameObject)
                                            .OnComplete(() =>
                                            {
                                                _currentMaterial.DOBlendableLocalMoveBy(Vector3.right * 4, 1)
                                                    .SetLink(_currentMaterial.gameObject)
                                                    .SetDelay(0.1f);
                                            });
                                    }, 1.5f);
                                });
                        });

                    break;
            }

            AddTimeOut(() =>
            {
                _currentRoundCount++;
                // Every third round ends a block of three rounds. For example, with RoundCount 12,
                // rounds 3, 6 and 9 move on to the next ingredient and round 12 closes the jar.
                if (_currentRoundCount % 3 == 0)
                {
                    // Final round: the lid drops in from 2 units above, and the base answer
                    // handling waits until the camera reaches its end point.
                    if (_currentRoundCount >= RoundCount)
                    {
                        _cover.gameObject.SetActive(true);
                        _cover.DOBlendableLocalMoveBy(Vector3.up*2, 0.5f).From().SetLink(_cover.gameObject);
                        _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject).OnComplete(() =>
                        {
                            base.OnAnswerRight(item);
                        });
                        
                        
                    }
                    else
                    {
                       
                        // The type is advanced before base.OnAnswerRight, so any new items built
                        // by that call already use the next ingredient.
                        _currentMaterialType = _currentMaterialType + 1;
                        base.OnAnswerRight(item);
                    }
                }
                else
                {
                    base.OnAnswerRight(item);
                }

            }, time);
        }

        /// <summary>
        /// The scene copy of the most recent correct answer. The tween callbacks read this field
        /// instead of a local variable, and InitItems destroys it.
        /// </summary>
        private Transform _currentMaterial;
        private WineMaterial _currentMaterialType;
        #endregion
    }
}
