/*
 * Wires and sequences the two-part duck game. GetReady must finish first: it loads the character
 * effect, builds three ducks and hands them to both the finding and care controllers. Init waits
 * for the intro voice and then starts finding. When finding ends, BeginTakeCare starts the care
 * part. Its completion plays the closing voice, stops the bathtub wave and calls GameFinish.
 */
using System;
using Cysharp.Threading.Tasks;
using UnityEngine;
using static XPI.Res;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x53ea
{
    public class Single_GameTick : GameTickBase
    {
        //查找的鸭子控制器挂片
        public FoundDuckController_040 foundDuckCtrl;

        public TakeCareDuckController_040 takeCareDuckCtrl;

        public SkinnedMeshRenderer Skmr { get; private set; }
        
        private GameObject _characterEffect;

        public override void Init(Action finishCallBack)
        {
            base.Init(finishCallBack);
            // The wait is the intro clip's length plus 0.3 s, so a 2.5 s clip gives 2.8 s.
            ChineseCharacterUtility.Invoke(RefSObject,Audio.Voice.Play("z_0x53ea.seg/audio/voice/vxzzhi001.ogg").Length + 0.3f, () =>
            {
                foundDuckCtrl.Init(BeginTakeCare);
                takeCareDuckCtrl.DataInit();
                takeCareDuckCtrl.PrePareSetTarget();
            });
        }

        public async UniTask GetReady(Transform[] duckctrls, string character)
        {
            //加载美景相机的特效
            await LoadCharacterEffect(character);

            // Stops here if the widget was disposed while the effect was loading.
            if (IsDisposed) return;
            //初始化鸭子状态
            DuckController_040[] duckctrl = new DuckController_040[3];
            // The ducks named 鸭子0 to 鸭子2 are shared by both controllers. Each receives the
            // character effect object and the 浮想框 frame.
            for (int i = 0; i < 3; i++)
            {
                duckctrl[i] = AddWidget<DuckController_040>(transform.Find("鸭子" + i.ToString()));
                duckctrl[i].FindOutside(transform, i);
                duckctrl[i].SetData(_characterEffect, transform.Find("浮想框"));
            }

            foundDuckCtrl = AddWidget<FoundDuckController_040>(transform.Find("捉迷藏"));
            foundDuckCtrl.SetData(duckctrls, duckctrl);

            takeCareDuckCtrl = AddWidget<TakeCareDuckController_040>(transform.Find("照顾鸭子"));
            takeCareDuckCtrl.SetData(duckctrl);
        }

        private async UniTask LoadCharacterEffect(string character)
        {
            // The effect object is looked up before the load, so ducks receive it even when the
            // prefab fails to load. It is hidden only when the prefab loads.
            _characterEffect = transform.parent.Find("字特效").gameObject;
            var prefab = await AppCore.Res.LoadAsync<GameObject>("_segment#interaction/prefab/charactereffect.prefab",
                Token,
                ReleasePolicy.WhenSegDisposed);
            if (prefab != null && prefab.Result != null)
            {
                var charactereffect = Object.Instantiate(prefab.Result, _characterEffect.transform);
                ChineseCharacterUtility.ChangeLayer(charactereffect.transform, 12);
                var charactereffectwidget = AddWidget<CharacterEffectWidget>(charactereffect.transform);
                charactereffectwidget.GetCharacterEffect(character,CharacterEffectType.少位移字);
                charactereffectwidget.SetFaceColor(ColorType.粉色);
                charactereffectwidget.SetOutLineColor(Color.white);

                _characterEffect.SetActive(false);
            }
        }

        private void BeginTakeCare()
        {
            takeCareDuckCtrl.Init(() =>
            {
                // The closing wait is the clip length plus 0.3 s. The ducks are then hidden, the
                // wave is stopped by zeroing WaveSpeed on the first material, and the game
                // finishes.
                ChineseCharacterUtility.Invoke(RefSObject,Audio.Voice.Play("z_0x53ea.seg/audio/voice/vxzzhi006.ogg").Length + 0.3f, () =>
                {
                    takeCareDuckCtrl.SetDuckDis();
                    Skmr.materials[0].SetVector("WaveSpeed", Vector4.zero);
                    GameFinish();
                });
            });
        }

        protected Single_GameTick(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // The bathtub's SkinnedMeshRenderer is found through its full child path. Renaming any
            // object on that path leaves Skmr unset.
            Skmr = BaseView.FindObject("照顾鸭子/沐浴盆/汉字新字教学@泳池_NOani_0/新汉字-新字教学-第40课道具-沐浴盆",transform).GetComponent<SkinnedMeshRenderer>();
        }
    }
}
