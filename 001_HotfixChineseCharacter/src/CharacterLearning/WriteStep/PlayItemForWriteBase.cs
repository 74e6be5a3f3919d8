/*
 * Base for feedback items played in the write step. Init stores the UI camera, move speed and
 * sprite point, and InitSprite stores the sprite and its animator for subclasses. PlayFeedBack
 * cancels any running coroutine, hides the trail effect and starts the subclass PlayCor on
 * RefSObject. It keeps the coroutine id so that a later PlayFeedBack or Stop can remove it.
 */
using System;
using System.Collections;
using App.Main;
using UnityEngine;
using ILRuntime.Redstone;
using System.Collections.Generic;
using DG.Tweening;
using Cysharp.Threading.Tasks;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class PlayItemForWriteBase : BaseWidgetWithSObject
    {
        /// <summary>
        /// Subclasses read this to choose which effects to play.
        /// </summary>
        public string spriteName;
        public float showDuration = 2f;
        /// <summary>
        /// Subclasses check this after calling the finish callback to decide whether to return the
        /// sprite to Idle.
        /// </summary>
        public bool isFinished;
        protected Vector3 _rotate;
        protected Vector3 _offset;
        protected float _inBoxScale = 1;
        public GameObject showContainEffect;

        protected GameObject _trailEffect;
        protected float _moveSpeed;
        protected GameObject _spritePrefab;
        protected Animator _spriteAnimator;
        protected Camera _uiCam;
        protected Camera _cam;
        protected Animator _giftAnim;
        protected Transform _spritePoint;
        /// <summary>
        /// Holds the id of the last started PlayCor; it is not cleared after removal.
        /// </summary>
        protected ILRSCoroutine.CoroutineID _playCor;
        protected float _playClipLength=0;

        protected PlayItemForWriteBase(Transform transform) : base(transform)
        {

        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
        public virtual void InitSprite(GameObject sprite, Animator spriteAnimator)
        {
            _spritePrefab = sprite;
            _spriteAnimator = spriteAnimator;

        }
        public void FindOutside(Transform outParent)
        {
        }
        public virtual void Init(Camera uiCam, float speed,Transform spritePoint)
 {
            _spritePoint = spritePoint;
            _uiCam = uiCam;
            _moveSpeed = speed;
        }

        public virtual void InitEffect(int index)
        {

        }
        /// <summary>
        /// Restarting removes the previous coroutine first, so two playbacks never run at once on
        /// the same item.
        /// </summary>
        public virtual void PlayFeedBack(Vector3 pos, Action finish)
        {
            if(_playCor!=null)
            {
                ChineseCharacterUtility.RemoveCor(_playCor);
            }
            EffectManager.HideHolders("礼物展示特效_道具拖尾", _trailEffect);
            _playCor = ChineseCharacterUtility.StartCor(RefSObject,PlayCor(pos, finish));
        }
        protected virtual IEnumerator PlayCor(Vector3 pos, Action finish)
        {
            yield return null;
        }
        /// <summary>
        /// First tries Find on the target, then searches each child depth-first in order and
        /// returns the first match, or null. For example, "mouth" nested under root/Body/Head is
        /// found through the Body branch.
        /// </summary>
        protected Transform GetTransform(Transform target,string childName)
        {
            Transform trans = target.Find(childName);
            Transform result = null;
            if (trans != null)
            {
                return trans;
            }
            else
            {
                for (int i = 0; i < target.childCount; i++)
                {
                    trans = target.GetChild(i);
                    result = GetTransform(trans, childName);
                    if (result != null)
                    {
                        return result;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Removes the running coroutine and hides the trail only when one has been assigned.
        /// </summary>
        public virtual void Stop()
        {
            if (_playCor!=null)
            {
                ChineseCharacterUtility.RemoveCor(_playCor);
            }
            if (_trailEffect)
            {
                EffectManager.HideHolders("礼物展示特效_道具拖尾", _trailEffect);
            }
        }
    }
}
