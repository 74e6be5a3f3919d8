/*
 * Runs the box-and-bag round: each right answer opens the chosen item's box, flies its book along
 * a curved path into the bag, and on the final round moves the bag to the BagShow pose. Items are
 * HsZuChongZhi0402ItemWidget, each bound to the child of "箱子" with the same index. The bag's
 * controller is loaded asynchronously and wrapped in an override controller. _paths is a
 * three-point buffer that GetPath rewrites on each answer.
 */
using System.Collections;
using App.Main;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
	public class HsZuChongZhi0402Block : HsGameBaseBlock
    {
        public const string NAME = nameof(HsZuChongZhi0402Block);

        private Camera        _targetCamera;
        private Transform     _downTran;
        private Animator      _bagAnima;
        private Transform     _bagShowTran;
        private Transform     _boxEffectTran;
        /// <summary>
        /// 0.75 places the path's middle point three quarters of the way from the book to the
        /// landing point.
        /// </summary>
        private readonly float        _scale = 0.75f;

        private readonly float _offestY = 0.8f;
        private readonly float _offestZ = 0.2f;

        /// <summary>
        /// Reused for every answer.
        /// </summary>
        private Vector3[] _paths = new Vector3[3];


        protected override void InitData()
        {
            base.InitData();
            // Sets the proxy flag isLoadStayItemEffect to false before the base data is used.
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
		    _targetCamera        = FindObjectInGame<Camera>("Camera");
            _downTran            = FindObjectInGame<Transform>("汉字@背包_剧情_NOani_0/落点位置");
            _bagAnima            = FindObjectInGame<Animator>("汉字@背包_剧情_NOani_0");
            _bagShowTran         = FindObjectInGame<Transform>("BagShow");
            _boxEffectTran       = FindObjectInGame<Transform>("箱子/箱子1/箱子打开特效");
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsZuChongZhi0402ItemWidget>(tran);
            // Item i is paired with child i, so the children of "箱子" must follow the item order
            // and be at least as many as the items.
            var clone = FindObjectInGame<Transform>("箱子").GetChild(index);
            (Items[index] as HsZuChongZhi0402ItemWidget).SetItem(clone);
            // The item's screen position comes from the box raised 0.4 units, passed through
            // OnSetPos with the scene camera.
            Items[index].transform.position = OnSetPos(clone.position + new Vector3(0, 0.4f, 0), _targetCamera);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            LoadBag();
        }

        private async void LoadBag()
        {
            var task = AppCore.Res.LoadAsync<RuntimeAnimatorController>(
                                  "historystory.seg/animator/背包.controller",
                                  Token);
            IRes<RuntimeAnimatorController> res = await task;
            // The block may have been destroyed while loading; it stops here so destroyed objects
            // are not touched.
            if (Destroyed)
                return;
            if (res != null)
            {
                // If loading failed, the Animator keeps its existing controller. The triggers
                // "Open", "Put" and "Shake" depend on the loaded one.
                var ov = new AnimatorOverrideController(res.Result);

                _bagAnima.runtimeAnimatorController = ov;
                
            }
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            _bagAnima.SetTrigger("Open");
            PlayOpenBagSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = itemBase as  HsZuChongZhi0402ItemWidget;
            
            item.SpecialHide();
            // Counted before the coroutine, so its check at the end includes this answer.
            _currentRoundCount++;

            AddCoroutine(BookToBag(item));
        }

        private IEnumerator BookToBag(HsZuChongZhi0402ItemWidget item)
        {
            Audio.Sound.PlayAsync("hscharacterzuchongzhi.seg/audio/sound/zcz0402001.ogg", Token, false);
            item.BoxAnimator.SetTrigger("Open");
            // The effect is moved under the opened box with a zero local pose, so it plays at that
            // box.
            _boxEffectTran.SetParent(item.BoxTran);
            _boxEffectTran.localPosition = Vector3.zero;
            _boxEffectTran.localEulerAngles = Vector3.zero;
            _boxEffectTran.localScale = Vector3.one;
            EffectManager.PlayHolders(_boxEffectTran.name, _boxEffectTran.gameObject);
            yield return Coro.Wait(1.2f);

            // Runs 0.8 s after the 1.2 s wait, at 2.0 s. By then the book path, which runs from
            // 1.2 s to 2.4 s, is almost done.
            AddTimeOut(() =>
            {
                _bagAnima.SetTrigger("Put");
                PlayPutBagSound();
                item.BoxAnimator.SetTrigger("Close");
                EffectManager.HideHolders(_boxEffectTran.name, _boxEffectTran.gameObject);
            }, 0.8f);
            GetPath(item.BookTran.position, _downTran.position);
            // The delay of 0.5 s makes the shrink run from 1.7 s to 2.5 s, matching the landing
            // point's world scale.
            item.BookTran.DOScale(_downTran.lossyScale, 0.8f).SetDelay(0.5f).SetLink(item.BookTran.gameObject);
            item.BookTran.DOPath(_paths, 1.2f, PathType.CatmullRom).SetLink(item.BookTran.gameObject);
            // Resumes at 4.0 s, after the bag and box animations.
            yield return Coro.Wait(2.8f);
            if (_currentRoundCount == RoundCount)
            {
                item.BookTran.gameObject.SetActive(false);
                _bagAnima.transform.DOScale(_bagShowTran.lossyScale, 1f).SetLink(_bagAnima.gameObject);
                _bagAnima.transform.DORotate(_bagShowTran.eulerAngles, 1f).SetLink(_bagAnima.gameObject);
                _bagAnima.transform.DOMove(_bagShowTran.position, 1f).SetLink(_bagAnima.gameObject).OnComplete(() =>
                {
                    _bagAnima.SetTrigger("Shake");
                    // On the final round, the base flow waits until the bag reaches BagShow.
                    base.OnAnswerRight(item);
                });
            }
            else
            {
                base.OnAnswerRight(item);
            }
        }

        private Vector3[] GetPath(Vector3 starPos, Vector3 endPos)
        {
            // For example, a start of (0,0,0) and an end of (4,0,0) give (3,0,0). With up (0,1,0)
            // and forward (0,0,1), the middle point becomes (3,0.8,0.2).
            var pointPos = (endPos - starPos) * _scale + starPos;
            _paths[0] = starPos;
            // A CatmullRom path passes through all three points, so the book arcs over the raised
            // middle point.
            _paths[1] = pointPos + _downTran.up * _offestY + _downTran.forward * _offestZ;
            _paths[2] = endPos;
            return _paths;
        }
    }
}
