namespace Quadato.Core.Tools
{

    #region enum CellOffset
    /// <summary>
    /// Cell offsheet
    /// </summary>
    public enum CellOffset
    {
        /// <summary>
        /// nothing.
        /// </summary>
        None,

        /// <summary>
        /// Relative shift to the left side.
        /// </summary>
        Left,

        /// <summary>
        /// Relative shift to the right side.
        /// </summary>
        Right,

        /// <summary>
        /// Relative shift above.
        /// </summary>
        Above,

        /// <summary>
        /// Relative shift below it.
        /// </summary>
        Below
    }
    #endregion
}
