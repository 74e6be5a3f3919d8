/*
 * Loads one hoe-like item prefab and puts a copy in every answer slot. A right answer starts a
 * timed coroutine: the copy scales and moves toward the character, then is swapped for the hoe on
 * the character while both animators play their trigger. The land tile for the round switches its
 * child objects, and the character walks to the next waypoint. After the final round the character
 * walks to `_endPoint`, turns toward the camera and the camera moves to `CEP`. Only then, or right
 * after the walk on other rounds, does the base handler run.
 */
namespace Hotfix.ChineseCharacter.History
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using Cysharp.Threading.Tasks;
    using DG.Tweening;
    using ILRuntime.Redstone;
    using UnityEngine;

    public class HsZhuGeLiang0102Block : HsGameBaseBlock
    {
        public const string NAME = "HsZhuGeLiang0102Block";

        private GameObject _itemPre;

        /// <summary>
        /// Starts one ahead of `_currentRoundCount`. When the turn check runs it equals the
        /// already-incremented round count.
        /// </summary>
        private int _currentIndex = 1;
        
        /// <summary>
        /// Filled in child order. It is indexed by the round count after incrementing, so entry 0
        /// is never a target and at least RoundCount + 1 points are needed.
        /// </summary>
        private List<Transform> _endPointLists = new List<Transform>();

        private Camera _sceneCamera;
        private Transform _cameraEndPoint;

        private Transform _endPointAll;
        private Transform _endPoint;

        private Animator _duoBaoAnim;
        private Animator _chuTouAnim;
        private GameObject _hoeEffect;

        private Transform[] _lands;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            var resItem = await AppCore.Res.LoadAsync<GameObject>("hscharacterzhugeliang.seg/prefab/item/锄头.prefab", Token);
            if (Destroyed) return;
            if (resItem != null && resItem.Result != null)
            {
                _itemPre = resItem.Result;
            }
            await base.Load().SuppressCancellationThrow();
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = this.FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = this.FindObjectInGame<Transform>("CEP");

            _endPointAll = this.FindObjectInGame<Transform>("移动位置信息");
            _endPoint = this.FindObjectInGame<Transform>("最终位置");
            _duoBaoAnim = this.FindObjectInGame<Animator>("多宝");
            _chuTouAnim = this.FindObjectInGame<Animator>("多宝/锄头");
            _hoeEffect = FindObjectInGame("多宝/锄头/锄地特效");

            Transform parent = this.FindObjectInGame<Transform>("新汉字-土地");
            // Land `i` belongs to round `i`, because `PlayHoe` indexes this array before
            // incrementing the round count.
            _lands = new Transform[parent.childCount];
            for (int i = 0; i < _lands.Length; i++)
            {
                _lands[i] = parent.GetChild(i);
            }
            // Enumerating a `Transform` yields only its direct children.
            foreach (Transform point in _endPointAll)
            {
                _endPointLists.Add(point);
            }
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = this.AddWidget<HsZhuGeLiang0102ItemWidget>(tran);
            if (_itemPre != null)
            {
                GameObject eff = UnityEngine.Object.Instantiate(_itemPre, tran);
                ((HsZhuGeLiang0102ItemWidget) Items[index]).SetItem(eff.transform);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            HsZhuGeLiang0102ItemWidget item = (HsZhuGeLiang0102ItemWidget) itemBase;
            // The base handler is deferred to the end of `PlayHoe` so the round does not advance
            // before the animation finishes.
            itemBase.SpecialHide();
            AddCoroutine(PlayHoe(item));
        }

        private IEnumerator PlayHoe(HsZhuGeLiang0102ItemWidget item)
        {
            // After a 0.3 s delay the scale tween lasts 0.2 s, so it ends together with the 0.5 s
            // move.
            item.HoeTransform.DOScale(100, 0.2f).SetDelay(0.3f).SetLink(item.HoeTransform.gameObject);
            item.HoeTransform.DOMove(OnSetPos(_duoBaoAnim.transform.position, _sceneCamera), 0.5f).SetLink(item.HoeTransform.gameObject);
            yield return Coro.Wait(0.5f);
            // Swaps the flown copy for the hoe attached to the character.
            item.HoeTransform.gameObject.SetActive(false);
            _chuTouAnim.gameObject.SetActive(true);
            
            Audio.Sound.PlayAsync("hscharacterzhugeliang.seg/audio/sound/snhd0403001.ogg", Token);
            
            _duoBaoAnim.SetTrigger("除草");
            _chuTouAnim.SetTrigger("除草");
            App.Main.EffectManager.HideHolders(_hoeEffect.name, _hoeEffect);
            App.Main.EffectManager.PlayHolders(_hoeEffect.name, _hoeEffect);

            yield return Coro.Wait(2.4f);

            // Reached about 2.9 s after the answer, before the round count goes up.
            Transform land = _lands[_currentRoundCount];
            land.Find("荒地").gameObject.SetActive(false);
            land.Find("耕地").gameObject.SetActive(true);

            Audio.Sound.PlayAsync("hscharacterzhugeliang.seg/audio/sound/zgl0102002.ogg", Token);

            _currentRoundCount++;

            yield return Coro.Wait(2.2f);

            _chuTouAnim.gameObject.SetActive(false);
            _duoBaoAnim.SetTrigger("Walk");
            _duoBaoAnim.transform.DOLookAt(_endPointLists[_currentRoundCount].position, 0.3f).SetLink(_duoBaoAnim.gameObject);
            if (_currentIndex == 4 || _currentIndex == 5 || _currentIndex == 8 || _currentIndex == 9)
            {
                // Only at these waypoints is the character turned to the point's own rotation,
                // starting 0.9 s into the 1 s walk so it arrives facing that way.
                _duoBaoAnim.transform.DORotate(_endPointLists[_currentRoundCount].eulerAngles, 0.3f).SetDelay(0.9f).SetLink(_duoBaoAnim.gameObject);
            }
            _duoBaoAnim.transform.DOMove(_endPointLists[_currentRoundCount].position, 1f).SetLink(_duoBaoAnim.gameObject);

            yield return Coro.Wait(1f);

            _currentIndex++;

            if (_currentRoundCount >= RoundCount)
            {
                _duoBaoAnim.transform.DOLookAt(_endPoint.position, 0.3f).SetLink(_duoBaoAnim.gameObject);
                _duoBaoAnim.transform.DOMove(_endPoint.position, 1f).SetLink(_duoBaoAnim.gameObject).OnComplete(() =>
                {
                    // The camera position is flattened to the character's height so the look-at
                    // only turns the character horizontally.
                    Vector3 neePos = _sceneCamera.transform.position;
                    neePos.y = _duoBaoAnim.transform.position.y;
                    _duoBaoAnim.transform.DOLookAt(neePos, 0.3f).SetLink(_duoBaoAnim.gameObject);
                    _duoBaoAnim.SetTrigger("Happy");
                    PlayDuoBaoHappySound();
                    _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_sceneCamera.gameObject).OnComplete(() =>
                    {
                        base.OnAnswerRight(item);
                    });;
                });
            }
            else
            {
                // On a non-final round the base handler runs about 6.1 s after the answer: 0.5 +
                // 2.4 + 2.2 + 1 s of waits.
                _duoBaoAnim.SetTrigger("Idle");
                base.OnAnswerRight(item);
            }
        }
    }

    public class HsZhuGeLiang0102ItemWidget : HsGameItemBaseWidget
    {
        protected HsZhuGeLiang0102ItemWidget(Transform transform) : base(transform)
        {
        }

        public Transform HoeTransform { get; private set; }

        private Vector3 _oriPos;
        private Vector3 _oriScale;

        public void SetItem(Transform item)
        {
            HoeTransform = item;
            // Overrides the prefab's local pose with a fixed placement, then records position and
            // scale; rotation is not recorded.
            HoeTransform.localPosition = new Vector3(-91f, -55f, -12f);
            HoeTransform.localEulerAngles = new Vector3(7.517f, 149.942f, 58.959f);
            HoeTransform.localScale = Vector3.one * 252f;
             _oriScale = HoeTransform.localScale;
            _oriPos = HoeTransform.localPosition;
            _shakeTran = item; 
        }

        /// <summary>
        /// Re-enables the hoe, which `PlayHoe` deactivated, and restores the tweened position and
        /// scale.
        /// </summary>
        public override void ShowItem()
        {
            HoeTransform.localPosition = _oriPos;
            HoeTransform.localScale = _oriScale;
            HoeTransform.gameObject.SetActive(true);
            base.ShowItem();
        }
    }
}
