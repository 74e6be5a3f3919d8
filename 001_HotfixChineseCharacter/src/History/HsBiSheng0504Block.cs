/*
 * Runs a level in which each correct answer flies a note effect from the picked item to the flute,
 * then runs the flute's flow effect and a heart effect. A character's hit animation is triggered
 * 1s later. At 2s the effects stop and the base class handles the answer. FindGameObject must run
 * before InitGameData, which wraps the flute in a flow widget and caches the flight target once.
 */
using App.Main;
using DG.Tweening;
using UnityEngine;
using static Hotfix.Audio;

namespace Hotfix.ChineseCharacter.History
{
    public class HsBiSheng0504Block : HsGameBaseBlock
    {
        private const string ItemEffPath = "hscharacterbisheng.seg/effect/魔法特效音符/魔法特效音符.prefab";

        public const string NAME = "HsBiSheng0504Block";

        private Camera _targetCamera;

        private Transform _flute;

        private FlowEffectControllerWidget _fluteFlow;

        private Vector3 _fuTouPos;

        private Transform _itemEffect;

        private GameObject _effect;

        private Animator _anim;

        protected override void InitData()
        {
            base.InitData();
            this._itemEffectPath = ItemEffPath;
            this._itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            this._itemEffect = this._itemEffectTrans[0];
            this._fluteFlow = base.AddWidget<FlowEffectControllerWidget>(this._flute);
            // The sequence is set up first, and then the flow duration is set to 0.8s.
            this._fluteFlow.NewSequence(false, true);
            this._fluteFlow.duration = 0.8f;
            // The flute's position is mapped through the camera only once here. If the flute or
            // camera moves later, the effect still flies to this cached point.
            this._fuTouPos = OnSetPos(_flute.position, _targetCamera);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            _itemEffect.position = item.transform.position;
            // Turning the effect off and on again restarts it, even if it is still active from the
            // last round.
            _itemEffect.gameObject.SetActive(false);
            _itemEffect.gameObject.SetActive(true);
            Sound.PlayAsync("hscharacterbisheng.seg/audio/sound/bs0504001.ogg", Token);
            _itemEffect.DOMove(_fuTouPos, 1f).SetLink(_itemEffect.gameObject).OnComplete(delegate ()
            {
                _fluteFlow.StartFlow();
                _effect.SetActive(true);

                Sound.PlayAsync("hscharacterbisheng.seg/audio/sound/bs0504002.ogg", Token);

                // Both timers are started when the flight completes. The hit trigger fires 1s
                // after arrival, and cleanup happens 2s after it.
                AddTimeOut(() =>
                {
                    _anim.SetTrigger("Attacked");
                }, 1f);

                AddTimeOut(() =>
                {
                    _effect.SetActive(false);
                    _fluteFlow.StopFlow();
                    // The base class only runs after the effect and flow are stopped, so the next
                    // round starts from a clean flute.
                    base.OnAnswerRight(item);
                }, 2f);

            });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = base.FindObjectInGame<Camera>("Camera");
            _flute = base.FindObjectInGame<Transform>("新汉字-毕昇关卡-笛");
            _effect = base.FindObjectInGame("新汉字-毕昇关卡-笛/蛇爱心特效");
            _anim = base.FindObjectInGame<Animator>("巳蛇_NOani_0");
        }
    }
}
