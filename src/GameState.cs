using UnityEngine;

/// \enum GameState
/// <summary>
/// Invalid is -1, so Splash takes 0 and the others count up from there.
/// </summary>
public enum GameState
{
    Invalid = -1,
    Splash = 0,
    Startup,
    StartupDelay,
    Menu,
    IntroCutscene,
    MenuToGameplay,
    GameplayWarmup,
    Gameplay,
    Paused,
    RestartToGameplay,
    Resuming,
    Dying,
    Dead,
    ResultsScreen,
    TutorialRestart,
}
