/*
 * Drives a living-room jukebox: it loads the normal or reskinned model, takes a flower payment
 * through the base class when clicked, then plays one of five poem clips while the background
 * music and nearby furniture are turned down. Control runs ClickUp → PlayUnlockProgress → base
 * flower check → PlayFlowerEnough → ReduceFlowerCallBack → PlaySound coroutine → ResetState.
 * ResetState is also reached by a second click or when the model goes off screen. _isShowing gates
 * most entry points, and _time, _poemLength and _spriteName let a sprite dropped mid-song dance
 * only for the time that is left.
 */
using System.Collections;
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.EventSystems;
using XPI;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHouseJukeboxWidget : HlHouseFurnitureBaseWidget
    {
        private Transform _jukeboxTrans;

        private Animator _animator;

        private GameObject _showEffect;

        private IAudioPlaybackInfo _soundInfo;

        /// <summary>
        /// Random draw list of clip indices: each pick is removed, and the list is refilled with 1
        /// to 5 once it is empty.
        /// </summary>
        private List<int> _soundIndex;

        private int _currentIndex = 0;

        /// <summary>
        /// True from the moment the flowers are paid until ResetState. It blocks a second payment,
        /// makes a click stop playback, and enables the volume tweens.
        /// </summary>
        private bool _isShowing;

        /// <summary>
        /// Set when a sprite is placed on the seat and cleared by ResetState or a drag-away;
        /// controls whether ResetState must evict a sprite.
        /// </summary>
        private bool _isHasSprite;

        /// <summary>
        /// Length in seconds of the clip now playing, as returned by Play.
        /// </summary>
        private float _poemLength;

        private string _spriteName;

        /// <summary>
        /// Holds a single seat transform, so only index 0 is valid for posState in PutSprite.
        /// </summary>
        private Transform[] _spriteSitParent;

        private Transform[] _spriteFallPoint;

        /// <summary>
        /// Clips keyed by poem index 1 to 5, filled asynchronously by LoadPoemClip.
        /// </summary>
        private Dictionary<int, AudioClip> _poemClips;

        private AudioSource _audioSource;

        /// <summary>
        /// The running duck or restore tween, kept so the next one can kill it before starting.
        /// </summary>
        private Tween _changeVolTween;

        /// <summary>
        /// Volume multiplier that outlives a song: if a song ends while ducked to 0.8, the next
        /// song also starts at 0.8 until ResetVoice runs.
        /// </summary>
        private float _volFactor = 1;

        protected HlHouseJukeboxWidget(Transform transform)
            : base(transform)
        {
        }


        public override void SetChangeToolData(
            List<string> newChangeUnlockTool,
            List<string> changeUnlockTool,
            string compareName = ""
        )
        {
            // The caller's compareName is ignored; the reskin tool name is always passed to the
            // base class.
            base.SetChangeToolData(
                newChangeUnlockTool,
                changeUnlockTool,
                HlToolDes.客厅_反馈道具_音乐机_换皮.ToString()
            );
        }

        /// <summary>
        /// 初始化房间物品
        /// </summary>
        public override async UniTask InitFurniture(
            List<string> newShowUnlockTool,
            List<string> unlockTool
        )
        {
            // A value of 1 loads only the reskin and 0 only the normal model. Any other value
            // loads both: the normal model is shown now, and the reskin stays inactive until
            // ShowNew swaps it in.
            if (_hasGetChangeTool == 1)
            {
                XPI.Res.IRes<GameObject> inner = await AppCore.Res.LoadAsync<GameObject>(
                    "homelandspritehouse.seg/prefab/客厅/换皮预制体/客厅_反馈道具_音乐机_换皮.prefab",
                    Token
                );
                // Stops if the widget was disposed during the await or the load failed, and then
                // no state below is set up.
                if (IsDisposed || inner == null || !inner.IsLoaded)
                {
                    return;
                }

                this._jukeboxTrans = GameObject.Instantiate(inner.Result, transform)
                    .transform;
                this._jukeboxTrans.gameObject.SetActive(true);
            }
            else if (_hasGetChangeTool == 0)
            {
                XPI.Res.IRes<GameObject> inner = await AppCore.Res.LoadAsync<GameObject>(
                    "homelandspritehouse.seg/prefab/客厅/换皮预制体/客厅_反馈道具_音乐机_正常.prefab",
                    Token
                );
                if (IsDisposed || inner == null || !inner.IsLoaded)
                {
                    return;
                }

                this._jukeboxTrans = GameObject.Instantiate(inner.Result, transform)
                    .transform;
                this._jukeboxTrans.gameObject.SetActive(true);
            }
            else
            {
                XPI.Res.IRes<GameObject> normalRes = await AppCore.Res.LoadAsync<GameObject>(
                    "homelandspritehouse.seg/prefab/客厅/换皮预制体/客厅_反馈道具_音乐机_正常.prefab",
                    Token
                );
                if (IsDisposed || normalRes == null || !normalRes.IsLoaded)
                {
                    return;
                }

                Transform normalTrans = GameObject.Instantiate(normalRes.Result, transform)
                    .transform;
                normalTrans.gameObject.SetActive(true);
                // Renamed so that ShowNew can find this copy by name and destroy it.
                normalTrans.name = "客厅_反馈道具_音乐机_正常";

                XPI.Res.IRes<GameObject> inner = await AppCore.Res.LoadAsync<GameObject>(
                    "homelandspritehouse.seg/prefab/客厅/换皮预制体/客厅_反馈道具_音乐机_换皮.prefab",
                    Token
                );
                if (IsDisposed || inner == null || !inner.IsLoaded)
                {
                    return;
                }

                // Left inactive on purpose; ShowNew activates it after removing the normal copy.
                this._jukeboxTrans = GameObject.Instantiate(inner.Result, transform)
                    .transform;
            }

            SetInteractiveState(gameObject);
            SetIsCanClick(true);
            // The animator is looked up under whichever model ended up in _jukeboxTrans, so the
            // same child name must exist in both prefabs.
            _animator = BaseView.FindObject("汉字@音响_NOani_0", _jukeboxTrans)
                .GetComponent<Animator>();
            //设置点位
            _poemClips = new Dictionary<int, AudioClip>();
            _audioSource = transform.GetComponent<AudioSource>();
            // Starts loads for indices 1 to 5 without awaiting them, so a clip may still be
            // missing from _poemClips when the first song is chosen.
            for (int i = 1; i < 6; i++)
            {
                LoadPoemClip(i);
            }

            _spriteSitParent = new[] {
                BaseView.FindObject("正常/客厅_家具_音乐机|精灵点位", transform)
                    .transform
            };
            _spriteFallPoint = new[] {
                BaseView.FindObject("正常/客厅_家具_音乐机_落地点位", transform)
                    .transform
            };
            _showEffect = BaseView.FindObject("音响飘出音符特效_Holder", transform);
            // Searched under transform rather than _jukeboxTrans, so these points and the effect
            // come from the widget's own hierarchy, not from the loaded model.
            EffectManager.ShowHolders("音响飘出音符特效_Holder", _showEffect);
            gameObject.HandleUpdateEvent(Update);
            // Uses the model's first child as the visibility source, so playback stops whenever
            // that mesh leaves the camera view.
            _animator.transform
                .GetChild(0)
                .gameObject
                .HandleOnBecameInvisibleEvent(BecameInvisible);
            // Registers this instance on the proxy; the proxy is presumably how DownVoice and
            // ResetVoice are reached from outside.
            AppCore.Facade.GetProxy<HlHouseProxy>("HlHouseProxy").jukeboxWidget =
                this;
            // If the base initialisation is cancelled it returns instead of throwing, so dragging
            // support and the collider are still set up.
            await base.InitFurniture(newShowUnlockTool, unlockTool).SuppressCancellationThrow();
            //添加拖拽
            HouseProxy.AddToolMissionFurniture(this, null);
            _checkBoxCollider = transform.GetComponent<BoxCollider>();
        }

        private void BecameInvisible()
        {
            // Restores the background music volume (arguments 1f and 0.2f) that PlaySound lowered
            // to 0.2f, even when nothing is playing.
            AppCore.Facade.SendNotification(
                "audioplaymanagercmds_set_bgm_volume",
                1f,
                0.2f
            );
            if (_isShowing)
            {
                ResetState();
            }
        }

        protected override async UniTask SetFlowerState(int price)
        {
            // Forwards to the base class and swallows its cancellation.
            await base.SetFlowerState(price).SuppressCancellationThrow();
        }

        protected override void ChangeColor(Color color)
        {
            base.ChangeColor(color);
            // A property block tints this renderer only, without creating a new material instance.
            MaterialPropertyBlock props = new MaterialPropertyBlock();
            // 赋值颜色属性
            props.SetColor("_Color", color);
            // Only a value of exactly 0 uses the normal model's mesh path; 1 and the dual-load
            // case use the reskin's path under _jukeboxTrans.
            if (_hasGetChangeTool == 0)
            {
                BaseView.FindObject("汉字@音响_NOani_0/KT_hua", _jukeboxTrans)
                    .GetComponent<SkinnedMeshRenderer>()
                    .SetPropertyBlock(props);
                //应用到当前对象上
            }
            else
            {
                BaseView.FindObject("汉字@音响_NOani_0/音响", _jukeboxTrans)
                    .GetComponent<SkinnedMeshRenderer>()
                    .SetPropertyBlock(props);
            }
        }

        protected override void OnDispose()
        {
            RemoveInteractiveState(gameObject);
            base.OnDispose();
            gameObject.UnHandleUpdateEvent(Update);
            if (_animator != null)
            {
                _animator.transform.GetChild(0).gameObject.UnHandleOnBecameInvisibleEvent(
                    BecameInvisible
                );
            }
        }

        protected override void ClickDown(PointerEventData data)
        {
            if (!CheckIsCanInteractive())
            {
                return;
            }

            base.ClickDown(data);
            Audio.Sound.Play(
                "_com/audio/sound/sfxcgty01001.ogg",
                false
            );
            // The press scale-up of 1.2x over 0.125 s runs only in state 2; the other states get
            // the click sound alone.
            if (_currentState == 2)
            {
                transform.DOScale(_oriScale * 1.2f, 0.125f).SetEase(Ease.Linear)
                    .SetLink(gameObject);
            }
        }

        protected override void ClickUp(PointerEventData data)
        {
            // opb is checked before the base handler so that a release without a press skips all
            // base behaviour.
            if (!opb)
            {
                return;
            }

            base.ClickUp(data);
            // Clicks flagged by the base drag/ignore check, and clicks during the flower-unlock
            // animation, are dropped after the base release handling.
            if (CheckIsIgnoreClick(data.position) || _isShowingFlowerUnlock)
            {
                return;
            }

            //如果正在对话的时候 .
            if (_isShowing)
            {
                ResetState();
            }
            else
            {
                PlayUnlockProgress();
            }
        }

        private void PlayUnlockProgress()
        {
            // Guard needed because PutSprite also calls this, and a sprite dropped during a song
            // must not trigger a second payment.
            if (_isShowing)
            {
                return;
            }

            CheckFlowerUnlock(true);
        }

        /// <summary>
        /// 解锁后自动执行
        /// </summary>
        protected override void PlayFlowerEnough()
        {
            //加互动状态、精灵头顶对话
            base.PlayFlowerEnough();
            HouseProxy.SendInteractive(toolName, false);
            // Set before the flower animation so that clicks during the cost effect stop the show
            // instead of paying twice.
            _isShowing = true;
            //表现扣除的飞行
            AppCore.Facade.SendNotification(
                "homelandcmds_reduce_flower_title_flower_count",
                _flowerTagBaseWight.price
            );
            // Projects a point just left of and above the flower bar to screen space, then into
            // UI-camera world space. Z is zeroed so the trail effect lies on the UI plane.
            Vector3 screenPos = _flowerTagBaseWight.MainCamera.WorldToScreenPoint(
                                    _flowerTagBaseWight.flowerBar.position +
                                    new Vector3(-0.16F, 0.05F, 0)
                                ); //屏幕坐标
            Vector3 uiCameraPos = AppCore.UI.UICamera.ScreenToWorldPoint(screenPos);
            uiCameraPos.z = 0;
            AppCore.Facade.SendNotification(
                "homelandcmds_play_cost_and_trail_effect",
                _flowerTagBaseWight.price,
                uiCameraPos,
                "精灵之家道具",
                _flowerTagBaseWight
            );
        }

        protected override void ReduceFlowerCallBack()
        {
            base.ReduceFlowerCallBack();
            //显示字幕
            AppCore.Facade.SendNotification(
                "homelandspritehousecmds_show_subtitle",
                toolName,
                transform.position + new Vector3(-0.2f, 1.1F, -0.5f),
                true,
                true
            );
            // The coroutine id is stored so ResetState can cancel the wait when the show ends
            // early.
            _playSoundId = SGlobal.CurrentScene.Coroutine.Add(
                SGlobal.CurrentScene,
                PlaySound()
            );
        }

        private ILRuntime.Redstone.ILRSCoroutine.CoroutineID _playSoundId;

        private IEnumerator PlaySound()
        {
            AppCore.Facade.SendNotification(
                "audioplaymanagercmds_set_bgm_volume",
                0.2f,
                0.2f
            );
            // Lowers the other living-room sounds for the jukebox area; ResetState undoes this
            // with ResetLivingRoomOtherVol.
            AppCore.Facade
                .GetProxy<HlHouseProxy>("HlHouseProxy")
                .DownLivingRoomOtherVol(HouseFurnitureAreaType.音乐机区);
            _flowerTagBaseWight.IsEnableFlowerBar(false);
            _showEffect.SetActive(true);
            _animator.SetBool("播音乐", true);
            ReadToolName();
            // Example: a full list {1,2,3,4,5}, draw 3, leaves {1,2,4,5}. After five songs the
            // list is empty and is refilled here, so no clip repeats within a cycle of five.
            if (_soundIndex == null || _soundIndex.Count == 0)
            {
                _soundIndex = new List<int> {
                    1,
                    2,
                    3,
                    4,
                    5
                };
            }

            _currentIndex = _soundIndex[UnityEngine.Random.Range(0, _soundIndex.Count)];
            _soundIndex.Remove(_currentIndex);
            // Play returns the clip length, which serves as both the wait time and the dance
            // duration.
            _poemLength = Play(_currentIndex);
            //播放配合选中的精灵跳舞
            if (_isHasSprite)
            {
                AppCore.Facade.SendNotification(
                    "hlhousespritecmds_set_sprite_to_dance",
                    _spriteName,
                    _poemLength
                );
            }

            // After the full clip length the show ends by itself; an earlier ResetState removes
            // this coroutine before it gets here.
            yield return Coro.Wait(_poemLength);
            ResetState();
        }

        private void ResetState()
        {
            //重置协程
            SGlobal.CurrentScene.Coroutine.Remove(_playSoundId);
            //隐藏字幕
            AppCore.Facade.SendNotification(
                "homelandspritehousecmds_hide_subtitle",
                toolName
            );
            // If the seat is already empty (the sprite was taken away some other way), only the
            // eat flag is cleared and the forced eviction below is skipped.
            if (_spriteSitParent[0].childCount == 0)
            {
                if (_isHasSprite)
                {
                    HouseProxy.RemoveSpriteEat(_spriteName);
                }

                _isHasSprite = false;
            }

            if (_isHasSprite)
            {
                HouseProxy.RemoveSpriteEat(_spriteName);
                _isHasSprite = false;
                // The seated sprite is sent to the landing point; true here versus false in
                // PutSprite selects a different revert mode in the handler.
                AppCore.Facade.SendNotification(
                    "hlhousespritecmds_revert_sprite_by_force",
                    _spriteSitParent[0].GetChild(0).name,
                    _spriteFallPoint[0].position,
                    true
                );
            }

            AppCore.Facade
                .GetProxy<HlHouseProxy>("HlHouseProxy")
                .ResetLivingRoomOtherVol(HouseFurnitureAreaType.音乐机区);
            // Disabling the AudioSource stops the clip, including one cut short by a click or by
            // going off screen.
            _audioSource.enabled = false;
            _isShowing = false;
            _time = 0;
            _animator.SetBool("播音乐", false);
            _flowerTagBaseWight.IsEnableFlowerBar(true);
            _showEffect.SetActive(false);
            // Lets the base class refresh the flower tag now that the jukebox can take payment
            // again.
            CheckFlowerIsEnough();
        }

        private float _time;

        private void Update()
        {
            if (_isShowing)
            {
                // Elapsed song time, reset to 0 in ResetState. PutSprite uses it to compute the
                // remaining dance time.
                _time += Time.deltaTime;
            }
        }

        private float Play(int index)
        {
            // Throws if the chosen index's clip has not finished loading, because the dictionary
            // indexer is used directly.
            _audioSource.clip = _poemClips[index];
            _audioSource.enabled = true;
            // _volFactor is copied onto the AudioSource when a song starts, and again on every step
            // of a duck or restore tween.
            _audioSource.volume = _volFactor;
            _audioSource.Play();
            // Length in seconds at normal pitch, used as the wait and dance duration.
            return _audioSource.clip.length;
        }

        private async void LoadPoemClip(int poemIndex)
        {
            // Skips indices already loaded with a non-null clip, so repeat calls do not add
            // duplicate keys.
            if (
                _poemClips.ContainsKey(poemIndex) &&
                _poemClips[poemIndex] != null
            )
            {
                return;
            }

            XPI.Res.IRes<AudioClip> inner = await AppCore.Res.LoadAsync<AudioClip>(
                GetPoemClipPath(poemIndex),
                Token
            );
            if (IsDisposed)
            {
                return;
            }

            // A failed load adds nothing, and that index stays missing from _poemClips.
            if (inner.Result != null)
            {
                _poemClips.Add(poemIndex, inner.Result);
            }
        }

        string GetPoemClipPath(int poemIndex)
        {
            string path;
            switch (poemIndex)
            {
                // Indices 1 to 4 have their own paths; 5 and any other value fall through to the
                // default path.
                case 1:
                    path = "homelandaudio.seg/homelandspritehouse/audio/sound/013038.ogg";
                    break;
                case 2:
                    path = "homelandaudio.seg/homelandspritehouse/audio/sound/013053.ogg";
                    break;
                case 3:
                    path = "homelandaudio.seg/homelandspritehouse/audio/sound/013056.ogg";
                    break;
                case 4:
                    path = "homelandaudio.seg/homelandspritehouse/audio/sound/013327.ogg";
                    break;
                default:
                    path = "homelandaudio.seg/homelandspritehouse/audio/sound/013024.ogg";
                    break;
            }

            return path;
        }

        public override void PutSprite(HlHouseSpriteWidget sprite, int posState)
        {
            base.PutSprite(sprite, posState);
            {
                _isHasSprite = true;
                HideTag();
                // Only one sprite can sit here: any current occupant is released from eating and
                // force-reverted to the landing point before the new one is seated.
                if (_spriteSitParent[0].childCount > 0)
                {
                    //将孩子剔除到最外端，播放落地表现
                    string childName = _spriteSitParent[0].GetChild(0).name;
                    HouseProxy.RemoveSpriteEat(childName);
                    Log.Info("强制剔除原本的精灵" + childName);
                    AppCore.Facade.SendNotification(
                        "hlhousespritecmds_revert_sprite_by_force",
                        childName,
                        _spriteFallPoint[0].position,
                        false
                    );
                }

                // The sprite's object name serves as its identifier for proxy calls and
                // notifications.
                _spriteName = sprite.transform.name; //代表孩子的名称
                HouseProxy.SetSpriteEat(_spriteName);
                HouseProxy.SetToolTipPosByName(
                    _spriteSitParent[posState].name,
                    _spriteFallPoint[posState].position
                );

                // Reparents to the seat and zeroes the local position, rotation and scale so the
                // sprite sits exactly on the seat point.
                sprite.transform.SetParent(_spriteSitParent[posState]);
                sprite.transform.localPosition = Vector3.zero;
                sprite.transform.localEulerAngles = Vector3.zero;
                sprite.transform.localScale = Vector3.one;
                if (_isShowing)
                {
                    // Example: a 12 s poem with 4.5 s already played makes the newly seated sprite
                    // dance for 7.5 s.
                    float remainingTime = _poemLength - _time;
                    AppCore.Facade.SendNotification(
                        "hlhousespritecmds_set_sprite_to_dance",
                        _spriteName,
                        remainingTime
                    );
                }
            }

            // Seating a sprite while idle starts a payment check; while a song plays the guard
            // returns at once.
            PlayUnlockProgress();
        }

        public override void RevertSpriteByDrag(string spriteParentName)
        {
            base.RevertSpriteByDrag(spriteParentName);
            // Clears the eat flag and the sprite record so that ResetState does not try to evict a
            // sprite that was dragged away.
            HouseProxy.RemoveSpriteEat(_spriteName);
            _isHasSprite = false;
            _spriteName = null;
        }

        //压低音量
        public void DownVoice()
        {
            if (_isShowing)
            {
                // The previous tween is killed first so that duck and restore never run together.
                // SetLink ties the tween's life to this object.
                _changeVolTween?.Kill();
                _changeVolTween = DOTween
                    .To(() => _volFactor, x => { _volFactor = x; _audioSource.volume = x; }, 0.8F, 0.3F)
                    .SetEase(Ease.Linear).SetLink(gameObject);
            }
        }

        public void ResetVoice()
        {
            // Does nothing when idle, so a reset requested after a song ends leaves _volFactor at
            // its ducked value.
            if (_isShowing)
            {
                _changeVolTween?.Kill();
                _changeVolTween = DOTween
                    .To(() => _volFactor, x => { _volFactor = x; _audioSource.volume = x; }, 1, 0.3F)
                    .SetEase(Ease.Linear).SetLink(gameObject);
            }
        }

        public override float ShowNew()
        {
            // Plays the unlock effect half a unit below the jukebox model (argument 2f).
            ShowNewEffect(
                BaseView.FindObject("汉字@音响_NOani_0", _jukeboxTrans).transform.position +
                Vector3.down * 0.5f,
                2f
            );
            SGlobal.CurrentScene.Time.AddTimeout(
                SGlobal.CurrentScene,
                () =>
                {
                    // Finds the normal copy by the name set in InitFurniture's dual-load branch,
                    // then hides and destroys it before showing the reskin.
                    GameObject oldTool = BaseView.FindObject(
                        "客厅_反馈道具_音乐机_正常",
                        transform
                    );
                    oldTool.SetActive(false);
                    GameObject.Destroy(oldTool);
                    _jukeboxTrans.gameObject.SetActive(true);
                    SetNewState();
                },
                0.1f,
                true
            );
            // Fixed value returned to the caller of ShowNew; it is not derived from the 0.1 s swap
            // timeout above.
            return 0.6f;
        }
    }
}
