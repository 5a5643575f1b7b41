/*
 * Drives the SmartSpaceUI dialogs as a host would, always through ModuleController. In the
 * parameters dialog, Save adds a profile and Cancel shuts down. Run opens the progress dialog
 * directly, or first the freedom dialog with three sample parts when freedom is asked for. A
 * DispatcherTimer whose step counter feeds the progress view model simulates the nesting run. The
 * application stops only through explicit Shutdown calls.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Threading;
using SmartSpaceUI.Controller;
using SmartSpaceUI.Data;
using SmartSpaceUI.ViewModel;

namespace SmartSpaceUI.Example
{
    /// <summary>
    /// Does the host program's part, through ModuleController only: the parameters dialog, a new
    /// profile on Save, and on Run the freedom dialog (when asked for) and a simulated nesting run
    /// in the progress dialog. The program ends when its last dialog closes.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            // OnExplicitShutdown keeps the application alive while one dialog closes and the next
            // one opens, so the cancel and close handlers must call Shutdown themselves.
            Application application = new Application { ShutdownMode = ShutdownMode.OnExplicitShutdown };
            // Called before any dialog is shown.
            ModuleController.InitializeUI("en-US", false);

            DialogParametersViewModel parameters = new DialogParametersViewModel
            {
                ContainerXYDimension = 250,
                ContainerZDimension = 300,
                PartInterval = 2,
                Profiles = new Collection<string> { "Fine", "Fast" },
                CurrentProfile = ""
            };
            // The handlers are attached before the dialog is shown, so the first button press
            // already reaches them.
            parameters.OnSaveProfile += name => SaveProfile(parameters, name);
            parameters.OnRun += (sender, e) => Run(parameters);
            parameters.OnCancel += (sender, e) => application.Shutdown();
            ModuleController.ShowParametersDialog(IntPtr.Zero, parameters);

            // Runs the message loop; Main returns only after Shutdown is called.
            application.Run();
        }

        private static void SaveProfile(DialogParametersViewModel parameters, string name)
        {
            DialogNewViewModel newProfile = new DialogNewViewModel { Name = name };
            // A new name passes at once. For a duplicate, the result of the already-exists warning
            // decides whether OK goes through; for example, with Fine and Fast listed, entering
            // Fine shows the warning.
            newProfile.BeforeOKEvent += profile => !parameters.Profiles.Contains(profile)
                || ModuleController.ShowWarningProfileAlreadyExist(IntPtr.Zero, profile);
            // The second Contains check guards the list because the warning may let a duplicate
            // through; confirming Fine leaves Profiles unchanged.
            if (ModuleController.ShowNewProfileDialog(IntPtr.Zero, newProfile) && !parameters.Profiles.Contains(newProfile.Name))
                parameters.Profiles.Add(newProfile.Name);
        }

        private static void Run(DialogParametersViewModel parameters)
        {
            // Without freedom settings, the run goes straight to the progress dialog.
            if (!parameters.IsSpecifyFreedom)
            {
                ShowProgress();
                return;
            }
            List<PartInfo> parts = new List<PartInfo>
            {
                new PartInfo { PartName = "Bracket", Volume = 12.5, RotationFreedom = RotationalFreedom.RotateFreely, DensityPercent = 40 },
                new PartInfo { PartName = "Housing", Volume = 80.2, RotationFreedom = RotationalFreedom.FixZDirection, RotationAngle = 90, DensityPercent = 55 },
                new PartInfo { PartName = "Clip", Volume = 1.7, RotationFreedom = RotationalFreedom.Fixed, DensityPercent = 25 }
            };
            DialogFreedomRestrictionsViewModel freedom = new DialogFreedomRestrictionsViewModel(parts);
            freedom.OnOK += (sender, e) => ShowProgress();
            freedom.OnCancel += (sender, e) => Application.Current.Shutdown();
            // The last argument carries over the enlarged-interval choice from the parameters
            // dialog.
            ModuleController.ShowFreedomRestrictionsDialog(IntPtr.Zero, freedom, true, true, parameters.IsEnlargedIntervalForBigParts);
        }

        /// <summary>
        /// A timer stands for the nesting run: preparation, then nesting the three parts, then the
        /// interlocking test up to 100, then Finish().
        /// </summary>
        private static void ShowProgress()
        {
            // CountAllItems matches the three parts nested in the second phase.
            DialogProgressViewModel progress = new DialogProgressViewModel { MachineName = "Sample machine", CountAllItems = 3 };
            DispatcherTimer timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(300) };
            // The tick handler captures step, which drives four phases. Ticks 1–10 set preparation
            // to 10…100, and ticks 11–13 set nested items to 1…3 with height 20, 40, 60 and
            // density 10, 20, 30. Ticks 14–23 set interlocking to 10…100, and tick 24 finishes. At
            // 300 ms a tick, this takes about 7.2 s.
            int step = 0;
            timer.Tick += (sender, e) =>
            {
                step++;
                if (step <= 10)
                {
                    // For example, tick 4 gives 40.
                    progress.ProgressPrepare = step * 10;
                }
                else if (step <= 13)
                {
                    progress.NestedItems = step - 10;
                    progress.NestingHeight = 20.0 * (step - 10);
                    progress.NestingDensity = 10.0 * (step - 10);
                }
                else if (step <= 23)
                {
                    // Tick 14 gives 10, and tick 23 gives 100.
                    progress.ProgressInterlockingTest = (step - 13) * 10;
                }
                else
                {
                    // Stopped before Finish, so no later tick reaches this branch and calls Finish
                    // again.
                    timer.Stop();
                    progress.Finish();
                }
            };
            // Stopping the timer here covers a close before the run ends, so ticks stop updating a
            // dialog that is gone.
            progress.RequestClose += (sender, e) =>
            {
                timer.Stop();
                Application.Current.Shutdown();
            };
            ModuleController.ShowProgressDialog(IntPtr.Zero, progress);
            // Started after the dialog is shown, so the first tick comes 300 ms later.
            timer.Start();
        }
    }
}
