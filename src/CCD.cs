/// <summary>
/// Holds one static, writable URL string for fetching remote content.
/// </summary>
internal class CCD
{
    public static string cds_url = "https://assetstreaming-content.unity.cn/client_api/v1/buckets/YOUR_BUCKET_ID/release_by_badge/latest/entry_by_path/content";
}
