/*
 * List of formula entries for one question; each entry holds Range and Text fields, a name, two
 * overview flags and four nullable PartInPercent values. The constructors fill Entries, Range and
 * Text, so objects built in code never start with nulls.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Teldetix.Contracts.Questions {
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Tabulator.MainWizard")]
    public class FormulasSkeleton {
        /// <summary>
        /// DataContractSerializer does not run constructors when reading, so a document lacking
        /// Entries yields null here, not an empty list.
        /// </summary>
        public FormulasSkeleton() {
            Entries = new List<Entry>();
        }

        [DataMember]
        public List<Entry> Entries { get; set; }

        [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Tabulator.MainWizard")]
        public class Entry {
            public Entry() {
                Range = new FieldSkeleton();
                Text = new FieldSkeleton();
            }

            /// <summary>
            /// The XML element is Range_v2, so renaming the property leaves stored data readable,
            /// while changing the Name does not.
            /// </summary>
            [DataMember(Name = "Range_v2")]
            public FieldSkeleton Range { get; set; }

            [DataMember(Name = "Text_v2")]
            public FieldSkeleton Text { get; set; }

            [DataMember]
            public string Name { get; set; }

            [DataMember]
            public bool Overview { get; set; }

            [DataMember]
            public bool OnlyOverview { get; set; }

            [DataMember]
            public string PartInPercent_NamedRange { get; set; }

            /// <summary>
            /// Nullable, so an unset value stays null instead of reading as 0.
            /// </summary>
            [DataMember]
            public double? PartInPercent_NamedRangeValue { get; set; }

            [DataMember]
            public int? PartInPercent_NumeratorIndex { get; set; }

            [DataMember]
            public double? PartInPercent_NumeratorValue { get; set; }
        }
    }
}
