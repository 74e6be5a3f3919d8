/*
 * Handles each right answer by flying one item effect from the chosen item to a point offset from
 * the instrument's screen position. It then plays the strike animation with a timed series of
 * particle hits and a sound. The base right-answer handling runs 2.4 s after the effect lands,
 * once the last hit has fired.
 */
using DG.Tweening;
using UnityEngine;
using static Hotfix.Audio;

namespace Hotfix.ChineseCharacter.History
{
    public class HsJingKe0303Block : HsGameBaseBlock
    {
        public const string NAME = "HsJingKe0303Block";
        
        private Camera _targetCamera;
        private Animator _zhuAnim;
        private GameObject _hitEffectObj;
        private Transform _itemEffectTran;    
        
        private Vector3 _endPos;

        private ParticleSystem _hitEffect;
        
        /// <summary>
        /// Seconds after the effect lands at which the hit particles replay; the first value also
        /// times the strike sound.
        /// </summary>
        private readonly float[] _hitTime = {0.2f, 0.5f, 1.2f, 1.8f, 2.0f};
        
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = this.FindObjectInGame<Camera>("Camera");
            _zhuAnim = this.FindObjectInGame<Animator>("汉字@筑_互动_击筑");
            _hitEffectObj = FindObjectInGame("汉字@筑_互动_击筑/Point_all/zhu1_Point002/击筑特效");
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffectTran = _itemEffectTrans[0];
            _endPos = OnSetPos(_zhuAnim.transform.position, _targetCamera);
            // Shifts the landing point away from the instrument by +100 on x and +300 on y, in the
            // space OnSetPos returns.
            _endPos.x += 100;
            _endPos.y += 300;
            _hitEffect = _hitEffectObj.GetComponent<ParticleSystem>();
        }
        
        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            PlayItemEffectFlySound();
            _itemEffectTran.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_endPos, 1).SetLink(_itemEffectTran.gameObject).OnComplete(delegate
            {
                _zhuAnim.SetTrigger("Play");
                _hitEffectObj.SetActive(false);
                // Switching the object off and then on restarts its effects from the beginning on
                // each answer.
                _hitEffectObj.SetActive(true);
                for (var i = 0; i < _hitTime.Length; i++)
                {
                    // _hitTime[i] is read when AddTimeOut is called, so each timeout keeps its own
                    // delay even though the lambda is created in a loop.
                    AddTimeOut( () =>  _hitEffect.Play(), _hitTime[i]);
                }
                AddTimeOut(() => Sound.PlayAsync("hscharacterjingke.seg/audio/sound/jk0303001.ogg", Token),_hitTime[0]);
                // Fires at 2.4 s, after the last hit at 2.0 s, then stops the particles and hides
                // the effect before the base handler runs.
                AddTimeOut(() =>
                {
                    _hitEffect.Stop();
                    _itemEffectTran.gameObject.SetActive(false);
                    base.OnAnswerRight(item);
                }, 2.4f);
            });
        }
    }
}
