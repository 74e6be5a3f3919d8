/*
 * Runs one quiz round in which each item holds a copy of the scene's knife model. A correct pick
 * tweens that copy to a spot derived from the knife's position. A coroutine then shows the
 * animated knife and steps a carving animation integer with sound and a chip effect, then slides
 * the model away. After the final round it also starts the flow effect and moves the camera, and
 * only then does the base class finish the answer. _currentStep carries over between rounds, so
 * each round continues the carving from where the last one stopped.
 */
using System.Collections;
using App.Main;
using static Hotfix.AppCore;
using DG.Tweening;
using Hotfix.ChineseCharacter.Misc;
using UnityEngine;
using Coro = ILRuntime.Redstone.Coro;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSuiRen0403Block : HsGameBaseBlock
    {
        public const string NAME = "HsSuiRen0403Block";

        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private Animator _knifeAnima;
        /// <summary>
        /// The total number of carving steps, shared out evenly across the rounds.
        /// </summary>
        private readonly int _maxNum = 12;
        private GameObject _effect;
        private Transform _effectParent;
        private GameObject _knifeObj;
        private Transform _knifeModel;
        private int _currentStep;
        private Vector3 _knifePos;
        private Vector3 _targetPos;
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
            // The animated knife stays hidden until CutWood shows it.
            _knifeObj.SetActive(false);
            _fluteFlow = AddWidget<FlowEffectControllerWidget>(_knifeObj.transform);
            _fluteFlow.NewSequence(false, false);
            _fluteFlow.rotationAmountX = 2;
            _fluteFlow.rotationAmountY = 2;
            _fluteFlow.rotationAmountZ = 2;
            // The model's starting position, used to reset it after each slide.
            _knifePos = _knifeModel.position;
            _targetPos = OnSetPos(_knifeModel.position, _sceneCamera);
            LoadEffect();
        }

        /// <summary>
        /// If loading fails or is late, _effect stays null and CutWood carves without showing the
        /// effect.
        /// </summary>
        private async void LoadEffect()
        {
            var res = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/effect/木头碎屑/木头碎屑.prefab", Token);
            if (Destroyed)
                return;
            if (res != null && res.IsLoaded)
            {
                _effect = GameObject.Instantiate(res.Result, _effectParent);
                _effect.SetActive(false);
            }
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            _knifeModel = FindObjectInGame<Transform>("削木头/新汉字-小刀 (3D点)");
            var item = AddWidget<HsSuiRen0403ItemWidget>(tran);
            Items[index] = item;
            // Each item gets its own copy of the knife model, parented under its transform.
            item.SetItem(GameObject.Instantiate(_knifeModel, item.transform).transform);
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            var currentItem = (HsSuiRen0403ItemWidget)item;
            currentItem.SpecialHide();
            var sword = currentItem.Sword;
            // Scale, rotation and move all take 1 s. Carving starts only when the move completes.
            sword.DOScale(Vector3.one * 870, 1).SetLink(sword.gameObject);
            sword.DOLocalRotate(new Vector3(33.75f, -5.3f, 166), 1).SetLink(sword.gameObject);
            sword.DOMove(_targetPos, 1)
                .SetLink(sword.gameObject).OnComplete(() => AddCoroutine(CutWood(currentItem)));
        }

        private IEnumerator CutWood(HsSuiRen0403ItemWidget item)
        {
            item.Sword.gameObject.SetActive(false);
            _knifeObj.SetActive(true);
            // This is integer division. With RoundCount 3 each round carves 4 steps; with 5 it
            // carves 2, which makes 10 steps in total.
            var max = _maxNum / RoundCount;
            for (int i = 0; i < max; i++)
            {
                // Incrementing first means the first step sent to the animator is 1.
                _currentStep++;
                _knifeAnima.SetInteger("削木头", _currentStep);
                Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty04001.ogg", Token);
                // The chips appear 0.2 s after each stroke and last 1 s, so each step takes about
                // 1.2 s.
                yield return Coro.Wait(0.2f);
                if (_effect != null)
                    _effect.SetActive(true);
                yield return Coro.Wait(1);
                if (_effect != null)
                    _effect.SetActive(false);
            }

            _knifeObj.SetActive(false);
            var model = _knifeModel.gameObject;
            model.SetActive(true);
            // The model slides 5 units right over 3 s, then is hidden and put back at _knifePos,
            // ready for the next round.
            _knifeModel.DOBlendableMoveBy(Vector3.right * 5, 3).OnComplete(() =>
            {
                model.SetActive(false);
                _knifeModel.position = _knifePos;
            }).SetLink(model);
            // The round is counted before the pause, so the final-round check below sees this
            // round.
            _currentRoundCount++;
            yield return Coro.Wait(0.5f);
            if (_currentRoundCount >= RoundCount)
            {
                _knifeObj.SetActive(false);
                _fluteFlow.StartFlow();
                _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject);
                yield return Coro.Wait(1.5f);
            }
            base.OnAnswerRight(item);
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            _knifeAnima = FindObjectInGame<Animator>("削木头/汉字@小刀_互动_削木头_01");
            _effectParent = FindObjectInGame("削木头/汉字@小刀_互动_削木头_01/新汉字-盘古斧柄").transform;
            _knifeObj = FindObjectInGame("削木头/汉字@小刀_互动_削木头_01/小刀");
        }
    }
}
