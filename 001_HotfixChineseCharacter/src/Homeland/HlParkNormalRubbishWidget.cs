/*
 * Runs the park rubbish bin: an object handed to PutRubbish is tweened into the bin and destroyed,
 * and a reward flower may then be shown and sent flying to the flower bar. InitTool registers the
 * widget on the proxy as normalRubbishWidget, and InitFinder caches the animator, the two path
 * points and the flower prefab. The camera lock opened at the start of PutRubbish is closed at
 * once when no flower is shown, or at the very end of ShowFlower.
 */
using DG.Tweening;
using ILRuntime.Redstone;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.Homeland
{

    public class HlParkNormalRubbishWidget : HlParkNormalClickToolBaseWidget
    {
        Animator _nromalAnima;

        Transform _outPoint;//小红花飞出的位置

        Transform _enterPoint;//小红花进入桶的位置

        GameObject _flowerPrefab;



        public string RubbishName {get;private set;}
        public override void InitTool()
        {
            base.InitTool();

            ParkProxy.normalRubbishWidget = this;
        }

        protected HlParkNormalRubbishWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();

            RubbishName = transform.name;
            _nromalAnima = transform.GetComponent<Animator>();
            _outPoint = FindObject("外部点", transform).transform;
            _enterPoint = FindObject("进入点", transform).transform;
            _flowerPrefab = FindObject("模型小红花", transform);
        }

        public void PutRubbish(Transform trans ,bool isShowFlower = true)
        {
            AppCore.Facade.SendNotification("hlparkcameracmds_open_camera_lock_state", "点击辣鸡 PutRubbish");

            // Parenting to the exit point makes the object follow the bin while it scales to 0.6
            // and moves there over 0.2 seconds. SetLink ties each tween to the object's lifetime.
            trans.SetParent(_outPoint);

            trans.DOScale(0.6f,0.2f).SetLink(trans.gameObject);

            trans.DOMove(_outPoint.position, 0.2f).SetEase(Ease.Linear)
                .SetLink(trans.gameObject).OnComplete(()=> 
                {
                    ChineseCharacterUtility.ChangeLayer(trans, 0);
                    // The second leg takes 0.15 seconds from the exit point to the entry point;
                    // the sound, the animator trigger and the destroy all wait until it completes.
                    trans.DOMove(_enterPoint.position, 0.15f).SetEase(Ease.Linear)
                    .SetLink(trans.gameObject).OnComplete(()=> 
                    {
                        Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01072.ogg");
                        _nromalAnima.SetTrigger("表演");
                        Object.Destroy(trans.gameObject);

                        if (isShowFlower)
                        {
                            SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, ShowFlower());
                        }
                        else 
                        {
                            AppCore.Facade.SendNotification("hlparkcameracmds_close_camera_lock_state", "点击辣鸡 PutRubbish");
                        }
                    });
                });

        }

        IEnumerator ShowFlower() 
        {
            // The hidden prefab is cloned under the prefab's own parent, then moved to the bin's
            // parent and shown.
            Transform flower = Object.Instantiate(_flowerPrefab, _flowerPrefab.transform.parent).transform;
            flower.SetParent(transform.parent);
            flower.gameObject.SetActive(true);
            ChineseCharacterUtility.ChangeLayer(flower, 5);

            //位置修正
            Vector3 screenPos = AppCore.Facade.GetProxy<HlParkProxy>("HlParkProxy").mainCamera.WorldToScreenPoint(flower.position);
            Vector3 canvasPos = AppCore.UI.UICamera.ScreenToWorldPoint(screenPos);
            canvasPos.z = 0;

            flower.position = canvasPos;
            //回到原始缩放
            flower.localScale = Vector3.one * 150;
            flower.gameObject.SetActive(true);

            //飞行
            bool isMoveEnd = false;
            Transform moveFlower = FindObject("新汉字-新字教学-小红花", flower).transform;
            TransformSimpleAnimation transAnimation = AddWidget(new TransformSimpleAnimation(moveFlower));
            transAnimation.ResetOriScale(Vector3.one);
            moveFlower.DOLocalMoveY(0f, 0.125f).SetLink(moveFlower.gameObject);
            moveFlower.DOScale(1, 0.125f).SetLink(moveFlower.gameObject).OnComplete(() =>
            {
                isMoveEnd = true;
            });

            // Only the scale tween's OnComplete sets isMoveEnd; the move runs for the same 0.125
            // seconds. Polling every 0.02 seconds holds the coroutine until then, and the flag is
            // reset so the jelly animation can reuse it.
            while (!isMoveEnd)
            {
                yield return Coro.Wait(0.02f);
            }
            isMoveEnd = false;

            transAnimation.Play(SimpleAnimationType.果冻效果,() => 
            {
                isMoveEnd = true;
            });

            while (!isMoveEnd)
            {
                yield return Coro.Wait(0.02f);
            }

            yield return Coro.Wait(0.1f);

            //飞向背包
            moveFlower.SetParent(flower.parent);
            flower.SetParent(moveFlower);

            AppCore.Facade.SendNotification("homelandcmds_play_fly_flower_to_flower_bar",moveFlower,1, HlBuildingType.公园);

            // Waits half a second after starting the flight before releasing the camera lock that
            // PutRubbish opened.
            yield return Coro.Wait(0.5f);
            AppCore.Facade.SendNotification("hlparkcameracmds_close_camera_lock_state", "点击辣鸡 PutRubbish");
        }
    }
}
