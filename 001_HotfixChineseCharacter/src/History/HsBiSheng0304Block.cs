/*
 * Loads an item prefab, puts a copy under each item widget, and plays a two-stage cut on each
 * right answer. The answer path is a chain of DOTween callbacks. The item's Effect flies to
 * _fuTouPos and _fuTouAnim plays. The two _woodParts then split, rise and fly onto the next two
 * children of _endAll, which are shown in their place. _currentRoundCount counts landed targets
 * and indexes _endLists in pairs, so _endAll needs at least RoundCount * 2 children. InitGameData
 * reads _fuTouAnim and _sceneCamera, so FindGameObject must run before it.
 */
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{

public class HsBiSheng0304Block : HsGameBaseBlock
{
    /// <summary>
    /// Landing targets in the child order of _endAll, used two per round.
    /// </summary>
    private readonly List<Transform> _endLists = new();

    private Vector3 _fuTouPos;
    private Animator _fuTouAnim;
    private GameObject _itemPre;
    private readonly Vector3[] _oriAng = new Vector3[2];

    private readonly Vector3[] _oriPos = new Vector3[2];
    private Transform _endAll;
    public const string NAME = "HsBiSheng0304Block";
    private Camera _sceneCamera;
    private Transform[] _woodParts;

    protected override void InitData()
    {
        base.InitData();
        _proxy.isLoadStayItemEffect = false;
    }

    protected override async UniTask Load()
    {
        IRes<GameObject> res;

        res = await AppCore.Res.LoadAsync<GameObject>("hscharacterbisheng.seg/prefab/item/斧头.prefab", Token);

        // If the block was destroyed during the load, it returns without running the base load at
        // all.
        if (Destroyed) return;
        // On a failed load _itemPre stays null, and AddItemWidget then adds widgets without a
        // prefab copy.
        if (res != null && res.Result != null)
        {
            _itemPre = res.Result;
        }

        // If the base load is cancelled, this method ends quietly instead of throwing.
        await base.Load().SuppressCancellationThrow();
    }

    protected override void AddItemWidget(int index, Transform tran)
    {
        Items[index] = AddWidget<HsBiSheng0304ItemWidget>(tran);
        if (_itemPre != null)
        {
            var go = Object.Instantiate(_itemPre, tran);
            ((HsBiSheng0304ItemWidget)Items[index]).SetItem(go.transform);
        }
    }

    protected override void FindGameObject()
    {
        base.FindGameObject();
        _sceneCamera = this.FindObjectInGame<Camera>("Camera");
        _fuTouAnim = this.FindObjectInGame<Animator>("劈木头/斧头/汉字@斧头_互动_砍木头_1");
        _endAll = this.FindObjectInGame<Transform>("落点位置");

        _woodParts = new Transform[2];
        _woodParts[0] = this.FindObjectInGame<Transform>("劈木头/木头1");
        _woodParts[1] = this.FindObjectInGame<Transform>("劈木头/木头2");

        // Records each part's starting local pose so the reset after each non-final round can
        // restore it.
        for (int i = 0; i < _woodParts.Length; i++)
        {
            _oriPos[i] = _woodParts[i].localPosition;
            _oriAng[i] = _woodParts[i].localEulerAngles;
        }

        // Enumerating a Transform yields its direct children in hierarchy order, and that order
        // fixes which target pair each round uses.
        foreach (Transform tran in _endAll)
        {
            _endLists.Add(tran);
        }
    }

    protected override void InitGameData()
    {
        base.InitGameData();
        // Cached once. During each cut the _fuTouAnim parent shifts by (5,0,-5), and before the
        // next round it shifts back by the same amount, so this target stays valid between rounds.
        _fuTouPos = OnSetPos(_fuTouAnim.transform.parent.position, _sceneCamera);
        LoadEffect();
    }

    /// <summary>
    /// Fire-and-forget: InitGameData does not wait for it. The effect copy is parented under
    /// _fuTouAnim's transform, so it moves with the animator.
    /// </summary>
    private async void LoadEffect()
    {
        IRes<GameObject> res = await AppCore.Res.LoadAsync<GameObject>("hscharacterbisheng.seg/effect/砍木头特效/砍木头特效.prefab", Token);
        if (Destroyed) return;
        if (res != null && res.Result != null)
        {
            Object.Instantiate(res.Result, _fuTouAnim.transform);
        }
    }

    protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
    {
        var item = (HsBiSheng0304ItemWidget)itemBase;

        // Rotation and move both take 1 second, and only the move carries the completion callback.
        item.Effect.DORotate(new Vector3(30, 208, -61), 1)
            .SetLink(item.Effect.gameObject);

        item.Effect.DOMove(_fuTouPos, 1)
            .SetLink(item.Effect.gameObject)
            .OnComplete(() =>
            {
                Audio.Sound.PlayAsync("hscharacterbisheng.seg/audio/sound/bs0304001.ogg", Token);
                // Zero scale hides the item, and the widget's ShowItem restores the recorded
                // scale.
                item.Effect.localScale = Vector3.zero;
                _fuTouAnim.gameObject.SetActive(true);
                _fuTouAnim.SetTrigger("Play");
                // All four split tweens share the 0.5 s delay and the 0.5 s duration. They end
                // together, so one completion callback on the last tween is enough.
                _woodParts[0].DOMove(new Vector3(11, -0.171f, 7), 0.5f)
                    .SetDelay(0.5f)
                    .SetLink(_woodParts[0].gameObject);

                _woodParts[0].DORotate(new Vector3(-40, -180, 180), 0.5f)
                    .SetDelay(0.5f)
                    .SetLink(_woodParts[0].gameObject);

                _woodParts[1].DOMove(new Vector3(8.5f, -0.171f, 7), 0.5f)
                    .SetDelay(0.5f)
                    .SetLink(_woodParts[1].gameObject);

                _woodParts[1].DORotate(new Vector3(40, -180, 1.5f), 0.5f)
                    .SetDelay(0.5f)
                    .SetLink(_woodParts[1].gameObject)
                    .OnComplete(delegate
                    {
                        // The _fuTouAnim parent moves by (5,0,-5) over 1 second, and the reset
                        // further down subtracts the same vector.
                        _fuTouAnim.transform.parent.DOMove(new Vector3(5, 0, -5), 1)
                            .SetRelative();

                        // Each part rises 2 units in 0.5 s. Its move to the target waits 0.5 s, so
                        // it starts after the rise. Its rotation spans both at 1.5 s, so the
                        // callback fires once both parts have landed.
                        _woodParts[0]
                            .DOMove(Vector3.up * 2, 0.5f)
                            .SetRelative()
                            .SetLink(_woodParts[0].gameObject);

                        _woodParts[1]
                            .DOMove(Vector3.up * 2, 0.5f)
                            .SetRelative()
                            .SetLink(_woodParts[1].gameObject);

                        // Part 0 takes target _currentRoundCount and part 1 the next one; for
                        // example, a count of 2 uses children 2 and 3.
                        _woodParts[0].DOMove(_endLists[_currentRoundCount].position, 1)
                            .SetDelay(0.5f)
                            .SetLink(_woodParts[0].gameObject);

                        _woodParts[0].DORotate(_endLists[_currentRoundCount].eulerAngles, 1.5f)
                            .SetLink(_woodParts[0].gameObject);

                        _woodParts[1].DOMove(_endLists[_currentRoundCount + 1].position, 1)
                            .SetDelay(0.5f)
                            .SetLink(_woodParts[1].gameObject);

                        _woodParts[1].DORotate(_endLists[_currentRoundCount + 1].eulerAngles, 1.5f)
                            .SetLink(_woodParts[1].gameObject)
                            .OnComplete(delegate
                            {
                                // The flying parts are hidden and the matching targets are shown
                                // in their place, so the landed pieces stay visible.
                                _woodParts[0].gameObject.SetActive(false);
                                _woodParts[1].gameObject.SetActive(false);

                                _endLists[_currentRoundCount].gameObject.SetActive(true);
                                _endLists[_currentRoundCount + 1].gameObject.SetActive(true);
                                _currentRoundCount += 2;
                                // With RoundCount 3 the count goes 2, 4, 6. At 6 the last round
                                // ends without resetting the scene.
                                if (_currentRoundCount == RoundCount * 2)
                                {
                                    base.OnAnswerRight(item);
                                    return;
                                }

                                // This zero-length relative tween moves the parent by (5,0,-5),
                                // and its callback then subtracts (10,0,-10), leaving it at start
                                // minus (5,0,-5). The 0.5 s tween below adds (5,0,-5) back, so the
                                // parent slides in to where it began.
                                _woodParts[0].parent.DOMove(new Vector3(5, 0, -5), 0)
                                    .SetRelative()
                                    .SetLink(_woodParts[0].gameObject)
                                    .OnComplete(() =>
                                    {
                                        _woodParts[0].parent.position -= new Vector3(10, 0, -10);
                                        _woodParts[0].gameObject.SetActive(true);
                                        _woodParts[1].gameObject.SetActive(true);
                                        // Undoes the shift from the cut, whose 1 s move has
                                        // finished by this point.
                                        _fuTouAnim.transform.parent.position -= new Vector3(5, 0, -5);
                                        _fuTouAnim.gameObject.SetActive(false);

                                        for (int i = 0; i < _woodParts.Length; i++)
                                        {
                                            // Restores the poses recorded in FindGameObject,
                                            // undoing the split, the rise and the landing.
                                            _woodParts[i].localPosition = _oriPos[i];
                                            _woodParts[i].localEulerAngles = _oriAng[i];
                                        }

                                        // The base handler runs only after the slide-in ends, so
                                        // the next round starts with the scene reset.
                                        _woodParts[0].parent.DOMove(new Vector3(5, 0, -5), 0.5f)
                                            .SetRelative()
                                            .SetLink(_woodParts[0].gameObject)
                                            .OnComplete(() => { base.OnAnswerRight(item); });
                                    });
                            });
                    });
            });
    }
}
}
