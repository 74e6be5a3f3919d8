/*
 * Controls the sprite character in step 0x5b50. It handles animator triggers and layer weight, a
 * curved jump, several effect objects, and the search for fish in the widget's _fishList. A fish
 * is found in two ways: a trigger callback that reports fish the sprite touches while its collider
 * is enabled, and a downward raycast that returns the fish directly below. InitFinder has to run
 * before SetData, because SetData builds the character effect under CharacterEffect. SetData then
 * sets FollowPoint, which InitSprite uses to compute the follow offset.
 */
using DG.Tweening;
using UnityEngine;
using static XPI.Aud;
using System;
using UnityEngine.UI;
using ILRuntime.Redstone;


namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5b50
{
    public class LeSpriteForZiControl : BaseWidgetWithSObject
    {
        public bool isFollow;
        Ray _checkRay;
        RaycastHit[] _hits;
        FishZiControl _downFish;
        Action<FishZiControl> _onGetFish;
        Vector3 _followOffset;
        Interaction_0x5b50_Widget _widget;

        public Transform Sprite { get; private set; }
        public Animator Anim { get; private set; }
        public Transform FollowPoint { get; set; }
        public Transform FishPoint { get; private set; }
        public GameObject Body { get; private set; }
        public GameObject Fish { get; private set; }
        public GameObject Hook { get; private set; }
        public Collider Coll { get; private set; }
        public GameObject CharacterEffect { get; private set; }
        public GameObject DisappearEffect { get; private set; }
        public GameObject GetFishEffect { get; private set; }
        public GameObject ChangeEffect { get; private set; }

        /// <summary>
        /// Takes the follow point and disappear effect from the widget and builds the character
        /// effect for word. It returns this so calls can be chained.
        /// </summary>
        public LeSpriteForZiControl SetData(Interaction_0x5b50_Widget widget, string word)
        {
            _widget = widget;
            FollowPoint = widget.FollowPoint.transform;
            DisappearEffect = widget.DisappearEffect;
            LoadCharacter(word, CharacterEffect.transform);
            return this;
        }
        /// <summary>
        /// The parent is active while the effect is built and switched off at the end, so the
        /// effect stays hidden until ShowCharacterEffect turns it on. The prefab load reads .Result
        /// at once, so the load completes synchronously. The face and outline colours are parsed
        /// from HTML hex strings.
        /// </summary>
        void LoadCharacter(string name, Transform parent)
        {
            parent.gameObject.SetActive(true);
            AppCore.Facade.SendNotification("scenecameracmds_enable_prop_camera");
            var poster = AppCore.Res.Load<GameObject>("_segment#interaction/prefab/charactereffect.prefab");
            GameObject effect = GameObject.Instantiate(poster.Result, parent);
            CharacterEffectWidget characterEffect = AddWidget<CharacterEffectWidget>(effect.transform);
            characterEffect.GetCharacterEffect(name, CharacterEffectType.叠字);
            Color faceColor = Color.white;
            Color lineColor = Color.white;
            ColorUtility.TryParseHtmlString("#740CB0", out faceColor);
            ColorUtility.TryParseHtmlString("#FFFFFF", out lineColor);
            characterEffect.SetFaceColor(faceColor);
            characterEffect.SetOutLineColor(lineColor);
            parent.gameObject.SetActive(false);
        }

        protected override void Initialize()
        {
            base.Initialize();
            gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);
        }

        public void InitSprite(Action<FishZiControl> onGetFish)
        {
            // Stores the distance from the sprite to FollowPoint at this moment. FollowPoint must
            // already be set, normally by SetData.
            _followOffset = FollowPoint.position - Sprite.position;
            _onGetFish = onGetFish;
        }
        public void JumpToPoint(Vector3 p)
        {
            PlayJump();
            Vector3[] path = new Vector3[3];
            path[0] = Sprite.position;
            path[2] = p;
            // The control point sits halfway between start and target, raised 1.5 units. For
            // example, a jump from (0,0,0) to (2,0,0) passes through (1,1.5,0).
            path[1] = path[0] + (path[2] - path[0]) * 0.5f + Vector3.up * 1.5f;
            Sprite.DOPath(path, 0.5f, PathType.CatmullRom, PathMode.Full3D).SetEase(Ease.Linear).SetLink(Sprite.gameObject);
            // The Fall trigger fires 0.2 s into the 0.5 s path, while the sprite is still moving.
            ChineseCharacterUtility.Invoke(RefSObject, 0.2f, () => { PlayFall(); });
        }
        public void SetParent(Transform p)
        {
            Sprite.SetParent(p);
        }
        public void ShowCharacterShape()
        {
            Body.SetActive(true);
            Fish.SetActive(true);
            Hook.SetActive(false);
        }
        public void ShowChangeEffect()
        {
            ChangeEffect.SetActive(true);
            Audio.Sound.Play("z_0x5b50.seg/audio/sound/sfxcgxzzi13205.ogg", false);
        }
        public void ShowCharacterEffect()
        {
            // Turning the effect off and on again restarts it, and its local position is reset to
            // the anchor each time.
            CharacterEffect.SetActive(false);
            CharacterEffect.transform.localPosition = Vector3.zero;
            CharacterEffect.SetActive(true);
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
        }
        public void ShowGetFishEffect()
        {
            // Deactivated and reactivated so the effect replays even if it is already showing.
            GetFishEffect.SetActive(false);
            GetFishEffect.SetActive(true);
        }

        public void StartCheckNearFish()
        {
            Coll.enabled = true;
        }
        public void StopCheckNearFish()
        {
            Coll.enabled = false;
        }

        /// <summary>
        /// Does nothing while Coll is disabled. Otherwise _onGetFish runs for each listed fish
        /// whose transform is the one entered and that is not jumping. InitSprite must have set the
        /// callback first.
        /// </summary>
        void OnTriggerEnter(object obj)
        {
            Collider c = obj as Collider;
            if (Coll.enabled)
            {
                foreach (FishZiControl item in _widget._fishList)
                {
                    if (item.transform == c.transform && item != null && !item.isJumping)
                    {
                        _onGetFish(item);
                    }
                }
            }
        }

        public FishZiControl CheckFishDown()
        {
            // Casts 20 units straight down from the sprite. RaycastAll returns hits in no
            // guaranteed order, so the first listed fish found among them is returned, or null if
            // none is hit.
            _checkRay = new Ray(Sprite.position, Vector3.down);
            _hits = Physics.RaycastAll(_checkRay, 20);
            _downFish = null;
            for (int i = 0; i < _hits.Length; i++)
            {
                foreach (var item in _widget._fishList)
                {
                    if (item.transform == _hits[i].transform)
                    {
                        _downFish = item;
                        if (_downFish != null) return _downFish;
                    }
                }
            }
            return _downFish;
        }

        public void PlayHookIdle()
        {
            // Blends animator layer 1 out to 0 over 0.15 s, and PlayHookTalk below blends it in to
            // 1. The tween is tied to this object's lifetime.
            DOTween.To(() => Anim.GetLayerWeight(1), x => Anim.SetLayerWeight(1, x), 0, 0.15f).SetLink(gameObject);
        }
        public void PlayHookTalk()
        {
            DOTween.To(() => Anim.GetLayerWeight(1), x => Anim.SetLayerWeight(1, x), 1, 0.15f).SetLink(gameObject);
        }
        public void Hide()
        {
            // The animator object is switched off and the disappear effect from SetData is shown
            // in its place.
            ChangeEffect.SetActive(false);
            Anim.gameObject.SetActive(false);
            DisappearEffect.SetActive(true);
        }
        public void PlayIdle()
        {
            Anim.SetTrigger("Idle");
        }
        public void PlayTalk()
        {
            Anim.SetTrigger("Talk");
        }
        public void PlayJump()
        {
            Anim.SetTrigger("Jump");
        }
        public void PlayFall()
        {
            Anim.SetTrigger("Fall");
        }

        protected LeSpriteForZiControl(Transform transform) : base(transform) { }
        protected override void InitFinder()
        {
            base.InitFinder();
            Sprite = transform;
            Anim = BaseView.FindObject("汉字新字教学@了精灵_NOani_0", transform).GetComponent<Animator>();
            FishPoint = BaseView.FindObject("汉字新字教学@了精灵_NOani_0/了精灵_1/了精灵_2/了精灵_3/了精灵_13/鱼点", transform).transform;
            Body = BaseView.FindObject("汉字新字教学@了精灵_NOani_0/下半身", transform);
            Fish = BaseView.FindObject("汉字新字教学@了精灵_NOani_0/了精灵_1/了精灵_2/了精灵_3/了精灵_13/汉字新字教学@鱼_NOani_0 (1)", transform);
            Hook = BaseView.FindObject("汉字新字教学@了精灵_NOani_0/鱼钩", transform);
            // The collider is on the root object and starts in whatever state the prefab gives it.
            // StartCheckNearFish and StopCheckNearFish toggle it.
            Coll = gameObject.GetComponent<Collider>();
            CharacterEffect = BaseView.FindObject("字特效点/字特效", transform);
            GetFishEffect = BaseView.FindObject("鱼出现", transform);
            ChangeEffect = BaseView.FindObject("乛精灵变身", transform);
        }
    }
}
