/*
 * Runs a ship-repair round game. Each right answer sends an effect from the clicked item to a
 * misplaced part, then tweens that part into the pose of its matching ship slot. Parts and slots
 * are paired by child index in FindGameObject, and _currentRoundCount picks the pair, so answers
 * repair the parts in child order. After the last repair the camera moves to an end point before
 * the base answer handling runs.
 */
using System.Collections;
using App.Main;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using Random = System.Random;

namespace Hotfix.ChineseCharacter.History
{
    public class HsZuChongZhi0303Block : HsGameBaseBlock
    {
        public const string NAME = "HsZuChongZhi0303Block";
        private Camera _targetCamera;//场景
        private Transform _cameraEndPoint;
        private Transform _itemEffectTran;//传送物体
        private GameObject _dragEffect;
        private Vector3 _newPos;
        private Tool[] _tools;
        /// <summary>
        /// Pairs the part that moves (wrongTran) with the transform whose rotation, scale and
        /// position it takes on (rightTran).
        /// </summary>
        struct Tool
        {
            public Transform wrongTran;
            public Transform rightTran;
        }

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = "historystory.seg/effect/汉字魔法特效/汉字魔法特效.prefab";
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffectTran = _itemEffectTrans[0];
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            _dragEffect.gameObject.SetActive(false);
            _itemEffectTran.gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            PlayItemColorEffectFlySound();
            // The count is raised before the coroutine starts, so round 1 uses _tools[0];
            // RoundCount must not exceed the number of tools.
            _currentRoundCount++;
            AddCoroutine(ItemEffectFly(_tools[_currentRoundCount - 1], item));
        }

        IEnumerator ItemEffectFly(Tool tool, HsGameItemBaseWidget item)
        {
            // The effect's target is the part's position converted by OnSetPos with the scene
            // camera.
            _newPos = OnSetPos(tool.wrongTran.position, _targetCamera);
            _itemEffectTran.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_newPos, 1f).SetLink(_itemEffectTran.gameObject);
            yield return Coro.Wait(1f);
            _dragEffect.gameObject.SetActive(true);
            _dragEffect.transform.position = tool.wrongTran.position;

            Sound.PlayAsync("historystory.seg/audio/sound/hdty0000017.ogg", Token);
            tool.wrongTran.DORotateQuaternion(tool.rightTran.rotation, 1.2f).SetLink(tool.wrongTran.gameObject);
            tool.wrongTran.DOScale(tool.rightTran.localScale, 1.2f).SetLink(tool.wrongTran.gameObject);
            // The part sits on the Water layer while moving and goes back to Default after 1 s,
            // before the 1.2 s tweens end.
            tool.wrongTran.gameObject.SetLayer(LayerMask.NameToLayer("Water"));
            tool.wrongTran.DOMove(tool.rightTran.position, 1.2f).SetLink(tool.wrongTran.gameObject);
            // The trail effect follows the part to the slot over the same 1.2 s.
            _dragEffect.transform.DOMove(tool.rightTran.position, 1.2f).SetLink(_dragEffect);
            yield return Coro.Wait(1f);
            tool.wrongTran.gameObject.SetLayer(ChineseCharacterLayerType.Default);
            // A short yoyo pulse to scale 1.2 and back, two 0.07 s loops.
            tool.wrongTran.DOScale(1.2f, 0.07f).SetLoops(2, LoopType.Yoyo).SetLink(tool.wrongTran.gameObject);
            yield return Coro.Wait(0.4f);
            // On the last round the camera moves for 1 s, and the coroutine waits 1.5 s before the
            // base call.
            if (_currentRoundCount >= RoundCount)
            {
                _targetCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_targetCamera.gameObject);
                yield return Coro.Wait(1.5f);
                base.OnAnswerRight(item);
            }
            else
            {
                base.OnAnswerRight(item);
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            _dragEffect = FindObjectInGame("拖尾特效");
            var ships = FindObjectInGame<Transform>("战船");
            var wrongs = FindObjectInGame<Transform>("战船零件");
            // Sized by the ship children, so the part parent needs at least as many children,
            // matched to them by index.
            _tools = new Tool[ships.childCount];
            for (int i = 0; i < ships.childCount; i++)
            {
                _tools[i] = new Tool();
                _tools[i].rightTran = ships.GetChild(i);
                _tools[i].wrongTran = wrongs.GetChild(i);
            }
        }
    }
}
