/*
 * Lists animation task kinds: waiting, jumping and playing by label or frame, plus play, stop,
 * actions and clearing label actions.
 */
namespace App.View.Animation
{
    public enum Symbol2DTaskTypes
    {
        WaitLabel,
        GotoAndStopLabel,
        GotoAndPlayLabel,
        WaitFrame,
        GotoAndStopFrame,
        GotoAndPlayFrame,
        Wait,
        Play,
        Stop,
        Action,
        CleanAllLabelActions,
    }
}
