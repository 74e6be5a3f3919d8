/*
 * Shows a baby's learning stats (the learned-day count and the learned-word count) and scales the
 * panel in only after two things have happened: the welcome screen has asked to show it, and the
 * numbers have been filled in. Initialize looks up the proxies and runs AutoLoginComplete once. A
 * logged-in baby gets a server report through LoadLearnReport, while a tourist gets locally stored
 * counts. The two flags let StartShow and SetText run in either order, because whichever runs
 * second calls ShowLearnedData. _lastBabyId records whose report was last applied, so repeated
 * login notices do not resend the request.
 */
using Babybus.Uno;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
    public class LearningDataTipWidget : BaseWidget
    {
        private bool _isShowLearnedData;
        private bool _isGetLearnedData;
        /// <summary>
        /// Baby id whose report was last applied, where 0 means none; resetting it to 0 makes the
        /// next LoadLearnReport for a logged-in baby send a request.
        /// </summary>
        private int _lastBabyId;
        
        private StorageBabyInfoProxy _babyInfoProxy;
        private StorageCommonDataProxy _commonDataProxy;
        private StroageKeyProxy _stroageKeyProxy;
        private NetworkMessageProxy _networkMessageProxy;
        private NetworkStatusProxy _networkStatusProxy;
        private GameProxy _gameProxy;
        
        public const string AB = "welcome/prefab/learningdatatip.prefab";

        protected LearningDataTipWidget(Transform transform) : base(transform)

        {

        }

        //Decorator
        protected override void InitFinder()
        {
	        base.InitFinder();
			WordCount = FindObject("字数底/WordCount", transform);
			WordCount_Text = WordCount.GetComponent<Text>();
			DayCount = FindObject("天数底/DayCount", transform);
			DayCount_Text = DayCount.GetComponent<Text>();
        }

        protected override void Initialize()
        {
	        base.Initialize();
	        _babyInfoProxy = AppCore.Facade.GetProxy<StorageBabyInfoProxy>("StorageBabyInfoProxy");
	        _commonDataProxy = AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy");
	        _networkMessageProxy = AppCore.Facade.GetProxy<NetworkMessageProxy>("NetworkMessageProxy");
	        _networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy");
	        _stroageKeyProxy = AppCore.Facade.GetProxy<StroageKeyProxy>("StroageKeyProxy");
	        _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");

	        // Runs after the proxy lookups above because both branches of AutoLoginComplete read
	        // them.
	        AutoLoginComplete(_babyInfoProxy.BabyId != 0);
        }

        public void StartShow()
        {
            _isShowLearnedData = true;
            
            if(!_isGetLearnedData)
                return;
            
            ShowLearnedData();
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        private void ShowLearnedData()
        {
            // With no connection the panel keeps its current scale, so the numbers stay hidden.
            if (!_networkStatusProxy.CheckNetworkConnected())
            {
                return;
            }
            transform.DOScale(1, 0.15f).SetLink(gameObject);
        }

        public void AutoLoginComplete(bool isSuc)
        {
            if (isSuc)
            {
                LoadLearnReport();
            }
            else
            {
	            _lastBabyId = 0;
                SetText(_stroageKeyProxy.TouristLearningDays.GetDayCount(_commonDataProxy.GetLearnedWordsCount()), _commonDataProxy.GetLearnedWordsCount());
                _stroageKeyProxy.SaveTourisLearningDays(false);
            }
        }
        
        public void LoadLearnReport()
        {
	        // When both ids are 0 this returns here. The tourist branch below therefore runs only
	        // after a logged-in baby's report was cached and the baby id has since become 0.
	        if(_babyInfoProxy.BabyId == _lastBabyId)
		        return;

	        if (_babyInfoProxy.BabyId == 0)
	        {
		        AutoLoginComplete(false);
		        return;
	        }

	        if (_gameProxy.loginState != LoginState.登录成功)
	        {
		        return;
	        }

	        BabyLearnedDataRequest request = new BabyLearnedDataRequest();
	        request.babyID = _babyInfoProxy.BabyId.ToString();
            _networkMessageProxy.SendGameMessage(request, SendSuccess, SendFail);
        }
        
        private void SendSuccess(BBJsonObject jsonObject)
        {
	        if (IsDisposed)
	        {
		        return;
	        }
	        
	        _lastBabyId = _babyInfoProxy.BabyId;
	        BabyLearnedDataResult result = new BabyLearnedDataResult(jsonObject);
	        // The locally stored word count wins, and the server value is used only when it is 0.
	        // For example, local 12 with server 35 shows 12, while local 0 shows 35.
	        int count = _commonDataProxy.GetLearnedWordsCount();
	        if (count == 0)
	        {
		        count = result.LearnedWordsNum;
	        }

	        int dayNum = result.LearnedDaysNum;
	        // A day count of 0 or less is shown as 1, and clearing _lastBabyId lets the next
	        // LoadLearnReport ask the server again.
	        if (dayNum <= 0)
	        {
		        dayNum = 1;
		        _lastBabyId = 0;
	        }

	        SetText(dayNum, count);
        }

        private void SendFail(string code, string msg)
        {
	        if (IsDisposed)
	        {
		        return;
	        }
	        
	        // A failed request shrinks the panel to zero scale, hiding it until a later
	        // ShowLearnedData scales it back to 1.
	        transform.localScale = Vector3.zero;
        }

        private void SetText(int day, int words)
        {
            // While the object is inactive (for example after Hide), nothing is written and
            // _isGetLearnedData stays unchanged, so StartShow will not reveal unfilled text.
            if (null == gameObject || !gameObject.activeSelf)
            {
                return;
            }

            DayCount_Text.text = day.ToString();
            WordCount_Text.text = words.ToString();
	        _isGetLearnedData = true;

	        if (!_isShowLearnedData)
	        {
		        return;
	        }
	        
	        ShowLearnedData();
        }

	    public GameObject WordCount { get; private set; }
	    public Text WordCount_Text { get; private set; }
	    public GameObject DayCount { get; private set; }
	    public Text DayCount_Text { get; private set; }
    }
}
