/*
 * Controls one hole in the mini game: grass is cut on the first hit and a pumpkin grows on the
 * second. Each Tick plays the character pronunciation, shows the character effect above the hole,
 * disables the box, and runs the step chosen by _progressNum. The caller must call UpdateData
 * between hits to advance the step and re-enable the box. _isOk marks that the current step has
 * started and is read through CheckSeedState, and on TV SetTvOnClick reports the hole's number on
 * a click instead of a drag hit.
 */
using Babybus.Evo.Gestures;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6625
{
    public class HoleController_034 : BaseWidgetWithSObject
    {
        public GameObject CutGrassEffect {
            get;
            private set;
        }
        public GameObject CharacterEffect
        {
            get;
            private set;
        }
        public BoxCollider Box
        {
            get;
            private set;
        }
        public Transform Grass
        {
            get;
            private set;
        }

        public PumpkinController_034 pumpkinCtrl;
        Transform _thisTrans;
        /// <summary>
        /// True from the start of CutGrass or Grow until UpdateData clears it.
        /// </summary>
        bool _isOk;
        /// <summary>
        /// 0 cuts grass and 1 grows; for any higher value Tick still shows the effect and disables
        /// the box but runs no step.
        /// </summary>
        int _progressNum;

        protected HoleController_034(Transform transform) : base(transform)
        { }

        protected override void InitFinder()
        {
            base.InitFinder();
            CutGrassEffect = BaseView.FindObject("割草特效", transform);
            Box = gameObject.GetComponent<BoxCollider>();
            Grass = BaseView.FindObject("杂草", transform).transform;
        }

        public void FindOutside(Transform outParent)
        {
            CharacterEffect = BaseView.FindObject("春_小游戏/少位移字", outParent);
        }

        public void Init()
        {
            _thisTrans = transform;
            pumpkinCtrl = AddWidget<PumpkinController_034>(transform.Find("南瓜"));
            pumpkinCtrl.gameObject.SetActive(true);
            _thisTrans.DOScale(1, 0.3f).SetLink(_thisTrans.gameObject);

        }
        public void Tick(System.Action callBack)
        {
            ShowCharacterEffect();
            Box.enabled = false;
            switch (_progressNum)
            {
                case 0:
                    CutGrass(callBack);
                    break;
                case 1:
                    Grow(callBack);
                    break;
            }
        }

        private void ShowCharacterEffect()
        {
            // 展示字发音
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            // 展示前先隐藏
            AppCore.Facade.SendNotification("interaction_0x6625cmds_show_character_effect",false);
            // The block places the effect 1.6 units above the hole; the hide notice before it has
            // one argument, and this show notice has two.
            AppCore.Facade.SendNotification("interaction_0x6625cmds_show_character_effect",true,_thisTrans.position + new Vector3(0,1.6f,0));
        }

        public void UpdateData()
        {
            _progressNum++;
            // From the second step on, the box is resized to 0.73 by 5 by 1.
            Box.size = new Vector3(0.73f, 5, 1f);
            _isOk = false;
            // The box returns only after 0.31 s, so an immediate trigger cannot tick the hole
            // again.
            ChineseCharacterUtility.Invoke(RefSObject, 0.31f, () =>
            {
                Box.enabled = true;
            });
        }
        public void CutGrass(System.Action callBack)
        {
            App.Main.EffectManager.ShowHolders(CutGrassEffect.name, CutGrassEffect);
            _isOk = true;
            Grass.DOScale(0, 0.5f).SetLink(Grass.gameObject).OnComplete(() =>
            {
                // The shadow fades out only once the grass has fully shrunk, and the caller is
                // told after that.
                pumpkinCtrl.ShowShadow(false);
                callBack?.Invoke();
            });
        }

        public void Grow(System.Action callBack)
        {
            pumpkinCtrl.ShowShadow(true);
            _isOk = true;
            pumpkinCtrl.Grow(callBack);
        }

        public bool CheckSeedState()
        {
            return _isOk;
        }

        public void SetTvOnClick(int num,System.Action<int> callback)
        {
            gameObject.OnClick(() =>
            {
                callback?.Invoke(num);
            });
        }
    }
}
