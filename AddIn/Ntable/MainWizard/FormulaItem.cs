/*
 * Holds one formula row of a table wizard: its kind (a name such as Avg or Top), a cell range, a
 * label, and the computed absolute and relative results. Changing the name, range inputs, query or
 * Part in % links calls Recalculate, which first checks the range and then either asks the query
 * for a tabulation or divides two linked numbers. The label is regenerated from the name and range
 * whenever auto-fill is on. Show state flags decide whether the row appears in the sub-question,
 * the overview or both, and the last row always reports None.
 */
using Teldetix.Contracts.Questions;
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace Teldetix.Ntable.MainWizard
{
  public class FormulaItem : BaseGridItem
  {
    #region Names 
    /// <summary>
    /// The empty first entry is the None kind; the list is what Formulas.Paste matches pasted names
    /// against.
    /// </summary>
    public string[] NameTypes { get; } = new[] {"", Top, Low, Sum, Avg, StDev, Median, PartInPercent};

    public const string None = "";
    public const string Low = "Low";
    public const string Top = "Top";
    public const string Sum = "Sum";
    public const string Avg = "Avg";
    public const string StDev = "StDev";
    public const string Median = "Median";
    public const string PartInPercent = "Part in %";
    #endregion

    #region Name dependent fields
    string _name = "";
    /// <summary>
    /// Read as bit flags: the Overview and OnlyOverview properties test the Overview and
    /// SubQuestion bits of this value.
    /// </summary>
    volatile FormulaShowState _showState = FormulaShowState.SubQuestion;
    #endregion

    #region PartInPercent fields 
    string _partInPercent_NamedRange;
    double? _partInPercent_NamedRangeValue;
    double? _partInPercent_NumeratorValue;
    FormulaItem _partInPercent_Numerator;
    #endregion

    private RowCol[] _locationsOfAllCells;

    #region Constructor

    public FormulaItem(IMainWizardEngine mainWizardEngine)
      : base(mainWizardEngine)
    {
      Label.WarningIfAutoFill = true;
      // No skeleton is loaded here, so the item only becomes ready for Recalculate.
      _inited = true;
    }
    public FormulaItem(IMainWizardEngine mainWizardEngine, FormulasSkeleton.Entry skeleton)
      : base(mainWizardEngine)
    {
      _name = skeleton.Name;
      // Any Overview value other than false takes the else branch. With Overview false,
      // OnlyOverview true maps to None and false to SubQuestion; otherwise OnlyOverview true maps
      // to Overview and false to SubQuestionAndOverview.
      if (skeleton.Overview == false)
        _showState = skeleton.OnlyOverview ? FormulaShowState.None : FormulaShowState.SubQuestion;
      else
        _showState = skeleton.OnlyOverview ? FormulaShowState.Overview : FormulaShowState.SubQuestionAndOverview;
      Range.LoadFromSkeleton(skeleton.Range);
      Label.LoadFromSkeleton(skeleton.Text);

      PartInPercent_NamedRange = skeleton.PartInPercent_NamedRange;
      PartInPercent_NamedRangeValue = skeleton.PartInPercent_NamedRangeValue;
      PartInPercent_NumeratorValue = skeleton.PartInPercent_NumeratorValue;
      // _inited is set only after the three Part in % setters, so the Recalculate calls they make
      // return at once instead of working on a half-loaded item.
      _inited = true;

      AnalyzeAndSetExpressionForLabel();
    }
    #endregion

    #region Exact values with fixed number of decimals
    /// <summary>
    /// The number of decimals is the length of the text after the first '.' or ','. For example,
    /// "0.00" splits into "0" and "00", giving "F2", so 3.14159 becomes "3.14"; a format with no
    /// separator gives "F0". A null value gives null.
    /// </summary>
    static string ApplyFormat(double? value, string format)
    {
      if (!value.HasValue)
        return null;
      var tokens = format.Split('.', ',');
      if (tokens.Length >= 2)
        return value.Value.ToString("F" + tokens[1].Length);
      return value.Value.ToString("F0");
    }

    public override string AbsFormatted => AddIn.ExecSafe(() => ApplyFormat(Abs, MainWizardEngine.TableSettings.NumberFormatAbs));
    public override string ValueFormatted => AddIn.ExecSafe(() =>
    {
      // Top, Low, Part in % and an empty name keep the percent format; only the four statistic
      // kinds use their own.
      var format = MainWizardEngine.TableSettings.NumberFormatPercent;
      switch (Name)
      {
        case Sum: format = MainWizardEngine.TableSettings.NumberFormatSum; break;
        case Avg: format = MainWizardEngine.TableSettings.NumberFormatAverage; break;
        case StDev: format = MainWizardEngine.TableSettings.NumberFormatStDev; break;
        case Median: format = MainWizardEngine.TableSettings.NumberFormatMedian; break;
      }
      return ApplyFormat(Value, format);
    });
    #endregion

    public void ChangeShowState()
    {
      // Cycles SubQuestion, then SubQuestionAndOverview, then Overview, then back. None matches no
      // case and stays None, yet the notification is still raised.
      switch (_showState)
      {
        case FormulaShowState.SubQuestion:
          ShowState = FormulaShowState.SubQuestionAndOverview;
          break;
        case FormulaShowState.SubQuestionAndOverview:
          ShowState = FormulaShowState.Overview;
          break;
        case FormulaShowState.Overview:
          ShowState = FormulaShowState.SubQuestion;
          break;
      }
      NotifyPropertyChanged("ShowState");
    }
    #region Name propertey and related 
    public string Name
    {
      get
      {
        return _name;
      }
      set
      {
        if (_name != value)
        {
          _name = value;
          // Only the statistic kinds take a range from the query, and only while the range is
          // still auto-filled.
          if (Range.AutoFill)
          {
            if (_name == Avg || _name == StDev || _name == Sum || _name == Median)
              TryToSetRangeFromQuery();
          }
          Recalculate();
        }
        // These notifications and the data-changed event are raised even when the name did not
        // change.
        NotifyPropertyChanged("Name");
        NotifyPropertyChanged("IsPartInPercent");
        RaiseDataChanged();
      }
    }

    void TryToSetRangeFromQuery()
    {
      // Any failure, including CheckRange rejecting the query's range, is swallowed, so the range
      // keeps its previous value.
      try
      {
        var range = Query.GetRange();
        _mainWizardEngine.Tabulation.CheckRange(range);
        // min-max is applied only if the original range is continuous 
        if (!range.Contains(';'))
        {
          var newRange = range;
          range = MainWizardEngine.Tabulation.GetMinMaxRange(new[] {range});
          Range.SetValue = range;
          // The warning marks that the min-max range differs from the range the query gave.
          Range.WarningIfAutoFill = range != newRange;
        }
      }
      catch
      {
      }
    }

    public TabulationType TabulationType
    {
      get
      {
        switch (Name)
        {
          case Sum:
            return TabulationType.Sum;
          case Avg:
            return TabulationType.Average;
          case StDev:
            return TabulationType.StDev;
          case Median:
            return TabulationType.Median;
          default:
            // Top, Low, Part in % and an empty name all use Percent; for Part in %, Recalculate
            // does not call the query with it.
            return TabulationType.Percent;
        }
      }
    }
    void AnalyzeAndSetExpressionForLabel()
    {
      if (Label.AutoFill)
        AutoGenerateLabel(Name, Range.Value ?? "", LangResource, Label);
    }

    public static string AutoGenerateLabel(string name, string range, ILangResource langResource, SmartTextField label = null)
    {
      // Callers without a label of their own get a throwaway field, so only the returned Value
      // matters to them.
      if (label == null)
        label = new SmartTextField();
      // Cleared first, so a name that matches no case, or a Top or Low range that does not parse
      // into two integers, leaves no text behind.
      label.SetValue = null;
      // Top and Low get a label only when the range yields two integers. The span is last - first
      // + 1. For example, 1 and 5 give "Low-5", and 3 and 3 give the single-value text.
      if (name == Top || name == Low)
      {
        // Groups 1 and 2 of _twoValRegex must both parse as integers; otherwise the label stays
        // cleared.
        var match = _twoValRegex.Match(range);
        int first, last;
        if (match.Success && int.TryParse(match.Groups[1].Value, out first) && int.TryParse(match.Groups[2].Value, out last))
        {
          if (name == Low)
          {
            switch (last - first)
            {
              case 0: label.SetValue = langResource.LowValue; break;
              case 1: label.SetValue = langResource.LowTwo; break;
              case 2: label.SetValue = langResource.LowThree; break;
              default: label.SetValue = "Low-" + (last - first + 1); break;
            }
            label.WarningIfAutoFill = true;
          }
          else if (name == Top)
          {
            switch (last - first)
            {
              case 0: label.SetValue = langResource.TopValue; break;
              case 1: label.SetValue = langResource.TopTwo; break;
              case 2: label.SetValue = langResource.TopThree; break;
              default: label.SetValue = "Top-" + (last - first + 1); break;
            }
            label.WarningIfAutoFill = true;
          }
        }
      }
      else 
        switch (name)
        {
          case Sum:
            label.SetValue = langResource.Sum;
            // Statistic labels are fixed texts, so no warning is set, unlike the range-dependent
            // Top and Low labels.
            label.WarningIfAutoFill = false;
            break;
          case Avg:
            label.SetValue = langResource.Average;
            label.WarningIfAutoFill = false;
            break;
          case StDev:
            label.SetValue = langResource.StDev;
            label.WarningIfAutoFill = false;
            break;
          case Median:
            label.SetValue = langResource.Median;
            label.WarningIfAutoFill = false;
            break;
          case FormulaItem.PartInPercent:
            label.SetValue = langResource.PartInPercent;
            label.WarningIfAutoFill = false;
            break;
        }
      return label.Value;
    }
    #endregion

    #region ShowState and related 
    protected override void OnIsLastChanged()
    {
      // The ShowState getter depends on IsLast, so a change of IsLast must be reported as a
      // ShowState change.
      NotifyPropertyChanged("ShowState");
    }
    public FormulaShowState ShowState
    {
      // The last row always reports None, whatever state it has stored.
      get { return IsLast ? FormulaShowState.None : _showState; }
      set
      {
        if (_showState == value)
          return;
        _showState = value;
        NotifyPropertyChanged("ShowState");
        RaiseDataChanged();
      }
    }

    public bool Overview => (_showState & FormulaShowState.Overview) > 0;
    public bool OnlyOverview => (_showState & FormulaShowState.SubQuestion) == 0;
    #endregion

    #region Query 
    public override IQuery Query
    {
      get { return base.Query; }
      set
      {
        // Unsubscribing the old query first means only the current query can trigger Recalculate.
        if (base.Query != null)
          base.Query.RecalculationRequired -= Recalculate;
        base.Query = value;
        if (base.Query != null)
          base.Query.RecalculationRequired += Recalculate;
        Recalculate();
      }
    }
    public override void Recalculate()
    {
      // Calls made during construction, before _inited is set, and calls made while
      // DontRecalculate is on do nothing.
      if (!_inited || DontRecalculate) return;

      var resetResultAndReturn = new Action(()=>
      {
        Abs = null;
        Value = null;
      });
      AnalyzeAndSetExpressionForLabel();
      // Cleared on every recalculation so LocationsOfAllCells is built again from the new range
      // and Abs.
      _locationsOfAllCells = null; // reseting the cached value. It will be recalculated when accessed.
      try
      {
        if (!Range.IsEmpty)
        {
          // A Part in % range is not a tabulation range, so it is not checked here; its inputs are
          // checked further down.
          if (!IsPartInPercent)
          {
            MainWizardEngine.Tabulation.CheckRange(Range.Value);
            Range.IsIncorrect = false;
          }
        }
        else
        {
          // An empty range is an error only when a kind is chosen; a blank row stays quiet.
          Range.ErrorIfEmpty = Name != None;
          if (Range.ErrorIfEmpty)
            Range.DataStatus.Message = "Range must be filled";

          resetResultAndReturn();
          return;
        }
      }
      catch (Exception e)
      {
        Range.IsIncorrect = true;
        Range.DataStatus.Message = e.Message;
        resetResultAndReturn();
        return;
      }

      if (Query == null || !Query.CanCalculate || string.IsNullOrWhiteSpace(Name))
      {
        resetResultAndReturn();
        return;
      }
      // The Part in % checks below return without resetting, so Abs and Value keep whatever they
      // held before.
      if (IsPartInPercent)
      {
        if (PartInPercent_Numerator == null)
        {
          Range.IsIncorrect = true;
          Range.DataStatus.Message = "Formulas item to link to is missing";
          return;
        }
        if (PartInPercent_NumeratorValue == null)
        {
          Range.IsIncorrect = true;
          Range.DataStatus.Message = "Formulas item to link to contains the wrong value";
          return;
        }
        if (PartInPercent_NamedRange == null)
        {
          Range.IsIncorrect = true;
          Range.DataStatus.Message = "Excel row to link to is missing";
          return;
        }
        if (PartInPercent_NamedRangeValue == null)
        {
          Range.IsIncorrect = true;
          Range.DataStatus.Message = "Excel row to link to contains a non-numeric value";
          return;
        }
        if (PartInPercent_NamedRangeValue == 0)
        {
          Range.IsIncorrect = true;
          Range.DataStatus.Message = "Cannot divide by zero:  Excel row to link to should point at a non-zero value.";
          return;
        }
        Abs = PartInPercent_Numerator.Abs;
        // For example, a numerator value of 25 over a named range value of 200 gives 0.125, so
        // Value is 12.5.
        var numShare = PartInPercent_NumeratorValue / PartInPercent_NamedRangeValue;
        Value = numShare * 100;
        Range.IsIncorrect = false;
        return;
      }
      try
      {
        var result = Query.Calculate(Range.Value, TabulationType);
        Abs = result.Result1;
        if (TabulationType == TabulationType.Percent)
        {
          // A missing or zero base leaves Value null instead of dividing. Otherwise, Abs 30 over a
          // query Abs of 120 gives 0.25, so Value is 25.
          if (Query.Abs == null || Query.Abs == 0)
            Value = null;
          else
          {
            var numShare = Abs / Query.Abs;
            Value = numShare * 100;
          }
        }
        else
          Value = result.Result2;
      }
      catch (Exception e)
      {
        Range.IsIncorrect = true;
        Range.DataStatus.Message = e.Message;
        resetResultAndReturn();
      }
    }
    #endregion

    #region PartInPercent_xxx
    public string PartInPercent_NamedRange
    {
      get { return _partInPercent_NamedRange; }
      set
      {
        // Each Part in % setter recalculates even when the value is unchanged.
        _partInPercent_NamedRange = value;
        Recalculate();
      }
    }
    public double? PartInPercent_NamedRangeValue
    {
      get { return _partInPercent_NamedRangeValue; }
      set
      {
        _partInPercent_NamedRangeValue = value;
        Recalculate();
      }
    }
    public double? PartInPercent_NumeratorValue
    {
      get { return _partInPercent_NumeratorValue; }
      set
      {
        _partInPercent_NumeratorValue = value;
        Recalculate();
      }
    }
    public FormulaItem PartInPercent_Numerator
    {
      get { return _partInPercent_Numerator; }
      set
      {
        _partInPercent_Numerator = value;
        Recalculate();
      }
    }

    public bool IsPartInPercent => Name == PartInPercent;
    #endregion

    public override RowCol[] LocationsOfAllCells
    {
      get
      {
        // Built lazily and kept until the next Recalculate clears it.
        if (_locationsOfAllCells == null)
        {
          // An empty or zero result has no cells to find, and a failed search also gives an empty
          // array.
          if (Abs == null || Abs == 0)
            _locationsOfAllCells = new RowCol[0];
          else
            try
            {
              _locationsOfAllCells = Query.FindCells(Range.Value);
            }
            catch
            {
              _locationsOfAllCells = new RowCol[0];
            }
        }
        return _locationsOfAllCells;
      }
    }
  }
}
