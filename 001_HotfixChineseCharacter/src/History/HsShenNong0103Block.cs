/*
 * Runs a mini-game in which four herbs drawn at random from the scene are shown as answer choices,
 * and each correct choice shakes its herb and flies it into a bag. FindGameObject collects every
 * herb child into _itemAllLists. InitItems shuffles that pool and binds the first four herbs to
 * the item widgets, and OnAnswerRight removes the answered herb from the pool. When the round
 * counter reaches RoundCount, every herb still in the pool vanishes with an effect, and the bag
 * moves to the show point and shakes before the answer goes to the base class. Wrong answers play
 * a sound and the herb's own effect.
 */
using System.Collections.Generic;
using Animator = UnityEngine.Animator;
using AnimatorOverrideController = UnityEngine.AnimatorOverrideController;
using Animation = UnityEngine.Animation;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter;
using UnityEngine;

using App.Main;

using Quaternion = UnityEngine.Quaternion;
namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// 小游戏
    /// </summary>
    public class HsShenNong0103Block : HsGameBaseBlock
    {
        //当前集合
        private List<Transform> _currentItemLists = new List<Transform>();
        public const string NAME = "HsShenNong0103Block";

        /// <summary>
        /// 行李
        /// </summary>
        private Transform _packageTransform;

        /// <summary>
        /// 行李动态
        /// </summary>
        private Animator _packageAnim;

        /// <summary>
        /// 帐篷结束点
        /// </summary>
        private Transform _endPoint;

        /// <summary>
        /// 展示点
        /// </summary>
        private Transform _showPoint;

        /// <summary>
        /// 图片
        /// </summary>
        private Transform _itemAll;

        /// <summary>
        /// 帐篷消失特效
        /// </summary>
        private GameObject _dispearEffect;

        /// <summary>
        /// 场景摄像机
        /// </summary>
        private Camera _sceneCamera;

        /// <summary>
        /// 路径
        /// </summary>
        private Vector3[] _paths = new Vector3[4];

        /// <summary>
        /// 草药列表
        /// </summary>
        private List<Transform> _itemAllLists = new List<Transform>();

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        /// <summary>
        /// Every entry in Items becomes an HsShenNong0103ItemWidget, and the casts in InitItems,
        /// OnAnswerRight and OnAnswerWrong depend on that.
        /// </summary>
        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsShenNong0103ItemWidget>(tran);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            LoadBag();
        }

        /// <summary>
        /// Because this is async void, InitGameData does not wait for it, so the bag controller may
        /// be assigned after play has begun.
        /// </summary>
        private async void LoadBag()
        {
            var anim = await AppCore.Res
                .LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包.controller", Token);
            // The block may be destroyed while the load is awaited; returning here keeps the
            // result from being applied to a destroyed scene.
            if (Destroyed) return;
            if (anim != null)
            {
                // The loaded controller is wrapped in an AnimatorOverrideController before it is
                // given to the bag's animator.
                var controller = new AnimatorOverrideController(anim.Result);
                _packageAnim.runtimeAnimatorController = controller;
            }
        }

        protected override void InitItems(List<string> words)
        {
            // _currentItemLists is rebuilt on each call with the herbs for the current set of
            // choices.
            _currentItemLists.Clear();
            // OutOfOrder reorders the pool in place, so the first four herbs taken below can
            // differ between sets.
            _itemAllLists.OutOfOrder();

            // At least four herbs must remain in the pool, and Items.Length must not exceed four,
            // because the loop below indexes _currentItemLists by item index.
            for (int i = 0; i < 4; i++)
            {
                _currentItemLists.Add(_itemAllLists[i]);
            }

            for (var i = 0; i < Items.Length; i++)
            {
                // Each widget is placed at its herb's position mapped through OnSetPos with the
                // scene camera, then bound to that herb.
                Items[i].transform.position = OnSetPos(_currentItemLists[i].position, _sceneCamera);
                ((HsShenNong0103ItemWidget)Items[i]).SetItem(_currentItemLists[i]);
            }

            base.InitItems(words);
        }

        /// <summary>
        /// 播放正确音效
        /// </summary>
        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // The bag opens together with the right sound, ready to receive the herb.
            _packageAnim.SetTrigger("Open");
            PlayOpenBagSound();
        }

        /// <summary>
        /// 回答正确
        /// </summary>
        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsShenNong0103ItemWidget)itemBase;
            item.SpecialHide();
            // The herb leaves the pool before it flies, so the end-of-game sweep over
            // _itemAllLists skips it.
            _itemAllLists.Remove(item.MedicineTransform);
            // Timeline: a 0.1 s delay and a 0.3 s shake, then the Put trigger after 0.8 s, the 1.2
            // s path flight, and a 0.7 s shrink to zero that starts 0.5 s into the flight.
            item.MedicineTransform.DOShakePosition(0.3f, new Vector3(0.2f, 0.2f, 0f), 12, 90, false, true)
                .SetDelay(0.1f).SetLink(item.MedicineTransform.gameObject).OnComplete(() =>
                {
                    AddTimeOut(() =>
                    {
                        _packageAnim.SetTrigger("Put");
                    }, 0.8f);
                    // GetPath overwrites the shared _paths array with this flight's route just
                    // before DOPath reads it.
                    GetPath(item.MedicineTransform.position, _endPoint.position);
                    //将道具飞入背包
                    item.MedicineTransform.DOScale(0, 0.7f).SetDelay(0.5f).SetLink(item.MedicineTransform.gameObject)
                        .OnStart(() =>
                        {
                            PlayPutBagSound();
                        });
                    item.MedicineTransform.DOPath(_paths, 1.2f).SetLink(item.MedicineTransform.gameObject).OnStart(() =>
                    {
                        // When the flight starts, the herb is moved to layer 0, with SetLayer's
                        // second argument set to true.
                        item.MedicineTransform.gameObject.SetLayer(0,true);
                    }).OnComplete(() =>
                    {
                        // The counter advances only after the herb has reached the bag.
                        _currentRoundCount++;
                        item.MedicineTransform.gameObject.SetActive(false);
                        if (_currentRoundCount == RoundCount)
                        {
                            // Every leftover herb gets a disappear effect: copies of
                            // _dispearEffect under the same parent for all but the last herb, and
                            // the original object itself for the last. Each herb is then scaled to
                            // zero.
                            for (var i = 0; i < _itemAllLists.Count; i++)
                            {
                                if (i == _itemAllLists.Count - 1)
                                {
                                    _dispearEffect.transform.position = _itemAllLists[i].transform.position;
                                    EffectManager.PlayHolders(_dispearEffect.name, _dispearEffect);
                                }
                                else
                                {
                                    var goEffect = GameObject.Instantiate(_dispearEffect,
                                        _itemAllLists[i].transform.position,
                                        Quaternion.identity,
                                        _dispearEffect.transform.parent);
                                    EffectManager.PlayHolders(goEffect.name, goEffect);
                                }

                                _itemAllLists[i].transform.localScale = Vector3.zero;
                            }

                            // After 0.8 s the bag scales, turns and moves to the show point over 1
                            // s; the Shake trigger and the base answer handling follow only when
                            // the move completes.
                            AddTimeOut(() =>
                            {
                                _packageAnim.transform.DOScale(_showPoint.localScale, 1)
                                    .SetLink(_packageAnim.gameObject);
                                _packageAnim.transform
                                    .DORotate(_showPoint.eulerAngles, 1)
                                    .SetLink(_packageAnim.gameObject);
                                _packageAnim.transform.DOMove(_showPoint.position, 1).SetLink(_packageAnim.gameObject)
                                    .OnComplete(() =>
                                    {
                                        _packageAnim.SetTrigger("Shake");
                                        base.OnAnswerRight(item);
                                    });
                            }, 0.8f);
                        }
                        else
                        {
                            base.OnAnswerRight(item);
                        }
                       
                    });
                });
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget itemBase)
        {
            Audio.Sound.PlayAsync(
                "hscharactershennong.seg/audio/sound/snhd0103001.ogg",
                Token);
            var item = (HsShenNong0103ItemWidget)itemBase;
            // This plays the wrong-answer effect that SetItem found under this herb.
            EffectManager.PlayHolders(item.Effectt.name, item.Effectt);
            base.OnAnswerWrong(item);
        }

        /// <summary>
        /// Builds a curved four-point route into _paths. Example: start (0,0,0) and end (10,2,0)
        /// give middle points (7,2.6,2) and (9,2.6,1), so the herb rises and bows toward positive z
        /// before it lands.
        /// </summary>
        private Vector3[] GetPath(Vector3 starPos, Vector3 endPos)
        {
            var bezierX = (endPos.x - starPos.x) * 0.7f + starPos.x;
            var bezierX1 = (endPos.x - starPos.x) * 0.9f + starPos.x;
            var bezierY = (endPos.y - starPos.y) * 0.7f + starPos.y;
            var bezierZ = (endPos.z - starPos.z) * 0.7f + starPos.z;
            var bezierZ1 = (endPos.z - starPos.z) * 0.9f + starPos.z;
            _paths[0] = starPos;
            _paths[1] = new Vector3(bezierX, bezierY + 1.2f, bezierZ + 2f);
            _paths[2] = new Vector3(bezierX1, endPos.y + 0.6f, bezierZ1 + 1f);
            _paths[3] = endPos;
            return _paths;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _packageTransform = FindObjectInGame<Transform>("Camera/汉字@背包_剧情_NOani_0 (1)");
            // The bag's Animator is on the same object as the bag transform.
            _packageAnim = _packageTransform.GetComponent<Animator>();
            // The landing point is found under the bag and is read at the moment each flight
            // starts.
            _endPoint = FindObjectInGame<Transform>("Camera/汉字@背包_剧情_NOani_0 (1)/落点");
            _showPoint = FindObjectInGame<Transform>("Camera/展示点");
            _itemAll = FindObjectInGame<Transform>("草药");

            // The herbs are gathered in child order into the pool, which is then shuffled and
            // shrunk by one herb per correct answer.
            for (var i = 0; i < _itemAll.childCount; i++)
            {
                _itemAllLists.Add(_itemAll.GetChild(i));
            }

            _dispearEffect = FindObjectInGame("帐篷消失特效");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
        }
    }
}
