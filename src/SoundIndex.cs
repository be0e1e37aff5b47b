/// <summary>
/// 音效ID（音效表的Id）
/// </summary>
public static class SoundIndex
{
    public const int System_Click = 255; //点击音
}
