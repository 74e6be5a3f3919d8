/*
 * Runs a flying pursuit round in a sky scene, where each right answer flies a pursue effect from
 * the chosen item to the boost effect and then ramps the character's and wing's FlySpeed up. A
 * round before the last moves the character forward and back again, while the last round plays a
 * catch sequence with the bird and the camera. The override does not call the base right-answer
 * handling itself; GoChase or GoCatch calls it only after their tweens or waits finish.
 * _currentRoundCount is shared by every answer and decides which ending plays. The scene objects
 * come from FindGameObject, and the other methods read them later.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.History
{
    public class HsHuaTuo0504Block: HsGameBaseBlock
    {
        /// <summary>
        /// Used only in GoCatch, where the character moves right by _catchDistance + 1 = 4 units
        /// over _chaseTime * 0.6 = 0.6 s.
        /// </summary>
        private readonly float _catchDistance = 3;
        /// <summary>
        /// An ordinary round moves forward 2 units over _chaseTime (1 s) and back 2 units over
        /// _backTime (2 s), so the character ends where it began.
        /// </summary>
        private readonly float _chaseDistance = 2;
        private readonly float _chaseTime = 1;
        private readonly float _backTime = 2;

        private ZhuiZhu_SkyWidget _sceneWidget;
        private Transform _characterTf;

        public const string NAME = "HsHuaTuo0504Block";

        private Camera _targetCamera;
        private Transform _cameraEndPoint;
        private GameObject _breatheEffect;
        private Animator _birdAni;

        /// <summary>
        /// FindGameObject reassigns this field and the two below from the scene, so any value
        /// assigned to them beforehand is replaced.
        /// </summary>
        public Animator _characterAni;

        public Animator _wingAni;
        public GameObject _boomEffect;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonPursueItemEffectPath();
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _sceneWidget = AddWidget<ZhuiZhu_SkyWidget>(_sceneObj.transform);
            _sceneWidget.InitBackgroundAutoMove();
            _sceneWidget.HideAllCloud();
            foreach (var backgroundAutoMoveItemWidget in _sceneWidget.backgroundAutoMoveCtrl.BgItems)
            {
                // Triples each background layer's base speed, and UpdateMoveSpeed applies the
                // change to the current movement.
                backgroundAutoMoveItemWidget.OriSpeed *= 3;
                backgroundAutoMoveItemWidget.UpdateMoveSpeed();
            }

            // The character and wing are found under the same path prefix, so moving this parent
            // carries both together.
            _characterTf = _characterAni.transform.parent;

        }

        protected override void OnFirstInitItem()
        {
            PlayLoopFlySound(true, true);
            // OnSetPos gets the boost effect's world position and the scene camera, so the item
            // effect's start point comes from where the boost effect is in the scene.
            _itemEffectTrans[0].position = OnSetPos(_boomEffect.transform.position, _targetCamera);
        }

        protected override void InitItems(System.Collections.Generic.List<string> words)
        {
            // Fixed local positions for the item parents, so Items must hold at least four entries
            // before the base class fills in the words.
            Items[0].transform.parent.localPosition = new Vector3(-205, 520, 0);
            Items[1].transform.parent.localPosition = new Vector3(-10, 450, 0);
            Items[2].transform.parent.localPosition = new Vector3(65, 245, 0);
            Items[3].transform.parent.localPosition = new Vector3(-13, 50, 0);
            base.InitItems(words);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            _currentRoundCount++;
            PlayPursueFlyTrailEffectSound();
            // Hiding the effect before showing it again lets a later right answer replay it.
            App.Main.EffectManager.HideHolders(_boomEffect.name,_boomEffect);
            App.Main.EffectManager.ShowHolders(_boomEffect.name,_boomEffect);
            var effectTrans = _itemEffectTrans[0];
            // Deactivating and reactivating the effect object restarts it on every answer.
            effectTrans.gameObject.SetActive(false);
            effectTrans.gameObject.SetActive(true);
            // From() makes the effect start at the item and fly to its own current position over 1
            // s.
            effectTrans.DOMove(item.CurrentTrans.position, 1).From().OnComplete(() =>
            {
                PlayPursueFlyFeedbackEffectSound();
                DOTween.Sequence().AppendInterval(0.5f).AppendCallback(() =>
                {
                    // FlySpeed rises from 0 to 1 over 0.5 s; SetUpdate(true) makes the tween
                    // ignore Time.timeScale.
                    DOTween.To(() => 0f, x =>
                    {
                        _characterAni.SetFloat("FlySpeed", x);
                        _wingAni.SetFloat("FlySpeed", x);
                    }, 1,0.5f).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject).SetLink(_wingAni.gameObject).SetUpdate(true);
                    PlayLoopFlySound(false,true);
                    PlayFlySpeedUpSound();
                    // With RoundCount = 3, the first two right answers take GoChase and the third
                    // takes GoCatch.
                    if (_currentRoundCount == RoundCount)
                    {
                        AddCoroutine(GoCatch(item));
                    }
                    else
                    {
                        GoChase(item);
                    }
                }).SetLink(_characterAni.gameObject).SetLink(_wingAni.gameObject);
            }).SetLink(effectTrans.gameObject);
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _characterAni.SetTrigger("答错");
            _wingAni.SetTrigger("答错");
        }

        public IEnumerator GoCatch(HsGameItemBaseWidget item)
        {
            // The background speeds up, and when that finishes it stops over 0.2 s.
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() => { _sceneWidget.backgroundAutoMoveCtrl.OnStop(null, 0.2f); }, 1f, 1f);
            _birdAni.transform.DOBlendableLocalMoveBy(Vector3.right * 2,1,false).SetDelay(0.4f).SetEase(Ease.InOutQuad).SetLink(_birdAni.gameObject);
            _targetCamera.transform.DORotate(_cameraEndPoint.eulerAngles,2).SetLink(_targetCamera.gameObject);
            _targetCamera.transform.DOMove(_cameraEndPoint.position,2).SetLink(_targetCamera.gameObject);
            // The waits add up to 1 + 0.5 + 0.5 + 0.8 + 1.5 = 4.3 s before the base right-answer
            // handling runs.
            yield return Coro.Wait(1);
            _birdAni.SetTrigger("空中累趴");
            App.Main.EffectManager.ShowHolders(_breatheEffect.name,_breatheEffect);
            yield return Coro.Wait(0.5f);
            _characterAni.SetTrigger("刹车");
            _wingAni.SetTrigger("刹车");
            PlayBrakeSound();
            yield return Coro.Wait(0.5f);
            _characterTf.DOBlendableLocalMoveBy(Vector3.right * (_catchDistance+1),_chaseTime*0.6f).SetEase(Ease.Linear).SetLink(_characterTf.gameObject);
            // The 0.8 s wait covers the 0.6 s move plus a 0.2 s pause before the celebration
            // starts.
            yield return Coro.Wait(_chaseTime*0.6f+0.2f);
            _characterAni.SetTrigger("Happy");
            _wingAni.SetTrigger("Happy");
            PlayDuoBaoHappySound();
            _characterTf.DOLocalRotate(Vector3.up*80,0.3f).SetLink(_characterTf.gameObject);
            yield return Coro.Wait(1.5f);
            base.OnAnswerRight(item);
        }

        public void GoChase(HsGameItemBaseWidget item)
        {
            // Restarts the looping fly sound 2.228 s later; the right-answer sequence stopped it.
            AddTimeOut(()=>PlayLoopFlySound(true,true),2.228f);
            _characterTf.DOBlendableLocalMoveBy(Vector3.right * _chaseDistance,_chaseTime).SetDelay(0.4f).SetEase(Ease.InOutQuad).SetLink(_characterTf.gameObject);
            // When the background speed-up finishes, FlySpeed eases from 1 to 0 while the
            // character moves back; the base right-answer handling runs only when that move
            // completes.
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
            {
                DOTween.To(() => 1f, x =>
                    {
                        _characterAni.SetFloat("FlySpeed", x);
                        _wingAni.SetFloat("FlySpeed", x);
                    }, 0, _backTime).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject).SetLink(
                        _wingAni.gameObject)
                    .SetUpdate(true);
                _characterTf.DOBlendableLocalMoveBy(Vector3.right * -_chaseDistance, _backTime).SetEase(Ease.InOutQuad)
                    .OnComplete(() => base.OnAnswerRight(item)).SetLink(_characterTf.gameObject);
            }, 2f, 1f);
        }

        public override void OnRemove()
        {
            base.OnRemove();
            // Stops the looping fly sound so it does not go on after the block is removed.
            PlayLoopFlySound(false,true);
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = this.FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = this.FindObjectInGame<Transform>("CameraEnd");
            _breatheEffect = FindObjectInGame("危月燕_NOani_0/喘气特效");
            _birdAni = this.FindObjectInGame<Animator>("危月燕_NOani_0");
            _wingAni = this.FindObjectInGame<Animator>("角色/翅膀_NOani_0");
            _characterAni = this.FindObjectInGame<Animator>("角色/多宝_NOani_0");
            _boomEffect = FindObjectInGame("角色/加速能量反馈特效");
        }
    }
}
