/*
 * Models one row of the wizard's query list: a column picked from the engine's raw data columns, a
 * label, a shared range field and a restriction. CheckCalcAbilityAndCalc checks the column and
 * restriction, sets CanCalculate, and then runs an abs-only tabulation over Range to fill Abs.
 * LocationsOfAllCells finds the matching cells lazily and keeps them until CanCalculate flips or a
 * new check clears them. Add and remove requests are raised as events for the owner to handle.
 * Subclasses supply the Query text and set _inited before the item will calculate.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using Teldetix.Contracts.Questions;

namespace Teldetix.Ntable.MainWizard
{
	abstract class QueryItem_Base : BaseModel
	{
		/// <summary>
		/// When its query is not empty, it is passed to every Calculate and FindCells call.
		/// </summary>
		protected Restriction Restriction { get; }

		public event Action<QueryItem_Base> AddItemAfterThisRequest;		
		public void AddNewItemAfterThis()
		{
			AddItemAfterThisRequest?.Invoke(this);
		}

		public event Action<QueryItem_Base> RemoveThisItemRequest;
		public void Remove()
		{
			RemoveThisItemRequest?.Invoke(this);
		}

		bool _canBeRemoved = true;
		public bool CanBeRemoved
		{
			get { return _canBeRemoved; }
			set
			{
				_canBeRemoved = value;
				NotifyPropertyChanged();
			}
		}
		public SmartComboField Column { get; }
		public SmartTextField Label { get; }
		public SmartTextField Range { get; }

		double? _abs;
		public double? Abs
		{
			get { return _abs; }
			protected set
			{
				if (_abs != value)
				{
					_abs = value;
					NotifyPropertyChanged();
				}
			}
		}

		volatile bool _canCalculate;
		public bool CanCalculate
		{
			// Reports false until _inited is set, so an item still being constructed never counts
			// as calculable.
			get { return _canCalculate && _inited; }
			private set
			{
				if (_canCalculate != value)
				{
					_canCalculate = value;
					// Clearing the cache makes LocationsOfAllCells search again under the new
					// state.
					_locationsOfAllCells = null;
					// Once the item can't calculate, Abs and the matching status are reset so
					// stale results don't remain.
					if (!value)
					{
						Abs = null;
						AbsMatchingDataStatus.Status = ColorStatus.OK;
					}
				}
			}
		}

		public DataStatus AbsMatchingDataStatus { get; }

		public void SelectCells()
		{
			if (CanCalculate)
				_mainWizardEngine.SelectCells(LocationsOfAllCells);
		}
		public ITabulationResult Calculate(string range, TabulationType type = TabulationType.OnlyForAbs)
		{
			if (!CanCalculate)
				return null;
			// An empty restriction query is sent as null instead of its value.
			var restriction = Restriction.Query.IsEmpty ? null : Restriction.Query.Value;
			return _mainWizardEngine.Tabulation.Calculate(Query, range, restriction, type);
		}
		public RowCol[] FindCells(string range)
		{
			if (!CanCalculate)
				return null;
			var restriction = Restriction.Query.IsEmpty ? null : Restriction.Query.Value;
			return _mainWizardEngine.Tabulation.FindCells(Query, range, restriction);
		}

		protected QueryItem_Base(IMainWizardEngine mainWizardEngine, SmartTextField range, Restriction restriction) : base(mainWizardEngine)
		{
			AbsMatchingDataStatus = new DataStatus();
			// Sub statuses roll the errors of the fields into this item's MainDataStatus.
			MainDataStatus.AddSubStatus(AbsMatchingDataStatus);

			Range = range;

			Label = new SmartTextField() { ErrorIfEmpty = true };
			MainDataStatus.AddSubStatus(Label.MainDataStatus);

			Restriction = restriction;

			Column = new SmartComboField() { ErrorIfEmpty = true, PossibleValues = _mainWizardEngine.RawDataColumns };
			MainDataStatus.AddSubStatus(Column.DataStatus);
		}

		public void CheckCalcAbilityAndCalc()
		{
			// Does nothing until a subclass marks the item initialised.
			if (!_inited)
				return;
			AbsMatchingDataStatus.Status = ColorStatus.OK;
			if (Column.IsEmpty || Column.IsIncorrect)
			{
				Column.DataStatus.Message = "Please, choose a correct column";
				CanCalculate = false;
			}
			else
			{
				CanCalculate = !Restriction.Query.IsIncorrect;
				// Cleared even when CanCalculate did not change, because the column or range may
				// have.
				_locationsOfAllCells = null;
				if (CanCalculate)
				{
					if (!Range.IsEmpty)
					{
						// A tabulation failure, such as unusable range text, marks Range incorrect
						// and shows the exception message instead of propagating.
						try
						{
							var result = Calculate(Range.Value, TabulationType.OnlyForAbs);
							Range.IsIncorrect = false;
							Abs = result.Result1;
						}
						catch (Exception ex)
						{
							Range.IsIncorrect = true;
							Range.DataStatus.Message = ex.Message;
							Abs = null;
						}
					}
					else
					{
						Abs = null;
					}
				}
			}
		}

		public abstract string Query { get; }

		RowCol[] _locationsOfAllCells;
		public RowCol[] LocationsOfAllCells
		{
			get
			{
				if (_locationsOfAllCells == null)
				{
					// Only a nonzero Abs triggers a search. A null or zero Abs gives an empty
					// array, and so does a failed search, and that empty array is then cached.
					if (Abs != null && Abs != 0)
					{
						try { _locationsOfAllCells = FindCells(Range.Value); }
						catch { _locationsOfAllCells = new RowCol[0]; }
					}
					else
						_locationsOfAllCells = new RowCol[0];
				}
				return _locationsOfAllCells;
			}
		}

		public void SkipWarnings()
		{
			Column.SkipWarnings();
			Label.SkipWarnings();
		}
	}

	class QueryItem_BaseContracts : QueryItem_Base
	{
		public QueryItem_BaseContracts(IMainWizardEngine mainWizardEngine, SmartTextField range, Restriction restriction) : base(mainWizardEngine, range, restriction) { }

		public override string Query => null;
	}
}
