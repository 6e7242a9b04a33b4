// Stand-in for the Racing Game Kit's race UI interface (package not available here).
namespace RacingGameKit.Interfaces
{
    /// <summary>
    /// The race screen the Race_Manager finds on its own GameObject and drives: the start
    /// countdown, the race windows and the end of the race.
    /// </summary>
    public interface IRGKUI
    {
        /// <summary>Whole seconds left in the start countdown; 0 when the race starts.</summary>
        float CurrentCount { get; set; }
        bool ShowCountdownWindow { get; set; }
        bool ShowPlacementWIndow { get; set; }
        bool ShowTimeWindow { get; set; }
        bool ShowCheckPointWindow { get; set; }
        bool ShowWrongWayWindow { get; set; }
        void ShowResultsWindow();

        /// <summary>Called once, when Player1 finishes; RaceType is the race type's name.</summary>
        void RaceFinished(string RaceType);

        void PlayerCheckPointPassed(CheckPointItem PassedCheckPointItem);
    }
}
