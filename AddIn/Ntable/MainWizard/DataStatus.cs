using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace Teldetix.Ntable.MainWizard
{
  /// <summary>
  /// Status levels are ordered by severity, so a parent can take the highest value among its
  /// sub-statuses as its own.
  /// </summary>
  public class DataStatus : NotifyPropertyChangedClass
  {
    public const int None = 0;
    public const int Approved = 1;
    public const int Normal = 2;
    public const int Warning = 3;
    public const int Error = 4;

    volatile int _status;
    
    public DataStatus()
    {
      // Starts at Normal rather than None, because the Status setter ignores None.
      Status = Normal;
    }

    public Brush BackgroundColor
    {
      get
      {
        // Approved and Normal look the same. Only Warning and Error change the cell colour.
        switch (Status)
        {
          case Approved:
            return Brushes.White;
          case Normal:
            return Brushes.White;
          case Warning:
            return Brushes.PeachPuff;
          case Error:
            return new SolidColorBrush(Color.FromRgb(255, 124, 128));
          default:
            return Brushes.White;
        }
      }
    }
    public int Status
    {
      get { return _status; }
      set
      {
        // None is never stored. Assigning it is a no-op, so it cannot hide a sub-status's severity
        // from its parent.
        if (_status == value || value == None)
          return;
        _status = value;
        // Any status change drops the old message. Callers that want a message must set it after
        // the status.
        Message = null;
        // While Approve runs, change events are held back; Approve raises them once at its end.
        if (!_dontRaiseStatusChanged)
        {
          NotifyPropertyChanged("Status");
          NotifyPropertyChanged("BackgroundColor");
          if (StatusChanged != null)
            StatusChanged(value);
        }
      }
    }
    public event Action<int> StatusChanged;

    volatile bool _hasMessage;
    public bool HasMessage
    {
      get { return _hasMessage; }
      set
      {
        if (_hasMessage != value)
        {
          _hasMessage = value;
          NotifyPropertyChanged("HasMessage");
        }
      }
    }
    volatile string _message;
    public string Message
    {
      get { return _message; }
      set
      {
        if (_message != value)
        {
          _message = value;
          NotifyPropertyChanged("Message");
          HasMessage = !string.IsNullOrWhiteSpace(value);
        }
      }
    }

    readonly List<DataStatus> _subStatuses = new List<DataStatus>();
    void OnSubStatusChanged(int newStatus)
    {
      // The parent always mirrors the most severe sub-status, and goes back to Normal when none is
      // left. The argument is ignored and the whole list is rescanned.
      Status = _subStatuses.Select(s => s.Status).DefaultIfEmpty(Normal).Max();
    }
    public void AddSubStatus(DataStatus dataStatus)
    {
      _subStatuses.Add(dataStatus);
      dataStatus.StatusChanged += OnSubStatusChanged;
      // Recomputes right away, so a child that already holds an Error raises the parent at once.
      OnSubStatusChanged(Status);
    }
    public void RemoveSubStatus(DataStatus dataStatus)
    {
      _subStatuses.Remove(dataStatus);
      dataStatus.StatusChanged -= OnSubStatusChanged;
      OnSubStatusChanged(Status);
    }
    
    bool _dontRaiseStatusChanged;
    /// <summary>
    /// Approves the whole subtree bottom-up, then takes the maximum of the children. Only a leaf in
    /// Normal turns Approved. Warning and Error stay as they are.
    /// </summary>
    public void Approve()
    {
      var oldStatus = _status;
      _dontRaiseStatusChanged = true;

      if (_subStatuses.Count > 0)
      {
        foreach (var status in _subStatuses)
          status.Approve();
        Status = _subStatuses.Max(s => s.Status);
      }
      else if (Status == Normal)
        Status = Approved;
      _dontRaiseStatusChanged = false;
      // The change held back is raised once now: the setter is given the new status again over
      // the old one.
      var approvedStatus = _status;
      _status = oldStatus;
      Status = approvedStatus;
    }
  }
}
