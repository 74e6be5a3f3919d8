/*
 * Runs an answer round in which each correct pick turns the 3D wine pot paired with the chosen
 * item into a pour over one of three bowls. Every four answers fill one bowl, in steps through
 * four surface heights and scales. The pot prefab is loaded before the base load. AddItemWidget
 * pairs each UI copy of the pot with the 3D pot at the same child index. OnAnswerRight places the
 * 3D pot where the UI pot shows on screen, pours, lifts the wine surface, rotates the pot back and
 * slides it away before the base answer handling runs.
 */
namespace Hotfix.ChineseCharacter.History
{
    using App.Main;
    using Babybus.Evo.AssetToolkit;
    using Cysharp.Threading.Tasks;
    using DG.Tweening;
    using UnityEngine;
    using static XPI.Res;
    using static Hotfix.AppCore;

    public class HsLiuBei0404Block : HsGameBaseBlock
    {
        public const string NAME = nameof(HsLiuBei0404Block);

        private Camera _targetCamera;
        private WineBowl[] _wineBowls;
        /// <summary>
        /// Fill levels 1 to 4, indexed by answer count within a bowl, with the Y values in the
        /// array below.
        /// </summary>
        private float[] _wineSurfaceScale = new float[] { 0.2f, 0.35f, 0.4f, 0.5f };
        private float[] _wineSurfaceY = new float[] { 0.038f, 0.0565f, 0.08475f, 0.113f };
        private float _distance;
        private int _index;
        private Vector3 _pos;
        private GameObject _itemPre;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = this.FindObjectInGame<Camera>("Camera");
            _wineBowls = new WineBowl[3];
            for (int i = 0; i < _wineBowls.Length; i++)
            {
                _wineBowls[i] = new WineBowl();
                // Bowls are found by name with suffix 1 to 3. Each must have the two named
                // children.
                var bowl = this.FindObjectInGame<Transform>($"海碗{i + 1}");
                _wineBowls[i].wineSurfaceTran = bowl.Find("酒");
                _wineBowls[i].pourPosTran = bowl.Find("酒壶位置");
            }
        }

        protected override async UniTask Load()
        {
            var loadRes = await AppCore.Res.LoadAsync<GameObject>("hscharacterliubei.seg/prefab/item/酒壶.prefab", Token);
            if (Destroyed) return;
            // On a failed load _itemPre stays null and AddItemWidget skips the pot setup.
            if (loadRes != null && loadRes.Result != null)
            {
                _itemPre = loadRes.Result;
            }
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = this.AddWidget<HsLiuBei0404ItemWidget>(tran);
            if (_itemPre != null)
            {
                var itemGo = GameObject.Instantiate(_itemPre, tran);
                var item3D = this.FindObjectInGame<Transform>("酒壶").GetChild(index);
                (Items[index] as HsLiuBei0404ItemWidget).SetItem(itemGo.transform, item3D);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            // Taken before the increment, so answers 0 to 3 use bowl 0, 4 to 7 bowl 1, and 8 to 11
            // bowl 2.
            _index = _currentRoundCount / 4;
            _currentRoundCount++;
            var item = itemBase as HsLiuBei0404ItemWidget;
            var pour3dTran = item.WinePot3dTran;
            // Depth of the 3D pot along the camera's view, less the near clip plane, because
            // ScreenPointToRay starts its ray on the near plane.
            _distance = Vector3.Dot(pour3dTran.position - _targetCamera.transform.position, _targetCamera.transform.forward) - _targetCamera.nearClipPlane;
            _pos = AppCore.UI.UICamera.WorldToScreenPoint(item.WinePotUITran.position);
            // Projects the UI pot to the screen and casts a ray through that point from the game
            // camera. This puts the 3D pot at the UI pot's screen spot, so the swap is not
            // visible.
            pour3dTran.position = _targetCamera.ScreenPointToRay(_pos).GetPoint(_distance);
            item.transform.localScale = Vector3.zero;
            pour3dTran.gameObject.SetActive(true);
            var bowl = _wineBowls[_index];
            pour3dTran.DOScale(bowl.pourPosTran.lossyScale, 1).SetLink(pour3dTran.gameObject);
            pour3dTran.DOMove(bowl.pourPosTran.position, 1).SetLink(pour3dTran.gameObject).OnComplete(() =>
            {
                pour3dTran.DORotate(bowl.pourPosTran.eulerAngles, 0.5f).SetLink(pour3dTran.gameObject).OnStart(() =>
                {
                    Audio.Sound.PlayAsync("hscharacterliubei.seg/audio/sound/lb0204002.ogg", Token);
                }).OnComplete(() =>
                {
                    App.Main.EffectManager.PlayHolders(item.PourEffect.name, item.PourEffect);
                });
            });
            // After the increment, count % 4 gives 1, 2, 3, 0 and maps to levels 0, 1, 2, 3. For
            // example, the fourth answer gives 4 % 4 = 0, so the level is 3 (Y 0.113, scale 0.5).
            if (_currentRoundCount % 4 == 0)
            {
                bowl.wineSurfaceTran.DOLocalMoveY(_wineSurfaceY[3], 1.6f).SetDelay(2).SetLink(bowl.wineSurfaceTran.gameObject);
                bowl.wineSurfaceTran.DOScale(_wineSurfaceScale[3], 1.6f).SetDelay(2).SetLink(bowl.wineSurfaceTran.gameObject);
            }
            else
            {
                bowl.wineSurfaceTran.DOLocalMoveY(_wineSurfaceY[_currentRoundCount % 4 - 1], 1.6f).SetDelay(2).SetLink(bowl.wineSurfaceTran.gameObject);
                bowl.wineSurfaceTran.DOScale(_wineSurfaceScale[_currentRoundCount % 4 - 1], 1.6f).SetDelay(2).SetLink(bowl.wineSurfaceTran.gameObject);
            }
            // Starts at 3.2 s, after the 1 s move and 0.5 s tilt, leaving time for the pour. The
            // pot then moves +5 on world X before the base handling runs.
            pour3dTran.DORotate(item.oriPot3dLoEurler, 0.5f).SetDelay(3.2f).SetLink(pour3dTran.gameObject).OnStart(() =>
            {
                App.Main.EffectManager.HideHolders(item.PourEffect.name, item.PourEffect);
            }).OnComplete(() =>
            {
                pour3dTran.DOMoveX(5, 1).SetLink(pour3dTran.gameObject).SetRelative(true).OnComplete(() =>
                {
                    base.OnAnswerRight(item);
                });
            });
        }

        /// <summary>
        /// A value type, but its fields are references, so copies still drive the same scene
        /// objects.
        /// </summary>
        private struct WineBowl
        {
            public Transform wineSurfaceTran;
            public Transform pourPosTran;
        }
    }
}
