/*
 * Runs a two-phase clothing game: each of the first six right answers flies a scissors model to
 * the robe and plays a cutting animation, and each later answer flies a brush that colours one of
 * six robe pieces. OnAnswerRight advances the round counter first and then branches, so rounds 1
 * to 6 go to OnCut and round 7 onward go to OnBrush. Each path hides the answered item's tool,
 * tweens a scene copy from the item's on-screen spot, waits on a timer, restores the item and only
 * then calls the base OnAnswerRight. After round six every item's scissors are swapped for its
 * brush, and after the final round the camera first moves to an end point.
 */
using UnityEngine;
using Cysharp.Threading.Tasks;
using DG.Tweening;
namespace Hotfix.ChineseCharacter.History
{

    public class HsBinMaYong0302Block : HsGameBaseBlock
    {
        /// <summary>
        /// Depths added to the scene camera's z when turning a UI point into a scene point;
        /// GetWorldPosition picks one by _isBrush.
        /// </summary>
        private readonly float _deapth = 5.5f;
        private readonly float _brushDeapth = 5.5f;

        private GameObject _cutPre = null;
        private GameObject _brushPre = null;
        private Material _fadeMaterial = null;
        private Transform _currentTrans = null;
        private Renderer _currentRender = null;
        private bool _isBrush = false;




        public const string NAME = nameof(HsBinMaYong0302Block);
        Animator _clothAnima;
        Transform _cutEndPoint;
        GameObject _cutInAnima;
        Transform _cutOnMoveOriPoint;
        Transform _cutOnMove;
        Animator _brushAnima;
        Transform _brushMove;
        Transform _brushMoveOriPoint;
        Camera _sceneCamera;

        Transform _cameraEndPoint;
        /// <summary>
        /// The six robe pieces to colour; entry i is used in round i + 7.
        /// </summary>
        Transform[] _brushClothsTrans;
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _clothAnima = FindObjectInGame<Animator>("汉字@秦始皇衣服_NOani_0");
            _cutEndPoint = FindObjectInGame<Transform>("汉字@秦始皇衣服_NOani_0/jiandao_ 00/jiandao_ 01/jiandao_ 02");
            _cutInAnima = FindObjectInGame("汉字@秦始皇衣服_NOani_0/剪刀");
            _cutOnMoveOriPoint = FindObjectInGame<Transform>("汉字@秦始皇衣服_NOani_0/新汉字-螺祖关卡2-剪刀 (初始旋转角度)");
            _cutOnMove = FindObjectInGame<Transform>("汉字@秦始皇衣服_NOani_0/jiandao_ 00/jiandao_ 01/新汉字-螺祖关卡2-剪刀 (移动)");
            _brushAnima = FindObjectInGame<Animator>("汉字@秦始皇衣服_NOani_0/汉字@刷子_互动_刷颜色 (移动)");
            _brushMove = FindObjectInGame<Transform>("汉字@秦始皇衣服_NOani_0/汉字@刷子_互动_刷颜色 (移动)");
            _brushMoveOriPoint = FindObjectInGame<Transform>("汉字@秦始皇衣服_NOani_0/汉字@刷子_互动_刷颜色 (初始旋转角度)");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            _brushClothsTrans = new Transform[6];
            for (int i = 0; i < 6; i++)
            {
                // Child names use 1-based suffixes, so index 0 looks up the piece ending in 1.
                _brushClothsTrans[i] = _clothAnima.transform.Find(string.Format("上色{0}", i + 1));
            }
        }

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }


        protected override async UniTask Load()
        {
            var cut = await AppCore.Res.LoadAsync<GameObject>("hscharacterbinmayong.seg/prefab/item/剪刀.prefab", Token);
            // Each await is followed by a Destroyed check, so nothing is stored or loaded after
            // teardown; base.Load runs only if the block is still alive after all three loads.
            if (Destroyed)
            {
                return;
            }
            if (cut != null && cut.Result != null)
            {
                _cutPre = cut.Result;
            }
            var brush = await AppCore.Res.LoadAsync<GameObject>("hscharacterbinmayong.seg/prefab/item/浅色刷子.prefab", Token);
            if (Destroyed)
            {
                return;
            }
            if (brush != null && brush.Result != null)
            {
                _brushPre = brush.Result;
            }
            var fadeMaterial = await AppCore.Res.LoadAsync<Material>("hscharacterbinmayong.seg/material/上色衣服.mat", Token);
            if (!Destroyed)
            {
                if (fadeMaterial != null && fadeMaterial.Result != null)
                {
                    _fadeMaterial = fadeMaterial.Result;
                }
                await base.Load().SuppressCancellationThrow();
            }
        }


        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsBinMaYong0302ItemWidget>(tran);
            // Tools are attached only when both prefabs loaded; SetItem hides the brush clone at
            // first.
            if (_cutPre != null && _brushPre != null)
            {
                GameObject cut = GameObject.Instantiate(_cutPre, tran);
                GameObject brush = GameObject.Instantiate(_brushPre, tran);
                (Items[index] as HsBinMaYong0302ItemWidget).SetItem(cut.transform, brush.transform);
            }
        }


        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            var item = itemBase as HsBinMaYong0302ItemWidget;
            // Incremented before branching, so the first right answer is round 1 here;
            // OnGetDelayTime and OnBrush read this new value.
            _currentRoundCount++;
            if (_currentRoundCount < 7)
            {
                OnCut(item);
            }
            else
            {
                OnBrush(item);
            }
        }

        /// <summary>
        /// Wait after the scissors land before the item is restored: 0.3 s plus a per-round extra,
        /// e.g. round 6 gives 0.3 + 2.64 = 2.94 s; any other round gets only 0.3 s.
        /// </summary>
        private float OnGetDelayTime()
        {
            float rs = 0.3f;
            switch (_currentRoundCount)
            {
                case 1:
                    rs += 1.8f;
                    break;
                case 2:
                    rs += 2f;
                    break;
                case 3:
                    rs += 1.88f;
                    break;
                case 4:
                    rs += 1.6f;
                    break;
                case 5:
                    rs += 1.28f;
                    break;
                case 6:
                    rs += 2.64f;
                    break;
                default:
                    break;
            }
            return rs;
        }

        /// <summary>
        /// Projects a UI-space position to the screen with the UI camera, then back into the scene
        /// with the scene camera, using the camera's z plus the chosen depth as z.
        /// </summary>
        private Vector3 GetWorldPosition(Vector3 uiPos)
        {
            var worldPos = AppCore.UI.UICamera.WorldToScreenPoint(uiPos);
            worldPos.z = _sceneCamera.transform.position.z + (_isBrush ? _brushDeapth : _deapth);
            return _sceneCamera.ScreenToWorldPoint(worldPos);
        }

        private void OnCut(HsBinMaYong0302ItemWidget item)
        {
            item.Cut.gameObject.SetActive(false);
            _cutOnMove.gameObject.SetActive(true);
            // Both tweens use From, so the scissors start at the marker's rotation and the item's
            // projected position and end where they sit in the scene; only the move carries
            // OnComplete, and the rotation has the same 0.6 s length.
            _cutOnMove.DORotate(_cutOnMoveOriPoint.eulerAngles, .6f)
                .From()
                .SetLink(_cutOnMove.gameObject);
            _cutOnMove.DOMove(GetWorldPosition(item.Cut.position), .6f)
                .From()
                .SetLink(_cutOnMove.gameObject)
                .OnComplete(() =>
                {
                    _cutOnMove.gameObject.SetActive(false);
                    _cutInAnima.SetActive(true);
                    _clothAnima.SetTrigger("Play");
                    AddTimeOut(() =>
                    {
                        item.Hide();
                        // Round 6 is the last cut, so instead of restoring this item's scissors,
                        // every item switches to its brush, which ShowItem then picks as the shake
                        // target.
                        if (_currentRoundCount != 6)
                        {
                            item.Cut.gameObject.SetActive(true);
                        }
                        else
                        {
                            for (int i = 0; i < Items.Length; i++)
                            {
                                (Items[i] as HsBinMaYong0302ItemWidget).Brush.gameObject.SetActive(true);
                                (Items[i] as HsBinMaYong0302ItemWidget).Cut.gameObject.SetActive(false);
                            }
                        }
                        _cutInAnima.SetActive(false);
                        base.OnAnswerRight(item);
                    }, OnGetDelayTime());
                });

        }

        private void OnBrush(HsBinMaYong0302ItemWidget item)
        {
            // Round 7 colours piece 0 and round 12 colours piece 5.
            _currentTrans = _brushClothsTrans[_currentRoundCount - 7];
            _currentRender = _currentTrans.GetComponent<Renderer>();
            // Each piece gets a fresh copy of the fade material, so each fades in on its own
            // without changing the loaded asset.
            _currentRender.material = new Material(_fadeMaterial);
            _brushMove.position = GetWorldPosition(item.Brush.position);
            item.Brush.gameObject.SetActive(false);
            _brushMove.gameObject.SetActive(true);
            _brushMove.DORotate(_brushMoveOriPoint.eulerAngles, .6f)
                .From()
                .SetLink(_brushMove.gameObject);
            // Unlike the cut, this move is not From: the brush starts at the item's projected
            // position and travels to the first child of the piece.
            _brushMove.DOMove(_currentTrans.GetChild(0).position, .6f)
                .SetLink(_brushMove.gameObject)
                .OnComplete(() =>
                {
                    _brushAnima.SetTrigger("Play");
                    _currentTrans.gameObject.SetActive(true);
                
                    // With From, the piece fades from alpha 0 up to its material's current alpha
                    // over 0.8 s, matching the 0.8 s timer below.
                    _currentRender.material.DOFade(0, .8f)
                        .From()
                        .SetLink(_currentRender.gameObject);
                    AddTimeOut(() =>
                    {
                        _brushAnima.SetTrigger("End");
                        _brushMove.gameObject.SetActive(false);
                        item.Brush.gameObject.SetActive(true);
                        item.Hide();

                        //所有的环节都完成了
                        if (_currentRoundCount == RoundCount)
                        {
                            // On the final round the base call waits until the camera has reached
                            // its end point over 1 s.
                            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1)
                                .SetLink(_sceneCamera.gameObject)
                                .OnComplete(() =>
                                {
                                    base.OnAnswerRight(item);
                                });
                        }
                        else
                        {
                            base.OnAnswerRight(item);
                        }
                    }, .8f);
                });
        }
    }
}
