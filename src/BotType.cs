public enum BotType
{
    BOAR,
    BEAR,
    LIONESS,
    GOAT,
    LION,
    RABBIT
}

/// <summary>
/// Bot sets an animator trigger of the same name for each state.
/// </summary>
public enum BotState
{
    ATACK,
    RUN,
    EAT
}
