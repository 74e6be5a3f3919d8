/*
 * Builds a shooting round on top of a combat prefab. Load places a CombatWidget, and InitGameData
 * pins each answer item to the on-screen position of its combat end point. A right answer raises
 * the round counter and starts CharacterMove, which hands control back to the base block only
 * after the shot has played. On the last round that hand-back waits for a one-second camera move.
 * A wrong answer plays the same shot and sound, then tells the combat widget to miss half a second
 * later.
 */
using System.Collections;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsWeiQing0104Block : HsGameBaseBlock
    {
        private CombatWidget _combat;

        public const string NAME = "HsWeiQing0104Block";

        private Camera _targetCamera;
        private Animator _soldier;
        private Transform _cameraEndPoint;
        protected override void InitData()
        {
            base.InitData();
            // Turns off the base block's stay-item effect loading for this game.
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            // 构造动画
            {
                var res = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/prefab/combat.prefab", Token);
                // The block may be torn down while the prefab loads, so stop rather than
                // instantiate into a destroyed view; if the load yields nothing, _combat stays
                // null and InitGameData skips item placement.
                if (this.Destroyed) return;
                if (res != null && res.Result != null)
                {
                    var combat = Object.Instantiate(res.Result, this._view.GamePrefab.transform);
                    _combat = AddWidget<CombatWidget>(combat.transform);
                    _combat.transform.localPosition = new Vector3(0.87f, -0.06f, -22.535f);
                    _combat.transform.localEulerAngles = new Vector3(0, 180, 0);
                    _combat.transform.localScale = Vector3.one * 2.25f;
                    _combat.SetAttackEffects(null);
                    // Matches the 2.25 scale set just above.
                    _combat.SetShadowCamera(2.25f);
                }
            }
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            // Items must be CombatItemWidget, since InitGameData and OnAnswerRight cast them back
            // to that type.
            Items[index] = AddWidget<CombatItemWidget>(tran);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // Item i takes end point i, so EndPoints needs at least Items.Length entries.
            for (var i = 0; _combat != null && i < Items.Length; i++)
            {
                Items[i].transform.position = OnSetPos(_combat.EndPoints[i], _targetCamera);
                ((CombatItemWidget)Items[i]).SetEndPoint(_combat.EndPoints[i]);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            // The counter goes up before the coroutine starts, so CharacterMove already counts
            // this answer; base.OnAnswerRight is put off until the coroutine ends.
            _currentRoundCount++;
            AddCoroutine(CharacterMove((CombatItemWidget)itemBase));
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _soldier.SetTrigger("射箭");
            Audio.Sound.PlayAsync("hscharacterweiqing.seg/audio/sound/wq0104002.ogg", Token);
            AddTimeOut(() =>
            {
                _combat.OnAnswerWrong(null, "historystory.seg/audio/sound/hdty03001.ogg");
            }, 0.5f);
        }

        private IEnumerator CharacterMove(CombatItemWidget item)
        {
            _soldier.SetTrigger("射箭");
            Audio.Sound.PlayAsync("hscharacterweiqing.seg/audio/sound/wq0104002.ogg", Token);
            // Same half-second gap as the wrong-answer path before the combat widget reacts.
            yield return Coro.Wait(0.5f);
            yield return _combat.OnAnswerRight(item.EndPoint, _targetCamera.transform, "historystory.seg/audio/sound/hdty03001.ogg");
            // With RoundCount 3, the first two right answers take the else branch and the third
            // plays the finish.
            if (_currentRoundCount == RoundCount)
            {
                _soldier.SetTrigger("累趴");
                _combat.PlayCharacterHappy();
                _targetCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_targetCamera.gameObject).OnComplete(() => { base.OnAnswerRight(item); });

            }
            else
            {
                _combat.PlayCharacterEscapeHappy();
                base.OnAnswerRight(item);
            }
        }
        
        
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _soldier = FindObjectInGame<Animator>("汉字@匈奴_互动_射箭_1");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
        }
    }
}
