/*
 * Wraps the space-2 prefab whose asset path is in AB. It exposes the pit object, which InitFinder
 * finds by path, so callers can hide it with HideHole.
 */
using Animancer;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.History
{
    public class ManGu_Space2Widget : BaseWidget
    {
        public const string AB = "hsmapmangu.seg/prefab/mangu_space2.prefab";
        
        /// <summary>
        /// 土坑
        /// </summary>
        public GameObject Hole { get; private set; }
        
        /// <summary>
        /// 隐藏土坑
        /// </summary>
        public void HideHole()
        {
            // Hole stays null until InitFinder has run, so calling this earlier throws.
            Hole.SetActive(false);
        }
        
        protected ManGu_Space2Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Hole = BaseView.FindObject("场景/土坑对象/土坑", transform);
        }
    }
}
