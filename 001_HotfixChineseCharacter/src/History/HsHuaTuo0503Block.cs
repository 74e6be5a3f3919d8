/*
 * Runs a level in which each correct answer fires a magic effect at the flying character, who then
 * swaps between two side positions while a cloud drifts past. InitGameData speeds up the scrolling
 * background and splits the children of the position parent into character slots and cloud start
 * points. OnAnswerRight counts the round first, then chains effect, move, sound and timeout
 * callbacks, calling the base handler only at the end of that chain. On the last round the
 * background stops and the character and camera move to their end points first. The looping fly
 * sound starts with the first item and stops on removal.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsHuaTuo0503Block : HsGameBaseBlock
    {
        public const string NAME = "HsHuaTuo0503Block";

        private readonly float _cloudFlyDis = 18f;
        private readonly float _cloudTime = 3f;
        private readonly float _characterMoveTime = 0.6f;
        private Camera _targetCamera;
        private Transform _cloudTran;
        private Transform _character;
        private Transform _cameraEndPoint;
        private Transform _characterEndPoint;
        private Transform _posParent;
        private Transform[] _cloudBeginPos;
        private Transform[] _characterPos;
        private int _posIndex;
        private Animator _wingAni;
        private Animator _characterAni;
        private ZhuiZhu_SkyWidget _sceneWidget;
        
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = "historystory.seg/effect/汉字魔法特效/汉字魔法特效.prefab";
            _itemEffectNum = 1;
        }
        
        protected override void InitGameData()
        {
            base.InitGameData();
            _sceneWidget = AddWidget<ZhuiZhu_SkyWidget>(_sceneObj.transform);
            _sceneWidget.InitBackgroundAutoMove();
            _sceneWidget.HideAllCloud();
            _characterPos = new Transform[2];
            _cloudBeginPos = new Transform[2];
            // The last child is left out; with five children, indices 0 and 1 become character
            // slots and 2 and 3 cloud start points, and more than five children would index past
            // the two-slot cloud array.
            for (var i = 0; i < _posParent.childCount-1; i++)
            {
                if (i < 2)
                {
                    _characterPos[i] = _posParent.GetChild(i);
                }
                else
                {
                    _cloudBeginPos[i - 2] = _posParent.GetChild(i);
                }
            }
            foreach (var item in _sceneWidget.backgroundAutoMoveCtrl.BgItems)
            {
                // Each background item moves at 1.5 times its original speed, and UpdateMoveSpeed
                // applies the new value.
                item.OriSpeed = item.OriSpeed * 1.5f; 
                item.UpdateMoveSpeed();
            }
        }

        protected override void OnFirstInitItem()
        {
            PlayLoopFlySound(true, true);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            // The count is raised before any tween starts, so the check in the final timeout sees
            // this answer already counted.
            _currentRoundCount++;
            PlayPursueFlyTrailEffectSound();
            // The cloud start uses _posIndex before it is flipped below, so it matches the slot
            // the character is leaving.
            _cloudTran.position = _cloudBeginPos[_posIndex].position;
            // SetRelative makes the move 18 units left of the start point, and the 0.5 second
            // delay lets the effect set off first.
            _cloudTran.DOMoveX(-_cloudFlyDis, _cloudTime).SetRelative().SetDelay(0.5f).SetEase(Ease.Linear).SetLink(_cloudTran.gameObject);
            var magic = _itemEffectTrans[0].gameObject;
            // Turning the reused effect off and on again re-runs its enable logic each round.
            magic.SetActive(false); 
            magic.SetActive(true);
            magic.transform.position = item.transform.position;
            magic.transform.DOMove(OnSetPos(_character.transform.position, _targetCamera), 1f)
                .SetLink(magic.gameObject).OnComplete((() =>
                {
                    PlayPursueFlyFeedbackEffectSound();
                    // Flips between the two slots: the first answer moves the character from slot
                    // 0 to slot 1 and plays the first sound, and the second answer moves it back
                    // and plays the other.
                    _posIndex = _posIndex == 0 ? 1 : 0;
                    _character.DOMove(_characterPos[_posIndex].position, _characterMoveTime).SetDelay(0.5f).SetLink(_character.gameObject).OnStart(() =>
                    {
                        if (_posIndex == 1)
                        {
                            Audio.Sound.PlayAsync("hscharacterhuatuo.seg/audio/sound/ht0503001.ogg", Token);
                        }
                        else
                        {
                            Audio.Sound.PlayAsync("hscharacterhuatuo.seg/audio/sound/ht0503002.ogg",Token); 
                        }
                    }).OnComplete((() =>
                    {
                        AddTimeOut(() =>
                        {
                            // This is true on the answer that completes the last round, because
                            // the count was raised at the start of the method.
                            if (_currentRoundCount == RoundCount)
                            {
                                _sceneWidget.backgroundAutoMoveCtrl.OnStop(null,0.2f);
                                _character.DOMove(_characterEndPoint.position, 0.8f).SetLink(_character.gameObject).OnComplete((() =>
                                {
                                    _characterAni.SetTrigger("Happy");
                                    _wingAni.SetTrigger("Happy");
                                    PlayDuoBaoHappySound();
                                    // The quarter turn about the vertical axis starts together
                                    // with the delayed camera move, so the two overlap.
                                    _character.transform.DOLocalRotate(Vector3.up*90f,0.5f).SetLink(_character.gameObject);
                                    _targetCamera.transform.DOMove(_cameraEndPoint.position, 1.2f).SetDelay(0.5f)
                                        .SetLink(_targetCamera.gameObject).OnComplete((() =>
                                        {
                                            base.OnAnswerRight(item);
                                        }));
                                }));
                                return;
                            }
                            base.OnAnswerRight(item);
                        },0.5f);
                    }));
                }));
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _cloudTran = FindObjectInGame<Transform>("新汉字-白云");
            _character = FindObjectInGame<Transform>("角色");
            _posParent = FindObjectInGame<Transform>("位置");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            _characterEndPoint = FindObjectInGame<Transform>("位置/角色中");
            _wingAni = FindObjectInGame<Animator>("角色/翅膀_NOani_0");
            _characterAni = FindObjectInGame<Animator>("角色/多宝_NOani_0");
        }
        
        public override void OnRemove()
        {
            base.OnRemove();
            PlayLoopFlySound(false, true);
        }
    }
}
