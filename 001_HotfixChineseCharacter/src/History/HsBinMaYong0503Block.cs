/*
 * Runs a battle-style round game. A separately loaded combat prefab provides the end points where
 * items sit, and each answer plays an animator attack and a combat sequence before the base class
 * handles it. Load creates the CombatWidget before base loading. AddItemWidget makes every item a
 * CombatItemWidget, and InitGameData places the items and gives them their end points. Right
 * answers run the CharacterMove coroutine; wrong answers call the base first and then the combat's
 * wrong-answer sequence.
 */
using System.Collections;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsBinMaYong0503Block : HsGameBaseBlock
    {
        public const string NAME = "HsBinMaYong0503Block";
        private CombatWidget _combat;
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private Animator _dogAnima;
        private GameObject _animaEffect;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            var combatPrefab = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/prefab/combat.prefab", Token);
            // Skips all setup, including base loading, if the block was destroyed while the prefab
            // was loading.
            if (!Destroyed)
            {
                // If the prefab fails to load, _combat stays null and InitGameData leaves the
                // items where they are.
                if (combatPrefab != null && combatPrefab.Result != null)
                {
                    GameObject obj = Object.Instantiate(combatPrefab.Result, _view.GamePrefab.transform);
                    _combat = AddWidget<CombatWidget>(obj.transform);
                    _combat.transform.localPosition = new Vector3(0.44f, -0.41f, -1.48f);
                    _combat.transform.localEulerAngles = new Vector3(0, 180, 0);
                    _combat.transform.localScale = Vector3.one * 1.5f;
                    _combat.SetAttackEffects(null);
                }

                // Base loading runs only after the combat widget exists; SuppressCancellationThrow
                // turns a cancelled load into a normal return instead of an exception.
                await base.Load().SuppressCancellationThrow();
            }
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            // Every item is a CombatItemWidget, which the casts in InitGameData and OnAnswerRight
            // depend on.
            Items[index] = AddWidget<CombatItemWidget>(tran);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            for (var i = 0; _combat != null && i < Items.Length; i++)
            {
                // Item i goes to the position OnSetPos gives for combat end point i and keeps that
                // end point for its attack.
                Items[i].transform.position = OnSetPos(_combat.EndPoints[i], _sceneCamera);
                ((CombatItemWidget)Items[i]).SetEndPoint((_combat.EndPoints[i]));
            }
        }


        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            // Counted before the coroutine starts, so the final-round check in CharacterMove sees
            // this answer.
            _currentRoundCount++;
            AddCoroutine(CharacterMove((CombatItemWidget)itemBase));
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _dogAnima.SetTrigger("Attack");
            App.Main.EffectManager.PlayHolders(_animaEffect.name, _animaEffect);
            // The cast effect stays visible until the combat's wrong-answer sequence calls back.
            _combat.OnAnswerWrong(() => { EffectManager.HideHolders(_animaEffect.name, _animaEffect); },
                "historystory.seg/audio/sound/hdty03001.ogg", 0.5f);
        }

        private IEnumerator CharacterMove(CombatItemWidget item)
        {
            _dogAnima.SetTrigger("Attack");
            App.Main.EffectManager.PlayHolders(_animaEffect.name, _animaEffect);
            // Waits for the combat's right-answer routine toward the item's end point before the
            // effect is hidden.
            yield return _combat.OnAnswerRight(item.EndPoint, _sceneCamera.transform,
                "historystory.seg/audio/sound/hdty03001.ogg", 0.5f);
            App.Main.EffectManager.HideHolders(_animaEffect.name, _animaEffect);
            if (_currentRoundCount == RoundCount)
            {
                _dogAnima.SetTrigger("战斗累趴");
                _combat.PlayCharacterHappy();
                // Final round: base handling waits until the camera reaches its end point.
                _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject)
                    .OnComplete(() => { base.OnAnswerRight(item); }); //播放镜头移动动画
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
            _sceneCamera = this.FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = this.FindObjectInGame<Transform>("CameraEndPoint");
            _dogAnima = this.FindObjectInGame<Animator>("清明/清明_NOani_0");
            _animaEffect = FindObjectInGame("清明/精灵施法特效");
        }
    }
}
