/*
 * Drives the fill-and-grow moment for one planting area: PlayFill starts GrowOneByOne on the
 * owning scene object, which starts a looping sprinkler sound and the shower effect, fades the
 * soil material, then swaps each seedling for its grown plant one after another and can end with a
 * voice line. Stop and OnDispose both release the looping sound through the shared _loopAudioEff
 * handle. Stop also hides the shower effect and freezes the plants' animators. InitFinder must
 * have run first, because it fills the shower, soil, seedling and plant references those methods
 * index into.
 */
using UnityEngine;
using DG.Tweening;
using ILRuntime.Redstone;
using System.Collections;
using static XPI.Aud;
using App;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8282
{
    public class FillPoolAndGrowControl : BaseWidgetWithSObject
    {
        public GameObject ShowerEffect { get; private set; }
        public GameObject[] Seedlings { get; private set; }
        public GameObject[] Plants { get; private set; }
        public Renderer[] EarthRenderers { get; private set; }
        public float feedbackDelay=2;
        public bool isPlayAudio=true;
        public bool isFilled = true;

        /// <summary>
        /// Handle of the looping sprinkler sound; null whenever no loop is playing, so each stop
        /// path checks it before stopping and then clears it.
        /// </summary>
        IAudioPlaybackInfo _loopAudioEff;

        public void PlayFill()
        {
            // The coroutine runs on RefSObject rather than on this widget, so its waits are timed
            // by that object.
            ChineseCharacterUtility.StartCor(RefSObject, GrowOneByOne());
        }

        private IEnumerator GrowOneByOne()
        {
            //播放循环洒水音效
            if (_loopAudioEff != null)
            {
                // Any earlier loop is stopped first so a repeated PlayFill never leaves two
                // sprinkler loops playing at once.
                _loopAudioEff.Stop(false, true);
                _loopAudioEff = null;
            }
            _loopAudioEff = Audio.Sound.Play("z_0x8282.seg/audio/sound/sfxcgxzjie15002.ogg", true);
            
            //打开洒水特效
            App.Main.EffectManager.ShowHolders(ShowerEffect.name,ShowerEffect);
            //改变土壤材质，即为土壤苏醒效果
            Material mat=new Material(EarthRenderers[0].material);
            for (int i = 0; i < EarthRenderers.Length; i++)
            {
                EarthRenderers[i].material = mat;
            }
            // Tweens the material's _Transitions value from 0 to 1 over 2 seconds; SetLink ties
            // the tween to this widget's object, so it is killed if that object is destroyed.
            DOTween.To(() => { return 0f; }, (x) => { mat.SetFloat("_Transitions", x); }, 1, 2).SetLink(gameObject);
            //植物生长一朵
            for (int i = 0; i < Plants.Length; i++)
            {
                yield return Coro.Wait(0.5f);
                Seedlings[i].transform.DOScale(0, 0.5f).SetEase(Ease.Linear).SetLink(Seedlings[i].gameObject);
                // From() makes the plant grow from scale 0 up to its current scale while the
                // seedling shrinks away. With three plants the swaps start at 0.5, 1.0 and 1.5
                // seconds and finish by 2.0 seconds.
                Plants[i].transform.DOScale(0, 0.5f).From().SetEase(Ease.Linear).SetLink(Plants[i].gameObject);
                Plants[i].SetActive(true);
                //播放音效,生长
                Audio.Sound.Play("z_0x8282.seg/audio/sound/sfxcgxzjie15001.ogg", false);
            }
            //播放语音
            if (isPlayAudio)
            {
                // With three plants the voice starts at about 2.5 seconds, one second after the
                // last swap began.
                yield return Coro.Wait(1);
                Audio.Voice.Play("z_0x8282.seg/audio/voice/vxzjie008.ogg", false);
            }
        }

        public void Stop()
        {
            //停止循环洒水音效
            if (_loopAudioEff != null)
            {
                _loopAudioEff.Stop(false, true);
                _loopAudioEff = null;
            }
            //关闭洒水特效
            App.Main.EffectManager.HideHolders(ShowerEffect.name, ShowerEffect);
            // 关闭植物的摇动
            for (int i = 0; i < Plants.Length; i++)
            {
                // Setting speed to 0 pauses the animator on each plant's first child, holding the
                // sway at its current frame; each plant needs such a child with an Animator.
                Plants[i].transform.GetChild(0).GetComponent<Animator>().speed = 0;
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            //停止循环洒水音效
            if (_loopAudioEff != null)
            {
                // Stops the loop here as well, so the sound does not keep playing after the widget
                // is disposed.
                _loopAudioEff.Stop(false, true);
                _loopAudioEff = null;
            }
        }

        protected FillPoolAndGrowControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            ShowerEffect = BaseView.FindObject("新汉字-新字教学-第40课场景-汉字节-花洒01/花洒喷水特效", transform);
            Transform t = BaseView.FindObject("土壤", transform).transform;
            int count = t.childCount;
            // One renderer slot per direct child of the soil object, in child order.
            EarthRenderers= new Renderer[count];
            for (int i = 0; i < count; i++)
            {
                EarthRenderers[i]=t.GetChild(i).GetComponent<Renderer>();
            }
            // The parent's name picks which plant set this pool holds: two seedling/plant pairs
            // when it contains "地图1", three otherwise.
            if (transform.parent.name.Contains("地图1"))
            {
                Seedlings = new GameObject[]
                {
                    BaseView.FindObject("新汉字-新字教学-第40课场景-汉字节-小麦苗", transform),
                    BaseView.FindObject("新汉字-新字教学-第40课场景-汉字节-小麦苗 (1)", transform)
                };
                Plants=new GameObject[]
                {
                    BaseView.FindObject("小麦1", transform),
                    BaseView.FindObject("小麦2", transform),
                };
            }
            else
            {
                Seedlings = new GameObject[]
                {
                    BaseView.FindObject("新汉字-新字教学-第40课场景-汉字节-绣花球苗", transform),
                    BaseView.FindObject("新汉字-新字教学-第40课场景-汉字节-绣花球苗 (2)", transform),
                    BaseView.FindObject("新汉字-新字教学-第40课场景-汉字节-绣花球苗 (1)", transform),
                };
                Plants =new GameObject[]
                {
                    BaseView.FindObject("绣球花1", transform),
                    BaseView.FindObject("绣球花2", transform),
                    BaseView.FindObject("绣球花3", transform),
                };
            }
        }

        public void FindOutside(Transform outParent) { }
    }
}
