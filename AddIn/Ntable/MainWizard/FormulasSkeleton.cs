/*
 * Stores a question's list of formula entries as a data contract. Each entry pairs a range field
 * and a text field with a name, overview switches and percentage settings that hold either a named
 * range, an index or a literal value.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Teldetix.Ntable.MainWizard
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Tabulator.MainWizard")]
    public class FormulasSkeleton
    {
        public FormulasSkeleton()
        {
            // DataContractSerializer does not run constructors, so this empty list only exists for
            // objects built in code.
            Entries = new List<Entry>();
        }

        [DataMember]
        public List<Entry> Entries { get; set; }

        [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Tabulator.MainWizard")]
        public class Entry
        {
            public Entry()
            {
                Range = new FieldSkeleton();
                Text = new FieldSkeleton();
            }

            /// <summary>
            /// The stored element name is fixed here, so renaming the property keeps saved files
            /// readable, but changing Name does not.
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

            [DataMember]
            public double? PartInPercent_NamedRangeValue { get; set; }

            [DataMember]
            public int? PartInPercent_NumeratorIndex { get; set; }

            [DataMember]
            public double? PartInPercent_NumeratorValue { get; set; }
        }
    }
}
