/*
 * Runs a combat round game: a combat prefab is loaded under the game prefab, and each item widget
 * becomes a CombatItemWidget pinned to one of the combat's end points. A right answer hides the
 * item, raises _currentRoundCount at once and starts CharacterMove, which waits on the combat's
 * own right-answer coroutine before handing the round to base.OnAnswerRight. Both right and wrong
 * answers fire the animator's Attack trigger and show _animaEffect. On a wrong answer the combat
 * widget hides that effect through its callback. On the last right answer the animator gets its
 * final trigger, the character celebrates and the camera moves to an end point first.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSuiRen0203Block : HsGameBaseBlock
    {
        #region Fields And Properties

        public const string NAME = "HsSuiRen0203Block";
        private CombatWidget _combat;
        private Transform _cameraEndPoint;
        private Animator _dogAnima;
        private Camera _sceneCamera;
        private GameObject _animaEffect;

        #endregion

        #region Init

        protected override void InitData()
        {
            base.InitData();
            // Clears the proxy's flag; unlike the other blocks this one sets no item effect path
            // or count.
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            var res = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/prefab/combat.prefab", Token);
            // If the block is destroyed during the await, neither the combat prefab setup nor
            // base.Load runs.
            if (!Destroyed)
            {
                // If the prefab fails to load, _combat stays null; InitGameData then places
                // nothing, but the answer handlers use _combat without a null check.
                if (res != null && res.Result)
                {
                    var go = Object.Instantiate(res.Result, _view.GamePrefab.transform);
                    _combat = this.AddWidget<CombatWidget>(go.transform);
                    // Fixed local pose under the game prefab: turned 180 degrees around y and
                    // scaled 1.5 times.
                    _combat.transform.localPosition = new Vector3(1.08f, -0.41f, 2.26f);
                    _combat.transform.localEulerAngles = new Vector3(0, 180, 0);
                    _combat.transform.localScale = Vector3.one * 1.5f;
                    _combat.SetAttackEffects(null);
                }

                await base.Load().SuppressCancellationThrow();
            }
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            // Every item is created as a CombatItemWidget, which the casts in InitGameData and
            // OnAnswerRight depend on.
            Items[index] = this.AddWidget<CombatItemWidget>(tran);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // Item i is paired with end point i, so EndPoints must hold at least as many entries
            // as Items.
            for (int i = 0; _combat != null && i < Items.Length; i++)
            {
                Items[i].transform.position = OnSetPos(_combat.EndPoints[i], _sceneCamera);
                ((CombatItemWidget)Items[i]).SetEndPoint(_combat.EndPoints[i]);
            }
        }

        #endregion

        #region Select

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            // Raised before the coroutine starts, so CharacterMove's final-round check already
            // counts this answer.
            _currentRoundCount++;
            AddCoroutine(CharacterMove((CombatItemWidget)itemBase));
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _dogAnima.SetTrigger("Attack");
            App.Main.EffectManager.PlayHolders(_animaEffect.name, _animaEffect);
            _combat.OnAnswerWrong(() => { App.Main.EffectManager.HideHolders(_animaEffect.name, _animaEffect); },
                "historystory.seg/audio/sound/hdty03001.ogg", 0.5f);
        }

        #endregion

        #region Private

        private System.Collections.IEnumerator CharacterMove(CombatItemWidget item)
        {
            _dogAnima.SetTrigger("Attack");
            App.Main.EffectManager.PlayHolders(_animaEffect.name, _animaEffect);
            // Yields on the combat's coroutine, so _animaEffect stays visible until that sequence
            // ends.
            yield return _combat.OnAnswerRight(item.EndPoint, _sceneCamera.transform,
                "historystory.seg/audio/sound/hdty03001.ogg", 0.5f);
            App.Main.EffectManager.HideHolders(_animaEffect.name, _animaEffect);
            if (_currentRoundCount == RoundCount)
            {
                _dogAnima.SetTrigger("累趴");
                _combat.PlayCharacterHappy();
                _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_sceneCamera.gameObject).OnComplete(() =>
                {
                    base.OnAnswerRight(item);
                });
            }
            else
            {
                // Non-final rounds hand over right after PlayCharacterEscapeHappy is called, with
                // no camera move or wait.
                _combat.PlayCharacterEscapeHappy();
                base.OnAnswerRight(item);
            }
        }

        #endregion

        #region FindObject

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _cameraEndPoint = this.FindObjectInGame<Transform>("CameraEndPoint (1)");
            _dogAnima = this.FindObjectInGame<Animator>("磊兽/磊兽_NOani_0 (1)");
            _sceneCamera = this.FindObjectInGame<Camera>("Camera");
            _animaEffect = FindObjectInGame("磊兽/精灵施法特效");
        }

        #endregion
    }
}
