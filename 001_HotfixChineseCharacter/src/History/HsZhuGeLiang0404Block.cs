/*
 * Each correct answer hides the answered item's tool and places the next stone at the matching
 * scene point. The stone then flies along a curved three-point path into its slot. Stones are the
 * children of the stone root in sibling order, indexed by the round counter. Load fetches two
 * platform prefabs before running the base load, and AddItemWidget instantiates one of each under
 * every item when both are present. When the tenth stone lands, every item switches to tool 1
 * before the base answer handler runs.
 */
namespace Hotfix.ChineseCharacter.History
{
    #region 类的引用
    using Babybus.CodingTools;
    using Cysharp.Threading.Tasks;
    using DG.Tweening;
    using System.Collections.Generic;
    using UnityEngine;
    using XPI;
    using static XPI.Res;
    using Debug = UnityEngine.Debug;
    #endregion

    /// <summary>
    /// 汉字妙影-第1部-空城计.石块
    /// </summary>
    public class HsZhuGeLiang0404Block : HsGameBaseBlock
    {
        /// <summary> 类名 动态加载使用 </summary>
        public const string NAME = nameof(HsZhuGeLiang0404Block);

        /// <summary> 石块部件 </summary>
        private Transform _stoneRoot;
        private List<Transform> _stones = new List<Transform>();
        private readonly float _relativeDep = 15f;
        private readonly float _high = 1f;
        private readonly float _scale = 0.7f;
        private Vector3[] _paths = new Vector3[2];

        private GameObject _itemPre1;
        private GameObject _itemPre2;
        private Camera _sceneCamera;

        protected override void InitData()
        {
            base.InitData();
            // This block moves stones itself and never touches the item-effect transforms in
            // OnAnswerRight.
            this._proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            // If the block is destroyed after either await, the method returns without running
            // base.Load at all.
            IRes<GameObject> res2 = await AppCore.Res.LoadAsync<GameObject>("hscharacterzhugeliang.seg/prefab/item/台子2.prefab", this.Token);
            if (Destroyed)
            {
                return;
            }
            if (res2 != null && res2.Result != null)
            {
                _itemPre2 = res2.Result;
            }
            IRes<GameObject> res = await AppCore.Res.LoadAsync<GameObject>("hscharacterzhugeliang.seg/prefab/item/台子1.prefab", this.Token);
            if (Destroyed)
            {
                return;
            }
            if (res != null && res.Result != null)
            {
                _itemPre1 = res.Result;
            }
            // The base load runs last, after both platform prefabs are stored.
            await base.Load().SuppressCancellationThrow();
        }

        #region 查找组件
        protected override void FindGameObject()
        {
            base.FindGameObject();
            this._sceneCamera = this.FindObjectInGame<Camera>("Camera");
            this._stoneRoot = this.FindObjectInGame<Transform>("石块部件");
            // Sibling order decides which stone each round uses: round 0 takes the first child.
            foreach (Transform stone in this._stoneRoot)
            {
                this._stones.Add(stone);
            }
        }

        #endregion

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsZhuGeLiang0404ItemWidget>(tran);
            // If either prefab failed to load, the item widget is still added but gets no
            // platforms.
            if (_itemPre1 != null && _itemPre2 != null)
            {
                GameObject obj1 = Object.Instantiate(_itemPre1, tran);
                GameObject obj2 = Object.Instantiate(_itemPre2, tran);
                ((HsZhuGeLiang0404ItemWidget)Items[index]).SetItem(obj1.transform, obj2.transform);
            }
        }

        /// <summary>
        /// The returned array is the shared _paths field, overwritten on each call. For a start at
        /// (0,0,0) and an end at (10,0,0), the midpoint is 0.7 of the way, (7,0,0), lifted by 1 to
        /// (7,1,0), and the path ends at (10,0,0).
        /// </summary>
        private Vector3[] GetPath(Vector3 starPos, Transform endPos)
        {
            Vector3 targetPos = (endPos.position - starPos) * _scale + starPos;
            _paths[0] = targetPos + Vector3.up * _high;
            _paths[1] = endPos.position;
            return _paths;
        }
        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            HsZhuGeLiang0404ItemWidget item = (HsZhuGeLiang0404ItemWidget)itemBase;
            item.CurrentTool.gameObject.SetActive(false);

            // The tool is a UI object, so its position goes through the UI camera to the screen
            // and into the scene at a depth of 15.
            Vector3 worldPos = AppCore.UI.UICamera.WorldToScreenPoint(item.CurrentTool.position);
            worldPos.z = _sceneCamera.transform.position.z + _relativeDep;
            worldPos = _sceneCamera.ScreenToWorldPoint(worldPos);

            Transform stone = _stones[_currentRoundCount];
            // The return value is ignored because DOPath reads the same _paths array that GetPath
            // just filled.
            GetPath(worldPos, stone);
            // DOPath starts from the stone's current position, so the stone is placed at the
            // tool's scene point before it is shown.
            stone.position = worldPos;
            stone.gameObject.SetActive(true);
            // CatmullRom through the lifted midpoint gives an arc, and a resolution of 10 sets how
            // finely each segment is sampled.
            stone.DOPath(_paths, 1f, PathType.CatmullRom, PathMode.Full3D, 10).SetLink(stone.gameObject).OnComplete(() =>
            {
                Audio.Sound.PlayAsync("hscharacterzhugeliang.seg/audio/sound/zgl0404001.ogg", Token, false);
                _currentRoundCount++;
                // The check compares against a fixed 10, so the tool switch happens once, right
                // after the tenth stone lands.
                if (_currentRoundCount == 10)
                {
                    for (int i = 0; i < Items.Length; i++)
                    {
                        ((HsZhuGeLiang0404ItemWidget)Items[i]).SetTool(1);
                    }
                }
                base.OnAnswerRight(item);
            });
        }
    }
}
