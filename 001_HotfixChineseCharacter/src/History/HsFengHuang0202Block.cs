/*
 * Runs a round-based answer game over four trees. Each correct answer sends four pooled effects
 * from the chosen item to the first remaining child of each tree and shakes those children. It
 * then flies the children along curved paths into the bag object under the camera and drops them
 * from the per-tree lists. FindGameObject copies each tree's children in hierarchy order, and that
 * order fixes which child is used in which round. The bag's animator gets a controller loaded
 * asynchronously in InitGameData, and its "Open" and "Put" triggers fire on the right-answer sound
 * and midway through the flight. After the last round the bag scales up, rotates and moves before
 * the base answer handling runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Animancer;
using static Hotfix.Audio;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.History
{
    public class HsFengHuang0202Block : HsGameBaseBlock
    {


        private Transform _itemEffect1;
        private Transform _itemEffect2;
        private Transform _itemEffect3;
        private Transform _itemEffect4;

        public const string NAME = "HsFengHuang0202Block";
        private Camera _sceneCamera;
        private Animator _bagAnima;
        private Transform _endPoint;
        private Transform _tree1;
        private Transform _tree2;
        private Transform _tree3;
        private Transform _tree4;
        /// <summary>
        /// One list per tree; index 0 is the child used by the current round and is removed at its
        /// end, so each tree needs at least RoundCount children or the [0] lookup throws.
        /// </summary>
        private List<Transform> _firstRound = new List<Transform>();
        private List<Transform> _secondRound = new List<Transform>();
        private List<Transform> _thirdRound = new List<Transform>();
        private List<Transform> _fourthRound = new List<Transform>();
        
        /// <summary>
        /// Fraction of the way from fruit to bag where the path's middle point sits; _offestY and
        /// _offestZ then lift that point along the end point's up and forward axes.
        /// </summary>
        private float _scale = 0.75f;
        private float _offestY = 2f;
        private float _offestZ = 0.5f;
        private Vector3[] _paths1 = new Vector3[3];
        private Vector3[] _paths2 = new Vector3[3];
        private Vector3[] _paths3 = new Vector3[3];
        private Vector3[] _paths4 = new Vector3[3];
        
        
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 4;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _bagAnima = FindObjectInGame<Animator>("Camera/汉字@背包_剧情_NOani_0");
            _endPoint = FindObjectInGame<Transform>("Camera/汉字@背包_剧情_NOani_0/EndPoint");
            _tree1 = FindObjectInGame<Transform>("新汉字-嫘祖关卡1-苹果");
            _tree2 = FindObjectInGame<Transform>("新汉字-嫘祖关卡1-山竹");
            _tree3 = FindObjectInGame<Transform>("新汉字-张衡关卡-桃树");
            _tree4 = FindObjectInGame<Transform>("新汉字-张衡关卡-橘树");
            for (int i = 0; i < _tree1.childCount; i++)
            {
                _firstRound.Add(_tree1.GetChild(i));
            }
            for (int i = 0; i < _tree2.childCount; i++)
            {
                _secondRound.Add(_tree2.GetChild(i));
            }
            for (int i = 0; i < _tree3.childCount; i++)
            {
                _thirdRound.Add(_tree3.GetChild(i));
            }
            for (int i = 0; i < _tree4.childCount; i++)
            {
                _fourthRound.Add(_tree4.GetChild(i));
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffect1 = _itemEffectTrans[0];
            _itemEffect2 = _itemEffectTrans[1];
            _itemEffect3 = _itemEffectTrans[2];
            _itemEffect4 = _itemEffectTrans[3];
            LoadBag();
        }

        /// <summary>
        /// Being async void, InitGameData does not wait for it; the Destroyed check keeps the
        /// controller from being assigned after the block was torn down during the load. If the
        /// load returns null the animator keeps its current controller.
        /// </summary>
        private async void LoadBag()
        {
            var res = await AppCore.Res.LoadAsync<RuntimeAnimatorController>(
                "historystory.seg/animator/背包.controller",
                Token);
            if (Destroyed)
                return;
            if (res != null)
            {
                // Wrapping the loaded controller in an AnimatorOverrideController gives this
                // animator its own controller instance built from it.
                var ac = new AnimatorOverrideController(res.Result);
                _bagAnima.runtimeAnimatorController = ac;
            }
        }

        protected override void InitItems(List<string> words)
        {
            // Places the four item slots' parents at fixed local x positions before the base call,
            // so there must be at least four items.
            Items[0].transform.parent.localPosition = new Vector3(-510, 0, 0);
            Items[1].transform.parent.localPosition = new Vector3(-225, 0, 0);
            Items[2].transform.parent.localPosition = new Vector3(55, 0, 0);
            Items[3].transform.parent.localPosition = new Vector3(340, 0, 0);
            base.InitItems(words);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
            PlayOpenBagSound();
            _bagAnima.SetTrigger("Open");
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            // The base handling is deferred to the coroutine, which calls it once the fruit
            // animation finishes.
            item.SpecialHide();
            AddCoroutine(OnSuccess(item));
        }

        private IEnumerator OnSuccess(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            EffectFly(item.transform, _itemEffect1, _firstRound[0]);
            EffectFly(item.transform, _itemEffect2, _secondRound[0]);
            EffectFly(item.transform, _itemEffect3, _thirdRound[0]);
            EffectFly(item.transform, _itemEffect4, _fourthRound[0]);
            // Effects take 1 second to arrive and the shakes take 0.3, so 1.3 seconds covers both
            // before the fruits leave.
            yield return Coro.Wait(1.3f);
           
            // Fires 0.8 seconds into the 1.2-second flight, so the bag's "Put" animation and sound
            // come near its end.
            AddTimeOut(()=>
            {
                PlayPutBagSound();
                _bagAnima.SetTrigger("Put");
            },0.8f);
            OnFlyToBag(_firstRound[0], _paths1);
            OnFlyToBag(_secondRound[0], _paths2);
            OnFlyToBag(_thirdRound[0], _paths3);
            OnFlyToBag(_fourthRound[0], _paths4);
            // Waits out the 1.2-second path tween before the lists advance.
            yield return Coro.Wait(1.2f);
   
            _firstRound.RemoveAt(0);
            _secondRound.RemoveAt(0);
            _thirdRound.RemoveAt(0);
            _fourthRound.RemoveAt(0);
            _currentRoundCount++;
            // On the last round the bag scales to 4, rotates to 225° about y and moves over 1.5
            // seconds after a 1-second delay; the "Shake" trigger and the base handling wait for
            // the move to complete.
            if (_currentRoundCount >= RoundCount)
            {
                _bagAnima.transform.DOScale(4, 1.5f).SetDelay(1f).SetLink(_bagAnima.gameObject);
                _bagAnima.transform.DOLocalRotate(new Vector3(0, 225, 0), 1.5f).SetDelay(1f)
                    .SetLink(_bagAnima.gameObject);
                _bagAnima.transform.DOLocalMove(new Vector3(0.04f, -0.78f, 11.19f), 1.5f).SetDelay(1f)
                    .SetLink(_bagAnima.gameObject).OnComplete(() =>
                    {
                        _bagAnima.SetTrigger("Shake");
                        base.OnAnswerRight(item);
                    });
            }
            else
            {
                base.OnAnswerRight(item);
            }
        }

        private void EffectFly(Transform itemTran, Transform itemEffect,Transform fruitTran)
        {
            itemEffect.position = itemTran.position;
            itemEffect.gameObject.SetActive(false);
            itemEffect.gameObject.SetActive(true);

            // The fruit goes through OnSetPos with the scene camera to get the effect's target;
            // the fruit shakes for 0.3 seconds when the effect arrives.
            itemEffect.DOMove(OnSetPos(fruitTran, _sceneCamera), 1).SetLink(itemEffect.gameObject)
                .OnComplete(() =>
                {
                    fruitTran.DOShakePosition(0.3f,new Vector3(0.1f,0.1f,0),30).SetLink(fruitTran.gameObject);
                });
        }

        private void OnFlyToBag(Transform fruitTran ,Vector3[] pos)
        {
            
            // The path is built from the fruit's position at call time, after its shake has
            // finished.
            pos = GetPath(fruitTran.position, _endPoint.position);
            // The shrink starts 0.5 seconds in and lasts 0.7, so it ends exactly when the
            // 1.2-second path ends.
            fruitTran.DOScale(0, 0.7f).SetDelay(0.5f)
                .SetLink(fruitTran.gameObject);
            fruitTran.DOPath(pos, 1.2f, PathType.CatmullRom, PathMode.Full3D, 10)
                .SetLink(fruitTran.gameObject);
        }
        private Vector3[] GetPath(Vector3 starPos, Vector3 endPos)
        {
            // Worked example: start (0,0,0) and end (4,0,0) with _scale 0.75 give a middle of
            // (3,0,0); with the end point's up (0,1,0) and forward (0,0,1) it becomes (3,2,0.5),
            // an arc above the straight line.
            var pos = new Vector3[3];
            var middlePos = (endPos - starPos) * _scale + starPos;
            pos[0] = starPos;
            pos[1] = middlePos + _endPoint.up * _offestY + _endPoint.forward * _offestZ;
            pos[2] = endPos;
            return pos;
        }
    }
}
