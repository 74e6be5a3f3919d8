/*
 * Runs a shooting round: each right answer flies the item's arrow onto the bow, fires it at the
 * enemy and, on the last round, stuns the enemy and sends it along a path. Load fetches the arrow
 * prefab before the base load so AddItemWidget can attach a copy to each item widget.
 * OnAnswerRight drives everything with nested tween callbacks and timeouts and only calls the base
 * right-answer handling at the end of that chain.
 */
using static Hotfix.AppCore;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System;
using UnityEngine;
namespace Hotfix.ChineseCharacter.History
{
    public class HsShenNong0304Block : HsGameBaseBlock
    {
        GameObject _itemPre;
        public const string NAME = "HsShenNong0304Block";
        Animator _gongJiang;
        Animator _enemyAnima;
        Transform _targetJian;
        Transform _moveJian;
        GameObject _effect;
        DOTweenPath _path;
        GameObject _storingForceEffect;
        Camera _sceneCamera;
        Transform _cameraEndPoint;
        /// <summary>
        /// Counts shots fired in this class and is compared with RoundCount to choose the ending.
        /// </summary>
        int _currentRightCount;
        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            // The arrow prefab loads first; if it fails, _itemPre stays null and widgets get no
            // arrow.
            var asset = await AppCore.Res.LoadAsync<GameObject>("hscharactershennong.seg/prefab/item/箭.prefab", Token);
            if (Destroyed) return;
            if(asset != null && asset.Result!=null)
            {
                _itemPre = asset.Result;
            }
            // Cancellation during the base load is swallowed instead of being thrown to the
            // caller.
            await base.Load().SuppressCancellationThrow();
        }
        
        protected override void InitGameData()
        {
            base.InitGameData();
            // Only for these two entry methods do the items switch their right or wrong objects.
            if (_proxy.EnterMethod == EnterStoryCheckpointMethod.汉字复习 || _proxy.EnterMethod== EnterStoryCheckpointMethod.随堂练习)
            {
                for (int i = 0; i < Items.Length; i++)
                {
                    Items[i].SetRightObjOrWrongObj();
                }
            }
        }
        /// <summary>
        /// Replaces the base widget with the shooting widget and, when the prefab loaded, gives it
        /// its own arrow instance.
        /// </summary>
        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsShenNong0304ItemWidget>(tran);
            if (_itemPre!=null)
            {
                var obj = GameObject.Instantiate(_itemPre, tran);
                ((HsShenNong0304ItemWidget)Items[index]).SetItem(obj.transform);
            }
        }
        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            HsShenNong0304ItemWidget item = (HsShenNong0304ItemWidget)itemBase;
            item.SpecialHide();
            // In 0.5 s the UI arrow grows, moves to the scene arrow's spot (converted by OnSetPos
            // with the scene camera) and matches its rotation, then the scene arrow takes its
            // place.
            item.Jian.DOScale(580f, 0.5f).SetLink(item.Jian.gameObject);
            item.Jian.DOMove(OnSetPos(_moveJian.position, _sceneCamera), 0.5f).SetLink(item.Jian.gameObject);
            item.Jian.DORotateQuaternion(_moveJian.rotation, 0.5f).SetLink(item.Jian.gameObject).OnComplete(() =>
            {
                item.Jian.gameObject.SetActive(false);
                _targetJian.gameObject.SetActive(true);
                // Timeline after the bow turns (0.3 s): shoot at 0, ShootOut at 1 s, flight effect
                // at 1.4 s, hit at 2 s, and the bow tilts back from 2 s to 2.3 s.
                _gongJiang.transform.DORotate(new Vector3(-45f, 180f, 0f), 0.3f).SetLink(_gongJiang.gameObject).OnComplete(() =>
                {
                    Audio.Sound.PlayAsync("hscharactershennong.seg/audio/sound/snhd0304001.ogg",Token);
                    _gongJiang.SetTrigger("Shoot");
                    // Hiding before playing restarts the charge effect on every shot.
                    EffectManager.HideHolders(_storingForceEffect.name, _storingForceEffect);
                    EffectManager.PlayHolders(_storingForceEffect.name, _storingForceEffect);
                    _currentRightCount++;
                    AddTimeOut(() =>
                    {
                        _gongJiang.SetTrigger("ShootOut");
                    }, 1f);
                    AddTimeOut(() =>
                    {
                        _targetJian.gameObject.SetActive(false);
                        EffectManager.PlayHolders(_effect.name, _effect);
                    }, 1.4f);
                    AddTimeOut(() =>
                    {
                        _enemyAnima.SetTrigger("Attacked");
                        // With RoundCount 3 this is true on the third hit: the enemy is stunned,
                        // leaves on its path 2.4 s later while its animation speeds up from 1 to 2
                        // over 0.8 s, and the round ends 4.8 s after the hit. Earlier hits end the
                        // round 0.5 s after the hit.
                        if (_currentRightCount >= RoundCount)
                        {
                            _enemyAnima.SetTrigger("Dizzy");
                            AddTimeOut(() => {
                                _path.GetTween().Play();
                                DOTween.To(()=> { return 1f; }, (x)=> { _enemyAnima.speed = x; }, 2f, 0.8f).SetLink(_enemyAnima.gameObject);
                            }, 2.4f);
                            AddTimeOut(() => {
                                base.OnAnswerRight(item);
                            }, 4.8f);
                        }
                        else
                        {
                            AddTimeOut(() => {
                                base.OnAnswerRight(item);
                            }, 0.5f);
                        }
                    }, 2f);
                    _gongJiang.transform.DORotate(new Vector3(-75f, 180f, 0f), 0.3f).SetDelay(2f).SetLink(_gongJiang.gameObject).OnComplete(() =>
                    {
                        EffectManager.HideHolders(_effect.name, _effect);
                    });
                });
            });        
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _gongJiang = FindObjectInGame<Animator>("汉字@弓箭_互动_射箭");
            _enemyAnima = FindObjectInGame<Animator>("应龙/应龙_NOani_0 (1)");
            _targetJian = FindObjectInGame<Transform>("汉字@弓箭_互动_射箭/新汉字-箭");
            _moveJian = FindObjectInGame<Transform>("移动箭");
            _effect = FindObjectInGame("箭飞行特效");
            _path = FindObjectInGame<DOTweenPath>("应龙");
            _storingForceEffect = FindObjectInGame("汉字@弓箭_互动_射箭/蓄力特效");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEnd");
        }
    }
}
