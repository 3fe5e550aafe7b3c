/*
 * Binds a SmartTextField's value to a view. Edits from the view update the local value and notify
 * at once, then hand a write back to the field to ProcCallCombiner with a delay of _timeout
 * milliseconds. Changes coming from the field update the local value directly without queuing a
 * write back, and a notification is raised only if the value differs.
 */
using System;

namespace Teldetix.Ntable.MainWizard
{
    internal class SmartTextFieldModel : NotifyPropertyChangedClass
    {
        private readonly SmartTextField _smartTextField;

        /// <summary>
        /// Volatile because the queued write-back closure reads and writes these fields as well as
        /// the setter.
        /// </summary>
        private volatile string _value;
        /// <summary>
        /// True while the write to ValueFromModel runs. Sets arriving during that time are ignored.
        /// </summary>
        private volatile bool _dontChangeValue;
        private readonly ProcCallCombiner _procCallCombiner = new ProcCallCombiner();
        protected int _timeout = 300;

        public SmartTextFieldModel(SmartTextField smartTextField)
        {
            _smartTextField = smartTextField;
            _value = _smartTextField.ValueFromModel;
            _smartTextField.ValueChangedToModel += OnValueChanged;
            DataStatus = new DataStatusModel(_smartTextField.DataStatus);
        }

        public string Value
        {
            get
            {
                return _value;
            }
            set
            {
                if (_value == value) return;
                if (_dontChangeValue) return;
                _value = value;
                NotifyPropertyChanged("Value");
                // The closure reads _value when it runs, not when it is queued. If several edits
                // arrive, the write carries the value current at that moment.
                Action c = () =>
                    {
                        try
                        {
                            _dontChangeValue = true;
                            _smartTextField.ValueFromModel = _value;
                        }
                        finally
                        {
                            _dontChangeValue = false;
                        }
                    };
                _procCallCombiner.ProcExecInMainThreadSafe(c, TimeSpan.FromMilliseconds(_timeout));
            }
        }

        /// <summary>
        /// Does not go through the setter, so a value coming from the field is never queued to be
        /// written back to it.
        /// </summary>
        private void OnValueChanged(string newValue)
        {
            if (_value != newValue)
            {
                _value = newValue;
                NotifyPropertyChanged("Value");
            }
        }

        public DataStatusModel DataStatus { get; private set; }
        public void TurnOffAutoFillIfNotEmpty()
        {
	        _smartTextField.TurnOffAutoFillIfNotEmpty();
        }
    }

}
