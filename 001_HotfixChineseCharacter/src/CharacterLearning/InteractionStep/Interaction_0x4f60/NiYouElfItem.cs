/*
 * Drives one elf in a fruit-feeding step. The elf drops into place, is dragged onto a wooden
 * stake, then eats fruits in the order of wantFruitTypeList, showing a wing or decoration piece
 * after each meal; when the list runs out it tells the game manager. InitElfItem sets up the drag
 * callbacks and starts FallDown. OnUpEvent either springs the elf back or hands it to the manager,
 * and PutToWood links the elf with the matching NiWoodenItem and uses that stake's EatCollider.
 * Animation states are exclusive Animator bools set through SetBoolAnim, and timed steps run
 * through ChineseCharacterUtility.Invoke on RefSObject.
 */
using System.Collections.Generic;
using App.Main;
using Babybus.Evo.Gestures;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4f60 {
    public class NiYouElfItem : BaseWidgetWithSObject {

        public NiGameManagerWidget niGameManagerWidget;
        public float clickScale = 1.1f;
        /// <summary>
        /// Stays None until ShowNextType picks a type, and UnWantEatEvent does nothing while it is
        /// None.
        /// </summary>
        public NiFruitType curWantFruitType = NiFruitType.None;
        public GameObject[] wingsDecoration;
        public List<NiFruitType> wantFruitTypeList = new List<NiFruitType>();
        private Animator _anim;
        private Collider _collider;
        private Vector3 _originScale;
        private Vector3 _originPos;
        /// <summary>
        /// True only between an accepted press in OnDownEvent and the next release; OnUpEvent
        /// ignores releases without it.
        /// </summary>
        private bool _isSelect = false;
        /// <summary>
        /// Once true, OnDownEvent ignores further presses, so an elf placed on a stake cannot be
        /// dragged again.
        /// </summary>
        private bool _isPutOver = false;
        /// <summary>
        /// Only SetBoolAnim("Sad") sets this and every other SetBoolAnim call clears it, so delayed
        /// sad follow-ups can tell whether a newer animation has taken over.
        /// </summary>
        private bool _isSad = false;
        public bool isEat = false;
        public bool isEatShowOver = false;
        private NiWoodenItem _niWoodenItem;
        /// <summary>
        /// Starts at -1 so the first ShowNextType selects entry 0; when it reaches
        /// wantFruitTypeList.Count the elf counts as full.
        /// </summary>
        private int _curFTypeIndex = -1;
        public int index;


        public NiYouElfItem SetNiGameManger(NiGameManagerWidget gameManagerWidget) {
            niGameManagerWidget = gameManagerWidget;
            return this;
        }

        public NiYouElfItem SetIndex(int index) {
            this.index = index;
            return this;
        }
        protected override void Initialize() {
            base.Initialize();
            // EatEvent reveals wingsDecoration[_curFTypeIndex], so the first meal shows element 0
            // (the 翅膀 child) and the second shows element 1.
            wingsDecoration = new GameObject[] {
                BaseView.FindObject("27课@精灵_NOani_0/翅膀", transform),
                BaseView.FindObject("27课@精灵_NOani_0/装饰", transform)
            };
            // The Animator is on the first child, the same child that ShowDisappearEF later
            // shrinks to hide the elf.
            _anim = transform.GetChild(0).GetComponent<Animator>();
            _collider = transform.GetComponent<Collider>();
            ShadowObj.SetActive(false);
            for (int i = 0; i < wingsDecoration.Length; i++) {
                wingsDecoration[i].SetActive(false);
            }
        }


        /// <summary>
        /// Builds the character effect for word under parent and tints its face according to index
        /// 1 to 4; any other index keeps white. The parent is active only while the effect is
        /// built, so the character stays hidden until LoadCharacterEffect shows ChineseEF.
        /// </summary>
        private void LoadCharacter(string name, Transform parent) {
            parent.gameObject.SetActive(true);
            AppCore.Facade.SendNotification("scenecameracmds_enable_prop_camera");
            GameObject charactereffect = AppCore.Res.Load<GameObject>("_segment#interaction/prefab/charactereffect.prefab").Result;

            var go = GameObject.Instantiate(charactereffect, parent);
            var tr = go.transform;
            CharacterEffectWidget characterEffect = AddWidget<CharacterEffectWidget>(tr);
            characterEffect.GetCharacterEffect(name, CharacterEffectType.少位移字);
            var faceColor = Color.white;
            var outlineColor = Color.white;
            switch (index) {
            case 1:
                ColorUtility.TryParseHtmlString("#40B7E1", out faceColor);
                ColorUtility.TryParseHtmlString("#FFFFFF", out outlineColor);
                break;
            case 2:
                ColorUtility.TryParseHtmlString("#FDD452", out faceColor);
                ColorUtility.TryParseHtmlString("#FFFFFF", out outlineColor);
                break;
            case 3:
                ColorUtility.TryParseHtmlString("#55A738", out faceColor);
                ColorUtility.TryParseHtmlString("#FFFFFF", out outlineColor);
                break;
            case 4:
                ColorUtility.TryParseHtmlString("#F56464", out faceColor);
                ColorUtility.TryParseHtmlString("#FFFFFF", out outlineColor);
                break;
            }

            characterEffect.SetFaceColor(faceColor);
            characterEffect.SetOutLineColor(outlineColor);
            parent.gameObject.SetActive(false);
        }

        public GameObject ShadowObj { get; private set; }
        public GameObject ChineseEF { get; private set; }
        public GameObject SpriteTrans { get; private set; }



        public void SetCollider(bool isAble) {
            _collider.enabled = isAble;
        }

        public GameObject EatPos { get; private set; }
        public Collider EatCollider { get; private set; }


        public DragEvent3D dragEvent3D;

        /// <summary>
        /// The collider stays disabled, so presses are ignored until SetCollider(true). The elf
        /// starts 6 units above oriPos in local space, and FallDown then drops it to local y 0.
        /// </summary>
        public void InitElfItem(Camera cam, Transform oriPos, float fallTime, string word) {
            dragEvent3D = AddWidget<DragEvent3DWidget>(transform).SetDrag(cam,
                (dr) => {
                    OnDownEvent();
                }, (dr) => {
                    OnDragEvent(dr.PointerEventData);
                }, (dr) => {
                    OnUpEvent(dr.PointerEventData);
                });

            _collider.enabled = false;
            transform.SetParent(oriPos);
            transform.localPosition = Vector3.zero + Vector3.up * 6f;
            FallDown(fallTime, word);
        }

        public void FallDown(float fallTime, string word) {
            Audio.Sound.Play("z_0x4f60.seg/audio/sound/sfxcgxzni08601.ogg");
            transform.DOLocalMoveY(0f, fallTime, false).SetLink(gameObject).OnComplete(() => {
                LoadCharacter(word, ChineseEF.transform);
                // The rest scale and world position used by the spring-back in OnUpEvent are
                // captured only when the fall ends, so they record where the elf landed.
                _originScale = transform.localScale;
                _originPos = transform.position;
                ShadowObj.SetActive(true);
                SetBoolAnim("FallDown");
                ChineseCharacterUtility.Invoke(RefSObject, () => {
                    SetBoolAnim("Idle");
                }, 0.5f);
            });
        }

        private void OnDownEvent() {
            // A press counts only when the collider is enabled, the manager allows elf dragging
            // and the elf is not already on a stake.
            if (_collider.enabled && niGameManagerWidget.IsElfCanDrag() && !_isPutOver) {
                _isSelect = true;
                niGameManagerWidget.CurDragElfItem = this;
                ShadowObj.SetActive(false);
                // Layer 13 is set while the elf is held; OnUpEvent sets layer 0 again on release.
                gameObject.SetLayer(13, true);
                // Killing running tweens first stops a spring-back from fighting the scale-up to
                // clickScale, which is 1.1 times the rest scale by default.
                transform.DOKill();
                transform.DOScale(_originScale * clickScale, 0.2f).SetLink(gameObject);
                niGameManagerWidget.CancelInvokeDragTip();
                //触发箭头方法
                niGameManagerWidget.ShowArrow(index);
            }
        }

        private void OnDragEvent(PointerEventData eventData) {
        }

        private void OnUpEvent(PointerEventData eventData) {
            if (_isSelect) {
                //触发箭头方法
                niGameManagerWidget.HideArrow(index);
                _isSelect = false;
                niGameManagerWidget.CurDragElfItem = null;
                gameObject.SetLayer(0, true);
                SetBoolAnim("Idle");
            
            
            
                // On TV a release always counts as placed and the manager picks the stake;
                // elsewhere it counts only if the manager's check at the pointer position
                // succeeds.
                if (ChineseCharacterUtility.IsTV()) {
                    _isPutOver = true;
                    niGameManagerWidget.AutoPutToWood(this);
                }
                else {
                    _isPutOver = niGameManagerWidget.IsRayClickWoodPos(eventData.position, this);
                }
            
            
            
                // On a miss the elf springs back over 0.2 to its landed position and scale, then
                // reschedules the drag tip: at once for the first tip, otherwise with 5.
                if (!_isPutOver) {
                    ShadowObj.SetActive(true);
                    transform.DOKill();
                    transform.DOMove(_originPos, 0.2f).SetLink(gameObject);
                    transform.DOScale(_originScale, 0.2f).SetLink(gameObject).OnComplete(() => {
                        // The tip is not rescheduled if another elf was grabbed during the
                        // spring-back.
                        if (niGameManagerWidget.CurDragElfItem != null) {
                            return;
                        }

                        if (niGameManagerWidget.isfirstTip) {
                            niGameManagerWidget.InvokeDragTip(0f);
                        }
                        else {
                            niGameManagerWidget.InvokeDragTip(5);
                        }
                    });
                }
                else {
                    //拖拽到柳树桩上的声效
                    Audio.Sound.Play("z_0x4f60.seg/audio/sound/sfxcgxzni08602.ogg");
                }
            }
        }

        

        /// <summary>
        /// Flies the elf to 1 unit above woodPos, finds the stake's NiWoodenItem, parents the elf
        /// to the stake and settles it at local zero. It then replays the character effect and runs
        /// callback 0.83 after landing.
        /// </summary>
        public void PutToWood(Transform woodPos, TweenCallback callback = null) {
            transform.DOMove(woodPos.position + Vector3.up * 1.0f, 0.2f).SetEase(Ease.Linear).SetLink(gameObject).OnComplete(() => {
                ShadowObj.SetActive(true);
                for (int i = 0; i < niGameManagerWidget.WoodenStake.Length; i++) {
                    if (niGameManagerWidget.WoodenStake[i].transform == woodPos) {
                        // WoodenStake is 0-based but wooden items are numbered from 1, so
                        // WoodenStake[2] maps to the item with index 3. The loop does not stop at
                        // a match, so the last match wins.
                        _niWoodenItem = niGameManagerWidget.WoodenItems.FindItem((it) => it.index == (i + 1));
                    }
                }
            
            
                AppCore.Facade.SendNotification("z_0x4f60cmds_disable_show_arrow_image", _niWoodenItem.index);
                // After reparenting, the tweens run in the stake's local space: Vector3.one is
                // unit scale relative to the stake, and the InQuint ease makes the elf drop late
                // onto the stake origin.
                transform.SetParent(woodPos);
                transform.DOLocalRotate(Vector3.zero, 0.3f).SetLink(gameObject);
                transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutCubic).SetLink(gameObject);
                transform.DOLocalMove(Vector3.zero, 0.3f).SetEase(Ease.InQuint).SetLink(gameObject).OnComplete(() => {
                    // The stake's collider and the back-link are set only after landing, so
                    // SetEatTrigger does nothing before this point.
                    EatCollider = _niWoodenItem.EatCollider;
                    _niWoodenItem.niElfItem = this;
                    SetBoolAnim("FallDown");
                    LoadCharacterEffect();
                    PlayCharacterEFandAudio(ChineseEF);
                    ChineseCharacterUtility.Invoke(RefSObject, () => {
                        SetBoolAnim("Idle");
                        callback?.Invoke();
                    }, 0.83F);
                });
            });
        }

        /// <summary>
        /// Turning ChineseEF off and on makes Unity run OnDisable and OnEnable on its components,
        /// which restarts the effect even if it was already visible.
        /// </summary>
        private void LoadCharacterEffect() {
            ChineseEF.SetActive(false);
            ChineseEF.SetActive(true);
            ChineseEF.SetLayer(12, true);
        }

        /// <summary>
        /// EatCollider stays null until PutToWood finishes, and Unity's object check also skips a
        /// destroyed collider.
        /// </summary>
        public void SetEatTrigger(bool isEnable = true) {
            if (EatCollider) {
                EatCollider.enabled = isEnable;
            }
        }

        /// <summary>
        /// Moves to the next wanted fruit and shows it in the stake's think box. Past the end
        /// nothing is shown, but the index still reaches Count, which EatEvent treats as full; with
        /// a two-item list, calls move it -1, 0, 1, 2.
        /// </summary>
        public void ShowNextType() {
            _curFTypeIndex++;
            if (_curFTypeIndex < wantFruitTypeList.Count) {
                curWantFruitType = wantFruitTypeList[_curFTypeIndex];
                _niWoodenItem.ShowThinkContext(wantFruitTypeList[_curFTypeIndex]);
                _niWoodenItem.ShowThinkBox();
            }
        }

        /// <summary>
        /// One meal runs as a chain of delays: Eat at 0, reset at 1.5, Jump with the change effect
        /// at 2.3, the next piece and WaitEat at 3.6, and at 4.6 the next fruit and then either
        /// full or callback. isEat stays true for the whole 4.6.
        /// </summary>
        public void EatEvent(TweenCallback callback = null) {
            isEat = true;
            _niWoodenItem.HideThinkBox();
            SetBoolAnim("Eat");
            Audio.Sound.Play("z_0x4f60.seg/audio/sound/sfxcgxzni08603.ogg");
            EffectManager.PlayHolders("MousePos", gameObject);
            LoadCharacterEffect();
            //换汉字前的汉字名称声效
            PlayCharacterEFandAudio(ChineseEF);
            ChineseCharacterUtility.Invoke(RefSObject, () => {
                ResetAnim();
                ChineseCharacterUtility.Invoke(RefSObject, () => {
                    //喂精灵要换换的特效
                    SetBoolAnim("Jump");
                    PlayChangeEffectAudio();
                    ChineseCharacterUtility.Invoke(RefSObject, () => {
                        ChineseCharacterUtility.Invoke(RefSObject, () => {
                            Audio.Sound.Play("z_0x4f60.seg/audio/sound/sfxcgxzni08607.ogg");
                            // _curFTypeIndex still points at the fruit just eaten here, because
                            // ShowNextType advances it only 1.0 later.
                            wingsDecoration[_curFTypeIndex].SetActive(true);
                            SetBoolAnim("WaitEat");
                        }, 0.5f);
                        ChineseCharacterUtility.Invoke(RefSObject, () => {
                            isEat = false;
                            ShowNextType();
                            // The elf is full once ShowNextType has stepped past the last entry:
                            // the eat trigger is disabled, the elf idles and GameOverMethod runs,
                            // and callback is skipped.
                            if (_curFTypeIndex >= wantFruitTypeList.Count) {
                                //吃够了执行
                                SetEatTrigger(false);
                                SetBoolAnim("Idle");

                                if (!isEatShowOver) {
                                    isEatShowOver = true;
                                }
                                niGameManagerWidget.GameOverMethod();
                            }
                            else {
                                callback?.Invoke();
                            }
                        }, 1.5f);
                    }, 0.8f);
                }, 0.8f);
            }, 1.5f);
        }

        /// <summary>
        /// Ignored when the elf is already sad or wants nothing yet. After 2.5 the elf returns to
        /// WaitEat, but only if no other animation has replaced Sad in the meantime.
        /// </summary>
        public void UnWantEatEvent() {
            if (_isSad || curWantFruitType == NiFruitType.None) {
                return;
            }

            SetBoolAnim("Sad");
            //检测到失败
            ChineseCharacterUtility.Invoke(RefSObject, () => {
                if (_isSad) {
                    SetBoolAnim("WaitEat");
                }
            }, 2.5f);
        }

        /// <summary>
        /// Plays the refusal voice and, if the elf is still sad after time, asks for tips on its
        /// stake; this needs PutToWood to have set _niWoodenItem.
        /// </summary>
        public void PlayDisWantVoice(float time) {
            Audio.Voice.Play("z_0x4f60.seg/audio/voice/vxzni004.ogg");
            ChineseCharacterUtility.Invoke(RefSObject, () => {
                if (_isSad) {
                    AppCore.Facade.SendNotification("z_0x4f60cmds_show_tips", _niWoodenItem.index);
                }
            }, time);
        }


        public void PlayCharacterEFandAudio(GameObject chineseEf) {
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            chineseEf.SetActive(false);
            chineseEf.SetActive(true);
        }

        private void PlayChangeEffectAudio() {
            EffectManager.PlayHolders("27课@精灵_NOani_0", SpriteTrans);
            EffectManager.PlayHolders("翅膀", SpriteTrans);
            EffectManager.PlayHolders("装饰", SpriteTrans);
            // Random.Range with ints excludes the upper bound, so rand is 0, 1 or 2 and each of
            // the three sounds has an equal chance.
            int rand = Random.Range(0, 3);
            switch (rand) {

            case 0:
                Audio.Sound.Play("z_0x4f60.seg/audio/sound/sfxcgxzni08604.ogg");
                break;
            case 1:
                Audio.Sound.Play("z_0x4f60.seg/audio/sound/sfxcgxzni08605.ogg");
                break;
            default:
                Audio.Sound.Play("z_0x4f60.seg/audio/sound/sfxcgxzni08606.ogg");
                break;
            }
        }


        public void PlayFlyAnim() {
            SetBoolAnim("Fly");
            ShadowObj.SetActive(false);
            ChineseCharacterUtility.Invoke(RefSObject, () => {
                SetBoolAnim("Happy");
            }, 3.6f);
        }

        /// <summary>
        /// The elf idles at once, then after time its shadow is hidden and its model shrinks to
        /// nothing; the root object and its collider are left as they are.
        /// </summary>
        public void HideElf(float time) {
            SetBoolAnim("Idle");
            ChineseCharacterUtility.Invoke(RefSObject, () => {
                ShadowObj.SetActive(false);
                ShowDisappearEF();
            }, time);
        }

        private void ShowDisappearEF() {
            transform.GetChild(0).transform.DOScale(Vector3.zero, 0.3f).SetLink(gameObject);
        }


        /// <summary>
        /// Clears all nine state bools so that only the one set afterwards is active.
        /// </summary>
        public void ResetAnim() {
            _anim.SetBool("Idle", false);
            _anim.SetBool("FallDown", false);
            _anim.SetBool("WaitEat", false);
            _anim.SetBool("Eat", false);
            _anim.SetBool("Fly", false);
            _anim.SetBool("Happy", false);
            _anim.SetBool("EatEnough", false);
            _anim.SetBool("Jump", false);
            _anim.SetBool("Sad", false);
        }
        /// <summary>
        /// Clearing _isSad first means any state other than Sad ends sadness, and the delayed
        /// checks in UnWantEatEvent and PlayDisWantVoice read this flag.
        /// </summary>
        public void SetBoolAnim(string animName) {
            _isSad = false;
            ResetAnim();
            _anim.SetBool(animName, true);
            if (animName == "Sad") {
                _isSad = true;
            }
        }

        protected NiYouElfItem(Transform transform) : base(transform) {
        }

        /// <summary>
        /// Finds the named children used elsewhere; Initialize hides ShadowObj, so these must be
        /// found before it runs.
        /// </summary>
        protected override void InitFinder() {
            base.InitFinder();
            SpriteTrans = BaseView.FindObject("27课@精灵_NOani_0", transform);
            EatPos = BaseView.FindObject("MousePos", transform);
            ShadowObj = BaseView.FindObject("影子", transform);
            ChineseEF = BaseView.FindObject("特效字", transform);
        }


    }
}
