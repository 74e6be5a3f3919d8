/*
 * Plays a cloud-hopping round in which the character rides a chain of clouds. Each right answer
 * flies a magic effect to the next hidden cloud, shows it and makes the character jump onto it
 * along an arc. InitGameData hides all clouds, sets fog, loads a rain effect and, one frame later,
 * places the character on a start cloud and trims the list to one cloud per round. _cloudList is a
 * shared queue: OnAnswerRight takes its front and removes it on landing, and once it is empty a
 * last jump reaches the end point.
 */
using System;
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsYuGong0402Block : HsGameBaseBlock
    {
        private Transform _itemEffect;
        private Vector3 _characterOriginalRot;
        private Vector3 _cameraOffset;
        public const string NAME = "HsYuGong0402Block";
        private Camera _sceneCamera;
        private Transform _backGround;
        /// <summary>
        /// Height of each jump arc's peak above the straight line between clouds, and the duration
        /// of each jump tween.
        /// </summary>
        private readonly float _jumpHeight=0.5f;
        private readonly float _jumpTime=0.6f;
        private Transform _cloudParent;
        private Transform _endPoint;
        private Animator _characterAnim;
        private Transform _character;
        private Transform _cameraEndPoint;
        private List<Transform>_cloudList=new List<Transform>();
        protected override void InitData()
        {
                base.InitData();
                _itemEffectPath = "historystory.seg/effect/汉字魔法特效/汉字魔法特效.prefab";
                _itemEffectNum = 1;
        }
        protected override void InitGameData()
        {
                base.InitGameData();
                _itemEffect = _itemEffectTrans[0];
                // Clouds are collected in child order and hidden; this order sets which cloud each
                // round uses.
                for (int i = 0; i < _cloudParent.childCount; i++)
                {
                        _cloudList.Add(_cloudParent.GetChild(i));
                        _cloudList[i].gameObject.SetActive(false);
                }
                // Camera offset from the character, reused to keep the camera following it after
                // every landing.
                _cameraOffset = _sceneCamera.transform.position - _character.position;
                // Stored so the character can turn back to this facing after looking toward each
                // jump target.
                _characterOriginalRot = _characterAnim.transform.localEulerAngles;
                // These fog values are scene-wide render settings, not limited to this block.
                RenderSettings.fog = true;
                RenderSettings.fogColor = Color.white;
                RenderSettings.fogStartDistance = 25;
                RenderSettings.fogEndDistance = 65;
                LoadRainEffect();
                // Deferred by a timeout of one frame's delta time. The cloud at childCount -
                // RoundCount - 1 is the start cloud, and removing the first childCount -
                // RoundCount entries leaves exactly RoundCount clouds: with 8 clouds and
                // RoundCount 5, cloud 2 is shown and clouds 3 to 7 remain. This needs at least
                // RoundCount + 1 clouds.
                AddTimeOut(()=>
                {
                        _cloudList[_cloudParent.childCount - RoundCount - 1].gameObject.SetActive(true);
                        _character.position  = _cloudList[_cloudParent.childCount - RoundCount - 1].position + Vector3.up * 0.25f;
                        _sceneCamera.transform.position = _character.position + _cameraOffset;
                        _cloudList.RemoveRange(0,_cloudParent.childCount - RoundCount);
                },Time.deltaTime);
        }

        private async void LoadRainEffect()
        {
                var res = await 
                        AppCore.Res.LoadAsync<GameObject>("historystory.seg/effect/下雨特效/下雨特效.prefab", Token);
                // Nothing awaits this async void method, so it checks Destroyed after the load
                // itself; the null-conditional skips a missing child named Eff_01.
                if (Destroyed) return;
                if (res != null&&res.Result)
                {
                        var rain = UnityEngine.Object.Instantiate<GameObject>(res.Result, _uiProfile.uiObj.transform);
                        rain.transform.localPosition = new Vector3(0,0,94);
                        rain.transform.localEulerAngles = new Vector3(90,0,180);
                        rain.transform.localScale = Vector3.one;
                        rain.transform.Find("Eff_01")?.gameObject.SetActive(false);
                }
        }

        protected override void PlayRightSound()
        {
                base.PlayRightSound();
                PlayItemEffectRightSound();
        }

        protected override   void OnAnswerRight(HsGameItemBaseWidget item)
        {
                item.SpecialHide();
                // The front of the queue is the next cloud; it is removed only once the character
                // lands on it.
                Transform cloud = _cloudList[0];
                
                Vector3 pos =  OnSetPos(cloud.position,_sceneCamera);
                // The projected target's depth is forced to -50 whatever OnSetPos returns.
                pos.z = -50;
                PlayItemColorEffectFlySound();
                _itemEffect.transform.position = item.transform.position;
                // Off then on restarts the effect before it flies for 1 second.
                _itemEffect.gameObject.SetActive(false);
                _itemEffect.gameObject.SetActive(true); 
                _itemEffect.transform.DOMove(pos, 1).SetLink(_itemEffect.gameObject).OnComplete(() =>
                        {
                                Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty09004.ogg",Token);
                                cloud.gameObject.SetActive(true);
                                AddTimeOut(() =>
                                {
                                        // Three-point arc: the start, a point 0.25 above the
                                        // cloud, and their midpoint lifted by _jumpHeight; from
                                        // (0,0,0) to (2,1,0) the middle point is (1,0.5,0) plus
                                        // (0,0.5,0), giving (1,1,0).
                                        Vector3[] path = new Vector3[3];
                                        path[0] = _character.position;
                                        path[2] = cloud.position + Vector3.up * 0.25f;
                                        path[1] = path[0] + (path[2] -path[0]) * 0.5f  + Vector3.up * _jumpHeight;
                                        // Moved under GamePrefab for the jump so it stops
                                        // following the start point or previous cloud it was
                                        // parented to.
                                        _character.SetParent(_view.GamePrefab.transform);
                                        _characterAnim.transform.DOLookAt(path[2], 0.3f).SetLink(_characterAnim.gameObject);
                                        _characterAnim.SetTrigger("Jump");
                                        // CatmullRom curve through the three points over 0.6
                                        // seconds, with a path resolution of 10.
                                        _character.transform.DOPath(path, _jumpTime, PathType.CatmullRom, PathMode.Full3D, 10)
                                                .SetEase(Ease.InOutQuad).SetLink(_character.gameObject).OnComplete(() =>
                                                {
                                                        // Parented to a fixed nested child of the cloud so
                                                        // the character moves with the cloud's Bounce
                                                        // animation; every cloud must have this child
                                                        // hierarchy.
                                                        _character.SetParent(cloud.GetChild(0).GetChild(0).GetChild(0).GetChild(3));
                                                        cloud.GetComponentInChildren<Animator>().SetTrigger("Bounce");
                                                        Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty09005.ogg",Token);
                                                         _cloudList.RemoveAt(0);
                                                        _sceneCamera.transform.DOMove(_character.position + _cameraOffset, 0.5f).SetLink(_sceneCamera.gameObject);
                                                        // An empty list means the last cloud was reached:
                                                        // one more jump, with a 1 unit arc and a 0.3 second
                                                        // delay, carries the character to _endPoint.
                                                        if (_cloudList.Count <= 0)
                                                        {
                                                                Vector3[] path1 = new Vector3[3];
                                                                path1[0] = _character.position;
                                                                path1[2] = _endPoint.position;
                                                                path1[1] =path1[0] + (path1[2] -path1[0]) * 0.5f  + Vector3.up * 1f;
                                                                _characterAnim.transform.DOLookAt(path1[2], 0.3f).SetLink(_characterAnim.gameObject);
                                                                _characterAnim.SetTrigger("Jump");
                                                                _character.transform.DOPath(path1, _jumpTime, PathType.CatmullRom, PathMode.Full3D, 10)
                                                                        .SetEase(Ease.InOutQuad).SetDelay(0.3f).SetLink(_character.gameObject).OnComplete(() =>
                                                                        {
                                                                                _characterAnim.transform.DOLocalRotate( _characterOriginalRot, 0.3f).SetDelay(0.3f).SetLink(_characterAnim.gameObject).OnComplete(() =>
                                                                                {
                                                                                        // The background is found under the camera, so
                                                                                        // detaching it keeps it in place while the camera
                                                                                        // moves to its end point.
                                                                                        _backGround.SetParent(_view.GamePrefab.transform);
                                                                                        _sceneCamera.transform.DOMove(_cameraEndPoint.position, 0.8f).SetLink(_sceneCamera.gameObject);
                                                                                        _characterAnim.SetTrigger("Happy");
                                                                                        PlayDuoBaoHappySound();
                                                                                        base.OnAnswerRight(item);
                                                                                });
                                                                        });
                                                        }
                                                        else
                                                        {
                                                                // Non-final rounds turn back to the stored facing,
                                                                // then hand back to the base handler.
                                                                _characterAnim.transform.DOLocalRotate( _characterOriginalRot, 0.3f).SetDelay(0.3f).SetLink(_characterAnim.gameObject).OnComplete(() =>
                                                                {
                                                                        base.OnAnswerRight(item);
                                                                });
                                                        }
                                                });
                                },0.3f);
                                                
                });
                
            
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
                // Camera and background sit under a nested Camera path; the character and its
                // animator are found deep under the start point.
                _sceneCamera = FindObjectInGame<Camera>("Camera/Camera");
                _backGround = FindObjectInGame<Transform>("Camera/Camera/通用背景");
                _cloudParent = FindObjectInGame<Transform>("云");
                _endPoint = FindObjectInGame<Transform>("结束点/Endpoint");
                _character = FindObjectInGame<Transform>("起始点/汉字@白云_互动_抖动_1/Point001/Point002/Point006/多宝");
                _characterAnim = FindObjectInGame<Animator>("起始点/汉字@白云_互动_抖动_1/Point001/Point002/Point006/多宝/多宝_NOani_0");
                _cameraEndPoint = FindObjectInGame<Transform>("结束点/endPoint");
        }
    }
}
