/*
 * Runs a fishing mini-game in which a pulley carries a sprite back and forth while fish swim
 * between shuffled target points. A touch, or a TV remote press, drops the rope, steers the
 * nearest fish under the sprite and keeps it down briefly. If the sprite reports a catch, the fish
 * flies to the progress bar; after targetCount catches an outro plays and the finish callback
 * runs. Calls must come in the order SetWord, InitTwo, StartInteraction. _isTouching gates input,
 * _fishCor holds the current catch attempt, and an 8-second idle timer brings the guide back.
 */
using System.Collections;
using System.Collections.Generic;
using Babybus.Evo.Caching;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;
using DG.Tweening;
using Babybus.Evo.RemoteControl;
using App.Main;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5b50
{
    public class Interaction_0x5b50_Widget : InteractionBaseWidget
    {
        public List<UnityEngine.Texture> fishTexList = new List<UnityEngine.Texture>();
        public PulleyControl pulley; //滑轮对象
        public ItemPoolWidget fishPool;
        public UnityEngine.Transform[] generatePoints; //鱼生成点
        public LeSpriteForZiControl sprite; //汉字子对象
        /// <summary>
        /// Seconds the rope stays down when the nearest fish was within 0.5 before steering;
        /// otherwise TryToGetFish waits only 0.3 seconds.
        /// </summary>
        public float waitDuration = 1.0f; //沉底等待时间
        public float neerDistance = 0.8f; //沉底检测距离
        /// <summary>
        /// True only from the first spawn until that fish's first target is picked, so the first
        /// fish swims to GuideFishTargetPoint.
        /// </summary>
        public bool isGuideFish = false;
        /// <summary>
        /// Number of catches that ends the game, compared with _currentGetFishCount in PlayGetFish.
        /// </summary>
        public int targetCount = 4; //抓取数量
        /// <summary>
        /// Only x is read, as the pulley speed at setup and again after the second miss in a row.
        /// </summary>
        public Vector3 levelSpeed = new Vector3(0.1f, 0.17f, 0.14f);//滑轮控制器级别速度
        /// <summary>
        /// Filled with world positions in InitTwo, shuffled, then walked through by GetPoint.
        /// </summary>
        public List<Vector3> _fishTargetPointList = new List<Vector3>(); //鱼移动目标点
        /// <summary>
        /// Fish spawned and not yet collected; a caught fish is removed before it is recycled.
        /// </summary>
        public List<FishZiControl> _fishList = new List<FishZiControl>(); //当前的鱼
        private AudioHintManagerWidget _audioHintManagerWidget;
        /// <summary>
        /// GetPoint increments this before reading, so the first point handed out is index 1 of the
        /// shuffled list.
        /// </summary>
        private int _currentTargetPositionIndex = 0;
        private int _currentGeneratePointIndex = 0;
        private int _currentFishTexIndex = 0;
        /// <summary>
        /// The running TryToGetFish; GetFish removes it on a catch so its miss handling never runs
        /// for that attempt.
        /// </summary>
        private CoroutineID _fishCor;
        private int _currentGetFishCount = 0;
        /// <summary>
        /// Consecutive misses, capped at 3 and reset to 0 on each catch.
        /// </summary>
        private int _notGetFishCount = 0;
        /// <summary>
        /// Delay timer that starts guide polling after 8 idle seconds.
        /// </summary>
        private ITimeHandler _waitToCheckGuideCor;
        /// <summary>
        /// Per-frame polling started by that timer, looking for a fish under the sprite.
        /// </summary>
        private CoroutineID _checkGuideCor;
        private FishZiControl _guideFish;
        private FishZiControl _nearestFish;
        private float _nearestDistance;

        public const string AB = null;

        //外部节点
        public GameObject LotusLeafTrans { get; private set; }//地图荷叶
        public GameObject Pulley { get; private set; }//滑轮
        public GameObject FollowPoint { get; private set; }//精灵跟随点
        public GameObject Sprite { get; private set; }//精灵
        public GameObject PathParent { get; private set; }//轨迹父节点
        //内部节点
        public GameObject OriParent { get; private set; }//鱼池
        public GameObject FisRenderers0 { get; private set; }//眼睛1
        public GameObject FisRenderers1 { get; private set; }//眼睛2
        public GameObject FisRenderers2 { get; private set; }//鱼纹理对应节点
        public GameObject FisGeneratePoints1 { get; private set; }//生成点 对应游戏对象 [钓鱼]/生成点/p
        public GameObject FisGeneratePoints2 { get; private set; }//生成点 对应游戏对象 [钓鱼]/生成点/p (1)
        public GameObject FisGeneratePoints0 { get; private set; }//生成点 对应游戏对象 [钓鱼]/生成点/p (2)
        public GameObject SpriteJumpPoint { get; private set; }//精灵成功跳跃点	 对应游戏对象 [钓鱼]/精灵落点
        public GameObject FishTargetPointParent { get; private set; }//移动目标点父节点	 对应游戏对象 [钓鱼]/鱼游动点
        public GameObject SpriteDownPoint { get; private set; }//对应游戏对象 [钓鱼]/精灵下落
        public GameObject DisappearEffect { get; private set; }//牛消失特效
        public GameObject GuideFishTargetPoint { get; private set; }//引导鱼游动目标点

        protected Interaction_0x5b50_Widget(UnityEngine.Transform transform) : base(transform)
        {
        }

        public void SetWord(string word)
        {
            InitializeWord(word);
        }

        /// <summary>
        /// Requires the nodes found by InitFinder. Creates the pulley, pool and sprite widgets,
        /// loads four fish textures by reading each load's Result, sends itself in a notification
        /// and caches the TV flag.
        /// </summary>
        protected void InitializeWord(string word)
        {
            base.Initialize();
            {
                this.pulley = base.AddWidget<PulleyControl>(this.Pulley.transform).SetData(this);
                this.fishPool = base.AddWidget<ItemPoolWidget>(this.OriParent.transform);
                this.generatePoints = new UnityEngine.Transform[]
                {
                    this.FisGeneratePoints0.transform,
                    this.FisGeneratePoints1.transform,
                    this.FisGeneratePoints2.transform
                };
                this.fishTexList = new List<Texture>()
                {
                    AppCore.Res.Load<UnityEngine.Texture>("z_0x5b50.seg/texture/新汉字-新字教学-第32课角色-鱼 1.jpg").Result,
                    AppCore.Res.Load<UnityEngine.Texture>("z_0x5b50.seg/texture/新汉字-新字教学-第32课角色-鱼01.jpg").Result,
                    AppCore.Res.Load<UnityEngine.Texture>("z_0x5b50.seg/texture/新汉字-新字教学-第32课角色-鱼02.jpg").Result,
                    AppCore.Res.Load<UnityEngine.Texture>("z_0x5b50.seg/texture/新汉字-新字教学-第32课角色-鱼03.jpg").Result,
                };
                this.sprite = base.AddWidget<LeSpriteForZiControl>(this.Sprite.transform)
                    .SetData(this, word);
                AppCore.Facade.SendNotification("z_0x5b50cmds_set_collect_moneybay",this);
                _isTV = ChineseCharacterUtility.IsTV();
            }
        }

        /// <summary>
        /// Must follow SetWord, because it uses the pulley and sprite widgets. It hooks the
        /// sprite's catch callback to OnGetFish and shuffles the textures and target points. Input
        /// stays off until GetReady enables it.
        /// </summary>
        public void InitTwo(System.Action finish, string word)
        {
            _audioHintManagerWidget = AddWidget<AudioHintManagerWidget>(transform);
            _mainCamera = AppCore.Facade.GetProxy<SceneCameraProxy>(nameof(SceneCameraProxy)).SceneCamera;
            this.pulley.moveSpeed = this.levelSpeed.x;
            this.sprite.SetParent(this.pulley.Pulley.transform);
            this.sprite.FollowPoint = this.pulley.SpriteFollowPoint;
            this.sprite.InitSprite(this.OnGetFish);
            // Catch detection stays off except during the rope-down window in TryToGetFish.
            this.sprite.StopCheckNearFish();
            this._finish = finish;
            this.fishTexList.OutOfOrder();
            this._isTouching = false;
            for (int i = 0; i < this.FishTargetPointParent.transform.childCount; i++)
            {
                this._fishTargetPointList.Add(this.FishTargetPointParent.transform.GetChild(i).position);
            }

            this._fishTargetPointList.OutOfOrder();
        }

        public void StartInteraction()
        {
            ChineseCharacterUtility.StartCor(RefSObject, this.GetReady());
        }

        /// <summary>
        /// Spawns the first fish while isGuideFish is set, waits 1.2 seconds for it to land, then
        /// guides the player to it and enables input.
        /// </summary>
        private System.Collections.IEnumerator GetReady()
        {
            AppCore.Facade.SendNotification("interactionstepcmds_show_progress_bar");
            this.GenerateOneFish();
            isGuideFish = true;
            yield return Coro.Wait(1.2f);
            // At this point the list holds only the one fish spawned above.
            this._guideFish = this._fishList[0];
            this.ShowGuide();
            this._isTouching = true;
            AddRemoteControlButtonListen();
        }

        /// <summary>
        /// Restarts the 8-second idle timer. It is called after each miss and each non-final catch,
        /// so a player who stays idle gets the guide again.
        /// </summary>
        private void WaitToCheckGuide()
        {
            if (_waitToCheckGuideCor != null)
            {
                _waitToCheckGuideCor.Stop();
            }
            
            // When the timer fires, any earlier poll is removed before a new one starts, so only
            // one poll runs at a time.
            _waitToCheckGuideCor = ChineseCharacterUtility.Invoke(RefSObject, 8f, () =>
            {
                if (_checkGuideCor != null)
                {
                    ChineseCharacterUtility.RemoveCor(_checkGuideCor);
                }

                _checkGuideCor = ChineseCharacterUtility.StartCor(RefSObject, CheckNearFish());
            });
        }

        /// <summary>
        /// Polls once per frame until the sprite reports a fish under it. ShowGuide then removes
        /// this coroutine through _checkGuideCor.
        /// </summary>
        private IEnumerator CheckNearFish()
        {
            this._guideFish = null;
            while (true)
            {
                yield return null;
                this._guideFish = this.sprite.CheckFishDown();
                if (this._guideFish != null)
                {
                    this.ShowGuide();
                }
            }
        }

        /// <summary>
        /// Freezes both the guide fish and the pulley so the fish stays under the sprite. It then
        /// shows the click hint 0.8 units above the sprite and repeats the voice hint at the clip's
        /// length.
        /// </summary>
        private void ShowGuide()
        {
            if (_checkGuideCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_checkGuideCor);
            }

            this._guideFish.isGuide = true;
            this._guideFish.StopMove();
            this.pulley.StopMove();
            AppCore.Facade.SendNotification("guidecmds_show_click_guide", this.sprite.Sprite.position + Vector3.up * 0.8f);
            this._audioHintManagerWidget.StartHint("z_0x5b50.seg/audio/voice/vxzzi001.ogg",
                Audio.Voice.Play("z_0x5b50.seg/audio/voice/vxzzi001.ogg").Length);
        }

        /// <summary>
        /// Ignored while _isTouching is false, which blocks a second press during an attempt or the
        /// catch sequence. It cancels all guide timers, hints and flags before starting a new
        /// attempt.
        /// </summary>
        public void OnTouch()
        {
            if (!_isTouching)
            {
                return;
            }

            if (_waitToCheckGuideCor != null)
            {
                _waitToCheckGuideCor.Stop();
            }
            if (_checkGuideCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_checkGuideCor);
            }
            if (this._guideFish != null)
            {
                this._guideFish.isGuide = false;
            }

            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            this._audioHintManagerWidget.StopHint(false);
            this._isTouching = false;
            this.pulley.StopMove();
            if (this._fishCor != null)
            {
                ChineseCharacterUtility.RemoveCor(this._fishCor);
            }

            this._fishCor = ChineseCharacterUtility.StartCor(RefSObject, this.TryToGetFish());
        }

        /// <summary>
        /// Drops the rope and waits 0.6 seconds before turning detection on, so a catch can only
        /// register after the rope is down. The rope is pulled at the end of the wait. If the
        /// sprite catches a fish, GetFish removes this coroutine and everything after the pull is
        /// skipped.
        /// </summary>
        private IEnumerator TryToGetFish()
        {
            this.sprite.isFollow = true;
            this.pulley.DropRope();
            if (this._guideFish != null)
            {
                // The guide fish was stopped by ShowGuide; this gives it a new target through
                // OnFishReathTargetPos.
                this.OnFishReathTargetPos(this._guideFish);
            }

            NearestFishGetHere(this.sprite.Sprite.position);
            this._guideFish = null;
            yield return Coro.Wait(0.6f);
            this.sprite.StartCheckNearFish();
            // The distance is the one measured before steering. For example, a nearest fish at 0.4
            // gets waitDuration (1.0 by default), while one at 0.6, or no fish at all, gets 0.3.
            if (_nearestFish == null || (_nearestFish != null && this._nearestDistance > 0.5f))
            {
                yield return Coro.Wait(0.3f);
            }
            else
            {
                yield return Coro.Wait(this.waitDuration);
            }

            this.sprite.StopCheckNearFish();
            this.pulley.PullRope();
            yield return Coro.Wait(0.6f);
            if (this._nearestFish != null)
            {
                // A steered fish flagged this way is given a fresh swim target instead of the
                // sprite's spot.
                if (this._nearestFish.isNeverGonnaReach)
                {
                    this.OnFishReathTargetPos(this._nearestFish);
                }

                this._nearestFish = null;
            }

            // Miss path. On the second miss in a row the pulley speed resets to levelSpeed.x.
            // Later misses hold the count at 3, so the reset happens only once per streak.
            this._notGetFishCount++;
            if (this._notGetFishCount == 2)
            {
                this.pulley.moveSpeed = this.levelSpeed.x;
            }
            else if (this._notGetFishCount > 2)
            {
                this._notGetFishCount = 3;
            }

            this.sprite.isFollow = false;
            this.pulley.StartMove();
            _isTouching = true;
            WaitToCheckGuide();
        }

        /// <summary>
        /// Moves p to the first fish's height so only the horizontal offset counts, and skips fish
        /// that are jumping. The closest fish is steered to that point only if it is more than 0.3
        /// away; for example, one at 0.2 is left where it is.
        /// </summary>
        private void NearestFishGetHere(Vector3 p)
        {
            var p2 = new Vector3(p.x, _fishList[0].FishTrans.position.y, p.z);
            this._nearestFish = null;
            this._nearestDistance = float.PositiveInfinity;
            for (int i = 0; i < this._fishList.Count; i++)
            {
                var d = Vector3.Distance(p2, this._fishList[i].FishTrans.position);
                if (d < this._nearestDistance && !this._fishList[i].isJumping)
                {
                    this._nearestDistance = d;
                    this._nearestFish = this._fishList[i];
                }
            }

            if (this._nearestFish != null)
            {
                if (this._nearestDistance > 0.3f)
                {
                    this._nearestFish.SetTarget(p2);
                }
            }
        }

        /// <summary>
        /// Called by the sprite when it catches a fish; detection stops first so the same attempt
        /// cannot report a second catch.
        /// </summary>
        private void OnGetFish(FishZiControl fish)
        {
            this.sprite.StopCheckNearFish();
            this.GetFish(fish);
        }

        /// <summary>
        /// Takes a pooled object and gives it the next texture and spawn point, both round-robin.
        /// For example, with 4 textures and 3 points, the fourth fish gets texture 3 at point 0.
        /// The landing callback assigns its first swim target.
        /// </summary>
        private void GenerateOneFish()
        {
            FishZiControl fish = base.AddWidget<FishZiControl>(fishPool.GetItem().transform)
                .SetData(this);
            fish.InitFish(fishTexList[_currentFishTexIndex++], this.OnFishReathTargetPos);
            var outEffect = this.generatePoints[_currentGeneratePointIndex].GetChild(0).gameObject;
            fish.JumpFromPosition(this.generatePoints[_currentGeneratePointIndex],
                (a) => { this.OnFishReathTargetPos(fish); },
                (fs) =>
                {
                    // Turning the effect off then on restarts it at each spawn.
                    outEffect.SetActive(false);
                    outEffect.SetActive(true);
                    fs.position = outEffect.transform.position;
                }
            );
            if (_currentFishTexIndex >= fishTexList.Count)
            {
                this._currentFishTexIndex = 0;
            }

            _currentGeneratePointIndex++;
            if (_currentGeneratePointIndex >= generatePoints.Length)
            {
                this._currentGeneratePointIndex = 0;
            }

            this._fishList.Add(fish);
        }

        /// <summary>
        /// Runs when a fish lands or reaches its target. The first call after isGuideFish is set
        /// goes to the guide point; later calls get a point from GetPoint away from the fish's
        /// current position.
        /// </summary>
        private void OnFishReathTargetPos(FishZiControl fish)
        {
            if (this.isGuideFish)
            {
                fish.SetTarget(this.GuideFishTargetPoint.transform.position);
                isGuideFish = false;
            }
            else
            {
                fish.SetTarget(this.GetPoint(fish.FishTrans.position));
            }
        }

        /// <summary>
        /// Advances through the shuffled points and reshuffles once it passes the end. It recurses
        /// until it finds a point more than 0.2 from avoidPos, so a fish is never sent to the spot
        /// it is already on.
        /// </summary>
        public Vector3 GetPoint(Vector3 avoidPos)
        {
            _currentTargetPositionIndex++;
            if (_currentTargetPositionIndex >= _fishTargetPointList.Count)
            {
                _fishTargetPointList.OutOfOrder();
                _currentTargetPositionIndex = 0;
            }

            if (Vector3.Distance(_fishTargetPointList[_currentTargetPositionIndex], avoidPos) > 0.2f)
            {
                return _fishTargetPointList[_currentTargetPositionIndex];
            }

            return GetPoint(avoidPos);
        }

        /// <summary>
        /// Stops the running attempt so its miss path cannot restart the pulley or enable input
        /// while the catch plays.
        /// </summary>
        private void GetFish(FishZiControl fish)
        {
            if (_fishCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_fishCor);
            }

            ChineseCharacterUtility.StartCor(RefSObject, PlayGetFish(fish));
        }

        /// <summary>
        /// Attaches the fish to the sprite, pulls the rope and plays the effects. It then flies the
        /// fish to the point under the progress bar icon at the fish's own depth, updates the bar
        /// and counts the catch.
        /// </summary>
        private IEnumerator PlayGetFish(FishZiControl fish)
        {
            fish.StopSwim();
            fish.MoveToPoint(this.sprite.FishPoint, 0.1f);
            this.sprite.ShowGetFishEffect();
            this.pulley.PullRope();
            yield return Coro.Wait(0.6f);
            this.sprite.isFollow = false;
            this.sprite.ShowCharacterEffect();
            yield return Coro.Wait(1f);
            Vector3 pos = AppCore.Facade.GetProxy<ProgressBarProxy>(nameof(ProgressBarProxy)).GetBarIconScreenPos();
            // ScreenToWorldPoint needs z as depth along the camera's forward axis, so the fish's
            // offset is projected onto that axis and its length is used.
            var dis = Vector3.Project(fish.FishTrans.position - _mainCamera.transform.position,
                _mainCamera.transform.forward);
            pos = new Vector3(pos.x, pos.y, dis.magnitude);
            Vector3 pos2 = this._mainCamera.ScreenToWorldPoint(pos);
            fish.FlyToCollect(pos2, 0.4f);
            Audio.Sound.Play("z_0x5b50.seg/audio/sound/sfxcgxzzi13204.ogg");
            yield return Coro.Wait(0.4f);
            Audio.Sound.Play("globalassets.seg/audio/sound/sfxcgxzty021.ogg");
            AppCore.Facade.SendNotification("interactionstepcmds_upprecent_progress_bar");
            AppCore.Facade.SendNotification("interactionstepcmds_show_progress_bar_reaction_effect", ProgressBarReactionEffectType.通用UI光球拖尾反馈01);
            // Removed from the list before recycling so NearestFishGetHere and the guide never
            // pick a collected fish.
            this._fishList.Remove(fish);
            fish.Recycle();
            _currentGetFishCount++;
            this._notGetFishCount = 0;
            if (this._currentGetFishCount >= this.targetCount)
            {
                // Input is cut before the outro so remote presses no longer reach OnTouch.
                RemoveRemoteControlButtonListen();
                yield return Coro.Wait(0.8f);
                this.pulley.HidePulley();
                this.sprite.JumpToPoint(this.SpriteJumpPoint.transform.position);
                yield return Coro.Wait(0.5f);
                // The leaf bobs -0.03, +0.05, -0.02 in height and turns +3, -6, +3 degrees over
                // 0.28 seconds, with the turns inserted at 0, 0.08 and 0.23 to line up with the
                // moves. Both sets sum to zero, so the leaf ends where it started.
                DOTween.Sequence().SetLink(gameObject)
                    .Append(this.LotusLeafTrans.transform.DOBlendableMoveBy(Vector3.up * -0.03f, 0.08f).SetLink(gameObject).SetEase(Ease.Linear))
                    .Append(this.LotusLeafTrans.transform.DOBlendableMoveBy(Vector3.up * 0.05f, 0.15f).SetLink(gameObject).SetEase(Ease.Linear))
                    .Append(this.LotusLeafTrans.transform.DOBlendableMoveBy(Vector3.up * -0.02f, 0.05f).SetLink(gameObject).SetEase(Ease.Linear))
                    .Insert(0, this.LotusLeafTrans.transform.DOBlendableLocalRotateBy(Vector3.forward * 3, 0.08f).SetLink(gameObject).SetEase(Ease.Linear))
                    .Insert(0.08f, this.LotusLeafTrans.transform.DOBlendableLocalRotateBy(Vector3.forward * -6, 0.15f).SetLink(gameObject).SetEase(Ease.Linear))
                    .Insert(0.23f, this.LotusLeafTrans.transform.DOBlendableLocalRotateBy(Vector3.forward * 3, 0.05f).SetLink(gameObject).SetEase(Ease.Linear));
                AppCore.Facade.SendNotification("interactionstepcmds_hide_progress_bar");

                yield return Coro.Wait(0.6f);

                this.sprite.ShowChangeEffect();
                this.sprite.ShowCharacterShape();
                yield return Coro.Wait(1.2f);
                this.sprite.PlayTalk();
                // Waits the voice clip's length so the finish effect follows the speech.
                yield return Coro.Wait(Audio.Voice.Play("z_0x5b50.seg/audio/voice/vxzzi003.ogg").Length);
                AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
                this.sprite.PlayIdle();
                yield return Coro.Wait(0.5f);
                this.sprite.Hide();
                yield return Coro.Wait(0.8f);
                // The finish callback from InitTwo runs only here, after the outro.
                this._finish();
            }
            else
            {
                this.pulley.StartMove();
                // Only GetReady and this branch spawn fish: one plus three. With the default
                // targetCount of 4, that is exactly the number needed.
                if (this._currentGetFishCount == 1) //第一次生成三个
                {
                    for (int i = 0; i < 3; i++)
                    {
                        this.GenerateOneFish();
                        yield return Coro.Wait(0.1f);
                    }
                }

                _isTouching = true;
                WaitToCheckGuide();
            }
        }

        private System.Action _finish;

        private Camera _mainCamera;

        /// <summary>
        /// True only while the player may start a catch attempt.
        /// </summary>
        private bool _isTouching;

        private bool _isTV;

        /// <summary>
        /// Finds every scene node by path under this transform. Generate point 0 is the node named
        /// p (2), and points 1 and 2 are p and p (1).
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            this.LotusLeafTrans = BaseView.FindObject("PageItems/前面荷叶", base.transform);
            this.Pulley = BaseView.FindObject(
                "PageItems/新汉字-新字教学-第32课场景-汉字子-藤蔓/滑轮", base.transform);
            this.FollowPoint = BaseView.FindObject(
                "PageItems/新汉字-新字教学-第32课场景-汉字子-藤蔓/滑轮/滑轮部件/绳/了精灵点", base.transform);
            this.Sprite = BaseView.FindObject(
                "PageItems/新汉字-新字教学-第32课场景-汉字子-藤蔓/滑轮/了精灵", base.transform);
            this.PathParent = BaseView.FindObject(
                "PageItems/新汉字-新字教学-第32课场景-汉字子-藤蔓/[移动轨迹]", base.transform);
            this.OriParent = BaseView.FindObject(
                "[钓鱼]/鱼池", base.transform);
            this.FisRenderers0 = BaseView.FindObject(
                "[钓鱼]/鱼池/鱼/汉字新字教学@鱼_NOani_0/右眼", base.transform);
            this.FisRenderers1 = BaseView.FindObject(
                "[钓鱼]/鱼池/鱼/汉字新字教学@鱼_NOani_0/左眼", base.transform);
            this.FisRenderers2 = BaseView.FindObject(
                "[钓鱼]/鱼池/鱼/汉字新字教学@鱼_NOani_0/鱼", base.transform);
            this.FisGeneratePoints1 = BaseView.FindObject(
                "[钓鱼]/生成点/p", base.transform);
            this.FisGeneratePoints2 = BaseView.FindObject(
                "[钓鱼]/生成点/p (1)", base.transform);
            this.FisGeneratePoints0 = BaseView.FindObject(
                "[钓鱼]/生成点/p (2)", base.transform);
            this.SpriteJumpPoint = BaseView.FindObject(
                "[钓鱼]/精灵落点", base.transform);
            this.FishTargetPointParent = BaseView.FindObject(
                "[钓鱼]/鱼游动点", base.transform);
            this.SpriteDownPoint = BaseView.FindObject(
                "[钓鱼]/精灵下落", base.transform);
            this.DisappearEffect = BaseView.FindObject(
                "[钓鱼]/牛消失特效 (2)", base.transform);
            this.GuideFishTargetPoint = BaseView.FindObject(
                "[钓鱼]/引导鱼游动点", base.transform);
        }
        
        /// <summary>
        /// Also removes the remote listener here in case the widget is disposed before the final
        /// catch.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            RemoveRemoteControlButtonListen();
        }

        /// <summary>
        /// Only TV builds listen for remote presses.
        /// </summary>
        private void AddRemoteControlButtonListen()
        {
            if (!_isTV)
            {
                return;
            }

            RemoteControlManager.Caster.Add("HandlePress", OnPressTVButton);
        }

        private void RemoveRemoteControlButtonListen()
        {
            if (!_isTV)
            {
                return;
            }

            RemoteControlManager.Caster.Remove("HandlePress", OnPressTVButton);
        }

        /// <summary>
        /// Presses count only under the default manifest; a Single or Press button acts as a touch.
        /// </summary>
        private void OnPressTVButton(object buttonObject)
        {
            if (RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName)
            {
                return;
            }

            RemoteControlButton button = (RemoteControlButton)buttonObject;
            if (button == RemoteControlButton.Single || button == RemoteControlButton.Press)
            {
                OnTouch();
            }
        }
    }
}
