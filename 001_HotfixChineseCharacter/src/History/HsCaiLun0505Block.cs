/*
 * Handles right answers by flying a single item effect from the chosen item to the screen position
 * of the current table slot, then swapping that slot's marker for its table object. On the last
 * round the scene camera moves to an end point; on other rounds the round advances, the main
 * camera turns toward the next slot, and the table from two rounds back is reverted.
 * _currentRoundCount is both the round counter and the slot index, and it is advanced only here.
 * The 12 slots alias the six scene tables, so rounds 7–12 reuse tables 1–6.
 */
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.History;
using U = UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsCaiLun0505Block : HsGameBaseBlock
    {
        public const string NAME = "HsCaiLun0505Block";
        private U::Transform _mainCamera;
        private U::Camera _sceneCamera;
        private U::Transform _cameraEndPoint;
        private U::Transform[] _tablePos;
        private U::GameObject[] _table;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = "hscharactercailun.seg/effect/整理的魔法特效/整理的魔法特效.prefab";
            // One effect instance is used, so _itemEffectTrans[0] is the only one this block
            // touches.
            _itemEffectNum = 1;
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            PlayItemColorEffectFlySound();
            // The target is taken from the current round's slot before the tween starts, with
            // OnSetPos working from the scene camera.
            var tablePos = OnSetPos(_tablePos[_currentRoundCount].position, _sceneCamera);
            _itemEffectTrans[0].position = item.transform.position;
            _itemEffectTrans[0].gameObject.SetActive(false);
            // Deactivating and then reactivating the effect restarts it on each answer.
            _itemEffectTrans[0].gameObject.SetActive(true);
            _itemEffectTrans[0].DOMove(tablePos, 1).SetLink(_itemEffectTrans[0].gameObject).OnComplete(() =>
            {
                ChangeHide(_currentRoundCount, true);
                // The round index is zero-based, so with RoundCount 6 the last answer arrives
                // while the index is 5.
                if (_currentRoundCount == RoundCount - 1)
                {
                    _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_sceneCamera.gameObject).SetDelay(1f).OnComplete(() =>
                    {
                        // 处理正确后续
                        base.OnAnswerRight(item);
                    });
                }
                else
                {
                    // The index is advanced before DOLookAt, so the camera aims at the next slot
                    // rather than the one just filled.
                    _currentRoundCount++;
                    _mainCamera.DOLookAt(_tablePos[_currentRoundCount].position, 1.5f).SetLink(_mainCamera.gameObject).SetDelay(1f).OnComplete(() =>
                    {
                        // 处理正确后续
                        base.OnAnswerRight(item);
                        // After the increment, an index of 2 or more reverts slot index−2; for
                        // example, when the index becomes 2, slot 0 gets its marker back and its
                        // table hidden, which leaves the aliased slot 6 ready for reuse.
                        if (_currentRoundCount != 1)
                        {
                            ChangeHide(_currentRoundCount - 2, false);
                        }
                    });
                }
            });
        }

        /// <summary>
        /// isOpen true shows the table and hides the marker, and false does the reverse; every call
        /// also plays the sound.
        /// </summary>
        private void ChangeHide(int index, bool isOpen)
        {
            Audio.Sound.PlayAsync("hscharactercailun.seg/audio/sound/cl0505001.ogg", Token);
            _tablePos[index].gameObject.SetActive(!isOpen);
            _table[index].SetActive(isOpen);
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _mainCamera = FindObjectInGame<U::Transform>("移动相机");
            _sceneCamera = FindObjectInGame<U::Camera>("移动相机/Camera");
            _cameraEndPoint = FindObjectInGame<U::Transform>("移动相机/CameraEndPoint");
            _table = new U::GameObject[12];
            _tablePos = new U::Transform[12];
            // Six lookups fill indices 0–5, and each one is mirrored into index i+6.
            for (int i = 0; i < 6; i++)
            {
                _tablePos[i] = FindObjectInGame<U::Transform>($"桌子{i + 1}/餐桌1");
                _tablePos[i + 6] = _tablePos[i];
                _table[i] = FindObjectInGame($"桌子{i + 1}/餐桌2");
                _table[i + 6] = _table[i];
            }
        }
    }
}
