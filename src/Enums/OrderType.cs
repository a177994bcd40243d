namespace BRARORIA.SPL.Enums
{
    /// <summary>
    /// 排序方式
    /// </summary>
    public enum OrderType
    {
        /// <summary>
        /// Numbering starts at 1, so an unset value of 0 is neither ascending nor descending.
        /// </summary>
        ASC=1,
        DESC=2,
    }
}
