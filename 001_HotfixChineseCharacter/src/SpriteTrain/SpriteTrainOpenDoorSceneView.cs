/*
 * Looks up the open-door scene's objects by path when it is constructed and exposes them as
 * properties for the mediator: the UI frame, the word label and its two texts, the audio source
 * that replays recordings, the throw target, and the two ball effects. AB holds the scene's asset
 * path.
 */
using Babybus.Evo.DrawMask;
using DG.Tweening;
using ILRuntime.Redstone;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using XPI;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class SpriteTrainOpenDoorSceneView : SpriteTrainBaseSceneView
    {
        public const string AB = "spritetrainopendoor.seg/spritetrainopendoor.unity";
        public GameObject UI_Frm_OpenDoor { get; private set; }
        public Transform WordParent_Transform { get; private set; }
        public TMP_Text Pinyin_Text { get; private set; }
        public TMP_Text Word_Text { get; private set; }
        public AudioSource ClipSource { get; private set; }
        public Transform EffectTarget_Transform { get; private set; }
        public GameObject BallTailEffect { get; private set; }
        public GameObject BallTailEndEffect { get; private set; }
		/// <summary>
		/// InitFinder runs first, so every property is set before the mediator that reads them is
		/// created.
		/// </summary>
		public SpriteTrainOpenDoorSceneView(SScene scene)
        {
            InitFinder();
            InitMediator(scene);
        }

        protected override void InitMediator(SScene scene)
        {
            // Creates the mediator with this view and the scene, then registers it through
            // PureMVCUtil.
            SpriteTrainOpenDoorSceneMediator mediator = new SpriteTrainOpenDoorSceneMediator(this, scene);
            PureMVCUtil.InitSceneMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Each path is searched with a null parent; Pinyin and Word are read as TMP_Text, and
            // RecordVocie as the AudioSource for replays.
            UI_Frm_OpenDoor = BaseView.FindObject("UI_Root/Container/FullLayer/UI_Frm_OpenDoor",null);
            WordParent_Transform = BaseView.FindObject("WordParent", null).transform;
            Pinyin_Text = BaseView.FindObject("WordParent/Pinyin", null).GetComponent<TMP_Text>();
            Word_Text = BaseView.FindObject("WordParent/Word", null).GetComponent<TMP_Text>();
            ClipSource = BaseView.FindObject("RecordVocie", null).GetComponent<AudioSource>();
            EffectTarget_Transform = BaseView.FindObject("Target", null).transform;
            BallTailEffect = BaseView.FindObject("通用场景光球拖尾01", null);
            BallTailEndEffect = BaseView.FindObject("通用场景光球拖尾反馈01", null);
        }
    }
}
