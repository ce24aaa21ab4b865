/*
 * Holds the state of the window in which IIS-related Windows features are activated: whether the
 * window may close, whether the progress bar is indeterminate, and the current progress value. The
 * constructor builds both commands with this instance, so ActivateIisFeaturesCommand writes
 * progress and the closing flag straight back into these properties. Each setter returns early on
 * an equal value and raises PropertyChanged only on a real change.
 */
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands;
using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.ActivateIisFeatures.Commands;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.ActivateIisFeatures;

public class ActivateIisFeaturesViewModel : BaseViewModel
{
    private CloseWindowCommand closeWindowCommand;
    private ActivateIisFeaturesCommand activateIisFeaturesCommand;
    /// <summary>
    /// Starts false; ActivateIisFeaturesCommand sets it to true after the result message has been
    /// shown, just before it closes the window.
    /// </summary>
    bool isClosingAllowed;
    bool isIndeterminateProgress;
    /// <summary>
    /// Holds the value written by ActivateIisFeaturesCommand, which multiplies ProgressInPercent by
    /// 100, so a reported 0.25 arrives here as 25.
    /// </summary>
    double progress;

    public ActivateIisFeaturesViewModel()
    {
        InitCommands();
    }

    public CloseWindowCommand CloseWindowCommand
    {
        get { return closeWindowCommand; }
        set
        {
            if (Equals(closeWindowCommand, value))
                return;
            closeWindowCommand = value;
            OnPropertyChanged(nameof(CloseWindowCommand));
        }
    }

    public ActivateIisFeaturesCommand ActivateIisFeaturesCommand
    {
        get { return activateIisFeaturesCommand; }
        set
        {
            if (Equals(activateIisFeaturesCommand, value))
                return;
            activateIisFeaturesCommand = value;
            OnPropertyChanged(nameof(ActivateIisFeaturesCommand));
        }
    }

    public bool IsClosingAllowed
    {
        get { return isClosingAllowed; }
        set
        {
            if (isClosingAllowed == value)
                return;
            isClosingAllowed = value;
            OnPropertyChanged(nameof(IsClosingAllowed));
        }
    }

    public bool IsIndeterminateProgress
    {
        get { return isIndeterminateProgress; }
        set
        {
            if (isIndeterminateProgress == value)
                return;
            isIndeterminateProgress = value;
            OnPropertyChanged(nameof(IsIndeterminateProgress));
        }
    }
    
    public double Progress
    {
        get { return progress; }
        set
        {
            // Exact double comparison, so any differing value, however small the difference,
            // raises a change notification.
            if (progress == value)
                return;
            progress = value;
            OnPropertyChanged(nameof(Progress));
        }
    }

    /// <summary>
    /// Both commands keep a reference to this view model, which is how they read and update its
    /// state.
    /// </summary>
    private void InitCommands()
    {
        CloseWindowCommand = new CloseWindowCommand(this);
        ActivateIisFeaturesCommand = new ActivateIisFeaturesCommand(this);
    }
}
