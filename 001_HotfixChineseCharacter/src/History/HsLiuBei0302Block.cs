/*
 * Runs a gong-striking round in which each correct answer flies that item's hammer onto a UI
 * anchor that matches the scene hammer, then swaps it for the scene hammer and plays timed hit
 * effects. Load fetches the hammer prefab, and AddItemWidget puts one instance under each answer
 * widget. InitGameData reads _hammer3dTran and _hammerUITran, so FindGameObject must have set them
 * first. OnAnswerRight chains tweens and timeouts, then hands the item to the base handler; on the
 * last round the camera first moves to its end point.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using UnityEngine;
using XPI;
using DG.Tweening;
using TMPro;
using static Hotfix.Audio;
namespace Hotfix.ChineseCharacter.History
{
    
    public class HsLiuBei0302Block : HsGameBaseBlock
    {
        /// <summary>
        /// Loaded in Load; it stays null if the load fails, and then AddItemWidget gives no widget
        /// a hammer.
        /// </summary>
        GameObject _itemPre;
        /// <summary>
        /// Captured in InitGameData and restored before every strike, so the slide-away to x = 3
        /// from the last round does not carry over.
        /// </summary>
        Vector3 _oriPos;
        public const string NAME = "HsLiuBei0302Block";
        Camera _targetCamera;
        GameObject _hammer;
        Transform _hammer3dTran;
        /// <summary>
        /// A code-created empty under the UI object whose world pose is the target of the flying
        /// hammer's move, rotate and scale tweens.
        /// </summary>
        Transform _hammerUITran;
        Animator _gongAnim;
        GameObject _hammerEffectObj;
        Transform _cameraEndPoint;
        /// <summary>
        /// Delays in seconds between the effect restarts; together they add 4.7 s after the fly-in
        /// before the scene hammer slides away.
        /// </summary>
        float _firstTime = 1.9f;
        float _secondTime = 1.5f;
        float _thirdTime = 1.3f;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            var pos = _hammer3dTran.position;
            // The 3D anchor's position goes through OnSetPos with _targetCamera and becomes the UI
            // anchor's position, so the fly-in lands where the scene hammer shows.
            pos = OnSetPos(pos, _targetCamera);
            _hammerUITran.position = pos;
            _oriPos = _hammer.transform.position;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = this.FindObjectInGame<Camera>("Camera");
            _hammer = FindObjectInGame("汉字@锣_互动_敲锣/Point_all/Point_chui/锤子");
            _hammer3dTran = this.FindObjectInGame<Transform>("锤子3d位置");
            _gongAnim = this.FindObjectInGame<Animator>("汉字@锣_互动_敲锣");
            _hammerEffectObj = FindObjectInGame("汉字@锣_互动_敲锣/敲击特效");
            _cameraEndPoint = this.FindObjectInGame<Transform>("CameraEndPoint");
            var obj = new GameObject("锤子位置");
            _hammerUITran = obj.transform;
            _hammerUITran.SetParent(_uiProfile.uiObj.transform);
            _hammerUITran.localPosition = new Vector3(100.2f, 28.7f, 0);
            _hammerUITran.localEulerAngles = new Vector3(-2.74f,-178.465f,240.727f);
            // Dividing by the UI root's x scale offsets that root, so with a root scale of 0.01
            // the local scale is 30380 and the world scale is near 303.8 on each axis.
            _hammerUITran.localScale = 303.8f * Vector3.one / AppCore.UI.UIRoot.transform.localScale.x;
        }

        protected override async UniTask Load()
        {
            var res = await AppCore.Res.LoadAsync<GameObject>("hscharacterliubei.seg/prefab/item/锤.prefab", Token);
            // The await can finish after teardown, so a destroyed block stops here.
            if (Destroyed) return;
            if(res!=null&&res.Result != null)
                _itemPre = res.Result;
            // A cancelled base load ends quietly instead of throwing out of this method.
            await base.Load().SuppressCancellationThrow();
        }

        protected override void InitItems(List<string> words)
        {
            // Hidden at setup so the hit effect appears only once a strike starts.
            _hammerEffectObj.SetActive(false);
            base.InitItems(words);
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsLiuBei0302ItemWidget>(tran);
            if(_itemPre!=null)
            {
                // The hammer instance is parented under the item's own transform, so it starts at
                // the item's place on screen.
                var item = GameObject.Instantiate(_itemPre,tran);
                ((HsLiuBei0302ItemWidget)Items[index]).SetItem(item.transform);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            var item = (HsLiuBei0302ItemWidget)itemBase;
            // Counted before the tweens start, so the check against RoundCount at the end of the
            // chain sees this answer.
            _currentRoundCount++;
            // The strike sound is delayed by 1 s, just after the 0.8 s fly-in ends.
            AddTimeOut(()=>{
                Sound.PlayAsync("hscharacterliubei.seg/audio/sound/lb0302001.ogg",Token,false);
            },1);
            // Move, rotate and scale all run for 0.8 s, and only the scale tween continues the
            // chain; SetLink kills each tween if the hammer's GameObject is destroyed.
            item.HammerTran.DOMove(_hammerUITran.position,0.8f).SetLink(item.HammerTran.gameObject);
            item.HammerTran.DORotate(_hammerUITran.eulerAngles,0.8f).SetLink(item.HammerTran.gameObject);
            item.HammerTran.DOScale(_hammerUITran.lossyScale,0.8f).SetLink(item.HammerTran.gameObject).OnComplete(()=>{
                // The flying item hammer is hidden and the scene hammer is shown at its saved
                // spot, so the swap looks like one object.
                _hammer.transform.position = _oriPos;
                _hammer.SetActive(true);
                item.HammerTran.gameObject.SetActive(false);
                _hammerEffectObj.SetActive(true);
                _hammerEffectObj.GetComponent<Animator>().SetFloat("Speed",0.8f);
                _gongAnim.SetFloat("Speed",1f);
                AddTimeOut(()=>{
                    // Turning the effect off and on replays it from the start, here at speed 1,
                    // then at speed 1.2.
                    _hammerEffectObj.SetActive(false);
                    _hammerEffectObj.SetActive(true);
                    _hammerEffectObj.GetComponent<Animator>().SetFloat("Speed",1f);
                    AddTimeOut(()=>{
                        // Speed 0 freezes the gong animation on the third hit.
                        _gongAnim.SetFloat("Speed",0);
                        _hammerEffectObj.SetActive(false);
                        _hammerEffectObj.SetActive(true);
                        _hammerEffectObj.GetComponent<Animator>().SetFloat("Speed",1.2f);
                        AddTimeOut(()=>{
                            // The scene hammer slides to world x = 3 over 1 s before it is hidden.
                            _hammer.transform.DOMoveX(3f,1f).SetLink(_hammer.gameObject).OnComplete(()=>{
                                _hammer.SetActive(false);
                                // Only after the last round does the camera move for 1.2 s before
                                // the base handler runs; earlier rounds call it at once.
                                if(_currentRoundCount==RoundCount)
                                {
                                    _targetCamera.transform.DOMove(_cameraEndPoint.position,1.2f).SetLink(_targetCamera.gameObject).OnComplete(()=>{
                                        base.OnAnswerRight(item);
                                    });
                                }
                                else
                                {
                                    base.OnAnswerRight(item);
                                }
                            });
                        },_thirdTime);
                    },_secondTime);
                },_firstTime);
            });
            
        }
    }
}
