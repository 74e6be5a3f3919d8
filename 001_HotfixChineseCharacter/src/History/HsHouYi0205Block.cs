/*
 * Runs one round-based puzzle in which each correct answer sends two magic effects to two bow
 * fragments, and those fragments then fly into matching slots on the assembled bow. FindGameObject
 * pairs fragment i (child i of 碎片) with slot i (child i of 弓), and InitGameData copies both arrays
 * into lists. Round N always uses indices 2N and 2N+1. The two Fitting coroutines run side by
 * side, but only the second one advances _currentRoundCount. After the final round the finished
 * bow moves to its display point and wobbles before the base answer handling runs.
 */
namespace Hotfix.ChineseCharacter.History
{
    using System.Collections;
    using System.Collections.Generic;
    using App.Main;
    using DG.Tweening;
    using ILRuntime.Redstone;
    using UnityEngine;
    using Action = System.Action;
    using static Hotfix.Audio;
    using static Hotfix.AppCore;

    /// <summary> 这个类是自动生成的，不建议去修改里面的任何方法(可以重写方法) </summary>
    public class HsHouYi0205Block : HsGameBaseBlock
    {
        /// <summary>
        /// First of the two effect instances that InitData requests; InitGameData reads both from
        /// _itemEffectTrans after base.InitGameData has run.
        /// </summary>
        private Transform _itemEffect1; //3D魔法特效
        private Transform _itemEffect2;
        /// <summary>
        /// Fragments and slots share indices: entry i of _bowMaterialList always flies to entry i
        /// of _bowMaterialTargetList.
        /// </summary>
        private List<Transform> _bowMaterialList;
        private List<Transform> _bowMaterialTargetList;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = "historystory.seg/effect/汉字魔法特效/汉字魔法特效.prefab";
            // One instance per fragment placed in a round; InitGameData picks them up as
            // _itemEffectTrans[0] and [1].
            _itemEffectNum = 2;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffect1 = _itemEffectTrans[0];
            _itemEffect2 = _itemEffectTrans[1];
            // 因为断开之后dotween会使子物体逆缩放 所以先实例化列表 再重置相关参数
            _bowMaterialList = new List<Transform>();
            for (int i = 0; i < _bowObjs.Length; i++)
            {
                _bowMaterialList.Add(_bowObjs[i].transform);
            }
            // From here on only the lists hold the fragment transforms, because the array is
            // cleared once it has been copied.
            _bowObjs = null;
            _bowMaterialTargetList = new List<Transform>();
            for (int i = 0; i < _bowTargetObjs.Length; i++)
            {
                _bowMaterialTargetList.Add(_bowTargetObjs[i].transform);
            }
            _bowTargetObjs = null;
            // Not awaited, so the trail prefab may still be loading when the first answer arrives.
            LoadDragEffect();
        }

        private async void LoadDragEffect()
        {
            string prefabPath = "historystory.seg/effect/物件拖尾/物件拖尾.prefab";
            // The load is tied to Token, and the Destroyed check after the await stops
            // instantiation on a block that went away while loading.
            var obj = await AppCore.Res.LoadAsync<GameObject>(prefabPath, Token);
            if (Destroyed) return;
            if (obj != null && obj.Result != null)
            {
                // One trail copy goes under each drag effect object, matching the two fragments
                // that fly in each round.
                GameObject.Instantiate(obj.Result, _dragEffect1.transform);
                GameObject.Instantiate(obj.Result, _dragEffect2.transform);
                _dragEffect1.SetLayer(2);
                _dragEffect2.SetLayer(2);
            }
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            PlayItemColorEffectFlySound();
            _itemEffect1.position = item.transform.position;
            // Round N moves fragments 2N and 2N+1, so round 1 uses fragments 2 and 3. Only the
            // second coroutine gets a callback, which means the round advances once per answer.
            AddCoroutine(Fitting(_currentRoundCount * 2, _itemEffect1, _dragEffect1, null));
            _itemEffect2.position = item.transform.position;
            AddCoroutine(Fitting(_currentRoundCount * 2 + 1, _itemEffect2, _dragEffect2, () =>
            {
                AddTimeOut(() =>
                {
                    // The count is only raised here, after both flights, so both Fitting calls
                    // above saw the same round index. For the second fragment this comes after a
                    // 1.0s flight, a 1.0s wait, a 0.2s wait and this 0.2s timeout, about 2.4s
                    // after the answer.
                    _currentRoundCount++;
                    if (_currentRoundCount >= RoundCount)
                    {
                        // Last round: the bow turns and moves to _bowEndPoint in 1s, then idles in
                        // an endless wobble.
                        _endShowBow.DORotate(_bowEndPoint.eulerAngles, 1).SetLink(_endShowBow.gameObject);
                        _endShowBow.DOMove(_bowEndPoint.position, 1).SetLink(_endShowBow.gameObject).OnComplete(() =>
                        {
                            // Two forward-axis tilts are appended, each 0.8s and yoyoed to 1.6s,
                            // giving a 3.2s cycle. The up and right tilts are inserted at 0 and
                            // 0.8s and the 0.02 downward bob at 0, all overlapping that cycle. The
                            // sequence restarts forever and is linked to the bow object.
                            DOTween.Sequence().Append(
                                    _endShowBow.DOBlendableLocalRotateBy(_endShowBow.forward * 1, 0.8f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.Linear))
                                .Append(
                                    _endShowBow.DOBlendableLocalRotateBy(_endShowBow.forward * -1, 0.8f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.Linear))
                                .Insert(0
                                    , _endShowBow.DOBlendableLocalRotateBy(_endShowBow.up * 1, 0.8f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.Linear))
                                .Insert(0.8f
                                    , _endShowBow.DOBlendableLocalRotateBy(_endShowBow.up * -1, 0.8f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.Linear))
                                .Insert(0
                                    , _endShowBow.DOBlendableLocalRotateBy(_endShowBow.right * 1, 0.8f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.Linear))
                                .Insert(0.8f
                                    , _endShowBow.DOBlendableLocalRotateBy(_endShowBow.right * -1, 0.8f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.Linear))
                                .Insert(0
                                    , _endShowBow.DOBlendableLocalMoveBy(Vector3.up * -0.02f, 1.6f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.Linear))
                                .SetEase(Ease.Linear).SetLink(_endShowBow.gameObject).SetLoops(-1, LoopType.Restart);
                            // Base handling waits 1s after the bow reaches its display point, so
                            // the wobble is already running by then.
                            AddTimeOut(() =>
                            {
                                base.OnAnswerRight(item);
                            }, 1.0f);
                        });
                    }
                    else
                    {
                        base.OnAnswerRight(item);
                    }
                }, 0.2f);
            }));
        }

        /// <summary>
        /// Flies itemEffect to the fragment at index, moves that fragment into its slot with a
        /// trail, pulses it, and invokes callback about 2.2s after starting. callback may be null.
        /// </summary>
        private IEnumerator Fitting(int index, Transform itemEffect, GameObject dragEffect, Action callback)
        {
            Transform bowMat = _bowMaterialList[index];
            Transform bowMatTarget = _bowMaterialTargetList[index];

            // Deactivating and then reactivating fires OnEnable again, which restarts the effect
            // at its new position.
            itemEffect.gameObject.SetActive(false);
            itemEffect.gameObject.SetActive(true);
            // The target is whatever OnSetPos derives from the fragment's position and the scene
            // camera.
            itemEffect.DOMove(OnSetPos(bowMat.position, _sceneCamera), 1.0f).SetLink(itemEffect.gameObject);
            yield return Coro.Wait(1.0f);

            // 因为物件飞行层级不一样，会导致飞行中层级太高被一些层级穿插
            bowMat.SetParent(bowMatTarget.parent);
            // The trail is parented to the fragment only to take its world position. After the
            // restart it moves to the game prefab root so it can travel on its own.
            dragEffect.transform.SetParent(bowMat);
            dragEffect.transform.localPosition = Vector3.zero;
            dragEffect.gameObject.SetActive(false);
            dragEffect.gameObject.SetActive(true);
            dragEffect.transform.SetParent(_view.GamePrefab.transform);

            Sound.PlayAsync("historystory.seg/audio/sound/hdty0000017.ogg", Token);
            bowMat.gameObject.SetLayer(2);
            bowMat.DORotateQuaternion(bowMatTarget.rotation, 1.2f).SetLink(bowMat.gameObject);
            bowMat.DOScale(bowMatTarget.localScale, 1.2f).SetLink(bowMat.gameObject);
            // Rotation, scale and position all last 1.2s, and the trail tweens to the same point
            // over the same time.
            bowMat.DOMove(_bowMaterialTargetList[index].position, 1.2f).SetLink(bowMat.gameObject);
            dragEffect.transform.DOMove(_bowMaterialTargetList[index].position, 1.2f).SetLink(dragEffect);
            // Only 1.0s is waited, so the flight tweens still have 0.2s left when the layer
            // returns to 0 and the pulse starts.
            yield return Coro.Wait(1.0f);
            bowMat.gameObject.SetLayer(0);
            // Scales to 1.35 in 0.07s and back again through a two-loop yoyo.
            bowMat.DOScale(1.35f, 0.07f).SetLoops(2, LoopType.Yoyo).SetLink(bowMat.gameObject);
            yield return Coro.Wait(0.2f);
            callback?.Invoke();
        }

        #region 自动参数代码(不要修改它！！！)

        //File_Path:historystory.seg/prefab/game/HsHouYi_0205.prefab

        public const string NAME = "HsHouYi0205Block";

        // 自动生成的脚本不要给参数初始化值(在InitGameData方法中进行初始化)，不然可能会影响自动赋值
        private Camera _sceneCamera;
        private Transform _endShowBow; // 弓箭成型模型
        private Transform _bowEndPoint; // 弓箭成型时移动到的目标位置
        private GameObject _dragEffect1;
        private GameObject _dragEffect2;
        private GameObject[] _bowObjs; // 弓箭碎片
        private GameObject[] _bowTargetObjs; // 弓箭目标位置
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = this.FindObjectInGame<Camera>("Camera");
            _endShowBow = this.FindObjectInGame<Transform>("弓");
            _bowEndPoint = this.FindObjectInGame<Transform>("弓展示");
            _dragEffect1 = FindObjectInGame("拖尾特效");
            _dragEffect2 = FindObjectInGame("拖尾特效 (1)");
            // Fragments are the children of 碎片 in hierarchy order, and that order decides which
            // fragments fly in which round.
            var brokenArrow = this.FindObjectInGame<Transform>("碎片");
            _bowObjs = new GameObject[brokenArrow.childCount];
            for (int i = 0; i < brokenArrow.childCount; i++)
            {
                _bowObjs[i] = brokenArrow.GetChild(i).gameObject;
            }
            // Slots are the children of the same 弓 transform used as _endShowBow. Fitting
            // reparents each fragment to its slot's parent, so placed fragments move with the bow
            // in the final animation.
            var bowTarget = this.FindObjectInGame<Transform>("弓");
            _bowTargetObjs = new GameObject[bowTarget.childCount];
            for (int i = 0; i < bowTarget.childCount; i++)
            {
                _bowTargetObjs[i] = bowTarget.GetChild(i).gameObject;
            }

        }
        #endregion
    }
}
