/*
 * Runs a carving round game. Each correct answer first flies that answer's UI knife toward the 3D
 * carving knife's tip, then animates the 3D knife over the next pattern under _patternParent and
 * reveals or hides that pattern. Load fetches the knife prefab and materials, InitGameData gives
 * each pattern its own material copy, and AddItemWidget attaches a knife instance to each answer
 * widget. Patterns are used in sibling order through _patternList, and _currentRoundCount picks
 * the animation for each round. base.OnAnswerRight only runs after that round's animation
 * finishes.
 */
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSaoLiuHe0304Block : HsGameBaseBlock
    {
        Material _reqularMat;
        Material _decorateMat;
        Material _dragonMat;
        GameObject _itemPre;
        public const string NAME = "HsSaoLiuHe0304Block";
        Camera _sceneCamera;
        /// <summary>
        /// Pose the scene camera moves and turns to after round 11.
        /// </summary>
        Transform _cameraEndPoint;
        Transform _knife;
        Transform _knifePoint;
        Animator _knifeAnim;
        GameObject _carveEffect;
        Transform _patternParent;
        /// <summary>
        /// Holds the children of _patternParent in sibling order. OnAnswerRight always takes index
        /// 0 and removes it once the widget knife lands, so the n-th correct answer (0-based round
        /// n) carves the n-th child.
        /// </summary>
        List<Transform> _patternList = new List<Transform>();
        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CEP");
            _knife = FindObjectInGame<Transform>("刻刀");
            // The tip nested under the knife's animated model; its world position and angles
            // become the UI knife's flight target in OnAnswerRight.
            _knifePoint = FindObjectInGame<Transform>("刻刀/汉字@刻刀_互动_刻字/kedao01/kedao");
            _carveEffect = FindObjectInGame("刻刀/雕刻特效");
            _patternParent = FindObjectInGame<Transform>("和氏璧");
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // The Animator sits on a child model and receives the "Carve" and "End" triggers used
            // in round 11 and the default rounds.
            _knifeAnim = _knife.GetComponentInChildren<Animator>();
            // Each matching child gets its own Material instance, so fading it or changing _length
            // on one pattern leaves the loaded asset and the other patterns as they were. This
            // relies on _dragonMat and _decorateMat having been set by Load.
            for (int i = 0; i < _patternParent.childCount; i++)
            {
                _patternList.Add(_patternParent.GetChild(i));
                if (_patternList[i].name.Contains("龙符"))
                {
                    Material dragonMat = new Material(_dragonMat);
                    // Start value of _length; round 11 tweens the pattern's current _length to
                    // -3.4, for example from -4.1 to -3.4 over 2.2 s.
                    dragonMat.SetFloat("_length",-4.1f);
                    _patternList[i].GetComponent<Renderer>().material = dragonMat;
                }
                else if (!_patternList[i].name.Contains("消失"))
                {
                    Material reqularMat = new Material(_decorateMat);
                    _patternList[i].GetComponent<Renderer>().material = reqularMat;
                }
            }
        }

        protected override async UniTask Load()
        {
            // Each await is followed by a Destroyed check, so nothing is assigned after the block
            // closes mid-load. A null result leaves the field null rather than throwing.
            var itemRes = await AppCore.Res.LoadAsync<GameObject>("hscharactersaoliuhe.seg/prefab/item/刀.prefab", Token);
            if (Destroyed) return;//待加载过程中使用者提前关闭协程
            if (itemRes != null && itemRes.Result != null)
            {
                _itemPre = itemRes.Result;
            }
            var imgRes = await AppCore.Res.LoadAsync<Material>("hscharactersaoliuhe.seg/material/龙符.mat", Token);
            if (Destroyed) return;//待加载过程中使用者提前关闭协程
            if (imgRes != null && imgRes.Result != null)
            {
                _dragonMat = imgRes.Result;
            }
            var imgRes1 = await AppCore.Res.LoadAsync<Material>("hscharactersaoliuhe.seg/material/装饰.mat", Token);
            if (Destroyed) return;//待加载过程中使用者提前关闭协程
            if (imgRes1 != null && imgRes1.Result != null)
            {
                _decorateMat = imgRes1.Result;
            }
            var imgRes2 = await AppCore.Res.LoadAsync<Material>("hscharactersaoliuhe.seg/material/和氏璧.mat", Token);
            if (Destroyed) return;//待加载过程中使用者提前关闭协程
            if (imgRes2 != null && imgRes2.Result != null)
            {
                _reqularMat = imgRes2.Result;
            }
            // base.Load runs last, once the prefab and materials are in place;
            // SuppressCancellationThrow turns a cancelled Token into a returned flag instead of an
            // exception.
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            // If the prefab did not load, the widget is still created but SetItem is never called,
            // so its Knife stays null.
            Items[index] = AddWidget<HsSaoLiuHe0304ItemWidget>(tran);
            if (_itemPre != null)
            {
                // The instance is parented under the widget's transform, and SetItem then fixes
                // its local pose.
                var item = GameObject.Instantiate(_itemPre, tran);
                ((HsSaoLiuHe0304ItemWidget)Items[index]).SetItem(item.transform);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            HsSaoLiuHe0304ItemWidget item = (HsSaoLiuHe0304ItemWidget)itemBase;
            // The pattern for this round, captured by the closures below, so the later RemoveAt(0)
            // does not change which pattern they act on.
            Transform targetPattern = _patternList[0];
            // Renderer.material returns the per-pattern instance set in InitGameData; for "消失"
            // children, Unity makes a copy on first access.
            Material mat = targetPattern.GetComponent<Renderer>().material;
            // The 3D knife starts at the pattern's first child, which is also the first path point
            // in rounds 0, 1 and 10.
            _knife.position = targetPattern.GetChild(0).position;
            _knife.rotation = targetPattern.GetChild(0).rotation;
            // The UI knife reparents under the UI root and flies for 0.5 s to the point OnSetPos
            // derives from the knife tip and the scene camera; this lambda runs when it lands.
            item.KnifeMoveTo(OnSetPos(_knifePoint.position, _sceneCamera),
                _knifePoint.eulerAngles,
                _uiProfile.uiObj.transform,
                () =>
                {
                    _knife.gameObject.SetActive(true);
                    EffectManager.PlayHolders(_carveEffect.name, _carveEffect);
                    // _currentRoundCount still holds this answer's 0-based round here. It is
                    // incremented after the switch in the same callback, while base.OnAnswerRight
                    // runs later from a tween or timeout completion.
                    switch (_currentRoundCount)
                    {
                        case 0:
                            {
                                // The pattern's children, in order, form the carving path.
                                Vector3[] pointsList = new Vector3[targetPattern.childCount];
                                for (int i = 0; i < targetPattern.childCount; i++)
                                {
                                    pointsList[i] = targetPattern.GetChild(i).position;
                                }
                                // Allows 0.2 s per point, e.g. 6 children give a 1.2 s path.
                                float dy = 0.2f * pointsList.Length;
                                Audio.Sound.PlayAsync("hscharactersaoliuhe.seg/audio/sound/slh0304001.ogg", Token, true);
                                // SetOptions(true) closes the path back to its start,
                                // SetLookAt(0.01f) turns the knife toward the point just ahead,
                                // and SetLink kills the tween if the knife object is destroyed.
                                _knife.DOPath(pointsList, dy, PathType.Linear, PathMode.Full3D, 10)
                                .SetOptions(true).SetLookAt(0.01f)
                                .SetLink(_knife.gameObject).OnComplete(() =>
                                {
                                    // The pattern disappears only after the full loop is carved.
                                    targetPattern.gameObject.SetActive(false);
                                    _knife.gameObject.SetActive(false);
                                    Audio.Sound.GetInfo("hscharactersaoliuhe.seg/audio/sound/slh0304001.ogg")?.Stop(true, true);
                                    base.OnAnswerRight(item);
                                });
                                break;
                            }
                        case 1:
                            {
                                Vector3[] pointsList = new Vector3[targetPattern.childCount];
                                for (int i = 0; i < targetPattern.childCount; i++)
                                {
                                    pointsList[i] = targetPattern.GetChild(i).position;
                                }
                                // Allows 0.15 s per point. The pattern hides at dy while the knife
                                // runs until dy+0.2; e.g. with 4 points the pattern hides at 0.6 s
                                // and the knife finishes at 0.8 s.
                                float dy = 0.15f * pointsList.Length;
                                AddTimeOut(()=>targetPattern.gameObject.SetActive(false),dy);
                                Audio.Sound.PlayAsync("hscharactersaoliuhe.seg/audio/sound/slh0304001.ogg", Token, true);
                                _knife.DOPath(pointsList, dy+0.2f, PathType.Linear, PathMode.Full3D,10)
                                .SetOptions(true).SetLookAt(0.01f)
                                .SetLink(_knife.gameObject).OnComplete(() =>
                                {
                                    _knife.gameObject.SetActive(false);
                                    Audio.Sound.GetInfo("hscharactersaoliuhe.seg/audio/sound/slh0304001.ogg")?.Stop(true, true);
                                    base.OnAnswerRight(item);
                                });
                                break;
                            }
                        case 10:
                            {
                                Vector3[] pointsList = new Vector3[targetPattern.childCount];
                                for (int i = 0; i < targetPattern.childCount; i++)
                                {
                                    pointsList[i] = targetPattern.GetChild(i).position;
                                }
                                float dy = 0.15f * pointsList.Length;
                                // Patterns whose name has "消失" hide at dy, as in round 1; the
                                // others are shown and faded in while the knife follows the path.
                                if (targetPattern.name.Contains("消失"))
                                {
                                    AddTimeOut(()=>targetPattern.gameObject.SetActive(false),dy);
                                }
                                else
                                {
                                    targetPattern.gameObject.SetActive(true);
                                    // From() makes the fade start at alpha 0 and end at the
                                    // material's current alpha after dy seconds.
                                    mat.DOFade(0,dy).From().SetLink(_view.GamePrefab);//透明度变化 从而实现三种形态兼容的方式
                                }
                                Audio.Sound.PlayAsync("hscharactersaoliuhe.seg/audio/sound/slh0304001.ogg", Token, true);
                                _knife.DOPath(pointsList, dy, PathType.Linear, PathMode.Full3D, 10)
                                .SetOptions(true).SetLookAt(0.01f)
                                .SetLink(_knife.gameObject).OnComplete(() =>
                                {
                                    Audio.Sound.GetInfo("hscharactersaoliuhe.seg/audio/sound/slh0304001.ogg")?.Stop(true, true);
                                    _knife.gameObject.SetActive(false);
                                    base.OnAnswerRight(item);
                                });
                                break;
                            }
                        case 11:
                            {
                                // Reads the material's current _length (-4.1 if InitGameData
                                // treated this child as a dragon-tagged pattern) and tweens it to
                                // -3.4 over 2.2 s, writing each step back to the material.
                                float dy=mat.GetFloat("_length");
                                targetPattern.gameObject.SetActive(true);
                                DOTween.To(()=>dy,x=>dy=x,-3.4f,2.2f).OnUpdate(()=>mat.SetFloat("_length",dy)).SetLink(_view.GamePrefab);//用Float的渐变从而实现三种形态兼容的方式
                                _knifeAnim.SetTrigger("Carve");
                                Audio.Sound.PlayAsync("hscharactersaoliuhe.seg/audio/sound/slh0304001.ogg", Token, true);
                                // The knife travels to the pattern's second child over 2.5 s, so
                                // this pattern needs at least two children.
                                _knife.DOMove(targetPattern.GetChild(1).position, 2.5f).SetLink(_knife.gameObject)
                                    .OnComplete(() =>
                                    {
                                        _knifeAnim.SetTrigger("End");
                                        _knife.gameObject.SetActive(false);
                                        Audio.Sound.GetInfo("hscharactersaoliuhe.seg/audio/sound/slh0304001.ogg")?.Stop(true, true);
                                        // After the knife stops, both camera tweens wait 0.4 s and
                                        // take 1 s. Only the move's completion calls
                                        // base.OnAnswerRight, about 1.4 s after the knife stops.
                                        _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1, RotateMode.Fast)
                                            .SetDelay(0.4f).SetLink(_sceneCamera.gameObject);
                                        _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject)
                                            .SetDelay(0.4f).OnComplete(() =>
                                            {
                                                base.OnAnswerRight(item);
                                            });
                                    });
                                break;
                            }
                        // Covers rounds 2–9 and 12 onward, with no path. The fade starts at 0.5 s
                        // and runs 1.7 s, finishing at 2.2 s, which is after the 2 s timeout has
                        // hidden the knife and called base.OnAnswerRight.
                        default:
                            {
                                AddTimeOut(()=>
                                {
                                    targetPattern.gameObject.SetActive(true);
                                    mat.DOFade(0,1.7f).From().SetLink(_view.GamePrefab);//透明度变化 从而实现三种形态兼容的方式
                                },0.5f);
                                _knifeAnim.SetTrigger("Carve");
                                Audio.Sound.PlayAsync("hscharactersaoliuhe.seg/audio/sound/slh0304001.ogg", Token, true);
                                AddTimeOut(() =>
                                {
                                    Audio.Sound.GetInfo("hscharactersaoliuhe.seg/audio/sound/slh0304001.ogg")?.Stop(true, true);
                                    _knifeAnim.SetTrigger("End");
                                    _knife.gameObject.SetActive(false);
                                    base.OnAnswerRight(item);
                                }, 2);
                                break;
                            }
                    }
                    // Removing the pattern right after starting the animation means the next
                    // answer targets the next pattern even before this round's animation
                    // completes.
                    _patternList.RemoveAt(0);
                    _currentRoundCount++;
                });
        }
    }
}
