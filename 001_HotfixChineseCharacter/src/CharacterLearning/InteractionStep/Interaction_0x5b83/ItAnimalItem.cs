/*
 * Drives one animal in a door-and-food interaction. It walks along a per-animal waypoint path from
 * a door, plays eating or disappointed reactions, and runs back out through the door. Initialize
 * finds the path roots, the Animator and the colliders. Init must come next: it copies the
 * waypoints chosen by animalIndex, parks the animal invisible at DoorTrans and builds the
 * character effect. ComeMethod and BackMethod both measure their waypoint path and tween along it
 * in ChangeAnimalRotatePos, using the length divided by speed as the duration. BackMethod shares a
 * counter with ItDoorControl so the door stays open until every animal passing through it is done.
 */
using App.Main;
using Babybus.Evo.Gestures;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using XPI;
using static Hotfix.ChineseCharacter.ChineseCharacterUtility;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5b83;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5b83
{
    /// <summary>
    /// 动物从门口出发沿路径移动，关门时动物位置回到门前位置
    /// </summary>
    public class ItAnimalItem : BaseWidgetWithSObject
    {
        /// <summary>
        /// Picks the voice line in EatAudioChoose and DisppointedAudioChoose: Bone or Fish play one
        /// pair of clips, and every other food type plays the other pair.
        /// </summary>
        public ItFoodType wantFoodType;
        public Transform ComePathTFs { get; private set; }
        public Transform BackPathTFS { get; private set; }
        public Transform ShowPathTFS { get; private set; }
        public Transform DoorTrans { get; set; }
        public Transform ThinkBox { get; private set; }
        public Renderer[] animRender;
        public Texture animTex;

        public GameObject DisAppearEF { get; private set; }
        private Animator _anim;
        public Transform MouthPosTF { get; set; }
        public EffectHolder EatEF { get; set; }
        public EffectHolder DontEatEF { get; set; }
        public EffectHolder RunEF { get; private set; }
        public EffectHolder HappyEF { get; private set; }
        public GameObject ChineseEF { get; private set; }
        /// <summary>
        /// Chooses which child of each path root (ComePoints, BackPoints, ShowPoints) this animal
        /// follows, so it must be set to a valid child index before Init runs.
        /// </summary>
        public int animalIndex = -1;
        private Vector3 _thinkBoxScale = Vector3.one;
        private BoxCollider[] _colliders;
        private Tween _moveTween;
        private List<Transform> _comeTFs = new List<Transform>();
        private List<Transform> _backTFs = new List<Transform>();
        private List<Transform> _showTFs = new List<Transform>();
        public float moveSpeed = 1.5f;
        public float backSpeed = 1.5f;
        public float showSpeed = 1f;
        public float animRunSpeed = 1f;
        /// <summary>
        /// Total length of the path used by the latest ComeMethod call; it is reset to zero on each
        /// call before being summed.
        /// </summary>
        private float _pathLenth;
        private float _backePathLenth;
        private ItDoorControl _doorControl;
        private ItGameControl _gameControl;
        protected override void Initialize()
        {
            base.Initialize();
            // The path roots are looked up under It_interaction, three parents above this object;
            // Init reads them, so this lookup has to succeed first.
            FindOutside(transform.parent.parent.parent);
            // Child 0 carries both the Animator and the visible model; ShowDisappearEF and SetHide
            // switch this same child off.
            _anim = transform.GetChild(0).GetComponent<Animator>();
            _colliders = transform.GetComponents<BoxCollider>();
        }

        /// <summary>
        /// 初始化脚本
        /// </summary>
        public void Init(ItGameControl control)
        {
            _gameControl = control;
            if (animTex != null)
            {
                // One material is copied from the first renderer and assigned to every renderer,
                // so a single instance carries animTex for the whole model.
                Material material = new Material(animRender[0].material);
                material.SetTexture("_MainTex", animTex);
                for (int i = 0; i < animRender.Length; i++)
                {
                    animRender[i].material = material;
                }
            }
            // Colliders start off so the animal cannot be clicked while hidden or walking; a
            // normal arrival in ComeMethod and the end of DontEatMethod turn them back on.
            SetCollider(false);
            _showTFs.AddRange(GetChildrenTransforms(ShowPathTFS.GetChild(animalIndex)));
            _comeTFs.AddRange(GetChildrenTransforms(ComePathTFs.GetChild(animalIndex)));
            // Back waypoints are copied in child order, and DoorTrans is then appended, so every
            // return path ends exactly at the door.
            for (int i = 0; i < BackPathTFS.GetChild(animalIndex).childCount; i++)
            {
                _backTFs.Add(BackPathTFS.GetChild(animalIndex).GetChild(i));
            }
            _backTFs.Add(DoorTrans);
            // The animal starts at the door with scale zero, so it stays invisible until the path
            // scale tweens grow it to each waypoint's localScale.
            transform.position = DoorTrans.position;
            transform.localScale = Vector3.zero;
            // LoadCharacterEffect places the character effect under ChineseEF; it stays inactive
            // until PlayCharacterEFandAudio shows it.
            LoadCharacterEffect("它", ChineseEF.transform);
            ChineseEF.SetActive(false);
            EatEF.Hide(); DontEatEF.Hide(); RunEF.Hide(); HappyEF.Hide();

            if (IsTV())
            {
                this.gameObject.OnClick(OnClickAnimal);
            }
        }

        private void OnClickAnimal()
        {
            _gameControl.ClickAnimal(this, this.transform.position);
        }


        /// <summary>
        /// 吃的动画
        /// </summary>
        public void EatMethod(TweenCallback callback = null)
        {
            // The eat reaction runs on a timeline. At 0 s the Eat trigger fires and the effects
            // show. At 1.1 s the voice line plays. At 2.6 s EatEF hides. At 3.0 s HappyEF hides,
            // the callback runs and the character effect turns off.
            AppCore.Facade.SendNotification("z_0x5b83cmds_think_pophide", animalIndex);
            PlayCharacterEFandAudio();
            Audio.Sound.Play("z_0x5b83.seg/audio/sound/sfxcgxzta13703.ogg", false);
            _anim.SetTrigger("Eat");
            EatEF.Show();
            HappyEF.Show();
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                EatAudioChoose();
            }, 1.1f);
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                EatEF.Hide();
                ChineseCharacterUtility.Invoke(RefSObject, () =>
                {
                    HappyEF.Hide();
                    callback?.Invoke();
                    ChineseEF.SetActive(false);
                }, 0.4f);
            }, 2.6f);
        }


        /// <summary>
        /// 不吃动画
        /// </summary>
        /// <param name="callback"></param>
        public void DontEatMethod(TweenCallback callback = null)
        {
            DontEatEF.Show();
            _anim.SetTrigger("Disappointed");
            DisppointedAudioChoose();
            // After 2.8 s the animal returns to Idle and becomes clickable again before the
            // callback runs, so the player can retry.
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                DontEatEF.Hide();

                _anim.SetTrigger("Idle");
                SetCollider(true);
                callback?.Invoke();
            }, 2.8f);
        }


        /// <summary>
        /// 点击动物显示ThinkBox
        /// </summary>
        /// <param name="time"></param>
        public void ShowThinkBox(float time = 0.2f)
        {
            // The think box is not touched here. A notification carrying animalIndex is sent, and
            // whatever handles it decides which box to show.
            AppCore.Facade.SendNotification("z_0x5b83cmds_think_popshow", animalIndex);
        }


        public void HideThinkBox(float time = 0.2f)
        {
            AppCore.Facade.SendNotification("z_0x5b83cmds_think_pophide", animalIndex);
        }

        public void SetCollider(bool isShow)
        {
            for (int i = 0; i < _colliders.Length; i++)
                _colliders[i].enabled = isShow;
        }

        /// <summary>
        /// isShow为true的情况下就是在初始化issueinfo中展示用
        /// </summary>
        /// <param name="doorControl"></param>
        public void ComeMethod(ItDoorControl doorControl, bool isShow)
        {
            _doorControl = doorControl;
            // Parenting to the door and zeroing the local position puts the animal at the door's
            // origin before the path tween moves it through world-space waypoints.
            transform.SetParent(doorControl.transform);
            transform.localPosition = Vector3.zero;
            _anim.speed = animRunSpeed;
            _anim.SetTrigger("Run");
            RunEF.Show();
            List<Transform> thisTime = _comeTFs;
            float speed = moveSpeed;
            // With isShow true, the show path and showSpeed are used instead of the come path and
            // moveSpeed.
            if (isShow)
            {
                thisTime = _showTFs;
                speed = showSpeed;
            }
            _pathLenth = 0;
            // The duration is the summed segment length divided by the speed. For example, points
            // (0,0,0), (3,0,0) and (3,4,0) give 3 + 4 = 7 units, and at moveSpeed 1.5 the walk
            // takes about 4.67 s.
            for (int i = 1; i < thisTime.Count; i++)
            {
                _pathLenth += Vector3.Distance(thisTime[i].position, thisTime[i - 1].position);
            }
            Log.Info(transform.name+ "动物路径长度:"+ (_pathLenth / speed));
            ChangeAnimalRotatePos(thisTime, _pathLenth / speed, () =>
            {
                RunEF.Hide();
                // A normal arrival idles and enables clicking. A show arrival plays Eat, returns
                // to Idle after 3.1 s, and leaves the colliders off.
                if (!isShow)
                {
                    _anim.speed = 1f;
                    _anim.SetTrigger("Idle");
                    SetCollider(true);
                }
                else
                {
                    _anim.speed = 1f;
                    _anim.SetTrigger("Eat");
                    ChineseCharacterUtility.Invoke(RefSObject, () =>
                    {
                        _anim.SetTrigger("Idle");
                    }, 3.1f);
                }
            });
        }

        /// <summary>
        /// 回去 - 关模型：动物直接设置pos到门外，然后动物打开门后回到pos
        /// </summary>
        /// <param name="callback"></param>
        public void BackMethod(TweenCallback callback)
        {
            _anim.speed = animRunSpeed;
            _anim.SetTrigger("Run");
            // The run sound is started in loop mode and is stopped explicitly in the completion
            // callback below.
            Audio.Sound.Play("z_0x5b83.seg/audio/sound/sfxcgxzta13702.ogg", true);
            RunEF.Show();
            // The counter goes up before the door opens and down just before CloseDoor, and
            // CloseDoor only acts at zero. This keeps the door open while any animal is still on
            // its way out.
            _doorControl.animalNeedOpen += 1;
            _doorControl.OpenDoor();
            Log.Info($"{transform.name}开门{_doorControl.animalNeedOpen}");
            _backePathLenth = 0;
            for (int i = 1; i < _backTFs.Count; i++)
            {
                // _backePathLenth is reset on each call, so every run measures the path once. For
                // a 6-unit path at backSpeed 1.5, each run takes 4 s.
                _backePathLenth += Vector3.Distance(_backTFs[i].position, _backTFs[i - 1].position);
            }
            ChangeAnimalRotatePos(_backTFs, _backePathLenth / backSpeed, () =>
            {
                RunEF.Hide();
                _anim.speed = 1f;
                _anim.SetTrigger("Idle");
                Audio.Sound.GetInfo("z_0x5b83.seg/audio/sound/sfxcgxzta13702.ogg")?.Stop(false, true);
                // Scale zero hides the animal at the door once it has gone through, matching the
                // state Init sets up.
                transform.localScale = Vector3.zero;
                Log.Info($"{transform.name}关门");
                _doorControl.animalNeedOpen -= 1;
                _doorControl.CloseDoor();
                callback?.Invoke();
            });
        }

        /// <summary>
        /// 改变动物的位置、旋转和缩放
        /// </summary>
        /// <param name="pathTFs"></param>
        /// <param name="oneAroundTime"></param>
        private void ChangeAnimalRotatePos(List<Transform> pathTFs, float oneAroundTime, TweenCallback callback)
        {
            // Position, rotation and scale run in parallel, and the callback is appended so it
            // fires after the longest of them. The position tween follows a Catmull-Rom curve
            // through the waypoint positions at linear ease. SetLink ties every tween to this
            // GameObject's lifetime.
            Sequence sequence = DOTween.Sequence().SetLink(gameObject);
            List<Vector3> positions = GetTransformVectors(pathTFs);
            sequence.Append(transform.DOPath(positions.ToArray(), oneAroundTime, PathType.CatmullRom).SetEase(Ease.Linear).SetLink(gameObject));
            sequence.Join(AnimalRotate(pathTFs, oneAroundTime));
            sequence.Join(AnimalScale(pathTFs, oneAroundTime));
            sequence.AppendCallback(callback);
            _moveTween = sequence;
        }

        private Sequence AnimalRotate(List<Transform> pathTFs, float oneAroundTime)
        {
            Sequence sequence = DOTween.Sequence().SetLink(gameObject);
            // Each waypoint gets an equal share of the total time regardless of segment length.
            // For example, 4 waypoints over 4 s give 1 s per rotation step, and the first step
            // turns toward the first waypoint's angles.
            for (int i = 0; i < pathTFs.Count; i++)
            {
                sequence.Append(transform.DORotate(pathTFs[i].eulerAngles, oneAroundTime / pathTFs.Count).SetEase(Ease.Linear).SetLink(gameObject));
            }
            return sequence;
        }

        private Sequence AnimalScale(List<Transform> pathTFs, float oneAroundTime)
        {
            Sequence sequence = DOTween.Sequence().SetLink(gameObject);
            for (int i = 0; i < pathTFs.Count; i++)
            {
                sequence.Append(transform.DOScale(pathTFs[i].localScale, oneAroundTime / pathTFs.Count).SetEase(Ease.Linear).SetLink(gameObject));
            }
            return sequence;
        }

        /// <summary>
        /// 重置位置
        /// </summary>
        public void ResetPos()
        {
            // Both references are checked so that resetting after the object or the door has been
            // destroyed does nothing instead of failing.
            if (DoorTrans != null && transform != null)
                transform.position = DoorTrans.position;
            if (transform != null)
            {
                transform.localScale = Vector3.zero;
                transform.localEulerAngles = Vector3.zero;
            }
        }

        /// <summary>
        /// 设置动物隐藏
        /// </summary>
        public void SetHide()
        {
            // Hides the happy effect and deactivates the model child, which also hides the
            // Animator's object.
            HappyEF.Hide();
            ShowDisappearEF();
            _anim.gameObject.SetActive(false);
        }

        /// <summary>
        /// 隐藏模型
        /// </summary>
        private void ShowDisappearEF()
        {
            transform.GetChild(0).gameObject.SetActive(false);
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
            }, 0.5f);
        }

        /// <summary>
        /// 播放特效和音效
        /// </summary>
        public void PlayCharacterEFandAudio()
        {
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            // Deactivating before activating makes an already active effect go through activation
            // again, so anything that starts on enable plays from the beginning.
            if (ChineseEF.activeInHierarchy)
            {
                ChineseEF.SetActive(false);
            }
            ChineseEF.SetActive(true);
        }

        /// <summary>
        /// 根据动物类型说相应的话
        /// </summary>
        private void EatAudioChoose()
        {
            if (wantFoodType == ItFoodType.Bone || wantFoodType == ItFoodType.Fish)
            {
                Audio.Sound.Play("z_0x5b83.seg/audio/sound/sfxcgxzta13707.ogg", false);
                return;
            }
            Audio.Sound.Play("z_0x5b83.seg/audio/sound/sfxcgxzta13704.ogg", false);
        }


        /// <summary>
        /// 根据动物类型说相应的话
        /// </summary>
        private void DisppointedAudioChoose()
        {
            if (wantFoodType == ItFoodType.Bone || wantFoodType == ItFoodType.Fish)
            {
                Audio.Sound.Play("z_0x5b83.seg/audio/sound/sfxcgxzta13708.ogg", false);
                return;
            }
            Audio.Sound.Play("z_0x5b83.seg/audio/sound/sfxcgxzta13705.ogg", false);
        }

        /// <summary>
        /// 获取transform下每个孩子的Transform
        /// </summary>
        /// <param name="tf"></param>
        /// <returns></returns>
        public List<Transform> GetChildrenTransforms(Transform tf, bool isPositive = true)
        {
            // Returns null, not an empty list, when the transform has no children. With isPositive
            // false the children are listed from last to first.
            if (tf.childCount == 0)
                return null;
            List<Transform> transforms = new List<Transform>();
            if (isPositive)
            {
                for (int i = 0; i < tf.childCount; i++)
                {
                    transforms.Add(tf.GetChild(i));
                }
            }
            else
            {
                for (int i = tf.childCount - 1; i >= 0; i--)
                {
                    transforms.Add(tf.GetChild(i));
                }
            }
            return transforms;
        }

        /// <summary>
        /// 得到每个transform中的pos集合
        /// </summary>
        /// <param name="tfList"></param>
        /// <returns></returns>
        public List<Vector3> GetTransformVectors(List<Transform> tfList)
        {
            // Returns null for an empty list; otherwise it returns the world positions in the same
            // order as the list.
            if (tfList.Count == 0)
                return null;
            List<Vector3> vectors = new List<Vector3>();
            for (int i = 0; i < tfList.Count; i++)
            {
                vectors.Add(tfList[i].position);
            }
            return vectors;
        }

        private void LoadCharacterEffect(string character, Transform pos)
        {
            // The prefab is loaded by blocking on Result, instantiated under pos, and wrapped as a
            // widget owned by this item. The character is shown red with a white outline.
            var go = GameObject.Instantiate(AppCore.Res.Load<GameObject>("_segment#interaction/prefab/charactereffect.prefab").Result, pos.transform);
            var widget = this.AddWidget<CharacterEffectWidget>(go.transform);
            widget.GetCharacterEffect(character, CharacterEffectType.少位移字);
            widget.SetFaceColor(ColorType.红色);
            widget.SetOutLineColor(Color.white);
            pos.gameObject.SetActive(false);
        }

        protected ItAnimalItem(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // RunEF sits under the model child, while HappyEF and ChineseEF are looked up from the
            // root, so they stay reachable after the model is switched off.
            RunEF = transform.GetChild(0).Find("跑出特效").GetComponent<EffectHolder>();
            HappyEF = transform.Find("开心特效").GetComponent<EffectHolder>(); 
            ChineseEF = BaseView.FindObject("橙色字", transform);
        }
        public void FindOutside(Transform outParent)
        {
            // These paths are resolved relative to the transform passed in, which Initialize
            // supplies from three levels up.
            ComePathTFs = BaseView.FindObject("It_interaction/ComePoints", outParent).transform;
            BackPathTFS = BaseView.FindObject("It_interaction/BackPoints", outParent).transform;
            ShowPathTFS = BaseView.FindObject("It_interaction/ShowPoints", outParent).transform;
        }
    }
}
