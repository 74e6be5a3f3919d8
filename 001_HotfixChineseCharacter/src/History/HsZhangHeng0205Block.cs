/*
 * Runs one quiz block's right-answer animation. Each right answer flies a single item effect from
 * the answer widget to the current round's part, then reparents and tweens that part onto its
 * target while a trail effect follows it. Parts and targets are paired by child index from two
 * scene containers that FindGameObject reads. The base OnAnswerRight runs only at the end of this
 * tween chain, through CallBaseOnAnswerRight. On the last round the camera first moves to its end
 * point.
 */
using UnityEngine;
using App.Main;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine.UI;
using Babybus.Evo.ScriptEngine;


namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    ///0205ZhangHeng
    /// </summary>
    public class HsZhangHeng0205Block : HsGameBaseBlock
    {
        public const string NAME = "HsZhangHeng0205Block";

        private Camera _sceneCamera;

        private GameObject _dragEffect;

        private Transform _cameraEndPoint;

        private Transform[] _materialList;
        private Transform[] _materialTargetList;

        private Transform _itemEffectTran;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = "historystory.seg/effect/汉字魔法特效/汉字魔法特效.prefab";
            // Only one effect instance is loaded, so InitGameData can take index 0 and reuse that
            // instance every round.
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // Relies on base.InitGameData having filled _itemEffectTrans with _itemEffectNum
            // entries.
            _itemEffectTran = _itemEffectTrans[0];
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }


        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            // Round i uses child i of both containers, so they need matching child order and at
            // least RoundCount children each.
            var mat = _materialList[_currentRoundCount];
            var matTarget = _materialTargetList[_currentRoundCount];
            // The part's first child gets the scale and shake tweens, while the part itself gets
            // the rotation and movement.
            var tran = mat.GetChild(0);
            PlayItemColorEffectFlySound();
            _itemEffectTran.position = item.transform.position;
            // Turning the effect off and on again restarts it even if it is still active from the
            // previous round.
            _itemEffectTran.gameObject.SetActive(false);
            _itemEffectTran.gameObject.SetActive(true);
            // SetLink kills the tween if the effect object is destroyed. The same holds for the
            // part and camera tweens below.
            _itemEffectTran.DOMove(OnSetPos(tran.position, _sceneCamera), 0.8f).SetLink(_itemEffectTran.gameObject).OnComplete(() =>
            {
                // Setting Transform.parent keeps the world position, so the part does not jump
                // when it moves under the target's parent.
                mat.parent = matTarget.parent;
                _dragEffect.SetActive(false);
                _dragEffect.SetActive(true);
                _dragEffect.transform.position = tran.position;
                //物件旋转 杠杆大小 缩放物件
                mat.DORotateQuaternion(matTarget.rotation, 1.2f).SetLink(mat.gameObject);
                tran.DOScale(matTarget.localScale, 1.2f).SetLink(mat.gameObject);

                //物件抖动
                AddTimeOut(() => { tran.DOScale(0.15f, 0.07f).SetRelative().SetLoops(2, LoopType.Yoyo).SetLink(tran.gameObject); }, 1);
                //音效
                Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty0000017.ogg", Token);

                //移动物件
                mat.DOMove(_materialTargetList[_currentRoundCount].position, 1.2f).OnUpdate(() => 
                {
                    // The trail is placed on the child every frame so it follows the part along
                    // its move.
                    _dragEffect.transform.position = tran.position;
                }).SetLink(mat.gameObject).OnComplete(() =>
                {
                    // The counter advances only here, so every earlier callback in the chain still
                    // indexes this round's part and target.
                    _currentRoundCount++;
                    // If RoundCount is 3, the third completion brings the counter to 3. The camera
                    // then moves over 1 s after a 0.2 s delay before the base handler runs.
                    // Earlier rounds wait only 0.2 s.
                    if (_currentRoundCount >= RoundCount)
                    {

                        _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_sceneCamera.gameObject).SetDelay(0.2f).OnComplete(() =>
                        {
                            CallBaseOnAnswerRight(item);
                        });
                    }
                    else
                    {
                        AddTimeOut(() =>
                        {
                            CallBaseOnAnswerRight(item);
                        }, 0.2f);
                    }
                });
            });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = this.FindObjectInGame<Camera>("Camera");
            _dragEffect = FindObjectInGame("物件拖尾");
            _cameraEndPoint = this.FindObjectInGame<Transform>("CameraEndPoint");
            
            var all = this.FindObjectInGame<Transform>("新汉字-张衡互动-浑天仪");
            // Each array is sized to its container's child count and keeps the scene's child
            // order.
            _materialList = new Transform[all.childCount];
            for (int i = 0; i < all.childCount; i++)
            {
                _materialList[i] = all.GetChild(i);
            }

            var targetAll = this.FindObjectInGame<Transform>("浑天仪-完成");
            _materialTargetList = new Transform[targetAll.childCount];
            for (int i = 0; i < targetAll.childCount; i++)
            {
                _materialTargetList[i] = targetAll.GetChild(i);
            }
        }

        private void CallBaseOnAnswerRight(HsGameItemBaseWidget item)
        {
            // Lets the tween callbacks reach the base handler, since this class overrides
            // OnAnswerRight.
            base.OnAnswerRight(item);
        }
    }
}
