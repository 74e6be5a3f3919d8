/*
 * Each correct answer puts one boat part in place. Parts under "小船零件" are paired by child index
 * with targets under "小船". A magic effect flies from the item to the part's screen position. The
 * part then rotates, scales and moves onto its target over 1.2s while a trail effect follows it.
 * Round k uses _tools[k-1]. On the final round the camera pulls back before the base OnAnswerRight
 * runs.
 */
using UnityEngine;
using App.Main;
using DG.Tweening;
using TMPro;
using static Hotfix.Audio;

namespace Hotfix.ChineseCharacter.History
{
    public class HsDuFu0305Block : HsGameBaseBlock
    {
        public const string NAME = "HsDuFu0305Block";

        /// <summary>场景下物体</summary>
        #region 
        private Camera _targetCamera;//摄像机
        private Transform _cameraEndPoint;
        private struct Tool
        {
            public Transform wrongTran;
            public Transform rightTran;
        }
        private GameObject _dragEffect;
        private Tool[] _tools;
        private Transform _itemEffectTran;
        #endregion
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = this.FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = this.FindObjectInGame<Transform>("CameraEndPoint");
            _dragEffect = FindObjectInGame("拖尾特效");
            Transform parent = this.FindObjectInGame<Transform>("小船零件");
            GameObject[] wrongObjects = new GameObject[parent.childCount];
            GameObject[] rightObjects;
            for (int i = 0; i < parent.childCount; i++)
            {
                wrongObjects[i] = parent.GetChild(i).gameObject;
            }
            parent = this.FindObjectInGame<Transform>("小船");
            rightObjects = new GameObject[parent.childCount];
            for (int i = 0; i < parent.childCount; i++)
            {
                rightObjects[i] = parent.GetChild(i).gameObject;
            }
            // Sized by the number of parts, so "小船" needs at least as many children as "小船零件", or
            // the pairing loop goes out of range.
            _tools = new Tool[wrongObjects.Length];
            for (int i = 0; i < _tools.Length; i++)
            {
                _tools[i] = default(Tool);
                _tools[i].wrongTran = wrongObjects[i].transform;
                _tools[i].rightTran = rightObjects[i].transform;
            }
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

            LoadDragEffect();
        }
        /// <summary>
        /// Loads the trail prefab and puts one instance under _dragEffect. The Destroyed check
        /// after the await stops work on a block torn down during the load. If the load fails or
        /// the child "Eff_baokai" is missing, nothing more is done.
        /// </summary>
        private async void LoadDragEffect()
        {
            var res = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/effect/物件拖尾/物件拖尾.prefab", Token, XPI.Res.ReleasePolicy.Never);
            if (Destroyed) return;
            if (res != null && res.Result != null)
            {
                Transform burstEffect = UnityEngine.Object.Instantiate(res.Result, _dragEffect.transform).transform.Find("Eff_baokai");
                if (burstEffect != null)
                {
                    burstEffect.localPosition = Vector3.zero;
                    burstEffect.localEulerAngles = new Vector3(0, 180, 0);
                    burstEffect.localScale = Vector3.one * 2.2f;
                }
            }
        }
        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // Both the trail and the magic effect are hidden when the right-answer sound plays.
            _dragEffect.gameObject.SetActive(false);
            _itemEffectTran.gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            // Increment first, then index count-1, so the first answer uses _tools[0]. _tools
            // needs at least RoundCount entries.
            _currentRoundCount++;
            PutTogether(_tools[_currentRoundCount - 1], item);
        }
        private Vector3 _newPos;
        private void PutTogether(Tool tool, HsGameItemBaseWidget item)
        {
            // The part's world position is mapped through OnSetPos so the magic effect flies to
            // where the part appears on screen.
            _newPos = OnSetPos(tool.wrongTran.position, _targetCamera);
            PlayItemColorEffectFlySound();
            _itemEffectTran.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_newPos, 0.8f).SetLink(_itemEffectTran.gameObject).OnComplete(() => {

                _dragEffect.gameObject.SetActive(true);
                _dragEffect.transform.position = tool.wrongTran.position;
                // Rotation goes to the target's world rotation, but scale goes to its local scale.
                tool.wrongTran.DORotateQuaternion(tool.rightTran.rotation, 1.2f).SetLink(tool.wrongTran.gameObject);//拖拽物件
                tool.wrongTran.DOScale(tool.rightTran.localScale, 1.2f).SetLink(tool.wrongTran.gameObject);
                AddTimeOut(() =>
                {
                    // At 1s the part moves to layer 8 and pulses to 1.2 and back over two 0.07s
                    // yoyo loops.
                    tool.wrongTran.gameObject.SetLayer(8, true);
                    tool.wrongTran.DOScale(1.2f, 0.07f).SetLoops(2, LoopType.Yoyo).SetLink(tool.wrongTran.gameObject);
                }, 1);

                // During the first second of the move, the part is on layer 2, Unity's built-in
                // Ignore Raycast layer.
                tool.wrongTran.gameObject.SetLayer(2, true);
                //播放物件拖拽音效
                Sound.PlayAsync("historystory.seg/audio/sound/hdty0000017.ogg", Token);
                _dragEffect.transform.DOMove(tool.rightTran.position, 1.2f).SetLink(_dragEffect.gameObject);
                // The round finishes only after the part reaches its target.
                tool.wrongTran.DOMove(tool.rightTran.position, 1.2f).SetLink(tool.wrongTran.gameObject).OnComplete(() =>
                {
                    //答对了
                    if (_currentRoundCount >= RoundCount)
                    {
                        //相机往后移动
                        _targetCamera.transform.DOMove(_cameraEndPoint.position, 1).SetDelay(2).SetLink(_targetCamera.gameObject);
                        AddTimeOut(() =>
                        {
                            base.OnAnswerRight(item);
                        }, 3.5f);
                    }
                    else
                    {
                        AddTimeOut(() =>
                        {
                            base.OnAnswerRight(item);
                        }, 0.5f);
                    }
                });
            });
        }

    }
}
