/*
 * Runs a history mini-game round in which each correct answer moves one loose part onto its place
 * on a model boat. FindGameObject pairs the children of two scene groups by index into Tool
 * entries, and the answer counter selects which pair animates next. A correct answer first flies a
 * shared magic effect from the answered item to the part, then moves, rotates and scales the part
 * onto its paired target while a trail effect follows it. The base answer handling runs only after
 * that motion ends. The last round also pans the camera to an end point first.
 */
using Cysharp.Threading.Tasks;
using static XPI.Res;
using System;
using static Hotfix.AppCore;
using DG.Tweening;
using UnityEngine;
using App.Main;
using UnityEngine.UI;
using TMPro;
using static Hotfix.Audio;

namespace Hotfix.ChineseCharacter.History
{
    public class HsCaoChong0302Block : HsGameBaseBlock
    {
        /// <summary>
        /// Returned as the block's identifier string; kept equal to the class name.
        /// </summary>
        public const string NAME = "HsCaoChong0302Block";

        private Transform _itemEffectTran;
        
        private Camera _targetCamera;
        private Transform _cameraEndPoint;
        private GameObject _dragEffect;
        private Vector3 _newPos;

        /// <summary>
        /// One entry per child of the loose-parts group, filled in FindGameObject; entry i is used
        /// on the (i+1)-th correct answer.
        /// </summary>
        private Tool[] _tools;

        protected override void InitData()
        {
            base.InitData();
            // Set before the base data setup so that, with a count of 1, InitGameData can read
            // _itemEffectTrans[0].
            _itemEffectPath = "historystory.seg/effect/汉字魔法特效/汉字魔法特效.prefab";
            _itemEffectNum = 1;
        }

        
        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffectTran = _itemEffectTrans[0];
            LoadDragEffect();
        }

        /// <summary>
        /// Runs fire-and-forget after _dragEffect has been found; if the asset fails to load, the
        /// trail object stays without a child effect.
        /// </summary>
        private async void LoadDragEffect()
        {
            IRes<GameObject> t = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/effect/物件拖尾/物件拖尾.prefab", Token);
            // The block may be torn down while the load is pending, so nothing is instantiated
            // after that.
            if (Destroyed)
            {
                return;
            }
            if (t != null && t.Result != null)
            {
                GameObject ga= UnityEngine.Object.Instantiate(t.Result, _dragEffect.transform);
                Transform target = ga.transform.Find("Eff_baokai");
                if (target != null)
                {
                    target.localPosition = Vector3.zero;
                    target.localEulerAngles = new Vector3(0, 180, 0);
                    target.localScale = Vector3.one * 2.2f;
                }

            }
        }
        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // Both effects stay visible through the animation and are hidden only here.
            _dragEffect.gameObject.SetActive(false);
            _itemEffectTran.gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            // The counter is raised before indexing, so the first correct answer (count 0 to 1)
            // uses _tools[0].
            _currentRoundCount++;
            // base.OnAnswerRight is deliberately not called here; PutTogether calls it once the
            // part has arrived.
            PutTogether(_tools[_currentRoundCount - 1], item);
        }

        private void PutTogether(Tool tool,HsGameItemBaseWidget item)
        {
            _newPos = OnSetPos(tool.wrongTran.position, _targetCamera);
            PlayItemColorEffectFlySound();
            _itemEffectTran.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            // The effect flies for 0.8 units of tween time, and only on completion does the part
            // start moving. SetLink kills each tween if its GameObject is destroyed.
            _itemEffectTran.DOMove(_newPos, 0.8f).SetLink(_itemEffectTran.gameObject).OnComplete(() =>
            {
                
                _dragEffect.gameObject.SetActive(true);
                _dragEffect.transform.position = tool.wrongTran.position;
                tool.wrongTran.DORotateQuaternion(tool.rightTran.rotation,1.2f).SetLink(tool.wrongTran.gameObject);
                tool.wrongTran.DOScale(tool.rightTran.localScale,1.2f).SetLink(tool.wrongTran.gameObject);
                // Once the delay passes, the part's layer is set and it pulses to scale 1.2 and
                // back (two yoyo loops of 0.07).
                AddTimeOut(()=>
                {
                    tool.wrongTran.gameObject.SetLayer(8);
                    tool.wrongTran.DOScale(1.2f,0.07f).SetLoops(2,LoopType.Yoyo).SetLink(tool.wrongTran.gameObject);
                },1);
                tool.wrongTran.gameObject.SetLayer(2);
                Sound.PlayAsync("historystory.seg/audio/sound/hdty0000017.ogg", Token);
                _dragEffect.transform.DOMove(tool.rightTran.position, 1.2f).SetLink(_dragEffect.gameObject);
                tool.wrongTran.DOMove(tool.rightTran.position, 1.2f).SetLink(tool.wrongTran.gameObject).OnComplete(() =>
                {
                    // On the final round the camera waits 2, moves for 1, and the base handler
                    // follows 3.5 after arrival. Earlier rounds wait only 0.5.
                    if (_currentRoundCount >= RoundCount)
                    {
                        _targetCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetDelay(2).SetLink(_targetCamera.gameObject);
                        AddTimeOut(()=>
                        {
                            base.OnAnswerRight(item);
                        },3.5f);
                    }
                    else
                    {
                        AddTimeOut(() =>
                        {
                            base.OnAnswerRight(item);
                        }, 0.5f);
                    }
                }
                );
            });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            _dragEffect= FindObjectInGame("拖尾特效");
            Transform tool1 = FindObjectInGame<Transform>("小船零件");
            GameObject[] towers1 = new GameObject[tool1.childCount];
            // Children are taken in hierarchy order, so the two groups must list matching pieces
            // in the same order.
            for (int i = 0; i < tool1.childCount ; i++)
            {
                towers1[i] = tool1.GetChild(i).gameObject;
            }
            Transform tool2 = FindObjectInGame<Transform>("小船");
            GameObject[] towers2 = new GameObject[tool2.childCount];
            for (int i = 0; i < tool2.childCount; i++)
            {
                towers2[i] = tool2.GetChild(i).gameObject;
            }

            // The array length follows the loose-parts group, and each entry reads the same index
            // from the placed group.
            _tools = new Tool[towers1.Length];
            for (int i = 0; i < _tools.Length; i++)
            {
                _tools[i] = new Tool();
                _tools[i].wrongTran = towers1[i].transform;
                _tools[i].rightTran = towers2[i].transform;
            }
        }

        /// <summary>
        /// wrongTran is the object that moves; rightTran only supplies the target position,
        /// rotation and scale.
        /// </summary>
        private struct Tool
        {
            public Transform wrongTran;
            public Transform rightTran;

        }
    }
}
