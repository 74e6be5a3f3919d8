/*
 * Runs a round-based level where each right answer flies a hoe model into 多宝. A coroutine then
 * plays the hoeing animation, switches the next land plot from 荒地 to 耕地 and walks 多宝 to the next
 * movement point. After the last round, 多宝 walks to the final point and turns to the camera while
 * the camera moves to CEP. Base answer handling waits until these finish.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using static Hotfix.Audio;
using App.Main;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsShenNong0403Block : HsGameBaseBlock
    {
        public const string NAME = "HsShenNong0403Block";

        /// <summary>
        /// 所有移动点的父对象
        /// </summary>
        private Transform _endPointAll;

        /// <summary>
        /// 最终消失点
        /// </summary>
        private Transform _endPoint;

        /// <summary>
        /// 摄像头
        /// </summary>
        private Camera _sceneCamera;

        /// <summary>
        /// 摄像头最终消失点
        /// </summary>
        private Transform _cameraEndPoint;

        /// <summary>
        /// 多宝动画
        /// </summary>
        private Animator _duoBaoAnim;

        /// <summary>
        /// 锄头动画
        /// </summary>
        private Animator _chuTouAnim;

        /// <summary>
        /// 每一次多宝移动的坐标移动点
        /// </summary>
        private List<Transform> _endPointLists = new List<Transform>();

        /// <summary>
        /// 锄头特效
        /// </summary>
        private GameObject _hoeEffect;

        /// <summary>
        /// 土地
        /// </summary>
        private Transform[] _lands;

        /// <summary>
        /// 当前耕地下标
        /// </summary>
        private int _index;

        /// <summary>
        /// 锄头模型预制体
        /// </summary>
        private GameObject _itemPre;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            var xPreload = await AppCore.Res.LoadAsync<GameObject>("hscharactershennong.seg/prefab/item/锄头.prefab", Token);
            if (Destroyed)
                return;
            // On a failed or null load, _itemPre stays null and AddItemWidget adds widgets without
            // a hoe model. base.Load is still awaited, with cancellation returned as a result
            // instead of thrown.
            if (xPreload != null && xPreload.Result != null)
            { _itemPre = xPreload.Result; }
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsShenNong0403ItemWidget>(tran);
            if (_itemPre != null)
            {
                // Each widget gets its own copy, parented under the widget transform and passed to
                // SetItem.
                var go = Object.Instantiate(_itemPre, tran);
                ((HsShenNong0403ItemWidget)Items[index]).SetItem(go.transform);
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _endPointAll = FindObjectInGame<Transform>("移动位置信息");
            _endPoint = FindObjectInGame<Transform>("最终位置");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CEP");
            _duoBaoAnim = FindObjectInGame<Animator>("多宝");
            _chuTouAnim = FindObjectInGame<Animator>("多宝/锄头");
            _hoeEffect = FindObjectInGame("多宝/锄头/锄地特效");
            // There are exactly six plots. Weeding indexes them with _index, one per right answer,
            // in order.
            _lands = new Transform[6];
            _lands[0] = FindObjectInGame<Transform>("新汉字-土地/1");
            _lands[1] = FindObjectInGame<Transform>("新汉字-土地/2");
            _lands[2] = FindObjectInGame<Transform>("新汉字-土地/3");
            _lands[3] = FindObjectInGame<Transform>("新汉字-土地/4");
            _lands[4] = FindObjectInGame<Transform>("新汉字-土地/5");
            _lands[5] = FindObjectInGame<Transform>("新汉字-土地/12");
            // Movement points are taken in child order. Weeding reads entry _currentRoundCount
            // after incrementing it, so the first right answer walks to entry 1.
            foreach (Transform child in _endPointAll)
            {
                _endPointLists.Add(child);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsShenNong0403ItemWidget)itemBase;
            itemBase.SpecialHide();
            // The hoe grows to scale 100 from 0.3 s to 0.5 s, ending together with its 0.5 s move
            // to where OnSetPos maps 多宝 for the scene camera.
            item.HoeTransform.DOScale(100, 0.2f).SetDelay(0.3f).SetLink(item.HoeTransform.gameObject);
            item.HoeTransform.DOMove(OnSetPos(_duoBaoAnim.transform.position, _sceneCamera), 0.5f).SetLink(item.HoeTransform.gameObject).OnComplete(() =>
            {
                item.HoeTransform.gameObject.SetActive(false);
                // Hiding the flown hoe hands over to the hoe under 多宝, which Weeding activates.
                AddCoroutine(Weeding(item));
            });
        }

        private IEnumerator Weeding(HsShenNong0403ItemWidget item)
        {
            _chuTouAnim.gameObject.SetActive(true);
            _ = Sound.PlayAsync("hscharactershennong.seg/audio/sound/snhd0403001.ogg", Token, false);
            _duoBaoAnim.SetTrigger("除草");
            _chuTouAnim.SetTrigger("除草");
            EffectManager.HideHolders(_hoeEffect.name, _hoeEffect);
            EffectManager.PlayHolders(_hoeEffect.name, _hoeEffect);
            // The plot switches only after this 2.4 s wait, and 多宝 starts walking 2.2 s after
            // that.
            yield return Coro.Wait(2.4f);
            var trans = _lands[_index];
            trans.Find("荒地").gameObject.SetActive(false);
            trans.Find("耕地").gameObject.SetActive(true);
            _ = Sound.PlayAsync("hscharactershennong.seg/audio/sound/snhd0403002.ogg", Token, false);
            // _index and _currentRoundCount rise together, so the second answer turns plot 1 and
            // walks to point 2.
            _index++;
            _currentRoundCount++;
            yield return Coro.Wait(2.2f);
            _chuTouAnim.gameObject.SetActive(false);
            _duoBaoAnim.SetTrigger("Walk");
            _duoBaoAnim.transform.DOLookAt(_endPointLists[_currentRoundCount].position, 0.3f).SetLink(_duoBaoAnim.gameObject);
            // On the fourth answer only, 多宝 also takes the point's rotation, starting at 0.9 s,
            // after the 0.3 s look-at.
            if (_currentRoundCount == 4)
            {
                _duoBaoAnim.transform.DORotate(_endPointLists[_currentRoundCount].eulerAngles, 0.3f).SetDelay(0.9f).SetLink(_duoBaoAnim.gameObject);
            }

            _duoBaoAnim.transform.DOMove(_endPointLists[_currentRoundCount].position, 1f).SetLink(_duoBaoAnim.gameObject);
            // The 1 s wait matches the 1 s move, so the round check runs once 多宝 arrives.
            yield return Coro.Wait(1);
            if (_currentRoundCount >= RoundCount)
            {
                _duoBaoAnim.transform.DOLookAt(_endPoint.position, 0.3f).SetLink(_duoBaoAnim.gameObject);
                _duoBaoAnim.transform.DOMove(_endPoint.position, 1f).SetLink(_duoBaoAnim.gameObject).OnComplete(() =>
                {
                    // The camera position is flattened to 多宝 height, so the look-at turns it only
                    // around the vertical.
                    var pos = _sceneCamera.transform.position;
                    pos.y = _duoBaoAnim.transform.position.y;
                    _duoBaoAnim.transform.DOLookAt(pos, 0.3f).SetLink(_duoBaoAnim.gameObject);
                    _duoBaoAnim.SetTrigger("Happy");
                    PlayDuoBaoHappySound();
                    // The base answer handling runs only after the camera reaches CEP.
                    _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_sceneCamera.gameObject).OnComplete(() =>
                   {
                       base.OnAnswerRight(item);
                   });
                });
            }
            else
            {
                // Earlier rounds return 多宝 to Idle and hand over to the base handling right away.
                _duoBaoAnim.SetTrigger("Idle");
                base.OnAnswerRight(item);
            }
        }
    }
}
