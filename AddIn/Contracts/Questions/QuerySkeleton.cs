/*
 * Query settings of one question: its type, entries pairing a Column and a Text field, a
 * restriction string and four FieldSkeleton ranges. Clone builds a new list of cloned entries and
 * copies the other members, so the copy's list can change without touching the original.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Teldetix.Contracts.Questions {
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Tabulator.MainWizard")]
    public class QuerySkeleton {
        public QuerySkeleton() {
            Entries = new List<Entry>();
        }

        /// <summary>
        /// FieldSkeleton instances are shared: copy and original hold the same range objects, and
        /// entries share Column and Text, so setting copy.Range_Open.Text changes the original too,
        /// while assigning a new FieldSkeleton does not. If Entries is null, as after reading a
        /// document without it, Select throws ArgumentNullException.
        /// </summary>
        public QuerySkeleton Clone() {
            return new QuerySkeleton() {
                Type = Type,
                Entries = Entries.Select(e => e.Clone()).ToList(),
                Restriction = Restriction,
                Range_Regular = Range_Regular,
                Range_Open = Range_Open,
                Range_Multiple = Range_Multiple,
                ValueToCount_Multiple = ValueToCount_Multiple,
            };
        }

        [DataMember]
        public QuestionTypesEnum Type { get; set; }

        [DataMember]
        public List<Entry> Entries { get; set; }

        [DataMember]
        public string Restriction { get; set; }

        /// <summary>
        /// Range_Regular is written as Range_v2; element names, not property names, must match
        /// stored data.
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
        public class Entry {
            public Entry() {
                Column = new FieldSkeleton();
                Text = new FieldSkeleton();
            }

            /// <summary>
            /// Copies only the references of Column and Text.
            /// </summary>
            public Entry Clone() {
                return new Entry() {
                    Column = Column,
                    Text = Text,
                };
            }

            [DataMember(Name = "Column_v2")]
            public FieldSkeleton Column { get; set; }

            [DataMember(Name = "Text_v2")]
            public FieldSkeleton Text { get; set; }
        }
    }
}
