/*
 * Drives a progress dialog for a nesting run. The caller sets progress counters, and their setters
 * move a private stage value through not started, preparation, initial nesting, optimization and
 * interlocking test to finished. The stage decides which IsStage flag is true, whether the cancel
 * and keep-solution commands are enabled, and the close button's caption. A stopwatch and a
 * one-second dispatcher timer, both started in the constructor, refresh TimeElapsed until Close or
 * Finish stops them. Update lets the dialog repaint while the caller keeps the UI thread busy.
 */
using System;
using System.Diagnostics;

using System.Windows.Input;

using System.Windows.Threading;

using SmartSpaceUI.Properties;

namespace SmartSpaceUI.ViewModel
{
    public class DialogProgressViewModel : ViewModelBase
    {
        /// <summary>
        /// The three events start with empty delegates so they can be raised with no subscribers;
        /// Stopped and Cancelled are raised with null args.
        /// </summary>
        public event EventHandler Stopped = delegate { };
        public event EventHandler Cancelled = delegate { };
        public event EventHandler RequestClose = delegate { };

        private enum EnumProcessStage
        {
            EStageNotStarted,
            EStagePreparation,
            EStageInitialNesting,
            EStageNestingOptimization,
            EStageInterlockingTest,
            EStageFinished
        }

        public DialogProgressViewModel()
        {
            _processStage = EnumProcessStage.EStageNotStarted;

            _stopWatch = new Stopwatch();
            _stopWatch.Start();

            _timer = new DispatcherTimer();
            // The timer ticks every second only to raise TimeElapsed so the bound elapsed time
            // refreshes; the stopwatch does the actual measuring.
            _timer.Interval = new TimeSpan(0, 0, 1);
            _timer.Tick += _timer_Tick;
            _timer.Start();

            _commandCancel = new RelayCommand(
                (param) => DoCancel(),
                (param) => CanCancel);
            _keepSolutionCommand = new RelayCommand(
                (param) => KeepCurrentSolution(),
                (param) => CanKeepCurrentSolution);
        }

        private EnumProcessStage _processStage;

        private string _machineName;
        public string MachineName
        {
            get { return _machineName; }
            set
            {
                if (_machineName == value)
                    return;

                _machineName = value;

                RaisePropertyChanged("MachineName");
            }
        }

        private int _progressPrepare;
        public int ProgressPrepare
        {
            get { return _progressPrepare; }
            set
            {
                _progressPrepare = value;
                RaisePropertyChanged("ProgressPrepare");

                // Any positive value sets the preparation stage, even if a later stage was reached
                // before; zero leaves the stage as it is.
                if (_progressPrepare > 0)
                    ProcessStage = EnumProcessStage.EStagePreparation;
            }
        }

        private int _progressInterlockingTest;
        public int ProgressInterlockingTest
        {
            get { return _progressInterlockingTest; }
            set
            {
                _progressInterlockingTest = value;
                RaisePropertyChanged("ProgressInterlockingTest");

                if (_progressInterlockingTest > 0)
                {
                    // Exactly 100 means the test is done and the run is finished; values from 1 to
                    // 99 mean the test is still running.
                    if (_progressInterlockingTest == 100)
                        ProcessStage = EnumProcessStage.EStageFinished;
                    else
                        ProcessStage = EnumProcessStage.EStageInterlockingTest;
                }
            }
        }

        private int _countAllItems;
        public int CountAllItems
        {
            get { return _countAllItems; }
            set
            {
                if (_countAllItems == value)
                    return;

                // Changing the total does not re-evaluate the stage; the item setters compare
                // against whatever total is in effect when they run.
                _countAllItems = value;
                RaisePropertyChanged("CountAllItems");
                RaisePropertyChanged("ProgressNesting");
            }
        }
        private int _nestedItems;
        public int NestedItems
        {
            get { return _nestedItems; }
            set
            {
                if (_nestedItems == value) return;

                _nestedItems = value;
                RaisePropertyChanged("NestedItems");
                RaisePropertyChanged("ProgressNesting");

                if (_nestedItems > 0)
                {
                    // Once every item is either nested or failed, for example 8 nested and 2
                    // failed out of 10, the run is in optimization; until then it is still in
                    // initial nesting.
                    if (_nestedItems + _failedItems == _countAllItems)
                        ProcessStage = EnumProcessStage.EStageNestingOptimization;
                    else
                        ProcessStage = EnumProcessStage.EStageInitialNesting;
                }
            }
        }
        private int _failedItems;
        public int FailedItems
        {
            get { return _failedItems; }
            set
            {
                if (_failedItems == value) return;

                _failedItems = value;
                RaisePropertyChanged("FailedItems");
                RaisePropertyChanged("ProgressNesting");

                if (_failedItems > 0)
                {
                    // When every item has failed there is nothing left to optimize, so the run
                    // goes straight to finished.
                    if (_failedItems == _countAllItems)
                        ProcessStage = EnumProcessStage.EStageFinished;
                    else
                    {
                        if (_nestedItems + _failedItems == _countAllItems)
                            ProcessStage = EnumProcessStage.EStageNestingOptimization;
                        else
                            ProcessStage = EnumProcessStage.EStageInitialNesting;
                    }
                }
            }
        }
        public int ProgressNesting
        {
            get
            {
                if (_countAllItems == 0)
                    return 0;

                // Counts nested and failed items together and rounds half up. For example, 2 done
                // out of 3 gives 66.67 + 0.5, cast to 67, and 1 out of 3 gives 33.83, cast to 33.
                // A total of zero returns 0 instead of dividing.
                return (int)(0.5 + ((double)(_nestedItems + _failedItems)) / _countAllItems * 100);
            }
        }

        private double _nestingHeight;
        public double NestingHeight
        {
            get { return _nestingHeight; }
            set
            {
                _nestingHeight = value;
                RaisePropertyChanged("NestingHeight");
            }
        }
        private double _nestingDensity;
        public double NestingDensity
        {
            get { return _nestingDensity; }
            set
            {
                _nestingDensity = value;
                RaisePropertyChanged("NestingDensity");
            }
        }

        private EnumProcessStage ProcessStage
        {
            get { return _processStage; }
            set
            {
                if (_processStage == value)
                    return;

                _processStage = value;

                // Makes WPF query the commands' CanExecute again, since both predicates depend on
                // the stage.
                CommandManager.InvalidateRequerySuggested();

                // CloseButtonCaption is announced only when the new stage is finished, the one
                // stage whose caption differs.
                if (_processStage == EnumProcessStage.EStageFinished)
                    RaisePropertyChanged("CloseButtonCaption");

                RaisePropertyChanged("IsStagePrepareParts");
                RaisePropertyChanged("IsStageNestingParts");
                RaisePropertyChanged("IsStageNestingOptimization");
                RaisePropertyChanged("IsStageInterlockingTest");
            }
        }

        public bool IsStagePrepareParts
        {
            get { return ProcessStage == EnumProcessStage.EStagePreparation; }
        }
        public bool IsStageNestingParts
        {
            get { return ProcessStage == EnumProcessStage.EStageInitialNesting; }
        }
        public bool IsStageNestingOptimization
        {
            get { return ProcessStage == EnumProcessStage.EStageNestingOptimization; }
        }
        public bool IsStageInterlockingTest
        {
            get { return ProcessStage == EnumProcessStage.EStageInterlockingTest; }
        }

        /// <summary>
        /// The same button closes the dialog once the run is finished and otherwise keeps the
        /// current solution, matching KeepCurrentSolution.
        /// </summary>
        public string CloseButtonCaption
        {
            get
            {
                if (ProcessStage == EnumProcessStage.EStageFinished)
                    return Properties.Resources.BUTTON_CAPTION_CLOSE;

                return Properties.Resources.BUTTON_CAPTION_KEEP_STATE;
            }
        }

        // timer
        private DispatcherTimer _timer;
        private Stopwatch _stopWatch;

        public TimeSpan TimeElapsed { get { return _stopWatch.Elapsed; } }

        void _timer_Tick(object sender, EventArgs e)
        {
            RaisePropertyChanged("TimeElapsed");
        }

        /// <summary>
        /// Raises RequestClose and then stops timing. Both commands and Finish reach it, and the
        /// running checks skip stopping anything that is already stopped.
        /// </summary>
        public void Close()
        {
            RequestClose(this, EventArgs.Empty);

            if (_stopWatch.IsRunning)
                _stopWatch.Stop();

            if (_timer.IsEnabled)
                _timer.Stop();
        }

        //
        // Commands
        //
        private RelayCommand _commandCancel;
        public RelayCommand CancelCommand
        {
            get { return _commandCancel; }
        }
        private void DoCancel()
        {
            Close();

            // Cancelling after the run has finished only closes the dialog; Cancelled is raised
            // only while the run is unfinished.
            if (ProcessStage != EnumProcessStage.EStageFinished)
                Cancelled(this, null);
        }
        bool CanCancel
        {
            get { return ProcessStage != EnumProcessStage.EStageInterlockingTest && ProcessStage != EnumProcessStage.EStageFinished; }
        }

        private RelayCommand _keepSolutionCommand;
        public RelayCommand KeepSolutionCommand
        {
            get { return _keepSolutionCommand; }
        }
        /// <summary>
        /// Before the end this only raises Stopped and leaves the dialog open; after the end it
        /// closes the dialog.
        /// </summary>
        void KeepCurrentSolution()
        {
            if (ProcessStage == EnumProcessStage.EStageFinished)
                Close();
            else
                Stopped(this, null);
        }
        bool CanKeepCurrentSolution
        {
            get
            {
                return ProcessStage == EnumProcessStage.EStageInitialNesting
                    || ProcessStage == EnumProcessStage.EStageNestingOptimization
                    || ProcessStage == EnumProcessStage.EStageFinished;
            }
        }

        /// <summary>
        /// A run that ends before nesting began closes the dialog at once. Later runs stop the
        /// clock but leave the dialog open, so the final state and the Close caption stay visible.
        /// </summary>
        public void Finish()
        {
            if (ProcessStage == EnumProcessStage.EStageNotStarted
                || ProcessStage == EnumProcessStage.EStagePreparation)
            {
                Close();
            }

            if (_stopWatch.IsRunning)
                _stopWatch.Stop();

            if (_timer.IsEnabled)
                _timer.Stop();
        }

        void DoEvents()
        {
            // Runs a nested message loop until a Background-priority callback ends it. Since
            // Background ranks below input and rendering, pending layout, input and render work is
            // handled first.
            var frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background,
                new System.Threading.SendOrPostCallback(arg => { ((DispatcherFrame)arg).Continue = false; }), frame);
            Dispatcher.PushFrame(frame);
        }

        /// <summary>
        /// Lets a caller doing long work on the UI thread process queued dispatcher work, so
        /// progress bindings and the timer display can refresh.
        /// </summary>
        public void Update()
        {
            DoEvents();
        }
    }
}
