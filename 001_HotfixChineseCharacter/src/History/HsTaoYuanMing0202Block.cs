/*
 * Runs a mini-game round in which each correct answer hides the chosen item, flies a shared effect
 * to a chrysanthemum in the scene, moves the drag effect onto it, and sends the flower along a
 * curved path into a bag driven by animator triggers. _currentRoundCount selects which of the
 * twelve found flowers is used, and it advances only when a flower finishes its path. After the
 * final round the bag tweens to a display point and shakes before the base answer handler runs.
 * FindGameObject locates the scene objects, and InitGameData then takes the effect transform and
 * starts loading the bag controller.
 */
using System.Collections.Generic;
using DG.Tweening;
using Hotfix.ChineseCharacter.History;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsTaoYuanMing0202Block : HsGameBaseBlock
    {
        public const string NAME = "HsTaoYuanMing0202Block";

        /// <summary>
        /// _scale places the middle control point 75% of the way from the flower to the bag; the
        /// two offsets then lift it along the end point's up and forward axes.
        /// </summary>
        private readonly float _scale = 0.75f;
        private readonly float _offestY = 2f;
        private readonly float _offestZ = 0.8f;
        private Transform _itemEffectTran;
        private Transform _showPoint;
        private Transform _dragEffect;
        private Camera _sceneCamera;
        private Animator _bagAnim;
        private Transform _endPoint;
        private Transform[] _chrysanthemumList;
        /// <summary>
        /// Shared three-point buffer that GetPath overwrites on every answer, so a path tween reads
        /// whatever GetPath wrote last.
        /// </summary>
        private Vector3[] _paths = new Vector3[3];

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffectTran = _itemEffectTrans[0];

            LoadBag();
        }

        private async void LoadBag()
        {
            var res = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包.controller", Token);
            // The block may be destroyed during the await, so nothing is assigned after that; a
            // null result leaves the bag's current controller in place.
            if (Destroyed)
                return;
            if (res != null)
            {
                var overrideController = new AnimatorOverrideController(res.Result);
                _bagAnim.runtimeAnimatorController = overrideController;
            }
        }

        protected override void InitItems(List<string> words)
        {
            // These parent positions are set before base.InitItems runs, and at least four items
            // must exist.
            Items[0].transform.parent.localPosition = new Vector3(-560f, 0f, 0f);
            Items[1].transform.parent.localPosition = new Vector3(-275f, 0f, 0f);
            Items[2].transform.parent.localPosition = new Vector3(5f, 0f, 0f);
            Items[3].transform.parent.localPosition = new Vector3(290f, 0f, 0f);

            base.InitItems(words);
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _showPoint = FindObjectInGame<Transform>("Camera/背包显示点 (3)");
            _dragEffect = FindObjectInGame<Transform>("摘菊花特效");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _bagAnim = FindObjectInGame<Animator>("Camera/汉字@背包_剧情_NOani_0");
            _endPoint = FindObjectInGame<Transform>("Camera/汉字@背包_剧情_NOani_0/EndPoint");
            _chrysanthemumList = new Transform[12];
            // Scene folders are numbered 1 to 12, so list index i belongs to round i and no more
            // than twelve rounds can map to a flower.
            for (int i = 0; i < 12; i++)
                _chrysanthemumList[i] = FindObjectInGame<Transform>(string.Format("新汉字-土地/{0}/菊花/新汉字-陶渊明关卡-菊花01", i + 1));
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            _bagAnim.SetTrigger("Open");
            PlayOpenBagSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            Transform chrysanthemum = _chrysanthemumList[_currentRoundCount];
            Vector3 pos = OnSetPos(chrysanthemum.position, _sceneCamera);
            PlayItemEffectFlySound();
            _itemEffectTran.position = item.transform.position;
            // Deactivating and then reactivating the effect restarts it from the item's position
            // on every answer.
            _itemEffectTran.gameObject.SetActive(false);
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(pos, 1f).SetLink(_itemEffectTran.gameObject).OnComplete(() =>
            {
                App.Main.EffectManager.HideHolders(_dragEffect.name, _dragEffect.gameObject);
                // Passing false keeps the local transform, so the effect lands at the flower's
                // local origin instead of keeping its old world position.
                _dragEffect.SetParent(chrysanthemum, false);
                App.Main.EffectManager.PlayHolders(_dragEffect.name, _dragEffect.gameObject);
                AddTimeOut(() =>
                {
                    _bagAnim.SetTrigger("Put");
                }, 1f);
                Audio.Sound.PlayAsync("hscharactertaoyuanming.seg/audio/sound/tym0202001.ogg", Token, false);
                // Runs in parallel with the path: the shrink starts at 0.4s and ends at 1.2s, the
                // same moment the path ends, and the scale is then zeroed to hide the flower.
                chrysanthemum.DOScale(0.3f, 0.8f).SetDelay(0.4f).SetLink(chrysanthemum.gameObject).OnComplete(() =>
                {
                    chrysanthemum.localScale = Vector3.zero;
                });
                GetPath(chrysanthemum.position, _endPoint.position);
                chrysanthemum.DOPath(_paths, 1.2f, PathType.CatmullRom).SetLink(chrysanthemum.gameObject).OnComplete(() =>
                {
                    _currentRoundCount++;
                    // Only the last round moves the bag to _showPoint after 0.8s; rotation copies
                    // world Euler angles, while scale copies the point's local scale.
                    if (_currentRoundCount == RoundCount)
                    {
                        _bagAnim.transform.DOScale(_showPoint.localScale, 1).SetDelay(0.8f).SetLink(_bagAnim.gameObject);
                        _bagAnim.transform.DORotate(_showPoint.eulerAngles, 1)
                            .SetDelay(0.8f).SetLink(_bagAnim.gameObject);
                        _bagAnim.transform.DOMove(_showPoint.position, 1)
                            .SetDelay(0.8f).SetLink(_bagAnim.gameObject).OnComplete(() =>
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
                });
            });
        }

        Vector3[] GetPath(Vector3 starPos, Vector3 endPos)
        {
            // Example: start (0,0,0) and end (4,0,0) give a middle of (3,0,0), which is then
            // raised 2 units along the end point's up axis and 0.8 along its forward axis.
            Vector3 middle = (endPos - starPos) * _scale + starPos;
            _paths[0] = starPos;
            _paths[1] = middle + _endPoint.up * _offestY + _endPoint.forward * _offestZ;
            _paths[2] = endPos;
            return _paths;
        }
    }
}
