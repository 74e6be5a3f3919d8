/*
 * Locates the unlocking scene's objects by hierarchy path, then creates and registers its
 * mediator. The constructor runs InitFinder before InitMediator, so the mediator is built against
 * properties that are already filled.
 */
using static Hotfix.AppCore;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class SpriteTrainUnlockingSceneView : SpriteTrainBaseSceneView
    {
        //ab目录
        public const string AB = "spritetrainunlocking.seg/spritetrainunlocking.unity";

        //面板UI
        public GameObject UI_Frm_Unlocking { get; private set; }

        public GameObject Panel { get; private set; }
        public GameObject WordAppearEffect { get; private set; }
        public Transform EndCamera_Transform { get; private set; }
        public Animator CageAnima { get; private set; }
        public Transform[] Locks { get; private set; }


        public SpriteTrainUnlockingSceneView(SScene scene)
        {
            InitFinder();

            InitMediator(scene);
        }

        protected override void InitMediator(SScene scene)
        {
            var sceneMediator = new SpriteTrainUnlockingSceneMediator(this, scene);
            PureMVCUtil.InitSceneMediator(this, sceneMediator);
        }

        protected override void InitFinder()
        {
            base.InitFinder();

            UI_Frm_Unlocking = BaseView.FindObject("UI_Root/Container/FullLayer/UI_Frm_Unlocking");
            Panel = BaseView.FindObject("场景/汉字-精灵训练场景2-画板");
            // WordAppearEffect is searched under Panel's transform, so Panel has to be found
            // first.
            WordAppearEffect = BaseView.FindObject("写字板刷新特效", Panel.transform);
            CageAnima = BaseView.FindObject("笼子/笼子").GetComponent<Animator>();
            EndCamera_Transform = BaseView.FindObject("结束镜头").transform;
            // Locks always has exactly three entries, each found under the CageAnima object's
            // transform. The mediator indexes this array with _lockIndex, one lock per activated
            // answer.
            Locks = new Transform[3];
            Locks[0] = BaseView.FindObject("Object001/锁1", CageAnima.transform).transform;
            Locks[1] = BaseView.FindObject("Object002/锁2", CageAnima.transform).transform;
            Locks[2] = BaseView.FindObject("Object003/锁3", CageAnima.transform).transform;
        }
    }
}
