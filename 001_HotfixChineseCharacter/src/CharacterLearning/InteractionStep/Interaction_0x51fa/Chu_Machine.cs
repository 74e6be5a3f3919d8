/*
 * Drives an ice-cream-ball machine through one fixed sequence. Init caches the balls and the two
 * landing points under the glass, and starts loading seven ball textures. OpenCap swings the lid
 * open, and CloseCap starts a chain of tweens and delayed calls: the button is pressed, the
 * animator runs, each ball gets a different random texture, the milk material shakes and drains,
 * two balls drop into the glass, and the machine moves away. When the machine has left, the
 * callback given to Init runs and the jam-pouring collider is switched on. InitFinder and
 * FindOutside must fill the scene references before Init reads GlassTf.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;
using static XPI.Res;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x51fa
{
    public class Chu_Machine : BaseWidgetWithSObject
    {
        private Animator _animator;
        
        public Transform Cap { get; private set; }
        public Transform StartButton { get; private set; }
        
        //碰撞器
        public GameObject ColliderFallJam { get; private set; }
        public GameObject ColliderPut { get; private set; }
        
        //果酱容器
        public Transform GlassTf { get; private set; }
        
        public GameObject Shadow { get; private set; }
        
        public Material MilkMat { get; private set; }
        
        //掉落点
        public Transform FruitPoint { get; private set; }
        
        /// <summary>
        /// Holds two world positions where the first and second balls land, taken from children of
        /// the glass.
        /// </summary>
        private Vector3[] _endPos;

        /// <summary>
        /// Stays null until all seven loads finish, then acts as a pool that ChangeBallsColor draws
        /// textures from and shrinks.
        /// </summary>
        private List<Texture2D> _textures;
        
        //小成在吃的贴图
        private GameObject _characterEffect;
        
        //机器中的4个冰淇淋球
        private Chu_Ball[] _balls;

        private Action _nextCallBack;
        
        
        public void Init(GameObject characterEffect,Action nextCallBack, Chu_Ball[] balls)
        {
            // LoadTexture is async void and is not awaited, so _textures is filled later;
            // ChangeBallsColor waits until all seven loads have finished.
            LoadTexture();
            _balls = balls;
            _animator = gameObject.GetComponent<Animator>();
            _nextCallBack = nextCallBack;
            _characterEffect = characterEffect;
            
            _endPos = new Vector3[2];
            // GlassTf needs at least five children, or GetChild throws. The positions are read
            // once in world space, so moving the glass later does not update them.
            _endPos[0] = GlassTf.GetChild(3).position;
            _endPos[1] = GlassTf.GetChild(4).position;
        }

        private async void LoadTexture()
        {
            _textures = new List<Texture2D>
            {
                await JamTexture("z_0x51fa.seg/texture/冰激凌球-粉.jpg"),
                await JamTexture("z_0x51fa.seg/texture/冰激凌球-黄.jpg"),
                await JamTexture("z_0x51fa.seg/texture/冰激凌球-蓝.jpg"),
                await JamTexture("z_0x51fa.seg/texture/冰激凌球-橙.jpg"),
                await JamTexture("z_0x51fa.seg/texture/冰激凌球-紫.jpg"),
                await JamTexture("z_0x51fa.seg/texture/冰激凌球-绿.jpg"),
                await JamTexture("z_0x51fa.seg/texture/冰激凌球-棕.jpg")
            };
        }

        private async UniTask<Texture2D> JamTexture(string path)
        {
            // Passes Token so the load can be cancelled, and returns the loaded asset from the
            // result wrapper.
            return (await AppCore.Res.LoadAsync<Texture2D>(path, Token)).Result;
        }
        
        //盖子打开和关闭
        public void OpenCap()
        {
            // Opening sets Z to 90, and CloseCap sets it back to 0 with the same X and Y, over the
            // same 0.5 seconds.
            Cap.DOLocalRotate(new Vector3(0, 180, 90), 0.5f).SetEase(Ease.OutBack).SetLink(Cap.gameObject);
        }

        public void CloseCap()
        {
            // Turning off the put-fruit collider when the lid closes stops more fruit from being
            // dropped in during the run.
            ColliderPut.SetActive(false);
            Audio.Sound.Play("z_0x51fa.seg/audio/sound/sfxcgxzchu10402.ogg");
            Cap.DOLocalRotate(new Vector3(0, 180, 0), 0.5f).SetEase(Ease.InBack).SetLink(Cap.gameObject).OnComplete(
                () =>
                {
                    StartButton.GetChild(0).gameObject.SetActive(true);
                    DoAnimation();
                });
        }

        //做动画
        private void DoAnimation()
        {
            Audio.Sound.Play("z_0x51fa.seg/audio/sound/sfxcgxzchu10403.ogg");
            // Shakes the milk by raising its amplitude, and the tween at a 2.8 second delay
            // settles it back to 0 by about 3 seconds, just as the balls pop out.
            MilkMat.DOFloat(0.05f, "_amplitude", 1f);
            
            for (int i = 0; i < _balls.Length; i++)
            {
                _balls[i].gameObject.SetActive(true);
            }
            
            StartButton.GetChild(0).gameObject.SetActive(false);
            //按钮回位
            StartButton.DOLocalMoveZ(1f, 0.2f).SetLink(StartButton.gameObject)
                .OnComplete(() =>
                {
                    _animator.enabled = true;
                    Work();
                    ChangeBallsColor();
                    // Timings count from the button's return: the fruit point shrinks from 0.8 to
                    // 1.8 seconds, the milk settles from 2.8 to 3.0 seconds, and the balls pop at
                    // 3 seconds.
                    FruitPoint.DOScale(0, 1f).SetDelay(0.8f).SetLink(FruitPoint.gameObject);
                    MilkMat.DOFloat(0, "_amplitude", 0.2f).SetDelay(2.8f);
                    RefSObject.Invoke(CreatIceCream,3f);
                });
        }
        
        //冰淇凌出球效果
        private void CreatIceCream()
        {
            var ball1=_balls[0].gameObject;
            var ball2=_balls[1].gameObject;
            var ball3=_balls[2].gameObject;
            HideMilk();
            ShowCharacterEffect();
            Audio.Sound.Play("z_0x51fa.seg/audio/sound/sfxcgxzchu10404.ogg");
            // The steps run one after another and take about 1.9 seconds in all. The first two
            // balls rise 0.2 locally, then jump to their landing points. The third only moves to a
            // fixed local point and never reaches the glass.
            DOTween.Sequence()
                .SetLink(gameObject)
                .Append(ball1.transform.DOLocalMoveY(0.2f, 0.5f).SetLink(ball1))
                .Append(ball1.transform.DOJump(_endPos[0],0.5f, 1,0.2f).SetEase(Ease.Linear).SetLink(ball1))
                .AppendCallback(()=>{Audio.Sound.Play("z_0x51fa.seg/audio/sound/sfxcgxzchu10404.ogg");})
                .Append(ball2.transform.DOLocalMoveY(0.2f, 0.5f).SetLink(ball2))
                .Append(ball2.transform.DOJump(_endPos[1],0.5f, 1,0.2f).SetEase(Ease.Linear).SetLink(ball2))
                .AppendCallback(()=>
                {
                    Audio.Sound.Play("z_0x51fa.seg/audio/sound/sfxcgxzchu10404.ogg");
                    ShowCharacterEffect();
                })
                .Append(ball3.transform.DOLocalMove(new Vector3(0.023f,0.532f,-0.122f), 0.5f).SetLink(ball3))
                .OnComplete(
                    () =>
                    {
                        Shadow.SetActive(true);
                        MoveMachine();
                    });
        }

        private void ShowCharacterEffect()
        {
            _characterEffect.transform.localPosition=new Vector3(-1.01f, 0.68f, -2.13f);
            // Turning the effect off and then on re-enables it even if it is already active, so it
            // restarts each time. It is called at the start of the drop and again after the second
            // ball lands.
            _characterEffect.SetActive(false);
            _characterEffect.SetActive(true);
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
        }
        //机器移动出去
        private void MoveMachine()
        {
            // The machine first moves along Z, then rises to Y 5.2, 0.2 seconds each. Only then
            // does the next step's callback run and the jam collider turn on.
            transform.DOLocalMoveZ(-1.4f, 0.2f)
                .OnComplete(() =>
                {
                    transform.DOLocalMoveY(5.2f, 0.2f).SetLink(gameObject).OnComplete(
                        () =>
                        {
                            _nextCallBack?.Invoke();
                            ColliderFallJam.SetActive(true);
                        });
                });
        }
        
        //动画
        private void Work()
        {
            _animator.SetTrigger("Work");
        }
        
        private async void ChangeBallsColor()
        {
            // The wait is skipped if the textures are already loaded. Otherwise it waits for them.
            // SuppressCancellationThrow gives true when Token is cancelled, and the method then
            // returns without colouring.
            if (_textures == null &&
                await UniTask.WaitUntil(() => _textures != null, PlayerLoopTiming.Update, Token).SuppressCancellationThrow())
                return;
            for (int i = 0; i < _balls.Length; i++)
            {
                // Each picked texture is removed, so no two balls share one. With seven textures
                // and four balls, three remain in the list afterwards.
                var texture = _textures.GetRandom();
                _textures.Remove(texture);
                _balls[i].SetTexture(texture);
            }
        }

        private void HideMilk()
        {
            RefSObject.StartCor(HideMlikSlowly());
        }

        /// <summary>
        /// Lowers the milk's _high in three steps, to -0.37, -0.44 and -0.5, over about 1.7
        /// seconds, running alongside the ball sequence.
        /// </summary>
        IEnumerator HideMlikSlowly()
        {
            MilkMat.DOFloat(-0.37f, "_high", 0.5f);
            yield return Coro.Wait(0.7f);
            MilkMat.DOFloat(-0.44f, "_high", 0.5f);
            yield return Coro.Wait(0.5f);
            MilkMat.DOFloat(-0.5f, "_high", 0.5f);
        }
        protected Chu_Machine(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Cap = BaseView.FindObject("冰激凌球制造机_1/冰激凌球制造机_2/冰激凌球制造机_3/盖子控制点", transform).transform;
            FruitPoint = BaseView.FindObject("冰激凌球制造机_1/冰激凌球制造机_2/冰激凌球制造机_3/冰激凌球制造机_5/风扇_控制点/水果进入点", transform).transform;
            MilkMat = BaseView.FindObject("冰激凌球制造机_1/冰激凌球制造机_2/冰激凌球制造机_3/冰激凌球制造机_5/风扇_控制点/第29课道具-冰激凌球制造机-牛奶液体", transform).GetComponent<MeshRenderer>().material;
            StartButton = BaseView.FindObject("冰激凌球制造机_1/冰激凌球制造机_2/冰激凌球制造机_3/按钮_控制点", transform).transform;
            // The colliders and the glass live outside this widget, so they are searched under its
            // grandparent.
            FindOutside(transform.parent.parent);
        }

        public void FindOutside(Transform outParent)
        {
            ColliderFallJam = BaseView.FindObject("碰撞体集合/倒果酱", outParent);
            ColliderPut = BaseView.FindObject("碰撞体集合/放水果", outParent);
            GlassTf = BaseView.FindObject("PageItems/新汉字-新字教学-第29课道具-玻璃杯", outParent).transform;
            // Shadow is searched under GlassTf, so GlassTf must be assigned on the line before.
            Shadow = BaseView.FindObject("影子", GlassTf);
        }
    }
}
