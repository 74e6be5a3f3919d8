/*
 * Drives one knife in the knife mini-game that the player presses or touches. After its start
 * event it sets up the animator and a drag handler. Either input first checks the controller's
 * start flag and isCanClick, then runs the Shootting coroutine and points the controller's water
 * gun at this knife. Shootting plays the shoot animation and the character pronunciation, then
 * reports success to the shared game controller and removes itself from the controller's knife
 * list. It then spins, shrinks and flies toward the progress bar icon before hiding.
 */
using System.Collections;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5200
{
    public class Dao_Knife_SunUmbrella : Dao_Knife_Animator
    {
        private Animator _animator;

        protected override void Initialize()
        {
            base.Initialize();
            type = KnifeType.SunUnbrella;
            gameObject.HandleStartEvent(Start);
        }

        public override void SetCharacter(GameObject characterEffect, string character)
        {
            // Only the first call takes effect; once the child effect has been found, later calls
            // return early.
            if (_characterEffect != null)
                return;
            _characterEffect = transform.Find("字").gameObject;
            this.AddWidget<Dao_knife_SetRotate>(_characterEffect.transform);
            base.SetCharacter(characterEffect, character);
        }

        private void Start()
        {
            _animator = transform.GetComponentInChildren<Animator>();
            Lie();
            // Knife is set in InitFinder, so its child must exist when Start runs. Position
            // updates are turned off so that dragging does not move the knife.
            dragEvent3D = this.AddWidget<DragEvent3DWidget>(Knife.transform.Find("文具刀太阳椅").transform).SetDrag(_cam, OnDown);
            dragEvent3D.SetUpdatePositionState(false);
            isCanClick = true;
        }

        public void OnDown(Babybus.Evo.Gestures.DragEvent3D dragEvent3D)
        {
            // Preloading happens before the gates, so it runs even for presses that are then
            // ignored.
            PreLoadTail();
            if (!_gameController.isGameStartCanClick) return;
            if (!isCanClick) return;
            // Clearing isCanClick blocks further input while the coroutine runs.
            isCanClick = false;
            ChineseCharacterUtility.StartCor(RefSObject, Shootting(true));
            _gameController.waterGun.isHit = true;
            _gameController.waterGun.hitPoint = transform;
            _info?.Dispose();
            _info = Audio.Sound.Play("z_0x5200.seg/audio/sound/sfxcgxzdao06207.ogg", false);
        }

        public override void OnTouch()
        {
            base.OnTouch();
            if (!_gameController.isGameStartCanClick) return;
            if (!isCanClick) return;
            isCanClick = false;
            _info?.Dispose();
            _info = Audio.Sound.Play("z_0x5200.seg/audio/sound/sfxcgxzdao06207.ogg", false);
            ChineseCharacterUtility.StartCor(RefSObject, Shootting(false));
            _gameController.waterGun.isHit = true;
            _gameController.waterGun.hitPoint = transform;
        }

        private void Lie()
        {
            _animator.SetTrigger("Lie");
        }

        public override void Shoot()
        {
            base.Shoot();
            _animator.SetTrigger("ShootB");
        }

        public IEnumerator Shootting(bool isNeedWait)
        {
            Shoot();
            var time = 0f;
            var bo = true;
            // A press start waits at least 0.1s in 0.02s steps. A touch start sets time to 100 and
            // skips the loop, so it goes straight to the success branch.
            if (!isNeedWait)
            {
                time = 100;
                bo = false;
            }

            transform.GetChild(1).gameObject.SetActive(true);
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            while (bo)
            {
                time += Time.deltaTime;
                if (time >= 0.1f)
                {
                    bo = false;
                }

                yield return Coro.Wait(0.02f);
            }

            yield return null;
            if (time >= 0.1f)
            {
                transform.GetChild(1).gameObject.SetActive(false);
                _gameController.Succeed();
                if (_gameController.knifes.Contains(this)) _gameController.knifes.Remove(this);
                Wink();
                transform.localEulerAngles = new Vector3(30, 0, 0);
                Audio.Sound.Play("z_0x5200.seg/audio/sound/sfxcgxzdao06203.ogg", false);
                // Adds three full turns (1080 degrees) about local Z over one second. SetLink
                // kills the tween if the GameObject is destroyed.
                transform.DOLocalRotate(new Vector3(0, 0, 360 * 3), 1, RotateMode.LocalAxisAdd).SetEase(Ease.Linear)
                    .SetLink(gameObject);
                // The progress bar proxy is fetched once and cached for later knives.
                if (_barProxy == null) _barProxy = AppCore.Facade.GetProxy<ProgressBarProxy>(nameof(ProgressBarProxy));
                var pos = _gameController.UIScreenToWorldPoint(_barProxy.GetBarIconScreenPos());
                transform.ChangeLayer(13);
                transform.DOMove(pos, 1).SetLink(gameObject);
                Audio.Sound.Play("z_0x5200.seg/audio/sound/sfxcgxzdao06208.ogg", false);
                // The effect and hiding wait for the one-second scale to 0.2, which ends together
                // with the move and the spin.
                transform.DOScale(0.2f, 1).SetLink(gameObject).OnComplete(() =>
                {
                    _gameController.ShowEffect();
                    gameObject.SetActive(false);
                });
            }
            else
            {
                Lie();
                isCanClick = true;
            }
        }

        public void Wink()
        {
            _animator.SetTrigger("Wink");
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Stops any running Shootting coroutine so it cannot touch the controller after
            // disposal.
            ChineseCharacterUtility.RemoveAllCor(RefSObject);
        }

        public GameObject Knife { get; private set; }
        public GameObject TailEffect { get; private set; }

        #region Widget代码生成

        protected Dao_Knife_SunUmbrella(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Knife = BaseView.FindObject("文具刀绿_NOani_0/文具刀绿_1/文具刀绿_2/文具刀绿_3", transform);
        }

        public void FindOutside(Transform outParent)
        {
        }

        #endregion
    }
}
