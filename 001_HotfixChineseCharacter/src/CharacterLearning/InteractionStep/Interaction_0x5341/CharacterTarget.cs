/*
 * Runs one shootable target that takes one of two forms. With isOnHorse set, it shows a board
 * whose black object is swapped for the red one when hit. Otherwise it shows one of three randomly
 * chosen balloons, which pops into a pooled effect when hit. OnAwake stores the ArrowPoint held at
 * that moment as the board anchor, and InitTarget picks the form and points ArrowPoint at the
 * board or balloon anchor. PlayHit and Hide branch on isOnHorse the same way, and ResetItem puts
 * back what a hit shrank or hid.
 */
using System;
using UnityEngine;
using DG.Tweening;
using Cysharp.Threading.Tasks;
using App.Main;
using TMPro;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5341
{
    public class CharacterTarget : ShootTargetBase
    {
        /// <summary>
        /// Indexed in step with TargetObjs: the pool at _typeIndex supplies the effect for the
        /// balloon at that index, so it needs at least as many entries as there are balloons.
        /// </summary>
        public ItemPoolWidget[] popEffectPools;

        public GameObject RedCharacter { get; private set; }
        public GameObject BlackCharacter { get; private set; }
        public GameObject HitEffect { get; private set; }
        public GameObject BoardObj { get; private set; }
        public Transform BubbleArrowPoint { get; private set; }
        public GameObject[] TargetObjs { get; private set; }
        public TextMeshPro[] TargetCharacterArr { get; private set; }
        public TextMeshPro RedCharacterTex { get; private set; }
        public TextMeshPro BlackCharacterTex { get; private set; }


        /// <summary>
        /// Balloon chosen in InitTarget; PlayHit reuses it to pick both the balloon and its pool.
        /// </summary>
        private int _typeIndex;

        /// <summary>
        /// Only assignment site is OnAwake; InitTarget and CheckArrow use it to switch ArrowPoint
        /// back from the balloon anchor.
        /// </summary>
        private Transform _oriArrowPoint;

        protected CharacterTarget(Transform transform) : base(transform)
        {
        }

        public override void OnAwake(Transform parent)
        {
            _oriArrowPoint = ArrowPoint;
            shootType = ShootTargetType.Character;
            Target = transform;
            // Cleared here, so the board form is used only if isOnHorse is set true after OnAwake
            // and before InitTarget.
            isOnHorse = false;
            FindOutside(parent);
        }

        public override void InitTarget(Camera cam, Action<ShootTargetBase> onShow, Action<ShootTargetBase> onDown,
            Action<ShootTargetBase> onStartHide, Action<ShootTargetBase> onRecycle)
        {
            base.InitTarget(cam, onShow, onDown, onStartHide, onRecycle);
            if (isOnHorse)
            {
                RedCharacter.SetActive(false);
                BlackCharacter.SetActive(true);
                ArrowPoint = _oriArrowPoint;
            }
            else
            {
                BoardObj.SetActive(false);

                // Random.Range with int bounds excludes the maximum, so with three balloons this
                // yields 0, 1 or 2.
                _typeIndex = UnityEngine.Random.Range(0, TargetObjs.Length);

                // Exactly one balloon stays active, the one matching _typeIndex.
                for (int i = 0; i < TargetObjs.Length; i++)
                {
                    TargetObjs[i].SetActive(_typeIndex == i);
                }

                ArrowPoint = BubbleArrowPoint;
            }
        }

        public override void PlayHit()
        {
            Audio.Sound.Play("z_0x5341.seg/audio/sound/sfxcgxzshi03105.ogg", false);
            if (isOnHorse)
            {
                // Interaction is switched off at once; the visual change is scheduled through
                // ChineseCharacterUtility.Invoke with 0.1f.
                SetInteractable(false);
                ChineseCharacterUtility.Invoke(RefSObject, () =>
                {
                    RedCharacter.SetActive(true);
                    BlackCharacter.SetActive(false);
                    HitEffect.transform.SetParent(ArrowPoint);
                    HitEffect.transform.SetParent(OriParent);
                    EffectHolder eff = HitEffect.GetComponent<EffectHolder>();
                    HitEffect.SetActive(true);
                    eff.Show();
                    AppCore.Facade.SendNotification("interactionstepcmds_play_interaction_character");
                    // Tips Target by -90 on X over 0.5; being blendable, it adds to other rotation
                    // tweens on Target instead of replacing them.
                    Target.DOBlendableLocalRotateBy(new Vector3(-90, 0, 0), 0.5f).SetEase(Ease.OutSine).SetLink(Target.gameObject);
                    // Shrinks the arrow anchor to zero and deactivates it; ResetItem restores both
                    // scale and active state.
                    ArrowPoint.DOScale(Vector3.zero, 0.4f).OnComplete(() => { ArrowPoint.gameObject.SetActive(false); }).SetLink(ArrowPoint.gameObject);
                }, 0.1f);
            }
            else
            {
                SetInteractable(false);
                ChineseCharacterUtility.Invoke(RefSObject, () =>
                {
                    // Takes an effect from the pool at the balloon's index and lays it over that
                    // balloon's position and rotation.
                    ItemInPoolBaseWidget popEffect = popEffectPools[_typeIndex].GetItem();
                    popEffect.gameObject.SetActive(true);
                    popEffect.transform.position = TargetObjs[_typeIndex].transform.position;
                    popEffect.transform.eulerAngles =
                        TargetObjs[_typeIndex].transform.eulerAngles;
                    // The balloon's second child marks where the effect's first child is placed
                    // after being enlarged to 1.18.
                    Transform frontBalloon = TargetObjs[_typeIndex].transform.GetChild(1);
                    EffectManager.ShowHolders(popEffect.gameObject.name, popEffect.gameObject);
                    Transform target = popEffect.transform.GetChild(0);
                    target.localScale = Vector3.one * 1.18f;
                    target.position = frontBalloon.position;
                    EffectManager.ShowHolders(popEffect.gameObject.name, popEffect.gameObject);
                    // The effect's holders are hidden again through a second Invoke with 1f.
                    ChineseCharacterUtility.Invoke(RefSObject, 1f,
                        () =>
                        {
                            EffectManager.HideHolders(popEffect.gameObject.name,
                                popEffect.gameObject);
                        });
                    // The balloon form's Hide collapses and recycles this target at once, while
                    // the pooled effect goes on independently.
                    Hide();
                    AppCore.Facade.SendNotification("interactionstepcmds_play_interaction_character");
                }, 0.1f);
            }
        }

        /// <summary>
        /// The horse form uses the base hide; the balloon form hides with no tween.
        /// </summary>
        public override void Hide(bool isSnap = false)
        {
            if (isOnHorse)
            {
                base.Hide(isSnap);
            }
            else
            {
                SetInteractable(false);

                if (isSnap)
                {
                    // Snap only flattens Y to 0 and skips the start-hide and recycle callbacks and
                    // Recycle.
                    Target.localScale = new Vector3(1, 0, 1);
                }
                else
                {
                    // Order within the same call: start-hide callback, scale to zero, recycle
                    // callback, then Recycle.
                    _onStartHide?.Invoke(this);

                    Target.localScale = Vector3.zero;
                    _onRecycle?.Invoke(this);
                    Recycle();
                }
            }
        }

        public override void ResetItem()
        {
            base.ResetItem();
            HitEffect.SetActive(false);

            for (int i = 0; i < TargetObjs.Length; i++)
            {
                TargetObjs[i].SetActive(false);
            }

            // Re-shown because InitTarget hides the board for the balloon form.
            BoardObj.SetActive(true);

            // Undoes PlayHit's shrink and deactivation on whichever anchor ArrowPoint refers to at
            // the time.
            ArrowPoint.localScale = Vector3.one;
            ArrowPoint.gameObject.SetActive(true);
        }

        /// <summary>
        /// Moves ArrowPoint to the first anchor that has any child, trying the board anchor before
        /// the balloon anchor, and raises start-hide; if neither has a child, nothing changes.
        /// </summary>
        public void CheckArrow()
        {
            if (_oriArrowPoint != null && _oriArrowPoint.transform.childCount > 0)
            {
                ArrowPoint = _oriArrowPoint;
                _onStartHide?.Invoke(this);
            }
            else if (BubbleArrowPoint.childCount > 0)
            {
                ArrowPoint = BubbleArrowPoint;
                _onStartHide?.Invoke(this);
            }
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // All paths here are resolved under this target's own transform.
            RedCharacter = BaseView.FindObject("汉字新字教学@十字靶子_NOani_0/十字靶红", transform);
            BlackCharacter =
                BaseView.FindObject("汉字新字教学@十字靶子_NOani_0/十字靶黑", transform);
            HitEffect =
                BaseView.FindObject("汉字新字教学@十字靶子_NOani_0/十字靶黑/射中靶子特效", transform);
            BoardObj = BaseView.FindObject("汉字新字教学@十字靶子_NOani_0", transform);
            BubbleArrowPoint = BaseView.FindObject("气球箭点", transform).transform;
            Target = transform;
            Anim = BaseView.FindObject("汉字新字教学@十字靶子_NOani_0", transform).GetComponent<Animator>();
            Coll = gameObject.GetComponent<Collider>();
            ArrowPoint = BaseView
                .FindObject("汉字新字教学@十字靶子_NOani_0/十字靶子01/十字靶子02/十字靶子03/箭点", transform).transform;
            // Always three balloons; TargetCharacterArr below keeps the same order, so
            // TargetCharacterArr[i] is the text on TargetObjs[i], and each balloon must have a
            // Word child with a TextMeshPro.
            TargetObjs = new GameObject[3];
            TargetObjs[0] = BaseView
                .FindObject("新汉字-新字教学-道具-汉字十-红气球", transform);
            TargetObjs[1] = BaseView
                .FindObject("新汉字-新字教学-道具-汉字十-蓝气球", transform);
            TargetObjs[2] = BaseView
                .FindObject("新汉字-新字教学-道具-汉字十-黄气球", transform);
            TargetCharacterArr = new TextMeshPro[]
            {
                BaseView.FindObject("Word", TargetObjs[0].transform).GetComponent<TextMeshPro>(),
                BaseView.FindObject("Word", TargetObjs[1].transform).GetComponent<TextMeshPro>(),
                BaseView.FindObject("Word", TargetObjs[2].transform).GetComponent<TextMeshPro>()
            }; 
            // Text components on the red and black board objects, each found under a Word child.
            RedCharacterTex = BaseView.FindObject("Word", RedCharacter.transform).GetComponent<TextMeshPro>();
            BlackCharacterTex = BaseView.FindObject("Word", BlackCharacter.transform).GetComponent<TextMeshPro>();
        }
        
        public void FindOutside(Transform outParent)
        {
            // Resolved under a caller-supplied root; when that root is the widget's, the path goes
            // through the same Shoot object the widget exposes. HitEffect is re-parented here
            // during a hit.
            OriParent = BaseView.FindObject("Shoot/十字靶子池", outParent).transform;
        }
    }
}
