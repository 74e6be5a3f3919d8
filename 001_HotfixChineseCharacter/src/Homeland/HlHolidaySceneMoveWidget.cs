/*
 * Keeps three background pieces tiled ahead of the race camera. InitFollowPos records the camera's
 * start x and finds 场景0 to 场景2, and InitData lines them up at 0, 22.4 and 44.8. When the camera's
 * x passes the limit, the piece at _bgIndex jumps one spacing past the current right edge. With a
 * start x of 0 the limit is 22.4, so a camera at 23 moves piece 0 to 67.2, the limit becomes 44.8,
 * and piece 1 is next.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHolidaySceneMoveWidget : BaseWidget
    {
        //相机
        private Transform _gameCameraTrans;
        //开始位置x
        private float _oriPosX;
        private float _bgSpace = 22.4f;
        //场景 3个循环
        private Transform[] _bgTrans;
        private int _bgIndex;
        private float _bgMoveLimit;
        private float _currentRightEdgeBg;

        public void InitFollowPos(Transform gameCameraTrans)
        {
            _gameCameraTrans = gameCameraTrans;
            _oriPosX = _gameCameraTrans.position.x;
            _bgTrans = new Transform[3];
            for (var i = 0; i < _bgTrans.Length; i++)
            {
                _bgTrans[i] = BaseView.FindObject(string.Format("场景{0}", i), transform).transform;
            }

            InitData();
        }

        private void InitData()
        {
            _bgMoveLimit = _bgSpace + _oriPosX;
            _currentRightEdgeBg = 22.4f * 2;
            _bgIndex = 0;
            _bgTrans[0].DOMoveX(0, 0).SetLink(gameObject);
            _bgTrans[1].DOMoveX(22.4f, 0).SetLink(gameObject);
            _bgTrans[2].DOMoveX(22.4f * 2, 0).SetLink(gameObject);
        }

        public void SetReStartGame()
        {
            InitData();
        }
        
        /// <summary>
        /// Moves at most one piece per call, so a camera jump of more than 22.4 takes several calls
        /// to catch up.
        /// </summary>
        public void UpdateCheckCameraPos()
        {
            if (_gameCameraTrans.position.x > _bgMoveLimit)
            {
                _currentRightEdgeBg += _bgSpace;
                _bgMoveLimit += _bgSpace;
                _bgTrans[_bgIndex].DOMoveX(_currentRightEdgeBg, 0).SetLink(gameObject);
                _bgIndex++;
                if (_bgIndex >= 3)
                {
                    _bgIndex = 0;
                }
            }
        }

        protected HlHolidaySceneMoveWidget(Transform transform) : base(transform)
        {
        }
    }
}
