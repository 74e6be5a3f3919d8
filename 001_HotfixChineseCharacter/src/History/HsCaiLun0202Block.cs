/*
 * Runs a round-based knife-whittling game. Each right answer flies that item's knife copy to a
 * point set by the camera. A coroutine then plays several cutting-animation steps with sound and
 * wood shavings, slides the scene knife model away and counts the round before the base answer
 * handling runs. FindGameObject supplies the scene references and AddItemWidget sets _knifeModel,
 * which InitGameData then reads for the knife's start and target positions. _currentStep is never
 * reset, so the animator step keeps rising across rounds.
 */
using DG.Tweening;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsCaiLun0202Block : HsGameBaseBlock
    {
        /// <summary>
        /// 最大次数
        /// </summary>
        readonly int _maxNum = 12;
        /// <summary>
        /// 当前第几步
        /// </summary>
        int _currentStep;
        /// <summary>
        /// 刀原始位置
        /// </summary>
        Vector3 _knifePos;
        /// <summary>
        /// 刀目标位置
        /// </summary>
        Vector3 _targetPos;

        /// <summary>
        /// Block名称
        /// </summary>
        public const string NAME = "HsCaiLun0202Block";

        /// <summary>
        /// 摄像机
        /// </summary>
        private Camera _sceneCamera;
        /// <summary>
        /// 摄像机目的地
        /// </summary>
        private Transform _cameraEndPoint;
        /// <summary>
        /// 砍木头动画
        /// </summary>
        private Animator _knifeAnima;
        /// <summary>
        /// 木头粉末
        /// </summary>
        private GameObject _effect;
        /// <summary>
        /// 木头粉末父级
        /// </summary>
        private Transform _effectParent;
        /// <summary>
        /// 小刀
        /// </summary>
        private GameObject _knifeObj;
        private Transform _knifeModel;
        private FlowEffectControllerWidget _fluteFlow;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // 初始化
            _knifeObj.SetActive(false);
            // The flow widget is attached to the animated knife, so its effect plays only in the
            // final round, when CutWood calls StartFlow.
            _fluteFlow = AddWidget<FlowEffectControllerWidget>(_knifeObj.transform);
            _fluteFlow.NewSequence(false, false);
            _fluteFlow.rotationAmountX = 2f;
            _fluteFlow.rotationAmountY = 2f;
            _fluteFlow.rotationAmountZ = 2f;
            // This start position is restored after each slide-away tween, so every round's knife
            // model starts from the same place.
            _knifePos = _knifeModel.position;
            // Computed once, this is the common destination for every flown item knife in
            // OnAnswerRight.
            _targetPos = OnSetPos(_knifeModel.position, _sceneCamera);
            LoadEffect();
        }

        /// <summary>
        /// 加载木屑
        /// </summary>
        private async void LoadEffect()
        {
            // If the load fails or the block is destroyed first, _effect stays null, and CutWood
            // then skips the shavings.
            var res = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/effect/木头碎屑/木头碎屑.prefab", Token);
            if (!res.IsLoaded || Destroyed)
            {
                return;
            }
            _effect = Object.Instantiate(res.Result, _effectParent);
            _effect.SetActive(false);
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            // The same model is found again on each call; each item gets its own clone, parented
            // under the item's transform.
            _knifeModel = FindObjectInGame<Transform>("GameObject/削木头/新汉字-小刀 (3D点)");
            var item = AddWidget<HsCaiLun0202ItemWidget>(tran);
            Items[index] = item;
            var sword = Object.Instantiate(_knifeModel, item.transform);
            item.SetItem(sword.transform);
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            var currentItem = (HsCaiLun0202ItemWidget)item;
            // The three one-second tweens run together, and only the move's completion starts the
            // cutting coroutine; SetLink ends each tween with the knife's GameObject.
            currentItem.SpecialHide();
            var item1 = currentItem.Sword;
            item1.DOScale(Vector3.one * 870f, 1).SetLink(item1.gameObject);
            item1.DOLocalRotate(new Vector3(33.75f, -5.3f, 166), 1).SetLink(item1.gameObject);
            item1.DOMove(_targetPos, 1).OnComplete(() => { AddCoroutine(CutWood(currentItem)); }).SetLink(item1.gameObject);
        }

        private System.Collections.IEnumerator CutWood(HsCaiLun0202ItemWidget item)
        {
            // The flown copy is swapped for the animated scene knife, which plays the cuts.
            item.Sword.gameObject.SetActive(false);
            _knifeObj.SetActive(true);
            // Integer division sets the cuts per round: with RoundCount 3 each round cuts 4 times,
            // and _currentStep runs 1 to 12 over the game; with RoundCount 5 it is 2 per round, 10
            // cuts in all.
            for (int i = 0; i < _maxNum / RoundCount; i++)
            {
                _currentStep += 1;
                _knifeAnima.SetInteger("削木头", _currentStep);
                Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty04001.ogg", Token);
                yield return ILRuntime.Redstone.Coro.Wait(0.2f);
                // Shavings appear 0.2s after the cut starts and stay for 1s; _effect is only set
                // by LoadEffect, so it is skipped until the prefab has finished loading.
                if (_effect != null) _effect.SetActive(true);
                yield return ILRuntime.Redstone.Coro.Wait(1f);
                if (_effect != null) _effect.SetActive(false);
            }
            _knifeObj.SetActive(false);
            var flyRigidbody = _knifeModel.gameObject;
            flyRigidbody.SetActive(true);
            // The coroutine does not wait for this 3-second slide of 5 units to the right; after
            // it, the model is hidden and returned to _knifePos.
            _knifeModel.DOBlendableMoveBy(Vector3.right * 5, 3).OnComplete(() =>
            {
                flyRigidbody.SetActive(false);
                _knifeModel.position = _knifePos;
            }).SetLink(flyRigidbody);
            _currentRoundCount += 1;
            yield return ILRuntime.Redstone.Coro.Wait(0.5f);
            // Only after the last round do the flow effect and the one-second camera move play,
            // with a 1.5-second wait so they finish before the base handling.
            if (_currentRoundCount >= RoundCount)
            {
                _knifeObj.SetActive(false);
                _fluteFlow.StartFlow();
                _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject);
                yield return ILRuntime.Redstone.Coro.Wait(1.5f);
            }
            // The base right-answer handling runs only once the cutting sequence has finished.
            base.OnAnswerRight(item);
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("GameObject/Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("GameObject/CameraEndPoint");
            _knifeAnima = FindObjectInGame<Animator>("GameObject/削木头/汉字@小刀_互动_削木头新_1");
            _effectParent = FindObjectInGame("GameObject/削木头/汉字@小刀_互动_削木头新_1/新汉字-盘古斧柄").transform;
            _knifeObj = FindObjectInGame("GameObject/削木头/汉字@小刀_互动_削木头新_1/小刀");
        }
    }
}
