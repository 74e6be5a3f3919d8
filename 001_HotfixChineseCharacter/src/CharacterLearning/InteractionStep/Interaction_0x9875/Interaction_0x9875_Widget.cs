/*
 * Runs a five-page game where each page the torch reports is flown into the progress-bar icon.
 * InitT builds the index-aligned page and effect arrays, starts the book animation, and shows the
 * torch after a fixed delay. Each torch report goes to InstanceInsToBar, which plays effects and
 * voice and tweens that page to the bar. The tween's completion counts the page, and the fifth
 * count ends the step and invokes the finish callback. A repeating hint timer lights a random
 * remaining page whenever no page is reported for a while.
 */
using DG.Tweening;
using System.Collections.Generic;
using System;
using System.Collections;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x9875
{
    public partial class Interaction_0x9875_Widget : InteractionBaseWidget
    {
        /// <summary>
        /// AB包名。
        /// </summary>
        public const string AB = default;

        /// <summary>
        /// Slot i of pageInses, pages, hintEffects, tailEffects and showEffects belongs to the same
        /// page, so a single index from the torch selects all five.
        /// </summary>
        public List<GameObject> pageInses;

        public List<GameObject> pages;

        public GameObject[] hintEffects;

        public GameObject[] tailEffects;

        public GameObject[] showEffects;

        /// <summary>
        /// Hint effect last lit by HintCoroutine, kept so the next reported page can switch it off.
        /// </summary>
        private GameObject _tempEffect;

        public Page_ElectricTorchController eleTorchCtrl;

        public Page_BookController bookCtrl;

        /// <summary>
        /// Stays null until the torch has finished showing, so InstanceInsToBar only restarts the
        /// hint timer once hints have begun.
        /// </summary>
        private ILRSCoroutine.CoroutineID _hintCor;

        /// <summary>
        /// Counts finished page flights for HitCallBack, which ends the step when it reaches 5.
        /// </summary>
        private int _pageNum;

        /// <summary>
        /// Starts at -1 and rises on each finished flight; ShowCharacterEffect uses it to choose
        /// the voice line, so the first page hears the -1 case.
        /// </summary>
        public int _pullCount = -1;

        public int targetPullCount = 5;

        private Action _finishCallBack;

        private Camera _cam;

        /// <summary>
        /// Must run before anything else uses the arrays or controllers, because InitT and every
        /// callback index into them.
        /// </summary>
        protected void InitializeWord(string word)
        {
            base.Initialize();

            hintEffects = new GameObject[]
            {
                PagHintEffects1,
                PagHintEffects2,
                PagHintEffects3,
                PagHintEffects4,
                PagHintEffects5
            };
            tailEffects = new GameObject[]
            {
                PagTailEffects1,
                PagTailEffects2,
                PagTailEffects3,
                PagTailEffects4,
                PagTailEffects5
            };
            showEffects = new GameObject[]
            {
                PagShowEffects1,
                PagShowEffects2,
                PagShowEffects3,
                PagShowEffects4,
                PagShowEffects5
            };

            pageInses = new List<GameObject>()
            {
                PagPageInses0,
                PagPageInses1,
                PagPageInses2,
                PagPageInses3,
                PagPageInses4
            };

            pages = new List<GameObject>()
            {
                PagPages0,
                PagPages1,
                PagPages2,
                PagPages3,
                PagPages4
            };

            // The torch is given this widget so it can report back to it.
            eleTorchCtrl = AddWidget<Page_ElectricTorchController>(EleTorchCtrl.transform)
                .SetData(this);
            bookCtrl = AddWidget<Page_BookController>(BookCtrl.transform);

            LoadCharacter(word, CharacterEffect.transform);
        }

        /// <summary>
        /// The parent is switched on while the effect is built and coloured, then switched off so
        /// nothing shows until ShowCharacterEffect reactivates it.
        /// </summary>
        private void LoadCharacter(string name, Transform parent)
        {
            parent.gameObject.SetActive(true);
            AppCore.Facade.SendNotification("scenecameracmds_enable_prop_camera");
            GameObject effect = (
                        GameObject.Instantiate(
                            AppCore.Res.Load<GameObject>("_segment#interaction/prefab/charactereffect.prefab").Result,
                            parent
                            )
                    );

            var widget = AddWidget<CharacterEffectWidget>(effect.transform);
            widget.GetCharacterEffect(name, CharacterEffectType.叠字);
            // White is the fallback used if parsing fails.
            Color color1 = Color.white;
            Color color2 = Color.white;

            ColorUtility.TryParseHtmlString("#40B7E1", out color1); //面
            ColorUtility.TryParseHtmlString("#FFFFFF", out color2); //描边

            widget.SetFaceColor(color1);
            widget.SetOutLineColor(color2);

            parent.gameObject.SetActive(false);
        }

        /// <summary>
        /// Timeline: the arrays and character are built first, then the bar is hidden and the book
        /// plays; sound and voice follow at 0.3 s and the torch appears at 4.114 s.
        /// </summary>
        public void InitT(Action finishCallBack, string word)
        {
            InitializeWord(word);
            _cam = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy")
                .SceneCamera;

            AppCore.Facade.SendNotification("interactionstepcmds_hide_progress_bar");

            bookCtrl.Init();

            eleTorchCtrl.Init(InstanceInsToBar);

            _finishCallBack = finishCallBack;

            ChineseCharacterUtility.Invoke(RefSObject, 0.3f, () =>
            {
                Audio.Sound.Play("z_0x9875.seg/audio/sound/sfxcgxzye11603.ogg");
                Audio.Voice.Play("z_0x9875.seg/audio/voice/vxzye007.ogg");
            });

            ChineseCharacterUtility.Invoke(RefSObject, 4.114f, () =>
            {
                var pos = AppCore.Facade.GetProxy<ProgressBarProxy>("ProgressBarProxy")
                    .GetBarIconScreenPos();

                // Passes the bar icon's screen x to the torch as its limit.
                eleTorchCtrl.SetLimitScreen(pos.x);
                eleTorchCtrl.Show(() =>
                {
                    AppCore.Facade.SendNotification("interactionstepcmds_show_progress_bar");
                    // The hint timer only starts after the torch has been shown.
                    _hintCor = ChineseCharacterUtility
                    .StartCor(RefSObject, HintCoroutine());
                });
            });
        }

        private void HitCallBack()
        {
            _pageNum++;
            // Five matches the number of page slots, so the step ends after the last flight.
            if (_pageNum == 5)
            {
                ChineseCharacterUtility.Invoke(RefSObject, 0.5F, () =>
                {
                    if (_hintCor != null)
                    {
                        ChineseCharacterUtility.RemoveCor(_hintCor);
                    }
                    eleTorchCtrl.Finish();

                    AppCore.Facade.SendNotification("interactionstepcmds_hide_progress_bar");
                    AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
                    // Waits as long as the closing voice clip before stopping audio hints and
                    // calling the finish callback.
                    ChineseCharacterUtility.Invoke(RefSObject, Audio.Voice.Play("z_0x9875.seg/audio/voice/vxzye006.ogg").Length, () =>
                    {
                        eleTorchCtrl?.audioHintManagerWidget?.StopHint(false);
                        _finishCallBack?.Invoke();
                    });

                });
            }
        }

        /// <summary>
        /// num is the page index reported by the torch and selects the same slot in every array.
        /// </summary>
        private void InstanceInsToBar(int num)
        {
            if (null != _tempEffect)
            {
                _tempEffect.SetActive(false);
            }
            // Restarting the coroutine resets the idle wait, so a hint only appears after a full
            // quiet period following the latest page.
            if (_hintCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_hintCor);
                _hintCor = ChineseCharacterUtility
                    .StartCor(RefSObject, HintCoroutine());
            }
            Audio.Sound.Play("z_0x9875.seg/audio/sound/sfxcgxzye11601.ogg");
            // Layer 12 is set on the page before its show effect plays; after 0.5 s the show
            // effect's layer goes back to 0.
            ChineseCharacterUtility.ChangeLayer(pages[num].transform, 12);
            // Turning the effect off and on again replays it from the start.
            showEffects[num].SetActive(false);
            showEffects[num].SetActive(true);
            ChineseCharacterUtility.Invoke(RefSObject, 0.5f, () =>
            {
                ShowCharacterEffect(pageInses[num].transform.position);
                GameObject ins = pageInses[num];
                Transform insTrans = ins.transform;
                ChineseCharacterUtility.ChangeLayer(showEffects[num].transform, 0);

                var targetPos = AppCore.Facade.GetProxy<ProgressBarProxy>("ProgressBarProxy")
                    .GetBarIconScreenPos();

                // The camera-to-page offset is projected onto the camera's forward axis to get the
                // page's depth. ScreenToWorldPoint reads z as that distance, so the target sits at
                // the bar icon on the page's own depth plane. For example, a page 10 units ahead
                // gives z = 10.
                var screen2WorldPointDistance = Vector3.Project(
                    ins.transform.position - _cam.transform.position,
                    _cam.transform.forward
                    );

                targetPos = new Vector3(
                    targetPos.x,
                    targetPos.y,
                    screen2WorldPointDistance.magnitude
                    );
                var worldTargetPos = _cam.ScreenToWorldPoint(targetPos);

                var seq = DOTween.Sequence().SetLink(this.gameObject);

                var distance = Vector3.Distance(pageInses[num].transform.position, worldTargetPos);
                // The flight time scales with distance, at 8.5 world units per second. A 17-unit
                // flight gives ratio 2, so the move takes 2 s.
                var ratio = distance / 8.5f;

                // After a 1 s pause the tail effect replays and the move starts; the shrink is
                // inserted at 1 s so it runs in step with the move.
                seq.AppendInterval(1f)
                    .AppendCallback(() =>
                    {
                        Audio.Sound.Play("z_0x9875.seg/audio/sound/sfxcgxzye11602.ogg");
                        tailEffects[num].SetActive(false);
                        tailEffects[num].SetActive(true);
                    })
                    .Append(
                        insTrans.DOMove(
                            worldTargetPos,
                            1f * ratio
                            )
                        .SetEase(Ease.Linear)
                        .SetLink(this.gameObject)
                        .OnComplete(() =>
                        {
                            // Completion is where progress is counted: the page is hidden, the bar
                            // advances and both hit callbacks run.
                            insTrans.gameObject.SetActive(false);
                            Audio.Sound.Play("globalassets.seg/audio/sound/sfxcgxzty021.ogg");
                            ins.SetActive(false);

                            pages[num].SetActive(false);
                            _pullCount++;
                            AppCore.Facade.SendNotification("interactionstepcmds_upprecent_progress_bar");
                            AppCore.Facade.SendNotification("interactionstepcmds_show_progress_bar_reaction_effect", ProgressBarReactionEffectType.通用UI光球拖尾反馈01);
                            eleTorchCtrl.HitCallBack();
                            HitCallBack();
                        })
                    );
                seq.Insert(1f, insTrans.DOScale(0.5f, 1f * ratio).SetEase(Ease.Linear).SetLink(this.gameObject));
            });
        }

        private void ShowCharacterEffect(Vector3 pos)
        {
            // The voice is chosen by how many flights have finished when the effect is shown.
            // Since this runs 0.5 s after a report and the count rises only when a flight lands, a
            // first page plays the -1 line. Any value outside -1..4 plays no voice.
            switch (_pullCount)
            {
                case -1:
                    Audio.Voice.Play("z_0x9875.seg/audio/voice/vxzye005.ogg");
                    break;
                case 0:
                    Audio.Voice.Play("z_0x9875.seg/audio/voice/vxzye004.ogg");
                    break;
                case 1:
                    Audio.Voice.Play("z_0x9875.seg/audio/voice/vxzye003.ogg");
                    break;
                case 2:
                    Audio.Voice.Play("z_0x9875.seg/audio/voice/vxzye008.ogg");
                    break;
                case 3:
                    Audio.Voice.Play("z_0x9875.seg/audio/voice/vxzye002.ogg");
                    break;
                case 4:
                    Audio.Voice.Play("z_0x9875.seg/audio/voice/vxzye001.ogg");
                    break;
            }

            // Deactivating first lets a reused effect restart when it is moved to the new page.
            CharacterEffect.SetActive(false);

            // Places the effect at the page position shifted by (-0.9, 0, -1), converting the
            // point to screen space and back through the scene camera.
            var pos2D = _cam.WorldToScreenPoint(pos + new Vector3(-0.9f, 0, -1));
            CharacterEffect.transform.position = _cam.ScreenToWorldPoint(pos2D);
            CharacterEffect.SetActive(true);
        }

        IEnumerator HintCoroutine()
        {
            // Idle wait before any hint appears.
            yield return Coro.Wait(8);
            bool flag = true;
            int index = -1;
            // Draws random slots until it hits a page that is still active, so a hint never lights
            // an already flown page.
            while (flag)
            {
                index = UnityEngine.Random.Range(0, hintEffects.Length);
                if (pageInses[index].activeSelf)
                {
                    flag = false;
                }
            }
            _tempEffect = hintEffects[index];
            hintEffects[index].SetActive(true);
        }
    }
}
