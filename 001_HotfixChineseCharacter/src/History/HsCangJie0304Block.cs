/*
 * Runs a round-based level where a correct pick sends the shared item effect from the chosen
 * option to a point on a wooden board, where the current animal's footprint is swapped for its
 * animation. Rounds cycle through four animals by round count modulo 4, so after the fourth round
 * the first animal is reused. Between rounds the board slides out right, is reset with the next
 * animal's footprint showing, and slides back in from the left before the base class handles the
 * right answer. FindGameObject supplies the scene objects used by InitGameData and OnAnswerRight.
 */
using static Hotfix.Audio;
using XPI;
using UnityEngine;
using App.Main;
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.History
{
    public class HsCangJie0304Block : HsGameBaseBlock
    {
        public new const string NAME = "HsCangJie0304Block";
        
        //主摄像机
        private Camera _sceneCamera;
        //牌子模型
        private Transform _board;
        //放置脚印图片位置
        private Transform _targetPos;
        //脚印图片基点位置
        private Vector3 _endPos;
        //特效父类
        private Transform _itemEffect;
        //脚印Tran集合
        private GameObject[] _footTrans;
        //脚印动画集合
        private GameObject[] _footAnis;
        //脚印下标
        private int _footIndex;
        //变身物体
        private GameObject _changeEffect;


        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            // Only one effect instance is requested, so InitGameData takes index 0 and every round
            // reuses it.
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffect = _itemEffectTrans[0];
            _endPos = OnSetPos(_targetPos.position, _sceneCamera);
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            _itemEffect.position = item.transform.position;
            // Turning the effect off and back on re-enables it at the item's position so it starts
            // over each round.
            _itemEffect.gameObject.SetActive(false);
            _itemEffect.gameObject.SetActive(true);
            _itemEffect.DOMove(_endPos, 1f).SetLink(_itemEffect.gameObject).OnComplete(() =>
            {
                Sound.PlayAsync("hscharactercangjie.seg/audio/sound/cjhd0304001.ogg", Token);
                App.Main.EffectManager.PlayHolders(_changeEffect.name,_changeEffect);
                // The index is taken before the increment: round count 0 gives index 0, the
                // chicken, and count 5 gives 1, the dog.
                _footIndex = _currentRoundCount % 4;
                _currentRoundCount += 1;
                _footTrans[_footIndex].SetActive(false);
                _footAnis[_footIndex].SetActive(true);
                var posX = _board.localPosition.x;
                // Exact equality with RoundCount, checked after the increment, ends the level with
                // the board left in place and the animation showing.
                if (_currentRoundCount == RoundCount)
                {
                    base.OnAnswerRight(item);
                    return;
                }

                // After a 1s delay the board slides to x = 7 over 0.7s, then jumps to x = -7 and
                // returns to posX over 0.7s.
                _board.DOLocalMoveX(7, 0.7f).SetDelay(1).SetLink(_board.gameObject).OnComplete(() =>
                {
                    _footTrans[_footIndex].SetActive(false);
                    _footAnis[_footIndex].SetActive(false);
                    // Recomputed from the incremented count, so the next animal's static footprint
                    // is shown while the board is off screen.
                    _footIndex = _currentRoundCount % 4;
                    _footTrans[_footIndex].SetActive(true);
                    _footAnis[_footIndex].SetActive(false);
                    _board.localPosition = new Vector3(-7, _board.localPosition.y, _board.localPosition.z);
                    _board.DOLocalMoveX(posX, 0.7f).SetLink(_board.gameObject).OnComplete(() =>
                    {
                        base.OnAnswerRight(item);
                    });
                });
            });
        }
        
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _board = FindObjectInGame<Transform>("新汉字-仓颉关卡-木牌");
            _targetPos = FindObjectInGame<Transform>("新汉字-仓颉关卡-木牌/TargetPos");
            _changeEffect = FindObjectInGame("新汉字-仓颉关卡-木牌/通用变身效果01_场景层");
            
            // Entries are ordered chicken, dog, sheep, deer, and _footAnis uses the same order so
            // one index selects both the footprint and its animation.
            _footTrans = new GameObject[4];
            _footTrans[0] = FindObjectInGame("新汉字-仓颉关卡-木牌/鸡/新汉字-仓颉关卡-脚印04");
            _footTrans[1] = FindObjectInGame("新汉字-仓颉关卡-木牌/狗/新汉字-仓颉关卡-脚印03");
            _footTrans[2] = FindObjectInGame("新汉字-仓颉关卡-木牌/羊/新汉字-仓颉关卡-脚印01");
            _footTrans[3] = FindObjectInGame("新汉字-仓颉关卡-木牌/鹿/新汉字-仓颉关卡-脚印02");
            _footAnis = new GameObject[4];
            _footAnis[0] = FindObjectInGame("新汉字-仓颉关卡-木牌/鸡/新汉字-仓颉关卡-象形文字005");
            _footAnis[1] = FindObjectInGame("新汉字-仓颉关卡-木牌/狗/新汉字-仓颉关卡-象形文字007");
            _footAnis[2] = FindObjectInGame("新汉字-仓颉关卡-木牌/羊/新汉字-仓颉关卡-象形文字006");
            _footAnis[3] = FindObjectInGame("新汉字-仓颉关卡-木牌/鹿/新汉字-仓颉关卡-象形文字008");
        }
    }
}
