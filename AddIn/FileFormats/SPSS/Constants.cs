namespace Teldetix.FileFormats.SPSS
{
    /// <summary>
    /// This en extension contains all constants ued in our libs,
    /// which not explicitly rules the application
    /// </summary>
    internal static class Constants
    {
        #region File Format related

        /// <summary>
        /// The file's 8-byte value slot.
        /// </summary>
        public const int BlockByteSize = 8;

        #endregion File Format related
    }
}
