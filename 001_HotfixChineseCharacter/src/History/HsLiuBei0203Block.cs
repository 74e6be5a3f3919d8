/*
 * Runs a round game in which each right answer turns the chosen option's UI wine jar into a paired
 * 3D jar and flies that jar onto the next slot of a pile in the scene. Load fetches the jar prefab
 * before the base load. AddItemWidget clones the prefab under each option and pairs it with the
 * scene jar at the same child index. FindGameObject gathers the camera, the placement effect, the
 * camera end point and the pile slots that OnAnswerRight uses. The shared round counter picks the
 * slot, and the last round adds a camera move before the base handler runs.
 */
using static Hotfix.AppCore;
using App.Main;
using static Hotfix.Audio;
using DG.Tweening;
using UnityEngine;
using Cysharp.Threading.Tasks;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using static XPI.Aud;
using Random = System.Random;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLiuBei0203Block : HsGameBaseBlock
    {
        private GameObject _itemPre;
        public new const string NAME = "HsLiuBei0203Block";
        private GameObject _wineJarEffect;
        private Transform _cameraEndPoint;
        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            // If the load fails or has no result, _itemPre stays null and AddItemWidget adds
            // options without jars.
            var itemPre = await AppCore.Res.LoadAsync<GameObject>($"hscharacterliubei.seg/prefab/item/酒缸.prefab",Token);
            if (Destroyed) return;
            if (itemPre != null && itemPre.Result != null)
            {
                _itemPre = itemPre.Result;
            }

            await base.Load().SuppressCancellationThrow();
        }
        
        private Camera _targetCamera;
        private Transform[] _wineJarTrans;
        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsLiuBei0203ItemWidget>(tran);
            if (_itemPre!=null)
            {
                var itemUI=GameObject.Instantiate(_itemPre,tran);
                // Child i of this parent is paired with option i, so the scene children must be
                // ordered like the options.
                var wineJarPar = FindObjectInGame<Transform>("选项酒缸");
                ((HsLiuBei0203ItemWidget)Items[index])!.SetJar(wineJarPar.GetChild(index), itemUI.transform);
            }
        }

        private float _distance;
        private Vector3 _pos;
        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            _currentRoundCount++;
            var item = (HsLiuBei0203ItemWidget)itemBase;
            
            var jar3d = item.WineJar3dTran;
            // This is the 3D jar's depth in front of the camera, measured along the view
            // direction. The near clip distance is subtracted because the ray built below starts
            // on the near plane.
            _distance = Vector3.Dot(jar3d.position - _targetCamera.transform.position, _targetCamera.transform.forward) -
                       _targetCamera.nearClipPlane;
            // This is the UI jar's screen position, so the 3D jar starts where the option was
            // drawn.
            _pos = AppCore.UI.UICamera.WorldToScreenPoint(item.WineJarUITran.position);
            jar3d.position = _targetCamera.ScreenPointToRay(_pos).GetPoint(_distance);
            jar3d.gameObject.SetActive(true);
            item.WineJarUITran.gameObject.SetActive(false);
            Sound.PlayAsync($"hscharacterliubei.seg/audio/sound/lb0203001.ogg",Token);
             // The counter was already incremented, so the first right answer uses pile slot 0 and
             // the second uses slot 1. All three tweens last one second and end on that slot's
             // world pose.
             jar3d.DOMove(_wineJarTrans[_currentRoundCount-1].position, 1).SetLink(jar3d.gameObject);
            jar3d.DORotate(_wineJarTrans[_currentRoundCount-1].eulerAngles, 1).SetLink(jar3d.gameObject);
            jar3d.DOScale(_wineJarTrans[_currentRoundCount-1].lossyScale, 1).SetLink(jar3d.gameObject).OnComplete(
                () =>
                {
                    jar3d.gameObject.SetActive(false);
                    _wineJarTrans[_currentRoundCount - 1].gameObject.SetActive(true);
                    _wineJarEffect.transform.position = _wineJarTrans[_currentRoundCount - 1].position;
                    EffectManager.PlayHolders(_wineJarEffect.name,_wineJarEffect);
                    // On the final round the camera glides to the end point for 1.2 seconds before
                    // the base handler runs, while earlier rounds wait only 0.5 seconds.
                    if (_currentRoundCount == RoundCount)
                    {
                        _targetCamera.transform.DOMove(_cameraEndPoint.transform.position, 1.2f)
                            .SetLink(_targetCamera.gameObject).OnComplete(() => { base.OnAnswerRight(item); });
                    }
                    else
                    {
                        AddTimeOut(() => { base.OnAnswerRight(item); }, 0.5f);
                    }

                }
            );
        }
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _wineJarEffect = FindObjectInGame("酒坛放置特效");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            
            var trans = FindObjectInGame<Transform>("酒堆");
            _wineJarTrans=new Transform[trans.childCount];
            for (int i = 0; i < trans.childCount; i++)
            {
                _wineJarTrans[i] = trans.GetChild(i);
            }
        }
    }
}
