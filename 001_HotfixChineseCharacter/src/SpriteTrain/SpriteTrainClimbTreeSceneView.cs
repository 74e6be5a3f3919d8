/*
 * Gathers the climb-tree scene objects the mediator drives: the UI frame, the writing panel and
 * its refresh effect, the end camera transform, the sprite jump targets and three camera stops.
 * The constructor runs InitFinder before InitMediator, so the mediator sees filled properties.
 */
using Animancer;
using App.Main;
using DG.Tweening;
using Hotfix.ChineseCharacter.Main;
using ILRuntime.Redstone;
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class SpriteTrainClimbTreeSceneView : SpriteTrainBaseSceneView
    {
        #region Constants 
        public const string AB = "spritetrainclimbtree.seg/spritetrainclimbtree.unity";
        #endregion

        #region Properties

        /// <summary>
        /// 界面
        /// </summary>
        public GameObject UI_Frm_ClimbTree { get; private set; }

        /// <summary>
        /// 相机最终位置
        /// </summary>
        public Transform EndCamera_Transform { get; private set; }

        /// <summary>
        /// 写字板
        /// </summary>
        public GameObject Panel { get; private set; }

        /// <summary>
        /// 写字板刷新特效
        /// </summary>
        public GameObject WordAppearEffect { get; private set; }

        /// <summary>
        /// 精灵位置数组
        /// </summary>
        public Transform[] SpritePos { get; private set; }

        /// <summary>
        /// 相机位置数组
        /// </summary>
        public Transform[] CameraPos { get; private set; }

        #endregion

        public SpriteTrainClimbTreeSceneView(SScene scene)
        {
            InitFinder();
            InitMediator(scene);
        }

        protected override void InitMediator(SScene scene)
        {
            var mediator = new SpriteTrainClimbTreeSceneMediator(this, scene);
            PureMVCUtil.InitSceneMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            UI_Frm_ClimbTree = BaseView.FindObject("UI_Root/Container/FullLayer/UI_Frm_ClimbTree");
            EndCamera_Transform = BaseView.FindObject("相机位置/结束镜头").transform;
            Panel = BaseView.FindObject("MainCamera/汉字-精灵训练场景2-画板");
            // The refresh effect is looked up under the panel's transform, so Panel must be found
            // first.
            WordAppearEffect = BaseView.FindObject("写字板刷新特效", Panel.transform);

            // SpritePos takes every child of the position parent in sibling order. The mediator
            // indexes it with its jump counter, so child order is jump order.
            var parent = BaseView.FindObject("精灵位置").transform;
            SpritePos = new Transform[parent.childCount];
            for (var i = 0; i < SpritePos.Length; i++)
            {
                SpritePos[i] = parent.GetChild(i);
            }
            // CameraPos is fixed at three entries. The mediator moves the camera only while its
            // jump counter is below this length, so later jumps leave the camera where it is.
            CameraPos = new Transform[3];
            CameraPos[0] = BaseView.FindObject("相机位置/在地面").transform;
            CameraPos[1] = BaseView.FindObject("相机位置/在1").transform;
            CameraPos[2] = BaseView.FindObject("相机位置/在2").transform;
        }
    }
}
