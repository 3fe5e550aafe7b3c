/*
 * Ordered, indexable list of Variable objects, also used for a variable's chunks.
 */
using System.Collections.ObjectModel;

namespace Teldetix.FileFormats.SPSS.SpssDataset
{
    public class VariablesCollection : Collection<Variable>
    {
        public VariablesCollection()
        {
           
        }
    }
}
