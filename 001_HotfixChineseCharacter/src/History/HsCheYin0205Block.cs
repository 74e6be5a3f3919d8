/*
 * Runs a bag-cutting then bag-sewing minigame in which each correct answer flies a single item
 * effect from the answered item to a tool and then plays a timed animation. FindGameObject caches
 * the scene objects, and InitGameData takes the one effect that InitData asks for. OnAnswerRight
 * counts the round and chooses CutBag for rounds 1–6 and SewBag for later rounds. Each path hands
 * control back to base.OnAnswerRight only after its timeouts and tweens have finished, and the
 * last round also arranges all the bags at their end points.
 */
using App.Main;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using DG.Tweening;
using Sequence = DG.Tweening.Sequence;

//脚本工具生成的代码，此代码不要修改！！！
namespace Hotfix.ChineseCharacter.History
{
	public class HsCheYin0205Block : HsGameBaseBlock
	{
		public const string NAME = "HsCheYin0205Block";

		/// <summary>
		/// This is the one pooled item effect, reused every round; it is shown when it flies and
		/// hidden again in PlayRightSound.
		/// </summary>
		private Transform _itemEffectTran;
		private Vector3 _moveEndPos;
		private Transform _cutBagTran;
		private Transform _sewBagTran;
		private Transform _scissorTran;
		private GameObject _scissorObj;
		private Transform _needleTran;
		private GameObject _needleObj;
		private Transform _cutBagBeginPoint;
		private Transform _cutBagEndPoint;
		private Transform _sewBagBeginPoint;
		private Transform _sewBagEndPoint;
		private Transform _bagBeginPoint;
		private GameObject _bagShowEffectObj;
		private Camera _sceneCamera;
		/// <summary>
		/// _bagTran and _bagEndPoint are paired by child index, so "位置/布袋终点" needs at least as many
		/// children as "布袋", in matching order, because the final round indexes _bagEndPoint with
		/// every _bagTran index.
		/// </summary>
		private Transform[] _bagTran;
		private Transform[] _bagEndPoint;
		private Animator _cutAnim;
		private Animator _sewAnim;

		protected override void FindGameObject()
		{
			base.FindGameObject();
			_cutBagTran = this.FindObjectInGame<UnityEngine.Transform>("剪布袋");
			_sewBagTran = this.FindObjectInGame<UnityEngine.Transform>("缝布袋");
			_scissorTran = this.FindObjectInGame<UnityEngine.Transform>("剪布袋/剪刀位置");
			_scissorObj = FindObjectInGame("剪布袋/剪刀");
			_needleTran = this.FindObjectInGame<UnityEngine.Transform>("缝布袋/针位置");
			_needleObj = FindObjectInGame("缝布袋/新汉字-李白关卡-针");
			_cutBagBeginPoint = this.FindObjectInGame<UnityEngine.Transform>("位置/剪布袋起点");
			_cutBagEndPoint = this.FindObjectInGame<UnityEngine.Transform>("位置/剪布袋终点、");
			_sewBagBeginPoint = this.FindObjectInGame<UnityEngine.Transform>("位置/缝布袋起点");
			_sewBagEndPoint = this.FindObjectInGame<UnityEngine.Transform>("位置/缝布袋终点");
			_bagBeginPoint = this.FindObjectInGame<UnityEngine.Transform>("位置/布袋起点");
			_bagShowEffectObj = FindObjectInGame("通用变身效果01_场景层");
			_sceneCamera = this.FindObjectInGame<UnityEngine.Camera>("Camera");
			_cutAnim = _cutBagTran.GetComponent<Animator>();
			_sewAnim = _sewBagTran.GetComponent<Animator>();

			Transform bag = this.FindObjectInGame<UnityEngine.Transform>("布袋");
			_bagTran = new Transform[bag.childCount];
			for (int i = 0; i < bag.childCount; i++)
			{
				_bagTran[i] = bag.GetChild(i);
			}

			Transform bagEnd = this.FindObjectInGame<UnityEngine.Transform>("位置/布袋终点");
			_bagEndPoint = new Transform[bagEnd.childCount];
			for (int i = 0; i < bagEnd.childCount; i++)
			{
				_bagEndPoint[i] = bagEnd.GetChild(i);
			}
		}

		protected override void InitData()
		{
			base.InitData();
			_itemEffectPath = GetCommonItemEffectPath();
			// One effect is requested here because InitGameData reads only _itemEffectTrans[0].
			_itemEffectNum = 1;
		}

		protected override void InitGameData()
		{
			base.InitGameData();
			_itemEffectTran = _itemEffectTrans[0];
		}

		protected override void PlayRightSound()
		{
			base.PlayRightSound();
			_itemEffectTran.gameObject.SetActive(false);
			PlayItemEffectRightSound();
		}

		protected override void OnAnswerRight(HsGameItemBaseWidget item)
		{
			// The counter is raised before the checks so they see the new round: rounds 1 to 6
			// (count below 7) fly to the scissor and cut, and round 7 onward flies to the needle
			// and sews.
			_currentRoundCount++;
			_moveEndPos = OnSetPos(_currentRoundCount < 7 ? _scissorTran.position : _needleTran.position, _sceneCamera);
			PlayItemEffectFlySound();
			_itemEffectTran.position = item.transform.position;
			_itemEffectTran.gameObject.SetActive(true);
			// SetLink ties the tween to the effect object, so DOTween kills it if that object is
			// destroyed before the flight ends.
			_itemEffectTran.DOMove(_moveEndPos, 1f).SetLink(_itemEffectTran.gameObject).OnComplete(() =>
			{
				if (_currentRoundCount < 7)
				{
					_scissorObj.SetActive(true);
					CutBag(item);
				}
				else
				{
					_needleObj.SetActive(true);
					SewBag(item);
				}
			});
		}

		//剪布袋
		private void CutBag(HsGameItemBaseWidget item)
		{
			_cutAnim.SetFloat("Speed", 1f);
			Audio.Sound.PlayAsync("hscharactercheyin.seg/audio/sound/cy0205002.ogg",
				Token);
			// The sound stops and the scissor hides at 3.5 s, and the bag tween starts at 4.5 s,
			// so the cut animation plays while the bag is still in place.
			AddTimeOut(() =>
			{
				Audio.Sound.GetInfo("hscharactercheyin.seg/audio/sound/cy0205002.ogg")?.Stop(true);
				_scissorObj.SetActive(false);
			}, 3.5f);
			AddTimeOut(() =>
			{
				_cutBagTran.DOMove(_cutBagBeginPoint.position, 0.8f).SetLink(_cutBagTran.gameObject).OnComplete(() =>
				{
					// In rounds 1 to 5 the animator is frozen at Speed 0 on the start of its clip,
					// so the next cut replays from the beginning, and the bag slides back to its
					// end point. In round 6 the cut bag is left at its begin point and the sew bag
					// moves in for round 7.
					if (_currentRoundCount < 6)
					{
						_cutAnim.SetFloat("Speed", 0f);
						_cutAnim.Play("剪刀_互动_剪布袋_1");
						_cutBagTran.DOMove(_cutBagEndPoint.position, 0.8f).SetLink(_cutBagTran.gameObject);
						base.OnAnswerRight(item);
					}
					else
					{
						_sewBagTran.DOMove(_sewBagEndPoint.position, 0.8f).SetLink(_sewBagTran.gameObject);
						base.OnAnswerRight(item);
					}
				});
			}, 4.5f);
		}

		//缝布袋
		private void SewBag(HsGameItemBaseWidget item)
		{
			_sewAnim.SetFloat("Speed", 1f);
			Audio.Sound.PlayAsync("hscharactercheyin.seg/audio/sound/cy0205003.ogg",
				Token);
			AddTimeOut(() =>
			{
				Audio.Sound.GetInfo("hscharactercheyin.seg/audio/sound/cy0205003.ogg")?.Stop(true);
				_needleObj.SetActive(false);
			}, 9f);
			AddTimeOut(() =>
			{
				_sewAnim.SetFloat("Speed", 0f);
				// Bag 0 appears at the parent of the end points, and the sew bag jumps back to its
				// begin point before the rest of the sequence.
				_bagTran[0].position = _bagEndPoint[0].parent.position;
				_sewBagTran.position = _sewBagBeginPoint.position;
				_bagTran[0].gameObject.SetActive(true);
				// Turning the show effect off and on restarts it even if it is still active from
				// an earlier round.
				_bagShowEffectObj.SetActive(false);
				_bagShowEffectObj.SetActive(true);
				Audio.Sound.PlayAsync("hscharactercheyin.seg/audio/sound/cy0205004.ogg",
					Token, false);
				// Before the last round, bag 0 leaves after 0.5 s, and only then does the reset
				// sew bag return, so the two never move together.
				if (_currentRoundCount < RoundCount)
				{
					_sewAnim.Play("针_互动_缝布袋_1");
					_bagTran[0].DOMove(_bagBeginPoint.position, 0.8f).SetLink(_bagTran[0].gameObject).SetDelay(0.5f)
						.OnComplete(() =>
						{
							_sewBagTran.DOMove(_sewBagEndPoint.position, 0.8f).SetLink(_sewBagTran.gameObject);
							base.OnAnswerRight(item);
						});
				}
				else
				{
					_bagTran[0].DOScale(_bagEndPoint[0].lossyScale, 0.8f).SetDelay(0.5f).SetLink(_bagTran[0].gameObject);
					_bagTran[0].DOMove(_bagEndPoint[0].position, 0.8f).SetDelay(0.5f).SetLink(_bagTran[0].gameObject)
						.OnComplete(() =>
					{
						// Bag 0 has already landed, so the stagger starts at index 1 with
						// 0.2*(i-1): bag 1 starts at once, bag 2 after 0.2 s, and bag 3 after 0.4
						// s.
						for (int i = 1; i < _bagTran.Length; i++)
						{
							_bagTran[i].DOMove(_bagEndPoint[i].position, 0.8f).SetDelay(0.2f * (i -1)).SetLink(_bagTran[i].gameObject);
							_bagTran[i].DOScale(_bagEndPoint[i].lossyScale, 0.8f).SetDelay(0.2f * (i -1)).SetLink(_bagTran[i].gameObject);
						}
						// The final base call waits 2 s after bag 0 lands, giving the staggered
						// tweens time to play.
						AddTimeOut(() =>
						{
							base.OnAnswerRight(item);
						}, 2f);
					});
				}
			}, 10f);
		}
	}
}
