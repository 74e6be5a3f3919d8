/*
 * Runs the wood-cutting round: each right answer flies the chosen item's knife to a screen point,
 * then CutWood plays this round's share of the cutting steps on the knife Animator. Next it slides
 * the scene knife model away and, on the final round, starts the flow effect and moves the camera.
 * _currentStep grows across rounds, so the animator integer runs upward through all rounds. The
 * chip effect is loaded asynchronously and is checked for null before each use.
 */
using System.Collections;
using App.Main;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Res;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.History
{
	/// <summary>
    /// 削木头
    /// </summary>
    public class HsZuChongZhi0403Block : HsGameBaseBlock
    {
        public const string NAME = nameof(HsZuChongZhi0403Block);
        /// <summary>
        /// Split evenly by integer division: a RoundCount of 3 gives 4 steps per round, and a
        /// RoundCount of 5 gives 2 steps per round, so only 10 steps in total.
        /// </summary>
        private readonly int _maxNum = 12;

        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private Animator _knifeAnima;
        // 受击特效
        private GameObject _effect;
        private GameObject _knifeObj;
        private Transform _knifeModel;
        private Transform _effectParent;
        /// <summary>
        /// Never reset, so it continues from one round to the next.
        /// </summary>
        private int _currentStep;

        //初始位置
        private Vector3 _knifePos;
        private Vector3 _targetPos;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
	    	base.InitGameData();
			
			_knifeObj.SetActive(false);
			// The flow widget sits on the animated knife object and is started only on the final
			// round.
			_fluteFlow = AddWidget<FlowEffectControllerWidget>(_knifeObj.transform);
			_fluteFlow.NewSequence(false, false);

			_fluteFlow.rotationAmountX = 2f;
			_fluteFlow.rotationAmountY = 2f;
			_fluteFlow.rotationAmountZ = 2f;
	    
	        // _knifeModel is set in AddItemWidget. The stored position is used to reset the model
	        // after each slide-away.
	        _knifePos      = _knifeModel.position;
            _targetPos     = OnSetPos(_knifeModel.position, _sceneCamera);
            LoadEffect();
        }

        private FlowEffectControllerWidget _fluteFlow;

        private async void LoadEffect()
        {
            var task = AppCore.Res.LoadAsync<GameObject>($"historystory.seg/effect/木头碎屑/木头碎屑.prefab",Token);
            IRes<GameObject> effectRes = await task;
            if (!effectRes.IsLoaded || Destroyed)
                return;
            // It stays null until loading succeeds; CutWood skips it while null.
            _effect = Object.Instantiate(effectRes.Result, _effectParent);
            _effect.SetActive(false);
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
        
        protected override void AddItemWidget(int index, Transform tran)
        {
            _knifeModel = FindObjectInGame<Transform>("削木头/新汉字-小刀 (3D点)");
            var widget = AddWidget<HsZuChongZhi0403ItemWidget>(tran);
            Items[index] = widget;
            // Each item gets its own copy of the scene knife model under its widget.
            var loadKnifeModel = Object.Instantiate(_knifeModel, widget.transform);
            widget.SetItem(loadKnifeModel.transform);
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            var currentItem = item as HsZuChongZhi0403ItemWidget;
            currentItem.SpecialHide();
            var sword = currentItem.Sword;
            // The scale, rotate and move tweens all last 1 s, so CutWood starts when all three
            // finish.
            sword.DOScale(Vector3.one * 870, 1).SetLink(sword.gameObject);
            sword.DOLocalRotate(new Vector3(39.439f, -47.31f, 151.02f), 1).SetLink(sword.gameObject);
            sword.DOMove(_targetPos, 1).OnComplete(() =>
            {
                AddCoroutine(CutWood(currentItem));
            }).SetLink(sword.gameObject);
        }

        private IEnumerator CutWood(HsZuChongZhi0403ItemWidget item)
        {
            item.Sword.gameObject.SetActive(false);
	    
            _knifeObj.SetActive(true);
            for (int i = 0; i < _maxNum / RoundCount; i++)
            {
                // The step is raised before it is sent, so the first value sent is 1.
                _currentStep++;
                _knifeAnima.SetInteger("削木头", _currentStep);

                Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty04001.ogg", Token, false);
                // Each step takes 1.2 s, with chips shown from 0.2 s. Four steps take 4.8 s.
                yield return Coro.Wait(0.2f);
                if (_effect != null) _effect.SetActive(true);
                yield return Coro.Wait(1f);
                if (_effect != null) _effect.SetActive(false);
            }

            _knifeObj.SetActive(false);
	    
            var go = _knifeModel.gameObject;
            go.SetActive(true);

            // The model slides 5 units right over 3 s, then hides and returns to _knifePos for the
            // next round.
            _knifeModel.DOBlendableMoveBy(Vector3.right * 5, 3).OnComplete(() =>
            {
                go.SetActive(false);
                _knifeModel.position = _knifePos;
            }).SetLink(go);
	    
	    // The count is raised only here, after the cutting, unlike the item's own tween.
	    _currentRoundCount++;
		
            yield return Coro.Wait(0.5f);
            if (_currentRoundCount >= RoundCount)
            {
	        _knifeObj.SetActive(false);
	        _fluteFlow.StartFlow();
                _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject);
                // The wait of 1.5 s lets the 1 s camera move finish before the base flow resumes.
                yield return Coro.Wait(1.5f);
            }
            base.OnAnswerRight(item);
        }
    }
}
