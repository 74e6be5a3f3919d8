/*
 * Runs a game block in which each right answer hides the item and flies its hoe to the 多宝
 * character, which then plays a digging animation and effect. Later the next plot in _lands
 * switches from its "荒地" child to its "耕地" child, and 多宝 walks to the next child of 移动位置信息. After
 * the last round, 白露 grows, 多宝 plays Happy and the camera moves to CameraEndPoint before the base
 * handler runs. Load fetches the hoe prefab before base.Load, and AddItemWidget attaches a copy of
 * it to each item widget. _index counts tilled plots and _currentIndex points at the next walk
 * target.
 */
using XPI.Impl;
using static Hotfix.AppCore;
using System.Collections.Generic;
using System;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.History 
{
	public class HsTaoYuanMing0102Block : HsGameBaseBlock 
	{
		private UnityEngine.GameObject _itemPre;
	
		UnityEngine.Transform _endPointAll;  
		UnityEngine.Transform _endPoint;
		UnityEngine.Camera _sceneCamera;
		UnityEngine.Transform _cameraEndPoint;  
		UnityEngine.Transform _baiLu;
		UnityEngine.Animator _duoBaoAnim;
		UnityEngine.Animator _chuTouAnim;
		UnityEngine.GameObject _hoeEffect;
		UnityEngine.Transform[] _lands;
		/// <summary>
		/// Number of plots tilled so far. It indexes _lands and is compared with RoundCount to
		/// detect the final round.
		/// </summary>
		int _index;
		/// <summary>
		/// Starts at 1, so the first walk goes to the second child of 移动位置信息.
		/// </summary>
		int _currentIndex = 1;
		List<UnityEngine.Transform> _endPointLists = new List<UnityEngine.Transform>(); 
	
		public const string NAME = "HsTaoYuanMing0102Block";

		protected override void InitData()
		{
			base.InitData();
			_proxy.isLoadStayItemEffect = false;
		}
	
		protected override async Cysharp.Threading.Tasks.UniTask Load()
		{
			//先加载锄头预制体
			var res = await AppCore.Res.LoadAsync<UnityEngine.GameObject>("hscharactertaoyuanming.seg/prefab/item/锄头.prefab", base.Token);
			if (Destroyed)
				return;
			if (res is not null && res.Result != null)
			{
				this._itemPre = res.Result;
			}
			// _itemPre is set before base.Load runs. If the hoe prefab fails to load,
			// AddItemWidget adds items without a hoe.
			await base.Load().SuppressCancellationThrow();
		}
	
		protected override void AddItemWidget(int index, UnityEngine.Transform tran)
		{
			// Each slot gets the hoe-aware widget type in place of the base item widget.
			Items[index] = this.AddWidget<HsTaoYuanMing0102ItemWidget>(tran);
		
			if (this._itemPre != null)
			{
				var go = UnityEngine.GameObject.Instantiate(_itemPre, tran);
				((HsTaoYuanMing0102ItemWidget)Items[index]).SetItem(go.transform);
			}
		}
	
		protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
		{
			HsTaoYuanMing0102ItemWidget item = (HsTaoYuanMing0102ItemWidget)itemBase; 

			item.SpecialHide();
			//锄头飞走
			item.HoeTransform.DOScale(100, 0.2f).SetDelay(0.3f).SetLink(item.HoeTransform.gameObject);
			item.HoeTransform.DOMove(this.OnSetPos(_duoBaoAnim.transform.position, _sceneCamera), 0.5f).SetLink(item.HoeTransform.gameObject).OnComplete(() =>
			{
				item.HoeTransform.gameObject.SetActive(false);
				_chuTouAnim.gameObject.SetActive(true);
				Audio.Sound.PlayAsync("hscharactertaoyuanming.seg/audio/sound/snhd0403001.ogg", base.Token, false);

				_duoBaoAnim.SetTrigger("除草");
				_chuTouAnim.SetTrigger("除草");

				// Hiding before playing restarts the dig effect from the beginning even if it is
				// still showing.
				App.Main.EffectManager.HideHolders(_hoeEffect.name, _hoeEffect);
				App.Main.EffectManager.PlayHolders(_hoeEffect.name, _hoeEffect);

				// Both timeouts count from the hoe's arrival. At 2.4 s _index is raised, so the
				// 4.2 s check already sees the updated count; with RoundCount 3, the third answer
				// makes _index 3 and takes the finale branch.
				AddTimeOut(() =>
				{
					var indexUnity = _lands[_index];
				
					indexUnity.Find("荒地").gameObject.SetActive(false);
					indexUnity.Find("耕地").gameObject.SetActive(true);

					Audio.Sound.PlayAsync("hscharactertaoyuanming.seg/audio/sound/tym0102002.ogg", base.Token, false);
					_index ++;
				}, 2.4f);
				AddTimeOut(() =>
				{
					_chuTouAnim.gameObject.SetActive(false);
					if (_index >= RoundCount)
					{
						_baiLu.DOScale(1.5f, 1).SetLink(_baiLu.gameObject).OnComplete(() =>
						{
							_duoBaoAnim.SetTrigger("Happy");
							PlayDuoBaoHappySound();
							_sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject).OnComplete(() =>
							{
								base.OnAnswerRight(item);
							});
						});
					}
					else
					{
						_duoBaoAnim.SetTrigger("Walk");
						_duoBaoAnim.transform.DOLookAt(_endPointLists[_currentIndex].position, 0.3f).SetLink(_duoBaoAnim.gameObject);
						// At these walk indices the character also turns to the target's own
						// rotation, starting 0.9 s into the 1 s move.
						if (_currentIndex == 4 || _currentIndex == 5 || _currentIndex == 8 || _currentIndex == 9)
							_duoBaoAnim.transform.DORotate(_endPointLists[_currentIndex].eulerAngles, 0.3f).SetDelay(0.9f).SetLink(_duoBaoAnim.gameObject);
						
						_duoBaoAnim.transform.DOMove(_endPointLists[_currentIndex].position, 1).OnComplete(() =>
						{
							// Non-final rounds walk to indices 1 through RoundCount - 1, so 移动位置信息
							// needs at least RoundCount children; _lands likewise needs RoundCount
							// plots.
							_currentIndex ++;
							_duoBaoAnim.SetTrigger("Idle");
							base.OnAnswerRight(item);
						}).SetLink(_duoBaoAnim.gameObject);
					}
				}, 4.2f);
			});
		}
	
		protected override void FindGameObject()
		{
			base.FindGameObject();
			_endPointAll = this.FindObjectInGame<UnityEngine.Transform>("移动位置信息");
			_endPoint = this.FindObjectInGame<UnityEngine.Transform>("最终位置");
			_sceneCamera = this.FindObjectInGame<UnityEngine.Camera>("Camera"); 
			_cameraEndPoint = this.FindObjectInGame<UnityEngine.Transform>("CameraEndPoint");  
			_baiLu = this.FindObjectInGame<UnityEngine.Transform>("白露_NOani_0");
			_duoBaoAnim = this.FindObjectInGame<UnityEngine.Animator>("多宝");
			_chuTouAnim = this.FindObjectInGame<UnityEngine.Animator>("多宝/锄头");
			_hoeEffect =  FindObjectInGame("多宝/锄头/锄地特效");

			UnityEngine.Transform lands = this.FindObjectInGame<UnityEngine.Transform>("新汉字-土地");
			// Plots are taken in child order, which is the order in which _index tills them.
			_lands = new UnityEngine.Transform[lands.childCount];
			for (int i = 0; i < _lands.Length; i++)
			{
				_lands[i] = lands.GetChild(i);
			}
		
			// Enumerating a Transform yields its direct children in order, giving the walk
			// sequence.
			foreach (var item in _endPointAll)
			{
				_endPointLists.Add((UnityEngine.Transform)item);
			}
		}
	}
}
