/*
 * Wraps one case's values, readable by position or through a Variable's Index, and keeps the
 * dataset that owns it.
 */
using System;

namespace Teldetix.FileFormats.SPSS.SpssDataset
{
    public class Record
    {
        object[] _data;

        SpssDataset _dataset;

        internal Record(object[] data, SpssDataset dataset)
        {
            _data = data;
            _dataset = dataset;
        }

        public object this[int index]
        {
            get
            {
                // An index outside the array throws IndexOutOfRangeException.
                return _data[index];
            }
        }

        public object this[Variable variable]
        {
            get
            {
                return this[variable.Index];
            }
        }
    }
}
