/*
 * Ordered, indexable list of Record objects with no added behavior.
 */
using System.Collections.ObjectModel;

namespace Teldetix.FileFormats.SPSS.SpssDataset
{
    public class RecordCollection : Collection<Record>
    {
        public RecordCollection()
        {
           
        }
    }
}
