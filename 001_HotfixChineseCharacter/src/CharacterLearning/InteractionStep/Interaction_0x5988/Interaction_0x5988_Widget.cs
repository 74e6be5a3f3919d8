/*
 * Looks up the scene objects used by this interaction step when the widget initialises and exposes
 * them through read-only properties. Each lookup uses a fixed hierarchy path under the widget's
 * transform, so renaming or moving nodes in the prefab breaks the matching property. The character
 * parts hang under the model's node, the three quads sit under the camera section, and the
 * mini-game root, camera point and character effect are direct children.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5988
{
    /// <summary>
    /// **该代码为用户自行开发代码模板，可参考使用**
    /// **设计部分**
    /// </summary>
    public class Interaction_0x5988_Widget : InteractionBaseWidget
    {
        public const string AB = null;
        /// <summary>
        /// 这部分是通过字转化生成的，作为参考用户在该模块中查找传递物体的引用
        /// </summary>
        public GameObject MotmeshRenders1 { get; private set; }
        public GameObject MotmeshRenders2 { get; private set; }
        public GameObject MotboxGameObject0 { get; private set; }
        public GameObject MotboxGameObject2 { get; private set; }
        public GameObject MotboxGameObject1 { get; private set; }
        public GameObject MotherGame { get; private set; }

        public GameObject PlayCameraPoint { get; private set; }
        public GameObject Motmesh0 { get; private set; }
        public GameObject Motmesh1 { get; private set; }

        public GameObject Motmesh2 { get; private set; }

        public GameObject CharacterEffect { get; private set; }

        protected Interaction_0x5988_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            // The base lookups run first, before this class adds its own.
            base.InitFinder();
            MotmeshRenders1 = BaseView.FindObject("PageItems/妈/35课-妈妈_NOani_0/25角色-妈妈-花纹-眼睛", transform);
            MotmeshRenders2 = BaseView.FindObject("PageItems/妈/35课-妈妈_NOani_0/25课-妈妈-头", transform);
            // This path and the next two follow the bone chain down to the head node, so they
            // depend on the rig's exact bone names.
            MotboxGameObject0 = BaseView.FindObject("PageItems/妈/35课-妈妈_NOani_0/pelvis/Spine1/Spine2/ribcage/Neck1/Neck2/head/口红", transform);
            MotboxGameObject2 = BaseView.FindObject("PageItems/妈/35课-妈妈_NOani_0/pelvis/Spine1/Spine2/ribcage/Neck1/Neck2/head/腮红s", transform);
            MotboxGameObject1 = BaseView.FindObject("PageItems/妈/35课-妈妈_NOani_0/pelvis/Spine1/Spine2/ribcage/Neck1/Neck2/head/眼影s", transform);
            MotherGame = BaseView.FindObject("妈_小游戏", transform);
            PlayCameraPoint = BaseView.FindObject("PlayCameraPoint", transform);
            // Three quads with the same parent, told apart only by their numbered suffix.
            Motmesh0 = BaseView.FindObject("相机部分/Quad (1)", transform);
            Motmesh1 = BaseView.FindObject("相机部分/Quad (2)", transform);
            Motmesh2 = BaseView.FindObject("相机部分/Quad (3)", transform);
            CharacterEffect = BaseView.FindObject("字特效", transform);
        }
    }
}
