/*
 * Alignment choices coded as integers: left 0, right 1, centre 2.
 */
namespace Teldetix.FileFormats.SPSS.SpssDataset
{
    public enum Alignment
    {
        Left = 0,
        Right = 1,
        Centre = 2,
    }
}
