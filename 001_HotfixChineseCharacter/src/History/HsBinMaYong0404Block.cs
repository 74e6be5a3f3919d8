/*
 * Gives each answer item an instance of a loaded prefab, and plays a painting animation when an
 * answer is right. On a right answer, the item's effect spins and flies to a fixed screen point
 * above the model. A "_length" material value then rises from -2.5 to 0.25 while a sound and the
 * tool animation play. Afterwards the effect drops, the tool animation ends and the effect leaves
 * the screen to the right. If rounds remain, the model slides out and a fresh copy slides back in
 * before the base handler runs.
 */
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{

public class HsBinMaYong0404Block : HsGameBaseBlock
{
	public const string NAME = "HsBinMaYong0404Block";

	private Material _mat;

	private Vector3 _fixedPos;

	private Transform _model;

	private GameObject _itemPre;

	private Camera _sceneCamera;

	protected override void InitData()
	{
		base.InitData();
		_proxy.isLoadStayItemEffect = false;
	}

	protected override async UniTask Load()
	{
		IRes<GameObject> pre = await AppCore.Res.LoadAsync<GameObject>("hscharacterbinmayong.seg/prefab/item/刷子.prefab", Token);
		// The block can be destroyed during the await; if so, both the prefab and the base load
		// are skipped.
		if (!Destroyed)
		{
			if (pre != null && pre.Result)
			{
				_itemPre = pre.Result;
			}
			await base.Load().SuppressCancellationThrow();
		}
	}

	protected override void AddItemWidget(int index, Transform tran)
	{
		Items[index] = AddWidget<HsBinMaYong0404ItemWidget>(tran);
		// If the prefab failed to load, SetItem is never called, so the widget's Effect and
		// ToolAnim stay unset.
		if (_itemPre)
		{
			GameObject gameObject = Object.Instantiate(_itemPre, tran);
			((HsBinMaYong0404ItemWidget)Items[index]).SetItem(gameObject.transform);
		}
	}

	protected override void InitGameData()
	{
		base.InitGameData();
		// Renderer.material returns this renderer's own material instance, so the "_length"
		// changes affect only this model.
		_mat = _model.GetComponent<Renderer>().material;
		_mat.SetFloat("_length", -2.5f);
		// The target is computed once, from a point 2 units above the model. This holds across
		// rounds because the model's slide-out and slide-in have a net x shift of zero.
		_fixedPos = OnSetPos(_model.position + Vector3.up * 2f, _sceneCamera);
	}

	protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
	{
		HsBinMaYong0404ItemWidget item = (HsBinMaYong0404ItemWidget)itemBase;
		item.Effect.DORotate(new Vector3(86f, -20f, -207f), 1f, RotateMode.FastBeyond360).SetLink(item.Effect.gameObject);
		item.Effect.DOMove(_fixedPos, 1f).SetLink(item.Effect.gameObject).OnComplete(delegate
		{
			DOTween.To(() => -2.5f, delegate(float x)
			{
				_mat.SetFloat("_length", x);
			}, 0.25f, 2.5f).SetLink(_model.gameObject);
			Audio.Sound.PlayAsync("hscharacterbinmayong.seg/audio/sound/bmy0404001.ogg", Token);
			item.ToolAnim.SetTrigger("Play");
			item.Effect.DOMoveY(-350f, 2f).SetRelative().SetLink(item.Effect.gameObject)
				.OnComplete(delegate
				{
					item.ToolAnim.SetTrigger("End");
					item.Effect.DOMoveX(Screen.width, 1f).SetRelative().SetDelay(0.1f)
						.SetLink(item.Effect.gameObject)
						.OnComplete(delegate
						{
							// The round count goes up only after the effect has left the screen.
							// On the last round the model swap is skipped.
							_currentRoundCount++;
							if (_currentRoundCount != RoundCount)
							{
								_model.DOMoveX(10f, 1f).SetRelative().SetLink(_model.gameObject)
									.OnComplete(delegate
									{
										_mat.SetFloat("_length", -2.5f);
										// Worked example: +10 out, then a jump of -20, puts the
										// model 10 units left of its start. The next +10 brings it
										// back with "_length" reset to -2.5.
										_model.position -= Vector3.right * 20f;
										_model.DOMoveX(10f, 1f).SetRelative().SetLink(_model.gameObject)
											.OnComplete(delegate
											{
												base.OnAnswerRight(item);
											});
									});
							}
							else
							{
								base.OnAnswerRight(item);
							}
						});
				});
		});
	}

	protected override void FindGameObject()
	{
		base.FindGameObject();
		_model = FindObjectInGame<Transform>("新汉字-秦始皇关卡-兵马俑未上色 -2.5~0.15");
		_sceneCamera = FindObjectInGame<Camera>("Camera");
	}
}
}
