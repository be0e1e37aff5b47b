/// <summary>
/// HMS 应用内支付的结果码
/// </summary>
public static class OrderStatusCode
{
    /// <summary>
    /// The codes that payment results report through their getReturnCode method are compared
    /// against these.
    /// </summary>
    public const int ORDER_STATE_SUCCESS = 0;
    public const int ORDER_STATE_CANCEL = 60000;
    public const int ORDER_PRODUCT_OWNED = 60051;
}
