/*
 * Runs one character-learning interaction step. The block sets the prefab, page texture, audio and
 * page item layout. It builds a widget over the scene objects and a ProtectSpriteEggControl
 * attached under GameManage, then enables the prop camera and plays a voice line before starting
 * that control. When the control calls back, the block shows a finish effect, moves the camera,
 * hides everything and calls Finish two seconds later. MudMonster is a pooled item that grows in,
 * walks toward a target and jumps the last stretch, reporting through callbacks. Tapping it while
 * it walks either breaks its shield or defeats it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using static Hotfix.AppCore;
using UnityEngine;
using DG.Tweening;
using XPI;
using Hotfix.ChineseCharacter;
using ILRuntime.Redstone;
using Babybus.Evo.Gestures;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x571f
{
    /// <summary>
    /// 0x571f_泥土怪
    /// </summary>
    public class Interaction_0x571f_Block : InteractionBaseBlock
    {
        /// <summary>
        /// Created in InitWidget; StartTalk gives it the completion callback, and LoadTexture gives
        /// it the egg textures.
        /// </summary>
        public ProtectSpriteEggControl interactionControl;  

        protected Interaction_0x571f_Widget _interactionWidget;

        public const string NAME = "Interaction_0x571f_Block";

        public Interaction_0x571f_Block(string mediatorName)
            : base(mediatorName) { }

        public Interaction_0x571f_Block(string mediatorName, BaseView view)
            : base(mediatorName, view) { }

        /// <summary>
        /// 配置交互信息
        /// </summary>
        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x571f.seg/prefab/interaction_0x571f.prefab";
            _bookPageTexturePath = "z_0x571f.seg/texture/bookpage.png";
        }

        /// <summary>
        /// 初始化Widget
        /// </summary>
        protected override void InitWidget()
        {
            base.InitWidget();

            // Created first because the control is attached to this widget's GameManage transform
            // and is given its PageItems transform.
            _interactionWidget = AddWidget<Interaction_0x571f_Widget>(_interactionTrans);
            interactionControl = AddWidget<ProtectSpriteEggControl>(_interactionWidget.GameManage.transform);
            interactionControl.FindOutside(_interactionWidget.PageItems.transform);
            interactionControl.InitWidget();

            // LoadTexture is async void and not awaited, so InitWidget returns before the textures
            // arrive; if either load fails, SetEggTex is never called.
            LoadTexture();
            LoadCharacterEffect(_character);
        }

        /// <summary>
        /// 初始化book页内容
        /// </summary>
        protected override void InitPageItem()
        {
            base.InitPageItem();
            // Sends the index-keyed show/hide settings together with the page items root they
            // apply to.
            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x571f().pageItemInfoDic, _interactionWidget.PageItems);
        }

        /// <summary>
        /// 获取音效XPI
        /// </summary>
        protected override void GetAudioReady()
        {
            _audioType = typeof(R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x571f.z_0x571f_seg.audio);
            base.GetAudioReady();
        }

        /// <summary>
        /// 初始化交互内容
        /// </summary>
        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Assigned after the base call so this value is the one in place once initialisation
            // ends.
            _isNeedInteractionCharacter = false;
        }

        /// <summary>
        /// 交互开始
        /// </summary>
        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification("scenecameracmds_enable_prop_camera");
            // The talk runs as a coroutine so the voice wait does not block StartInteraction.
            RefSObject.StartCor(StartTalk());
        }

        /// <summary>
        /// 完成交互步骤
        /// </summary>
        public override void Finish()
        {
            base.Finish();
        }

        /// <summary>
        /// 强制完成交互步骤
        /// </summary>
        public override void ForceFinish()
        {
            base.ForceFinish();
        }

        /// <summary>
        /// 通用完成交互步骤
        /// </summary>
        protected override void CommonFinish()
        {
            base.CommonFinish();
        }

        private IEnumerator StartTalk()
        {
            // The callback is registered before the guide is shown, so completion always leads to
            // EndTalk.
            interactionControl.Init(()=>{
                RefSObject.StartCor(EndTalk());
            });

            interactionControl.ShowGuideMudMonster();

            // Waits for the clip length plus 0.3 s; a 2.5 s clip gives 2.8 s before the control
            // starts.
            yield return Coro.Wait(Audio.Voice.Play("z_0x571f.seg/audio/voice/vxztu001.ogg").Length  + 0.3f);
            interactionControl.StartInteraction();

            yield break;
        }

        private IEnumerator EndTalk()
        {
            Facade.SendNotification("characterlearningcmds_show_finish_effect");
            // The 0.3 s camera move and HideAll start together; the 2 s wait covers both before
            // Finish.
            Facade.SendNotification("scenecameracmds_move_to_point", _interactionWidget.CameraPoint.transform, 0.3f);
            interactionControl.HideAll();
            yield return Coro.Wait(2f);
            Finish();
            yield break;
        }

        private async void LoadTexture()
        {
            // The textures load one after the other with the block's Token, and any null result
            // stops before SetEggTex.
            var greenRes = await AppCore.Res.LoadAsync<Texture>("z_0x571f.seg/texture/green.jpg", Token);
            if (greenRes == null || greenRes.Result == null) return;
            Texture greenTexture = greenRes.Result;
            var purpleRes = await AppCore.Res.LoadAsync<Texture>("z_0x571f.seg/texture/purple.jpg", Token);
            if (purpleRes == null || purpleRes.Result == null) return;
            Texture purpleTexture = purpleRes.Result;
            interactionControl.SetEggTex(greenTexture, purpleTexture);
        }

        private void LoadCharacterEffect(string character)
        {
            // The holder is made active while the effect is built and styled, then switched off
            // again at the end.
            _interactionWidget.CharacterEffect.SetActive(true);
            // Loaded synchronously through Result and parented under the CharacterEffect holder.
            GameObject loadEffect = Object.Instantiate(AppCore.Res.Load<GameObject>("_segment#interaction/prefab/charactereffect.prefab").Result, _interactionWidget.CharacterEffect.transform);
            CharacterEffectWidget charactereffect = AddWidget<CharacterEffectWidget>(loadEffect.transform);
            charactereffect.GetCharacterEffect(character, CharacterEffectType.少位移字);
            charactereffect.SetFaceColor(Color.white);
            // Outline colour given as 0–1 RGB components, fully opaque.
            charactereffect.SetOutLineColor(new Color(0.78431374f, 0.4392157f, 0.03137255f, 1));
            _interactionWidget.CharacterEffect.SetActive(false);
        }
    }

    public class Interaction_0x571f_Widget : InteractionBaseWidget
    {
        public const string AB = null;

        public GameObject CameraPoint { get; private set; }
        public GameObject GameManage { get; private set; }
        public GameObject CharacterEffect { get; private set; }

        protected Interaction_0x571f_Widget(Transform transform)
            : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Paths are relative to the widget's transform; CharacterEffect sits under GameManage.
            CameraPoint = BaseView.FindObject("CameraPoint", transform);
            GameManage = BaseView.FindObject("GameManage", transform);
            CharacterEffect = BaseView.FindObject("GameManage/CharacterEffect", transform);
        }
    }

    /// <summary>
    /// 泥土怪
    /// </summary>
    public class MudMonster : ItemInPoolBaseWidget
    {
        public Transform Monster { get; private set; }
        public Animator Anim { get; private set; }
        public GameObject ShieldEffect { get; private set; }
        public GameObject ShieldDestroyEffect { get; private set; }
        public GameObject DisapearEffect { get; private set; }
        public GameObject CharacterEffect { get; private set; }
        public GameObject MoveEffect { get; private set; }

        /// <summary>
        /// While true, a tap during the walk only removes the shield; the next such tap defeats the
        /// monster.
        /// </summary>
        public bool isGetShield;

        /// <summary>
        /// True only during the straight walk, which is the only time OnClick acts.
        /// </summary>
        public bool isMoving;

        public SpriteEgg targetEgg;

        /// <summary>
        /// The walk stops this far short of the end point and the jump covers the rest.
        /// </summary>
        public float jumpDistance = 1.45f;

        private Vector3 _moveEndPos;
        private Vector3 _endPos;
        private float _duration;

        private Action<MudMonster> _checkJumpToEgg;
        private Action<MudMonster> _onJumpToEgg;
        private Action<MudMonster> _onDestroy;
        private Action<MudMonster> _onDown;
        private Tween _moveTween;
        private Collider _coll;

        /// <summary>
        /// Kept so OnClick can stop MoveAndJumpToEgg; set to null once the coroutine finishes its
        /// body.
        /// </summary>
        private ILRSCoroutine.CoroutineID _jumpToEggID;

        public bool isInteractable;

        protected MudMonster(Transform transform)
            : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            Monster = transform;
            Anim = BaseView.FindObject("汉字新字教学@泥土怪_NOani_0", transform).GetComponent<Animator>();
            ShieldEffect = BaseView.FindObject("保护罩效果", transform);
            ShieldDestroyEffect = BaseView.FindObject("保护罩消失效果", transform);
            DisapearEffect = BaseView.FindObject("泥土怪消失效果", transform);
            MoveEffect = BaseView.FindObject("汉字新字教学@泥土怪_NOani_0/土精灵移动效果", transform);
            // Found two levels above the monster, so this depends on the pooled item's parent
            // hierarchy.
            CharacterEffect = BaseView.FindObject("CharacterEffect", transform.parent.parent);
        }

        public void FindOutside(Transform outParent)
        {

        }

        private bool _isInit;

        public void InitMudMonster(bool isGetShield, Vector3 startPos, Vector3 endPos, float d, bool isInteractable, Action<MudMonster> checkJumpToEgg, Action<MudMonster> onJumpToMud, Action<MudMonster> onDestroy, Action<MudMonster> onDown)
        {
            this.isInteractable = isInteractable;
            this.isGetShield = isGetShield;
            // Kills tweens left from a previous use of this pooled item before it is placed again.
            Monster.DOKill();
            Monster.position = startPos;
            _endPos = endPos;
            Vector3 dir = (_endPos - startPos);
            // Start (0,0,0) and end (0,0,5) give a walk end of (0,0,3.55). If the points are
            // closer than jumpDistance, the walk target lies behind the start.
            _moveEndPos = startPos + dir.normalized * (dir.magnitude - jumpDistance);
            _duration = d;
            Monster.LookAt(_endPos, Vector3.up);
            // Kept invisible until StartMove grows it.
            Monster.localScale = Vector3.zero;
            _checkJumpToEgg = checkJumpToEgg;
            // The onJumpToMud argument is stored as the jump-to-egg callback.
            _onJumpToEgg = onJumpToMud;
            _onDestroy = onDestroy;
            _onDown = onDown;
            if (isGetShield)
            {
                App.Main.EffectManager.ShowHolders(ShieldEffect.name, ShieldEffect);
            }
            _coll = Monster.GetComponent<Collider>();
            // Reinitialising a pooled item does not add a second click handler.
            if (_isInit) return;
            _isInit = true;
            gameObject.OnClick(OnClick);
        }

        public void StartMove()
        {
            _jumpToEggID = RefSObject.StartCor(MoveAndJumpToEgg());
        }

        private IEnumerator MoveAndJumpToEgg()
        {
            App.Main.EffectManager.ShowHolders(MoveEffect.name, MoveEffect);
            isMoving = false;
            // Taps are ignored during the 0.3 s grow-in.
            _coll.enabled = false;
            // Starts flat and scales to full size over the same 0.3 s that the next line waits.
            Monster.localScale = new Vector3(1, 0, 1);
            Monster.DOScale(1, 0.3f).SetEase(Ease.Linear).SetLink(Monster.gameObject);
            yield return Coro.Wait(0.3f);
            Anim.SetTrigger("Move");
            // For a _duration of 4, the walk takes 4 s and the jump 2 s. The egg check runs 0.15 s
            // into the jump, and the jump callback runs 0.5 s after that.
            _moveTween = Monster.DOMove(_moveEndPos, _duration).SetEase(Ease.Linear).SetLink(Monster.gameObject).OnComplete(() =>
            {
                isMoving = false;
                _coll.enabled = false;
                App.Main.EffectManager.HideHolders(MoveEffect.name, MoveEffect);
                Anim.SetTrigger("Jump");
                Monster.DOMove(_endPos, _duration * 0.5f).SetEase(Ease.Linear).SetLink(Monster.gameObject);
                Audio.Sound.Play("z_0x571f.seg/audio/sound/sfxcgxztu04706.ogg");
                RefSObject.Invoke(0.15f, () =>
                {
                    // Called without a null check, so InitMudMonster must be given a non-null
                    // checkJumpToEgg.
                    _checkJumpToEgg(this);
                    RefSObject.Invoke(0.5f, () =>
                    {
                        _onJumpToEgg?.Invoke(this);
                    });
                });
            });
            // Runs right after the walk tween is created, not after it ends, so the monster is
            // tappable for the whole walk.
            isMoving = true;
            _coll.enabled = true;
            _jumpToEggID = null;
        }

        public override void ResetItem()
        {
            base.ResetItem();
            // Resets position relative to the pool parent for reuse.
            Monster.localPosition = Vector3.zero;
            isMoving = false;
            _coll.enabled = false;
            // Reshows the model that a defeat hides.
            Anim.gameObject.SetActive(true);
            App.Main.EffectManager.HideHolders(DisapearEffect.name, DisapearEffect);
            App.Main.EffectManager.HideHolders(ShieldEffect.name, ShieldEffect);
            App.Main.EffectManager.HideHolders(ShieldDestroyEffect.name, ShieldDestroyEffect);
            App.Main.EffectManager.HideHolders(MoveEffect.name, MoveEffect);
            targetEgg = null;
        }

        public void OnClick()
        {
            // Also cleared after a defeat, so further taps do nothing.
            if (!isInteractable) return;
            if (isMoving)
            {
                if (isGetShield)
                {
                    isGetShield = false;
                    App.Main.EffectManager.HideHolders(ShieldEffect.name, ShieldEffect);
                    App.Main.EffectManager.ShowHolders(ShieldDestroyEffect.name, ShieldDestroyEffect);
                    Audio.Sound.Play("z_0x571f.seg/audio/sound/sfxcgxztu04702.ogg");
                }
                else
                {
                    // Reported before the walk is stopped, while the monster is still at its tap
                    // position.
                    _onDown?.Invoke(this);

                    isMoving = false;
                    _coll.enabled = false;

                    if (_jumpToEggID != null)
                        ChineseCharacterUtility.RemoveCor(_jumpToEggID);
                    // Killing the walk tween also stops its OnComplete, so the jump and egg
                    // callbacks never run.
                    Monster.DOKill();
                    Anim.SetTrigger("GetAttacked");

                    CharacterEffect.SetActive(false);
                    // The effect is switched off, moved 0.4 units above the monster and switched
                    // on again at the new spot.
                    CharacterEffect.transform.position = Monster.position + Vector3.up * 0.4f;
                    CharacterEffect.SetActive(true);
                    Facade.SendNotification("interactionstepcmds_play_interaction_character");
                    // After 0.25 s, a sound plays, the disappear effect shows and the model hides;
                    // onDestroy follows 1 s later.
                    RefSObject.Invoke(() =>
                    {   
                        // Random.Range with ints excludes the upper bound, so the suffix is 3 or
                        // 4.
                        Audio.Sound.Play($"z_0x571f.seg/audio/sound/sfxcgxztu0470{UnityEngine.Random.Range(3, 5)}.ogg");
                        App.Main.EffectManager.ShowHolders(DisapearEffect.name, DisapearEffect);
                        Anim.gameObject.SetActive(false);
                        RefSObject.Invoke(1, () =>
                        {
                            _onDestroy?.Invoke(this);
                        });
                    }, 0.25f);
                    isInteractable = false;
                }
            }
        }

        public void PauseMove()
        {
            // Only the straight walk is paused; the jump tween is not stored.
            _moveTween.Pause();
        }

        public void UnpauseMove()
        {
            // Resumes the paused walk forward from where it stopped.
            _moveTween.PlayForward();
        }
    }
}
