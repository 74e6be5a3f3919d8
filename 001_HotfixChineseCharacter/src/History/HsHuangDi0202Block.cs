/*
 * Stages a battle: Load places a combat prefab and then runs the base load. AddItemWidget makes
 * each item a CombatItemWidget, and InitGameData pins every item to the combat widget's matching
 * end point. A right answer counts the round and starts a coroutine in which the creature attacks
 * and the combat widget plays its right-answer sequence toward the item's end point. The last
 * round adds final animations and a camera move before base handling. A wrong answer plays the
 * attack and the combat wrong-answer sequence, and a callback hides the spell effect.
 */
using System.Collections;
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsHuangDi0202Block : HsGameBaseBlock
    {
        private CombatWidget _combat;
        public const string NAME = "HsHuangDi0202Block";
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private Animator _mouseAnima;
        private GameObject _animaEffect;

        protected override void InitData()
        {
            base.InitData();
            this._proxy.isLoadStayItemEffect = false;
        }
        protected async override UniTask Load()
        {
            // The combat prefab is loaded before base.Load, so _combat is already set when base
            // loading begins.
            IRes<GameObject> combatRes = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/prefab/combat.prefab", this.Token);
            if (this.Destroyed) return;
            if (combatRes != null && combatRes.Result != null)
            {
                GameObject combatObj = UnityEngine.Object.Instantiate(combatRes.Result, this._view.GamePrefab.transform);
                this._combat = this.AddWidget<CombatWidget>(combatObj.transform);
                // Places the combat prefab turned 180 degrees about Y at 1.5 times its size.
                _combat.transform.localPosition = new Vector3(0.44f, -0.41f, -1.48f);
                _combat.transform.localEulerAngles = new Vector3(0, 180, 0);
                _combat.transform.localScale = Vector3.one * 1.5f;
                _combat.SetAttackEffects(null);
            }

            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            // Every item is a CombatItemWidget, which the casts in InitGameData and OnAnswerRight
            // rely on.
            this.Items[index] = this.AddWidget<CombatItemWidget>(tran);
        }
        
        protected override void InitGameData()
        {
            base.InitGameData();
            // The _combat test skips all positioning when the combat prefab did not load.
            // Otherwise item i takes combat end point i, so EndPoints needs at least as many
            // entries as Items.
            for (int i = 0; this._combat != null && i < this.Items.Length; i++)
            {
                this.Items[i].transform.position = this.OnSetPos(this._combat.EndPoints[i], this._sceneCamera);
                ((CombatItemWidget)this.Items[i]).SetEndPoint(this._combat.EndPoints[i]);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            // The round is counted before the coroutine starts, so CharacterMove's last-round test
            // sees the updated count.
            this._currentRoundCount += 1;

            AddCoroutine(this.CharacterMove((CombatItemWidget)itemBase));
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            // The base wrong-answer handling runs first, then the attack and effect. The combat
            // widget hides the effect through the callback.
            base.OnAnswerWrong(item);
            this._mouseAnima.SetTrigger("Attack");
            EffectManager.PlayHolders(this._animaEffect.name, this._animaEffect);
            this._combat.OnAnswerWrong(() =>
            {
                EffectManager.HideHolders(this._animaEffect.name, this._animaEffect);
            }, "historystory.seg/audio/sound/hdty03001.ogg", 0.5f);
        }

        private IEnumerator CharacterMove(CombatItemWidget item)
        {
            this._mouseAnima.SetTrigger("Attack");
            EffectManager.PlayHolders(this._animaEffect.name,this._animaEffect);
            // Waits for the combat widget's right-answer routine, and only then hides the spell
            // effect.
            yield return this._combat.OnAnswerRight(item.EndPoint, this._sceneCamera.transform, "historystory.seg/audio/sound/hdty03001.ogg", 0.5f);
            EffectManager.HideHolders(this._animaEffect.name, this._animaEffect);
            if (this._currentRoundCount == this.RoundCount)
            {
                this._mouseAnima.SetTrigger("累趴");
                this._combat.PlayCharacterHappy();
                // On the last round, the base right-answer call waits for the 1 s camera move to
                // complete.
                this._sceneCamera.transform.DOMove(this._cameraEndPoint.position, 1).SetLink(this._sceneCamera.gameObject).OnComplete(() =>
                {
                    base.OnAnswerRight(item);
                });
            }
            else
            {
                // On earlier rounds, the round ends at once while the escape animation plays.
                this._combat.PlayCharacterEscapeHappy();
                base.OnAnswerRight(item);
            }
        }


        protected override void FindGameObject()
        {
            base.FindGameObject();
            this._sceneCamera = base.FindObjectInGame<Camera>("Camera");
            this._cameraEndPoint = base.FindObjectInGame<Transform>("CameraEndPoint");
            this._mouseAnima = base.FindObjectInGame<Animator>("火鼠_NOani_0");
            this._animaEffect = FindObjectInGame("火鼠_NOani_0/精灵施法特效");
        }
    }
}
