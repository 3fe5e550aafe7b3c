using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Teldetix.Survey;

namespace Teldetix.Survey
{
    /// <summary>
    /// List of the missing values
    /// </summary>
    public class Missings : List<double>
    {
        /// <summary>
        /// When true means this is a range values - from smallest to biggest
        /// When false - misssing values
        /// A bounds included
        /// </summary>
        public Boolean IsRange { get; set; }

        /// <summary>
        /// Formats the second element with " - " when IsRange is set and with ", " otherwise; any
        /// further elements always use ", ". For example [1,5] as a range gives "1 - 5".
        /// </summary>
        public override string ToString()
        {
            StringBuilder ret = new StringBuilder();
            var count = Count;
            var i=-1;
            if (++i < count)
                ret.Append(this[i]);
            if (++i < count)
                ret.Append(IsRange ? " - " : ", ")
                    .Append(this[i]);
            for (;++i < count;)
                ret.Append(", ")
                    .Append(this[i]);
            return ret.ToString();
        }
    }
}
