/*
 * Wraps a restriction so its Query field can be bound through a SmartTextFieldModel.
 */
namespace Teldetix.Ntable.MainWizard
{
    internal class RestrictionModel : NotifyPropertyChangedClass
    {
        public RestrictionModel(Restriction restriction)
        {
            Query = new SmartTextFieldModel(restriction.Query);            
        }

        public SmartTextFieldModel Query { get; private set; }
    }
}
