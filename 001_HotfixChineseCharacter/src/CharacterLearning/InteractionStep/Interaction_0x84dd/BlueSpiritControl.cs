/*
 * Drives one pooled character that can show either a spirit model or a cube model. The two models
 * are the first two child objects, and the character also has a box collider and a cry effect.
 * `Initialize` and `InitFinder` capture these parts and the collider's starting center and size,
 * which `ResetItem` restores before reuse. The other methods place the character, play animator
 * triggers, resize or shift the collider, and run DOTween moves whose tweens are linked to the
 * character's GameObject. `MoveToPosition` builds an arcing cubic Bezier path through
 * `DoPathBesier`, and recycles or hides the character when the path finishes.
 */
using System;
using DG;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x84dd
{
    public class BlueSpiritControl : ItemInPoolBaseWidget
    {
        public Transform SpiritUnit { get; private set; }
        public GameObject Spirit { get; private set; }
        public GameObject Cube { get; private set; }
        public Transform OriParent { get; private set; }
        public bool isCheckCollider = false;
        /// <summary>
        /// True while the cube child is active, so it follows `ChangeToCube` at once but switches
        /// back only after the delayed step in `ChangeToSpirit`.
        /// </summary>
        public bool IsCubeState
        {
            get { return Cube.activeSelf; }
        }
        public float speed = 8.5f;
        public bool canBeHit = false;
        private Animator _spiritAnim;
        private Animator _cubeAnim;
        private BoxCollider _coll;
        private Vector3 _oriColliderCenter;
        private Vector3 _oriColliderSize;
        public GameObject cryEffect;
        protected BlueSpiritControl(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            OriParent = transform.parent;
            SpiritUnit = gameObject.transform;
            // Child index 0 must be the spirit model and index 1 the cube, or both references
            // point at the wrong objects.
            Spirit = SpiritUnit.GetChild(0).gameObject;
            Cube = SpiritUnit.GetChild(1).gameObject;
            _spiritAnim = Spirit.GetComponent<Animator>();
            _cubeAnim = Cube.GetComponent<Animator>();
            Spirit.SetActive(true);
            Cube.SetActive(false);
            _coll = SpiritUnit.GetComponent<BoxCollider>();
            // These saved values are the baseline that `ResetItem`, `SetBiggerCollider` and
            // `SetColliderOffset` all build on.
            _oriColliderCenter = _coll.center;
            _oriColliderSize = _coll.size;
        }

        public override void ResetItem()
        {
            base.ResetItem();
            Spirit.SetActive(true);
            Cube.SetActive(false);
            // Passing false kills running tweens without completing them, so a pending
            // `MoveToPosition` callback never recycles an item that is already being reset.
            SpiritUnit.DOKill(false);
            SpiritUnit.SetParent(OriParent);
            SpiritUnit.position = Vector3.up * -100;
            SpiritUnit.localScale = Vector3.one;
            isCheckCollider = false;
            _coll.enabled = true;
            _coll.center = _oriColliderCenter;
            _coll.size = _oriColliderSize;
            canBeHit = false;
            _spiritAnim.speed = 1f;
            cryEffect.SetActive(false);
            ChineseCharacterUtility.ChangeLayer(SpiritUnit, 8);
        }

        public void ChangeLayer(int layer)
        {
            ChineseCharacterUtility.ChangeLayer(SpiritUnit, layer);
        }
        public void SetToPos(Vector3 p)
        {
            SpiritUnit.position = p;
            SpiritUnit.eulerAngles = new Vector3(0, 180, 0);
        }

        public void SetToPoint(Transform p)
        {
            SpiritUnit.SetParent(p);
            SpiritUnit.localPosition = Vector3.zero;
            SpiritUnit.localRotation = Quaternion.identity;
        }

        public void ShowFromZero()
        {
            // `From()` tweens from scale 0 up to the current scale over 0.3 seconds.
            SpiritUnit.DOScale(0f, 0.3f).SetLink(SpiritUnit.gameObject).From();
        }
        public void PlayRandomDance()
        {
            // The integer `Range(1,4)` picks a suffix of 1, 2 or 3. The float range picks a start
            // point between 0 and 0.75 of the clip, so several spirits do not dance in step.
            _spiritAnim.Play($"豆豆类_训练_跳舞{UnityEngine.Random.Range(1,4)}", 0, UnityEngine.Random.Range(0, 0.75f));
        }

        public void SetBiggerCollider()
        {
            // Only the z depth and z center change; x and y keep their original values.
            _coll.size = new Vector3(_oriColliderSize.x, _oriColliderSize.y, 1.5f);
            _coll.center = new Vector3(_oriColliderCenter.x, _oriColliderCenter.y, -0.6f);
        }

        public void SetColliderOffset(int dir)
        {
            // The x center moves 0.15 units per unit of `dir`, so -1 shifts it left by 0.15. Each
            // call starts again from the original center rather than adding to the last offset.
            _coll.center = new Vector3(_oriColliderCenter.x+ dir * 0.15f, _oriColliderCenter.y, _oriColliderCenter.z);
        }
        
        public void Freeze()
        {
            _spiritAnim.speed = 0f;
        }

        public void ChangeToCube()
        {
            Spirit.SetActive(false);       
            Cube.SetActive(true);
        }
        public void ChangeToSpirit()
        {
            _cubeAnim.SetTrigger("PlayBack");
            // The models swap after 0.8 seconds, so the cube's "PlayBack" animation is visible
            // before the spirit returns.
            RefSObject.Invoke(0.8f,()=>
            {
                Spirit.SetActive(true);
                Cube.SetActive(false);
            });
        }

        public void PlayIdle()
        {
            _spiritAnim.SetTrigger("Idle");
            cryEffect.SetActive(false);
        }

        public void PlayTalk()
        {
            _spiritAnim.SetTrigger("Talk");
        }

        public void PlaySadTalk()
        {
            _spiritAnim.SetTrigger("SadTalk");
            cryEffect.SetActive(true);
        }

        public void MoveToPoint(Transform p)
        {
            SpiritUnit.SetParent(p);
            Vector3[] paths = new Vector3[3];
            paths[0] = SpiritUnit.localPosition;
            paths[2] = Vector3.zero;
            // The middle point is halfway along and raised 0.8. For a local start of (2,0,0), it
            // is (1,0.8,0).
            paths[1] = paths[0] + (paths[2] - paths[0])*0.5f+Vector3.up*0.8f;
            SpiritUnit.DOLocalPath(paths,0.5f,PathType.CatmullRom,PathMode.Full3D).SetLink(SpiritUnit.gameObject);
            SpiritUnit.DOLocalRotate(Vector3.zero,0.5f).SetLink(SpiritUnit.gameObject);
            SpiritUnit.DOScale(0.4f,0.3f).SetLink(SpiritUnit.gameObject);
        }
        public void HideCollider()
        {
            _coll.enabled = false;
        }

        public void EnableCollider()
        {
            _coll.enabled = true;
        }
        public float MoveToPosition(Vector3 position, Transform parent, bool isLookAt = true, bool autoRecyce = true, float duration = 0,float scale = -1f)
        {
            float d = duration;
            // A duration of 0.1 or less is replaced by distance over `speed`. For example, 17
            // units at 8.5 gives 2 seconds, while 1 unit gives about 0.12, which the next line
            // raises to the 0.3 floor.
            if(d <= 0.1f)
                d = Vector3.Magnitude(position - SpiritUnit.position) / speed;
            d = d > 0.3f ? d : 0.3f;
            SpiritUnit.SetParent(parent);
            if (scale >= 0)
            {
                SpiritUnit.DOScale(scale, d).SetEase(Ease.Linear).SetLink(SpiritUnit.gameObject);
            }
            // The path is built in world positions, so reparenting first does not change the
            // route. Without auto recycle, only the spirit model is hidden when the move ends.
            DoPathBesier(SpiritUnit.transform, SpiritUnit.position, position, d, Vector3.up, 0.4f,0.4f,isLookAt, Ease.Linear, () =>
            {
                if (autoRecyce)
                    Recycle();
                else
                {
                    Spirit.SetActive(false);
                }
            });

            return d;
        }

        public Tween DoPathBesier(Transform trans, Vector3 startPos, Vector3 endPos, float duration, Vector3 dir, float length,float rate = 0.5f,bool isLookAt = true, Ease ease = Ease.Linear, Action onComplete = null)
        {
            // The six points form two groups for the CubicBezier path type, each a waypoint
            // followed by two control points. The first waypoint is a raised apex and the second
            // is the end. For a start of (0,0,0), an end of (4,0,0), up, length 0.4 and rate 0.4,
            // the apex is (1.6,0.4,0), and its control points are (0,0.2,0) and (1.4,0.4,0).
            Vector3[] paths = new Vector3[6];
            // The tween begins from the transform's current position, so it is moved to `startPos`
            // first.
            trans.position = startPos;
            paths[3] = endPos;
            paths[0] = startPos + (endPos-startPos)*rate+dir*length;
            paths[1] = startPos + dir*length*0.5f;
            paths[2] = paths[0] + (startPos-endPos).normalized*length*0.5f;
            paths[4] = paths[0] + (endPos-startPos).normalized*length*0.5f;
            paths[5] = paths[3] + dir*length*0.5f;
            if (isLookAt)
            {
                return trans.DOPath(paths, duration, PathType.CubicBezier,PathMode.Full3D).SetEase(ease).SetLookAt(0.01f).SetLink(trans.gameObject).OnComplete(() => { onComplete?.Invoke(); });
            }
            return trans.DOPath(paths, duration, PathType.CubicBezier, PathMode.Full3D).SetEase(ease).SetLink(trans.gameObject).OnComplete(() => { onComplete?.Invoke(); });
        }
        public void Hide()
        {
            SpiritUnit.DOScale(0f, 0.5f).SetLink(SpiritUnit.gameObject);
        }
        protected override void InitFinder()
        {
            base.InitFinder();
            SpiritUnit = transform;
            // These lookups find the parts by object name and path under this transform, whereas
            // `Initialize` uses child order.
            Spirit = BaseView.FindObject("雨水_NOani_0", transform);
            Cube = BaseView.FindObject("汉字新字教学@正方体_NOani_0", transform);
            cryEffect = BaseView.FindObject("雨水_NOani_0/Point006/Point005/ribcage/精灵哭泣特效", transform);
        }
    }
}
