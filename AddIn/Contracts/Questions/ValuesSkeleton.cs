/*
 * List of value entries for one question; each entry pairs Range and Text fields with a code
 * string and with bold, italic and gray-level settings for the text and the code.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Teldetix.Contracts.Questions {
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Tabulator.MainWizard")]
    public class ValuesSkeleton {
        public ValuesSkeleton() {
            Entries = new List<Entry>();
        }

        [DataMember]
        public List<Entry> Entries { get; set; }

        [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Tabulator.MainWizard")]
        public class Entry {
            /// <summary>
            /// These fields exist only for entries built in code; an entry read from XML without
            /// Range_v2 or Text_v2 keeps them null.
            /// </summary>
            public Entry() {
                Range = new FieldSkeleton();
                Text = new FieldSkeleton();
            }

            [DataMember(Name = "Range_v2")]
            public FieldSkeleton Range { get; set; }

            [DataMember(Name = "Text_v2")]
            public FieldSkeleton Text { get; set; }

            [DataMember]
            public bool TextBold { get; set; }

            [DataMember]
            public bool TextItalic { get; set; }

            /// <summary>
            /// A plain int with no range check in this class.
            /// </summary>
            [DataMember]
            public int TextGrayLevel { get; set; }

            [DataMember]
            public string Code { get; set; }

            [DataMember]
            public bool CodeBold { get; set; }

            [DataMember]
            public bool CodeItalic { get; set; }
        }
    }
}
