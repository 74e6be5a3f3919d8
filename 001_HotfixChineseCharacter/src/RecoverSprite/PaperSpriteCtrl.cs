/*
 * Drives one paper sprite object. It tweens a "_Dirty" float on its material, attaches or hides a
 * paster prefab, plays a short hit tilt, and steps the object between four ring slots. Init must
 * run first, since every other method uses the transform, material or queue it sets. Move turns a
 * distance into a ring index and queues one paused tween per call. Each tween's completion plays
 * the next, so steps run in order, and StopMove drops the pending ones and tweens back to the last
 * target ring.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.RecoverSprite
{
    public class PaperSpriteCtrl
    {
        private Material _paperSpriteMat;
        /// <summary>
        /// Paused tweens built by Move, played one at a time by CheckQueue.
        /// </summary>
        private Queue<Tween> _queue;
        /// <summary>
        /// Ring index (0 to 3) of the latest queued target; Move compares new targets with it and
        /// StopMove returns to it.
        /// </summary>
        public int TempRingNum { get; set; }
        public bool IsMove { get; set; }
        public int RingNum { get; set; }
        public int SectorNum { get; set; }
        private Transform _thisTf;
        private GameObject _thisObj;
        private GameObject _pasterObj;

        public void Init(Transform thisTf, Texture2D spriteTexture)
        {
            _queue = new Queue<Tween>();
            // Unity's renderer.material gives this renderer its own material instance, so texture
            // and _Dirty changes stay on this sprite.
            _paperSpriteMat = thisTf.GetChild(0).GetChild(0).GetComponent<MeshRenderer>().material;
            _paperSpriteMat.SetTexture("_MainTex", spriteTexture);
            _thisTf = thisTf;
            _thisObj = _thisTf.gameObject;
        }

        public Transform GetTransform()
        {
            return _thisTf;
        }

        public void ShowGlueEffect(int glueType)
        {
            switch (glueType)
            {
                // Types 0 and 2 set _Dirty to 0 at once (duration 0); HideGlueEffect sets it back
                // to 1.
                case 0:
                case 2:
                    ChangeWet(0, 0);
                    break;
                
                case 1:
                    _pasterObj = GameObject.Instantiate(AppCore.Res.Load<GameObject>("recoversprite.seg/prefab/paster.prefab").Result, _thisTf);
                    _pasterObj.transform.localPosition = new Vector3(0, -0.25f, 0.055f);
                    _pasterObj.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
                    _pasterObj.transform.localEulerAngles = new Vector3(-102, 0, 0);
                    // Render queue 3002 draws this material after those at the default transparent
                    // queue 3000.
                    _pasterObj.transform.GetChild(2).GetComponent<SkinnedMeshRenderer>().materials[0].renderQueue = 3002;
                    break;
                
            }
        }

        public void HideGlueEffect(int glueTypeNum)
        {
            switch (glueTypeNum)
            {
                case 0:
                case 2:
                    ChangeWet(1, 0);
                    break;
                
                case 1:
                    // _pasterObj is only assigned by ShowGlueEffect(1), so that call must come
                    // first.
                    _pasterObj.SetActive(false);
                    break;
                
            }
        }

        public void HitAction()
        {
            GameObject effect = _thisTf.GetChild(0).GetChild(0).GetChild(2).gameObject;
            effect.SetActive(true);
            // After 0.6 s the first child tilts to -15 degrees in 0.15 s, then to -35 degrees in
            // 0.15 s, and only then is the effect hidden, about 0.9 s in all.
            _thisTf.GetChild(0).DOLocalRotate(new Vector3(-15, 0, 0),0.15f).SetDelay(0.6f).OnComplete(
                ()=> {_thisTf.GetChild(0).DOLocalRotate(new Vector3(-35, 0, 0), 0.15f).OnComplete(
                    ()=> { effect.SetActive(false); }).SetLink(_thisObj);}).SetLink(_thisObj);
        }

        public void ChangeWet(float wetPro,float duration,float delay = 0)
        {
            _paperSpriteMat.DOFloat(wetPro, "_Dirty", duration).SetDelay(delay).SetLink(_thisObj);
        }

        /// <summary>
        /// True when no queued tween is playing, so the next Move must start playback itself.
        /// </summary>
        private bool _isFirst = true;
        public void Move(bool inOrOut,float dis)
        {
            IsMove = true;
            // One ring step is 0.74 units; for example, dis 1.5 rounds to 2 steps.
            int movedDis = Mathf.RoundToInt(dis/0.74f);
            int moveNum = (inOrOut ? 1 : -1) * movedDis;
            // C# % keeps the sign, so negatives get 4 added: RingNum 1 moving 2 steps in the false
            // direction gives -1, which becomes ring 3.
            int realRingNum = ((RingNum + moveNum) % 4 < 0) ? ((RingNum + moveNum) % 4 + 4) : ((RingNum + moveNum) % 4);
            if ( TempRingNum==realRingNum)
            {
                return;
            }
            // A jump from ring 3 to ring 0 shrinks the sprite to 0, places it at ring 0 and grows
            // it to scale 1.5 instead of sliding across.
            if (realRingNum-TempRingNum==-3)
            {
                Sequence seq = DOTween.Sequence();
                seq.Append(_thisTf.DOScale(0, 0.05f).SetLink(_thisObj))
                    .AppendCallback(() =>
                    {
                        _thisTf.localPosition = new Vector3(-0.44f, 0.55f, 1.02f);
                    })
                    .Append(_thisTf.DOScale(1.5f, 0.05f).SetLink(_thisObj)).OnComplete(() =>
                {
                    CheckQueue();
                }).SetLink(_thisObj);
                seq.Pause();
                _queue.Enqueue(seq);
            }
            else if (realRingNum - TempRingNum == 3)
            {
                Sequence seq = DOTween.Sequence();
                seq.Append(_thisTf.DOScale(0, 0.05f).SetLink(_thisObj))
                    .AppendCallback(() =>
                    {
                        _thisTf.localPosition = new Vector3(-0.44f, 0.55f, 1.02f) + 3 * new Vector3(-0.28f, 0, 0.68f);
                    })
                    .Append(_thisTf.DOScale(1.5f, 0.05f).SetLink(_thisObj)).OnComplete(() =>
                    {
                        CheckQueue();
                    }).SetLink(_thisObj);
                seq.Pause();
                _queue.Enqueue(seq);
            }
            else
            {
                // Slot of ring n is (-0.44, 0.55, 1.02) plus n times (-0.28, 0, 0.68); ring 2 is
                // (-1.0, 0.55, 2.38).
                var tweener = _thisTf.DOLocalMove(new Vector3(-0.44f, 0.55f, 1.02f) + realRingNum * (new Vector3(-0.28f, 0, 0.68f)), 0.1f).OnComplete(() =>
                {
                    CheckQueue();
                }).SetLink(_thisObj);
                tweener.Pause();
                _queue.Enqueue(tweener);
            }
            // With nothing playing, start the queue now; otherwise the running tween's OnComplete
            // reaches this one.
            if (_isFirst)
            {
                _isFirst = false;
                CheckQueue(true);
            }
            TempRingNum = realRingNum;
        }

        public void StopMove()
        {
            // The tween still running then finishes with an empty queue, which resets _isFirst.
            _queue.Clear();
            Vector3.Distance(_thisTf.position,new Vector3(0, 0.5f, 6));
            _thisTf.DOLocalMove(new Vector3(-0.44f, 0.55f, 1.02f) + TempRingNum * (new Vector3(-0.28f, 0, 0.68f)), 0.1f).SetLink(_thisObj);
        }

        private void CheckQueue(bool needMove = false)
        {
            // Plays the head without a count check; Move passes true only right after enqueueing.
            if (needMove)
            {
                _queue.Dequeue().Play();
                return;
            }
            if (_queue.Count > 0)
            {
                _queue.Dequeue().Play();
            }
            else
            {
                // Queue drained, so the next Move starts playback.
                _isFirst = true;
            }
        }
    }
}
