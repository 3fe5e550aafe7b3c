/*
 * Multiple-response option row. The column may be left blank to mark the row unused, and the label
 * is required only when a column is chosen. Percent is kept for the owner to fill in.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace Teldetix.Ntable.MainWizard
{
	class QueryItem_Multiple : QueryItem_Base
	{
		public QueryItem_Multiple(IMainWizardEngine mainWizardEngine, SmartTextField range, Restriction restriction) : base(mainWizardEngine, range, restriction)
		{
			Column.ValueChanged += Column_ValueChanged;
			Column.WarningIfAutoFill = true;
			Column.ErrorIfEmpty = false;
			// Puts a blank choice first, to go with ErrorIfEmpty being false.
			Column.PossibleValues = new[] { "" }.Concat(Column.PossibleValues).ToArray();
			_inited = true;
		}

		double? _percent;
		public double? Percent
		{
			get { return _percent; }
			set
			{
				if (_percent == value)
					return;
				_percent = value;
				NotifyPropertyChanged();
			}
		}

		public void InitCheckingForEmptyRows()
		{
			Label.ErrorIfEmpty = !string.IsNullOrWhiteSpace(Column.Value);
		}

		public event Action<QueryItem_Multiple> SelectedColumnChanged;
		void Column_ValueChanged(string newValue)
		{
			if (!_inited)
				return;

			// A blank column clears Abs and Percent and skips both selection and notification.
			if (string.IsNullOrWhiteSpace(newValue))
			{
				Label.ErrorIfEmpty = false;
				Abs = null;
				Percent = null;
			}
			else
			{
				Label.ErrorIfEmpty = true;

				SelectColumnInExcel();

				SelectedColumnChanged?.Invoke(this);
			}
		}

		void SelectColumnInExcel()
		{
			if (!Column.IsIncorrect)
				_mainWizardEngine.SelectColumns(new[] { Column.Value });
		}

		/// <summary>
		/// Never carries the "$" prefix, whatever the restriction.
		/// </summary>
		public override string Query => string.Format("{0}(#1)", Column.Value);
	}
}
