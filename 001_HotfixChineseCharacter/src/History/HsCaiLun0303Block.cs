/*
 * Runs a round-based scene in which each right answer sends a spoon from the chosen item to a
 * board, pours onto it and grows the board material's "_length" value. Load fetches a spoon
 * prefab, and AddItemWidget gives each item widget its own copy as its Effect. InitGameData must
 * run before any answer: it records the board's children as pour targets, the spoon's start
 * position and the material. OnAnswerRight chains nested tweens. Only the final tween either
 * recycles the board with MoveCardboard or hands the item to the base class. The spoon and board
 * state is shared across rounds.
 */
namespace Hotfix.ChineseCharacter.History
{
    using System;
    using System.Collections.Generic;
    using Cysharp.Threading.Tasks;
    using DG.Tweening;
    using UnityEngine;
    using static XPI.Res;

    /// <summary>
    /// _currentPosIndex picks the board child the next pour goes to. _length is the material value
    /// the pours have built up. _paths is one array that GetPath reuses.
    /// </summary>
    public class HsCaiLun0303Block : HsGameBaseBlock
    {
        private GameObject _itemPre;
        private readonly float _relativeDep = 6f;
        private readonly float _high = 0.5f;
        private readonly float _scale = 0.8f;
        private int _currentPosIndex = 0;

        private List<Transform> _spoonPos = new List<Transform>();
        private float _length;
        private Vector3[] _paths = new Vector3[2];
        public const string NAME = "HsCaiLun0303Block";
        private Material _mat;
        private Vector3 _oriPos;
        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            // Destroyed is checked after the await because the block may be torn down while
            // loading; returning then also skips base.Load. A missing prefab only leaves _itemPre
            // null, so items get no spoon copy.
            var res = await AppCore.Res
                .LoadAsync<GameObject>("hscharactercailun.seg/prefab/item/勺.prefab", Token);
            if (Destroyed)
            {
                return;
            }

            if (res != null && res.Result != null)
            {
                _itemPre = res.Result;
            }

            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsCaiLun0303ItemWidget>(tran);
            if (_itemPre != null)
            {
                // Each item gets its own instance, parented under the item, which SetItem then
                // places and makes the item's Effect.
                var item = UnityEngine.Object.Instantiate(_itemPre, tran);
                (Items[index] as HsCaiLun0303ItemWidget).SetItem(item.transform);
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // The board's children are the pour targets in hierarchy order. OnAnswerRight indexes
            // them 0 to 3, so the board needs at least four children.
            foreach (Transform tran in _cardboard)
            {
                _spoonPos.Add(tran);
            }

            _oriPos = _spoon.position;
            _mat = _cardboard.GetComponent<Renderer>().material;
            _mat.SetFloat("_length", _length);
        }

        /// <summary>
        /// The path goes through one control point, set 80% of the way from start to end and raised
        /// by _high. For example, start (0,0,0) and end (10,0,0) give (8,0.5,0), then the end
        /// itself. The shared array is overwritten on every call.
        /// </summary>
        Vector3[] GetPath(Vector3 starPos, Transform endPos)
        {
            Vector3 oneThird = (endPos.position - starPos) * _scale + starPos;
            _paths[0] = oneThird + Vector3.up * _high;
            _paths[1] = endPos.position;
            return _paths;
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            var item = itemBase as HsCaiLun0303ItemWidget;
            // The item's spot on the UI camera's screen is turned into a world point of the scene
            // camera, with z set to the camera's z plus _relativeDep, so the spoon appears where
            // the item was.
            var pos = AppCore.UI.UICamera.WorldToScreenPoint(item.Effect.position);
            pos.z = _sceneCamera.transform.position.z + _relativeDep;
            pos = _sceneCamera.ScreenToWorldPoint(pos);
            item.Effect.gameObject.SetActive(false);
            // The end point is read before the spoon is moved, so the path ends at the spoon's
            // resting position.
            GetPath(pos, _spoon);
            _spoon.position = pos;
            _spoon.gameObject.SetActive(true);
            _spoon.DOPath(_paths, 1, PathType.CatmullRom, pathMode: PathMode.Full3D).SetLink(_spoon.gameObject).OnComplete(() =>
            {
                Audio.Sound.PlayAsync("hscharactercailun.seg/audio/sound/cl0303001.ogg", Token);
                _spoonAnim.SetTrigger("舀水");
                _spoon.DOMoveY(_spoonPos[_currentPosIndex].position.y + 0.5f, 0.5f).SetLink(_spoon.gameObject)
                    .SetDelay(2)
                    .OnComplete(() =>
                {
                    _spoon.DOMove(_spoonPos[_currentPosIndex].position, 1).SetLink(_spoon.gameObject).OnComplete(() =>
                    {
                        Audio.Sound.PlayAsync("hscharactercailun.seg/audio/sound/cl0303002.ogg", Token);
                        _spoonAnim.SetTrigger("倒水");
                        App.Main.EffectManager.PlayHolders(_pourEffect.name, _pourEffect);
                        _length += 0.375f;
                        // Each pour adds 0.375 and animates from the old value to the new one over
                        // 2 seconds. Four pours take _length from 0 to 1.5.
                        DOTween.To(() => _length - 0.375f, x => _mat.SetFloat("_length", x), _length, 2);
                        _spoon.DOMoveZ(-0.15f, 2).SetRelative().SetLink(_spoon.gameObject);
                        _spoon.DOMoveX(-1, 2).SetRelative().SetLink(_spoon.gameObject)
                            .OnComplete(() =>
                            {
                                // Both counters rise only after the pour finishes. A second answer
                                // given before this point would still use the old target index.
                                _currentPosIndex++;
                                _currentRoundCount++;
                                App.Main.EffectManager.HideHolders(_pourEffect.name, _pourEffect);
                                _spoon.DOMoveZ(-5, 1.5f).SetRelative().SetLink(_spoon.gameObject)
                                    .OnComplete(() =>
                                    {
                                        _spoon.gameObject.SetActive(false);
                                        _spoon.position = _oriPos;
                                        // After a board's fourth pour, a new board is brought in
                                        // unless this was round 12. At round 12 the block ends
                                        // with the board full and not reset.
                                        if (_currentPosIndex == 4 && _currentRoundCount != 12)
                                        {
                                            MoveCardboard(item);
                                        }
                                        else
                                        {
                                            base.OnAnswerRight(item);
                                        }
                                    });
                            });
                    });
                });
            });
        }

        private void MoveCardboard(HsGameItemBaseWidget item)
        {
            _cardboard.DOMoveY(0.1f, 0.5f).SetRelative().SetLink(_cardboard.gameObject);
            // The slide starts after the 0.5 second lift has finished.
            _cardboard.DOMoveZ(-10, 1).SetRelative().SetLink(_cardboard.gameObject)
                .SetDelay(0.5f)
                .OnComplete(() =>
                {
                    _length = 0;
                    _currentPosIndex = 0;
                    _mat.SetFloat("_length", _length);
                    // Subtracting (0, 0.1, -10) undoes the lift of 0.1 and the slide of -10 in z,
                    // so the board returns empty to where it started.
                    _cardboard.position -= new Vector3(0f, 0.1f, -10);
                    base.OnAnswerRight(item);
                });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _spoonAnim = FindObjectInGame<Animator>("勺/汉字@勺子2_NOani_0");
            _spoon = FindObjectInGame<Transform>("勺");
            _cardboard = FindObjectInGame<Transform>("新汉字-蔡伦关卡-晒纸板湿 0-1.5");
            _pourEffect = FindObjectInGame("勺/汉字@勺子2_NOani_0/sun_saozi_00/sun_saozi_01/Point003/help_point001/倒水特效_蔡伦");
        }

        private Camera _sceneCamera;
        private Animator _spoonAnim;
        private Transform _spoon;
        private Transform _cardboard;
        private GameObject _pourEffect;
    }

    public class HsCaiLun0303ItemWidget : HsGameItemBaseWidget
    {
        public Transform Effect { get; private set; }
        protected HsCaiLun0303ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            Effect = item;
            // The copy gets fixed local values, which suit the item's layout. It is also the
            // transform the base widget shakes.
            item.localPosition = new Vector3(13, 11, 52);
            item.localEulerAngles = new Vector3(55.505f, 109.429f, -73.78101f );
            item.localScale = Vector3.one * 490;
            _shakeTran = item;
        }

        public override void ShowItem()
        {
            // OnAnswerRight hides the Effect, so showing the item again must turn it back on.
            Effect.gameObject.SetActive(true);
            base.ShowItem();
        }
    }
}
