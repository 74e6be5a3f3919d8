/*
 * Drives a floating health bar for an exam soldier. An init notice reads the soldier's heart count
 * from UnitExamProxy, sizes the bar and starts a per-frame update that keeps the bar over the
 * monster's transform. Each hit notice flashes a minus sign and slides the progress image left by
 * that many hearts' share of the width. A hide notice deactivates the view. Init must arrive
 * before any hit, since hits use the proxy and width it sets.
 */
using App.Main;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitExam
{
    public class UI_Wnd_UnitExamSoldierMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_UnitExamSoldierMediator";

        private readonly UI_Wnd_UnitExamSoldierView _view;

        private Transform _monster;
        /// <summary>
        /// Anchored x target of the progress image: 0 means full, and it moves negative as hits
        /// land.
        /// </summary>
        private float _targetValMonster;
        private float _maxValMonster;
        private int _monsterHeartNum;

        private int _heartNum;

        private UnitExamProxy _dataProxy;

        public UI_Wnd_UnitExamSoldierMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_UnitExamSoldierView;
        }

        /// <summary>
        /// Lists the init, hit and hide notices handled in HandleNotices below.
        /// </summary>
        public override System.Collections.Generic.List<string> ListenNotices()
        {
            return new System.Collections.Generic.List<string>
            {
                 "examsoldierpartcmds_init_soldier_blood_ui",
                 "examsoldierpartcmds_hit_soldier_blood_ui",
                 "unitexamcmds_fight_hide_ui"
            };
        }

        /// <summary>
        /// Hit expects args[0] to be a boxed int; any other type throws on the unboxing cast.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "examsoldierpartcmds_init_soldier_blood_ui":
                    Init(args[0] as Transform);
                    break;
                case "examsoldierpartcmds_hit_soldier_blood_ui":
                    Hit((int)args[0]);
                    break;
                case "unitexamcmds_fight_hide_ui":
                    _view.gameObject.SetActive(false);
                    break;
            }
        }

        /// <summary>
        /// 受击
        /// </summary>
        private void Hit(int num)
        {
            ShowNumUI(num);

            // 怪物血量
            var root = _view.HeartLineUI.GetComponent<RectTransform>();
            // Each heart is worth (max - 8) / heartNum pixels. With 5 hearts and max 83, one hit
            // moves the target 15 left, and five hits reach -75, the clamp floor.
            _targetValMonster -= (num * (_maxValMonster - 8)) / _monsterHeartNum;
            _targetValMonster = Mathf.Clamp(_targetValMonster, -_maxValMonster + 8, 0);
            ChangeUIRectValue(null, root, _targetValMonster);
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        private void Init(Transform monster)
        {
            _monster = monster;

            _dataProxy = AppCore.Facade.GetProxy<UnitExamProxy>("UnitExamProxy");

            _monsterHeartNum = _dataProxy.soldierHeartNum;

            _heartNum = _monsterHeartNum;
            // 15 pixels per heart plus 1/240 of the screen width. For example, 5 hearts on a
            // 1920-wide screen gives 75 + 8 = 83.
            _maxValMonster = _monsterHeartNum * 15 + (0.004166667f * Screen.width);

            _view.HeartLineUI.transform.parent.GetComponent<RectTransform>().SetWidth(_maxValMonster);
            // The progress image is kept 10 pixels narrower than its parent.
            _view.HeartLineUI.GetComponent<RectTransform>().SetWidth(_maxValMonster - 10);

            _view.HeartLineUI.transform.parent.parent.GetComponent<RectTransform>().DOScale(1, 0.5f).SetLink(_view.HeartLineUI.transform.parent.parent.gameObject);

            // Positions the bar once before it is activated, so the first visible frame is already
            // placed over the monster.
            OnUpdate();

            _view.gameObject.SetActive(true);

            // Repositions every frame from now on; OnRemoved unregisters it.
            _view.gameObject.HandleUpdateEvent(OnUpdate);
        }


        void OnUpdate()
        {
            // Anchors the bar one world unit above the monster's position.
            _view.transform.position = ChangePos(_monster.position + new Vector3(0, 1, 0));

            var x = _view.transform.GetComponent<RectTransform>().anchoredPosition.x;
            // Shifting left by half the bar width centres the bar horizontally over the monster.
            _view.transform.GetComponent<RectTransform>().AnchorPositionX(x - (_maxValMonster / 2));
        }


        /// <summary>
        /// 物体坐标转换UI坐标
        /// </summary>
        Vector3 ChangePos(Vector3 changePos)
        {
            // The main camera maps world to screen, and the UI camera maps screen back to UI world
            // space. The next line zeroes z.
            Vector3 mapPos = AppCore.UI.uiCamera.ScreenToWorldPoint(_dataProxy.MainCam.WorldToScreenPoint(changePos));
            mapPos = new Vector3(mapPos.x, mapPos.y, 0);
            return mapPos;
        }

        void ChangeUIRectValue(GameObject effect, RectTransform trans, float targetValue)
        {
            // Killing the running tween lets a quick second hit retarget from the current spot
            // instead of stacking tweens.
            trans.DOKill();
            trans.DOAnchorPosX(targetValue, 0.2f)
                .SetEase(Ease.Linear).SetLink(trans.gameObject);
        }

        /// <summary>
        /// Pops the whole view: pause 0.2 s, grow to 1.5x, wobble through 20, -20, 15 and 0
        /// degrees, then shrink to zero, 1.3 s in all.
        /// </summary>
        private void ScaleUI()
        {
            var seq = DOTween.Sequence();
            var target = _view.transform;
            seq.AppendInterval(0.2f);
            seq.Append(target.DOScale(1.5f, 0.4f).SetLink(target.gameObject));
            seq.Append(target.DORotate(new Vector3(0, 0, 20), 0.05f).SetLink(target.gameObject));
            seq.Append(target.DORotate(new Vector3(0, 0, -20), 0.1f).SetLink(target.gameObject));
            seq.Append(target.DORotate(new Vector3(0, 0, 15), 0.1f).SetLink(target.gameObject));
            seq.Append(target.DORotate(new Vector3(0, 0, 0), 0.05f).SetLink(target.gameObject));
            seq.Append(target.DOScale(0f, 0.4f).SetLink(target.gameObject));

            seq.SetLink(target.gameObject);
        }


        /// <summary>
        /// 显示血量扣除数字
        /// </summary>
        void ShowNumUI(int num)
        {
            var missUI = _view.Minus;
            var pos = _view.transform;

            // The minus sign is placed 1.5 world units left of the view's current position.
            missUI.transform.position = pos.position + new Vector3(-1.5f, 0, 0);
            missUI.GetComponent<UnityEngine.UI.Image>().enabled = true;
            missUI.SetActive(true);

            Fade(true, missUI.transform);
        }

        /// <summary>
        /// 字的淡入淡出
        /// </summary>
        void Fade(bool isMinus, Transform fadeTrans)
        {
            var sequence = DOTween.Sequence();
            // Alpha rises to 1 and then falls to 0, 0.2 s each; SetLink ties each tween to the
            // object's lifetime.
            sequence.Append(fadeTrans.GetComponent<UnityEngine.UI.Image>().DOFade(1, 0.2f).SetLink(fadeTrans.gameObject));
            sequence.Append(fadeTrans.GetComponent<UnityEngine.UI.Image>().DOFade(0, 0.2f).SetLink(fadeTrans.gameObject));
            sequence.SetLink(fadeTrans.gameObject);

            if (isMinus)
            {
                var Ypos = fadeTrans.localPosition.y;
                // The 10-unit rise lasts 0.4 s, matching both fades together.
                fadeTrans.DOLocalMoveY(Ypos + 10, 0.4f).SetLink(fadeTrans.gameObject);
            }
        }

        public override void OnInitData()
        {

        }

        public override void OnInitWidget()
        {

        }

        protected override void OnRegistered()
        {

        }

        protected override void OnRemoved()
        {
            // Stops the per-frame repositioning registered in Init.
            _view.gameObject.UnHandleUpdateEvent(OnUpdate);
        }
    }
}
