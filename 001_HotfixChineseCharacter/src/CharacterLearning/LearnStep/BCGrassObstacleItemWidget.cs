/*
 * Grass obstacle that pushes bumper cars and dragged pieces while they stay inside its trigger.
 * Init subscribes OnTriggerStay. For obstacle spawn index 1, Init also starts a loop that turns
 * _isCanCollider on and off every 0.2 s. OnTriggerStay plays a sound and applies force along the
 * object's up axis. OnDispose unsubscribes.
 */
using App.Main;
using static Hotfix.Audio;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.LearnStep
{
    public class BCGrassObstacleItemWidget : BCObstacleItemWidget
    {
        private bool _isCanCollider;
        private bool _isOppositeWind;
        private float _timer;

        protected BCGrassObstacleItemWidget(Transform transform) : base(transform)
        {

        }

        public override void Init()
        {
            base.Init();

            _isCanCollider = true;
            gameObject.HandleOnTriggerStayEvent(OnTriggerStay);

            if(AppCore.Facade.GetProxy<LearnStepBumperCarProxy>(LearnStepBumperCarProxy.NAME).GetObstacleSpawnIndex() == 1)
            {
                _isOppositeWind = true;
                // Because localEulerAngles reports angles in the 0 to 360 range, any nonzero z
                // angle reads as positive here, so only unrotated obstacles wait 0.2 s before the
                // loop starts.
                float initWaitTime = transform.localEulerAngles.z > 0 ? 0f : 0.2f;
                _isCanCollider = false;
                // Both sequences are linked to the game object, so they are killed when it is
                // destroyed; the inner one loops forever (-1).
                DOTween.Sequence().AppendInterval(initWaitTime).AppendCallback(() =>
                {
                    DOTween.Sequence().AppendInterval(0.2f).AppendCallback(() =>
                    {
                        _isCanCollider = true;
                    }).AppendInterval(0.2f).AppendCallback(() =>
                    {
                        _isCanCollider = false;
                    }).SetLoops(-1).SetLink(gameObject);
                }).SetLink(gameObject);
            }
        }

        protected override void OnDispose()
        {
            gameObject.UnHandleOnTriggerStayEvent(OnTriggerStay);
        }

        private void OnTriggerStay(object obj)
        {
            if (!_isCanCollider || isShowCardPanel)
            {
                return;
            }
            Collider col = (Collider)obj;
            float sqr = (transform.position - col.transform.position).sqrMagnitude;
            string colName = col.name;
            if (colName.Contains("CarItem"))
            {
                PlaySound();
                // Force falls off with squared distance: at a squared distance of 4 the push is 12
                // along up, and at 1 it is 48.
                col.attachedRigidbody.AddForce(48f / sqr * transform.up);
            }
            else if (colName.Contains("DragItem"))
            {
                PlaySound();
                ShakeCollider(sqr, col);
            }
        }

        private void ShakeCollider(float sqr, Collider collider)
        {
            if (_isOppositeWind)
            {
                collider.attachedRigidbody.AddForce(15 * transform.up);
                return;
            }
            // Outside opposite-wind mode, impulses are throttled: the timer adds up frame time and
            // fires at most once per 0.15 s, with strength 2.5 when the squared distance is at
            // most 3.4 and 2 otherwise.
            _timer += Time.deltaTime;
            if (_timer < 0.15f)
            {
                return;
            }
            _timer = 0f;
            float power = sqr <= 3.4f ? 2.5f : 2f;
            collider.attachedRigidbody.AddForce(power * transform.up, ForceMode.Impulse);
        }
        private void PlaySound()
        {
            // The clip starts only when GetInfo finds no entry for it, so continuous contact does
            // not start a new copy every frame.
            if (Sound.GetInfo("learnstepbumpercargrass.seg/audio/sound/sfxxzxue025.ogg") == null)
            {
                Sound.Play("learnstepbumpercargrass.seg/audio/sound/sfxxzxue025.ogg", false);
            }
        }
    }
}
