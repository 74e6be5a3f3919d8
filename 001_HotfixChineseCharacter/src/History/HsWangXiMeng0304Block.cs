/*
 * Runs a round-based game that assembles a kite: each correct answer flies a shared effect from
 * the item to the next kite piece, then moves that piece onto its matching slot. FindGameObject
 * fills the slot list _partsPos and the piece list _parts, both indexed by _currentRoundCount, so
 * the i-th child of each group must match. A trail effect loaded into _dragEffect follows each
 * piece, and after the last round the kite root moves to a display point.
 */
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using static XPI.Res;
using UnityEngine;
using DG.Tweening;
namespace Hotfix.ChineseCharacter.History
{
    public class HsWangXiMeng0304Block : HsGameBaseBlock
    {
		UnityEngine.Transform _itemEffect;
        #region 生命周期、常量
        public const string NAME = "HsWangXiMeng0304Block";
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = "historystory.seg/effect/汉字魔法特效/汉字魔法特效.prefab";
            // One item effect is requested; InitGameData takes the first loaded transform as the
            // shared fly effect.
            _itemEffectNum = 1;
        }
        #endregion

        #region Part1.游戏资源加载
        Camera _sceneCamera;
        Transform _endShowPoint;
        Transform _rootPart;
        List<Transform> _partsPos = new List<Transform>();
        List<Transform> _parts = new List<Transform>();
        GameObject _dragEffect;
        protected override void InitGameData()
        {
            base.InitGameData();
			_itemEffect = _itemEffectTrans[0];
			LoadDragEffect();
        }
        /// <summary>
        /// Fire-and-forget load; the trail prefab is instantiated under _dragEffect, which
        /// FindGameObject must already have found.
        /// </summary>
        async void LoadDragEffect()
        {
            var handle = AppCore.Res.LoadAsync<GameObject>("historystory.seg/effect/物件拖尾/物件拖尾.prefab", Token);
            var dragResult = await handle;
            if (Destroyed) return;
            if (dragResult != null && dragResult.Result != null)
            {
                GameObject.Instantiate(dragResult.Result, _dragEffect.transform);
                _dragEffect.SetLayer(2, true);
            }
        }
        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            _itemEffect.gameObject.SetActive(false);
			PlayItemEffectRightSound();
        }
        #endregion

        #region Part2.游戏功能实现
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _endShowPoint = FindObjectInGame<Transform>("道具展示点");
            // Iterating a Transform yields its direct children, used as each round's target slot.
            foreach (var item in FindObjectInGame<Transform>("新汉字-王希孟关卡-风筝"))
            {
                _partsPos.Add(item as Transform);
            }
            _rootPart = FindObjectInGame<Transform>("新汉字-王希孟关卡-风筝1");
            for (int i = 0; i < _rootPart.childCount; i++)
            {
                _parts.Add(_rootPart.GetChild(i));
            }
            _dragEffect = FindObjectInGame("拖尾特效");
        }
        #endregion

        #region Part3.游戏对外接口实现
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
		{
			PlayItemColorEffectFlySound();
			item.SpecialHide();
			_itemEffect.gameObject.SetActive(false);
			_itemEffect.transform.position = item.transform.position;
			_itemEffect.gameObject.SetActive(true);
			// The effect flies over 1 second toward the point OnSetPos returns for the current
			// piece under _sceneCamera.
			_itemEffect.DOMove(OnSetPos(_parts[_currentRoundCount].position, _sceneCamera), 1).SetLink(_itemEffect.gameObject).OnComplete(() =>
				{
                    Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty0000017.ogg", base.Token);
					// The trail is parented to the piece to zero its position there, toggled off
					// and on to re-enable it, then detached to the game prefab and sent on its own
					// linear tween to the slot.
					_dragEffect.transform.SetParent(_parts[_currentRoundCount]);
					_dragEffect.transform.localPosition = Vector3.zero;
					_dragEffect.gameObject.SetActive(false);
					_dragEffect.gameObject.SetActive(true);
					_dragEffect.transform.SetParent(_view.GamePrefab.transform);
					_dragEffect.transform.DOMove(_partsPos[_currentRoundCount].position, 1).SetEase(Ease.Linear).SetLink(_dragEffect.transform.gameObject);
					_parts[_currentRoundCount].gameObject.SetLayer(2, true);
					// Rotation, scale and move all start at time 0 and last 1 second, so the piece
					// reaches the slot's pose in one motion.
					var seq = DOTween.Sequence();
					seq.Append(_parts[_currentRoundCount].DORotateQuaternion(_partsPos[_currentRoundCount].rotation, 1));
					seq.Insert(0, _parts[_currentRoundCount].DOScale(_partsPos[_currentRoundCount].localScale, 1));//放大
					seq.Insert(0, _parts[_currentRoundCount].DOMove(_partsPos[_currentRoundCount].position, 1).SetEase(Ease.Linear));
					seq.SetLink(_parts[_currentRoundCount].gameObject).OnComplete(()=> 
					{
						// Layer 2 is set during the flight and reset to Default once the piece
						// lands.
						_parts[_currentRoundCount].gameObject.SetLayer(ChineseCharacterLayerType.Default, true);
						++_currentRoundCount;
						AddTimeOut(() =>
						{
							// Example: with RoundCount 3, the third answer uses index 2, the
							// counter becomes 3, and the kite moves to _endShowPoint after a 0.5 s
							// delay before the base handling runs.
							if (_currentRoundCount == RoundCount)
							{
								_rootPart.DOMove(_endShowPoint.position, 1).SetDelay(0.5f).SetLink(_rootPart.gameObject);
								_rootPart.DORotate(_endShowPoint.eulerAngles, 1).SetDelay(0.5f).SetLink(_rootPart.gameObject).OnComplete(() =>
								{
									base.OnAnswerRight(item);
								});
							}
							else
							{
								base.OnAnswerRight(item);
							}
						}, 0.2f);
					});
                });
        }
        #endregion
    }
}
