/*
 * Runs a stirring game in which each right answer flies a shared item effect from the item to a
 * fixed target in the vat. It then plays the stir effect, sound and animation and steps the water
 * colour one twelfth of the way toward _endColor. The colour eases over 3.2 s through a
 * MaterialPropertyBlock, and the base answer handling waits until that fade ends.
 */
using App.Main;
using DG.Tweening;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.History
{
    public class HsCaiLun0302Block : HsGameBaseBlock
    {
        public const string NAME = "HsCaiLun0302Block";
        private Camera _sceneCamera;
        private MeshRenderer _waterMeshRender;
        private Animator _targetAnima;
        private Transform _target;
        private GameObject _effect;
        private Color _oriColor = new Color32(227, 255, 253, 255);
        private readonly Color _endColor = new Color32(255, 223, 30, 255);
        private Color _currentColor;
        private float _deltaR;
        private float _deltaG;
        private float _deltaB;
        private Transform _itemEffectTran;
        private MaterialPropertyBlock _materialBlock;
        private Vector3 _targetPos;

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _waterMeshRender = FindObjectInGame<MeshRenderer>("道具/汉字@缸_互动_搅拌/水");
            _effect = FindObjectInGame("道具/汉字@缸_互动_搅拌/搅拌特效");
            _targetAnima = FindObjectInGame<Animator>("道具/汉字@缸_互动_搅拌");
            _target = FindObjectInGame<Transform>("道具/Target");
        }

        protected override void InitData()
        {
            base.InitData();
            // _itemEffectNum is set to one here, and InitGameData reads only _itemEffectTrans[0].
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffectTran = _itemEffectTrans[0];
            // Each right answer adds one twelfth of the gap, so twelve answers land exactly on
            // _endColor. Channels are 0–1 floats: deltaR = 28/255/12 ≈ 0.0092, deltaG = −32/255/12
            // ≈ −0.0105, deltaB = −223/255/12 ≈ −0.0729.
            _deltaR = (_endColor.r - _oriColor.r) / 12;
            _deltaG = (_endColor.g - _oriColor.g) / 12;
            _deltaB = (_endColor.b - _oriColor.b) / 12;
            _currentColor = _oriColor;
            _materialBlock = new MaterialPropertyBlock();
            // Setting the colour through a property block applies it to this renderer only,
            // without changing the shared material asset.
            _materialBlock.SetColor("_Color", _currentColor);
            _waterMeshRender.SetPropertyBlock(_materialBlock);
        }

        protected override void OnFirstInitItem()
        {
            base.OnFirstInitItem();
            // The flight target is fixed once, from _target's position converted with OnSetPos and
            // _sceneCamera.
            _targetPos = OnSetPos(_target.position, _sceneCamera);
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            PlayItemEffectFlySound();
            _itemEffectTran.position = item.transform.position;
            // Switching the object off and then on gives the reused effect a fresh enable on each
            // answer, even if it was still active.
            _itemEffectTran.gameObject.SetActive(false);
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_targetPos, 1f).SetLink(_itemEffectTran.gameObject)
                .OnComplete(() =>
                {
                    EffectManager.PlayHolders(_effect.name, _effect);
                    Audio.Sound.PlayAsync("hscharactercailun.seg/audio/sound/cl0302001.ogg", Token, false);
                    _targetAnima.SetTrigger("搅拌");
                    // _oriColor acts as the running target: it moves one step per answer, and the
                    // tween eases _currentColor toward it from wherever it currently is.
                    _oriColor += new Color(_deltaR, _deltaG, _deltaB, 0);
                    DOTween.To(() => _currentColor, x => _currentColor = x, _oriColor, 3.2f)
                        .SetLink(_view.GamePrefab).OnUpdate(() =>
                        {
                            // _currentColor is only a field, so each update must push it into the
                            // block and reapply the block for the water to change.
                            _materialBlock.SetColor("_Color", _currentColor);
                            _waterMeshRender.SetPropertyBlock(_materialBlock);
                        }).OnComplete(() => { base.OnAnswerRight(item); });
                });
        }
    }
}
