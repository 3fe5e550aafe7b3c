/*
 * Manages the grid of formula rows for one table: it builds the rows from a saved skeleton, turns
 * them back into one, and can replace them with a preset group of kinds. Part in % rows link to
 * another row as numerator; this class keeps each link fed by listening to ValueChanged and
 * AbsChanged on every row added to Items, and clears a link when its numerator row is removed. It
 * also fills the Part in % dialog model for a chosen row and spreads pasted cells over the name,
 * range and label columns.
 */
using Teldetix.Contracts.Questions;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace Teldetix.Ntable.MainWizard
{
  class Formulas : BaseGrid<FormulaItem>
  {
    public class NamedBulk
    {
      public Bulk Bulk { get; private set; }
      public string Name { get; private set; }
      public NamedBulk(string name, Bulk bulk)
      {
        Bulk = bulk;
        Name = name;
      }
    }

    /// <summary>
    /// Powers of two, so a preset can combine several groups in one value.
    /// </summary>
    [Flags]
    public enum Bulk
    {
        None = 0,
        Sum = 1,
        TopLow = 2,
        AvgStDev = 4,
        Median = 8,
        PartInPercents = 16,
    }

    /// <summary>
    /// Choices for the preset picker, with null entries placed between the groups of presets.
    /// </summary>
    public object[] Bulks { get; } = new object[]
    {
        new NamedBulk("== select one ==", Bulk.None),
        null,
        new NamedBulk("Average/StDev", Bulk.AvgStDev),
        new NamedBulk("Average/StDev, Median", Bulk.AvgStDev | Bulk.Median),
        null,
        new NamedBulk("Top/Low", Bulk.TopLow),
        new NamedBulk("Top/Low, Average/StDev", Bulk.TopLow | Bulk.AvgStDev),
        new NamedBulk("Top/Low, Average/StDev, Median", Bulk.TopLow | Bulk.AvgStDev | Bulk.Median),
        null,
        new NamedBulk("Sum, Average/StDev", Bulk.Sum | Bulk.AvgStDev),
        new NamedBulk("Sum, Average/StDev, Part in %", Bulk.Sum | Bulk.AvgStDev | Bulk.PartInPercents),
        new NamedBulk("Sum, Average/StDev, Median, Part in %", Bulk.Sum | Bulk.AvgStDev | Bulk.Median | Bulk.PartInPercents)
    };

    private Bulk _selectedBulk;
    public Bulk SelectedBulk
    {
      get { return _selectedBulk; }
      set
      {
        // Picking the same preset again does nothing; a new pick replaces every row through
        // InsertBulk.
        if (_selectedBulk != value)
        {
          _selectedBulk = value;
          AddIn.ExecIfPossibleSafeNoMessages(() => InsertBulk(_selectedBulk));
        }
      }
    }

    bool _showOverview;

    #region Constructors
    public Formulas(IMainWizardEngine mainWizardEngine)
      : base(mainWizardEngine)
    {
      // A blank row is kept at the end of the grid; ShowPartInPercentDialog leaves the last row
      // out of the numerator choices.
      Items.Add(new FormulaItem(mainWizardEngine));
      PartInPercentDialogModel = new PartInPercent(mainWizardEngine);
      _inited = true;
    }
    public Formulas(IMainWizardEngine mainWizardEngine, FormulasSkeleton skeleton)
      : base(mainWizardEngine)
    {
      Items.Add(new FormulaItem(mainWizardEngine));
      // Inserting the reversed entries at index 0 keeps the saved order, all in front of the blank
      // row.
      foreach (var skeletonItem in skeleton.Entries.ToArray().Reverse().ToArray())
        Items.Insert(0, new FormulaItem(mainWizardEngine, skeletonItem));

      // Links are restored only after every row exists, since a saved numerator index may point to
      // a later row. Row i matches entry i because the entries fill the front of Items.
      for (var i = 0; i < skeleton.Entries.Count; i++)
      {
        var skeletonItem = skeleton.Entries[i];
        if (skeletonItem.PartInPercent_NumeratorIndex != null)
          Items[i].PartInPercent_Numerator = Items[skeletonItem.PartInPercent_NumeratorIndex.Value];
      }
      PartInPercentDialogModel = new PartInPercent(mainWizardEngine);
      _inited = true;
    }
    #endregion

    public void ShowPartInPercentDialog(FormulaItem item)
    {
      // Numerator choices are every row that is not itself Part in % and is not the last row.
      var availableNumerators = Items.Where(i => !i.IsPartInPercent && !ReferenceEquals(i, Items.Last())).ToArray();
      PartInPercentDialogModel.Visible = true;
      PartInPercentDialogModel.Numerators = availableNumerators;
      // A row with no link yet starts on the first choice.
      if (item.PartInPercent_Numerator == null)
        PartInPercentDialogModel.CurrentNumeratorIndex = 0;
      else
        PartInPercentDialogModel.CurrentNumerator = item.PartInPercent_Numerator;
      PartInPercentDialogModel.ResultItem = item;
      var pcolumns = item.Query.Columns;
      PartInPercentDialogModel.PossibleColumns = pcolumns;
      PartInPercentDialogModel.BasisRange = item.Query.GetRange();
      // The first query column is preselected; with no columns the column is null.
      PartInPercentDialogModel.Column = pcolumns.Length != 0 ? pcolumns[0] : null;
      PartInPercentDialogModel.ExcelNamedRange = item.PartInPercent_NamedRange;
      PartInPercentDialogModel.Restriction = item.Query.RestrictionText;
    }
    #region Formulas.PartInPercent

    public PartInPercent PartInPercentDialogModel { get; }

    #endregion

    public bool ShowOverview
    {
      get { return _showOverview; }
      set
      {
        if (_showOverview != value)
        {
          _showOverview = value;
          NotifyPropertyChanged("ShowOverview");
        }
      }
    }

    #region override Items_CollectionChanged - to listen changes of Value item to recalculate part in percent
    protected override void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      base.Items_CollectionChanged(sender, e);

      // Each added row is watched so that a change in its Value or Abs reaches the Part in % row
      // linked to it.
      if (e.NewItems != null)
        foreach (FormulaItem newItem in e.NewItems)
        {
          newItem.ValueChanged += Item_ValueChanged;
          newItem.AbsChanged += Item_AbsChanged;
        }
      if (e.OldItems != null)
        foreach (FormulaItem oldItem in e.OldItems)
        {
          oldItem.ValueChanged -= Item_ValueChanged;
          oldItem.AbsChanged -= Item_AbsChanged;
          // When a numerator row is removed, the first row linked to it loses both link and value,
          // so its next Recalculate reports the missing link.
          if (Items.Any(i => ReferenceEquals(i.PartInPercent_Numerator, oldItem)))
          {
            var item = Items.First(i => ReferenceEquals(i.PartInPercent_Numerator, oldItem));
            item.PartInPercent_Numerator = null;
            item.PartInPercent_NumeratorValue = null;
          }
        }
    }

    void Item_ValueChanged(BaseGridItem item)
    {
      if (Items.Any(i => ReferenceEquals(i.PartInPercent_Numerator, item)))
        Items.First(i => ReferenceEquals(i.PartInPercent_Numerator, item)).PartInPercent_NumeratorValue = item.Value;
    }

    void Item_AbsChanged(BaseGridItem item)
    {
      if (Items.Any(i => ReferenceEquals(i.PartInPercent_Numerator, item)))
        Items.First(i => ReferenceEquals(i.PartInPercent_Numerator, item)).Abs = item.Abs;
    }
    #endregion

    #region Paste 
    public override void Paste(List<string[]> cells, int startRowIndex, int columnIndex)
    {
      // Pasted text is matched against the known kinds with EqualsIC; text that matches none gives
      // null as the name.
      Func<string, string> getNameType = value => Items[0].NameTypes.FirstOrDefault(nt => nt.EqualsIC(value));

      // Any row wider than one cell, or a column index above 2, makes each row read as name, range
      // and label from its first cell. For example, the row "avg", "A1:A5" sets name Avg and range
      // A1:A5 and leaves the label.
      var multicolumn = cells.Any(r => r.Length > 1) || columnIndex > 2;

      for (var rowIndex = 0; rowIndex < cells.Count; rowIndex++)
      {
        // Rows are taken from startRowIndex on, so Items must already hold a row for each pasted
        // line.
        var item = Items[startRowIndex + rowIndex];
        if (multicolumn)
        {
          item.Name = getNameType(cells[rowIndex][0]);
          if (cells[rowIndex].Length >= 2)
          {
            item.Range.SetValue = cells[rowIndex][1];
            // A blank third cell leaves the label as it was.
            if (cells[rowIndex].Length >= 3 && !string.IsNullOrWhiteSpace(cells[rowIndex][2]))
              item.Label.SetValue = cells[rowIndex][2];
          }
          continue;
        }
        // A single-column paste goes into the column being pasted into: 0 for name, 1 for range, 2
        // for label.
        switch (columnIndex)
        {
          case 0: 
            item.Name = getNameType(cells[rowIndex][0]);
            break;
          case 1: 
            item.Range.SetValue = cells[rowIndex][0];
            break;
          case 2: 
            item.Label.SetValue = cells[rowIndex][0];
            break;
        }
      }
    }
    #endregion

    protected override FormulaItem GetNewItem()
    {
      return new FormulaItem(_mainWizardEngine);
    }

    public void InsertBulk(Bulk bulk)
    {
      // The grid is emptied and one new row is added; each kind below is assigned to whatever row
      // is last at that moment.
      Items.Clear();
      Items.Add(GetNewItem());
      // The flags are checked in a fixed order: Sum, Top, Low, Avg, StDev, Median, then Part in %.
      if (bulk.HasFlag(Bulk.Sum))
        Items.Last().Name = FormulaItem.Sum;
      if (bulk.HasFlag(Bulk.TopLow))
      {
        Items.Last().Name = FormulaItem.Top;
        Items.Last().Name = FormulaItem.Low;
      }
      if (bulk.HasFlag(Bulk.AvgStDev))
      {
        Items.Last().Name = FormulaItem.Avg;
        Items.Last().Name = FormulaItem.StDev;
      }
      if (bulk.HasFlag(Bulk.Median))
        Items.Last().Name = FormulaItem.Median;
      if (bulk.HasFlag(Bulk.PartInPercents))
        Items.Last().Name = FormulaItem.PartInPercent;
    }

    #region Skeleton 

    public FormulasSkeleton Skeleton
    {
      get
      {
        var skel = new FormulasSkeleton();
        Func<FormulaItem, bool> isFormulaItemEmpty = item => item.Name.IsNullOrWhiteSpace() && item.Label.IsEmpty && item.Range.IsEmpty;
        // Rows are saved up to the last one with a name, label or range. Empty rows before it are
        // kept so that row indexes match entry indexes.
        if (Items.Any(i => !isFormulaItemEmpty(i)))
        {
          var lastIndex = Items.IndexOf(Items.Last(i => !isFormulaItemEmpty(i)));
          for (var i = 0; i <= lastIndex; i++)
          {
            var item = Items[i];
            skel.Entries.Add(new FormulasSkeleton.Entry
            {
              Name = item.Name,
              Range = item.Range.Skeleton,
              Text = item.Label.Skeleton,
              Overview = item.Overview,
              OnlyOverview = item.OnlyOverview,
              PartInPercent_NamedRange = item.PartInPercent_NamedRange,
              PartInPercent_NamedRangeValue = item.PartInPercent_NamedRangeValue,
              PartInPercent_NumeratorValue = item.PartInPercent_NumeratorValue,
            });
          }
          // A second pass, because a numerator index refers to the row's position in Items; the
          // constructor resolves it against Items the same way when loading.
          for (var i = 0; i <= lastIndex; i++)
          {
            var item = Items[i];
            if (item.IsPartInPercent && item.PartInPercent_Numerator != null)
            {
              var num_i = Items.IndexOf(item.PartInPercent_Numerator);
              skel.Entries[i].PartInPercent_NumeratorIndex = num_i;
            }
          }
        }
        return skel;
      }
    }
    #endregion
  }
}
