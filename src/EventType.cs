/// <summary>
/// EventManager 的事件类型
/// </summary>
public enum EventType
{
    /// <summary>
    /// Members take numbers from 0 in the order listed, so inserting one renumbers all that follow.
    /// </summary>
    CloseRainbowBG,
    ConsumeOwnedPurchase,
    LevelChange,
    SetLockID,
    ShowRainbowBG,
    ShowTextContent,
    UpdateDressUp,
    UpdateLevelText,
    UpdateMoneyText,
    UpdateProps,
}
