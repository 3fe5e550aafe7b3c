/*
 * Keeps the value rows of a question: each entry links a range field and a text field with a code
 * and formatting switches for the text and the code. The list starts empty for objects built in
 * code.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Teldetix.Ntable.MainWizard
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Tabulator.MainWizard")]
    public class ValuesSkeleton
    {
        public ValuesSkeleton()
        {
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
            /// Range and Text are stored under these fixed element names, so the names must stay as
            /// they are for saved data to load.
            /// </summary>
            [DataMember(Name = "Range_v2")]
            public FieldSkeleton Range { get; set; }

            [DataMember(Name = "Text_v2")]
            public FieldSkeleton Text { get; set; }

            [DataMember]
            public bool TextBold { get; set; }

            [DataMember]
            public bool TextItalic { get; set; }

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
