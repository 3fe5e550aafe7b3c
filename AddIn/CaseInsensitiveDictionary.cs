/*
 * Dictionary whose string keys compare by invariant culture ignoring case, so "Key" and "KEY" name
 * one entry.
 */
using System;
using System.Collections.Generic;

namespace Teldetix {
    /// <summary> A dictionary with an insensitive case comparer </summary>
    public class CaseInsensitiveDictionary<TValue> : Dictionary<String, TValue> {
        public CaseInsensitiveDictionary()
            : base(StringComparer.InvariantCultureIgnoreCase) {
        }
    }
}
