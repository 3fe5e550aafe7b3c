/*
 * A selected cell exposes a read-only Reference plus a query, restriction and row that callers can
 * change.
 */
namespace Teldetix.Ntable
{
    public interface IRawDataInquiryCell
    {
        object Reference { get; }

        string Query { get; set; }

        string Restriction { get; set; }

        int Row { get; set; }
    }
}
