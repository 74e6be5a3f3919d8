/*
 * Holds a scene prefab with a scrolling background and a material swap. InitBackgroundAutoMove
 * wraps the direct children of Yi_dong_chang_jing in BackgroundAutoMoveItemWidgets for a new
 * BackgroundAutoMoveControlWidget. Initialize starts loading two materials without waiting for
 * them. DoChange then walks a transform tree and puts the loaded materials on renderers chosen by
 * name. Any swap that DoChange runs before a load has finished is skipped for that material.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class ZhuiZhu_Snow1Widget : BaseWidget
    {
        private Material _yabiMaterial;
        private Material _groundMaterial;
        public GameObject Yi_dong_chang_jing { get; private set; }

        public const string AB = "hsmapzhuizhu.seg/prefab/zhuizhu_snow1.prefab";

        public BackgroundAutoMoveControlWidget backgroundAutoMoveCtrl;


        protected ZhuiZhu_Snow1Widget(Transform transform) : base(transform)
        {
        }
        
        /// <summary>
        /// GetMaterial is async void, so Initialize returns before either material is loaded.
        /// </summary>
        protected override void Initialize()
        {
            GetMaterial();
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Yi_dong_chang_jing = BaseView.FindObject("移动场景", transform);
        }

        public void InitBackgroundAutoMove()
        {
            var parent = Yi_dong_chang_jing.transform;
            
            backgroundAutoMoveCtrl = AddWidget<BackgroundAutoMoveControlWidget>(parent);
            var childCount       = parent.childCount;
            var items            = new BackgroundAutoMoveItemWidget[childCount];
            // With five children, indices 0–3 get (3.5, 7, -60, 90) and index 4 gets (1, 2,
            // -51.48, 77.22).
            int centerChildCount = 4;
            for (var i = 0; i < childCount; i++)
            {
                var item = AddWidget<BackgroundAutoMoveItemWidget>(parent.GetChild(i));
                if (i < centerChildCount)
                {
                    item.Init(3.5f, 7f, -60f, 90f);
                }
                else
                {
                    item.Init(1f, 2f, -51.48f, 77.22f);
                }

                items[i] = item;
            }

            backgroundAutoMoveCtrl.SetBgItems(items, centerChildCount);
        }

        /// <summary>
        /// Loads the materials one after the other with the widget's Token. After each await it
        /// stops if the widget was disposed in the meantime, which leaves the second material
        /// unset. A null result leaves its field null, so DoChange skips that swap.
        /// </summary>
        private async void GetMaterial()
        {
            //雪地融化
            var path = "hsmapzhuizhu.seg/material/melt/雪地融化.mat";
            var res  = await AppCore.Res.LoadAsync<Material>(path,Token);
            if (IsDisposed) return;
            if (res != null && res.Result != null) _groundMaterial = res.Result;
            //小崖壁融化
            path = "hsmapzhuizhu.seg/material/melt/小崖壁融化.mat";
            res  = await AppCore.Res.LoadAsync<Material>(path,Token);
            if (IsDisposed) return;
            if (res != null && res.Result != null)
            {
                _yabiMaterial = res.Result;
            }
        }

        /// <summary>
        /// Walks the tree depth first from tran and swaps the material of every matching node. The
        /// "小崖壁" test comes first, so a name that contains both texts gets _yabiMaterial. If that
        /// material is not loaded, the node falls through to the "草原" test.
        /// </summary>
        public void DoChange(Transform tran)
        {
            if(_yabiMaterial != null && tran.name.Contains("小崖壁"))
            {
                tran.GetComponent<Renderer>().material = _yabiMaterial;
            }
            else if(_groundMaterial != null && tran.name.Contains("草原"))
            {
                tran.GetComponent<Renderer>().material = _groundMaterial;
            }

            // Recurses into every child, whether or not the current node matched, so matches at
            // any depth are swapped.
            if (tran.childCount > 0)
            {
                for (int i = 0; i < tran.childCount; i++)
                {
                    DoChange(tran.GetChild(i));
                }
            }
        }
    }
}
