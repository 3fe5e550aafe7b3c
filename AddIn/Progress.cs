/*
 * Tree of progress values. A main progress writes its total to ProgressManager, and each child
 * adds its value times its part to its parent. Every Value assignment first checks for
 * cancellation and throws UserEndException if it was requested.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teldetix.Utils;

namespace Teldetix
{
  public class Progress
  {
    private readonly bool _hasParent;
    private readonly bool _fake;
    private readonly Dictionary<Progress, double> _childProgresses =
      new Dictionary<Progress, double>();

    private Progress(bool hasParent, bool fake = false)
    {
      _fake = fake;
      _hasParent = hasParent;
      if (!hasParent && !fake)
      {
        ProgressManager.Progress = 0;
      }
    }

    public static void SetText(string text)
    {
      ProgressManager.SetText(text);
    }
    private event System.Action ValueChanged;
    private double _selfValue;
    private double _childrenValue;
    public double Value
    {
      get => _selfValue + _childrenValue;
      set
      {
        if (AddIn.CancelRequested)
          throw new
                   UserEndException();
        // The own share is stored as the assigned value minus the children's share, so Value reads
        // back exactly as set.
        _selfValue = value - _childrenValue;
        ValueChanged?.Invoke();
        if (!_hasParent)
        {
          ProgressManager.Progress = _selfValue + _childrenValue;
        }
      }
    }

    private void ValueChangedHandler()
    {
      _childrenValue = _childProgresses.Select(cp => cp.Key.Value * cp.Value).Sum();
      // Reassigning Value propagates upward. Example: a child with part 0.5 set to 40 adds 20 to
      // the parent.
      Value = _selfValue + _childrenValue;
    }

    public Progress GetChildProgress(double part)
    {
      // Children inherit the fake flag. A fake main progress is built with hasParent true, so it
      // never writes to ProgressManager.
      Progress result = new Progress(true, _fake);
      result.ValueChanged += ValueChangedHandler;
      _childProgresses.Add(result, part);
      return result;
    }

    public static Progress GetMainProgress() { return new Progress(false, false); }
    public static Progress GetFakeMainProgress() { return new Progress(true, true); }
  }
}
