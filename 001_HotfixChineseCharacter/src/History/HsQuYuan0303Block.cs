/*
 * Runs a carriage scene over a self-moving street background, with the qy0303001 sound started at
 * setup. On a right answer the item is hidden and the shared item effect flies to a point by the
 * horse, and when it lands the round is counted and qy0303001 is stopped. Non-final rounds speed
 * up the background and animators, then calm them and restart the sound after a timeout. The final
 * round drives the carriage and camera to the gate markers, sets both animators to Idle and hands
 * over to the base.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{

public class HsQuYuan0303Block : HsGameBaseBlock
{
    public const string NAME = "HsQuYuan0303Block";
    private ZhuiZhu_StreetChunQiuWidget _sceneWidget;
    private Camera _targetCamera;
    private Animator _carAnim;
    private Animator _characterAni;
    private Transform _endPos;
    private Transform _cameraPos;
    private Transform _effectPos;

    private Vector3 _pos;
    
    protected override void InitData()
    {
        base.InitData();
        _itemEffectPath = GetCommonItemEffectPath();
        _itemEffectNum = 1;
    }

    protected override void InitGameData()
    {
        _sceneWidget = AddWidget<ZhuiZhu_StreetChunQiuWidget>(_sceneObj.transform);
        _sceneWidget.InitBackgroundAutoMove();
        // The effect target is computed once here from the horse marker and reused by every right
        // answer.
        _pos = OnSetPos(_effectPos.position);
        _carAnim.transform.parent.gameObject.SetActive(true);
        Audio.Sound.PlayAsync("hscharacterquyuan.seg/audio/sound/qy0303001.ogg", Token, true);
    }

    protected override void PlayRightSound()
    {
        base.PlayRightSound();
        PlayItemEffectRightSound();
    }

    protected override void OnAnswerRight(HsGameItemBaseWidget item)
    {
        item.SpecialHide();
        var effect = _itemEffectTrans[0];
        effect.position = item.transform.position;
        // Turning the object off and on re-runs its enabling, so the effect restarts even if it is
        // still active from an earlier round.
        effect.gameObject.SetActive(false);
        effect.gameObject.SetActive(true);
        effect.DOMove(_pos, 1f).OnComplete(() =>
        {
            _currentRoundCount++;
            var info = Audio.Sound.GetInfo("hscharacterquyuan.seg/audio/sound/qy0303001.ogg");
            // The null-conditional skips the stop when no info is found for that sound.
            info?.Stop(false, true);
            if (_currentRoundCount == RoundCount)
            {
                // Two seconds after the last hit, the background's auto-move is stopped.
                DOTween.Sequence().AppendInterval(2).AppendCallback(() =>
                {
                    _sceneWidget.backgroundAutoMoveCtrl.OnStop(null, 1f);
                }).SetLink(_sceneWidget.gameObject);
                Audio.Sound.PlayAsync("hscharacterquyuan.seg/audio/sound/qy0303002.ogg", Token);
                // SetUpdate(true) makes these Speed tweens run on unscaled time, so a changed
                // Time.timeScale does not slow them.
                DOTween.To(() => 0f, x =>
                {
                    _carAnim.SetFloat("Speed", x);
                }, 1, 1).SetUpdate(true).SetLink(_carAnim.gameObject);
                DOTween.To(() => 0f, x =>
                {
                    _characterAni.SetFloat("Speed", x);
                }, 1, 1).SetUpdate(true).SetLink(_characterAni.gameObject);
                
                // In the last round Speed rises from 0 to 1 during seconds 0 to 1, then these
                // delayed tweens take it from 1 back to 0 during seconds 4 to 5, as the
                // five-second moves end.
                DOTween.To(() => { return 1f; }, x =>
                {
                    _carAnim.SetFloat("Speed", x);
                }, 0, 1).SetDelay(4).SetUpdate(true).SetLink(_carAnim.gameObject);

                DOTween.To(() => { return 1f; }, x =>
                {
                    _characterAni.SetFloat("Speed", x);
                }, 0, 1).SetDelay(4).SetUpdate(true).SetLink(_characterAni.gameObject);
                
                _carAnim.transform.parent.DOMove(_endPos.position, 5).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
                // Only when the camera arrives are the animators set to Idle and the base answer
                // handling run.
                _targetCamera.transform.DOMove(_cameraPos.position, 5).SetEase(Ease.InOutQuad).OnComplete(() =>
                {
                    _carAnim.SetTrigger("Idle");
                    _characterAni.SetTrigger("Idle");
                    base.OnAnswerRight(item);
                }).SetLink(_targetCamera.gameObject);

            }
            else
            {
                _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(null, 3, 2);
                Audio.Sound.PlayAsync("hscharacterquyuan.seg/audio/sound/qy0303002.ogg", Token);
                DOTween.To(() => 0f, x =>
                {
                    _characterAni.SetFloat("Speed", x);
                }, 1, 1).SetUpdate(true).SetLink(_characterAni.gameObject);
                DOTween.To(() => 0f, x =>
                {
                    _carAnim.SetFloat("Speed", x);
                }, 1, 1).SetUpdate(true).SetLink(_carAnim.gameObject);
                
                // After the timeout of 3, Speed eases from 1 to 0 over 1.5 seconds, the sound
                // stopped above starts again and the base continues.
                AddTimeOut(() =>
                {
                    DOTween.To(() =>{ return 1f;}, x =>
                    {
                        _carAnim.SetFloat("Speed", x);
                    }, 0, 1.5f).SetEase(Ease.InOutQuad).SetUpdate(true).SetLink(_carAnim.gameObject);
                    DOTween.To(() => { return 1f; }, x =>
                    {
                        _characterAni.SetFloat("Speed", x);
                    }, 0, 1.5f).SetEase(Ease.InOutQuad).SetUpdate(true).SetLink(_characterAni.gameObject);
                    Audio.Sound.PlayAsync("hscharacterquyuan.seg/audio/sound/qy0303001.ogg", Token, true);
                    base.OnAnswerRight(item);
                }, 3);
            }
        }).SetLink(effect.gameObject);
    }

    protected override void OnRemoved()
    {
        base.OnRemoved();
        // Stops qy0303001 on removal, since InitGameData and each non-final round start it again.
        var info = Audio.Sound.GetInfo("hscharacterquyuan.seg/audio/sound/qy0303001.ogg");
        info?.Stop(false, true);
    }

    protected override void FindGameObject()
    {
        base.FindGameObject();
        _targetCamera = FindObjectInGame<Camera>("Camera");
        _carAnim = FindObjectInGame<Animator>("马车/汉字@破马车_NOani_0");
        _characterAni = FindObjectInGame<Animator>("马车/多宝_NOani_0");
        _endPos = FindObjectInGame<Transform>("场景城门/EndPos");
        _cameraPos = FindObjectInGame<Transform>("场景城门/CameraPos");
        _effectPos = FindObjectInGame<Transform>("马车/Horse");
    }
}
}
