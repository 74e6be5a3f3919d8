/*
 * Runs the cloud-jumping mini-game. Each right answer flies an effect to the next hidden cloud and
 * shows the cloud. The character then jumps along a curved path onto it, rides it, and the camera
 * follows at a fixed offset. `_cloudList` is consumed from the front, one cloud per answer. When
 * it runs empty, the character jumps to the end point, turns back and celebrates while the camera
 * moves to its end position. Setup also turns on black scene fog and loads a rain effect into the
 * UI.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History{
    public class HsHuangDi0102Block : HsGameBaseBlock
    {
        //技能特效
        private Transform _itemEffect;
        
        public const string NAME = "HsHuangDi0102Block";
        private Camera _sceneCamera;


        private Transform _endPoint;//跳到结束点
        private Transform _character;//角色
        private Transform _cameraEndPoint;//摄像机结束点
        private Animator _characterAnim;
        /// <summary>
        /// Filled in FindGameObject. Its count is the number of answers that land on a cloud before
        /// the final jump.
        /// </summary>
        private List<Transform> _cloudList;//镜头里有的云

        //摄像机目标偏移值
        private Vector3 _cameraOffset;

        //角色初始角度
        private Vector3 _characterOriginalRot;
        
        //跳跃高度和时间
        private float _jumpHeight = 0.5f;
        private float _jumpTime = 0.6f;
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffect = _itemEffectTrans[0];

            // Clouds start hidden so each one can appear on its own answer.
            for (int i = 0; i < _cloudList.Count; i++)
            {
                _cloudList[i].gameObject.SetActive(false);
            }
            _cameraOffset = _sceneCamera.transform.position - _character.position;
            _characterOriginalRot = _characterAnim.transform.localEulerAngles;
            // These are global RenderSettings, so they apply to the whole scene and are not owned
            // by this block.
            RenderSettings.fog = true;
            RenderSettings.fogColor = Color.black;
            RenderSettings.fogStartDistance = 0;
            RenderSettings.fogEndDistance = 45;
            LoadRainEffect();
        }

        private async void LoadRainEffect()
        {
            var res = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/effect/下雨特效/下雨特效.prefab", Token);
            if(Destroyed)
                return;
            if (res != null && res.Result!=null)
            {
                var rainEffect = GameObject.Instantiate(res.Result, _uiProfile.uiObj.transform);
                // The rain is placed far along the UI object's local Z and rotated 90 degrees
                // about X.
                rainEffect.transform.localPosition = new Vector3(0, 0, 94);
                rainEffect.transform.localEulerAngles = new Vector3(90, 0, 180);
                rainEffect.transform.localScale = Vector3.one;
            }
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }
        
        //1、特效飞向下一朵云，云出现，音效
        //2、多宝跳到云上，云弹一下，音效，镜头跟随
        //3、最后一朵云后，多宝跳到结束点，镜头移到结束位置，多宝高兴
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            _itemEffect.position = item.transform.position;
            _itemEffect.gameObject.SetActive(false);
            _itemEffect.gameObject.SetActive(true);

            //获取到当前的cloud
            var cloud = _cloudList[0];
            var targetPos = OnSetPos(cloud.position, _sceneCamera);
            // Z is forced to -50 after the OnSetPos conversion.
            targetPos.z = -50;
            PlayItemEffectFlySound();
            _itemEffect.DOMove(targetPos, 1).SetLink(_itemEffect.gameObject).OnComplete((() =>
            {
                Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty09004.ogg", Token);
                cloud.gameObject.SetActive(true);
              
                // After a 0.3 s pause the jump path is built from three points: the start, a
                // raised midpoint and a landing point 0.25 above the cloud. For example, with the
                // character at (0,0,0) and the cloud at (2,1,0), the landing is (2,1.25,0) and the
                // midpoint is (1,0.625,0)+(0,0.5,0)=(1,1.125,0).
                AddTimeOut((() =>
                {
                    //跳起来 ↑ 跳到云上
                    var path = new Vector3[]
                    {
                        
                        _character.position,
                        (cloud.position + Vector3.up * 0.25f - _character.position) * 0.5f + _character.position + Vector3.up * _jumpHeight,
                        cloud.position + Vector3.up * 0.25f,
                        
                    };

                    // Detaching from the current cloud keeps that cloud's animation from moving
                    // the character mid-jump.
                    _character.SetParent(_view.GamePrefab.transform);
                    _characterAnim.transform.DOLookAt(path[2], 0.3f).SetLink(_characterAnim.gameObject);
                    _characterAnim.SetTrigger("Jump");
                    // A CatmullRom curve passes through all three points, so the midpoint sets the
                    // arc height.
                    _character.transform.DOPath(path, _jumpTime, PathType.CatmullRom, PathMode.Full3D, 10)
                        .SetEase(Ease.InOutQuad).SetLink(_character.gameObject).OnComplete(() =>
                        {
                            // Parenting to this fixed-depth child lets the character ride the
                            // cloud's bounce. It depends on every cloud having that child
                            // hierarchy.
                            _character.SetParent(cloud.GetChild(0).GetChild(0).GetChild(0).GetChild(3));
                            cloud.GetComponentInChildren<Animator>().SetTrigger("Bounce");
                            Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty09005.ogg", Token);
                            // Removing the cloud only after landing makes the next answer target
                            // the following cloud, and emptying the list marks the final jump.
                            _cloudList.RemoveAt(0);
                            
                            //跳到云上的镜头位置
                            _sceneCamera.transform.DOMove(_character.position + _cameraOffset, 0.5f).SetLink(_sceneCamera.gameObject);
                            
                            // No clouds left, so the character jumps on to the end point instead
                            // of waiting for another answer.
                            if (_cloudList.Count <= 0)
                            {
                                //最后一颗云了
                                var path1 = new Vector3[]
                                {
                                    _character.position,
                                    (_endPoint.position - _character.position) * 0.5f + _character.position + Vector3.up * 1f,
                                    _endPoint.position
                                };
                                // The final arc uses a fixed 1 unit lift at the midpoint instead
                                // of `_jumpHeight`.
                                _characterAnim.transform.DOLookAt(path1[2], 0.3f).SetLink(_characterAnim.gameObject);
                                _characterAnim.SetTrigger("Jump");
                                // The 0.3 s delay matches the look-at duration, so the character
                                // faces the end point before leaving.
                                _character.DOPath(path1, _jumpTime, PathType.CatmullRom, PathMode.Full3D, 10)
                                    .SetEase(Ease.InOutQuad).SetDelay(0.3f).SetLink(_character.gameObject).OnComplete(() =>
                                    {
                                        //角色转回原角度
                                        _characterAnim.transform.DOLocalRotate(_characterOriginalRot, 0.3f).SetDelay(0.1f).SetLink(_characterAnim.gameObject).OnComplete((() =>
                                        {
                                            //摄像机移动到结束镜头
                                            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 0.8f).SetLink(_sceneCamera.gameObject);
                                            //播放动画
                                            _characterAnim.SetTrigger("Happy");
                                            // The base handling below runs at once and does not
                                            // wait for the 0.8 s camera move.
                                            PlayDuoBaoHappySound();
      
                                            //彻底结束这个汉字动画
                                            base.OnAnswerRight(item);
                                        }));
                                    });
                            }
                            else
                            {
                                //有下一朵云
                                //角色转回原角度
                                _characterAnim.transform.DOLocalRotate(_characterOriginalRot, 0.3f).SetDelay(0.3f).SetLink(_characterAnim.gameObject).OnComplete((() =>
                                {
                                    
                                    // Non-final rounds end once the character has turned back.
                                    base.OnAnswerRight(item);
                                }));
                            }
                        });
                    
                }), 0.3f);
               
            }));
        }

        public HsHuangDi0102Block()
        {
            
        }
        
        //查找设计师的游戏物体
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera/Camera");
            _endPoint = FindObjectInGame<Transform>("Endpoint");
            // The character is found nested under a cloud child of "云" named "6", so it starts out
            // riding that cloud.
            _character = FindObjectInGame<Transform>("云/6/汉字@白云_互动_抖动_1 (5)/Point001/Point002/Point006/多宝");
            _cameraEndPoint = FindObjectInGame<Transform>("Camera/endPoint");
            _characterAnim = FindObjectInGame<Animator>("云/6/汉字@白云_互动_抖动_1 (5)/Point001/Point002/Point006/多宝/多宝_NOani_0");
            _cloudList = new List<Transform>();
            var cloudPar = FindObjectInGame<Transform>("云");
            for (int i = 0; i < cloudPar.childCount; i++)
            {
                // Children are taken in sibling order, but the one at index 0 is left out.
                if (i != 0)
                {
                    _cloudList.Add(cloudPar.GetChild(i));
                }
            }



        }   
    }
    
}
