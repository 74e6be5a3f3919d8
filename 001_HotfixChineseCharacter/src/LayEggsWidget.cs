/*
 * Runs an egg-hatching reading interaction: three eggs grow in, each hides a randomly chosen
 * sprite, and on success the eggs shake, crack and release their sprites, while a failure shakes
 * one egg. InitFinder caches the scene objects, and Init resets them for a new round and picks new
 * sprites. PlayStart plays the intro voice, and AfterHidePanel or PlayBadFeedback then play the
 * outcome. PlayEndVoice and Skip shrink everything away. Init must run before the outcome methods,
 * because AfterHidePanel reads the sprite animators that RandomSprite fills.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Main;
using DG.Tweening;
using Hotfix.ChineseCharacter.CharacterLearning;
using Hotfix.ChineseCharacter.CharacterLearning.ReadStep;
using static Hotfix.AppCore;
using static XPI.Aud;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;
using Random = UnityEngine.Random;
using Hotfix.ChineseCharacter.R.CharacterLearning;

namespace Hotfix.ChineseCharacter
{
    public class LayEggsWidget : ReadInteractionBase
    {
        public ReadStepProxy _ReadStepProxy;
        public Transform[] EggTrans { get; private set; }
        public GameObject[] SpriteModel { get; private set; }
        public Animator[] Split { get; private set; }

        private List<Animator> _spriteAnim;
        private List<Transform> _sprites;
        private List<int> _randomNumList;

        /// <summary>
        /// Asset path of the prefab for this interaction.
        /// </summary>
        public const string AB = "readsteplayeggs.seg/prefab/layeggs.prefab";

        /// <summary>
        /// Handle of the intro coroutine, kept so Skip can remove it.
        /// </summary>
        CoroutineID _cor;

        protected LayEggsWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // The egg count is fixed at three, and the loops elsewhere that index eggs, Split and
            // _spriteAnim depend on that.
            EggTrans = new Transform[3];
            for (int i = 0; i < 3; i++)
            {
                EggTrans[i] = BaseView.FindObject("蛋", transform).transform.GetChild(i).transform;
            }

            SpriteModel = new GameObject[5];
            for (int i = 0; i < 5; i++)
            {
                // Five sprite templates, so RandomSprite can give each of the three eggs a
                // different one.
                SpriteModel[i] = BaseView.FindObject("SpriteModels", transform).transform.GetChild(i).gameObject;
            }

            Split = new Animator[3];
            for (int i = 0; i < 3; i++)
            {
                Split[i] = EggTrans[i].GetComponent<Animator>();
            }

            tailMoveLastPoint = new Transform[3];
            for (int i = 0; i < 3; i++)
            {
                tailMoveLastPoint[i] = BaseView.FindObject("角色/tailMoveLastPoint", EggTrans[i]).transform;
            }

            // Fifteen path points are gathered from three five-child groups, "path", "path (1)"
            // and "path (2)", in that order.
            tailEffectMovePath = new Transform[15];
            for (int i = 0; i < 5; i++)
            {
                tailEffectMovePath[i] = BaseView.FindObject("path", transform).transform.GetChild(i);
            }

            for (int i = 5; i < 10; i++)
            {
                tailEffectMovePath[i] = BaseView.FindObject("path (1)", transform).transform.GetChild(i - 5);
            }

            for (int i = 10; i < 15; i++)
            {
                tailEffectMovePath[i] = BaseView.FindObject("path (2)", transform).transform.GetChild(i - 10);
            }

            pageItem = BaseView.FindObject("书页内容", transform);
            infoDic = new Dictionary<int, PageItemInfo>();
            for (int i = 0; i < pageItem.transform.childCount; i++)
            {
                // Every page child appears from the middle with a scale effect, staggered by 0.05
                // s per index; for example, child 4 starts after 0.2 s.
                infoDic.Add(i, new PageItemInfo()
                {
                    side = PageItemSide.中间,
                    showType = PageItemShowType.缩放,
                    showDelay = i * 0.05f
                });
            }

            farCameraPoint = BaseView.FindObject("远机位", transform).transform;
        }

        public override void Init(GameObject[] gotoShowSpriteEffectObjs = null)
        {
            // Sound clips fill the start of the array and voice clips follow at an offset equal to
            // the sound count.
            _audioClips = new string[R.CharacterLearning.readsteplayeggs_seg.audio.sound.all.Length +
                                     R.CharacterLearning.readsteplayeggs_seg.audio.voice.all.Length];
            R.CharacterLearning.readsteplayeggs_seg.audio.sound.all.CopyTo(_audioClips, 0);
            R.CharacterLearning.readsteplayeggs_seg.audio.voice.all.CopyTo(_audioClips,
                R.CharacterLearning.readsteplayeggs_seg.audio.sound.all.Length);
            // These are the start offsets 0, 5 and 10 of the three five-point groups in
            // tailEffectMovePath.
            splitPoint = new int[] { 0, 5, 10 };
            this.showCommonTailEffect = true;
            _ReadStepProxy = Facade.GetProxy<ReadStepProxy>(nameof(ReadStepProxy));
            _ReadStepProxy.SetBookPageTex(ReadInteractionType.LayEggs);
            //初始化蛋
            for (int i = 0; i < EggTrans.Length; i++)
            {
                // Eggs start invisible and the tween below grows them to scale 13 after a 1 s
                // delay.
                EggTrans[i].localScale = Vector3.zero;
            }

            //销毁之前随机的精灵对象
            if (_sprites != null)
            {
                for (int i = 0; i < _sprites.Count; i++)
                {
                    // The sprites made by the previous round are destroyed here, before the list
                    // is replaced below, so each round starts without old sprite instances.
                    UnityEngine.Object.DestroyImmediate(_sprites[i].gameObject);
                }
            }

            for (int i = 0; i < Split.Length; i++)
            {
                Split[i].enabled = true;
                // Each shell animator is held on the first frame of "蛋壳 1" at speed 0, and
                // AfterHidePanel sets speed to 1 so the crack plays only on success.
                Split[i].Play("蛋壳 1", 0, 0);
                Split[i].speed = 0;
            }

            for (int i = 0; i < EggTrans.Length; i++)
            {
                EggTrans[i].DOScale(13, 0.3f).SetDelay(1).SetEase(Ease.OutBack).SetLink(EggTrans[i].gameObject);
                // The first grandchild under egg children 0 to 2 stays hidden until the egg
                // cracks.
                EggTrans[i].GetChild(0).GetChild(0).gameObject.SetActive(false);
                EggTrans[i].GetChild(1).GetChild(0).gameObject.SetActive(false);
                EggTrans[i].GetChild(2).GetChild(0).gameObject.SetActive(false);
            }

            for (int i = 0; i < EggTrans.Length; i++)
            {
                for (int j = 0; j < 10; j++)
                {
                    // Children 0 to 9 are reshown because a successful hatch hides them.
                    EggTrans[i].GetChild(j).gameObject.SetActive(true);
                }
            }

            for (int i = 0; i < EggTrans.Length; i++)
            {
                // Effects that a previous round may have left on each egg are stopped.
                App.Main.EffectManager.StopHolders("蛋爆炸效果", EggTrans[i].gameObject);
                App.Main.EffectManager.StopHolders("蛋裂开效果01", EggTrans[i].gameObject);
                App.Main.EffectManager.StopHolders("蛋裂开效果02", EggTrans[i].gameObject);
                App.Main.EffectManager.StopHolders("蛋裂开效果03", EggTrans[i].gameObject);
                App.Main.EffectManager.StopHolders("通用开心特效01", EggTrans[i].gameObject);
            }

            // Both lists must be fresh before RandomSprite, because it uses _randomNumList to
            // avoid duplicates.
            _sprites = new List<Transform>();
            _randomNumList = new List<int>();
            RandomSprite();
            base.Init(gotoShowSpriteEffectObjs);
        }

        private void RandomSprite()
        {
            //生成随机精灵物体
            _spriteAnim = new List<Animator>();
            for (int i = 0; i < EggTrans.Length; i++)
            {
                //创建精灵父物体
                int randomNum = Random.Range(0, 5);
                // Linear probing gives each egg a template index not used yet. For example, if 2
                // and 3 are taken and the roll is 2, it moves to 3 and then 4. With five templates
                // and three eggs, a free index always exists.
                for (; _randomNumList.Contains(randomNum); randomNum = ++randomNum % 5)
                {
                    
                }
                _randomNumList.Add(randomNum);
                // Each sprite is instantiated under child 11 of its egg, and its animator is taken
                // from the instance's first child.
                var spriteGo = GameObject.Instantiate(SpriteModel[randomNum], EggTrans[i].GetChild(11)).transform;
                ChineseCharacterUtility.ChangeLayer(spriteGo, ChineseCharacterLayerType.InteractionTop);
                _sprites.Add(spriteGo);
                _spriteAnim.Add(spriteGo.GetChild(0).GetComponent<Animator>());
            }
        }

        public override void PlayStart(Action cb)
        {
            base.PlayStart(cb);
            // The coroutine handle is kept so Skip can cancel the intro before the callback fires.
            _cor = ChineseCharacterUtility.StartCor(RefSObject, StartCor(cb));
        }

        IEnumerator StartCor(Action callBack)
        {
            // A 0.5 s pause, then the voice plays, and the wait lasts the clip length, so the
            // callback comes after the voice ends.
            yield return Coro.Wait(0.5f);
            yield return Coro.Wait(Audio.Voice.Play($"readsteplayeggs.seg/audio/voice/vxzty1201.ogg", false).Length);
            callBack?.Invoke();
        }

        public override float AfterHidePanel()
        {
            // The returned duration is a fixed 6 s and does not depend on the tween timings below.
            float time = 6;
            _endVoiceKey = $"readsteplayeggs.seg/audio/voice/vxzty1203.ogg";
            for (int i = 0; i < 3; i++)
            {
                // The parent of each animator is the instantiated sprite root, and backNum in the
                // callback equals i.
                Transform spriteTrans = _spriteAnim[i].transform.parent;
                spriteTrans.localPosition = new Vector3(0, 0.35f, -0.77f);
                spriteTrans.localEulerAngles = Vector3.zero;
                Vector3 defScale = spriteTrans.localScale; //记录一下预制缩放值
                // The sprite starts at a quarter of its prefab scale, and the later 4× tween
                // returns it to that scale, since 0.25 × 4 = 1.
                spriteTrans.localScale = defScale * 0.25f;
                spriteTrans.gameObject.SetActive(true);

                // The callback fires after the egg's 0.6 s shake sequence, so every crack step
                // below is timed from then.
                SuccessShowAction(EggTrans[i], i, backNum =>
                {
                    //添加声音
                    var sound = Audio.Sound.Play($"readsteplayeggs.seg/audio/sound/sfxcgxzty015.ogg", false);
                    _soundList.Add(sound);
                    
                    EggTrans[backNum].GetChild(0).GetChild(0).gameObject.SetActive(true);
                    EggTrans[backNum].GetChild(1).GetChild(0).gameObject.SetActive(true);
                    EggTrans[backNum].GetChild(2).GetChild(0).gameObject.SetActive(true);
                    // This resumes the shell animation that Init froze.
                    Split[backNum].speed = 1;

                    //主体移动
                    Vector3 startScale = spriteTrans.localScale;
                    // The sprite drops to local Y 0 from 1.4 s to 1.7 s, after its growth from 1 s
                    // to 1.5 s.
                    spriteTrans.DOLocalMoveY(0, 0.3f).SetEase(Ease.Linear).SetDelay(1.4f)
                        .SetLink(spriteTrans.gameObject);
                    spriteTrans.DOScale(startScale * 4, 0.5f).SetEase(Ease.Linear).SetDelay(1f)
                        .SetLink(spriteTrans.gameObject);

                    App.Main.EffectManager.ShowHolders("蛋裂开效果01", EggTrans[backNum].gameObject);
                    App.Main.EffectManager.ShowHolders("蛋裂开效果02", EggTrans[backNum].gameObject);
                    App.Main.EffectManager.ShowHolders("蛋裂开效果03", EggTrans[backNum].gameObject);
                    App.Main.EffectManager.ShowHolders("蛋爆炸效果", EggTrans[backNum].gameObject);

                    // After 1.6 s the shell children are hidden, the sprite's animator is enabled,
                    // and the happy effect is shown.
                    ChineseCharacterUtility.Invoke(RefSObject, () =>
                    {
                        for (int j = 0; j < 10; j++)
                        {
                            EggTrans[backNum].GetChild(j).gameObject.SetActive(false);
                        }
                        
                        //添加声音
                        sound = Audio.Sound.Play($"readstep.seg/audio/sound/sfxcgxzty017.ogg", false);
                        _soundList.Add(sound);
                        
                        
                        //添加声音
                        sound = Audio.Sound.Play($"readsteplayeggs.seg/audio/sound/sfxcgxzty016.ogg", false);
                        _soundList.Add(sound);
                        _spriteAnim[backNum].enabled = true;
                        App.Main.EffectManager.ShowHolders("通用开心特效01", EggTrans[backNum].gameObject);
                        // The integer Random.Range excludes its upper bound, so the trigger is
                        // Happy1, Happy2 or Happy3.
                        _spriteAnim[backNum].SetTrigger("Happy" + Random.Range(1, 4));
                    }, 1.6f);
                });
            }

            return time;
        }

        private void SuccessShowAction(Transform egg, int eggNum, Action<int> callBack)
        {
            // Two 0.3 s shakes of up to 15° on the Z axis run back to back, and the callback
            // receives the egg index.
            DOTween.Sequence()
                .Append(egg.DOShakeRotation(0.3f, new Vector3(0, 0, 15), 10, 90).SetEase(Ease.Linear)
                    .SetLink(egg.gameObject))
                .Append(egg.DOShakeRotation(0.3f, new Vector3(0, 0, 15), 10, 90).SetEase(Ease.Linear)
                    .SetLink(egg.gameObject))
                .OnComplete(() => { callBack?.Invoke(eggNum); }).SetLink(egg.gameObject);
        }

        public override float PlayBadFeedback()
        {
            //播放错误动作及声音
            FailActionShow();
            _endVoiceKey = $"readsteplayeggs.seg/audio/voice/vxzty1202.ogg";
            // Fixed 3 s duration for the failure feedback.
            float time = 3;
            return time;
        }

        private void FailActionShow()
        {
            // One of the three eggs is picked at random to shake.
            int i = Random.Range(0, 3);
            // This egg's shell animator is disabled before its shake, and Init enables it again
            // next round.
            Split[i].enabled = false;
            // A 1.8 s Y-axis shake starts after 0.2 s, and the error sound plays when the shake
            // begins.
            EggTrans[i].DOShakeRotation(1.8f, new Vector3(0, 30, 0), 10, 90).SetDelay(0.2f)
                .SetLink(EggTrans[i].gameObject).OnStart(() =>
                {
                    //添加声音
                    Audio.Sound.Play($"readstep.seg/audio/sound/sfxcgty01004.ogg", false);
                });
        }

        public override float PlayEndVoice()
        {
            // The eggs shrink only after the duration that the base end voice returns.
            float time = base.PlayEndVoice();
            for (int i = 0; i < EggTrans.Length; i++)
            {
                EggTrans[i].DOScale(0, 0.3f).SetDelay(time).SetLink(EggTrans[i].gameObject);
            }

            return time;
        }

        public override void Skip()
        {
            base.Skip();
            // The intro coroutine is removed so its callback cannot fire after the skip.
            ChineseCharacterUtility.RemoveCor(_cor);
            //停止缩放动画
            if (EggTrans != null && EggTrans.Length != 0)
            {
                for (int i = 0; i < EggTrans.Length; i++)
                {
                    // DOKill(false) stops the running tweens, such as the grow-in, without jumping
                    // them to their end values, and then a 0.3 s shrink starts from the current
                    // scale.
                    EggTrans[i].DOKill(false);
                    EggTrans[i].DOScale(0, 0.3f).SetEase(Ease.Linear).SetLink(EggTrans[i].gameObject);
                }
            }

            if (_sprites != null && _sprites.Count > 0)
            {
                for (int i = 0; i < _sprites.Count; i++)
                {
                    _sprites[i].transform.DOKill(false);
                    // Sprites are only shrunk here, and the next Init destroys them.
                    _sprites[i].transform.DOScale(0, 0.3f).SetEase(Ease.Linear).SetLink(_sprites[i].gameObject);
                }
            }
        }
    }
}
