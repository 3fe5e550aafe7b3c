/*
 * Describes the query behind a question: its type, a restriction string, column entries and the
 * range fields used by the regular, open and multiple kinds. It is serialized with the other
 * wizard skeletons, and Clone copies it for editing.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Teldetix.Ntable.MainWizard
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Tabulator.MainWizard")]
    public class QuerySkeleton
    {
        public QuerySkeleton()
        {
            Entries = new List<Entry>();
        }

        /// <summary>
        /// The entry list is new and holds fresh Entry objects, but every FieldSkeleton, including
        /// the four range fields, is shared with the original. Changing a field's Text through the
        /// copy therefore changes the source too.
        /// </summary>
        public QuerySkeleton Clone()
        {
            return new QuerySkeleton()
            {
                Type = Type,
                Entries = Entries.Select(e => e.Clone()).ToList(),
                Restriction = Restriction,
                Range_Regular = Range_Regular,
                Range_Open = Range_Open,
                Range_Multiple = Range_Multiple,
                ValueToCount_Multiple = ValueToCount_Multiple
            };
        }

        [DataMember]
        public QuestionTypesEnum Type { get; set; }

        [DataMember]
        public List<Entry> Entries { get; set; }

        [DataMember]
        public string Restriction { get; set; }

        /// <summary>
        /// The property name and the stored name differ, so existing data is read through
        /// "Range_v2", not "Range_Regular".
        /// </summary>
        [DataMember(Name = "Range_v2")]
        public FieldSkeleton Range_Regular { get; set; }

        [DataMember(Name = "Range_Open_v2")]
        public FieldSkeleton Range_Open { get; set; }

        [DataMember(Name = "Range_Multiple_v2")]
        public FieldSkeleton Range_Multiple { get; set; }

        [DataMember(Name = "ValueToCount_Multiple_v2")]
        public FieldSkeleton ValueToCount_Multiple { get; set; }

        [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Tabulator.MainWizard")]
        public class Entry
        {
            public Entry()
            {
                Column = new FieldSkeleton();
                Text = new FieldSkeleton();
            }

            /// <summary>
            /// Copies only the references, so the clone and the source share the same Column and
            /// Text objects.
            /// </summary>
            public Entry Clone()
            {
                return new Entry()
                {
                    Column = Column,
                    Text = Text
                };
            }

            [DataMember(Name = "Column_v2")]
            public FieldSkeleton Column { get; set; }

            [DataMember(Name = "Text_v2")]
            public FieldSkeleton Text { get; set; }
        }
    }
}
