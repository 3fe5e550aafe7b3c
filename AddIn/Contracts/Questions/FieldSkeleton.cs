/*
 * One form field: its text plus three nullable flags, where null means the flag was never set, as
 * distinct from false.
 */
using System.Runtime.Serialization;

namespace Teldetix.Contracts.Questions {
    /// <summary>
    /// The attribute fixes the XML namespace, which must match that of stored data for it to read
    /// back.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Tabulator.MainWizard")]
    public class FieldSkeleton {
        [DataMember]
        public string Text { get; set; }

        [DataMember]
        public bool? TextIsAutoFilled { get; set; }

        [DataMember]
        public bool? WarningIfIsAutoFilled { get; set; }

        [DataMember]
        public bool? WarningIfIsEmpty { get; set; }
    }
}
