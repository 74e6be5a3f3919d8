/*
 * Runs a round-based scene in which each correct answer sends two magic effects to two peaks,
 * which then vanish under a transformation effect. InitGameData fills _mountList from the children
 * of 山峰 and passes it through OutOfOrder, and round N always uses entries 2N and 2N+1.
 * OnAnswerRight places the two transformation effects at those peaks before the flights and plays
 * them when the second flight lands. After the last round the camera moves and zooms to its final
 * framing before the base handling runs.
 */
namespace Hotfix.ChineseCharacter.History
{
    using System.Collections.Generic;
    using App.Main;
    using DG.Tweening;
    using UnityEngine;
    using Action = System.Action;
    using static Hotfix.Audio;

    /// <summary> 这个类是自动生成的，不建议去修改里面的任何方法(可以重写方法) </summary>
    public class HsHouYi0302Block : HsGameBaseBlock
    {
        private Transform _itemEffect1; //3D魔法特效
        private Transform _itemEffect2;
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 2;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffect1 = _itemEffectTrans[0];
            _itemEffect2 = _itemEffectTrans[1];
            foreach (Transform m in _mountParent)
            {
                _mountList.Add(m);
            }
            // From here the list order, not the hierarchy order, decides which peaks each round
            // removes.
            _mountList.OutOfOrder();
        }

        /// <summary>
        /// In the final round the camera tweens to this point and to orthographicSize _endSize,
        /// both over 1s.
        /// </summary>
        private readonly Vector3 _endPoint = new Vector3(0.4f, 1.23f, -16.17f); //镜头最终位置
        private readonly float _endSize = 1.2f; // 镜头最终大小
        private List<Transform> _mountList = new List<Transform>();

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            PlayItemEffectFlySound();
            _itemEffect1.position = item.transform.position;
            // Toggling the active state restarts each effect at the answer item's position.
            _itemEffect1.gameObject.SetActive(false);
            _itemEffect1.gameObject.SetActive(true);
            _itemEffect2.position = item.transform.position;
            _itemEffect2.gameObject.SetActive(false);
            _itemEffect2.gameObject.SetActive(true);
            var effectCenter1 = _mountList[_currentRoundCount * 2].Find("特效位置");
            // Each transformation effect takes the world pose of the peak's 特效位置 child, then goes
            // back under the game prefab root. That way it stays put when the peak's scale is
            // later set to zero.
            _disEffect1.transform.SetParent(effectCenter1);
            _disEffect1.transform.localPosition = Vector3.zero;
            _disEffect1.transform.localEulerAngles = Vector3.zero;
            _disEffect1.transform.localScale = Vector3.one;
            _disEffect1.transform.SetParent(_view.GamePrefab.transform);
            var effectCenter2 = _mountList[_currentRoundCount * 2 + 1].Find("特效位置");
            _disEffect2.transform.SetParent(effectCenter2);
            _disEffect2.transform.localPosition = Vector3.zero;
            _disEffect2.transform.localEulerAngles = Vector3.zero;
            _disEffect2.transform.localScale = Vector3.one;
            _disEffect2.transform.SetParent(_view.GamePrefab.transform);

            // Round N targets peaks 2N and 2N+1, so round 2 uses entries 4 and 5; the list
            // therefore needs at least 2*RoundCount children.
            var mountPos1 = OnSetPos(_mountList[_currentRoundCount * 2].position, _sceneCamera);
            _itemEffect1.DOMove(mountPos1, 1).SetLink(_itemEffect1.gameObject);
            var mountPos2 = OnSetPos(_mountList[_currentRoundCount * 2 + 1].position, _sceneCamera);
            _itemEffect2.DOMove(mountPos2, 1).SetLink(_itemEffect2.gameObject).OnComplete(() =>
            {
                // _currentRoundCount still holds round N here, because it is only incremented in
                // the timeout below.
                _mountList[_currentRoundCount * 2].localScale = Vector3.zero;
                _mountList[_currentRoundCount * 2 + 1].localScale = Vector3.zero;
                App.Main.EffectManager.PlayHolders(_disEffect1.name, _disEffect1);
                App.Main.EffectManager.PlayHolders(_disEffect2.name, _disEffect2);
                PlayChangeSmokeSound();
                AddTimeOut(() =>
                {
                    _currentRoundCount++;
                    if (_currentRoundCount >= RoundCount)
                    {
                        // Final round: the screen adapter is removed, then size and position tween
                        // together for 1s, and the base handling runs when the move completes.
                        RemoveCameraScreenAdapter(_sceneCamera);
                        DOTween.To(() => _sceneCamera.orthographicSize, x => _sceneCamera.orthographicSize = x, _endSize, 1);
                        _sceneCamera.transform.DOMove(_endPoint, 1).SetLink(_sceneCamera.gameObject).OnComplete(() =>
                        {
                            base.OnAnswerRight(item);
                        });
                    }
                    else
                    {
                        base.OnAnswerRight(item);
                    }
                }, 0.5f);
            });
        }

        #region 自动参数代码(不要修改它！！！)

        //File_Path:historystory.seg/prefab/game/HsHouYi_0302.prefab

        public const string NAME = "HsHouYi0302Block";

        // 自动生成的脚本不要给参数初始化值(在InitGameData方法中进行初始化)，不然可能会影响自动赋值
        private Transform _mountParent;
        private Camera _sceneCamera; //场景摄像机
        private GameObject _disEffect1;
        private GameObject _disEffect2;
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _mountParent = this.FindObjectInGame<Transform>("山峰");
            _sceneCamera = this.FindObjectInGame<Camera>("Camera");
            //转换特效
            _disEffect1 = FindObjectInGame("通用变身效果01_场景层");
            // The second effect is a clone under the same parent. Renaming it drops Unity's
            // (Clone) suffix, so PlayHolders receives the same name for both effects.
            _disEffect2 = GameObject.Instantiate(_disEffect1, _disEffect1.transform.parent);
            _disEffect2.name = "通用变身效果01_场景层";
        }
        #endregion
    }
}
