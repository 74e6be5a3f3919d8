/*
 * Controls a character standing on a grid carpet. It shows and hides the character with scale
 * tweens, turns it to face a neighbouring cell, and fires animator triggers for receiving a gift,
 * idling, hiding the box and talking. Callers fill in the public fields; the carpet's visibility
 * follows the character. The last facing is cached in _dir, so a repeated request for the same
 * direction returns early. The cache agrees with the real rotation only while every turn goes
 * through LookAtPath or SetLookAt. Show resets both the rotation and the cache to facing right.
 */
using UnityEngine;
using XPI;
using App.Main;
using DG.Tweening;
using App.Common;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x60a8
{
	public class GrandPaNinControl : BaseWidgetWithSObject
	{
        /// <summary>
        /// 当前浮想框idx
        /// </summary>
        public int frameIndex;
        public FantasyFrame frame;
        public CellItem cell;
        public CarpetItem carpet;
        /// <summary>
        /// Facing codes and the y rotation each one applies to AnimTrans: 0 is right (0), 1 is left
        /// (180), 2 is down (90) and 3 is up (270).
        /// </summary>
        private int _dir;
        protected override void Initialize()
        {
            base.Initialize();

            // The shadow is the root's second child, so the character root needs at least two
            // children.
            Shadow = GrandPa.GetChild(1);
        }

        public void Hide(bool isScale = false)
        {
            // The deactivation of the character and its carpet is shared by both paths. With
            // isScale it runs after the 0.3 s shrink; without it, it runs at once.
            var temp = new System.Action(() =>
            {
                gameObject.SetActive(false);
                if (null != carpet)
                    carpet.gameObject.SetActive(false);
            });

            if(isScale)
            {
                GrandPa.DOScale(0, 0.3f).SetLink(gameObject).OnComplete(() =>
                {
                    temp?.Invoke();
                });

                if (Shadow)
                    Shadow.DOScale(0, 0.3f).SetLink(gameObject);
            }
            else
                temp?.Invoke();

            // The success effect holders are removed right away on both paths, even while the
            // shrink is still playing.
            EffectManager.DestoryHolders("成功特效", gameObject);
        }

        public void Show()
        {
            // The facing is reset to rotation zero, and _dir is set to 0 further down, so the
            // cache matches the right-facing pose.
            AnimTrans.localEulerAngles = Vector3.zero;

            BoxRenderer.SetActive(false);

            gameObject.SetActive(true);
            // The character grows from zero to a fixed unit scale, not to a stored authored scale.
            GrandPa.transform.localScale = Vector3.zero;
            GrandPa.DOScale(1, 0.3f).SetLink(gameObject);

            if (Shadow)
                Shadow.DOScale(1, 0.3f).SetLink(gameObject);

            _dir = 0;

            if (null != carpet)
                carpet.gameObject.SetActive(true);

        }

        public void SetPos(Vector3 pos, Vector3 angle)
        {
            GrandPa.position = pos;
            GrandPa.eulerAngles = angle;
        }

        /// <summary>
        /// 左下角为 0, 0 点！
        /// 看向地毯上一个格子的朝向，3上，2下，1左，0右
        /// </summary>
        /// <param name="startCell"></param>
        /// <param name="targetCell"></param>
        public void LookAtPath(CellItem startCell, CellItem targetCell, float d = 0)
        {
            //看向上方的格子
            if (targetCell.y > startCell.y)
            {
                // Vertical difference is checked before horizontal difference. A diagonal target
                // such as (1,1) to (2,2) therefore counts as up, and a target in the same cell
                // leaves the facing unchanged.
                if (_dir == 3)
                    return;
                // A d of zero snaps the rotation; otherwise it is tweened over d seconds. _dir is
                // updated at once, even while the tween is still running.
                if (d == 0)
                {
                    AnimTrans.localEulerAngles = new Vector3(0, 270, 0);
                }
                else
                {
                    AnimTrans.DOLocalRotate(new Vector3(0, 270, 0), d).SetLink(gameObject);
                }
                _dir = 3;
            }
            //看向下方的格子
            else if (targetCell.y < startCell.y)
            {
                if (_dir == 2)
                    return;
                if (d == 0)
                {
                    AnimTrans.localEulerAngles = new Vector3(0, 90, 0);
                }
                else
                {
                    AnimTrans.DOLocalRotate(new Vector3(0, 90, 0), d).SetLink(gameObject);
                }
                _dir = 2;
            }
            //看向右方的格子
            else if (targetCell.x > startCell.x)
            {
                if (_dir == 0)
                    return;
                if (d == 0)
                {
                    AnimTrans.localEulerAngles = new Vector3(0, 0, 0);
                }
                else
                {
                    AnimTrans.DOLocalRotate(new Vector3(0, 0, 0), d).SetLink(gameObject);
                }
                _dir = 0;
            }
            //看向左方的格子
            else if (targetCell.x < startCell.x)
            {
                if (_dir == 1)
                    return;
                if (d == 0)
                {
                    AnimTrans.localEulerAngles = new Vector3(0, 180, 0);
                }
                else
                {
                    AnimTrans.DOLocalRotate(new Vector3(0, 180, 0), d).SetLink(gameObject);
                }
                _dir = 1;
            }
        }

        /// <summary>
        /// 左下角为 0, 0 点！
        /// 看向地毯上一个格子的朝向，3上，2下，1左，0右
        /// </summary>
        /// <param name="index"></param>
        /// <param name="d"></param>
        public void SetLookAt(int index, float d)
        {
            // This uses the same code-to-angle mapping as LookAtPath but always tweens. An index
            // outside 0 to 3 changes nothing, including _dir.
            if (_dir == index)
                return;
            switch (index)
            {
                case 0:
                    AnimTrans.DOLocalRotate(new Vector3(0, 0, 0), d).SetLink(gameObject);
                    _dir = 0;
                    break;
                case 1:
                    AnimTrans.DOLocalRotate(new Vector3(0, 180, 0), d).SetLink(gameObject);
                    _dir = 1;
                    break;
                case 2:
                    AnimTrans.DOLocalRotate(new Vector3(0, 90, 0), d).SetLink(gameObject);
                    _dir = 2;
                    break;
                case 3:
                    AnimTrans.DOLocalRotate(new Vector3(0, 270, 0), d).SetLink(gameObject);
                    _dir = 3;
                    break;
            }
        }

        public void PlayGetGift()
        {
            // Both the character's and the box's animators get the trigger, and the box is made
            // visible. PlayTalk and Show hide the box again.
            Anim.SetTrigger("Get");
            BoxAnim.SetTrigger("Get");
            EffectManager.ShowHolders("成功特效", gameObject);
            BoxRenderer.SetActive(true);
        }

        public void PlayIdle()
        {
            Anim.SetTrigger("Idle");
        }

        public void PlayHideBox()
        {
            Anim.SetTrigger("HideBox");
            BoxAnim.SetTrigger("HideBox");
        }

        public void PlayTalk()
        {
            Anim.SetTrigger("Talk");
            BoxRenderer.SetActive(false);
        }

        public Transform GrandPa { get; private set; }
        public Animator Anim { get; private set; }
        public Animator BoxAnim { get; private set; }
        /// <summary>
        /// 盒子
        /// </summary>
        public GameObject BoxRenderer { get; private set; }
        /// <summary>
        /// 动画朝向的节点
        /// </summary>
        public Transform AnimTrans { get; private set; }
        public Transform Shadow { get; private set; }

        #region override

        protected GrandPaNinControl(Transform transform) : base(transform)
		{

		}

		protected override void InitFinder()
		{
			base.InitFinder();

			GrandPa = transform;
			// Anim and AnimTrans come from the same child found by name, so facing turns apply to
			// the animated node rather than to the root. The root is left free for SetPos.
			Anim = BaseView.FindObject("老爷爷", transform).GetComponent<Animator>();
			BoxRenderer = BaseView.FindObject("汉字新字教学@新男孩_礼物盒_NOani_0", transform);
            // The box animator sits on the same object that BoxRenderer toggles on and off.
            BoxAnim = BoxRenderer.GetComponent<Animator>();
            AnimTrans = BaseView.FindObject("老爷爷", transform).transform;
		}

        public void FindOutside(Transform outParent)
        {
        }
        #endregion
    }
}
