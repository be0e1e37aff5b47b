/// <summary>
/// 登录方式，顺序与 SelecetLoginTypePanel.BtnList 一致
/// </summary>
public enum LoginType
{
    Weixin,
    QQ,
    Weibo,
    fgkd,
    fdsa,
}
