/*
 * Runs a matching game with bumper cars for one word entry. Init parks the root, builds two cars
 * per child group from the entry's first two terms and sentences, loads one ground-scene variant
 * and the intro voice clip, then shows the display panel. Start slides the root into view and
 * turns on colliders, controls, the drag guide and the scene. When a dragged car hits the other
 * car of its pair, CheckItem hides both and asks the panel to show the term. The public
 * CheckFinish then either ends the interaction or restarts the guide. Guide tweens and voice loops
 * are shared state that StopGuide clears, including on dispose.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Table;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.LearnStep
{
    /// <summary>
    /// 碰碰车
    /// </summary>
    public class BumperCarWidget : BaseWidget
    {
        /// <summary>
        /// 单词卡片列表
        /// </summary>
        private List<BumperCarItemWidget> _cardItems;

        /// <summary>
        /// 卡片总数
        /// </summary>
        private int _targetCount;

        /// <summary>
        /// 匹配成功总数量
        /// </summary>
        private int _count;

        /// <summary>
        /// 是否显示呼啦圈释义
        /// </summary>
        private bool _isShowTerm = false;

        /// <summary>
        /// 学环节的代理层
        /// </summary>
        private LearnStepProxy _learnStepProxy;

        /// <summary>
        /// 摄像机
        /// </summary>
        private Camera _camera;

        /// <summary>
        /// 释义
        /// </summary>
        private string _text;

        /// <summary>
        /// 单词
        /// </summary>
        private string _word;

        /// <summary>
        /// 场景组件
        /// </summary>
        private BCSpaceWidget _spaceWidget;

        /// <summary>
        /// 教学引导动画
        /// </summary>
        private Tween _guideTween;

        /// <summary>
        /// 教学引导音效
        /// </summary>
        private Tween _guideVoiceTween;

        /// <summary>
        /// 是否已播放过首次引导语音
        /// </summary>
        private bool _isOpenAudioTipOver;

        /// <summary>
        /// 预制体路径
        /// </summary>
        public const string AB = "learnstepbumpercar.seg/prefab/bumpercar.prefab";

        /// <summary>
        /// 卡片容器
        /// </summary>
        public GameObject CardItemGroup { get; private set; }

        /// <summary>
        /// 中间的场景
        /// </summary>
        public GameObject Areole { get; private set; }

        /// <summary>
        /// 顶部碰撞器
        /// </summary>
        public BoxCollider TopCollider { get; private set; }

        /// <summary>
        /// 碰碰车数据代理
        /// </summary>
        private LearnStepBumperCarProxy _bumperCarProxy;

        /// <summary>
        /// == 初始化
        /// </summary>
        public async void Init(Camera camera, WordLibrary wordData)
        {
            this._bumperCarProxy = AppCore.Facade.GetProxy<LearnStepBumperCarProxy>("LearnStepBumperCarProxy");
            this.gameObject.SetActive(false);
            // A zero-duration move places the root at local y = 15 at once, so Start can slide it
            // down to -0.6 from there.
            this.transform.DOLocalMoveY(15, 0).SetEase(Ease.OutBack).SetLink(this.gameObject);
            _camera = camera;
            _learnStepProxy = AppCore.Facade.GetProxy<LearnStepProxy>("LearnStepProxy");
            // InitCarItem reads CardItemGroup, Areole and TopCollider, so InitFinder must already
            // have filled them.
            InitCarItem(wordData, camera);
            bool suc = await LoadSpace().SuppressCancellationThrow();
            // The widget can be disposed while an await is pending, so each resume checks
            // IsDisposed before touching more state.
            if (this.IsDisposed) return;
            string[] audios = new string[] { "learnstepbumpercar.seg/audio/voice/vxzty1301.ogg"};
            suc = await _learnStepProxy.LoadAllAudioClip(audios).SuppressCancellationThrow();
            if (this.IsDisposed) return;
            
            await AppCore.UI.ShowAsync(UIs.WndLearnStepDisplayPanel);
            if (IsDisposed)
                return;
            // The learn step is marked as registered only after the scene, the audio and the
            // display panel are all ready.
            _learnStepProxy.SetRegisteredLearn(true);
        }

        /// <summary>
        /// == 初始化碰碰车
        /// </summary>
        private void InitCarItem(WordLibrary data, Camera camera)
        {
            // Only Terms[0] and Terms[1] and the matching sentences are used, two cars per term.
            string[] termArray = new string[2] { data.Terms[0], data.Terms[1] };
            string[] sentencesArray = new string[2] { data.Sentences[0], data.Sentences[1] };
            _word = data.WORD;
            int dataIndex = 0;
            int letterIndex = 0;
            Transform parent = this.CardItemGroup.transform;
            _cardItems = new List<BumperCarItemWidget>();
            // _targetCount counts child groups, not cars, and each group holds two cars. With two
            // groups there are four cars, and the game needs two matches to finish.
            _targetCount = parent.childCount;
            for (int i = 0; i < _targetCount; i++)
            {
                Transform child = parent.GetChild(i);
                child.gameObject.SetActive(true);
                for (int j = 0; j < 2; j++)
                {
                    Transform item = child.GetChild(j);
                    BumperCarItemWidget itemWidget = this.AddWidget<BumperCarItemWidget>(item);
                    itemWidget.Init(camera, TopCollider, CheckItem, Areole.transform, StartGuide, StopGuide);
                    itemWidget.SetAutoMoveToTargetAction(AutoMoveToTargetCarItem);
                    itemWidget.Term = termArray[dataIndex];
                    itemWidget.Sentences = sentencesArray[dataIndex];
                    // letterIndex alternates 0,1 and dataIndex moves forward every two cars. For a
                    // term such as 火车, the first car gets 车 (index 0 removed) and the second gets
                    // 火 (index 1 removed). Both cars keep the same Term, and that shared Term is
                    // what pairs them.
                    itemWidget.SetWord(itemWidget.Term.Remove(letterIndex, 1), data);
                    letterIndex++;
                    if (letterIndex > 1)
                    {
                        letterIndex = 0;
                        dataIndex++;
                    }
                    _cardItems.Add(itemWidget);
                }
            }

            SetSpawnPosition();
        }

        /// <summary>
        /// 更新汽车信息-用于字典切换
        /// </summary>
        public void UpdateCarInfo()
        {
            // Refreshes the text on the cars still in the list; matched cars have already been
            // removed.
            for (int i = 0; i < _cardItems.Count; i++)
            {
                _cardItems[i].SetInfo();
            }
        }

        /// <summary>
        /// 设置汽车刷新位置
        /// </summary>
        private void SetSpawnPosition()
        {
            Vector3[] spawnPositions = this._bumperCarProxy.GetSpawnPosition();
            for (int i = 0; i < _cardItems.Count; i++)
            {
                // The position array is indexed by car order, so the proxy must supply at least as
                // many positions as there are cars.
                _cardItems[i].transform.localPosition = spawnPositions[i];
            }
        }

        /// <summary>
        /// 开始
        /// </summary>
        public void Start()
        {
            this.gameObject.SetActive(true);
            this.transform.DOLocalMoveY(-0.6f, 0.5f).SetEase(Ease.OutBack).OnComplete(() =>
            {
                // These steps run only after the 0.5 s slide-in ends, so cars cannot be dragged
                // while the root is still moving.
                OpenCollider();
                CtrlSwitch(true);
                StartGuide(0);
                if (_spaceWidget != null)
                {
                    this._spaceWidget.Start();
                }
            }).SetLink(this.gameObject);
        }

        /// <summary>
        /// 开始教学引导动画
        /// </summary>
        /// <param name="delay">过一会再执行教学引导</param>
        private void StartGuide(float delay)
        {
            // The previous guide and voice loop are cleared first, so only one guide sequence runs
            // at a time.
            StopGuide();
            this._guideTween = DOTween.Sequence().AppendInterval(delay).AppendCallback(() =>
            {
                StartLoopVoice();
                Vector3[] positions = GetGuidePositions();
                for (int i = 0; i < _cardItems.Count; i++)
                {
                    // Every car is frozen while the drag hint shows. StopGuide unfreezes them
                    // again.
                    _cardItems[i].SetFreezeRigidbody(true);
                }
                // The notification carries the start and end points of the hint, from
                // GetGuidePositions, plus a flag set to true.
                AppCore.Facade.SendNotification("guidecmds_show_drag_guide", new object[] { positions[0], positions[1], true });
            }).SetLink(this.gameObject);
        }
        
        /// <summary>
        /// 开始教学引导音效
        /// </summary>
        private void StartLoopVoice()
        {
            float clipLength = 5;
            // 第一次教当前释义与单词匹配
            if (!this._learnStepProxy.StorageGuideDataProxy.IsLearnStepFirstBumperCar && !this._isOpenAudioTipOver)
            {
                _isOpenAudioTipOver = true;
                clipLength = Audio.Voice.Play("learnstepbumpercar.seg/audio/voice/vxzty1301.ogg").Length + 5;
            }
            else
            {
                clipLength = Audio.Voice.Play("learnstepbumpercar.seg/audio/voice/vxzty1309.ogg").Length + 5;
            }
            // The interval is the first clip's length plus 5 s, and SetLoops(-1) repeats interval
            // and callback forever. With a 3 s first clip, the reminder clip plays at 8 s, 16 s,
            // 24 s and so on, until StopGuide kills it.
            this._guideVoiceTween = DOTween.Sequence().AppendInterval(clipLength).AppendCallback(() =>
            {
                 Audio.Voice.Play("learnstepbumpercar.seg/audio/voice/vxzty1309.ogg");
            }).SetLoops(-1).SetLink(this.gameObject);;
        }

        /// <summary>
        /// 关闭教学引导动画
        /// </summary>
        private void StopGuide()
        {
            // Stopping does more than kill tweens. It unfreezes the cars, stops both voice clips
            // and hides the guide overlay. StartGuide, CheckItem, the car widgets' callbacks and
            // OnDispose all depend on this.
            if (this._guideTween != null)
            {
                this._guideTween.Kill();
            }

            if (this._guideVoiceTween != null)
            {
                this._guideVoiceTween.Kill();
            }

            for (int i = 0; i < _cardItems.Count; i++)
            {
                BumperCarItemWidget item = _cardItems[i];
                // Entries are checked for null before they are unfrozen.
                if (item != null)
                {
                    item.SetFreezeRigidbody(false);
                }
            }
            
            var audio = Audio.Voice.GetInfo("learnstepbumpercar.seg/audio/voice/vxzty1301.ogg");
            if (audio != null)
            {
                audio.Stop();
            }
            
            audio = Audio.Voice.GetInfo("learnstepbumpercar.seg/audio/voice/vxzty1309.ogg");
            if (audio != null)
            {
                audio.Stop();
            }

            // The null-conditional call skips the hide notification when Facade is null.
            AppCore.Facade?.SendNotification("guidecmds_hide_guide");
        }

        /// <summary>
        /// 获取引导点击的位置
        /// </summary>
        /// <returns></returns>
        private Vector3[] GetGuidePositions()
        {
            // If no car's CarWord equals the entry's word, or that car has no partner, the
            // affected entries stay at Vector3.zero.
            Vector3[] results = new Vector3[2];
            BumperCarItemWidget wordItem = null;
            for (int i = 0; i < _cardItems.Count; i++)
            {
                BumperCarItemWidget item = _cardItems[i];
                if (item.CarWord == _word)
                {
                    wordItem = item;
                    break;
                }
            }

            if (wordItem != null)
            {
                Vector3 worldToScreenPoint = _camera.WorldToScreenPoint(wordItem.transform.position);
                // The point is projected from the scene camera to screen space, then mapped back
                // into the UI camera's world space at z = -500. This places the guide hand over
                // the car on screen.
                worldToScreenPoint.z = -500;
                results[0] = AppCore.UI.UICamera.ScreenToWorldPoint(worldToScreenPoint);
                // 获取目标
                BumperCarItemWidget target = GetTargetCarItemWidget(wordItem);
                if (target != null)
                {
                    worldToScreenPoint = _camera.WorldToScreenPoint(target.transform.position);
                    worldToScreenPoint.z = -500;
                    results[1] = AppCore.UI.UICamera.ScreenToWorldPoint(worldToScreenPoint);
                }
            }

            return results;
        }

        /// <summary>
        /// 获取当前碰碰车对应目标车
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private BumperCarItemWidget GetTargetCarItemWidget(BumperCarItemWidget item)
        {
            for (int i = 0; i < _cardItems.Count; i++)
            {
                BumperCarItemWidget target = _cardItems[i];
                // The partner is the car with the same Term but a different CarWord, which is the
                // other car of the same group. The first such car in the list is returned, or null
                // if none remains.
                if (item.Term == target.Term && item.CarWord != target.CarWord)
                {
                    return target;
                }
            }

            return null;
        }
        
        /// <summary>
        /// 自动移动到目标呼啦圈
        /// </summary>
        /// <param name="item"></param>
        private void AutoMoveToTargetCarItem(BumperCarItemWidget item)
        {
            BumperCarItemWidget targetItem = GetTargetCarItemWidget(item);
            targetItem.EnableRigidbodyIk();
            // The proxy keeps the target transform as the current drag target. CheckItem clears it
            // after a match.
            _bumperCarProxy.targetTf = targetItem.transform;
            Vector3 targetPos = targetItem.transform.position;
            // The direction and distance are measured from the dragged car toward the target and
            // flattened to the XZ plane.
            Vector3 dir = targetPos - item.transform.position;
            // Height is dropped, so the wall check measures only ground-plane distance.
            dir.y = 0;
            float distance = Vector3.Magnitude(dir);
            XPI.Log.Info($"学环节==={this.transform.name}===={dir}====distance:{distance}==目标点：{_bumperCarProxy.targetTf.name}", Color.magenta);
            // Wall-aware paths are used only in the grass scene. With no loaded scene, or any
            // other scene, the car moves straight to its target.
            if (_spaceWidget == null || !_spaceWidget.transform.name.Contains("GrassSpace"))
            {
                item.MoveToTarget(targetPos);
                return;
            }
            bool hasWall = item.CheckHasWall(dir, distance);
            if (hasWall)//有墙
            {
                // With a wall in the way, the car follows a path built from the target and the
                // scene's centre position.
                item.PathMoveToTarget(targetPos, _spaceWidget.transform.position);
            }
            else
            {
                item.MoveToTarget(targetPos);
            }
        }

        /// <summary>
        /// == 检测卡片
        /// </summary>
        private void CheckItem(GameObject colliderObj, BumperCarItemWidget item)
        {
            BumperCarItemWidget collidedItem = GetItem(colliderObj);
            // Collisions with objects that are not remaining cars, such as already matched ones,
            // are ignored, as are all collisions while _isShowTerm is set.
            if (collidedItem == null || this._isShowTerm)
                return;
            if (collidedItem.Term.Equals(item.Term))
            {
                this._spaceWidget?.SetInCardPanelState(true);
                // Controls are turned off before the pair leaves the list, so the matched cars
                // lose control too.
                CtrlSwitch(false);
                // Removing both cars keeps them out of later collision lookups, the guide search,
                // the control toggles and the refresh.
                _cardItems.Remove(collidedItem);
                _cardItems.Remove(item);
                this._count++;
                this._bumperCarProxy.targetTf = null;
                this._bumperCarProxy.dragTf = null;
                // The proxy's drag target, dragged transform and wrong-drag count are all reset
                // for the next attempt.
                this._bumperCarProxy.dragWrongNum = 0;
                TopCollider.enabled = false;
                item.transform.DOKill();
                item.Hide();
                collidedItem.Hide();
                Audio.Sound.Play("learnstepbumpercar.seg/audio/sound/sfxxzxue004.ogg");
                StopGuide();
                // The panel receives the entry's word with the matched term and its sentence.
                // CheckFinish hides the panel again.
                AppCore.Facade.SendNotification("learnstepdisplaycmds_show_display_panel", new object[] { this._word, collidedItem.Term, collidedItem.Sentences });
            }
        }

        /// <summary>
        /// 检测游戏是否结束
        /// </summary>
        public void CheckFinish()
        {
            AppCore.Facade.SendNotification("learnstepdisplaycmds_hide_display_panel");
            // _count rises once per matched pair and is compared with the number of child groups.
            if (this._count >= this._targetCount)
            {
                // Setting this stored flag makes later sessions skip the intro clip.
                this._learnStepProxy.StorageGuideDataProxy.IsLearnStepFirstBumperCar = true;
                AppCore.Facade.SendNotification("learnstepcmds_learn_interaction_over");
            }
            else
            {
                this._spaceWidget?.SetInCardPanelState(false);
                // The next guide waits 5 seconds, giving the player time to try alone.
                StartGuide(5);
                CtrlSwitch(true);
            }
        }

        /// <summary>
        /// 顶部面板状态切换
        /// </summary>
        private void CtrlSwitch(bool enable)
        {
            for (int i = 0; i < _cardItems.Count; i++)
            {
                // Only cars still in the list are switched. Matched cars keep whatever state they
                // had when they left.
                _cardItems[i].CtrlSwitch(enable);
            }
        }

        /// <summary>
        /// 开启碰撞器，由于放开的时候会自动爆炸碰撞体，因此关闭，需要手动开启
        /// </summary>
        private void OpenCollider()
        {
            for (int i = 0; i < _cardItems.Count; i++)
            {
                _cardItems[i].OpenCollider();
            }
        }

        /// <summary>
        /// == 根据碰撞对象获取目标
        /// </summary>
        private BumperCarItemWidget GetItem(GameObject colliderObj)
        {
            for (int i = 0; i < _cardItems.Count; i++)
            {
                BumperCarItemWidget pair = _cardItems[i];
                // Matching is by GameObject reference against the remaining cars.
                if (colliderObj == pair.gameObject)
                {
                    return pair;
                }
            }

            return null;
        }

        /// <summary>
        /// 加载场景
        /// </summary>
        /// <returns></returns>
        private async UniTask LoadSpace()
        {
            string ab = null;
            var type = this._bumperCarProxy.GetBumperCarType();
            // Grass and ice have their own prefabs. Every other type, candy included, falls to the
            // default case.
            switch (type)
            {
                case LearnStepBumperCarType.草地:
                    ab = "learnstepbumpercargrass.seg/prefab/grassspace.prefab";
                    break;
                case LearnStepBumperCarType.冰面:
                    ab = "learnstepbumpercarice.seg/prefab/icespace.prefab";
                    break;
                default:
                    ab = "learnstepbumpercarcandy.seg/prefab/candyspace.prefab";
                    break;
            }

            // The load uses the widget's cancellation Token and manual release.
            XPI.Res.IRes<GameObject> res = await AppCore.Res.LoadAsync<GameObject>(ab, Token, XPI.Res.ReleasePolicy.Manual);
            // If the load fails or the widget is disposed meanwhile, no scene is built and
            // _spaceWidget stays null. Start, AutoMoveToTargetCarItem, CheckItem and CheckFinish
            // all handle that null.
            if (res.IsLoaded && !IsDisposed)
            {
                GameObject go = GameObject.Instantiate(res.Result, this.transform);
                BCSpaceWidget widget = null;
                // The widget subclass is picked with the same switch as the prefab path, so the
                // scene and its logic always match.
                switch (type)
                {
                    case LearnStepBumperCarType.草地:
                        widget = this.AddWidget<BCGrassSpaceWidget>(go.transform);
                        break;
                    case LearnStepBumperCarType.冰面:
                        widget = this.AddWidget<BCIceSpaceWidget>(go.transform);
                        break;
                    default:
                        widget = this.AddWidget<BCCandySpaceWidget>(go.transform);
                        break;
                }

                this._spaceWidget = widget;
                // The obstacle layout index comes from the bumper-car proxy.
                widget.Init(this._bumperCarProxy.GetObstacleSpawnIndex());
            }
        }

        /// <summary>
        /// 销毁
        /// </summary>
        public void DoDestroy()
        {
            // The display panel is hidden even when there is no GameObject left to destroy.
            if (this.gameObject != null)
            {
                GameObject.Destroy(this.gameObject);
            }
            AppCore.Facade.SendNotification("learnstepdisplaycmds_hide_display_panel");
        }

        protected override void OnDispose()
        {
            // Kills the guide and voice loops, so no reminder clip keeps playing after the widget
            // is gone.
            StopGuide();
        }

        /// <summary>
        /// The transform is passed straight to the base widget.
        /// </summary>
        protected BumperCarWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Children are found by name, so the prefab must contain objects named CardItemGroup,
            // Areole and TopCollider, with a BoxCollider on TopCollider.
            this.CardItemGroup = BaseView.FindObject("CardItemGroup", transform);
            this.Areole = BaseView.FindObject("Areole", transform);
            this.TopCollider = BaseView.FindObject("TopCollider", transform).GetComponent<BoxCollider>();
        }
    }
}
