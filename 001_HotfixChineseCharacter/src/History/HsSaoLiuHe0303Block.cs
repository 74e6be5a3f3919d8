/*
 * Runs a brush-drawing mini-game one round at a time. Each correct answer takes the next pattern
 * under the pattern parent and flies the answer item's UI brush to a matching scene brush. That
 * scene brush then draws the pattern before control returns to the base block. Load fetches the
 * brush prefab and two template materials, and FindGameObject resolves the scene objects.
 * InitGameData queues the patterns in hierarchy order, each with its own material copy, and
 * AddItemWidget gives each item widget an instance of the brush prefab. OnAnswerRight consumes the
 * pattern queue and advances the round counter.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Video;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSaoLiuHe0303Block : HsGameBaseBlock
    {
        /// <summary>
        /// Brush prefab set by Load. It stays null if loading fails, and then AddItemWidget gives
        /// the items no brush.
        /// </summary>
        private GameObject _itemPre;
        public const string NAME = "HsSaoLiuHe0303Block";

        private Camera _sceneCamera;
        /// <summary>
        /// Pose the scene camera glides to after the last round, but only when that round's pattern
        /// takes the path-tracing branch.
        /// </summary>
        private Transform _cameraEndPoint;
        private Transform _writingBrushForDecoration;
        /// <summary>
        /// Each scene brush has a child point. The UI brush flies to that point's position and
        /// euler angles before the scene brush takes over.
        /// </summary>
        private Transform _writingBrushForDecorationPoint;
        private Transform _writingBrushForCircle;
        private Transform _writingBrushForCirclePoint;
        private Transform _writingBrushForDragon;
        private Transform _writingBrushForDragonPoint;
        private Transform _patternParent;
        private Animator _writingBrushForDecorationAnim;
        private Animator _writingBrushForDragonAnim;
        /// <summary>
        /// Template materials only. InitGameData copies them, so each pattern animates its own fade
        /// or _length without touching the shared asset or the other patterns.
        /// </summary>
        private Material _dragonMat;
        private Material _decorateMat;
        
        /// <summary>
        /// Patterns still to be drawn. OnAnswerRight always uses and removes the first entry, so
        /// hierarchy order under _patternParent decides the drawing order.
        /// </summary>
        private List<Transform> _patternList = new List<Transform>();
        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // Children are appended in hierarchy order. Any name containing "龙符" gets the dragon
            // material; every other pattern gets the decoration material, even one that
            // OnAnswerRight later traces along a path.
            for (int i = 0; i < _patternParent.childCount; i++)
            {
                _patternList.Add(_patternParent.GetChild(i));
                if (_patternList[i].name.Contains("龙符"))
                {
                    Material newMaterial = new Material(_dragonMat);
                    // Starting _length is -4.5. The dragon branch of OnAnswerRight tweens it to
                    // -3.6 while the brush moves.
                    newMaterial.SetFloat("_length",-4.5f);
                    _patternList[i].GetComponent<Renderer>().material = newMaterial;
                }
                else
                {
                    Material newMaterial = new Material(_decorateMat);
                    _patternList[i].GetComponent<Renderer>().material = newMaterial;
                }
            }
        }

        protected override async UniTask Load()
        {
            var res1 = await AppCore.Res.LoadAsync<GameObject>("hscharactersaoliuhe.seg/prefab/item/笔.prefab", base.Token);
            // Each await is followed by a Destroyed check, so a block torn down during loading
            // stops before touching its fields. A null result just leaves the field unset.
            if (Destroyed) return;
            if (res1 != null && res1.Result != null)
            {
                _itemPre = res1.Result;
            }
            var res2 = await AppCore.Res.LoadAsync<Material>("hscharactersaoliuhe.seg/material/龙符.mat", base.Token);
            if (Destroyed) return;
            if (res2 != null && res2.Result != null)
            {
                _dragonMat = res2.Result;
            }
            var res3 = await AppCore.Res.LoadAsync<Material>("hscharactersaoliuhe.seg/material/装饰.mat", base.Token);
            if (Destroyed) return;
            if (res3 != null && res3.Result != null)
            {
                _decorateMat = res3.Result;
            }
            // Base loading runs last, and a cancellation is swallowed instead of thrown.
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsSaoLiuHe0303ItemWidget>(tran);
            // Without a loaded prefab the widget is still created, but SetItem is never called on
            // it.
            if (_itemPre != null)
            {
                GameObject go = GameObject.Instantiate(_itemPre, tran);
                ((HsSaoLiuHe0303ItemWidget)Items[index]).SetItem(go.transform);
            }
        }
        
        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            var item = (HsSaoLiuHe0303ItemWidget)itemBase;
            // The pattern and its material instance are held in locals because the list entry is
            // removed at the end of this method, before any tween callback runs.
            Transform targetPattern = _patternList[0];
            Material mat = targetPattern.GetComponent<Renderer>().material;
            // The branch is picked by name, testing "一笔装饰" before "龙符". Any other pattern is
            // traced along its children.
            if (targetPattern.name.Contains("一笔装饰"))
            {
                // The scene brush starts at the pattern's first child, so the handoff from the UI
                // brush lines up with the start of the stroke.
                _writingBrushForDecoration.position = targetPattern.GetChild(0).position;
                _writingBrushForDecoration.rotation = targetPattern.GetChild(0).rotation;
                item.WritingBrushMoveTo(OnSetPos(_writingBrushForDecorationPoint.position,_sceneCamera),
                    _writingBrushForDecorationPoint.eulerAngles,_uiProfile.uiObj.transform, () =>
                    {
                        _writingBrushForDecoration.gameObject.SetActive(true);
                        Audio.Sound.PlayAsync("hscharactersaoliuhe.seg/audio/sound/slh0303001.ogg",Token,true);
                        _writingBrushForDecorationAnim.SetTrigger("Play");
                        // Timeline once the UI brush arrives: at 0.5 s the pattern appears and its
                        // material fades in from alpha 0 over 0.9 s. At 1.44 s the brush hides and
                        // the animator goes back to Idle. 0.2 s later the sound stops and the base
                        // handler runs, about 1.64 s in all.
                        AddTimeOut(() =>
                        {
                            targetPattern.gameObject.SetActive(true);
                            mat.DOFade(0f, 0.9f).From().SetLink(_view.GamePrefab);
                        }, 0.5f);
                        AddTimeOut(() =>
                        {
                            _writingBrushForDecoration.gameObject.SetActive(false);
                            _writingBrushForDecorationAnim.SetTrigger("Idle");
                            AddTimeOut(() =>
                            {
                                var info = Audio.Sound.GetInfo("hscharactersaoliuhe.seg/audio/sound/slh0303001.ogg");
                                info?.Stop();
                                base.OnAnswerRight(item);
                            },0.2f);
                        },1.44f);
                    });
            }
            else if (targetPattern.name.Contains("龙符"))
            {
                _writingBrushForDragon.position = targetPattern.GetChild(0).position;
                _writingBrushForDragon.rotation = targetPattern.GetChild(0).rotation;
                item.WritingBrushMoveTo(OnSetPos(_writingBrushForDragonPoint.position,_sceneCamera),
                    _writingBrushForDragonPoint.eulerAngles,_uiProfile.uiObj.transform, () =>
                    {
                        targetPattern.gameObject.SetActive(true);
                        _writingBrushForDragon.gameObject.SetActive(true);
                        // Starts from the material's current _length, -4.5 after InitGameData, and
                        // reaches -3.6 in 1.44 s. The brush takes the same 1.44 s to move from
                        // child 0 to child 1, so the drawn stroke and the brush stay in step.
                        float value = mat.GetFloat("_length");
                        DOTween.To(() => value, x => value = x, -3.6f, 1.44f).OnUpdate((() =>
                        {
                            mat.SetFloat("_length", value);
                        }));
                        _writingBrushForDragonAnim.SetTrigger("Play");
                        Audio.Sound.PlayAsync("hscharactersaoliuhe.seg/audio/sound/slh0303001.ogg",Token,true);
                        // The base handler waits for this move's completion, not for the _length
                        // tween.
                        _writingBrushForDragon.DOMove(targetPattern.GetChild(1).position, 1.44f)
                            .SetLink(_writingBrushForDragon.gameObject).OnComplete((() =>
                            {
                                _writingBrushForDragon.gameObject.SetActive(false);
                                var info = Audio.Sound.GetInfo("hscharactersaoliuhe.seg/audio/sound/slh0303001.ogg");
                                info?.Stop();
                                base.OnAnswerRight(item);
                            }));
                    });
            }
            else
            {
                // Every child of the pattern becomes a path waypoint, starting at child 0, where
                // the brush is placed.
                Vector3[] wayPoints = new Vector3[targetPattern.childCount];
                for (int i = 0; i < targetPattern.childCount; i++)
                {
                    wayPoints[i] = targetPattern.GetChild(i).position;
                }
                _writingBrushForCircle.position = targetPattern.GetChild(0).position;
                _writingBrushForCircle.rotation = targetPattern.GetChild(0).rotation;
                item.WritingBrushMoveTo(OnSetPos(_writingBrushForCirclePoint.position,_sceneCamera),
                    _writingBrushForCirclePoint.eulerAngles,_uiProfile.uiObj.transform, () =>
                    {
                        
                        targetPattern.gameObject.SetActive(true);
                        Audio.Sound.PlayAsync("hscharactersaoliuhe.seg/audio/sound/slh0303001.ogg",Token,true);
                        _writingBrushForCircle.gameObject.SetActive(true);
                        // Fade and path both last 0.15 s per waypoint, so 8 children take 1.2 s.
                        // The pattern finishes appearing as the brush reaches the last point.
                        mat.DOFade(0f,0.15f * wayPoints.Length).From();
                        _writingBrushForCircle.DOPath(wayPoints, 0.15f * wayPoints.Length,PathType.Linear).SetLink(_writingBrushForCircle.gameObject).OnComplete((() =>
                        {
                            _writingBrushForCircle.gameObject.SetActive(false);
                            var info = Audio.Sound.GetInfo("hscharactersaoliuhe.seg/audio/sound/slh0303001.ogg");
                            info?.Stop();
                            // This callback runs after the increment at the end of OnAnswerRight,
                            // so it compares RoundCount with a count that already includes this
                            // answer. When they match, the camera glides for 1 s to the end point
                            // before the base handler runs.
                            if (RoundCount == _currentRoundCount)
                            {
                                _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1f)
                                    .SetLink(_sceneCamera.gameObject);
                                _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f)
                                    .SetLink(_sceneCamera.gameObject).OnComplete((() =>
                                    {
                                        base.OnAnswerRight(item);
                                    }));
                            }
                            else
                            {
                                base.OnAnswerRight(item);
                            }
                        }));
                    });
            }
            // Dequeue and count right away, not after the animations, so the next answer targets
            // the next pattern even while this one is still being drawn.
            _patternList.RemoveAt(0);
            _currentRoundCount++;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            {
                // Lookups are by name or path inside the game prefab. The animators sit on
                // children of the decoration brush and the dragon brush.
                _sceneCamera = FindObjectInGame<Camera>("Camera");
                _cameraEndPoint = FindObjectInGame<Transform>("CEP");
                _writingBrushForDecoration = FindObjectInGame<Transform>("毛笔-其他装饰");
                _writingBrushForDecorationPoint = FindObjectInGame<Transform>("毛笔-其他装饰/GameObject");
                _writingBrushForCircle = FindObjectInGame<Transform>("毛笔-圆圈");
                _writingBrushForCirclePoint = FindObjectInGame<Transform>("毛笔-圆圈/GameObject (1)");
                _writingBrushForDragon = FindObjectInGame<Transform>("毛笔-龙");
                _writingBrushForDragonPoint = FindObjectInGame<Transform>("毛笔-龙/GameObject (1)");
                _patternParent = FindObjectInGame<Transform>("图案");
                _writingBrushForDecorationAnim = _writingBrushForDecoration.GetComponentInChildren<Animator>();
                _writingBrushForDragonAnim = _writingBrushForDragon.GetComponentInChildren<Animator>();
            }
        }
    }
}
