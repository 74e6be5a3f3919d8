/*
 * Runs a round-based game where each correct answer turns the chosen item's watermelon into two
 * scene watermelons that fly from the item's on-screen spot onto their places. Load fetches the
 * watermelon prefab before the base loading so AddItemWidget can attach a copy to each item.
 * FindGameObject gathers the scene watermelons in child order; round n uses children 2n and 2n+1,
 * and the landing of the second one advances the round. On the last round the scene camera moves
 * to an end point before the base right-answer handling runs.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using Random = System.Random;

namespace Hotfix.ChineseCharacter.History
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    [SuppressMessage("ReSharper", "CheckNamespace")]
    public class HsMengMu0303Block : HsGameBaseBlock
    {
        public const string NAME = nameof(HsMengMu0303Block);

        private GameObject _itemPre;
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private Transform _startPoint;
        private Transform[] _watermelonList;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }
        protected override async UniTask Load()
        {
            var res =await AppCore.Res.LoadAsync<GameObject>("hscharactermengmu.seg/prefab/item/西瓜.prefab", Token);

            // If destroyed while loading, base.Load is skipped entirely.
            if (Destroyed) return;
            if (res!=null&&res.Result!=null)
            {
                _itemPre = res.Result;
            }
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsMengMu0303ItemWidget>(tran);
            // Without a loaded prefab the widget is still added but is never given a watermelon.
            if (_itemPre!=null)
            {
                var obj= GameObject.Instantiate(_itemPre, tran);
                ((HsMengMu0303ItemWidget)Items[index]).SetItem(obj.transform);
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = this.FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = this.FindObjectInGame<Transform>("CameraEndPoint");
            _startPoint = this.FindObjectInGame<Transform>("西瓜起始旋转大小");
            var parent= this.FindObjectInGame<Transform>("西瓜");
            _watermelonList = new Transform[parent.childCount];
            for (int i = 0; i < parent.childCount; i++)
            {
                _watermelonList[i] = parent.GetChild(i);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            HsMengMu0303ItemWidget item= (HsMengMu0303ItemWidget)itemBase;
            item.SpecialHide();
            Vector3 screenPos = AppCore.UI.UICamera.WorldToScreenPoint(item.Watermelon.position);
            // The item's UI-camera position becomes a screen point; z 10 makes ScreenToWorldPoint
            // place the start point 10 units in front of the scene camera, where the item appears
            // on screen.
            screenPos.z = 10;
            _startPoint.position = _sceneCamera.ScreenToWorldPoint(screenPos);
            
            item.Watermelon.gameObject.SetActive(false);//隐藏显示用的节点

            // Round 1 uses children 2 and 3; both tweens last 1 s, so only the second needs the
            // callback, and the parent needs 2 × RoundCount children.
            MoveWatermelon(_currentRoundCount*2, null);//创建第一个西瓜
            MoveWatermelon(_currentRoundCount*2+1, () =>//创建第二个西瓜
            {
                _currentRoundCount++;
                Audio.Sound.PlayAsync("hscharactermengmu.seg/audio/sound/mm0303001.ogg", Token);
                if (_currentRoundCount >= RoundCount) //完成游戏
                {
                    _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject).OnComplete(() =>
                    {
                        base.OnAnswerRight(item);
                    });
                }
                else//下一步
                {
                    base.OnAnswerRight(item);
                }
            });
        }


        //index为第几个西瓜、回调
        private void MoveWatermelon(int index,Action callback)
        {
            var watermelon = _watermelonList[index];
            watermelon.gameObject.SetActive(true);

            // From() runs the tweens backwards: each watermelon starts at scale 0.8 with the start
            // point's rotation and position, and ends at its own placed pose.
            watermelon.DOScale(0.8f, 1).From().SetLink(watermelon.gameObject);
            watermelon.DORotateQuaternion(_startPoint.rotation, 1).From().
                SetLink(watermelon.gameObject);
            watermelon.DOMove(_startPoint.position, 1).From().
                SetLink(watermelon.gameObject).OnComplete(() =>
                {
                    callback?.Invoke();
                });
        }
    }


}
