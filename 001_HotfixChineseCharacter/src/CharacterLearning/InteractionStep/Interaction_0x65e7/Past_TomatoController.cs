/*
 * Moves an enemy back and forth along one of two point paths, chosen at random. It reacts to
 * trigger contacts. Initialize reads the path points from the scene, and Init copies their world
 * positions and starts the scale-in, then ChoosePath. A collider whose name contains sunSpriteName
 * pops the enemy and calls the hit callback. About 8 s later the enemy regrows and walks back the
 * way it came. A collider whose name contains "Ori" starts a new random path. The shared tween and
 * the _isForward flag connect these phases.
 */
using System.Collections;
using System.Collections.Generic;
using App.Main;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x65e7
{
    /// <summary>
    /// 番茄怪
    /// </summary>
    public class Past_TomatoController : BaseWidgetWithSObject
    {
        public Transform[] linePointUp;
        public Transform[] linePointDown;
        public Transform NoAnimTrans { get; private set; }
        public Transform Shadow { get; private set; }
        public GameObject HitEffect { get; private set; }
        public BoxCollider Box{ get; private set; }
        public Animator Anim{ get; private set; }

        public float timeBetweenTwoCube = 1f;
        public string sunSpriteName = "日精灵";
        
        private List<Vector3> _lineVec3Up;
        private List<Vector3> _lineVec3Down;
        private List<Vector3> _thisTimeVec3List;
        private Tween _tween;

        /// <summary>
        /// True while the tween last ran forward. BackToBeginPoint flips it, and arriving at an
        /// "Ori" collider resets it to true.
        /// </summary>
        private bool _isForward = true;
        
        //番茄怪是否开始运动
        private bool _isBegin = false;
        
        /// <summary>
        /// The caller passes this to Init. It runs once for each hit on the sun sprite.
        /// </summary>
        private System.Action _hitSunSprite;

        protected Past_TomatoController(Transform transform) : base(transform) { }

        protected override void Initialize()
        {
            base.Initialize();
            
            // Picks which pair of children under the grandparent's "Path/" object hold this
            // enemy's paths. If the name contains "2", the paths are children 2 (up) and 3 (down).
            // Otherwise they are 0 and 1.
            int parentIndex = 0;
            if (transform.name.Contains("2"))
            {
                parentIndex = 2;
            }
            Transform p =BaseView.FindObject("Path/", transform.parent.parent).transform.GetChild(parentIndex);
            linePointUp = new Transform[p.childCount];
            for (int i = 0; i < p.childCount; i++)
            {
                linePointUp[i] = p.GetChild(i);
            }
            
            p =BaseView.FindObject("Path/", transform.parent.parent).transform.GetChild(parentIndex + 1);
            linePointDown = new Transform[p.childCount];
            for (int i = 0; i < p.childCount; i++)
            {
                linePointDown[i] = p.GetChild(i);
            }
            
            _lineVec3Up = new List<Vector3>();
            _lineVec3Down = new List<Vector3>();
            gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            NoAnimTrans = BaseView.FindObject("汉字新字教学@番茄怪_汉字-万_NOani_0", transform).transform;
            HitEffect = BaseView.FindObject("通用爆浆特效-红色", transform);
            Box = gameObject.GetComponent<BoxCollider>();
            Anim = BaseView.FindObject("汉字新字教学@番茄怪_汉字-万_NOani_0", transform).GetComponent<Animator>();
        }

        public void Init(System.Action hitSunSprite)
        {
            // The path is chosen only after the 0.5 s scale-in finishes, so the enemy does not
            // start moving while it is still growing.
            transform.DOScale(1.1f, 0.5f).SetLink(gameObject).OnComplete(ChoosePath);
            _hitSunSprite = hitSunSprite;
            _thisTimeVec3List = new List<Vector3>();
            PlayWalk();
            
            // World positions are copied now. If the path points move after Init, the enemy keeps
            // using these copies.
            _lineVec3Up = SetData(linePointUp);
            _lineVec3Down = SetData(linePointDown);

        }

        List<Vector3> SetData(Transform[] trans)
        {
            List<Vector3> temp = new List<Vector3>();
            for (int i = 0; i < trans.Length; i++)
            {
                temp.Add(trans[i].position);
            }

            return temp;
        }

        private void ChoosePath()
        {
            _thisTimeVec3List.Clear();
            // Clears the 180° flip that BackToBeginPoint may have added, so the model faces along
            // the new path.
            NoAnimTrans.localEulerAngles = Vector3.zero;
            
            // The integer Random.Range leaves out its upper bound, so this is 0 or 1 with about
            // even odds.
            int chooseIndex = Random.Range(0, 2);
            if (chooseIndex == 0)
            {
                _lineVec3Up.ForEach(x =>
                {
                    _thisTimeVec3List.Add(x);
                });
            }
            else
            {
                _lineVec3Down.ForEach(x =>
                {
                    _thisTimeVec3List.Add(x);
                });
            }
            
            // Kills any earlier path tween without jumping it to its end, so only one tween drives
            // the transform.
            _tween.Kill(false);
            // Duration is the number of points times timeBetweenTwoCube. For example, 5 points at
            // the default 1 gives 5 s. SetLookAt(0.01f) turns the transform toward a spot just
            // ahead on the path.
            _tween = transform.DOPath(_thisTimeVec3List.ToArray(), _thisTimeVec3List.Count*timeBetweenTwoCube, PathType.Linear)
                .SetEase(Ease.Linear)
                .SetLink(gameObject)
                .SetLookAt(0.01f);
            _isBegin = true;
        }

        void OnTriggerEnter(object other)
        {
            if ((other as Collider).gameObject.name.Contains(sunSpriteName))
            {
                _tween.Pause();
                HitEffect?.SetActive(false);
                // Toggling off and then on restarts the hit effect even when it is still active
                // from an earlier hit.
                HitEffect?.SetActive(true);
                HitEffect.GetComponent<EffectHolder>().Play();
                Audio.Sound.Play("z_0x65e7.seg/audio/sound/sfxcgxzjiu08002.ogg");
                // The collider is turned off so one contact cannot hit again while the enemy is
                // shrunk. WaitForEffectDis turns it back on.
                Box.enabled = false;
                
                NoAnimTrans.DOScale(0f, 0.2f).SetLink(gameObject);
                Shadow?.DOScale(0f, 0.2f).SetLink(gameObject);
                _hitSunSprite?.Invoke();
                
                ChineseCharacterUtility.StartCor(RefSObject ,WaitForEffectDis());
            }

            // Checked separately from the hit above. It only works after ChoosePath has set
            // _isBegin, so contacts during the scale-in are ignored.
            if ((other as Collider).gameObject.name.Contains("Ori")&&_isBegin)
            {
                ChoosePath();
                _isForward = true;
            }

        }

        /// <summary>
        /// Timeline: the effect is hidden after 2 s, the enemy regrows at 8 s, and the collider
        /// returns at 8.2 s. Then the paused tween resumes in the opposite direction.
        /// </summary>
        IEnumerator WaitForEffectDis()
        {
            yield return Coro.Wait(2f);
            HitEffect?.SetActive(false);
            
            yield return Coro.Wait(6f);
            NoAnimTrans.DOScale(1f, 0.2f).SetLink(gameObject);
            Shadow?.DOScale(1f, 0.2f).SetLink(gameObject);
            yield return Coro.Wait(0.2f);
            Box.enabled = true;
            BackToBeginPoint();
        }

        public void StopMove()
        {
            _tween.Kill(false);
            // With the Animator disabled, the model stays frozen in its current pose. Killing the
            // tween means it cannot be resumed, so only ChoosePath starts movement again.
            Anim.enabled = false;
        }

        private void BackToBeginPoint()
        {
            if (_isForward)
            {
                // PlayBackwards resumes the paused tween from where it stopped and runs it back
                // toward the path's first point.
                _tween.PlayBackwards();
            }
            else
            {
                _tween.PlayForward();
            }
            
            _isForward = !_isForward;
            // Turns the model around to match the new direction. ChoosePath clears this later.
            NoAnimTrans.localEulerAngles += new Vector3(0, 180, 0);
        }
        
        public void PlayWalk()
        {
            Anim.SetTrigger("Walk");
        }

        public void PlayIdle()
        {
            Anim.SetTrigger("Idle");
        }

        public void FindOutside(Transform outParent)
        {

        }
    }
}
