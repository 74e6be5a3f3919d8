/*
 * Quiz block that builds a printing board: each correct answer hides the answered item's block,
 * starts that round's board part at the block's on-screen position, and flies it along a curve to
 * the part's original spot. The block prefab loads before base loading so AddItemWidget can attach
 * a copy to each item. After landing, a placement effect plays. One second later the round counter
 * advances, the item blocks take the next part's material, and base.OnAnswerRight runs. _parts is
 * indexed by round, so the board needs at least RoundCount children.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

namespace Hotfix.ChineseCharacter.History
{
    public class HsBiSheng0405Block : HsGameBaseBlock
    {
        private GameObject _itemPre;

        public const string NAME = "HsBiSheng0405Block";
        private readonly float _dep = 10f;
        private readonly float _high = 1f;
        private readonly float _scale = 0.8f;
        private Camera _sceneCamera;
        private Vector3[] _paths = new Vector3[2];
        private List<Transform> _parts = new List<Transform>();
        private Transform _effect;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
           
        }

        protected override async UniTask Load()
        {
            var res = await AppCore.Res.LoadAsync<GameObject>("hscharacterbisheng.seg/prefab/item/字块.prefab", Token);
            // Returns before base loading if the block was destroyed during the await.
            if (Destroyed) return;
            if (res != null && res.Result != null)
            {
                _itemPre = res.Result;
            }

            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsBiSheng0405ItemWidget>(tran);
            // If the prefab did not load, the widget is added without an effect and Effect stays
            // unset.
            if (_itemPre != null)
            {
                var child = Object.Instantiate(_itemPre, tran);
                ((HsBiSheng0405ItemWidget)Items[index]).SetItem(child.transform);
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            foreach (Transform part in FindObjectInGame<Transform>("新汉字-毕昇关卡-印刷板"))
            {
                _parts.Add(part);
            }
            _effect = FindObjectInGame<Transform>("放置特效01");
        }
        
        /// <summary>
        /// Writes into the shared _paths array, which the caller then reads directly. The first
        /// point lies 80% of the way from start to end, raised by _high; the second is the end. For
        /// example, start (0,0,0) and end (5,0,0) give (4,1,0) then (5,0,0).
        /// </summary>
        private Vector3[] GetPath(Vector3 starPos, Transform endPos)
        {
            Vector3 dTarget = (endPos.position - starPos) * _scale + starPos;
            _paths[0] = dTarget + Vector3.up * _high;
            _paths[1] = endPos.position;
            return _paths;
        }
        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            HsBiSheng0405ItemWidget item = (HsBiSheng0405ItemWidget)itemBase;
            // Maps the item's block from UI camera space to a world point in front of the scene
            // camera. The depth is the camera's z plus _dep.
            var screen = AppCore.UI.UICamera.WorldToScreenPoint(item.Effect.position);
            screen.z = _sceneCamera.transform.position.z + _dep;
            var pos = _sceneCamera.ScreenToWorldPoint(screen);
            item.Effect.localScale = Vector3.zero;
            // This has to come before the part is moved, because the path's end is read from the
            // part's current position.
            GetPath(pos, _parts[_currentRoundCount]);
            _parts[_currentRoundCount].position = pos;
            _parts[_currentRoundCount].gameObject.SetActive(true);
            _parts[_currentRoundCount].DOPath(_paths, 1, PathType.CatmullRom
                , PathMode.Full3D ).SetLink(_parts[_currentRoundCount].gameObject)
                .OnComplete(() =>
                {
                    Audio.Sound.PlayAsync("hscharacterbisheng.seg/audio/sound/bs0405001.ogg", Token, false);
                    _effect.position = _parts[_currentRoundCount].position;
                    App.Main.EffectManager.PlayHolders(_effect.name, _effect.gameObject);
                    AddTimeOut(() =>
                    {
                        _currentRoundCount++;
                        if (_currentRoundCount != RoundCount)
                        {
                            for (int i = 0; i < Items.Length; i++)
                            {
                                ((HsBiSheng0405ItemWidget)Items[i]).Effect.GetChild(0).GetComponent<MeshRenderer>()
                                    .material = _parts[_currentRoundCount].GetChild(0).GetComponent<MeshRenderer>().material;
                            }
                        }
                        base.OnAnswerRight(item);
                    }, 1f);
                });
        }
    }
}
