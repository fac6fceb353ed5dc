using System;

/// <summary>
/// Game-wide events.
/// </summary>
public static class GameEvents
{
    /// <summary>
    /// Raised by whoever wins a level; MissionManager completes the current mission's task on it.
    /// GameManager.Win does not raise it: the mission's last task calls Win, so that would recurse.
    /// </summary>
    public static Action OnWinLevel;
}
