/*
 * Builds a cart from loose parts, one part per correct answer, with each part's fitting animated
 * by the DOTween library. FindGameObject pairs the children of two containers by index into
 * _tools: a loose "wrong" part and the fitted "right" part it becomes. OnAnswerRight flies the
 * shared item effect to the current part and then calls PutTogether, which picks an animation by
 * round number. Only after that chain does it hand the answer to the base class.
 * _currentRoundCount is incremented first and is read again inside every callback, so the index
 * used is whatever the field holds when each callback runs.
 */
using App.Main;
using Babybus.CodingTools;
using Babybus.Evo.AssetToolkit;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using System;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.Assertions;

namespace Hotfix.ChineseCharacter.History
{
    public class HsCaoChong0204Block : HsGameBaseBlock
    {
        public const string NAME = "HsCaoChong0204Block";

        private Camera _targetCamera;
        private Transform _toolCar;
        private Transform _cameraEndPoint;

        /// <summary>
        /// One entry per round, read as _tools[_currentRoundCount - 1]; it needs at least
        /// RoundCount entries.
        /// </summary>
        private Tool[] _tools;

        private Vector3 _newPos;

        private Transform _itemEffectTran;

        /// <summary>
        /// A struct, so PutTogether gets a copy, but both fields are Transform references, so its
        /// tweens still move the scene objects.
        /// </summary>
        private struct Tool
        {
            public Transform wrongTran;

            public Transform rightTran;
        }

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            // InitGameData reads only _itemEffectTrans[0], so one effect object is enough.
            _itemEffectNum = 1;
        }
        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffectTran = _itemEffectTrans[0];
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // Hides the effect that OnAnswerRight left at the part's position.
            _itemEffectTran.gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            _currentRoundCount++;
            // Increments before indexing, so round 1 uses _tools[0]; the target is derived from
            // the part's world position and the camera.
            _newPos = OnSetPos(_tools[_currentRoundCount - 1].wrongTran.position, _targetCamera);
            PlayItemEffectFlySound();
            _itemEffectTran.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            // Timeline: 1 s flight, 0.5 s pause, then PutTogether's animation; base.OnAnswerRight
            // runs only at the very end.
            _itemEffectTran.DOMove(_newPos, 1).SetLink(_itemEffectTran.gameObject).OnComplete(() =>
            {
                AddTimeOut(() =>
                {
                    PutTogether(_tools[_currentRoundCount - 1], () =>
                    {
                        // Swaps the loose part for the fitted one; in rounds 4 and 5 PutTogether
                        // has already done this, so repeating it changes nothing.
                        _tools[_currentRoundCount - 1].wrongTran.gameObject.SetActive(false);
                        _tools[_currentRoundCount - 1].rightTran.gameObject.SetActive(true);
                        base.OnAnswerRight(item);
                    });
                }, 0.5f);
            });
        }

        /// <summary>
        /// Runs the fitting animation for the current round and invokes action when it ends; for a
        /// round number outside 1 to 12 no case matches, and action is never invoked.
        /// </summary>
        private void PutTogether(Tool tool, Action action)
        {
            switch (_currentRoundCount)
            {
                case 1:
                case 6:
                case 7:
                case 8:
                    // The right part's local x and z with y fixed at 1.2 are given as local
                    // targets for the loose part, so it hovers above its slot before dropping.
                    tool.wrongTran.DOLocalMove(new Vector3(tool.rightTran.localPosition.x, 1.2f, tool.rightTran.localPosition.z), 0.8f).SetLink(tool.wrongTran.gameObject);
                    tool.wrongTran.DOScale(tool.rightTran.localScale, 0.8f).SetLink(tool.wrongTran.gameObject);
                    // Scale and move run from 0 to 0.8 s, rotation from 0.4 to 1.2 s, and the drop
                    // from 1.2 to 1.6 s, so the part settles only after it has turned.
                    tool.wrongTran.DOLocalRotate(tool.rightTran.localEulerAngles, 0.8f).SetDelay(0.4f).SetLink(tool.wrongTran.gameObject);
                    tool.wrongTran.DOLocalMoveY(tool.rightTran.localPosition.y, 0.4f).SetDelay(1.2f).SetLink(tool.wrongTran.gameObject).OnComplete(() =>
                    {
                        action?.Invoke();
                    });
                    break;
                case 2:
                case 3:
                    // Stops one unit short along the negative of the right part's right axis, then
                    // slides in from 1.2 s to 1.6 s.
                    tool.wrongTran.DOLocalMove(tool.rightTran.localPosition - tool.rightTran.right, 0.8f).SetLink(tool.wrongTran.gameObject);
                    tool.wrongTran.DOScale(tool.rightTran.localScale, 0.8f).SetLink(tool.wrongTran.gameObject);
                    tool.wrongTran.DOLocalRotate(tool.rightTran.localEulerAngles, 0.8f).SetDelay(0.4f).SetLink(tool.wrongTran.gameObject);
                    tool.wrongTran.DOLocalMove(tool.rightTran.localPosition, 0.4f).SetDelay(1.2f).SetLink(tool.wrongTran.gameObject).OnComplete(() =>
                    {
                        action?.Invoke();
                    }); ;
                    break;
                case 4:
                    // Turns the cart 180 degrees first, then moves the part in world space over
                    // 0.8 s, swaps it and turns the fitted part to -125 degrees on y. The cart
                    // turns back from 0.8 s to 1.2 s after the swap, so action comes about 2.8 s
                    // after the start.
                    _toolCar.DORotate(new Vector3(0, -180, 0), 0.8f).OnComplete(() =>
                    {
                        tool.wrongTran.DOScale(tool.rightTran.localScale, 0.8f).SetLink(tool.wrongTran.gameObject);
                        tool.wrongTran.DORotate(tool.rightTran.eulerAngles, 0.8f).SetLink(tool.wrongTran.gameObject);
                        tool.wrongTran.DOMove(tool.rightTran.position, 0.8f).SetLink(tool.wrongTran.gameObject).OnComplete(() =>
                        {
                            tool.wrongTran.gameObject.SetActive(false);
                            tool.rightTran.gameObject.SetActive(true);
                            tool.rightTran.DOLocalRotate(new Vector3(0, -125, 0), 0.8f).SetLink(tool.rightTran.gameObject);
                            _toolCar.DORotate(Vector3.zero, 0.4f).SetDelay(0.8f).SetLink(_toolCar.gameObject).OnComplete(() =>
                            {
                                action?.Invoke();
                            });
                        });
                    });
                    break;
                case 5:
                    // Scale, rotation and position run together for 0.8 s, with no hover step and
                    // no cart turn.
                    tool.wrongTran.DOScale(tool.rightTran.localScale, 0.8f).SetLink(tool.wrongTran.gameObject);
                    tool.wrongTran.DOLocalRotate(tool.rightTran.localEulerAngles, 0.8f).SetLink(tool.wrongTran.gameObject);
                    tool.wrongTran.DOLocalMove(tool.rightTran.localPosition, 0.8f).SetLink(tool.wrongTran.gameObject).OnComplete(() =>
                    {
                        tool.wrongTran.gameObject.SetActive(false);
                        tool.rightTran.gameObject.SetActive(true);
                        tool.rightTran.DOLocalRotate(new Vector3(-125, -125, 0), 0.8f).SetLink(tool.rightTran.gameObject).OnComplete(() =>
                        {
                            action?.Invoke();
                        });
                    });
                    break;
                case 9:
                case 10:
                case 11:
                case 12:
                    // Like rounds 2 and 3, but the offset runs along the negative of the right
                    // part's up axis, so the part drops in from above.
                    tool.wrongTran.DOLocalMove(tool.rightTran.localPosition - tool.rightTran.up, 0.8f).SetLink(tool.wrongTran.gameObject);
                    tool.wrongTran.DOScale(tool.rightTran.localScale, 0.8f).SetLink(tool.wrongTran.gameObject);
                    tool.wrongTran.DOLocalRotate(tool.rightTran.localEulerAngles, 0.8f).SetDelay(0.4f).SetLink(tool.wrongTran.gameObject);
                    tool.wrongTran.DOLocalMove(tool.rightTran.localPosition, 0.4f).SetDelay(1.2f).SetLink(tool.wrongTran.gameObject).OnComplete(() =>
                    {
                        // On the last round, the camera glides to the end point for 1.2 s before
                        // action, and so before the base class gets the answer.
                        if (_currentRoundCount == RoundCount)
                        {
                            _targetCamera.transform.DOMove(_cameraEndPoint.transform.position, 1.2f).SetLink(_targetCamera.gameObject).OnComplete(() =>
                            {
                                action?.Invoke();
                            });
                        }
                        else
                        {
                            action?.Invoke();
                        }
                    });
                    break;
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _toolCar = FindObjectInGame<Transform>("木车");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            Transform trans = FindObjectInGame<Transform>("木车零件");
            // Children are paired by index, so the two containers must list matching parts in the
            // same order. The loose parts' container sets the count, and the cart needs at least
            // that many children.
            GameObject[] wrongObjs = new GameObject[trans.childCount];
            for (int i = 0; i < trans.childCount; i++)
            {
                wrongObjs[i] = trans.GetChild(i).gameObject;
            }

            trans = FindObjectInGame<Transform>("木车");
            GameObject[] rightObjs = new GameObject[trans.childCount];
            for (int i = 0; i < trans.childCount; i++)
            {
                rightObjs[i] = trans.GetChild(i).gameObject;
            }

            _tools = new Tool[wrongObjs.Length];
            for (int i = 0; i < _tools.Length; i++)
            {
                _tools[i] = new Tool();
                _tools[i].wrongTran = wrongObjs[i].transform;
                _tools[i].rightTran = rightObjs[i].transform;
            }
        }
    }
}
