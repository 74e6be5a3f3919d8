/*
 * Runs a round-based answer level where each right answer flies an item effect to the next point
 * of a wood magic circle. Load adds the circle prefab as a MagicCircleWidget, and FindGameObject
 * caches the camera, rope and camera end point. OnAnswerRight uses the shared _currentRoundCount
 * to choose the point and lights it when the flight lands. After the last round it plays the
 * finish sequence before the base class takes over.
 */
using System;
using App.Main;
using static Hotfix.AppCore;
using Babybus.Evo.SubAppSys;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Hotfix.ChineseCharacter.History
{
    // 魔法阵消多宝的汉字
    public class HsJingKe0103Block : HsGameBaseBlock
    {
        public const string NAME = "HsJingKe0103Block";
        /// <summary>
        /// Drives both the effect path in InitData and the prefab path in Load, so the effect and
        /// the circle are always of the same type.
        /// </summary>
        private HsGameBaseBlock.MagicCircleType _magicType = HsGameBaseBlock.MagicCircleType.木魔法阵;
        private Camera _sceneCamera;
        private Transform _rope;
        private Transform _cameraEndPoint;
        private MagicCircleWidget _magicCircle;
       

        //游戏数据初始化
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetMagicCircleItemEffectPath(_magicType);
            _itemEffectNum = 1;
        }

        protected override async UniTask Load()
        {
            await base.Load().SuppressCancellationThrow();
            var res = await AppCore.Res.LoadAsync<GameObject>(this.GetMagicCirclePath(_magicType),
                    Token);
            // The block may be destroyed while the prefab is loading; returning here avoids
            // instantiating into a view that no longer exists.
            if (Destroyed)
                return;
            if (res != null && res.Result != null)
            {
                var itemTemplate = UnityEngine.Object.Instantiate(res.Result, _view.GamePrefab.transform);
                itemTemplate.transform.localScale = new Vector3(1.35f, 1.35f, 1.35f);
                itemTemplate.transform.localPosition = new Vector3(-3.62f, 0.04f, 3.77f);
                itemTemplate.transform.localEulerAngles = new Vector3(0, -3.682f, 0);
                _magicCircle = AddWidget<MagicCircleWidget>(itemTemplate.transform);
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _rope = FindObjectInGame<Transform>("新汉字-荆轲关卡-绳子");

            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // Index 0 is the only effect instance (_itemEffectNum is 1), the one that flew in
            // OnAnswerRight.
            _itemEffectTrans[0].gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            PlayMagicCircleItemEffectSound(_magicType);
            _itemEffectTrans[0].position = item.transform.position;
            _itemEffectTrans[0].gameObject.SetActive(true); 
            // Flies for 1 s to the OnSetPos result for this round's circle point, so Points needs
            // at least RoundCount entries; SetLink kills the tween if the effect object is
            // destroyed.
            _itemEffectTrans[0].DOMove(OnSetPos(_magicCircle.Points[_currentRoundCount].position, _sceneCamera), 1f).SetLink(_itemEffectTrans[0].gameObject).OnComplete(()=>
            {
                _magicCircle.PlayPoint(_currentRoundCount);
                // The counter advances only after landing; with RoundCount 3 the third landing
                // makes it 3 and takes the finish branch, while earlier rounds wait 1 s before the
                // base class continues.
                _currentRoundCount++;
                if (_currentRoundCount == RoundCount)
                {
                    _magicCircle.PlayFinishEffect();
                    _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1.2f).SetLink(_sceneCamera.gameObject);
                    _rope.DOScale(new Vector3(3f, 3f, 3f), 1.2f).SetLink(_rope.gameObject).OnComplete(()=>
                    {
                        base.OnAnswerRight(item);
                    }); 
                }
                else
                {
                    AddTimeOut(()=>{
                        base.OnAnswerRight(item);
                    },1f);
                }
            }); 
        }
    }
}
