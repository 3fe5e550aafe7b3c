/*
 * Question kinds; Single goes over the wire as Regular and Matrix as Battery, and the others by
 * their own names.
 */
using System.Runtime.Serialization;

namespace Teldetix.Contracts.Questions {
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Teldetix.Ntable.MainWizard")]
    public enum QuestionTypesEnum {
        [EnumMember]
        None,
        [EnumMember(Value="Regular")]
        Single,
        [EnumMember(Value = "Battery")]
        Matrix,
        [EnumMember]
        Multiple,
        [EnumMember]
        Open,
        [EnumMember]
        Quantity
    }
}
