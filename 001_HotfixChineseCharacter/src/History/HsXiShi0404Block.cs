/*
 * Runs a carriage round. Each right answer flies the single item effect from the answered item to
 * a point derived from the horse position, then speeds up the scrolling background and ramps both
 * animators' Speed up and back down. The final answer instead drives the carriage and the camera
 * to their end points before base handling runs. The xs0404001 clip started in InitGameData is
 * stopped on each right answer and in OnRemoved, and is restarted after each non-final answer.
 */
using App.Main;
using DG.Tweening;
using UnityEngine;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.History
{
  public class HsXiShi0404Block : HsGameBaseBlock
  {
    public const string NAME = "HsXiShi0404Block";
    private ZhuiZhu_SpaceWidget _sceneWidget;

    protected override void InitData()
    {
      base.InitData();
      _itemEffectPath = GetCommonItemEffectPath();
      // Only one item effect is used, and OnAnswerRight always takes index 0.
      _itemEffectNum = 1;
    }

    protected override void InitGameData()
    {
      _sceneWidget = AddWidget<ZhuiZhu_SpaceWidget>(_sceneObj.transform);
      _sceneWidget.InitBackgroundAutoMove();
      // Speeds are indexed by background item, so these eight-entry tables cover at most eight
      // items. The first four items get 1.5 normal and 4 high, and the rest get 0.4 and 1.5.
      float[] orilist = new float[] { 1.5f, 1.5f, 1.5f, 1.5f, 0.4f, 0.4f, 0.4f, 0.4f };
      float[] numlist = new float[] { 4f, 4f, 4f, 4f, 1.5f, 1.5f, 1.5f, 1.5f };
      BackgroundAutoMoveItemWidget[] bgitems = _sceneWidget.backgroundAutoMoveCtrl.BgItems;
      for (int i = 0; i < bgitems.Length; i++)
      {
        BackgroundAutoMoveItemWidget background = bgitems[i];
        background.OriSpeed = orilist[i];
        background.HighSpeed = numlist[i];
        background.UpdateMoveSpeed();
      }


      // The target for the item effect flight is computed once, from the horse position via
      // OnSetPos.
      _pos = OnSetPos(_effectPos.position);
      _carAnim.transform.parent.gameObject.SetActive(true);
      Audio.Sound.PlayAsync("hscharacterxishi.seg/audio/sound/xs0404001.ogg", Token, true);
    }

    protected override void PlayRightSound()
    {
      base.PlayRightSound();
      PlayItemEffectRightSound();
    }

    protected override void OnAnswerRight(HsGameItemBaseWidget item)
    {
      Transform eff_trans = _itemEffectTrans[0];
      eff_trans.position = item.transform.position;
      // Toggling the effect off and then on restarts it at its new position.
      eff_trans.gameObject.SetActive(false);
      eff_trans.gameObject.SetActive(true);
      eff_trans.DOMove(_pos, 1).OnComplete(() =>
      {
        // The round count rises only after the 1 s flight ends, and the xs0404001 clip is stopped
        // before either branch runs.
        _currentRoundCount++;
          IAudioPlaybackInfo info = Audio.Sound.GetInfo("hscharacterxishi.seg/audio/sound/xs0404001.ogg");
          info?.Stop(false, true);
          // On the final round, the background stops 2 s later, and both animators ramp Speed from
          // 0 to 1 over 1 s and back to 0 from 4 s to 5 s, matching the 5 s carriage and camera
          // moves. SetUpdate(true) makes these ramps ignore Time.timeScale.
          if (_currentRoundCount == RoundCount)
        {
          DOTween.Sequence().AppendInterval(2).AppendCallback(() => _sceneWidget.backgroundAutoMoveCtrl.OnStop(null, 1)).SetLink(_sceneWidget.gameObject);
          Audio.Sound.PlayAsync("hscharacterxishi.seg/audio/sound/xs0404002.ogg", Token, false);
          DOTween.To(() =>
          {
            return 0f;
          }, (float x) =>
          {
            _carAnim.SetFloat("Speed", x);
          }, 1f, 1f).SetLink(_carAnim.gameObject).SetUpdate(true);
          DOTween.To(() =>
          {
            return 0f;
          }, (float x) =>
          {
            _characterAni.SetFloat("Speed", x);
          }, 1f, 1f).SetLink(_characterAni.gameObject).SetUpdate(true);

          DOTween.To(() =>
          {
            return 1f;
          }, (float x) =>
          {
            _carAnim.SetFloat("Speed", x);
          }, 0f, 1f).SetDelay(4).SetLink(_carAnim.gameObject).SetUpdate(true);
          DOTween.To(() =>
          {
            return 1f;
          }, (float x) =>
          {
            _characterAni.SetFloat("Speed", x);
          }, 0f, 1f).SetDelay(4).SetLink(_characterAni.gameObject).SetUpdate(true);

          _carAnim.transform.parent.DOMove(_endPos.position, 5f).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
          _targetCamera.transform.DOMove(_cameraPos.position, 5f).SetEase(Ease.InOutQuad).SetLink(_targetCamera.gameObject)
                   .OnComplete(() =>
                   {
                     // Base handling runs only when the camera move completes, after Idle has been
                     // triggered on both animators.
                     _carAnim.SetTrigger("Idle");
                     _characterAni.SetTrigger("Idle");
                     base.OnAnswerRight(item);
                   });
        }
        else
        {
          // Other rounds boost the background and ramp Speed up over 1 s. After 3 s, both
          // animators ramp down over 1.5 s, the xs0404001 clip restarts, and base handling runs
          // without waiting for the ramp-down to finish.
          _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(null, 3, 2);
          Audio.Sound.PlayAsync("hscharacterxishi.seg/audio/sound/xs0404002.ogg", Token, false);
          DOTween.To(() =>
          {
            return 0f;
          }, (float x) =>
          {
            _characterAni.SetFloat("Speed", x);
          }, 1f, 1f).SetLink(_characterAni.gameObject).SetUpdate(true);
          DOTween.To(() =>
          {
            return 0f;
          }, (float x) =>
          {
            _carAnim.SetFloat("Speed", x);
          }, 1f, 1f).SetLink(_carAnim.gameObject).SetUpdate(true);
          AddTimeOut(() =>
          {
            DOTween.To(() =>
            {
              return 1f;
            }, (float x) =>
            {
              _carAnim.SetFloat("Speed", x);
            }, 0f, 1.5f).SetEase(Ease.InOutQuad).SetLink(_carAnim.gameObject).SetUpdate(true);
            DOTween.To(() =>
            {
              return 1f;
            }, (float x) =>
            {
              _characterAni.SetFloat("Speed", x);
            }, 0f, 1.5f).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject).SetUpdate(true);
            Audio.Sound.PlayAsync("hscharacterxishi.seg/audio/sound/xs0404001.ogg", Token, true);
            base.OnAnswerRight(item);
          }, 3);

        };
      }).SetLink(eff_trans.gameObject);
    }
    protected override void OnRemoved()
    {
      base.OnRemoved();
      // Stops the xs0404001 clip so it does not keep playing after the block is removed.
      IAudioPlaybackInfo info = Audio.Sound.GetInfo("hscharacterxishi.seg/audio/sound/xs0404001.ogg");
      info?.Stop(false, true);
    }
    protected override void FindGameObject()
    {
      base.FindGameObject();
      _targetCamera = FindObjectInGame<Camera>("Camera");
      _carAnim = FindObjectInGame<Animator>("马车/汉字@破马车_NOani_0");
      _characterAni = FindObjectInGame<Animator>("马车/多宝_NOani_0");
      _endPos = FindObjectInGame<Transform>("终点位置");
      _cameraPos = FindObjectInGame<Transform>("CameraEnd");
      _effectPos = FindObjectInGame<Transform>("马车/Horse");
    }

    private Camera _targetCamera;
    private Animator _carAnim;
    private Animator _characterAni;
    private Transform _endPos;
    private Transform _cameraPos;
    private Transform _effectPos;
    private Vector3 _pos;
  }
}
