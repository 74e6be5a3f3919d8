/*
 * Runs a UI round in which each item sits on a cloud child of a UI node, and a hero shoots the
 * cloud of each correct answer. It uses the FrmQuYuan0504 UI profile and turns off loading of the
 * stay item effect. CloudPlay runs after each correct answer and ends by calling the base
 * handling. On ordinary rounds the creature revealed under the cloud is shocked and vanishes. On
 * the last round every cloud is cleared and the creature grows to fill the view.
 */
using System.Collections;
using System.Collections.Generic;
using App.Main;
using DG.Tweening;
using Hotfix.ChineseCharacter.Misc;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsQuYuan0504Block : HsGameBaseBlock
    {
        public const string NAME = "HsQuYuan0504Block";

        Animator _heroAnim;
        Animator _targetAnim;

        Transform _jiaoMuJiao;
        GameObject _hideEffect;
        Transform _dragEffect;

        protected override void InitData()
        {
            base.InitData();

            _proxy.isLoadStayItemEffect = false;
            _uiProfile = UIs.FrmQuYuan0504;
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            var widget = AddWidget<HsQuYuan0504ItemWidget>(tran);
            Items[index] = widget;

            // Item index selects the cloud child with the same index, so that node needs at least
            // as many children as there are items.
            var cloud = FindObjectInUI<Transform>("乌云").GetChild(index);
            widget.SetCloud(cloud);
            widget.transform.position = cloud.position;
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            // The cast holds because AddItemWidget creates every item as this widget type.
            var item = (HsQuYuan0504ItemWidget)itemBase;
            AddCoroutine(CloudPlay(item));
        }

        IEnumerator CloudPlay(HsQuYuan0504ItemWidget item)
        {
            _heroAnim.SetTrigger("Attack");
            Audio.Sound.PlayAsync("hscharacterquyuan.seg/audio/sound/qy0504001.ogg", Token);
            // The projectile is placed on the cloud, and the From tween below makes it fly from
            // the hero to the cloud over one second.
            _dragEffect.position = item.Cloud.position;

            App.Main.EffectManager.HideHolders(_dragEffect.name, _dragEffect.gameObject);
            App.Main.EffectManager.PlayHolders(_dragEffect.name, _dragEffect.gameObject);

            _dragEffect.DOMove(_heroAnim.transform.position, 1).From().SetLink(_dragEffect.gameObject);
            yield return Coro.Wait(1);

            Audio.Sound.PlayAsync("hscharacterquyuan.seg/audio/sound/qy0504002.ogg", Token);
            item.SpecialHide();

            // The creature's parent is set on an offset from the cloud.
            _jiaoMuJiao.parent.position = item.Cloud.position + new Vector3(-40, -80, 0);
            _jiaoMuJiao.gameObject.SetActive(true);

            // The counter rises only after the one-second shot, so the last-round check sees this
            // answer.
            _currentRoundCount++;

            if (_currentRoundCount == RoundCount)
            {
                // On the last round every cloud is scaled to zero, including clouds not yet
                // answered.
                for (int i = 0; i < Items.Length; i++)
                {
                    ((HsQuYuan0504ItemWidget)Items[i]).Cloud.localScale = Vector3.zero;
                }
                yield return Coro.Wait(0.5f);
                _jiaoMuJiao.parent.DOMove(new Vector3(0, -30, 0), 1).SetLink(_jiaoMuJiao.gameObject);
                // The creature's parent scales to 300 over the same second it moves; the base
                // handling waits for the scale tween to finish.
                _jiaoMuJiao.parent.DOScale(300, 1).SetLink(_jiaoMuJiao.gameObject).OnComplete(() =>
                {
                    base.OnAnswerRight(item);
                });

                yield break;
            }
            yield return Coro.Wait(0.5f);

            _targetAnim.SetTrigger("Shock");
            // The vanish effect is hidden here and played 0.9 seconds later, so it restarts in
            // step with the shock.
            App.Main.EffectManager.HideHolders(_hideEffect.name, _hideEffect);

            yield return Coro.Wait(0.9f);

            App.Main.EffectManager.PlayHolders(_hideEffect.name, _hideEffect);

            Audio.Sound.PlayAsync("hscharacterquyuan.seg/audio/sound/qy0504003.ogg", Token);
            // The creature is hidden again so the next answer can move it under another cloud.
            _jiaoMuJiao.gameObject.SetActive(false);
            base.OnAnswerRight(item);
        }


        protected override void FindGameObject()
        {
            base.FindGameObject();
            _jiaoMuJiao = FindObjectInUI<Transform>("角木蛟/角木蛟_NOani_0 (1)");
            _targetAnim = _jiaoMuJiao.GetComponent<Animator>();

            _heroAnim = FindObjectInUI<Animator>("太一");
            _dragEffect = FindObjectInUI<Transform>("太一/施法弹道");

            _hideEffect = FindObjectInUI("角木蛟/精灵消失特效");
        }
    }
}
