/// <summary>
/// Enumerations of game states and of video reward kinds.
/// </summary>
public enum GameState {
    Start,
    InGame,
    Pause,
    Over
}

public enum VideoRewardType {
    None,
    ExtraCoin,
    DoubleCoin,
    ExtraLife
}
