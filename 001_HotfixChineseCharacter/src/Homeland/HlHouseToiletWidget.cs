/*
 * Drives a two-seat toilet furniture piece in the homeland house, where left and right seats each
 * hold one sprite, play a door animation, run a looping 3D sound and show a progress bar. Placing
 * a sprite through PutSprite picks a seat, opens its door and after half a second starts the sound
 * coroutine and progress. When progress completes, SitEnd closes the door and asks for the sprite
 * to be sent back. _currentSitCount and _isCleanToolUsed are shared by all these paths and decide
 * when the sit collider is on. SetNormalState must run before PutSprite, ForceRemoveSprite or
 * GetCleanTool, since it fills the per-seat arrays they index.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using XPI;
using static XPI.Aud;
using static ILRuntime.Redstone.Coro;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHouseToiletWidget : HlHouseFurnitureBaseWidget
    {
        /// <summary>
        /// 检测区
        /// </summary>
        private GameObject _sitBoxCollider;

        /// <summary>
        /// Per-seat arrays, filled in SetNormalState, where index 0 is the left node and index 1 is
        /// the right node; the sit anchor, fall point, door and progress come from child 0 to 3 of
        /// that node.
        /// </summary>
        private Transform[] _spriteSitParent;
        private Transform[] _spriteFallPoint;
        private Animator[] _doorAnima;
        private HlHouseProgressWidget[] _progressWidget;
        private GameObject _sitBox;

        protected HlHouseToiletWidget(Transform transform)
            : base(transform)
        {
        }

        /// <summary>
        /// Occupied seat count, including the slot the clean tool takes while its fountain plays;
        /// when it reaches the array length (2), the sit collider is switched off.
        /// </summary>
        private int _currentSitCount;

        /// <summary>
        /// Handles of the looping sound coroutines for the left and right seats, kept so SitEnd can
        /// stop them.
        /// </summary>
        private ILRSCoroutine.CoroutineID _toiletCor0;
        private ILRSCoroutine.CoroutineID _toiletCor1;
        /// <summary>
        /// Tween that lifts the left-seat sprite while the clean tool runs.
        /// </summary>
        private Sequence _getCleanToolSpriteMoveSequence;

        /// <summary>
        /// Found on the first GetCleanTool call and reused afterwards.
        /// </summary>
        private Animator _fountainEffectAnim;

        public override void SetChangeToolData(List<string> newChangeUnlockTool, List<string> changeUnlockTool,
            string compareName = "")
        {
            // Always passes the toilet reskin key as the compare name, whatever the caller gave.
            base.SetChangeToolData(newChangeUnlockTool, changeUnlockTool, HlToolDes.厕所_家具_厕所_换皮.ToString());
        }

        public override async UniTask InitFurniture(List<string> newShowUnlockTool, List<string> unlockTool)
        {
            // Builds the matong widgets to match the reskin state: 0 builds only the normal look,
            // 1 only the reskin, and any other value builds both, the reskin with false.
            if (_hasGetChangeTool == 0)
            {
                for (int i = 0; i < HouseProxy.matongWidgets.Count; i++)
                {
                    await HouseProxy.matongWidgets[i].GenerateNormal();
                    // Each await can outlast the widget, so the loop stops as soon as it is
                    // disposed.
                    if (IsDisposed) return;
                }
            }
            else if (_hasGetChangeTool == 1)
            {
                for (int i = 0; i < HouseProxy.matongWidgets.Count; i++)
                {
                    await HouseProxy.matongWidgets[i].GenerateHuanPi(true);
                    if (IsDisposed) return;
                }
            }
            else
            {
                for (int i = 0; i < HouseProxy.matongWidgets.Count; i++)
                {
                    await HouseProxy.matongWidgets[i].GenerateNormal();
                    if (IsDisposed) return;
                    await HouseProxy.matongWidgets[i].GenerateHuanPi(false);
                    if (IsDisposed) return;
                }
            }

            _tag = BaseView.FindObject("标签", transform);
            AddTagInteractive();
            await base.InitFurniture(newShowUnlockTool, unlockTool).SuppressCancellationThrow();
            if (IsDisposed) return;
            // Only an unlocked toilet registers itself with the proxy and caches the sit check
            // collider.
            if (!_isLock)
            {
                HouseProxy.AddToolMissionFurniture(this);
                HouseProxy.toiletWidget = this;
                _checkBoxCollider = BaseView.FindObject("正常/检测区/坐检测区_厕所_家具_厕所", transform)
                    .GetComponent<BoxCollider>();
            }
        }

        public override async UniTask SetNormalState()
        {
            await base.SetNormalState().SuppressCancellationThrow();
            if (IsDisposed) return;
            // The first pass caches the node children; later passes come from the change state and
            // only reset occupancy.
            if (IsNeedInitNormal())
            {
                _sitBoxCollider = BaseView.FindObject("正常/检测区/坐检测区_厕所_家具_厕所", transform);

                var leftPoint = BaseView.FindObject("正常/汉字主版本-精灵之家-厕所-厕所/左节点", transform).transform;
                var rightPoint = BaseView.FindObject("正常/汉字主版本-精灵之家-厕所-厕所/右节点", transform).transform;
                _spriteSitParent = new Transform[2];
                _spriteSitParent[0] = leftPoint.GetChild(0);
                _spriteSitParent[1] = rightPoint.GetChild(0);
                _spriteFallPoint = new Transform[2];
                _spriteFallPoint[0] = leftPoint.GetChild(1);
                _spriteFallPoint[1] = rightPoint.GetChild(1);
                _doorAnima = new Animator[2];
                _doorAnima[0] = leftPoint.GetChild(2).GetComponent<Animator>();
                _doorAnima[1] = rightPoint.GetChild(2).GetComponent<Animator>();

                _progressWidget = new HlHouseProgressWidget[2];
                _progressWidget[0] = AddWidget<HlHouseProgressWidget>(leftPoint.GetChild(3));
                _progressWidget[1] = AddWidget<HlHouseProgressWidget>(rightPoint.GetChild(3));
            }
            else //从change切换到normal
            {
                // Leaving the change state clears any counted seats and reopens the sit area.
                _currentSitCount = 0;
                _sitBoxCollider.SetActive(true);
                ShowTag();
            }

            for (int i = 0; i < HouseProxy.matongWidgets.Count; i++)
            {
                HouseProxy.matongWidgets[i].gameObject.SetActive(true);
            }
        }

        public override void PutSprite(HlHouseSpriteWidget sprite, int posState)
        {
            base.PutSprite(sprite, posState);
            ReadToolName();
            int index = 0;
            // With no seat taken, the sprite goes to the nearer seat; a tie keeps the left seat
            // because the compare is strict.
            if (_currentSitCount == 0)
            {
                if (Vector3.Distance(sprite.transform.position, _spriteSitParent[0].position) >
                    Vector3.Distance(sprite.transform.position, _spriteSitParent[1].position))
                {
                    index = 1;
                }
            }
            else
            {
                // The left seat counts as taken while the clean tool is in use, so a sprite placed
                // then goes right even if the left anchor is empty; for example, with count 1 from
                // the clean tool alone, the sprite sits on seat 1.
                if (_spriteSitParent[0].childCount > 0 || _isCleanToolUsed)
                {
                    if (_spriteSitParent[1].childCount == 0)
                    {
                        index = 1;
                    }
                    else
                    {
                        // Both seats are full; the sprite is not parented and the count is left
                        // unchanged.
                        Log.Info("还是判断到了putsprite需要处理", Color.red);
                        return;
                    }
                }
            }

            _currentSitCount++;
            // With 2 seats, the second sitter disables the sit collider so nothing more can be
            // dropped.
            if (_currentSitCount == _spriteSitParent.Length)
            {
                _sitBoxCollider.SetActive(false);
            }

            AppCore.Facade.GetProxy<HlHouseProxy>("HlHouseProxy").matongWidgets[index].SetIsUsed(true);
            // Parenting to the anchor and resetting the local transform snaps the sprite onto the
            // seat.
            sprite.transform.SetParent(_spriteSitParent[index]);
            sprite.transform.localPosition = Vector3.zero;
            sprite.transform.localEulerAngles = Vector3.zero;
            sprite.transform.localScale = Vector3.one;
            //打开门
            Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01034.ogg", false);
            _doorAnima[index].SetTrigger("打开");
            // The sound and progress start 0.5 seconds later, after the door has opened; the
            // coroutine handle is stored per seat for SitEnd.
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                //播放坐厕所声音
                if (index == 0)
                {
                    _toiletCor0 = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, PlayToiletSound(index));
                }
                else
                {
                    _toiletCor1 = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, PlayToiletSound(index));
                }

                //开启进度
                _progressWidget[index].StartProgress(SitEnd,
                    AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").ToolGetProgressTime(toolName), index);
            }, .5f, true);
        }

        public override void ForceRemoveSprite(string spriteParentName)
        {
            base.ForceRemoveSprite(spriteParentName);
            for (int i = 0; i < _spriteSitParent.Length; i++)
            {
                // Matches on the name of the seat node (the anchor's parent) and handles only the
                // first occupied match.
                if (_spriteSitParent[i].childCount != 0 && _spriteSitParent[i].parent.name == spriteParentName)
                {
                    // Ends the progress and frees the seat here.
                    _progressWidget[i].ForceEndProgress();
                    _currentSitCount--;
                    _sitBoxCollider.SetActive(true);
                    break;
                }
            }
        }

        private IEnumerator PlayToiletSound(int index)
        {
            Transform soundPoint;
            if (index == 0)
                soundPoint = BaseView.FindObject("正常/3D音效节点_左", transform).transform;
            else
                soundPoint = BaseView.FindObject("正常/3D音效节点_右", transform).transform;

            bool isLoop = true;
            float delta = 0;
            // isLoop is never cleared, so the two clips alternate until the coroutine is removed
            // in SitEnd.
            while (isLoop)
            {
                PlayOptions _playoption = new PlayOptions();
                SpatialSettings _spatialSettings = new SpatialSettings();
                _spatialSettings.Target = soundPoint;
                _spatialSettings.SpatialBlend = 1;
                _spatialSettings.MinDistance = 1;
                _spatialSettings.MaxDistance = 3;
                _playoption.SpacialSettings = _spatialSettings;

                delta = Audio.Sound.Play(
                    "homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01044.ogg",
                    _playoption
                    ).Length;
                // Waits the clip length before the next clip, so the sounds play back to back.
                yield return Wait(delta);

                _playoption = new PlayOptions();
                _spatialSettings = new SpatialSettings();
                _spatialSettings.Target = soundPoint;
                _spatialSettings.SpatialBlend = 1;
                _spatialSettings.RollOffMode = UnityEngine.AudioRolloffMode.Linear;
                _spatialSettings.MinDistance = 2;
                _spatialSettings.MaxDistance = 4;
                _playoption.SpacialSettings = _spatialSettings;

                delta = Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01045.ogg"
                    , _playoption).Length;
                yield return Wait(delta);
            }
        }

        private void SitEnd(int index)
        {
            //停止声音
            if (index == 0)
            {
                // Stops the looping sound of the finished seat only.
                SGlobal.CurrentScene.Coroutine.Remove(_toiletCor0);
            }
            else
            {
                SGlobal.CurrentScene.Coroutine.Remove(_toiletCor1);
            }

            //关闭门
            Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01034.ogg", false);
            _doorAnima[index].SetTrigger("关闭");
            // The rest waits 0.5 seconds for the door to close; the sprite's name is read from the
            // anchor at that moment and it is sent to the fall point.
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                //排干净水箭头
                Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01035.ogg", false);
                AppCore.Facade.GetProxy<HlHouseProxy>("HlHouseProxy").matongWidgets[index].SetIsUsed(false);
                AppCore.Facade.SendNotification("hlhousespritecmds_revert_sprite_by_force",
                    _spriteSitParent[index].GetChild(0).name, _spriteFallPoint[index].position, true);

                _progressWidget[index].ResetProgressPauseState();
                // Frees the seat and reopens the sit area for new sprites.
                _currentSitCount--;
                _sitBoxCollider.SetActive(true);
            }, .5f, true);
        }

        /// <summary>
        /// True while the fountain effect runs; during that time it holds one slot of
        /// _currentSitCount.
        /// </summary>
        private bool _isCleanToolUsed = false;

        public void GetCleanTool()
        {
            // Counts the slot only on the first use, so repeated calls during one effect add one
            // slot, matched by the single decrement in FountainEffectPlay.
            if (!_isCleanToolUsed) _currentSitCount++;
            _isCleanToolUsed = true;
            if (_currentSitCount == _spriteSitParent.Length)
            {
                _sitBoxCollider.SetActive(false);
            }

            // A sprite on the left seat reacts: its progress is paused and hidden while it rises
            // 0.55 over 0.5 s, waits 1.4 s and drops back over 0.5 s, 2.4 s in all.
            if (_spriteSitParent[0].childCount > 0)
            {
                AppCore.Facade.SendNotification("hlhousespritecmds_get_bubble_clean_tool",
                    _spriteSitParent[0].GetChild(0).name);
                Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01141.ogg"
                    , new PlayOptions
                    {
                        PlayPolicy = PlayPolicy.Replace
                    });
                _progressWidget[0].PauseHide();

                _getCleanToolSpriteMoveSequence = DOTween.Sequence();

                _getCleanToolSpriteMoveSequence.Append(
                    _spriteSitParent[0].GetChild(0).DOLocalMoveY(.55f, .5f).SetEase(Ease.Linear).SetLink(gameObject))
                    .AppendInterval(1.4f).Append(_spriteSitParent[0].GetChild(0).DOLocalMoveY(0, .5f)
                        .SetEase(Ease.Linear).SetLink(gameObject)).AppendCallback(() =>
                    {
                        // The sprite may have left during the 2.4 s tween, so the finish notice
                        // and progress resume are sent only if it is still seated.
                        if (_spriteSitParent[0].childCount > 0)
                        {
                            AppCore.Facade.SendNotification("hlhousespritecmds_get_bubble_clean_tool_finish",
                                _spriteSitParent[0].GetChild(0).name);
                            _progressWidget[0].ContinueShow();
                        }
                    });
            }

            if (null == _fountainEffectAnim)
            {
                _fountainEffectAnim = BaseView.FindObject("FoutainEffect", transform).transform.GetChild(0)
                    .GetComponent<Animator>();
            }

            Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01140.ogg"
                , new PlayOptions
                {
                    PlayPolicy = PlayPolicy.Replace
                });
            _fountainEffectAnim.SetTrigger("begin");
            // Removing the previous coroutine first restarts the 2 second timer instead of
            // stacking a second release.
            SGlobal.CurrentScene.Coroutine.Remove(_corID);
            _corID = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, FountainEffectPlay());
        }

        private ILRSCoroutine.CoroutineID _corID;

        /// <summary>
        /// After 2 seconds ends the fountain animation and gives back the slot taken by
        /// GetCleanTool, reopening the sit area.
        /// </summary>
        private IEnumerator FountainEffectPlay()
        {
            yield return Wait(2f);
            _fountainEffectAnim.SetTrigger("finish");
            _isCleanToolUsed = false;
            _currentSitCount--;
            _sitBoxCollider.SetActive(true);
        }

        public override float ShowNew()
        {
            // Plays the new-item effect half a unit below the toilet, then 0.1 seconds later marks
            // each matong widget and this furniture as new.
            ShowNewEffect(transform.position + Vector3.down * .5f, 3.5f);
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                for (int i = 0; i < HouseProxy.matongWidgets.Count; i++)
                {
                    HouseProxy.matongWidgets[i].ShowNew();
                }

                SetNewState();
            }, .1f, true);
            // Reported duration for callers is 0.6 seconds.
            return .55f + .05f;
        }
    }
}
