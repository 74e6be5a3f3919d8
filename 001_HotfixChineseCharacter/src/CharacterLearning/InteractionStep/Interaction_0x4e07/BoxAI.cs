/*
 * Runs a one-shot box opening. The box starts at zero scale. OpenBox plays its animation, enables
 * its navigation obstacle and reports to wanGameManager by GameObject name. It then replays a text
 * effect, sends a pronunciation notification and plays coins; after a 3.2 s delay the box shrinks
 * away over 0.2 s before its collider is disabled and the caller's callback runs.
 * LoadCharacterEffect fills the text effect object with a configured CharacterEffectWidget.
 */
using App.Main;
using DG.Tweening;
using UnityEngine;
using UnityEngine.AI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e07
{
    public class BoxAI : BaseWidgetWithSObject
    {
        public bool isOpen = false;
        private Collider _collider;
        private Animator _boxAnim;

        public WanGameManager wanGameManager;

        public GameObject ChineseEF { get; private set; }
        public EffectHolder CoinsEF { get; private set; }

        public NavMeshObstacle MeshObstacle { get; set; }

        protected BoxAI(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            ChineseEF = BaseView.FindObject("黄色字", transform);
            CoinsEF = BaseView.FindObject("汉字新字教学@宝箱_汉字-万_NOani_0 (1)/宝箱爆金币", transform).GetComponent<EffectHolder>();
        }
        protected override void Initialize()
        {
            base.Initialize();
            // Child 0 must carry an Animator that has an Open trigger parameter.
            _boxAnim = transform.GetChild(0).GetComponent<Animator>();
            _collider = transform.GetComponent<Collider>();
            transform.localScale = Vector3.zero;
        }

        public void OpenBox(TweenCallback callback)
        {
            // isOpen makes opening one-shot: a second call returns at once, so its callback never
            // runs.
            if (isOpen) return;
            isOpen = true;
            // MeshObstacle must be assigned before OpenBox is called, because nothing in this
            // class sets it.
            MeshObstacle.enabled = true;
            _boxAnim.SetTrigger("Open");

            wanGameManager.IsGameOver(transform.name, true);

            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                // Turning the object off and back on makes its components run their disable and
                // enable steps again, so the effect replays even if it was already active.
                ChineseEF.SetActive(false);
                ChineseEF.SetActive(true);
                AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
                CoinsEF.Play();
                ChineseCharacterUtility.ChangeLayer(CoinsEF.transform, 12);
                transform.DOScale(0, 0.2f).SetDelay(3.2f).SetLink(gameObject).OnComplete(() =>
                {
                    _collider.enabled = false;
                    CoinsEF.Stop();
                    callback?.Invoke();
                });
            }, 0.1f);
        }

        public void LoadCharacterEffect(string character)
        {
            ChineseEF.SetActive(true);
            // Each call instantiates another copy of the prefab under ChineseEF; earlier copies
            // stay.
            var t = Object.Instantiate(AppCore.Res.Load<GameObject>("_segment#interaction/prefab/charactereffect.prefab").Result, ChineseEF.transform);
            var widget = this.AddWidget<CharacterEffectWidget>(t.transform);
            widget.GetCharacterEffect(character, CharacterEffectType.叠字);
            widget.SetFaceColor(ColorType.淡紫色);
            widget.SetOutLineColor(Color.white);
        }
    }
}
