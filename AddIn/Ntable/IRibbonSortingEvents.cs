/*
 * Exposes two parameterless events around a sorting or filtering action.
 */
using System;

namespace Teldetix.Ntable
{
    public interface IRibbonSortingEvents
    {
        event Action BeforeSortingFiltering;

        event Action SortingWindowClosed;
    }
}
