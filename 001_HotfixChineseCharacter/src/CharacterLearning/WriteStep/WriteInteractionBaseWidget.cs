/*
 * Base for the small writing-step widgets. A widget draws a sprite, shows it, plays an opening
 * voice line, moves the sprite into the writing panel, and cleans up after a skip or a finish.
 * Subclasses fill in the sprite names, the prefab cache, the audio keys and the per-type
 * animations through the abstract hooks. Initialize sets up the shared lists and preloads audio
 * once. Each round then calls Init to pick a sprite and reshuffle the voice keys. Sprites and
 * voice lines cycle through a shuffled order, and the first pick of each new round is kept
 * different from the last pick of the round before.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using Hotfix.ChineseCharacter;
using XPI;
using static XPI.Res;
using ILRuntime.Redstone;
using Hotfix.ChineseCharacter.CharacterLearning;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    /// <summary>
    /// 写一写互动小界面基类
    /// </summary>
    public abstract class WriteInteractionBaseWidget : BaseWidget
    {
        /// <summary>
        /// Root of the page objects. Skip and FinishResetInteraction move their first-level
        /// children back under this root.
        /// </summary>
        public GameObject PageItems { get; private set; }
        public GameObject CameraPoint { get; private set; }
        public GameObject SpritePoint { get; private set; }
        /// <summary>
        /// 写一写精灵列表
        /// </summary>
        protected List<string> _spriteNameList = new List<string>();
        /// <summary>
        /// Working copy of _spriteNameList, taken in ResetSpriteUseList. Sprite names are picked
        /// from here through _spriteIndexList.
        /// </summary>
        private List<string> _spriteUseList = new List<string>();
        /// <summary>
        /// Play order for the sprites: indexes into _spriteUseList, shuffled unless the interaction
        /// is StaticSprite. _spriteIndex is the cursor into this list.
        /// </summary>
        private List<int> _spriteIndexList = new List<int>();
        /// <summary>
        /// First-level children of PageItems, taken in Initialize and replaced by fresh clones in
        /// FinishResetInteraction.
        /// </summary>
        private List<Transform> _pageItemTfs = new List<Transform>();
        /// <summary>
        /// 写互动的类型
        /// </summary>
        protected WritingInteractionType _wType;
        /// <summary>
        /// When true, ResetCurrentSpriteName uses the fixed _spriteId instead of the shuffled
        /// order. ResetTestParameter sets it to false.
        /// </summary>
        private bool _isTestSprite;
        protected bool _isRandomShowProp;
        protected int _spriteId;
        protected Dictionary<string, GameObject> _spriteLoadedPreDic;
        protected GameObject _spritePrefab;
        protected Animator _spriteAnimator;
        private int _spriteIndex;
        protected string _spriteName;
        protected Camera _mainCamera;
        protected Camera _uiCamera;
        /// <summary>
        /// Both key cursors start at -1, so the first GetOpenKey or GetEndingKey call moves to
        /// index 0.
        /// </summary>
        private int _openKeyIndex = -1;
        private int _endKeyIndex = -1;
        protected string[] _openAudioKeys;
        protected string[] _endingAudioKeys;

        protected bool _isRandomAudioKeys;
        protected string _openKeyAudioName;
        protected Action _saveWordPicture;
        public Action finishCallback;
        protected int _totalStrokeCount;
        /// <summary>
        /// Makes SpriteFlyToWrite run once per Init, whether a screen tap or the end of the
        /// prologue triggers it first.
        /// </summary>
        private bool _isCompleteFlyToWrite;
        protected Transform _wordTf;
        private Vector3 _startPos;
        /// <summary>
        /// Holds the instantiated prefab's own scale; ScaleShowSprite tweens up to this value.
        /// </summary>
        protected Vector3 _spriteScale = Vector3.one;

        /// <summary>
        /// Default target point; ShowAndSetReadyToWriteUI replaces it with the world position of
        /// the word's first point once _wordTf is set.
        /// </summary>
        protected Vector3 _spriteChangeToPenPos = new Vector3(2.13f, 1.0f, 0.0f);

        protected abstract void SetGameParameter();

        protected abstract UniTask LoadSprites();

        protected abstract List<string> GetAllAudioClip();

        protected abstract void AddOpenAndEndingAudioKeys();

        protected ISObject RefSObject { get; private set; }

        /// <summary>
        /// 相机代理
        /// </summary>
        protected SceneCameraProxy CameraProxy => AppCore.Facade.GetProxy<SceneCameraProxy>(nameof(SceneCameraProxy));
        /// <summary>
        /// 写字步骤代理
        /// </summary>
        protected WriteStepProxy WriteStepProxy => AppCore.Facade.GetProxy<WriteStepProxy>(nameof(WriteStepProxy));

        /// <summary>
        /// ResetTestParameter runs before SetGameParameter, so a subclass can override the test
        /// defaults. ResetSpriteUseList copies _spriteNameList as it stands after SetGameParameter
        /// and the synchronous part of LoadSprites.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            RefSObject = new SObjectInternal();
            _pageItemTfs = GetChildrenTransforms(PageItems.transform);
            ResetTestParameter();
            //设置游戏参数
            SetGameParameter();
            // Not awaited. GenerateSpritePrefab calls LoadSprites again if the chosen sprite is
            // not yet in _spriteLoadedPreDic.
            LoadSprites();
            ResetSpriteUseList();
            LoadAllAudio();
        }
        /// <summary>
        /// 重置测试参数
        /// </summary>
        private void ResetTestParameter()
        {
            _isRandomShowProp = true;
            _isTestSprite = false;
            _spriteId = 0;
        }
        /// <summary>
        /// 重置精灵配置列表,做到不重复
        /// </summary>
        private void ResetSpriteUseList()
        {
            _spriteUseList.Clear();
            _spriteUseList.AddRange(_spriteNameList);
            _spriteIndexList.Clear();
            for (int i = 0; i < _spriteUseList.Count; i++)
            {
                _spriteIndexList.Add(i);
            }
            _spriteIndex = 0;
            if (_wType != WritingInteractionType.StaticSprite && _spriteIndexList.Count > 1)
            {
                ChineseCharacterUtility.OutOfOrder(_spriteIndexList);
            }
        }

        /// <summary>
        /// Fire-and-forget preload. Cancellation is swallowed, so a widget disposed mid-load ends
        /// quietly.
        /// </summary>
        private async void LoadAllAudio()
        {
            var allAudioClips = GetAllAudioClip();
            await LoadAllAudioClip(allAudioClips).SuppressCancellationThrow();
        }

        /// <summary>
        /// Loads clips in batches of up to three and waits for each batch before starting the next.
        /// For 7 names the batches are 3, 3 and 1: the inner loop breaks once index reaches 7. It
        /// stops early if the widget has been disposed between batches.
        /// </summary>
        private async UniTask LoadAllAudioClip(List<string> allClips)
        {
            if (allClips == null || allClips.Count == 0)
            {
                return;
            }

            var allTasks = new List<UniTask<IRes<AudioClip>>>();
            int index = 0;
            while (true)
            {
                allTasks.Clear();
                for (int i = 0; i < 3; i++)
                {
                    var name = allClips[index];
                    allTasks.Add(AppCore.Res.LoadAsync<AudioClip>(name, Token).AsUniTask());
                    index++;
                    if (index >= allClips.Count)
                    {
                        break;
                    }
                }

                await UniTask.WhenAll(allTasks).SuppressCancellationThrow();

                if (IsDisposed)
                {
                    break;
                }

                if (index >= allClips.Count)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Entry point for each round. It stores the stroke count and the finish callback. With no
        /// sprites it only logs; otherwise it resets the fly flag, caches both cameras, reshuffles
        /// the voice keys and builds a new sprite instance.
        /// </summary>
        public virtual async UniTask Init(int strokeCount, Action finish)
        {
            _totalStrokeCount = strokeCount;
            finishCallback = finish;
            if (_spriteUseList.Count == 0)
            {
                Log.Info("可使用的精灵为空，先去设置精灵！！！", Color.red);
            }
            else
            {
                //重置标识变量
                _isCompleteFlyToWrite = false;
                _mainCamera = CameraProxy.SceneCamera;
                _uiCamera = AppCore.UI.UICamera;
                ResetSpriteAudios();
                await GenerateSpritePrefab().SuppressCancellationThrow();
            }
        }

        /// <summary>
        /// Replaces any previous sprite instance with a new one under SpritePoint, left inactive
        /// until ScaleShowSprite. The Animator is read from the instance's first child, so every
        /// sprite prefab needs one there.
        /// </summary>
        private async UniTask GenerateSpritePrefab()
        {
            ResetCurrentSpriteName();
            if (_spritePrefab != null)
            {
                GameObject.Destroy(_spritePrefab);
            }
            if (_spriteLoadedPreDic == null || !_spriteLoadedPreDic.ContainsKey(_spriteName))
            {
                await LoadSprites();
            }
            if (_spriteLoadedPreDic != null && _spriteLoadedPreDic.TryGetValue(_spriteName,out var pre))
            {
                _spritePrefab = GameObject.Instantiate(pre, SpritePoint.transform);
            }
            _spriteAnimator = _spritePrefab.transform.GetChild(0).GetComponent<Animator>();
            _spritePrefab.SetActive(false);
            _spriteScale = _spritePrefab.transform.localScale;
            _spritePrefab.name = _spriteName;
            // Sprites whose name contains 冬至 are tilted -25 degrees on X; every other sprite is
            // reset to zero rotation.
            if (_spriteName.Contains("冬至"))
            {
                _spritePrefab.transform.localEulerAngles = new Vector3(-25,0,0);
            }
            else
            {
                _spritePrefab.transform.localEulerAngles = new Vector3(0, 0, 0);
            }
        }
        /// <summary>
        /// 重置精灵名称,做不重复处理
        /// </summary>
        private void ResetCurrentSpriteName()
        {
            // Test mode: an out-of-range _spriteId falls back to sprite 0 after logging the valid
            // range.
            if (_isTestSprite)
            {
                if (_spriteId >= _spriteUseList.Count)
                {
                    Log.Info($"======作弊的精灵编号范围为0-{_spriteUseList.Count - 1}===,暂且设置精灵编号：0", Color.red);
                    _spriteName = _spriteNameList[0];
                    return;
                }
                _spriteName = _spriteNameList[_spriteId];
                return;
            }

            _spriteId = _spriteIndexList[_spriteIndex];
            _spriteName = _spriteUseList[_spriteId];
            
            // The cursor moves on after each pick. When it passes the end, the order is reshuffled
            // for the next round.
            _spriteIndex++;
            if (_spriteIndex < _spriteIndexList.Count)
            {
                return;
            }

            // Keeps the same sprite from showing twice in a row across a reshuffle. Example: order
            // [2,0,1] has just finished, so oldIndex is 1. A shuffle to [1,2,0] puts 1 first, so
            // the first and last entries are swapped to give [0,2,1].
            if (_spriteIndexList.Count > 1 && _wType != WritingInteractionType.StaticSprite)
            {
                var oldIndex = _spriteIndexList[_spriteIndex - 1];
                ChineseCharacterUtility.OutOfOrder(_spriteIndexList);
                if (_spriteIndexList[0] == oldIndex)
                {
                    _spriteIndexList[0] = _spriteIndexList[_spriteIndex - 1];
                    _spriteIndexList[_spriteIndex - 1] = oldIndex;
                }
            }
            _spriteIndex = 0;
        }

        /// <summary>
        /// Returns the clip length in seconds; PlayOpenPrologueToWrite waits that long before the
        /// sprite moves.
        /// </summary>
        protected virtual float PlayOpenPrologue()
        {
            _openKeyAudioName = GetOpenKey();
            return Audio.Voice.Play(_openKeyAudioName).Length;
        }

        public virtual void StopOpenPrologue()
        {
            // Nothing has played yet, so there is nothing to stop.
            if (string.IsNullOrEmpty(_openKeyAudioName))
            {
                return;
            }
            var openPlayInfo = Audio.Voice.GetInfo(_openKeyAudioName);
            if (openPlayInfo != null && openPlayInfo.IsPlaying)
            {
                openPlayInfo.Stop();
            }
        }

        /// <summary>
        /// Steps through the shuffled keys. After the last one it reshuffles, and if the new first
        /// key equals the one just played, it swaps that key to the end. Example: ["a","b","c"]
        /// ends on "c"; a shuffle to ["c","a","b"] becomes ["b","a","c"].
        /// </summary>
        protected string GetOpenKey()
        {
            _openKeyIndex++;
            if (_openKeyIndex >= _openAudioKeys.Length)
            {
                var oldKey = _openAudioKeys[_openAudioKeys.Length - 1];
                _openAudioKeys = ChineseCharacterUtility.OutOfOrder(_openAudioKeys);
                if (_openAudioKeys[0] == oldKey)
                {
                    _openAudioKeys[0] = _openAudioKeys[_openAudioKeys.Length - 1];
                    _openAudioKeys[_openAudioKeys.Length - 1] = oldKey;
                }
                _openKeyIndex = 0;
            }
            return _openAudioKeys[_openKeyIndex];
        }

        /// <summary>
        /// Same cycling and no-immediate-repeat rule as GetOpenKey, applied to the ending keys with
        /// their own cursor.
        /// </summary>
        public virtual string GetEndingKey()
        {
            _endKeyIndex++;
            if (_endKeyIndex >= _endingAudioKeys.Length)
            {
                var oldKey = _endingAudioKeys[_endingAudioKeys.Length - 1];
                _endingAudioKeys = ChineseCharacterUtility.OutOfOrder(_endingAudioKeys);
                if (_endingAudioKeys[0] == oldKey)
                {
                    _endingAudioKeys[0] = _endingAudioKeys[_endingAudioKeys.Length - 1];
                    _endingAudioKeys[_endingAudioKeys.Length - 1] = oldKey;
                }
                _endKeyIndex = 0;
            }
            return _endingAudioKeys[_endKeyIndex];
        }

        /// <summary>
        /// Rewinds both cursors and asks the subclass to refill the key arrays before they are
        /// shuffled. Keys are rebuilt on every Init.
        /// </summary>
        private void ResetSpriteAudios()
        {
            _openKeyIndex = -1;
            _endKeyIndex = -1;
            _isRandomAudioKeys = true;
            AddOpenAndEndingAudioKeys();
            RandomOpenAndEndingAudioKeys();
        }

        /// <summary>
        /// Arrays of length 0 or 1 are left as they are.
        /// </summary>
        private void RandomOpenAndEndingAudioKeys()
        {
            if (!_isRandomAudioKeys)
            {
                return;
            }
            if (_openAudioKeys.Length > 1)
            {
                ChineseCharacterUtility.OutOfOrder(_openAudioKeys);
            }
            if (_endingAudioKeys.Length > 1)
            {
                ChineseCharacterUtility.OutOfOrder(_endingAudioKeys);
            }
        }

        public void ChangeSpritePrefabLayer(int layer = 0)
        {
            //小朋友和小精灵处理渲染层级
            ChineseCharacterUtility.ChangeLayer(_spritePrefab.transform, layer);
        }

        /// <summary>
        /// Waits 500 ms, then fetches the end-show data. After each await it returns if the widget
        /// has been disposed, and after the fetch also if its object is inactive. It opens the
        /// character card window only when it is not already showing, then notifies the cards to
        /// reinitialise for this character in the writing state.
        /// </summary>
        protected async UniTask LoadAndInitCharacterCard(string character)
        {
            await UniTask.Delay(500).SuppressCancellationThrow();
            if (IsDisposed)
            {
                return;
            }
            var data = await WriteStepProxy.GetEndShowAudioName(character).SuppressCancellationThrow();
            if (IsDisposed || !gameObject.activeSelf)
            {
                return;
            }
            if (!AppCore.UI.IsShowing(UIs.WndCharacterCards))
            {
                await AppCore.UI.ShowAsync(UIs.WndCharacterCards);
                if (IsDisposed)
                {
                    return;
                }
            }
            AppCore.Facade.SendNotification("writestepcmds_reinit_cards", character, LearningState.写);
        }

        /// <summary>
        /// DOScale(...).From() starts the sprite at scale 0 and grows it to _spriteScale over 0.3
        /// s. SetLink ties the tween to the sprite object.
        /// </summary>
        protected virtual void ScaleShowSprite()
        {
            _spritePrefab.SetActive(true);
            _spritePrefab.transform.localScale = _spriteScale;
            //动画效果
            _spritePrefab.transform.DOScale(0, 0.3f).From().SetLink(_spritePrefab);
        }

        /// <summary>
        /// Stored for ShowAndSetReadyToWriteUI: startPos is local to wordWidgetTf and is turned
        /// into world space there.
        /// </summary>
        public void SetCharacterFirstPointData(Transform wordWidgetTf, Vector3 startPos)
        {
            _wordTf = wordWidgetTf;
            _startPos = startPos;
        }

        /// <summary>
        /// Without a sound name, the shared default effect sound is played instead.
        /// </summary>
        protected void PlaySpriteChangeEffect(GameObject effect, Transform spriteTf, string soundName = null)
        {
            //音效
            if (string.IsNullOrEmpty(soundName))
            {
                Audio.Sound.Play("globalassets.seg/audio/sound/sfxcgxzty029.ogg");
            }
            else
            {
                Audio.Sound.Play(soundName);
            }
            //动画效果
            effect.transform.position = spriteTf.transform.position;
            // Hiding and then showing the holders restarts an effect that may already be active at
            // the new position.
            App.Main.EffectManager.HideHolders(effect.name, effect);
            App.Main.EffectManager.ShowHolders(effect.name, effect);
            do
            {

            } while (effect.transform.childCount == 0);
            // Puts the effect's hierarchy on layer 13.
            if (effect.transform.childCount > 0)
            {
                ChineseCharacterUtility.ChangeLayer(effect.transform, 13);
            }
        }

        protected void ShowAndSetReadyToWriteUI(string voiceTipName = null)
        {
            AppCore.UI.Show(UIs.WndWriteStepPanel);
            if (!App.Main.StringExtention.IsNullOrEmpty(voiceTipName))
            {
                AppCore.Facade.SendNotification("writestepcmds_interaction_voice_tip", voiceTipName);
            }
            AppCore.Facade.SendNotification("writestepcmds_set_complete_a_stroke_delay_time");
            //重置精灵转笔坐标点
            if (_wordTf != null)
            {
                // The word point goes from UI local space to screen space through the UI camera,
                // then to 3D through UIPosToWorldPos.
                var screenPos = _uiCamera.WorldToScreenPoint(_wordTf.TransformPoint(_startPos));
                _spriteChangeToPenPos = UIPosToWorldPos(screenPos);
            }
            AppCore.Facade.SendNotification("writestepcmds_is_show_common_write_ui", true, false);
        }
        /// <summary>
        /// 播放开头语，进入写
        /// </summary>
        /// <returns></returns>
        protected IEnumerator PlayOpenPrologueToWrite(bool isCanClickSkip)
        {
            var time = PlayOpenPrologue();
            if (isCanClickSkip)
            {
                //等动画走完，才去显示手势
                yield return Coro.Wait(0.5f);
                AppCore.Facade.SendNotification("writestepcmds_set_can_click_screen_quick_to_write");
                yield return Coro.Wait(time - 0.5f);
            }
            else
            {
                yield return Coro.Wait(time);
            }
            //精灵飞入写字面板
            SpriteFlyToWrite();
        }

        /// <summary>
        /// Reached either from a skip tap or from the end of PlayOpenPrologueToWrite. It always
        /// stops the prologue voice, but the fly coroutine starts only on the first call after
        /// Init.
        /// </summary>
        public void SpriteFlyToWrite()
        {
            StopOpenPrologue();
            if (_isCompleteFlyToWrite)
            {
                return;
            }
            _isCompleteFlyToWrite = true;
            //精灵飞入写字面板
            ChineseCharacterUtility.StartCor(RefSObject, SpriteFlyToWritePanel());
        }

        /// <summary>
        /// Hook for the subclass's fly animation; the base version ends at once.
        /// </summary>
        protected virtual IEnumerator SpriteFlyToWritePanel()
        {
            yield break;
        }

        public virtual void WriteTrueFeedback()
        {
            
        }
        
        public virtual void PlayFeedback(Vector3 pos, Vector3 rot, Action cb, Action finish)
        {
        }

        public virtual void PlayFinishFeedback(Action finish)
        {
        }

        public void SaveWriteWordPicture(Action saveWordTexAction)
        {
            _saveWordPicture = saveWordTexAction;
        }

        public virtual void SetFinishAndPlayHappy()
        {
            PlayHappy();
        }

        /// <summary>
        /// ShowFinalEffect runs first, then the sprite's animator gets the Happy2 trigger; this
        /// needs a sprite built by Init.
        /// </summary>
        public virtual void PlayHappy()
        {
            ShowFinalEffect();
            _spriteAnimator.SetTrigger("Happy2");
        }

        public virtual void SpeakSentenceOver()
        {
            _spriteAnimator.SetTrigger("Idle");
        }

        protected virtual void ShowFinalEffect()
        {
        }

        public virtual void OnShowTotalFinalEffect()
        {
        }

        /// <summary>
        /// Cancels every coroutine and invoke started through RefSObject, turns off the extra
        /// cameras, hides the sprite, puts the page items back under PageItems and stops all voice
        /// and sound.
        /// </summary>
        public virtual void Skip()
        {
            ChineseCharacterUtility.RemoveAllCor(RefSObject);
            ChineseCharacterUtility.CancelAllInvoke(RefSObject);
            
            AppCore.Facade.SendNotification("scenecameracmds_disable_prop_camera");
            AppCore.Facade.SendNotification("scenecameracmds_disable_up_ui_camera");
            if (null != _spritePrefab)
            {
                _spritePrefab.SetActive(false);
            }
            for (var i = 0; i < _pageItemTfs.Count; i++)
            {
                _pageItemTfs[i].SetParent(PageItems.transform);
            }
            Audio.Voice.StopAll(false);
            Audio.Sound.StopAll(false);
        }

        /// <summary>
        /// Resets the page for another round. Each page item is moved home, cloned with the same
        /// name and sibling index, and the original is destroyed. The list then points at the
        /// clones, so later rounds start from unmodified copies.
        /// </summary>
        public virtual void FinishResetInteraction()
        {
            if (null != _spritePrefab)
            {
                _spritePrefab.SetActive(false);
            }
            var allChildren = new List<Transform>();
            for (var i = 0; i < _pageItemTfs.Count; i++)
            {
                _pageItemTfs[i].SetParent(PageItems.transform);
                var tfGo = GameObject.Instantiate(_pageItemTfs[i].gameObject, PageItems.transform);
                tfGo.name = _pageItemTfs[i].gameObject.name;
                tfGo.transform.SetSiblingIndex(i);
                allChildren.Add(tfGo.transform);
                GameObject.Destroy(_pageItemTfs[i].gameObject);
            }
            _pageItemTfs.Clear();
            _pageItemTfs.AddRange(allChildren);
        }

        /// <summary>
        /// Depth is the distance from the main camera to SpritePoint measured along the camera's
        /// forward axis, found by projecting the offset onto it. Using it as screen z puts the
        /// returned point on the plane through SpritePoint that faces the camera.
        /// </summary>
        protected Vector3 UIPosToWorldPos(Vector3 screenPos)
        {
            var normalMagnitude = Vector3.Project(SpritePoint.transform.position - _mainCamera.transform.position, _mainCamera.transform.forward);
            screenPos = new Vector3(screenPos.x, screenPos.y, normalMagnitude.magnitude);
            return _mainCamera.ScreenToWorldPoint(screenPos);
        }

        /// <summary>
        /// Returns the length of the first clip with this exact name, or 0 when the controller has
        /// none.
        /// </summary>
        protected float GetAnimatorLength(Animator animator, string name)
        {
            var length = 0.0f;
            var clips = animator.runtimeAnimatorController.animationClips;
            foreach (var clip in clips)
            {
                if (clip.name.Equals(name))
                {
                    length = clip.length;
                    break;
                }
            }

            return length;
        }

        /// <summary>
        /// At each level a direct Find is tried before going deeper, child by child, so the first
        /// match found in that order wins.
        /// </summary>
        protected Transform GetTransform(Transform target, string childName)
        {
            var child = target.Find(childName);
            if (child != null)
            {
                return child;
            }

            Transform result = null;
            for (var i = 0; i < target.childCount; i++)
            {
                child = target.GetChild(i);
                result = GetTransform(child, childName);
                if (result != null)
                {
                    return result;
                }
            }

            return null;
        }

        /// <summary>
        /// 获取一级子物体
        /// </summary>
        /// <param name="isPositive">是否获取子物体数组是正序的</param>
        /// <returns></returns>
        protected List<Transform> GetChildrenTransforms(Transform tf, bool isPositive = true)
        {
            if (tf.childCount == 0)
            {
                return null;
            }
            var children = new List<Transform>();
            if (isPositive)
            {
                for (var i = 0; i < tf.childCount; i++)
                {
                    children.Add(tf.GetChild(i));
                }
            }
            else
            {
                for (var i = tf.childCount - 1; i >= 0; i--)
                {
                    children.Add(tf.GetChild(i));
                }
            }
            return children;
        }

        protected WriteInteractionBaseWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Looks up the three anchor objects by name under this widget's transform.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            PageItems = BaseView.FindObject("PageItems",transform);
            CameraPoint = BaseView.FindObject("CameraPoint", transform);
            SpritePoint = BaseView.FindObject("SpritePoint", transform);
        }

        /// <summary>
        /// Disposing RefSObject after the base dispose releases whatever was started through it,
        /// such as the fly coroutine.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            RefSObject?.Dispose();
        }
    }
}
