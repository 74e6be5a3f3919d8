/*
 * Runs rounds in which each right answer sends the chosen item's effect along a curved path into a
 * bag, and the round finishes after the bag's animations. AddItemWidget binds each widget to the
 * "道具" child at the same index and places it on screen from that child's position marker. The
 * bag's animator controller loads asynchronously when game data starts. FindGameObject supplies
 * the bag, its end point and its show point. On the last round the bag also moves to the show
 * point before the base answer handling runs.
 */
using System;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsQiJiGuang0202Block : HsGameBaseBlock
    {
        /// <summary>
        /// These shape the curve's middle point: 0.7 of the way from start to end, lifted 1.5 units
        /// and pushed 0.5 along the end point's forward.
        /// </summary>
        private readonly float _high = 1.5f;
        private readonly float _forward = 0.5f;
        private readonly float _scale = 0.7f;
        
        public const string NAME = "HsQiJiGuang0202Block";
        private Animator _bagAnim;
        private Vector3[] _paths = new Vector3[2];
        private Transform _endPos;
        private Transform _bagShowPoint;
        /// <summary>
        /// Fills and returns the single shared _paths array, so each call overwrites the previous
        /// path. Example: start (0,0,0) and end (10,0,0) give a mid point of (7,0,0), then a
        /// control point 1.5 higher and 0.5 along _endPos.forward, with the end position as the
        /// last point.
        /// </summary>
        private Vector3[] GetPath(Vector3 starPos, Transform endPos)
        {
            var mid = (endPos.position - starPos) * _scale + starPos ;
            _paths[0] = mid + Vector3.up * _high + _endPos.forward * _forward;
            _paths[1] = endPos.position;

            return _paths;
        }
        
        
        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsQiJiGuang0202ItemWidget>(tran);
            var parent = FindObjectInGame<Transform>("道具");
            
            var item = (HsQiJiGuang0202ItemWidget)Items[index];
            // The widget pairs with the "道具" child of the same index, so that parent needs a child
            // for every item index.
            item.SetItem(parent.GetChild(index));
            var camera = FindObjectInGame<Camera>("Camera");
            item.transform.position = OnSetPos(item.Pos.position, camera);

        }

        protected override void InitGameData()
        {
            base.InitGameData();
            LoadBag();
        }

        private async void LoadBag()
        {
            var anim = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包.controller",
                Token);
            
            // The block may be destroyed while the load awaits; returning here stops the
            // controller from being assigned afterwards.
            if (Destroyed) return;
            if (anim != null)
            {
                var animOverride = new AnimatorOverrideController(anim.Result);
                _bagAnim.runtimeAnimatorController = animOverride;
            }
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            _bagAnim.SetTrigger("Open");
            PlayOpenBagSound();

        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsQiJiGuang0202ItemWidget) itemBase;
            itemBase.SpecialHide();

            var path = GetPath(item.Effect.position, _endPos);
            Audio.Sound.PlayAsync("hscharacterqijiguang.seg/audio/sound/qjg0202001.ogg",Token,false);
            item.SpecialHide();
            item.Anim.SetTrigger("Next");
            // After 1 second the effect flies the curve in 1 second and shrinks to zero between
            // 0.4 and 1.0 seconds, so it vanishes as it reaches the bag. DOPath reads _paths,
            // which the GetPath call above filled.
            AddTimeOut(() =>
            {
                item.Effect.DOScale(0, 0.6f).SetDelay(0.4f).SetLink(item.Effect.gameObject);
                item.Effect.DOPath(_paths, 1, PathType.CatmullRom, PathMode.Full3D,10).SetLink(item.Effect.gameObject).OnComplete(()=>
                {
                    item.Anim.SetTrigger("Next");
                    _bagAnim.SetTrigger("Put");
                    PlayPutBagSound();
                    // One second after the item drops into the bag the counter advances. Base
                    // handling then runs at once, or on the last round after the bag's move and
                    // shake.
                    AddTimeOut(()=>
                    {
                        _currentRoundCount++;
                        if (_currentRoundCount >= RoundCount)
                        {
                            _bagAnim.transform.DORotate(_bagShowPoint.eulerAngles,1).SetDelay(0.2f).SetLink(_bagAnim.gameObject);
                            _bagAnim.transform.DOScale( _bagShowPoint.localScale,1).SetDelay(0.2f).SetLink(_bagAnim.gameObject);
                            // Rotation, scale and position share the 0.2-second delay and the
                            // 1-second length, so the bag reaches the show point in one motion;
                            // only this tween's completion starts the shake and the 0.5-second
                            // wait.
                            _bagAnim.transform.DOMove(_bagShowPoint.position,1).SetDelay(0.2f).SetLink(_bagAnim.gameObject).OnComplete(()=>
                            {
                                _bagAnim.SetTrigger("Shake");
                                AddTimeOut(() =>
                                {
                                    base.OnAnswerRight(item);
                                }, 0.5f);
                            });
                        }
                        else
                            base.OnAnswerRight(item);
                    }, 1);
                    
                   
                });
            }, 1f);
            
            
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _bagAnim = FindObjectInGame<Animator>("Camera/汉字@背包_剧情_NOani_0");
            _endPos = FindObjectInGame<Transform>("Camera/汉字@背包_剧情_NOani_0/EndPoint");
            _bagShowPoint = FindObjectInGame<Transform>("Camera/show");
        }
    }
}
