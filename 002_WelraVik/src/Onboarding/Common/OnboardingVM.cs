/*
 * Base view model for a multi-screen onboarding dialog: it holds an ordered list of content
 * screens, moves a current index with Back and Continue, and tracks how long each screen is shown.
 * Each move stops the stopwatch, adds the elapsed time to the current screen's total, changes the
 * index, and restarts the stopwatch. StartStopWatch is exposed so a derived class can start timing
 * the first screen. RaiseCloseRequestedEvent records the last screen's time, logs every per-screen
 * total with the done flag, then raises CloseRequested.
 */
using Common;
using Common.Dialog;
using WelraVik.Utils;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Input;

namespace WelraVik.Onboarding.Common
{
    /// <summary>
    /// OnboardingVM is the base class for Onboarding view models.
    /// See WhatsNewOnboardingVM.
    /// </summary>
    public abstract class OnboardingVM : ObservableObject, IDialogRequestClose
    {
        public event EventHandler<DialogCloseRequestedEventArgs> CloseRequested;

        /// <summary>
        /// A logger is looked up on each access rather than cached.
        /// </summary>
        protected NLog.Logger Logger => LogHelper.GetLogger("OnboardingVM");

        /// <summary>
        /// The constructor replaces this initializer with the list it receives and stores it as
        /// given, without copying; a null list fails on first use.
        /// </summary>
        private readonly List<IOnboardingDialogContent> _mOnboardingDialogContentVMs = new List<IOnboardingDialogContent>();

        private int _mCurrentIndex = 0;

        public string Title { get; private set; } = string.Empty;

        public List<IOnboardingDialogContent> StepperOnboardingDialogContentVMs
        {
            get
            {
                // With zero or one screen the stepper gets an empty list, so a single-screen
                // dialog exposes no steps.
                if (_mOnboardingDialogContentVMs.Count <= 1)
                    return new List<IOnboardingDialogContent>();
                return _mOnboardingDialogContentVMs;
            }
        }

        /// <summary>
        /// Virtual so derived classes can add conditions; by default any non-empty list can show.
        /// </summary>
        public virtual bool CanShow
        { get { return _mOnboardingDialogContentVMs.Count != 0; } }

        /// <summary>
        /// Indexing throws on an empty list, so this must only be read when CanShow is true.
        /// </summary>
        public IOnboardingDialogContent CurrentDialogContent { get { return _mOnboardingDialogContentVMs[CurrentIndex]; } }

        private int CurrentIndex
        {
            get { return _mCurrentIndex; }
            set
            {
                _mCurrentIndex = value;
                // Every property derived from the index is notified together, so bound content and
                // button states refresh at the same moment.
                OnPropertiesChanged(nameof(CurrentDialogContent),
                    nameof(IsOnFirstScreen),
                    nameof(IsOnLastScreen),
                    nameof(IsOnMiddleScreens),
                    nameof(IsLearnMoreVisible));
            }
        }

        public virtual bool IsLearnMoreVisible
        { get { return !string.IsNullOrEmpty(CurrentDialogContent.LearnMoreURL); } }

        public bool IsOnFirstScreen { get { return CurrentIndex == 0; } }

        /// <summary>
        /// With one screen, IsOnFirstScreen and IsOnLastScreen are both true and IsOnMiddleScreens
        /// is false; with three screens, only index 1 is a middle screen.
        /// </summary>
        public bool IsOnLastScreen { get { return CurrentIndex == _mOnboardingDialogContentVMs.Count - 1; } }

        public bool IsOnMiddleScreens { get { return !IsOnFirstScreen && !IsOnLastScreen; } }

        /// <summary>
        /// Read only when stats are sent, where it becomes the done_clicked value.
        /// </summary>
        public bool IsDoneClicked { get; set; }

        public ICommand BackCommand
        {
            get
            {
                // Created lazily on first read and reused after that; can-execute is always true,
                // so the range limits are enforced inside the execute methods.
                return _mBackCommand ?? (_mBackCommand = new RelayCommand(
                    (object o) =>
                    {
                        return true;
                    },
                    ExecuteBackCommand));
            }
        }

        public ICommand ContinueCommand
        {
            get
            {
                return _mContinueCommand ?? (_mContinueCommand = new RelayCommand(
                    (object o) =>
                    {
                        return true;
                    },
                    ExecuteContinueCommand));
            }
        }

        public ICommand CloseWindowCommand
        {
            get
            {
                return _mCloseWindowCommand ?? (_mCloseWindowCommand = new RelayCommand(
                    (object o) =>
                    {
                        return true;
                    },
                    ExecuteCloseWindowCommand));
            }
        }

        public ICommand LearnMoreCommand
        {
            get
            {
                return _mLearnMoreCommand ?? (_mLearnMoreCommand = new RelayCommand(
                    (object o) =>
                    {
                        return true;
                    },
                    ExecuteLearnMoreCommand));
            }
        }

        protected OnboardingVM(List<IOnboardingDialogContent> onboardingDialogContents, string title)
        {
            _mOnboardingDialogContentVMs = onboardingDialogContents;
            Title = title;
        }

        ICommand _mBackCommand;
        ICommand _mContinueCommand;
        ICommand _mCloseWindowCommand;
        ICommand _mLearnMoreCommand;

        protected void RaiseCloseRequestedEvent(object obj, DialogCloseRequestedEventArgs e)
        {
            // The current screen's time is added before the stats are sent, and the event is
            // raised last, after the stats are logged.
            StopAndRecordTime();
            SendOnboardingStats();
            CloseRequested?.Invoke(obj, e);
        }

        /// <summary>
        /// Caller for ExecuteCloseWindowCommand, to be overriden in any derrived classe.
        /// </summary>
        protected abstract void ExecuteCloseWindowCommand(object obj);

        private void ExecuteBackCommand(object obj)
        {
            // Already on the first screen: nothing is timed or notified.
            if (_mCurrentIndex <= 0)
                return;

            // Time is charged to the screen being left, so it must be recorded before the index
            // changes.
            StopAndRecordTime();
            CurrentIndex--;
            StartStopwatch();
        }

        private void ExecuteContinueCommand(object obj)
        {
            // No-op on the last screen; with an empty list Count - 1 is -1, so index 0 also
            // returns here.
            if (_mCurrentIndex >= _mOnboardingDialogContentVMs.Count - 1)
                return;

            StopAndRecordTime();
            CurrentIndex++;
            StartStopwatch();
        }

        private void ExecuteLearnMoreCommand(object obj)
        {
            // The URL is opened and then logged with the same value under the link property.
            ProcessUtils.StartBrowserProcess(_mOnboardingDialogContentVMs[CurrentIndex].LearnMoreURL);
            LogEventHelper.LogEvent(
              "Onboarding",
              "learn_more_url_clicked",
              string.Empty,
              new JObject(new JProperty("link", _mOnboardingDialogContentVMs[CurrentIndex].LearnMoreURL)));
        }

        private Stopwatch _mStopwatch = new Stopwatch();
        /// <summary>
        /// Accumulated visible time per DialogName; revisiting a screen adds to its total, so 5 s,
        /// a trip back, and then 3 s more gives 8 s.
        /// </summary>
        private Dictionary<string, TimeSpan> _mScreenTimes = new Dictionary<string, TimeSpan>();

        private void StartStopwatch()
        {
            _mStopwatch.Restart();
        }

        private void StopAndRecordTime()
        {
            _mStopwatch.Stop();
            // Screens that share a DialogName are merged into one total.
            var dialogName = CurrentDialogContent.DialogName;
            if (_mScreenTimes.ContainsKey(dialogName))
                _mScreenTimes[dialogName] += _mStopwatch.Elapsed;
            else
                _mScreenTimes[dialogName] = _mStopwatch.Elapsed;
        }

        /// <summary>
        /// Protected entry that derived classes use to start timing, for example on the first
        /// screen, which no index move has started.
        /// </summary>
        protected void StartStopWatch()
        {
            _mStopwatch.Restart();
        }

        private void SendOnboardingStats()
        {
            Logger.Info(LogHelper.CallerMemberName() + ": Prepairing Onboarding Statistics");

            var jObject = new JObject();
            foreach (var screenName in _mScreenTimes)
            {
                // Each value is the TimeSpan's text form, such as 00:00:05.1234567.
                jObject[screenName.Key] = screenName.Value.ToString();
            }

            // Sent as the text True or False.
            var jProperty = new JProperty("done_clicked", IsDoneClicked.ToString());
            LogEventHelper.LogEvent(
                "Onboarding",
                "onboarding_screen_stats",
                string.Empty,
                new JObject { { "onboarding_screens", jObject }, jProperty });
        }
    }
}
