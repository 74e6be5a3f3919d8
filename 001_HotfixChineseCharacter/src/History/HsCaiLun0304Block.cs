/*
 * Runs a round-based scene in which each right answer sends a fire effect from the item to a fixed
 * point, then animates a board material's "_length" value. InitData asks for one item effect, and
 * InitGameData uses that single instance in every round. Between rounds MoveCardboard slides the
 * board's parent out and back. The final round hands the item straight to the base class.
 */
namespace Hotfix.ChineseCharacter.History
{
    using DG.Tweening;
    using UnityEngine;

    public class HsCaiLun0304Block : HsGameBaseBlock
    {
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = "historystory.seg/effect/火球弹道/火球弹道.prefab";
            _itemEffectNum = 1;
        }
        protected override void InitGameData()
        {
            base.InitGameData();
            // _fixedPos comes from the fire's world position and the scene camera and stays fixed
            // for the whole scene.
            _itemEffectTran = _itemEffectTrans[0];
            _fixedPos = OnSetPos(_fire.transform.position, _sceneCamera);
            _mat = _cardboard.GetComponent<Renderer>().material;
            
            _mat.SetFloat("_length", 0);
        }
        
        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            PlayMagicCircleItemEffectSound(MagicCircleType.火魔法阵);
            _itemEffectTran.position = item.transform.position;
            // Turning the effect off and then on re-runs its enable-time behaviour, so it starts
            // again from the item's position.
            _itemEffectTran.gameObject.SetActive(false);
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_fixedPos, 1).SetLink(_itemEffectTran.gameObject).OnComplete(() =>
            {
                _currentRoundCount++;
                App.Main.EffectManager.PlayHolders(_fire.name, _fire);
                Audio.Sound.PlayAsync("hscharactercailun.seg/audio/sound/cl0304002.ogg", Token);
                // The value tweens from 0 to 1.5 over 1.5 seconds. It is then set to 50, held
                // while the board moves out, and later set to -50 and then 0.
                DOTween.To(() => 0, x => _mat.SetFloat("_length", x), 1.5f, 1.5f).SetLink(_cardboard.gameObject).OnComplete(() =>
                {
                    _mat.SetFloat("_length", 50);
                    if (_currentRoundCount == RoundCount)
                    {
                        base.OnAnswerRight(item);
                    }
                    else
                    {
                        MoveCardboard(item);
                    }
                });
            });
        }

        private void MoveCardboard(HsGameItemBaseWidget item)
        {
            // The lift and the slide run together. The slide waits 0.5 seconds, until the lift is
            // done.
            _cardboard.parent.DOMoveY(0.1f, 0.5f).SetRelative().SetLink(_cardboard.parent.gameObject)
                .OnComplete(() =>
                {
                    Audio.Sound.PlayAsync("hscharactercailun.seg/audio/sound/cl0304001.ogg", Token);
                });
            _cardboard.parent.DOMoveZ(-10, 1).SetRelative().SetLink(_cardboard.parent.gameObject)
                .SetDelay(0.5f)
                .OnComplete(() =>
                {
                    App.Main.EffectManager.StopHolders(_fire.name, _fire);
                    _mat.SetFloat("_length", -50);
                    // Worked z path with start Z: the first slide gives Z-10, this jump gives
                    // Z+10, and the next slide returns to Z. The delayed y move of -0.1 undoes the
                    // first lift, so the board ends where it started.
                    _cardboard.parent.position += Vector3.forward * 20;
                    _cardboard.parent.DOMoveZ(-10, 1).SetRelative().SetLink(_cardboard.parent.gameObject);
                    _cardboard.parent.DOMoveY(-0.1f, .5f).SetRelative().SetLink(_cardboard.parent.gameObject)
                        .SetDelay(1).OnComplete(() =>
                        {
                            _mat.SetFloat("_length", 0);
                            base.OnAnswerRight(item);
                        });
                });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cardboard = FindObjectInGame<Transform>("新汉字-蔡伦关卡-晒纸板湿/新汉字-蔡伦关卡-晒纸板干0-1.5");
            _fire = FindObjectInGame("新汉字-伯乐关卡1-篝火/火焰特效");
        }

        public const string NAME = "HsCaiLun0304Block";
        private Camera _sceneCamera;
        private Transform _cardboard;
        private GameObject _fire;
        private Transform _itemEffectTran;
        private Material _mat;
        private Vector3 _fixedPos;
    }
}
