/// <summary>
/// 窗户类型，数值即 GenrateWindowManager.WindowsPrefabs 的下标
/// </summary>
public enum WindowType
{
    Normal,
    Angle,
    Rianbow,
    Giraffe,
}

/// <summary>
/// 窗户上的题目类型
/// </summary>
public enum WindowQuestionType
{
    None,
    WrongAnswer,
    Answer,
}
