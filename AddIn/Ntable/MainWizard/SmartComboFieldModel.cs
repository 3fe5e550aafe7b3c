/*
 * Extends the text field wrapper with the combo's possible values. They are copied into an array
 * at construction and replaced by the event's array whenever the field raises
 * PossibleValuesChanged. The delay before each edit is written back shortens from 300 to 200
 * milliseconds.
 */
using System.Linq;

namespace Teldetix.Ntable.MainWizard
{

    internal class SmartComboFieldModel : SmartTextFieldModel
    {
        private readonly SmartComboField _smartComboField;

        public SmartComboFieldModel(SmartComboField smartComboField)
            : base(smartComboField)
        {
            _smartComboField = smartComboField;
            PossibleValues = _smartComboField.PossibleValues.ToArray();
            _smartComboField.PossibleValuesChanged += SmartComboField_PossibleValuesChanged;
            _timeout = 200;
        }

        public string[] PossibleValues { get; private set; }

        private void SmartComboField_PossibleValuesChanged(string[] possibleValues)
        {
            PossibleValues = possibleValues;
            NotifyPropertyChanged("PossibleValues");
        }
    }

}
