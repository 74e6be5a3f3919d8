/*
 * Runs a collect-into-bag round over the copper blocks under 铜. InitItems calls OutOfOrder on the
 * block list, binds the first four blocks to the widgets and positions each widget with OnSetPos.
 * A correct answer flies the chosen block along a three-point curve into the bag while it shrinks,
 * and the bag animator plays its triggers. Once _currentRoundCount reaches RoundCount, the
 * remaining blocks vanish with effects, then the bag moves to the show point and shakes.
 */
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Misc;
using UnityEngine;
using XPI;
namespace Hotfix.ChineseCharacter.History
{
    public class HsZhangHeng0203Block : HsGameBaseBlock
    {
        /// <summary>
        /// Used by GetPath to set the middle path point 75% of the way to the end, raised 1 along
        /// the end point's up axis and 0.5 along its forward axis.
        /// </summary>
        private readonly float _scale = 0.75f;
        private readonly float _offestY = 1f;
        private readonly float _offestZ = 0.5f;

        public const string NAME = "HsZhangHeng0203Block";

        private Camera _sceneCamera;
        private Transform _showPoint;
        private Transform _endPoint;
        private Animator _anim;
        private GameObject _dispearEffect;
        private List<Transform> _currentItems = new List<Transform>();
        private Transform _itemAll;
        private Vector3[] _paths = new Vector3[3];
        private List<Transform> _itemList = new List<Transform>();

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = this.AddWidget<HsZhangHeng0203ItemWidget>(tran);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            LoadBag();
        }
        private async void LoadBag()
        {
            var controller = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包.controller", Token);
            if (!Destroyed)
            {
                // Only the handle is checked. Its Result is wrapped in an override controller and
                // assigned to the bag animator.
                if (controller!= null)
                {
                    AnimatorOverrideController anim = new AnimatorOverrideController(controller.Result);
                    _anim.runtimeAnimatorController = anim;
                }
            }
        }

        protected override void InitItems(List<string> words)
        {
            _currentItems.Clear();
            _itemList.OutOfOrder();
            // Needs at least four blocks in _itemList and no more than four widgets, since widget
            // i is bound to the i-th chosen block.
            for (int i = 0; i < 4; i++)
            {
                _currentItems.Add(_itemList[i]);
            }

            for (int i = 0; i < Items.Length; i++)
            {
                Items[i].transform.position = OnSetPos(_currentItems[i].position, _sceneCamera);
                ((HsZhangHeng0203ItemWidget)Items[i]).SetItem(_currentItems[i]);
            }

            base.InitItems(words);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            _anim.SetTrigger(AnimatorName.Open.ToString());
            PlayOpenBagSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsZhangHeng0203ItemWidget)itemBase;
            item.SpecialHide();
            // After removal, _itemList holds every block not yet collected, including blocks never
            // bound this round, and the finale clears exactly those.
            _itemList.Remove(item.CopperBlock);
            AddTimeOut(() =>
            {
                _anim.SetTrigger(AnimatorName.Put.ToString());
                PlayPutBagSound();
            },0.8f);
            GetPath(item.CopperBlock.position, _endPoint.position);
            // The 0.5 s delay plus the 0.7 s shrink end at 1.2 s, together with the path; the Put
            // trigger fires mid-flight at 0.8 s.
            item.CopperBlock.DOScale(0, 0.7f).SetDelay(0.5f).SetLink(item.CopperBlock.gameObject);
            item.CopperBlock.DOPath(_paths, 1.2f, PathType.CatmullRom, PathMode.Full3D, 10).SetLink(item.CopperBlock.gameObject).OnStart(() =>
            {
                item.CopperBlock.gameObject.SetLayer(0, true);
            }).OnComplete((() =>
            {
                _currentRoundCount++;
                item.CopperBlock.gameObject.SetActive(false);
                if (_currentRoundCount >= RoundCount)
                {
                    for (int i = 0; i < _itemList.Count; i++)
                    {
                        // The last remaining block reuses the scene's own effect object moved into
                        // place. Each earlier block gets a clone under the same parent, so every
                        // vanishing block has its own effect.
                        if (i == _itemList.Count - 1)
                        {
                            _dispearEffect.transform.position = _itemList[i].transform.position;
                            EffectManager.PlayHolders(_dispearEffect.name, _dispearEffect);
                        }
                        else
                        {
                            var effect = Object.Instantiate(_dispearEffect, _itemList[i].transform.position, Quaternion.identity, _dispearEffect.transform.parent);
                            EffectManager.PlayHolders(effect.name, effect);
                        }
                        _itemList[i].localScale = Vector3.zero;
                    }
                    _anim.transform.DOScale(_showPoint.localScale,1f).SetDelay(0.8f).SetLink(_anim.gameObject);
                    _anim.transform.DORotate(_showPoint.eulerAngles,1f).SetDelay(0.8f).SetLink(_anim.gameObject);
                    // The bag's three tweens share a 0.8 s delay and a 1 s duration. Only the
                    // move's completion triggers Shake and, 0.5 s later, the base handling.
                    _anim.transform.DOMove(_showPoint.position,1f).SetDelay(0.8f).SetLink(_anim.gameObject).OnComplete(() =>
                    {
                        _anim.SetTrigger(AnimatorName.Shake.ToString());
                        AddTimeOut(() =>
                        {
                            base.OnAnswerRight(item);
                        }, 0.5f);
                    });
                }
                else
                {
                    base.OnAnswerRight(item);
                }
            }));
        }

        private Vector3[] GetPath(Vector3 starPos, Vector3 endPos)
        {
            // Example: start (0,0,0) and end (4,0,0) give (3,0,0). If the end point's axes match
            // the world axes, the middle point is (3,1,0.5), so the path bends up and forward just
            // before the end. The shared _paths array is overwritten on each call.
            Vector3 endEffectorPos = (endPos - starPos) * _scale + starPos;
            _paths[0] = starPos;
            _paths[1] = endEffectorPos + _endPoint.up * _offestY + _endPoint.forward * _offestZ;
            _paths[2] = endPos;
            return _paths;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = this.FindObjectInGame<Camera>("Camera");
            _showPoint = this.FindObjectInGame<Transform>("Camera/背包显示点");
            _endPoint = this.FindObjectInGame<Transform>("Camera/汉字@背包_剧情_NOani_0 (1)/EndPoint");
            _anim = this.FindObjectInGame<Animator>("Camera/汉字@背包_剧情_NOani_0 (1)");
            _dispearEffect = FindObjectInGame("帐篷消失特效");
            _itemAll = this.FindObjectInGame<Transform>("铜");
            // Blocks are appended in child order, and InitItems reorders this list later.
            for (int i = 0; i < _itemAll.childCount; i++)
            {
                _itemList.Add(_itemAll.GetChild(i));
            }
        }
    }
}
