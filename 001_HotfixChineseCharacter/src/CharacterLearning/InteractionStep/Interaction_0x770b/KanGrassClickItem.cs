/*
 * Handles one clickable grass patch in a game run by KanGameContol. A click replays a bounce on
 * the grass and asks kanBoyControl to look at it. If fireflies sit under FireFlyPosTF and none
 * were taken yet, it shows the character effect and flies them one by one to the progress bar;
 * otherwise the click counts as a miss. It shares curGrassClickList, fireFliesList and
 * kanBoyControl with the controller, leaves the click list once its fireflies are sent, and the
 * arrival that empties fireFliesList leads to finishAction. InitFinder, OnInit and InitGrass must
 * all have run before the first click.
 */
using Babybus.Evo.Gestures;
using DG.Tweening;
using ILRuntime.Redstone;
using System;
using System.Collections;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x770b
{
    public class KanGrassClickItem : BaseWidgetWithSObject
    {
        public GrassPosType grassPosType;
        public Transform FlyPaths
        {
            get;
            private set;
        }

        public Transform FireFlyPosTF
        {
            get;
            private set;
        }

        private Transform _grass;
        public GameObject ChineseEF
        {
            get;
            private set;
        }
        public GameObject LightPos
        {
            get;
            private set;
        }

        public GameObject[] LightArr
        {
            get;
            private set;
        }

        private BoxCollider _boxCollider;
        private ClickEvent _clickGesture;

        /// <summary>
        /// Must be set before fireflies fly, since FireFlyToSlider projects its position through
        /// the UI camera.
        /// </summary>
        public Transform barTrans;
        /// <summary>
        /// True while a click result is pending; ClickDown ignores clicks until the delayed
        /// callback or SetNotLook clears it.
        /// </summary>
        public bool isChecking = false;

        public Vector3 ourOEDuangOriScaleVec = new Vector3(0, 0, 0);
        public Vector3 ourOEDuangScaleVec = new Vector3(1, 1, 1);

        /// <summary>
        /// With ourOEDuangTime at 0.5, the first three bounce steps last 0.1 s each and reach
        /// scales 1.2, 0.85 and 1.05; a last 0.2 s OutBack step settles at 1.
        /// </summary>
        public float plusMulScale = 1.2f;
        public float reduceMulScale = 0.85f;
        public float ourOEDuangTime = 0.5f;
        private Tween _ourOEDuangTween;

        private KanGameContol _kanGameContol;
        private Camera _mainCam;

        private ITimeHandler _waitCheckResult;
        private ILRSCoroutine.CoroutineID _waitFireFlyToSlider;

        //是否已经拿下过萤火虫
        private bool _isBeenGetFly=false;

        protected KanGrassClickItem(Transform transform) : base(transform)
        {
        }

        public void OnInit(Camera mainCam,string character)
        {
            _mainCam = mainCam;
            // The child order is fixed: 0 grass, 1 fly paths, 2 collider holder, 3 firefly holder.
            _grass = this.transform.GetChild(0);
            FlyPaths = this.transform.GetChild(1);
            _boxCollider = this.transform.GetChild(2).GetComponent<BoxCollider>();
            FireFlyPosTF = this.transform.GetChild(3);
            this.gameObject.OnClick(ClickDown);
            _clickGesture = this.gameObject.GetComponent<ClickEvent>();
            IsCanClick(false);
            LoadCharacterEffect(character);
        }
        public void InitGrass(KanGameContol gameContol)
        {
            _kanGameContol = gameContol;
        }

        public void IsCanClick(bool isShow)
        {
            _clickGesture.enabled = isShow;
        }

        public void ClickDown()
        {
            if(isChecking)
            {
                return;
            }
            SetDuang();
            // The delay returned by LookToTarget times the result callback in both branches.
            float waitTime = _kanGameContol.kanBoyControl.LookToTarget(grassPosType, this);

            isChecking = true;
            // Counts as a success only on the first click of a grass that still holds fireflies;
            // later clicks on it fall to the miss branch.
            if(FireFlyPosTF.childCount!=0&&!_isBeenGetFly)
            {
                _isBeenGetFly = true;
                _kanGameContol.SetGuideOver();
                _kanGameContol.HideTip();
                Audio.Sound.Play("z_0x770b.seg/audio/sound/sfxcgxzkan15504.ogg");
                ShowChineseEF();

                ChineseCharacterUtility.StartCor(RefSObject, FireFlyToSlider());

                _waitCheckResult = ChineseCharacterUtility.Invoke(RefSObject, () =>
                {
                    isChecking = false;
                    _kanGameContol.kanBoyControl.SetIdle();
                    _kanGameContol.InvokeTip(5f, 2f);
                }, waitTime);
            }
            else
            {
                Audio.Sound.Play("z_0x770b.seg/audio/sound/sfxcgxzkan15501.ogg");
                _waitCheckResult = ChineseCharacterUtility.Invoke(RefSObject, () =>
                {
                    isChecking = false;
                    // On a miss while grass remains in curGrassClickList, the boy shakes his head
                    // and CheckShowWrongClickTip runs; with the list empty he just returns to
                    // idle.
                    if (_kanGameContol.curGrassClickList.Count != 0)
                    {
                        _kanGameContol.kanBoyControl.SetShakeHead(null);
                        _kanGameContol.CheckShowWrongClickTip();
                    }
                    else
                    {
                        _kanGameContol.kanBoyControl.SetIdle();
                    }
                    _kanGameContol.SetDefaultButton();
                }, waitTime);
            }
        }

        /// <summary>
        /// Clears the pending state and cancels the delayed result of the last click, so that
        /// callback never runs and the next click is accepted at once.
        /// </summary>
        public void SetNotLook()
        {
            isChecking = false;
            if (_waitCheckResult != null)
            {
                ChineseCharacterUtility.CancelInvoke(_waitCheckResult);
            }
        }

        private IEnumerator FireFlyToSlider()
        {
            yield return Coro.Wait(1);
            Audio.Sound.Play("z_0x770b.seg/audio/sound/sfxcgxzkan15506.ogg");
            // The loop itself never detaches children; it exits only when FireFlyPosTF's child
            // count drops to zero, checked every 0.2 s, so three fireflies would leave 0, 0.2 and
            // 0.4 s after the sound.
            while (FireFlyPosTF.childCount>0)
            {
                KanFireFliesItem fireFliesItem = _kanGameContol.GetFireFliesItemByTrans(FireFlyPosTF.GetChild(0));
                // The bar's position goes to screen space through the UI camera, then back into
                // the scene on a plane through FlyPaths facing the z axis.
                Vector3 worldPos = ScreenPos2WorldPos(FlyPaths, AppCore.UI.uiCamera.WorldToScreenPoint(barTrans.position), _mainCam);
                fireFliesItem.FlyToSlider(worldPos, () =>
                {
                    AppCore.Facade.SendNotification("interactionstepcmds_upprecent_progress_bar");
                    _kanGameContol.fireFliesList.Remove(fireFliesItem);
                    if (_kanGameContol.fireFliesList.Count == 0)
                    {
                        ChineseCharacterUtility.StartCor(RefSObject, WaitToFinish());
                    }
                });
                yield return Coro.Wait(0.2f);
            }
            yield return Coro.Wait(1);
            // The grass leaves curGrassClickList one second after its last firefly is sent; clicks
            // are re-enabled only if other grass remains.
            _kanGameContol.curGrassClickList.Remove(this);
            if (_kanGameContol.curGrassClickList.Count != 0)
            {
                _kanGameContol.IsAllCanClick(true);
            }
            else
            {
                _kanGameContol.IsAllCanClick(false);
                _kanGameContol.HideTip();
            }
        }

        private IEnumerator WaitToFinish()
        {
            // Unbinding first keeps the TV button inactive during the 0.7 s before finishAction,
            // which is skipped when null.
            _kanGameContol.UnbindTVButton();
            yield return Coro.Wait(0.7f);
            _kanGameContol.finishAction?.Invoke();
        }

        private void SetDuang(TweenCallback callback = null)
        {
            // Built once and kept with SetAutoKill(false), so later calls only rewind and replay
            // it; a callback takes effect only on the call that builds the sequence.
            if (_ourOEDuangTween == null)
            {
                Sequence sequence = DOTween.Sequence().SetLink(this.gameObject);
                _grass.localScale = ourOEDuangOriScaleVec;
                _ourOEDuangTween = sequence
                    .Append(_grass.DOScale(ourOEDuangScaleVec * plusMulScale, ourOEDuangTime / 5).SetEase(Ease.Linear)
                    .SetLink(_grass.gameObject))
                    .Append(_grass.DOScale(ourOEDuangScaleVec * reduceMulScale, ourOEDuangTime / 5).SetEase(Ease.Linear)
                    .SetLink(_grass.gameObject))
                    .Append(_grass.DOScale(ourOEDuangScaleVec * (plusMulScale - 0.15f), ourOEDuangTime / 5).SetEase(Ease.Linear)
                    .SetLink(_grass.gameObject))
                    .Append(_grass.DOScale(ourOEDuangScaleVec, (ourOEDuangTime / 5) * 2).SetEase(Ease.OutBack)
                    .SetLink(_grass.gameObject))
                    .AppendCallback(() =>
                    {
                        if (callback != null)
                        {
                            callback();
                        }
                    })
                    .SetAutoKill(false);
            }
            _ourOEDuangTween.Pause<Tween>();
            // Goto(0, true) rewinds and plays, so a click mid-bounce restarts the bounce instead
            // of stacking tweens.
            _ourOEDuangTween.Goto(0, true);
        }

        public void ShowChineseEF()
        {
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            ChineseCharacterUtility.ChangeLayer(ChineseEF.transform, 13);
            // Deactivating before activating restarts the effect if it is already showing; it is
            // hidden again after 1 s unless it has been destroyed.
            ChineseEF.SetActive(false);
            ChineseEF.SetActive(true);
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                if (ChineseEF)
                {
                    ChineseEF.SetActive(false);
                }
            }, 1);
        }

        public Vector3 ScreenPos2WorldPos(Transform targetTF, Vector3 screenPos, Camera mainCamera)
        {
            float allRadius;
            // Plane.Raycast reports distance 0 for a ray parallel to the plane, and in that case
            // the ray origin is returned.
            Plane ourOEPlane = new Plane(Vector3.forward, targetTF.position);
            Ray ourOERay = mainCamera.ScreenPointToRay(screenPos);
            ourOEPlane.Raycast(ourOERay, out allRadius);
            return ourOERay.GetPoint(allRadius);
        }

        private async void LoadCharacterEffect(string character)
        {
            // ChineseEF is turned off only after the effect is set up, so if the load yields no
            // prefab it stays active.
            ChineseEF.SetActive(true);
            IRes<GameObject> i_prefab_res = await AppCore.Res.LoadAsync<GameObject>("_segment#interaction/prefab/charactereffect.prefab", Token);
            if (i_prefab_res != null)
            {
                if (i_prefab_res.Result != null)
                {
                    GameObject effect = GameObject.Instantiate(i_prefab_res.Result, ChineseEF.transform);
                    CharacterEffectWidget characterEffect = AddWidget<CharacterEffectWidget>(effect.transform);
                    characterEffect.GetCharacterEffect(character, CharacterEffectType.叠字);
                    characterEffect.SetFaceColor(ColorType.粉色);//粉色
                    characterEffect.SetOutLineColor(Color.white);
                    ChineseEF.SetActive(false);
                }
            }
        }
        /// <summary>
        /// Turns every light off, first hiding its effect holders if it is active and has children,
        /// then turns on only the light at index when isShow is true. For example,
        /// IsShowLight(true, 1) lights only light 1, and the default -1 leaves all of them off.
        /// </summary>
        public void IsShowLight(bool isShow,int index=-1)
        {
            for (int i = 0; i < LightArr.Length; i++)
            {
                if (LightArr[i].transform.childCount>0&& LightArr[i].activeSelf)
                {
                    App.Main.EffectManager.HideHolders(LightArr[i].name, LightArr[i]);
                }
                LightArr[i].SetActive(false);
                if (index == i)
                {
                    LightArr[i].SetActive(isShow);
                    if(isShow)
                    {
                        App.Main.EffectManager.ShowHolders(LightArr[i].name, LightArr[i]);
                    }
                }

            }
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            ChineseEF = BaseView.FindObject("红色字", transform);
            LightPos = BaseView.FindObject("LightPos", transform);
            // LightPos must have at least three children; only the first three are used.
            LightArr = new GameObject[]{ LightPos.transform.GetChild(0).gameObject,
                LightPos.transform.GetChild(1).gameObject, LightPos.transform.GetChild(2).gameObject};
        }

        public void FindOutside(Transform outParent)
        {
           
        }
    }
}
