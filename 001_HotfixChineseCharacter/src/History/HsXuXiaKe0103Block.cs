/*
 * Runs one puzzle round per correct answer: a shared effect flies from the answered item toward
 * the next scattered piece, then that piece turns and travels onto the finished target.
 * FindGameObject collects the children of the scattered root into _parts in child order, and
 * _currentRoundCount indexes _parts. The round count advances only after each piece has had time
 * to finish moving. After the last round the camera moves to its end point before the base
 * handling runs.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
namespace Hotfix.ChineseCharacter.History
{
    public class HsXuXiaKe0103Block : HsGameBaseBlock
    {
        public const string NAME = "HsXuXiaKe0103Block";
        /// <summary>
        /// Start, lifted middle and end points for the arc path, refilled for each arcing piece.
        /// </summary>
        readonly Vector3[] _wps = new Vector3[3];
        float _moveDuration = 1.2f;
        Camera _targetCamera;
        Transform _endPos;
        AnimationCurve _moveCurve;
        Transform _cameraEndPoint;
        /// <summary>
        /// Pieces that arc instead of sliding, in the order they are expected. Only the first entry
        /// is compared, so a listed piece that is passed without matching stays at the head and
        /// later entries slide straight too.
        /// </summary>
        readonly List<Transform> _upDonwList = new();
        readonly List<Transform> _parts = new();
        Transform _itemEffectTran;
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
        }
        protected override void InitGameData()
        {
            base.InitGameData();
            // Only one effect is requested in InitData, so this single transform is reused every
            // round.
            _itemEffectTran = _itemEffectTrans[0];
            if (AppCore.ComplexData != null)
            {
                _moveCurve = AppCore.ComplexData.GetCurve("拼东西运动");
            }
            else
            {
                // Without shared curve data, moves fall back to constant speed.
                _moveCurve = AnimationCurve.Linear(0, 0, 1, 1);
            }
        }
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _endPos = FindObjectInGame<Transform>("新汉字-徐霞客关卡-背包完整/1");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            Transform root = FindObjectInGame<Transform>("新汉字-徐霞客关卡-背包散乱");
            foreach (Transform child in root)
            {
                _parts.Add(child);
            }
            _upDonwList.Add(root.Find("2"));
            _upDonwList.Add(root.Find("4"));
            _upDonwList.Add(root.Find("3"));
            _upDonwList.Add(root.Find("5"));
            _upDonwList.Add(root.Find("8"));
            _upDonwList.Add(root.Find("12"));
        }
        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            _itemEffectTran.gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            PlayItemEffectFlySound();
            _itemEffectTran.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            // The effect flies for 1 second toward the point OnSetPos gives for the piece's first
            // child with _targetCamera. The piece starts moving only when that flight ends.
            _itemEffectTran.DOMove(OnSetPos(_parts[_currentRoundCount].GetChild(0).position, _targetCamera), 1).SetLink(_itemEffectTran.gameObject).OnComplete(() =>
            {
                _parts[_currentRoundCount].DORotate(_endPos.eulerAngles, _moveDuration).SetLink(_parts[_currentRoundCount].gameObject);
                if (_upDonwList.Count > 0 && _parts[_currentRoundCount] == _upDonwList[0])
                {
                    _upDonwList.RemoveAt(0);
                    _wps[0] = _parts[_currentRoundCount].position;
                    _wps[2] = _endPos.position;
                    // The middle point sits three quarters of the way from start to end and 0.8
                    // higher. For example, from (0,0,0) to (4,0,0) it is (3,0.8,0).
                    _wps[1] = (_wps[2] - _wps[0]) * 0.75f + _wps[0] + Vector3.up * 0.8f;
                    _parts[_currentRoundCount].DOPath(_wps, _moveDuration, PathType.CatmullRom, PathMode.Full3D, 10).SetEase(_moveCurve).SetLink(_parts[_currentRoundCount].gameObject);
                }
                else
                {
                    _parts[_currentRoundCount].DOMove(_endPos.position, _moveDuration).SetEase(_moveCurve).SetLink(_parts[_currentRoundCount].gameObject);
                }
                // Waits the 1.2-second move plus 0.2 seconds before advancing, so
                // _currentRoundCount still names this piece while its tweens run.
                AddTimeOut(() =>
                {
                    _currentRoundCount++;
                    if (_currentRoundCount >= RoundCount)
                    {
                        // On the last round the camera moves for 1 second, and the base handling
                        // follows after 1.5 seconds.
                        _targetCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_targetCamera.gameObject);
                        AddTimeOut(() =>
                        {
                            base.OnAnswerRight(item);
                        }, 1.5f);
                    }
                    else
                    {
                        base.OnAnswerRight(item);
                    }
                }, _moveDuration + 0.2f);
            });
        }
    }
}
