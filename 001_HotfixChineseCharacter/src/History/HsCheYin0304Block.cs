/*
 * Runs a cup-washing game. Each correct answer flies an effect to the round's cup, and the cup
 * then travels a curved path into the water under the wash point. While the cup washes, a rocking
 * tween runs and `_dirtyValue` is driven toward 0 through a shader property. The path is then
 * reversed, the cup is restored, effects play, and the round advances. After the last round the
 * camera moves before base handling. `_currentRoundCount` indexes `_teaCups`. `_paths`,
 * `_pathTween`, `_dirtyValue` and the effect objects are reused every round.
 */
using App.Main;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History {
	public class HsCheYin0304Block : HsGameBaseBlock {
		public const string NAME = "HsCheYin0304Block";
		/// <summary>
		/// Holds three world-space points: start, control and end, rebuilt by `CreateNewPath` each
		/// round.
		/// </summary>
		private Vector3[]     _paths = new Vector3[3];

		private Tween        _pathTween;
		private Tween        _washTween;
		private Camera       _targetCamera;
		private Transform    _washPosTran;
		private Transform    _endPointTran;
		private Transform    _cameraEndPoint;
		private Transform    _itemEffect;
		private GameObject   _intoEffect;
		private GameObject   _washEffect;
		private GameObject   _outWaterEffect;
		private GameObject   _clearEffect;
		private GameObject   _currentShadow;
		private Transform[]  _teaCups;
		private MeshRenderer _currentCup;
		private MeshRenderer _currentCover;
		/// <summary>
		/// Shader `_Transitions` value: 0.84 at the start of a wash, tweened to 0, and reset
		/// afterwards.
		/// </summary>
		private float _dirtyValue = 0.84f;
		private MaterialPropertyBlock _materialBlock;
		private Transform _oriParent;
		private Vector3 _pos;
		protected override void InitData() {
			base.InitData();
			_itemEffectPath = GetCommonItemEffectPath();
			_itemEffectNum  = 1;
		}
		protected override void InitGameData() {
			base.InitGameData();
			_itemEffect = _itemEffectTrans[0];
			_materialBlock = new MaterialPropertyBlock();
			// Rotates the wash point to z 30 and back, linear, 0.5 s each way, forever. The end
			// point sits under it, so this rocks the parented cup. It stays paused until a wash
			// starts.
			_washTween = _washPosTran.DOLocalRotate(new Vector3(0, 0, 30), 0.5f).SetEase(Ease.Linear).SetLoops(-1,LoopType.Yoyo).SetLink(_washPosTran.gameObject);
			_washTween.Pause();
		}

		protected override void PlayRightSound() {
			base.PlayRightSound();
			// Hides the flying effect once the right sound plays.
			_itemEffect.gameObject.SetActive(false);
			PlayItemEffectRightSound();
		}

		protected override void OnAnswerRight(HsGameItemBaseWidget item) {
			_pos =  OnSetPos(_teaCups[_currentRoundCount].position, _targetCamera);
			// Lifts the target 50 units on y above the point `OnSetPos` returns.
			_pos.y += 50;
			PlayItemEffectFlySound();
			_itemEffect.position = item.transform.position;
			_itemEffect.gameObject.SetActive(true);
			_itemEffect.DOMove(_pos, 1).
					SetLink(_itemEffect.gameObject).
					OnComplete(() => {
					// The path is built from the cup's position at the moment the fly tween ends.
					CreateNewPath(_teaCups[_currentRoundCount].position);
					WashCup(item);
				});
		}
	
		private void WashCup(HsGameItemBaseWidget item) {
			var cup = _teaCups[_currentRoundCount];
			_currentCup = cup.Find("茶杯").GetComponent<MeshRenderer>();
			_currentCover = cup.Find("茶盖").GetComponent<MeshRenderer>();
			_currentShadow = cup.Find("影子").gameObject;
			_oriParent = cup.parent;
			// Parenting under the end point makes the cup follow the rocking tween during the
			// wash.
			cup.SetParent(_endPointTran);
			_currentShadow.SetActive(false);
			// Auto-kill is off so the same tween can be played backwards later to return the cup.
			_pathTween = cup.DOPath(_paths, 1.2f,PathType.CatmullRom).SetLink(cup.gameObject).SetAutoKill(false);
			cup.DORotate(_endPointTran.eulerAngles, 1.2f  ).SetLink(cup.gameObject);
			AddTimeOut(()=> {
					EffectManager.PlayHolders(_intoEffect.name, _intoEffect);
					Sound.PlayAsync("hscharactercheyin.seg/audio/sound/cy0304001.ogg", Token);
			}, 0.8f);
			// The 1.2 s delay matches the path duration. The value falls from 0.84 to 0 over 2 s,
			// and each update pushes it to both cup and cover.
			DOTween.To(() => _dirtyValue, x => _dirtyValue = x, 0, 2).SetDelay(1.2f).SetLink(_view.GamePrefab).OnStart(()=> {
					_washTween.Play();
					EffectManager.PlayHolders(_washEffect.name, _washEffect);
				}).OnUpdate(() => {
					_materialBlock.SetFloat("_Transitions",_dirtyValue);
					_currentCup.SetPropertyBlock(_materialBlock);
					_currentCover.SetPropertyBlock(_materialBlock);
				}).OnComplete(() => {
					EffectManager.StopHolders(_washEffect.name, _washEffect);
					_washTween.Pause();
					// The original parent is restored before the reverse path, so the cup stops
					// following the rocking.
					cup.SetParent(_oriParent);
					// Reset only after this tween has finished, ready for the next round's cup.
					_dirtyValue = 0.84f;
					_pathTween.PlayBackwards();
					// The single clear effect is moved onto the current cup each round.
					_clearEffect.transform.SetParent(_teaCups[_currentRoundCount]);
					_clearEffect.transform.localPosition = Vector3.zero;
					EffectManager.PlayHolders(_clearEffect.name, _clearEffect);
					AddTimeOut(()=> {
						Sound.PlayAsync("hscharactercheyin.seg/audio/sound/cy0304002.ogg", Token);
						EffectManager.PlayHolders(_outWaterEffect.name, _outWaterEffect);
					}, 0.4f);
					// Both the 1.2 s rotation back and the reversed 1.2 s path finish as the 1.2 s
					// timeout below fires.
					cup.DORotate(Vector3.zero, 1.2f  ).SetLink(cup.gameObject);
					AddTimeOut(()=> {
						_currentShadow.SetActive(true);
						// For example, with `RoundCount` 2 the second cup raises the count to 2,
						// and the camera moves to its end point before base handling.
						_currentRoundCount++;
						if(_currentRoundCount == RoundCount)
							_targetCamera.transform.DOMove(_cameraEndPoint.position, 1.2f).SetLink(_targetCamera.gameObject).OnComplete(()=>base.OnAnswerRight(item));
						else
							base.OnAnswerRight(item);
					}, 1.2f);
				});
		}

		private void CreateNewPath(Vector3 beginPos) {
			_paths[0] = beginPos;
			_paths[2] = _endPointTran.position;
			// The control point is 30% of the way from end to start on x, 0.5 above the end, and
			// at the average z. For example, start (2,0,4) and end (0,1,0) give (0.6,1.5,2).
			_paths[1] = new Vector3(_endPointTran.position.x + (beginPos.x - _endPointTran.position.x) * 0.3f, _endPointTran.position.y + 0.5f, (beginPos.z + _endPointTran.position.z) / 2); 
		}

		protected override void FindGameObject() {
			base.FindGameObject();
			_targetCamera       = FindObjectInGame<Camera>("Camera");
			_endPointTran       = FindObjectInGame<Transform>("茶杯在水中位置/茶杯");
			_cameraEndPoint     = FindObjectInGame<Transform>("CameraEndPoint");
			_intoEffect         = FindObjectInGame("新汉字-鲁班关卡-盆/入水特效2");
			_washEffect         = FindObjectInGame("茶杯在水中位置/茶杯/清洗茶杯特效");
			_outWaterEffect     = FindObjectInGame("新汉字-鲁班关卡-盆/新汉字-鲁班关卡-盆水01/茶杯出水特效");
			_clearEffect        = FindObjectInGame("茶杯干净特效");
			_washPosTran        = FindObjectInGame<Transform>("茶杯在水中位置");
			var teaCups         = FindObjectInGame<Transform>("茶杯");
			_teaCups            = new Transform[teaCups.childCount];
			// Child order decides which cup each round uses.
			for (int i = 0; i < teaCups.childCount; i++) {
				_teaCups[i] = teaCups.GetChild(i);
			}
		}
	}
}
