namespace LiDarHelper.Public
{
    /// <summary>A scanner's answer to <see cref="LiDarCmd.QueryNet"/>.</summary>
    public class QueryNet
    {
        public string SerialNo { get; set; }
    }
}
