/// <summary>
/// 音效ID（音效表的Id）
/// </summary>
public enum AudioEffEnum
{
    CLOSE = 255, //点击音
}

public static class SoundIndex
{
    public const int System_Click = 255; //点击音
}

public static class AudioNameType
{
    public const int 选择音 = 255;
}
