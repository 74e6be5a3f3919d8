/*
 * Runs one fruit at a time through a move, cut and reset cycle, choosing from the fruit objects
 * passed to PreInit by an index that wraps from 3 back to 0. Init takes the current fruit into
 * _tempTrans, attaches a fresh MoveFruitController_041 widget to it, stores its start position,
 * then scales it in and moves it to _overTrans. CutHalf and RotatePart split the fruit's two
 * children with physics and freeze them a second later. ResetFruit puts the fruit back and
 * advances the index, so the next Init uses the next fruit. PreInit must run before Init.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using static XPI.Log;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5207
{
    public class FruitController_041 : BaseWidgetWithSObject
    {
        private bool _isDiffDir;

        /// <summary>
        /// RotatePart adds this force to each half; when _isDiffDir is set, the x component is
        /// mirrored for the second half.
        /// </summary>
        private Vector3 _forceVec;

        private Transform _overTrans;

        private GameObject[] _fruitGo;

        private int _fruitNum;

        private Transform _tempTrans;

        private Tween _moveOverT, _moveMidT, _physicShowT;

        //移动动画列表
        private List<Tween> _tweenList;

        private List<string> _audioKeys;

        private Vector3 _oriPos;

        private MoveFruitController_041 _ctrl;
        
        protected FruitController_041(Transform trans) : base(trans)
        {
        }

        public void PreInit(GameObject[] fruitGo, Transform overTrans)
        {
            _fruitGo = fruitGo;
            _overTrans = overTrans;
        }

        public void Init(Action moveOverCallBack, Action enterMid, Action exitMid)
        {
            // Tweens left over from the previous round are killed before the list is reused, so
            // old callbacks cannot fire on the new fruit.
            _tweenList ??= new List<Tween>();
            for (int i = 0; i < _tweenList.Count; i++)
            {
                _tweenList[i].Kill();
            }
            _tweenList.Clear();
            _audioKeys = new List<string>
            {
                "z_0x5207.seg/audio/sound/sfxcgxzqie15605.ogg",
                "z_0x5207.seg/audio/sound/sfxcgxzqie15606.ogg", "z_0x5207.seg/audio/sound/sfxcgxzqie15607.ogg"
            };
            _tempTrans = _fruitGo[_fruitNum].transform;
            // The previous fruit's move widget is removed first, so only the current fruit has
            // one.
            if (_ctrl != null)
                RemoveWidget(_ctrl, false);
            _ctrl = AddWidget<MoveFruitController_041>(_tempTrans);
            _ctrl.Init(enterMid, exitMid);
            // The position is stored before any tween moves the fruit, so ResetFruit can return
            // the fruit here.
            _oriPos = _tempTrans.position;
            
            _tempTrans.DOKill();
            // This sequence takes 5.55 s in total: 0.3 s of scale-up, then a 5.25 s linear move.
            // SetLink ties it to the fruit object, and moveOverCallBack fires at the end.
            _moveMidT = DOTween.Sequence().Append(_tempTrans.DOScale(1, 0.3f).SetLink(_tempTrans.gameObject))
                .Append(_tempTrans.DOMove(_overTrans.position, 5.25f, false).SetEase(Ease.Linear)
                    .SetLink(_tempTrans.gameObject)).OnComplete(() => { moveOverCallBack?.Invoke(); })
                .SetLink(_tempTrans.gameObject);
            _tweenList.Add(_moveMidT);
        }

        //水果开始吃
        public void MoveFruitToEat(Action callBack)
        {
            _moveMidT?.Kill();
            // The fruit moves from wherever it is now to the same target, always in 2.4 s, so its
            // speed depends on the distance left.
            _moveOverT = _tempTrans.DOMove(_overTrans.position, 2.4f, false).SetEase(Ease.Linear)
                .SetLink(_tempTrans.gameObject).OnComplete(() => { callBack?.Invoke(); });
            _tweenList.Add(_moveOverT);
        }

        public void PauseMove()
        {
            // Only the Init sequence is paused; a move started by MoveFruitToEat keeps running.
            _moveMidT?.Pause();
        }

        public string ChangeName(bool add = true)
        {
            if (add)
            {
                _tempTrans.name = _tempTrans.name + "_cut";
            }
            else
            {
                // Replace with a null new value removes every "_cut", so a fruit named X goes to
                // X_cut and back to X.
                _tempTrans.name = _tempTrans.name.Replace("_cut", null);
            }

            return _tempTrans.name;
        }

        public void ResetFruit()
        {
            _moveMidT?.Pause();
            _tempTrans.position = _oriPos;
            // A zero scale hides the fruit until the next Init scales it up from 0 to 1.
            _tempTrans.localScale = Vector3.zero;
            for (int i = 0; i < 2; i++)
            {
                Transform rootTrans = _tempTrans.GetChild(i);
                rootTrans.localPosition = Vector3.zero;
                // Halves whose name contains this text face 180 degrees around y; every other half
                // is set back to zero rotation.
                if (rootTrans.name.Contains("蓝莓01"))
                {
                    rootTrans.localEulerAngles = new Vector3(0, 180, 0);
                }
                else
                {
                    rootTrans.localEulerAngles = Vector3.zero;
                }

                rootTrans.localScale = Vector3.one;
                // This turns the mesh colliders back on after RotatePart disabled them.
                _tempTrans.GetChild(i).GetComponent<MeshCollider>().enabled = true;
            }

            // The index wraps around: with _fruitNum at 3, the next Init uses fruit 0.
            _fruitNum = (_fruitNum + 1) % 4;
            _tempTrans.GetComponent<SphereCollider>().enabled = true;
        }

        public void DisFruit()
        {
            _tempTrans.DOKill();
            // Tweens on the fruit stop at once, and the reset waits 0.3 s.
            RefSObject.Invoke(ResetFruit, 0.3f);
        }

        //切成2半
        public void CutHalf()
        {
            // The whole-fruit collider goes off at once, so it cannot be hit again during the 0.6
            // s before the split.
            _tempTrans.GetComponent<SphereCollider>().enabled = false;
            RefSObject.Invoke(() =>
            {
                // Hiding before showing restarts the cut effect if it is already playing.
                App.Main.EffectManager.HideHolders("切水果特效", _tempTrans.gameObject);
                App.Main.EffectManager.ShowHolders("切水果特效", _tempTrans.gameObject);
                RotatePart();
            }, 0.6f);
        }

        //两半转动
        private void RotatePart()
        {
            int random = UnityEngine.Random.Range(0, 3);
            Audio.Sound.Play(_audioKeys[random]);
            for (int i = 0; i < 2; i++)
            {
                Rigidbody rig = _tempTrans.GetChild(i).GetComponent<Rigidbody>();
                // The first half gets dir +1 and the second gets -1; this only matters when
                // _isDiffDir is set.
                int dir = i == 0 ? 1 : -1;
                rig.useGravity = true;
                rig.isKinematic = false;
                if (_isDiffDir)
                {
                    rig.AddForce(new Vector3(_forceVec.x * dir, _forceVec.y, _forceVec.z));
                }
                else
                {
                    rig.AddForce(new Vector3(_forceVec.x, _forceVec.y, _forceVec.z));
                }
            }

            // After one second the halves become kinematic, lose gravity and lose their colliders,
            // so they stop where they are until ResetFruit.
            RefSObject.Invoke(() =>
            {
                for (int i = 0; i < 2; i++)
                {
                    Rigidbody rigbody = _tempTrans.GetChild(i).GetComponent<Rigidbody>();
                    _tempTrans.GetChild(i).GetComponent<MeshCollider>().enabled = false;
                    rigbody.useGravity = false;
                    rigbody.isKinematic = true;
                }
            }, 1f);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // The null check covers a dispose that happens before Init has created the list.
            if (_tweenList != null)
                for (int i = 0; i < _tweenList.Count; i++)
                {
                    _tweenList[i].Kill();
                }
        }
    }
}
