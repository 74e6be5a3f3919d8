/*
 * Drives a character object through an opening sequence using animator triggers and DOTween
 * tweens. InitDida must run first: it caches three path children, hides the character at zero
 * scale, assigns the animator controller and moves the character to layer 12. The later calls
 * place, scale, move and rotate the character and fire animator triggers or the Happy bool.
 * DidaHappy stores the position that DidaBack returns to, so they are meant to be called in that
 * order. Every tween is linked to the character object, so DOTween kills it when that object is
 * destroyed.
 */
using Babybus.Evo.Caching;
using System;
using UnityEngine;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.OpenGift
{
    public class DidaControllerWidget : BaseWidget
    {
        /// <summary>
        /// dida
        /// </summary>
        public GameObject Dida { get; private set; }
        /// <summary>
        /// 动画
        /// </summary>
        public Animator DidaAnim { get; private set; }

        /// <summary>
        /// The first three children of the path root passed to InitDida; DidaMove reads their world
        /// positions.
        /// </summary>
        private Transform[] _pathTrans;
        /// <summary>
        /// Position recorded by DidaHappy before it moves the character; DidaBack tweens the Y back
        /// to this value.
        /// </summary>
        private Vector3 _didaInitPos;
        /// <summary>
        /// The scale the character had before InitDida set it to zero; DidaMove tweens back to it
        /// so the character grows into view.
        /// </summary>
        private Vector3 _originScale;

        /// <summary>
        /// 初始化dida
        /// </summary>
        public void InitDida(Transform pathTran, GameObject dida, RuntimeAnimatorController anim)
        {
            // Only children 0 to 2 are read, so the path root needs at least three children or
            // GetChild throws.
            _pathTrans = new Transform[3];
            for (int i = 0; i < _pathTrans.Length; i++)
            {
                _pathTrans[i] = pathTran.GetChild(i);
            }
            Dida = dida;
            Dida.transform.localEulerAngles = new Vector3(-25, 180, 0);
            _originScale = Dida.transform.localScale;
            Dida.transform.localScale = Vector3.zero;
            DidaAnim = Dida.GetComponent<Animator>();
            DidaAnim.runtimeAnimatorController = anim;
            Dida = dida;
            ChineseCharacterUtility.ChangeLayer(Dida.transform, 12);
        }
        /// <summary>
        /// dida移动
        /// </summary>
        public void DidaMove()
        {
            Vector3[] path = new Vector3[_pathTrans.Length];
            for (int i = 0; i < _pathTrans.Length; i++)
            {
                path[i] = _pathTrans[i].position;
            }
            if (path.Length > 0)
            {
                // Only the last path point is used: the character is placed there at once rather
                // than moved along the path.
                Dida.transform.position = path[path.Length - 1];
            }
            
            // After a 0.5 s delay the scale tweens from zero to the original scale over 0.5 s, so
            // the character is full size about one second after the call.
            ChineseCharacterUtility.Invoke(()=>
            {
                Dida.transform.DOScale(_originScale, 0.5f).SetLink(Dida);
            }, 0.5f);
        }

        public void Show(Action callback)
        {
            Dida.transform.DORotate(new Vector3(-20, -35, 0), 0.5f).SetLink(Dida);
            // The callback runs when the move finishes; the rotation runs alongside it with the
            // same 0.5 s duration.
            Dida.transform.DOMove(new Vector3(0.5f, -0.1f, -3.19f), 0.5f).OnComplete(()=> {
                callback?.Invoke();
            }).SetLink(Dida);
        }
        /// <summary>
        /// dida出飞 动画
        /// </summary>
        public void DidaFly()
        {
            DidaAnim.SetTrigger("fly");
        }

        /// <summary>
        /// dida踢步
        /// </summary>
        public void DidaKick()
        {
            DidaAnim.SetTrigger("Kick");
            // While the kick animation plays, the body rises to Y 0.1 over 0.2 s after a 0.9 s
            // delay, then 0.05 s later drops to Y -0.17 over 0.2 s.
            Dida.transform.DOMoveY(0.1f, 0.2f).SetDelay(0.9f).OnComplete(()=> {
                Dida.transform.DOMoveY(-0.17f, 0.2f).SetDelay(0.05f).SetLink(Dida);
            }).SetLink(Dida);
        }

        /// <summary>
        /// dida待机
        /// </summary>
        public void DidaIdle()
        {
            DidaAnim.SetTrigger("Idle");
        }

        /// <summary>
        /// dida说话
        /// </summary>
        public void DidaSpeak()
        {
            DidaAnim.SetTrigger("Speak");
        }

        /// <summary>
        /// dida开心
        /// </summary>
        public void DidaHappy()
        {
            DidaAnim.SetBool("Happy", true);
            _didaInitPos = Dida.transform.position;
            Dida.transform.DOMove(new Vector3(0, 0.3f, Dida.transform.position.z), 0.5f).SetEase(Ease.Linear).SetLink(Dida);
            Dida.transform.DORotate(new Vector3(0, 180, 0), 0.5f).SetEase(Ease.Linear).SetLink(Dida);
        }

        /// <summary>
        /// dida弹回 动画
        /// </summary>
        public void DidaBack()
        {
            // After the return tween, the character is hidden, Happy is cleared and Idle is
            // triggered, so the animator is back in idle before the next show.
            Dida.transform.DOMoveY(_didaInitPos.y, 0.2f).SetEase(Ease.Linear).SetLink(Dida.gameObject).OnComplete(()=> { 
                Dida.SetActive(false);
                DidaAnim.SetBool("Happy", false);
                DidaIdle();
            }).SetLink(Dida);
        }
        /// <summary>
        /// 隐藏dida
        /// </summary>
        public void Hide()
        {
            Dida.SetActive(false);
        }

		protected DidaControllerWidget(Transform transform) : base(transform)
		{
		}

		protected override void InitFinder()
		{
			base.InitFinder();
		}
	}
}
