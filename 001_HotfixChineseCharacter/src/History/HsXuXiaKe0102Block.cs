/*
 * Runs a word round in which each right answer flies an effect from the tapped item to one piece
 * of cloth, then carries that cloth along a curved path into a backpack that sits under the
 * camera. FindGameObject fetches the scene objects. InitGameData collects the cloth children in
 * order and starts loading a replacement animator controller for the bag. _currentRoundCount picks
 * the cloth to move and rises by one per right answer. When it reaches RoundCount, the leftover
 * cloth vanishes and the bag moves to a new pose and shakes before the base right-answer handling
 * runs.
 */
namespace Hotfix.ChineseCharacter.History
{
    using App.Main;
    using Cysharp.Threading.Tasks;
    using DG.Tweening;
    using ILRuntime.Redstone;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using static XPI.Res;
    public class HsXuXiaKe0102Block : HsGameBaseBlock
    {
        #region 预制体名称
        public const string NAME = nameof(HsXuXiaKe0102Block);
        #endregion

        #region 路径相关参数
        /// <summary>
        /// _scale sets how far along the start-to-end line the middle path point sits, and the two
        /// offsets push that point along the end point's up and forward axes so the path bends.
        /// </summary>
        private readonly float _scale = 0.75f;
        private readonly float _offestY = 0.8f;
        private readonly float _offestZ = 0.8f;
        /// <summary>
        /// Shared by every flight; GetPath overwrites all three points before each DOPath call.
        /// </summary>
        private Vector3[] _paths = new Vector3[3];
        #endregion
        private Camera _targetCamera;
        private Transform _itemEffectTran;
        private List<Transform> _clothList = new List<Transform>();
        private Animator _bagAnim;
        private Transform _endPosition;
        private Transform _cloth;
        private Transform _bagMovePos;
        private GameObject _dispearEffect;

        protected override void FindGameObject()
        {
            base.FindGameObject();
            //摄像机
            _targetCamera = FindObjectInGame<Camera>("Camera");
            //背包
            _bagAnim = FindObjectInGame<Animator>("Camera/汉字@背包_剧情_NOani_0");
            _endPosition = FindObjectInGame<Transform>("Camera/汉字@背包_剧情_NOani_0/EndPoint");
            //衣服
            _cloth = FindObjectInGame<Transform>("道具布");
            //背包目标位修改scale和position
            _bagMovePos = FindObjectInGame<Transform>("Camera/sp");
            //消失特效
            _dispearEffect = FindObjectInGame("消失特效");
        }

        protected override void InitData()
        {
            base.InitData();
            //设置出入动画
            _itemEffectPath = GetCommonItemEffectPath();
            //特效数量
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // Enumerating a Transform yields its direct children, so _clothList follows the
            // hierarchy order, which is the order the cloths are flown into the bag.
            foreach (var cloth in _cloth)
            {
                _clothList.Add(cloth as Transform);
            }
            // _itemEffectNum is 1, so index 0 is the single effect, reused for every round.
            _itemEffectTran = _itemEffectTrans[0];
            LoadBag();
        }

        /// <summary>
        /// The caller does not await this method, so the override is applied whenever the load
        /// finishes; Destroyed is checked after the await because the block can be gone by then.
        /// </summary>
        private async void LoadBag()
        {
            //加载覆盖的controller动画
            var overrideAnimControllerRes = await AppCore.Res.LoadAsync<RuntimeAnimatorController>(
                "historystory.seg/animator/背包 1.controller", Token);
            if (!Destroyed && overrideAnimControllerRes != null)
            {
                var overrideAnimController = new AnimatorOverrideController(overrideAnimControllerRes.Result);
                _bagAnim.runtimeAnimatorController = overrideAnimController;
            }
        }

        protected override void InitItems(List<string> words)
        {
            // Places the four item slots in a row about 285 units apart before the base class
            // fills them, and hides the fly effect until the first right answer.
            Items[0].transform.parent.localPosition = new Vector3(-510f, 0, 0);
            Items[1].transform.parent.localPosition = new Vector3(-225f, 0f, 0);
            Items[2].transform.parent.localPosition = new Vector3(55f, 0, 0);
            Items[3].transform.parent.localPosition = new Vector3(340, 0, 0);
            _itemEffectTran.gameObject.SetActive(false);
            base.InitItems(words);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
            PlayOpenBagSound();
            // Along with the sounds, the bag plays its open animation as soon as the answer is
            // judged right.
            _bagAnim.SetTrigger("Play");
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            AddCoroutine(ItemEffectFly(item));
        }

        /// <summary>
        /// Timeline after the effect arrives at 1 s: the path tween runs from 1.5 s to 2.5 s,
        /// shrinking runs from 1.6 s to 2.5 s, and the bag trigger fires at 2 s. At 2.5 s the cloth
        /// is reparented, so both tweens have ended first.
        /// </summary>
        private IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            var cloth = _clothList[_currentRoundCount];
            var durationFly = 1f;
            var durationScale = 0.9f;
            var delay = 0.6f;
            var waitTime = 1.5f;
            var scaleTo = 0.05f;
            var halfTime = 1f;
            var durationMove = 1f;
            // The cloth's position, raised 0.1 units, is converted with the scene camera through
            // OnSetPos, and z is then fixed at 100 before the effect is sent there.
            var startPos = OnSetPos(cloth.position + Vector3.up * 0.1f, _targetCamera);
            startPos.z = 100;
            PlayItemEffectFlySound();
            _itemEffectTran.transform.position = item.transform.position;
                _itemEffectTran.gameObject.SetActive(true);
                _itemEffectTran.DOMove(startPos, durationFly).SetLink(_itemEffectTran.gameObject);
                yield return Coro.Wait(durationFly);
                cloth.gameObject.SetLayer(0);
                //移动至背包
                GetPath(cloth.position, _endPosition.position);
                //衣服缩小
                cloth.DOScale(scaleTo, durationScale).SetDelay(delay).SetLink(cloth.gameObject);
                AddTimeOut(() =>
                {
                    //播放动画
                    _bagAnim.SetTrigger("Play");
                    PlayPutBagSound();
                }, halfTime);

                cloth.DOPath(_paths, durationMove, PathType.CatmullRom, PathMode.Full3D).SetDelay(0.5f)
                        .SetLink(cloth.gameObject);
                yield return Coro.Wait(waitTime);
                //衣服回收
                cloth.SetParent(_bagAnim.transform);
                _currentRoundCount += 1;
                yield return Coro.Wait(0.8f);
                // Cloths past the round count are never flown. With 5 cloths and RoundCount 3,
                // indexes 3 and 4 each get a spawned copy of the disappear effect and are scaled
                // to zero.
                if (_currentRoundCount == RoundCount)
                {
                    for (int i = _currentRoundCount; i < _clothList.Count; i++)
                    {
                        var spawn = GameObject.Instantiate<GameObject>(_dispearEffect,
                           _clothList[i].transform.position, Quaternion.identity, _dispearEffect.transform.parent);
                        spawn.SetActive(true);
                        _clothList[i].transform.localScale = Vector3.zero;
                    }
                    yield return Coro.Wait(0.5f);
                    // Scale, rotation and position tween together toward the sp marker over 1 s,
                    // and the shake starts once they end.
                    _bagAnim.transform.DOScale(_bagMovePos.localScale, durationMove);
                    _bagAnim.transform.DORotate(_bagMovePos.eulerAngles, durationMove);
                    _bagAnim.transform.DOMove(_bagMovePos.position, durationMove);
                    yield return Coro.Wait(durationMove);
                    _bagAnim.SetTrigger("Shake");
                    yield return Coro.Wait(0.5f);
                    base.OnAnswerRight(item);
                }
                else
                {
                    base.OnAnswerRight(item);

                }
        }

        /// <summary>
        /// 获取移动路径
        /// </summary>
        /// <returns></returns>
        Vector3[] GetPath(Vector3 starPos, Vector3 endPos)
        {
            // With start (0,0,0), end (4,0,0) and _scale 0.75, the middle point is (3,0,0) before
            // it is lifted 0.8 along the end point's up and 0.8 along its forward.
            var middlePoint = (endPos - starPos) * _scale + starPos;
            _paths[0] = starPos;
            var centMovePos = middlePoint + _endPosition.up * _offestY + _endPosition.forward * _offestZ;
            _paths[1] = centMovePos;
            _paths[2] = endPos;
            return _paths;
        }
    }
}
