/*
 * Sets up a night version of the scene and, for each correct answer, flies a fireball effect from
 * the item to the next unlit fire and lights it. Load fetches a ground material and a fire prefab,
 * stopping if the block was destroyed during either await, and keeps the prefab's children hidden
 * in _fireEffectList. InitGameData swaps the ground material and turns on fog only if that
 * material loaded. The list works as a queue: each answer targets element 0, lights it, and
 * removes it a second later.
 */
using UnityEngine;
using DG.Tweening;
using Cysharp.Threading.Tasks;
using Cysharp.Threading.Tasks.CompilerServices;
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.History
{
    public class HsWeiQing0404Block : HsGameBaseBlock
    {
        private Material _groundNightMaterial;
        private Transform _itemEffectTran;
        private Vector3 _moveEnd;
        /// <summary>
        /// Queue of fire children still unlit; the front entry is the next target.
        /// </summary>
        private List<GameObject> _fireEffectList = new List<GameObject>();
        public const string NAME = nameof(HsWeiQing0404Block);
        private Camera _targetCamera;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = "historystory.seg/effect/火球弹道/火球弹道.prefab";
            _itemEffectNum = 1;
        }

        protected override async UniTask Load()
        {
            await base.Load().SuppressCancellationThrow();

            var matRes = await AppCore.Res.LoadAsync<Material>("hscharacterweiqing.seg/material/夜晚沙漠.mat", Token);
            if (Destroyed) return;
            if (null != matRes && null != matRes.Result)
            {
                _groundNightMaterial = matRes.Result;
            }

            var fireRes = await AppCore.Res.LoadAsync<GameObject>("hscharacterweiqing.seg/effect/火_卫青/火_卫青.prefab", Token);
            if (Destroyed) return;
            if (null != fireRes && null != fireRes.Result)
            {
                // Each child is stored and hidden, so fires show only when an answer lights them.
                var obj = Object.Instantiate(fireRes.Result, _view.GamePrefab.transform);
                for (int i = 0; i < obj.transform.childCount; i++)
                {
                    _fireEffectList.Add(obj.transform.GetChild(i).gameObject);
                    // Indexing by i relies on the list being empty before this loop.
                    _fireEffectList[i].SetActive(false);
                }
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffectTran = _itemEffectTrans[0];
            // A missing material skips the fog settings as well, not just the ground swap.
            if (null == _groundNightMaterial)
            {
                return;
            }
            Transform ground = _sceneObj.transform.Find("场景/地表02");
            if (ground != null)
            {
                var mat = ground.GetComponent<MeshRenderer>();
                mat.material = _groundNightMaterial;
            }
            RenderSettings.fog = true;
            RenderSettings.fogColor = new Color32(74, 82, 168, 255);
            RenderSettings.fogStartDistance = 10f;
            RenderSettings.fogEndDistance = 80f;
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            _itemEffectTran.gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            PlayMagicCircleItemEffectSound(MagicCircleType.火魔法阵);
            // Incremented before the tween, so the callback's check against 1 is true only for the
            // first correct answer.
            _currentRoundCount++;
            // Needs at least one unlit fire left in the queue.
            _moveEnd = OnSetPos(_fireEffectList[0].transform.position, _targetCamera);
            _itemEffectTran.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_moveEnd, 1f).SetLink(_itemEffectTran.gameObject).OnComplete(() =>
            {
                _fireEffectList[0].SetActive(true);
                if (_currentRoundCount == 1)
                {
                    //第一次滑动成功，播放音效
                    Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty0000019.ogg", Token, true);
                }
                AddTimeOut(() =>
                {
                    // The lit fire stays active after removal, and the next answer targets the
                    // following child.
                    _fireEffectList.RemoveAt(0);
                    _itemEffectTran.gameObject.SetActive(false);
                    base.OnAnswerRight(item);
                }, 1f);
            });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
        }
    }
}
