/*
 * Holds one wizard field's text plus three flags, stored through DataContractSerializer under a
 * fixed contract namespace; the flags are nullable, so each can be absent as well as true or
 * false.
 */
using System.Runtime.Serialization;

namespace Teldetix.Ntable.MainWizard
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Tabulator.MainWizard")]
    public class FieldSkeleton
    {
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
