/// <summary>
/// 所有界面，数值即UI表的Id；名字即预制体 Prefabs/UI/ 下的名字
/// </summary>
public enum UIType
{
    LoginView = 1,
    MainUI,
    GameViewUI,
    ChapterUI,
    SetPanel,
    SignInPanel,
    ShopPanel,
    BackPackPanel,
    GoldShopPanel,
    PausePanel,
    PassReward,
    PropExplain,
}

/// <summary>
/// 打开界面时携带的消息类型
/// </summary>
public enum OpenUIMsgType
{
    None,
    PropsID,
}
