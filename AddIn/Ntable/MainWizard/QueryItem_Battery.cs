/*
 * Battery item: a query on a single column. A column change selects that column through the
 * engine, recomputes the "min to max" text, and raises SelectedColumnChanged. CheckTotal adds up
 * the tabulated totals over several ranges and records whether they match Abs in
 * AbsMatchingDataStatus.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace Teldetix.Ntable.MainWizard
{
	class QueryItem_Battery : QueryItem_Base
	{
		public QueryItem_Battery(IMainWizardEngine mainWizardEngine, SmartTextField range, Restriction restriction) : base(mainWizardEngine, range, restriction)
		{
			Column.ValueChanged += Column_ValueChanged;
			Column.WarningIfAutoFill = true;
			// Set last, so Column_ValueChanged and CheckCalcAbilityAndCalc stay inert until the
			// constructor finishes.
			_inited = true;
		}

		public event Action<QueryItem_Battery> SetCurrentRequest;
		public void SetCurrent()
		{
			SetCurrentRequest?.Invoke(this);
		}

		bool _canAddNewItemAfterThis;
		public bool CanAddNewItemAfterThis
		{
			get { return _canAddNewItemAfterThis; }
			set
			{
				_canAddNewItemAfterThis = value;
				NotifyPropertyChanged();
			}
		}

		public event Action<QueryItem_Battery> SelectedColumnChanged;
		void Column_ValueChanged(string newValue)
		{
			if (!_inited)
				return;

			SelectColumnInExcel();

			RecalcuateMinMax();

			SelectedColumnChanged?.Invoke(this);
		}

		void SelectColumnInExcel()
		{
			if (!Column.IsIncorrect)
				_mainWizardEngine.SelectColumns(new[] { Column.Value });
		}

		public void RecalcuateMinMax()
		{
			// Rounds both ends to 4 places, e.g. Min 1.23456 and Max 9 give "1.2346 to 9". A
			// missing bound gives null.
			var mm = _mainWizardEngine.Tabulation.CalculateMinMax(Column.Value);
			if (mm != null && mm.Min != null && mm.Max != null)
				MinMax = string.Format("{0} to {1}", Math.Round(mm.Min.Value, 4), Math.Round(mm.Max.Value, 4));
			else
				MinMax = null;
		}

		public event Action<string> MinMaxChanged;

		volatile string _minMax;
		public string MinMax
		{
			get { return _minMax; }
			protected set
			{
				if (_minMax != value)
				{
					_minMax = value;
					NotifyPropertyChanged();
					// Raised after the property-change notice and carries the new text, which may
					// be null.
					MinMaxChanged?.Invoke(MinMax);
				}
			}
		}

		/// <summary>
		/// Sums the totals over all ranges and compares the sum with Abs within 1e-8. A range that
		/// throws or yields no result adds nothing to the sum. A null Abs counts as a mismatch. An
		/// item that cannot calculate passes, with a null total.
		/// </summary>
		public bool CheckTotal(string[] ranges, out double? total)
		{
			if (CanCalculate)
			{
				// Starting at 0 means an empty ranges array gives a total of 0, which matches only
				// an Abs of 0.
				total = 0;
				foreach (var r in ranges)
				{
					try
					{
						total += Calculate(r, TabulationType.OnlyForAbs).Result1 ?? 0;
					}
					catch { }
				}
				if (Abs == null)
				{
					AbsMatchingDataStatus.Status = ColorStatus.NotOK;
					return false;
				}
				else
				{
					if (Math.Abs(total.Value - Abs.Value) < 0.00000001)
					{
						AbsMatchingDataStatus.Status = ColorStatus.OK;
						return true;
					}
					else
					{
						AbsMatchingDataStatus.Status = ColorStatus.NotOK;
						return false;
					}
				}
			}
			else
			{
				AbsMatchingDataStatus.Status = ColorStatus.OK;
				total = null;
				return true;
			}
		}

		/// <summary>
		/// A non-empty restriction adds a "$" prefix: column Q1 gives "$Q1(#1)", otherwise
		/// "Q1(#1)".
		/// </summary>
		public override string Query => (Restriction.Query.IsEmpty ? "" : "$") + string.Format("{0}(#1)", Column.Value);
	}
}
