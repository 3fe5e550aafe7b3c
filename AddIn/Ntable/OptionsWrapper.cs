/*
 * Wraps an options XML document whose Root element holds Table, Source, Shortcuts and Language
 * sections plus a Format marker. Each setting is exposed as a typed, nullable property that reads
 * and writes child elements directly, so the XDocument is the only store of values. The
 * constructor first makes sure each section element exists, then hands it to a section object
 * derived from BaseHierarchyClass; Table does the same for its DefaultFormats and
 * ShowSignificances children. Most writers go through SetValue, SetWord or a section-specific
 * writer that refuses to run on a default instance and then raises Changed, which bubbles section
 * by section up to OptionsWrapper.Changed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Xml.Linq;

namespace Teldetix.Ntable
{
    /// <summary>
    /// Holds the Root element of the given document and one section object per child. The section
    /// objects keep references to live XElements, so edits through them change XDocument in place
    /// with no separate copy to keep in sync.
    /// </summary>
    public class OptionsWrapper
    {
        #region Update options version
        /// <summary>
        /// Currently NTable version: 4.8.8.19   3.11.2016 <br />
        /// Option changes: Updated Language words for Default formats column.
        /// </summary>
        private const int MostRecentFormatId = 1;
        #endregion

        /// <summary>
        /// Precondition: the document must have a Root element, otherwise XElement is null and the
        /// first Element call throws NullReferenceException. isDefault is passed to every section
        /// and makes their writers throw. The structure repair below adds missing elements
        /// directly, so it runs even on a default document.
        /// </summary>
        public OptionsWrapper(XDocument xDocument, bool isDefault)
        {
            XDocument = xDocument;
            // Only a top-level element named exactly Root is found, since XName matching is
            // case-sensitive.
            XElement = XDocument.Element("Root"); 

            #region Ensure required XML structure

            // These names are local to the constructor, and FormatId repeats the Format literal,
            // so both places must change together.
            const string FormatStr = "Format";
            const string TableStr = "Table";
            const string SourceStr = "Source";
            const string ShortcutsStr = "Shortcuts";
            const string LanguageStr = "Language";

            // Table

            var table = XElement.Element(TableStr);
            // Each section follows the same pattern: look it up, create it if absent, then re-read
            // it. This way the section object is always bound to an element that is attached to
            // Root.
            if (table == null)
            {
                XElement.Add(new XElement(TableStr));
                // Re-reading after Add returns the first Table child; since none existed before,
                // that is the one just added.
                table = XElement.Element(TableStr);
            }
            // The section object keeps this element reference, so later edits through it land
            // inside the document.
            Table = new TableClass(table, isDefault);
            // Forwarding the section event lets a subscriber to OptionsWrapper.Changed hear about
            // an edit in any section without subscribing to each one.
            Table.Changed += RaiseChanged;

            // Source

            var source = XElement.Element(SourceStr);
            if (source == null)
            {
                XElement.Add(new XElement(SourceStr));
                source = XElement.Element(SourceStr);
            }
            // SourceClass's constructor may itself modify the document: it adds Types and rewrites
            // stored format names. Building a wrapper can therefore change XDocument before any
            // setter runs.
            Source = new SourceClass(source, isDefault);
            Source.Changed += RaiseChanged;

            // Shortcuts

            var shortcuts = XElement.Element(ShortcutsStr);
            if (shortcuts == null)
            {
                XElement.Add(new XElement(ShortcutsStr));
                shortcuts = XElement.Element(ShortcutsStr);
            }
            // Shortcuts is wired the same way, so a Sorting change also reaches
            // OptionsWrapper.Changed.
            Shortcuts = new ShortcutsClass(shortcuts, isDefault);
            Shortcuts.Changed += RaiseChanged;

            // Language

            var language = XElement.Element(LanguageStr);
            if (language == null)
            {
                XElement.Add(new XElement(LanguageStr));
                language = XElement.Element(LanguageStr);
            }
            // Language is subscribed like the others, so word edits, dictionary replacements and
            // CurrentLanguage changes also raise OptionsWrapper.Changed.
            Language = new LanguageClass(language, isDefault);
            Language.Changed += RaiseChanged;

            // Customize options

            if (XElement.Element(FormatStr) == null)
            {
                // Format is added last and set only when missing; an existing Format value is kept
                // as is, even one that does not parse.
                XElement.Add(new XElement(FormatStr));
                // The new element is re-fetched by name and its text is set to MostRecentFormatId,
                // written through ToStringIC.
                XElement.Element(FormatStr).Value = MostRecentFormatId.ToStringIC();
            }
            #endregion
        }
        /// <summary>
        /// XDocument's copy constructor builds a deep copy, so edits on the new wrapper never reach
        /// the source document. Passing false makes the copy writable even when the source was a
        /// default instance. Changed subscribers of the source are not carried over, because the
        /// new instance has its own event.
        /// </summary>
        public OptionsWrapper(OptionsWrapper otherOptionsWrapper) : this(new XDocument(otherOptionsWrapper.XDocument), false)
        {
        }
        /// <summary>
        /// Root element of XDocument, cached so that FormatId and the constructor don't look it up
        /// again.
        /// </summary>
        private XElement XElement { get; }
        public XDocument XDocument { get; }
        /// <summary>
        /// Raised after each write in any section, and by SetTypeParams even when its write fails.
        /// It carries no details, so listeners must re-read the values they care about.
        /// </summary>
        public event Action Changed;
        private void RaiseChanged() => Changed?.Invoke();

        /// <summary>
        /// Returns null when Format is missing or its text is not an integer: "1" gives 1, while
        /// "1.0" or "" give null. There is no setter, so the id only changes through the
        /// constructor or by editing the document.
        /// </summary>
        public int? FormatId
        {
            get
            {
                const string FormatStr = "Format";

                var value = XElement.Element(FormatStr)?.Value;
                if (value == null) return null;
                int id;
                return int.TryParse(value, out id) ? id : (int?)null;
            }
        }
        public TableClass Table { get; }
        public SourceClass Source { get; }
        public ShortcutsClass Shortcuts { get; }
        /// <summary>
        /// Base for every section. It binds to one XElement and supplies the shared get/set path in
        /// which each setting is a child element whose text is the value, and a missing element
        /// means null.
        /// </summary>
        public abstract class BaseHierarchyClass
        {
            /// <summary>
            /// When true, writers throw via ThrowExceptionIfDefault; LanguageClass also reads it
            /// directly for Languages and SetWord.
            /// </summary>
            protected readonly bool _isDefault;
            protected BaseHierarchyClass(XElement xElement, bool isDefault)
            {
                XElement = xElement;
                _isDefault = isDefault;
            }
            protected XElement XElement { get; }
            public event Action Changed;
            protected void RaiseChanged() => Changed?.Invoke();
            /// <summary>
            /// Guard that writers call first, so a default instance throws before touching the XML
            /// or raising Changed.
            /// </summary>
            protected void ThrowExceptionIfDefault()
            {
                if (_isDefault)
                    throw new NotImplementedException("Default options can't be rewritten");
            }
            /// <summary>
            /// Returns the child's text, or null when the child is absent. An existing but empty
            /// element returns the empty string, which the bool, double and color getters then
            /// report as null.
            /// </summary>
            protected string GetValue(string name) => XElement.Element(name)?.Value;

            /// <summary>
            /// Writes one setting: null deletes the child so the getter returns null again, and any
            /// other value creates the child on demand and stores its text. Changed is raised in
            /// both cases, even when there was nothing to delete.
            /// </summary>
            protected void SetValue(string name, object value)
            {
                ThrowExceptionIfDefault();
                var setting = XElement.Element(name);
                if (value == null)
                    setting?.Remove();
                else
                {
                    if (setting == null)
                    {
                        XElement.Add(new XElement(name));
                        setting = XElement.Element(name);
                    }
                    // A boxed double? that has a value arrives here as a boxed double, so this
                    // branch catches every double setting. Formatting with
                    // Global.DefaultCultureInfo matches the culture the double getters parse with,
                    // so the text round-trips independently of the current thread culture.
                    if (value is double? || value is double)
                        setting.Value = ((double)value).ToString(Global.DefaultCultureInfo);
                    else
                        setting.Value = value.ToString();
                }
                RaiseChanged();
            }
        }
        /// <summary>
        /// Shortcuts section; it holds only the Sorting flag.
        /// </summary>
        public class ShortcutsClass : BaseHierarchyClass
        {
            public ShortcutsClass(XElement xElement, bool isDefault) : base(xElement, isDefault)
            {
            }

            private const string SortingStr = "Sorting";

            /// <summary>
            /// SetValue stores bools as "True" or "False". bool.TryParse ignores case and
            /// surrounding whitespace, so a hand-edited "true" still reads as true, while "1" or
            /// "yes" read as null.
            /// </summary>
            public bool? Sorting
            {
                get
                {
                    var value = GetValue(SortingStr);
                    if (value == null) return null;
                    bool converted;
                    return bool.TryParse(value, out converted) ? converted : (bool?)null;
                }
                set => SetValue(SortingStr, value);
            }
        }
        /// <summary>
        /// Source section: an OvercodeSymbol, the selected OriginFormat, per-format parameter sets
        /// stored under Types, and import-marking colors with their enable flags.
        /// </summary>
        public class SourceClass : BaseHierarchyClass
        {
            /// <summary>
            /// Ensures Types exists before anything uses _types. It then rewrites the stored format
            /// names, in SelectedType and in every Types child's Name attribute, to the
            /// OriginFormat member names. This lets the exact string comparisons in GetTypeParams
            /// and SetTypeParams, and the Enum.TryParse in SelectedType, find them.
            /// </summary>
            public SourceClass(XElement xElement, bool isDefault) : base(xElement, isDefault)
            {
                _types = XElement.Element(TypesStr);
                if (_types == null)
                {
                    XElement.Add(new XElement(TypesStr));
                    _types = XElement.Element(TypesStr);
                }

                // Correct wrong with enum OriginFormat, I don't want to break verions compatibilities

                var selectedElement = XElement.Element(SelectedTypeStr);
                // The null-conditional comparison is false when SelectedType is absent, so nothing
                // is created here, and only exact, case-sensitive matches are rewritten. These
                // rewrites skip the default check and raise no Changed.
                if (selectedElement?.Value == "Confirmit Survey Software (Confirmit)") selectedElement.Value = OriginFormat.Confirmit.ToString();
                if (selectedElement?.Value == "EFS Surveys (Questback)" || selectedElement?.Value == "EFS Surveys from Questback") selectedElement.Value = OriginFormat.EFS.ToString();

                // Children without a Name attribute are skipped here, and GetTypeParams and
                // SetTypeParams never match them either.
                foreach (var element in _types.Elements())
                {
                    var nameAttribute = element.Attribute(AttributeNameStr);
                    if (nameAttribute == null)
                        continue;

                    if (nameAttribute.Value == "Confirmit Survey Software (Confirmit)") nameAttribute.Value = OriginFormat.Confirmit.ToString();
                    if (nameAttribute.Value == "EFS Surveys (Questback)" || nameAttribute.Value == "EFS Surveys from Questback") nameAttribute.Value = OriginFormat.EFS.ToString();
                }
            }

            private const string OvercodeSymbolStr = "OvercodeSymbol";
            private const string TypesStr = "Types";
            /// <summary>
            /// The Types element, fixed at construction; all parameter-set lookups scan its direct
            /// children.
            /// </summary>
            private readonly XElement _types;
            /// <summary>
            /// Element name used only when SetTypeParams creates a new entry. Lookups match entries
            /// by the Name attribute alone, whatever their element name.
            /// </summary>
            private const string SourceTypeStr = "SourceType";
            private const string SelectedTypeStr = "SelectedType";
            private const string AttributeNameStr = "Name";

            /// <summary>
            /// SetValue stores the char as a one-character string, and the getter reads back only
            /// the first character, so a hand-edited "ab" reads as 'a'.
            /// </summary>
            public char? OvercodeSymbol
            {
                get
                {
                    var overcode = GetValue(OvercodeSymbolStr);
                    return overcode == null ? (char?)null : overcode[0];
                }
                set => SetValue(OvercodeSymbolStr, value);
            }
            /// <summary>
            /// A missing element yields Unknown. When the text does not parse, Enum.TryParse sets
            /// result to the enum's default value rather than leaving Unknown in place. It also
            /// accepts numeric text such as "2", and it matches names case-sensitively.
            /// </summary>
            public OriginFormat SelectedType
            {
                get
                {
                    var result = OriginFormat.Unknown;
                    var selectedValueElement = XElement.Element(SelectedTypeStr);
                    if (selectedValueElement != null)
                        Enum.TryParse(selectedValueElement.Value, out result);
                    return result;
                }
                // Mirrors SetValue but treats Unknown, not null, as the signal to delete. Unknown
                // is therefore never stored, and the getter falls back to it once the element is
                // gone.
                set
                {
                    ThrowExceptionIfDefault();
                    var element = XElement.Element(SelectedTypeStr);
                    if (value == OriginFormat.Unknown)
                        element?.Remove();
                    else
                    {
                        if (element == null)
                        {
                            XElement.Add(new XElement(SelectedTypeStr));
                            element = XElement.Element(SelectedTypeStr);
                        }
                        element.Value = value.ToString();
                    }
                    RaiseChanged();
                }
            }
            /// <summary>
            /// Returns a new dictionary for the first Types child whose Name attribute equals
            /// format.ToString(), keyed by each child element's name with its text as value. For
            /// example, an entry with children &lt;A&gt;1&lt;/A&gt;&lt;B&gt;2&lt;/B&gt; gives {A:
            /// "1", B: "2"}. It returns null, not an empty dictionary, when no entry matches, and
            /// two children with the same name make Dictionary.Add throw ArgumentException.
            /// </summary>
            public Dictionary<string, string> GetTypeParams(OriginFormat format)
            {
                foreach (var element in _types.Elements())
                {
                    var nameAttribute = element.Attribute(AttributeNameStr);
                    if (nameAttribute == null || nameAttribute.Value != format.ToString()) continue;

                    var values = new Dictionary<string, string>();
                    foreach (var child in element.Elements())
                        values.Add(child.Name.ToString(), child.Value);
                    return values;
                }
                return null;
            }
            /// <summary>
            /// Replaces, deletes or creates the parameter set for format. A null value deletes the
            /// first matching entry; a non-null value clears that entry's children and writes one
            /// child per key; when nothing matches, a new SourceType entry is appended. Keys must
            /// be valid XML names, because each one becomes an element name.
            /// </summary>
            public void SetTypeParams(OriginFormat format, Dictionary<string, string> value)
            {
                // Called outside the try, so on a default instance it throws before the finally
                // runs and no Changed is raised.
                ThrowExceptionIfDefault();
                try
                {
                    foreach (var element in _types.Elements())
                    {
                        var nameAttribute = element.Attribute(AttributeNameStr);
                        if (nameAttribute == null || nameAttribute.Value != format.ToString()) continue;

                        if (value == null)
                        {
                            element.Remove();
                            // Returning right after Remove keeps the lazy Elements() enumeration
                            // from moving on from a node that is no longer in the tree. Only the
                            // first matching entry is ever touched.
                            return;
                        }

                        // RemoveNodes clears the children but keeps the element's attributes, so
                        // the Name attribute that identifies this entry survives the rewrite.
                        element.RemoveNodes();
                        foreach (var kvp in value)
                            element.Add(new XElement(kvp.Key) { Value = kvp.Value });
                        return;
                    }
                    // Reached only when no entry matched. A null value then has nothing to remove
                    // and the document stays unchanged, though Changed still fires from the
                    // finally.
                    if (value != null)
                    {
                        var element = new XElement(SourceTypeStr);
                        element.Add(new XAttribute(AttributeNameStr, format.ToString()));
                        foreach (var kvp in value)
                            element.Add(new XElement(kvp.Key) { Value = kvp.Value });
                        _types.Add(element);
                    }
                }
                finally
                {
                    // In finally so that listeners are told even if building an element fails
                    // midway, for example on a key that is not a valid XML name. In that case the
                    // entry may already be partly rewritten.
                    RaiseChanged();
                }
            }

            // Import marking
            private const string SourceMarkingBackgroundColorStr = "ImportMarkingBackgroundColor";
            /// <summary>
            /// The constants carry Source in their names, but the element names they hold start
            /// with Import, matching the public properties. The XML depends only on the string
            /// values, so renaming a constant is harmless while changing its text orphans stored
            /// settings.
            /// </summary>
            private const string SourceMarkingFontColorStr = "ImportMarkingFontColor";
            private const string SourceMarkingBorderColorStr = "ImportMarkingBorderColor";

            private const string SourceMarkingBackgroundIsEnabledStr = "ImportMarkingBackgroundIsEnabled";
            private const string SourceMarkingFontIsEnabledStr = "ImportMarkingFontIsEnabled";
            private const string SourceMarkingBorderIsEnabledStr = "ImportMarkingBorderIsEnabled";
            /// <summary>
            /// Colors are stored as the hex text of Color.ToArgb. Opaque red has ToArgb -65536,
            /// which Convert.ToString(…, 16) writes in two's complement as "ffff0000". Reading
            /// parses that as uint 4294901760, and the cast to int in the default unchecked context
            /// gives -65536 back, so FromArgb restores the same ARGB. Text that is empty or not
            /// valid hex makes Convert throw, and the getter returns null.
            /// </summary>
            public Color? ImportMarkingBackgroundColor
            {
                get
                {
                    var value = GetValue(SourceMarkingBackgroundColorStr);
                    if (value == null) return null;
                    try
                    {
                        return Color.FromArgb((int)Convert.ToUInt32(value, 16));
                    }
                    catch
                    {
                        return null;
                    }
                }
                set
                {
                    if (value == null)
                    {
                        SetValue(SourceMarkingBackgroundColorStr, null);
                        return;
                    }

                    // Alpha is preserved: Color.FromArgb(0, 0, 0, 255) has ToArgb 255, is stored
                    // as "ff" and reads back as 255, which is alpha 0 and blue 255. Compare
                    // results by ToArgb, because Color equality also compares names and a color
                    // read back from here carries no known-color name.
                    SetValue(SourceMarkingBackgroundColorStr, Convert.ToString(value.Value.ToArgb(), 16));
                }
            }
            /// <summary>
            /// Same hex ARGB encoding as ImportMarkingBackgroundColor. Assigning null deletes the
            /// element through SetValue, which still checks the default flag first.
            /// </summary>
            public Color? ImportMarkingFontColor
            {
                get
                {
                    var value = GetValue(SourceMarkingFontColorStr);
                    if (value == null) return null;
                    try
                    {
                        return Color.FromArgb((int)Convert.ToUInt32(value, 16));
                    }
                    catch
                    {
                        return null;
                    }
                }
                set
                {
                    if (value == null)
                    {
                        SetValue(SourceMarkingFontColorStr, null);
                        return;
                    }
                    SetValue(SourceMarkingFontColorStr, Convert.ToString(value.Value.ToArgb(), 16));
                }
            }
            /// <summary>
            /// Same encoding again. The setter passes a string to SetValue, so it never takes the
            /// double branch there.
            /// </summary>
            public Color? ImportMarkingBorderColor
            {
                get
                {
                    var value = GetValue(SourceMarkingBorderColorStr);
                    if (value == null) return null;
                    try
                    {
                        return Color.FromArgb((int)Convert.ToUInt32(value, 16));
                    }
                    catch
                    {
                        return null;
                    }
                }
                set
                {
                    if (value == null)
                    {
                        SetValue(SourceMarkingBorderColorStr, null);
                        return;
                    }

                    SetValue(SourceMarkingBorderColorStr, Convert.ToString(value.Value.ToArgb(), 16));
                }
            }

            /// <summary>
            /// Each enable flag is its own element, and nothing here links it to its color, so a
            /// flag can be true while the matching color is null.
            /// </summary>
            public bool? ImportMarkingBackgroundIsEnabled
            {
                get
                {
                    var value = GetValue(SourceMarkingBackgroundIsEnabledStr);
                    if (value == null) return null;
                    bool converted;
                    return bool.TryParse(value, out converted) ? converted : (bool?)null;
                }
                set => SetValue(SourceMarkingBackgroundIsEnabledStr, value);
            }
            public bool? ImportMarkingFontIsEnabled
            {
                get
                {
                    var value = GetValue(SourceMarkingFontIsEnabledStr);
                    if (value == null) return null;
                    bool converted;
                    return bool.TryParse(value, out converted) ? converted : (bool?)null;
                }
                set => SetValue(SourceMarkingFontIsEnabledStr, value);
            }
            public bool? ImportMarkingBorderIsEnabled
            {
                get
                {
                    var value = GetValue(SourceMarkingBorderIsEnabledStr);
                    if (value == null) return null;
                    bool converted;
                    return bool.TryParse(value, out converted) ? converted : (bool?)null;
                }
                set => SetValue(SourceMarkingBorderIsEnabledStr, value);
            }
        }
        /// <summary>
        /// Table section: low-basis and note colors with their flags, column width, symbols,
        /// overcode exclusions and a hide threshold. It also holds two nested sections,
        /// DefaultFormats and ShowSignificances, whose Changed events are forwarded through this
        /// section.
        /// </summary>
        public class TableClass : BaseHierarchyClass
        {
            private const string LowBasisValueStr = "LowBasisValue";
            private const string LowBasisBackgroundColorStr = "LowBasisBackgroundColor";
            private const string NoteBackgroundColorStr = "NoteBackgroundColor";
            private const string LowBasisFontColorStr = "LowBasisFontColor";

            private const string LowBasisBackgroundIsEnabledStr = "LowBasisBackgroundIsEnabled";
            private const string NoteBackgroundIsEnabledStr = "NoteBackgroundIsEnabled";
            private const string LowBasisFontIsEnabledStr = "LowBasisFontIsEnabled";

            private const string ColumnWidthStr = "ColumnWidth";
            private const string ProjectNameStr = "ProjectName";
            private const string MakeBasisOverviewEtcAllCapsStr = "MakeBasisOverviewEtcAllCaps";

            private const string CodesNotOvercodeStr = "CodesNotOvercode";

            private const string DefaultFormatsStr = "DefaultFormats";
            private const string ShowSignsStr = "ShowSignificances";

            private const string SortingColumnStr = "SortingColumn";
            private const string NoSigSymbolStr = "NoSigSymbol";
            private const string HornSymbolStr = "HornSymbol";
            private const string WeightingColumnStr = "WeightingColumn";

            private const string HideValuesSmallerThanStr = "HideValuesSmallerThan";

            /// <summary>
            /// Uses the xElement parameter, which is the same element the base stores in XElement.
            /// The nested section elements are added directly without the default check, so they
            /// are created on a default instance too.
            /// </summary>
            public TableClass(XElement xElement, bool isDefault) : base(xElement, isDefault)
            {
                var defaultFormatsElement = xElement.Element(DefaultFormatsStr);
                if (defaultFormatsElement == null)
                {
                    xElement.Add(new XElement(DefaultFormatsStr));
                    defaultFormatsElement = xElement.Element(DefaultFormatsStr);
                }
                DefaultFormats = new DefaultFormatsClass(defaultFormatsElement, isDefault);
                // Nested forwarding: a change in DefaultFormats raises Table.Changed, which the
                // wrapper in turn forwards to OptionsWrapper.Changed.
                DefaultFormats.Changed += RaiseChanged;

                var showSignificancesElement = xElement.Element(ShowSignsStr);
                if (showSignificancesElement == null)
                {
                    xElement.Add(new XElement(ShowSignsStr));
                    showSignificancesElement = xElement.Element(ShowSignsStr);
                }
                ShowSigns = new ShowSignsClass(showSignificancesElement, isDefault);
                ShowSigns.Changed += RaiseChanged;
            }

            /// <summary>
            /// Parsed with NumberStyles.Any and Global.DefaultCultureInfo, the same culture
            /// SetValue writes doubles with. Any also accepts group separators, a currency symbol,
            /// parentheses and exponents, so hand-edited text is read leniently, and text that
            /// still fails yields null.
            /// </summary>
            public double? LowBasisValue
            {
                get
                {
                    var value = GetValue(LowBasisValueStr);
                    if (value == null) return null;
                    double converted;
                    return double.TryParse(value, System.Globalization.NumberStyles.Any, Global.DefaultCultureInfo, out converted) ? converted : (double?)null;
                }
                set => SetValue(LowBasisValueStr, value);
            }
            /// <summary>
            /// Uses the same hex ARGB text encoding as the import-marking colors in SourceClass.
            /// </summary>
            public Color? LowBasisBackgroundColor
            {
                get
                {
                    var value = GetValue(LowBasisBackgroundColorStr);
                    if (value == null) return null;
                    try
                    {
                        return Color.FromArgb((int)Convert.ToUInt32(value, 16));
                    }
                    catch
                    {
                        return null;
                    }
                }
                set
                {
                    if (value == null)
                    {
                        SetValue(LowBasisBackgroundColorStr, null);
                        return;
                    }

                    SetValue(LowBasisBackgroundColorStr, Convert.ToString(value.Value.ToArgb(), 16));
                }
            }

            /// <summary>
            /// Invalid hex, or more than eight hex digits, makes Convert throw inside the try, and
            /// the getter reports null rather than a partial color.
            /// </summary>
            public Color? NoteBackgroundColor
            {
                get
                {
                    var value = GetValue(NoteBackgroundColorStr);
                    if (value == null) return null;
                    try
                    {
                        return Color.FromArgb((int)Convert.ToUInt32(value, 16));
                    }
                    catch
                    {
                        return null;
                    }
                }
                set
                {
                    if (value == null)
                    {
                        SetValue(NoteBackgroundColorStr, null);
                        return;
                    }

                    SetValue(NoteBackgroundColorStr, Convert.ToString(value.Value.ToArgb(), 16));
                }
            }
            /// <summary>
            /// Cleared by assigning null, which removes the element rather than storing an empty
            /// string.
            /// </summary>
            public Color? LowBasisFontColor
            {
                get
                {
                    var value = GetValue(LowBasisFontColorStr);
                    if (value == null) return null;
                    try
                    {
                        return Color.FromArgb((int)Convert.ToUInt32(value, 16));
                    }
                    catch
                    {
                        return null;
                    }
                }
                set
                {
                    if (value == null)
                    {
                        SetValue(LowBasisFontColorStr, null);
                        return;
                    }

                    SetValue(LowBasisFontColorStr, Convert.ToString(value.Value.ToArgb(), 16));
                }
            }

            /// <summary>
            /// Read with bool.TryParse, so anything other than true or false, in any letter case,
            /// gives null.
            /// </summary>
            public bool? LowBasisBackgroundIsEnabled
            {
                get
                {
                    var value = GetValue(LowBasisBackgroundIsEnabledStr);
                    if (value == null) return null;
                    bool converted;
                    return bool.TryParse(value, out converted) ? converted : (bool?)null;
                }
                set => SetValue(LowBasisBackgroundIsEnabledStr, value);
            }
            public bool? NoteBackgroundIsEnabled
            {
                get
                {
                    var value = GetValue(NoteBackgroundIsEnabledStr);
                    if (value == null) return null;
                    bool converted;
                    return bool.TryParse(value, out converted) ? converted : (bool?)null;
                }
                set => SetValue(NoteBackgroundIsEnabledStr, value);
            }
            public bool? LowBasisFontIsEnabled
            {
                get
                {
                    var value = GetValue(LowBasisFontIsEnabledStr);
                    if (value == null) return null;
                    bool converted;
                    return bool.TryParse(value, out converted) ? converted : (bool?)null;
                }
                set => SetValue(LowBasisFontIsEnabledStr, value);
            }
            /// <summary>
            /// No range is enforced on read or write; zero or negative widths are stored and
            /// returned as given.
            /// </summary>
            public double? ColumnWidth
            {
                get
                {
                    var value = GetValue(ColumnWidthStr);
                    if (value == null) return null;
                    double converted;
                    return double.TryParse(value, System.Globalization.NumberStyles.Any, Global.DefaultCultureInfo, out converted) ? converted : (double?)null;
                }
                set => SetValue(ColumnWidthStr, value);
            }
            /// <summary>
            /// Plain text setting stored directly under Table. It is separate from
            /// LanguageClass.ProjectName, which is a translated word stored under the current
            /// language element.
            /// </summary>
            public string ProjectName
            {
                get => GetValue(ProjectNameStr);
                set => SetValue(ProjectNameStr, value);
            }
            public bool? MakeBasisOverviewEtcAllCaps
            {
                get
                {
                    var value = GetValue(MakeBasisOverviewEtcAllCapsStr);
                    if (value == null) return null;
                    bool converted;
                    return bool.TryParse(value, out converted) ? converted : (bool?)null;
                }
                set => SetValue(MakeBasisOverviewEtcAllCapsStr, value);
            }

            /// <summary>
            /// Stored as comma-separated integers. Reading "3, 7,x, 12" splits on commas, trims
            /// each piece and keeps only the pieces int.TryParse accepts, giving [3, 7, 12]. An
            /// empty stored string gives an empty array, while a missing element gives null.
            /// </summary>
            public int[] CodesNotOvercode
            {
                get
                {
                    var value = GetValue(CodesNotOvercodeStr);
                    if (value == null) return null;
                    var array = value.Split(new[] {','});
                    var result = new List<int>();
                    foreach (var item in array)
                    {
                        int converted;
                        if (int.TryParse(item.Trim(), out converted))
                            result.Add(converted);
                    }
                    return result.ToArray();
                }
                // Writing [3, 7, 12] stores "3, 7, 12". An empty array stores an empty element
                // rather than deleting it, so null and empty stay distinguishable on read.
                set
                {
                    if (value != null)
                    {
                        SetValue(CodesNotOvercodeStr, string.Join(", ", value));
                        return;
                    }
                    SetValue(CodesNotOvercodeStr, null);
                }
            }

            /// <summary>
            /// Nested section created once in the constructor; its edits raise Table.Changed.
            /// </summary>
            public DefaultFormatsClass DefaultFormats { get; }

            public ShowSignsClass ShowSigns { get; }

            public string SortingColumn
            {
                get => GetValue(SortingColumnStr);
                set => SetValue(SortingColumnStr, value);
            }
            /// <summary>
            /// Stored as free text with no length limit, unlike OvercodeSymbol, which is read back
            /// as a single char.
            /// </summary>
            public string NoSigSymbol
            {
                get => GetValue(NoSigSymbolStr);
                set => SetValue(NoSigSymbolStr, value);
            }
            /// <summary>
            /// Same free-text handling as NoSigSymbol; null removes the element.
            /// </summary>
            public string HornSymbol
            {
                get => GetValue(HornSymbolStr);
                set => SetValue(HornSymbolStr, value);
            }
            /// <summary>
            /// Null removes the element, while an empty string is stored as an empty element and
            /// read back as "" rather than null.
            /// </summary>
            public string WeightingColumn
            {
                get => GetValue(WeightingColumnStr);
                set => SetValue(WeightingColumnStr, value);
            }

            /// <summary>
            /// Null deletes the element so the getter returns null, which keeps "no value stored"
            /// apart from a stored 0.
            /// </summary>
            public double? HideValuesSmallerThan
            {
                get
                {
                    var value = GetValue(HideValuesSmallerThanStr);
                    if (value == null) return null;
                    double converted;
                    return double.TryParse(value, System.Globalization.NumberStyles.Any, Global.DefaultCultureInfo, out converted) ? converted : (double?)null;
                }
                set => SetValue(HideValuesSmallerThanStr, value);
            }
            /// <summary>
            /// Nested under Table/DefaultFormats: number format strings for each value kind plus a
            /// font name and size. The format strings are stored as raw text without any
            /// validation.
            /// </summary>
            public class DefaultFormatsClass : BaseHierarchyClass
            {
                public DefaultFormatsClass(XElement xElement, bool isDefault) : base(xElement, isDefault)
                {
                }

                private const string NumberFormatAbsStr = "NumberFormatAbs";
                private const string NumberFormatPercentStr = "NumberFormatPercent";
                private const string NumberFormatSumStr = "NumberFormatSum";
                private const string NumberFormatMinStr = "NumberFormatMin";
                private const string NumberFormatMaxStr = "NumberFormatMax";
                private const string NumberFormatAverageStr = "NumberFormatAverage";
                private const string NumberFormatStDevStr = "NumberFormatStDev";
                private const string NumberFormatMedianStr = "NumberFormatMedian";
                private const string NumberFormatFormulaStr = "NumberFormatFormula";
                private const string NumberFormatNPSStr = "NumberFormatNPS";
                private const string FontNameStr = "FontName";
                private const string FontSizeStr = "FontSize";

                /// <summary>
                /// Stored verbatim, because SetValue calls ToString on the string: null deletes the
                /// element, and any other text is kept exactly.
                /// </summary>
                public string NumberFormatAbs
                {
                    get => GetValue(NumberFormatAbsStr);
                    set => SetValue(NumberFormatAbsStr, value);
                }
                public string NumberFormatPercent
                {
                    get => GetValue(NumberFormatPercentStr);
                    set => SetValue(NumberFormatPercentStr, value);
                }
                public string NumberFormatSum
                {
                    get => GetValue(NumberFormatSumStr);
                    set => SetValue(NumberFormatSumStr, value);
                }
                public string NumberFormatMin
                {
                    get => GetValue(NumberFormatMinStr);
                    set => SetValue(NumberFormatMinStr, value);
                }
                public string NumberFormatMax
                {
                    get => GetValue(NumberFormatMaxStr);
                    set => SetValue(NumberFormatMaxStr, value);
                }
                public string NumberFormatAverage
                {
                    get => GetValue(NumberFormatAverageStr);
                    set => SetValue(NumberFormatAverageStr, value);
                }
                public string NumberFormatStDev
                {
                    get => GetValue(NumberFormatStDevStr);
                    set => SetValue(NumberFormatStDevStr, value);
                }
                public string NumberFormatMedian
                {
                    get => GetValue(NumberFormatMedianStr);
                    set => SetValue(NumberFormatMedianStr, value);
                }
                public string NumberFormatFormula
                {
                    get => GetValue(NumberFormatFormulaStr);
                    set => SetValue(NumberFormatFormulaStr, value);
                }
                public string NumberFormatNPS
                {
                    get => GetValue(NumberFormatNPSStr);
                    set => SetValue(NumberFormatNPSStr, value);
                }
                public string FontName
                {
                    get => GetValue(FontNameStr);
                    set => SetValue(FontNameStr, value);
                }
                /// <summary>
                /// Parsed like the other doubles; a stored size of 0 or a negative number is
                /// returned unchanged.
                /// </summary>
                public double? FontSize
                {
                    get
                    {
                        var value = GetValue(FontSizeStr);
                        if (value == null) return null;
                        double converted;
                        return double.TryParse(value, System.Globalization.NumberStyles.Any, Global.DefaultCultureInfo, out converted) ? converted : (double?)null;
                    }
                    set => SetValue(FontSizeStr, value);
                }
            }
            /// <summary>
            /// Nested under Table/ShowSignificances: three independent bool? flags stored as
            /// Sign_99, Sign_95 and Sign_90. Nothing here requires them to be set together.
            /// </summary>
            public class ShowSignsClass : BaseHierarchyClass
            {
                public ShowSignsClass(XElement xElement, bool isDefault) : base(xElement, isDefault)
                {
                }

                private const string Sign99Str = "Sign_99";
                private const string Sign95Str = "Sign_95";
                private const string Sign90Str = "Sign_90";

                /// <summary>
                /// Null means the flag was never set or was cleared; false is stored explicitly as
                /// "False".
                /// </summary>
                public bool? Sign99
                {
                    get
                    {
                        var value = GetValue(Sign99Str);
                        if (value == null) return null;
                        bool converted;
                        return bool.TryParse(value, out converted) ? converted : (bool?)null;
                    }
                    set => SetValue(Sign99Str, value);
                }

                public bool? Sign95
                {
                    get
                    {
                        var value = GetValue(Sign95Str);
                        if (value == null) return null;
                        bool converted;
                        return bool.TryParse(value, out converted) ? converted : (bool?)null;
                    }
                    set => SetValue(Sign95Str, value);
                }

                public bool? Sign90
                {
                    get
                    {
                        var value = GetValue(Sign90Str);
                        if (value == null) return null;
                        bool converted;
                        return bool.TryParse(value, out converted) ? converted : (bool?)null;
                    }
                    set => SetValue(Sign90Str, value);
                }
            }
        }
        /// <summary>
        /// Unlike the other sections, Language is keyed by language name, with one child element
        /// per language holding its words.
        /// </summary>
        public LanguageClass Language { get; }  
        /// <summary>
        /// The Language element carries a CurrentLanguage attribute and one child per language.
        /// Each language child holds one element per word, whose name is the word key and whose
        /// text is the translation, optionally with Alias and DontShowInSettings attributes. The
        /// word properties below read and write only inside the child named by CurrentLanguage.
        /// </summary>
        public class LanguageClass : BaseHierarchyClass
        {
            public LanguageClass(XElement xElement, bool isDefault) : base(xElement, isDefault)
            {
            }

            private const string CurrentLangStr = "CurrentLanguage";
            private const string AliasStr = "Alias";
            public const string EnglishStr = "English";
            /// <summary>
            /// Used for current version is 4.8.9.1
            /// </summary>
            private const string DontShowInSettingsStr = "DontShowInSettings";

            private const string TopStr = "Top";
            private const string LowStr = "Low";
            private const string SumStr = "Sum";
            private const string MinStr = "Min";
            private const string MaxStr = "Max";
            private const string AverageStr = "Average";
            private const string StDevStr = "StDev";
            private const string MedianStr = "Median";
            private const string MiddleStr = "Middle";
            private const string TopValueStr = "TopValue";
            private const string TopTwoStr = "TopTwo";
            private const string TopThreeStr = "TopThree";
            private const string LowValueStr = "LowValue";
            private const string LowTwoStr = "LowTwo";
            private const string LowThreeStr = "LowThree";
            private const string PartInPercentStr = "PartInPercent";
            private const string NPSStr = "NPS";
            private const string OverviewOfStr = "OverviewOf";
            private const string OverviewOfSumStr = "OverviewOfSum";
            private const string OverviewOfMinStr = "OverviewOfMin";
            private const string OverviewOfMaxStr = "OverviewOfMax";
            private const string OverviewOfAverageStr = "OverviewOfAverage";
            private const string OverviewOfStDevStr = "OverviewOfStDev";
            private const string OverviewOfMedianStr = "OverviewOfMedian";
            private const string OverviewOfMiddleStr = "OverviewOfMiddle";
            private const string OverviewOfTopValueStr = "OverviewOfTopValue";
            private const string OverviewOfTopTwoStr = "OverviewOfTopTwo";
            private const string OverviewOfTopThreeStr = "OverviewOfTopThree";
            private const string OverviewOfTopXStr = "OverviewOfTopX";
            private const string OverviewOfLowValueStr = "OverviewOfLowValue";
            private const string OverviewOfLowTwoStr = "OverviewOfLowTwo";
            private const string OverviewOfLowThreeStr = "OverviewOfLowThree";
            private const string OverviewOfLowXStr = "OverviewOfLowX";
            private const string OverviewOfPartInPercentStr = "OverviewOfPartInPercent";
            private const string OverviewOfNPSStr = "OverviewOfNPS";
            private const string NPSDetractorStr = "NPSDetractor";
            private const string NPSPassiveStr = "NPSPassive";
            private const string NPSPromoterStr = "NPSPromoter";
            private const string NPSScoreStr = "NPSScore";
            private const string BasisStr = "Base";
            private const string FilterStr = "Filter";
            private const string NoteStr = "Note";
            private const string CautionStr = "Caution";
            private const string QuestionPrefixStr = "QuestionPrefix";
            private const string SignTextOnExportAdditionalStr = "SignTextOnExportAdditional";
            private const string SignTextOnExport1Str = "SignTextOnExport1";
            private const string SignTextOnExport2Str = "SignTextOnExport2";
            private const string SignTextOnExport3Str = "SignTextOnExport3";
            private const string NoteForMultipleStr = "NoteForMultiple";
            private const string DataForChartsInfoMessageStr = "DataForChartsInfoMessage";
            private const string ProjectNameStr = "ProjectName";
            private const string ClientStr = "Client";
            private const string ProducedByStr = "ProducedBy";
            private const string ContactStr = "Contact";
            private const string DateOfDeliveryStr = "DateOfDelivery";
            private const string ColoredValuesNoteStr = "ColoredValuesNote";
            private const string CreatedWithNtableNoteStr = "CreatedWithNtableNote";

            /// <summary>
            /// Stored as an attribute on the Language element rather than as a child, so it never
            /// collides with a language child's name. Unlike the other writers, this setter does
            /// not check the default flag, so it also switches language on a default instance. A
            /// null value throws ArgumentNullException from XAttribute.
            /// </summary>
            public string CurrentLanguage
            {
                get => XElement.Attribute(CurrentLangStr)?.Value;
                set
                {
                    var element = XElement.Attribute(CurrentLangStr);
                    if (element == null)
                    {
                        XElement.Add(new XAttribute(CurrentLangStr, value));
                        element = XElement.Attribute(CurrentLangStr);
                    }
                    element.Value = value;
                    RaiseChanged();
                }
            }
            /// <summary>
            /// Only a default instance lists languages; a non-default one returns null. The list is
            /// every child element name of Language, in document order: children &lt;English/&gt;
            /// and &lt;German/&gt; give ["English", "German"].
            /// </summary>
            public string[] Languages
            {
                get
                {
                    if (!_isDefault) return null;
                    return XElement.Elements().Select(e => e.Name.ToString()).ToArray();
                }
            }
            /// <summary>
            /// Copies every word of the named language into a new dictionary, with the element name
            /// as key and its text as value. An unknown language yields an empty dictionary, not
            /// null. Two words with the same element name make Dictionary.Add throw
            /// ArgumentException.
            /// </summary>
            public Dictionary<string, string> GetDictionary(string language)
            {
                var result = new Dictionary<string, string>();
                var langElement = XElement.Element(language);
                if (langElement != null)
                {
                    foreach (var element in langElement.Elements())
                        result.Add(element.Name.ToString(), element.Value);
                }
                return result;
            }

            /// <summary>
            /// Same walk as GetDictionary, but it keeps only words that carry an Alias attribute,
            /// mapping each word name to its alias text.
            /// </summary>
            public Dictionary<string, string> GetAliasesDictionary(string language)
            {
                var result = new Dictionary<string, string>();
                var langElement = XElement.Element(language);
                if (langElement != null)
                {
                    foreach (var element in langElement.Elements())
                    {
                        var attribute = element.Attribute(AliasStr);
                        if (attribute != null)
                            result.Add(element.Name.ToString(), attribute.Value);
                    }
                }
                return result;
            }

            /// <summary>
            /// Collects the names of words whose DontShowInSettings attribute is exactly "True"
            /// (bool.TrueString). The comparison is ordinal and case-sensitive, so "true" or "TRUE"
            /// is not counted.
            /// </summary>
            public List<string> GetDontUseInDictElements(string language)
            {
                var result = new List<string>();
                var langElement = XElement.Element(language);
                if (langElement != null)
                {
                    foreach (var element in langElement.Elements())
                    {
                        var attribute = element.Attribute(DontShowInSettingsStr);
                        if (attribute != null && attribute.Value == bool.TrueString)
                            result.Add(element.Name.ToString());
                    }
                }
                return result;
            }

            /// <summary>
            /// Replaces the whole word list of language with value. A missing language element is
            /// created, all existing children are removed, and each pair becomes a new element
            /// holding text only. The old word elements are discarded with their Alias and
            /// DontShowInSettings attributes, so GetAliasesDictionary and GetDontUseInDictElements
            /// return nothing for this language afterwards.
            /// </summary>
            public void SetDictionary(Dictionary<string, string> value, string language)
            {
                ThrowExceptionIfDefault();
                var langElement = XElement.Element(language);
                if (langElement == null)
                {
                    XElement.Add(new XElement(language));
                    langElement = XElement.Element(language);
                }
                // Only the child nodes are removed; attributes on the language element itself are
                // kept.
                langElement.RemoveNodes();
                foreach (var kvp in value)
                {
                    var newElement = new XElement(kvp.Key) { Value = kvp.Value };
                    langElement.Add(newElement);
                }
                RaiseChanged();
            }
            /// <summary>
            /// Looks the word up in the current language only. It returns null when the language
            /// element or the word element is missing, with no fallback to another language such as
            /// English.
            /// </summary>
            private string GetWord(string name) => XElement.Element(CurrentLanguage)?.Element(name)?.Value;
            /// <summary>
            /// Checks _isDefault directly with the same exception ThrowExceptionIfDefault uses,
            /// then creates the current-language element and the word element on demand. Only the
            /// word's text changes; its Alias and DontShowInSettings attributes stay, unlike with
            /// SetDictionary.
            /// </summary>
            private void SetWord(string name, string word)
            {
                if (_isDefault)
                    throw new NotImplementedException("Default options can't be rewritten");
                // CurrentLanguage must be set before any word is written, because its value is
                // used as the element name to find or create.
                var langElement = XElement.Element(CurrentLanguage);
                if (langElement == null)
                {
                    XElement.Add(new XElement(CurrentLanguage));
                    langElement = XElement.Element(CurrentLanguage);
                }
                var wordElement = langElement.Element(name);
                if (wordElement == null)
                {
                    langElement.Add(new XElement(name));
                    wordElement = langElement.Element(name);
                }
                // Assigning Value replaces the element's content with one text node. A null word
                // throws ArgumentNullException from XElement.Value, so words can be emptied
                // through these setters but not removed.
                wordElement.Value = word;
                RaiseChanged();
            }
            #region Big text
            /// <summary>
            /// Each word property is a thin pair over GetWord and SetWord, keyed by its constant.
            /// Adding a word means adding a constant and a property in the same pattern. Reads
            /// depend on CurrentLanguage at the time of the call.
            /// </summary>
            public string Top
            {
                get => GetWord(TopStr);
                set => SetWord(TopStr, value);
            }
            public string Low
            {
                get => GetWord(LowStr);
                set => SetWord(LowStr, value);
            }
            public string Sum
            {
                get => GetWord(SumStr);
                set => SetWord(SumStr, value);
            }
            public string Min
            {
                get => GetWord(MinStr);
                set => SetWord(MinStr, value);
            }
            public string Max
            {
                get => GetWord(MaxStr);
                set => SetWord(MaxStr, value);
            }
            public string Average
            {
                get => GetWord(AverageStr);
                set => SetWord(AverageStr, value);
            }
            public string StDev
            {
                get => GetWord(StDevStr);
                set => SetWord(StDevStr, value);
            }
            public string Median
            {
                get => GetWord(MedianStr);
                set => SetWord(MedianStr, value);
            }
            public string Middle
            {
                get => GetWord(MiddleStr);
                set => SetWord(MiddleStr, value);
            }
            public string TopValue
            {
                get => GetWord(TopValueStr);
                set => SetWord(TopValueStr, value);
            }
            public string TopTwo
            {
                get => GetWord(TopTwoStr);
                set => SetWord(TopTwoStr, value);
            }
            public string TopThree
            {
                get => GetWord(TopThreeStr);
                set => SetWord(TopThreeStr, value);
            }
            public string LowValue
            {
                get => GetWord(LowValueStr);
                set => SetWord(LowValueStr, value);
            }
            public string LowTwo
            {
                get => GetWord(LowTwoStr);
                set => SetWord(LowTwoStr, value);
            }
            public string LowThree
            {
                get => GetWord(LowThreeStr);
                set => SetWord(LowThreeStr, value);
            }
            public string PartInPercent
            {
                get => GetWord(PartInPercentStr);
                set => SetWord(PartInPercentStr, value);
            }
            public string NPS
            {
                get => GetWord(NPSStr);
                set => SetWord(NPSStr, value);
            }
            /// <summary>
            /// The OverviewOf words are entries separate from their plain counterparts;
            /// OverviewOfSum and Sum, for example, are two elements that can hold different text.
            /// </summary>
            public string OverviewOf
            {
                get => GetWord(OverviewOfStr);
                set => SetWord(OverviewOfStr, value);
            }
            public string OverviewOfSum
            {
                get => GetWord(OverviewOfSumStr);
                set => SetWord(OverviewOfSumStr, value);
            }
            public string OverviewOfMin
            {
                get => GetWord(OverviewOfMinStr);
                set => SetWord(OverviewOfMinStr, value);
            }
            public string OverviewOfMax
            {
                get => GetWord(OverviewOfMaxStr);
                set => SetWord(OverviewOfMaxStr, value);
            }
            public string OverviewOfAverage
            {
                get => GetWord(OverviewOfAverageStr);
                set => SetWord(OverviewOfAverageStr, value);
            }
            public string OverviewOfStDev
            {
                get => GetWord(OverviewOfStDevStr);
                set => SetWord(OverviewOfStDevStr, value);
            }
            public string OverviewOfMedian
            {
                get => GetWord(OverviewOfMedianStr);
                set => SetWord(OverviewOfMedianStr, value);
            }
            public string OverviewOfMiddle
            {
                get => GetWord(OverviewOfMiddleStr);
                set => SetWord(OverviewOfMiddleStr, value);
            }
            public string OverviewOfTopValue
            {
                get => GetWord(OverviewOfTopValueStr);
                set => SetWord(OverviewOfTopValueStr, value);
            }
            public string OverviewOfTopTwo
            {
                get => GetWord(OverviewOfTopTwoStr);
                set => SetWord(OverviewOfTopTwoStr, value);
            }
            public string OverviewOfTopThree
            {
                get => GetWord(OverviewOfTopThreeStr);
                set => SetWord(OverviewOfTopThreeStr, value);
            }
            /// <summary>
            /// TopX and LowX exist only in the OverviewOf set; there is no plain TopX or LowX word
            /// property.
            /// </summary>
            public string OverviewOfTopX
            {
                get => GetWord(OverviewOfTopXStr);
                set => SetWord(OverviewOfTopXStr, value);
            }
            public string OverviewOfLowValue
            {
                get => GetWord(OverviewOfLowValueStr);
                set => SetWord(OverviewOfLowValueStr, value);
            }
            public string OverviewOfLowTwo
            {
                get => GetWord(OverviewOfLowTwoStr);
                set => SetWord(OverviewOfLowTwoStr, value);
            }
            public string OverviewOfLowThree
            {
                get => GetWord(OverviewOfLowThreeStr);
                set => SetWord(OverviewOfLowThreeStr, value);
            }
            public string OverviewOfLowX
            {
                get => GetWord(OverviewOfLowXStr);
                set => SetWord(OverviewOfLowXStr, value);
            }
            public string OverviewOfPartInPercent
            {
                get => GetWord(OverviewOfPartInPercentStr);
                set => SetWord(OverviewOfPartInPercentStr, value);
            }
            public string OverviewOfNPS
            {
                get => GetWord(OverviewOfNPSStr);
                set => SetWord(OverviewOfNPSStr, value);
            }
            /// <summary>
            /// The four NPS words are independent text entries; nothing here computes or checks a
            /// score.
            /// </summary>
            public string NPSDetractor
            {
                get => GetWord(NPSDetractorStr);
                set => SetWord(NPSDetractorStr, value);
            }
            public string NPSPassive
            {
                get => GetWord(NPSPassiveStr);
                set => SetWord(NPSPassiveStr, value);
            }
            public string NPSPromoter
            {
                get => GetWord(NPSPromoterStr);
                set => SetWord(NPSPromoterStr, value);
            }
            public string NPSScore
            {
                get => GetWord(NPSScoreStr);
                set => SetWord(NPSScoreStr, value);
            }
            /// <summary>
            /// Reads the element named by BasisStr, whose text is "Base", so the XML element is
            /// Base even though the constant is named Basis.
            /// </summary>
            public string Base
            {
                get => GetWord(BasisStr);
                set => SetWord(BasisStr, value);
            }
            public string Filter
            {
                get => GetWord(FilterStr);
                set => SetWord(FilterStr, value);
            }
            public string Note
            {
                get => GetWord(NoteStr);
                set => SetWord(NoteStr, value);
            }
            public string Caution
            {
                get => GetWord(CautionStr);
                set => SetWord(CautionStr, value);
            }
            public string QuestionPrefix
            {
                get => GetWord(QuestionPrefixStr);
                set => SetWord(QuestionPrefixStr, value);
            }
            public string SignTextOnExportAdditional
            {
                get => GetWord(SignTextOnExportAdditionalStr);
                set => SetWord(SignTextOnExportAdditionalStr, value);
            }
            /// <summary>
            /// The three numbered texts and the Additional one are stored under their own element
            /// names as independent entries.
            /// </summary>
            public string SignTextOnExport1
            {
                get => GetWord(SignTextOnExport1Str);
                set => SetWord(SignTextOnExport1Str, value);
            }
            public string SignTextOnExport2
            {
                get => GetWord(SignTextOnExport2Str);
                set => SetWord(SignTextOnExport2Str, value);
            }
            public string SignTextOnExport3
            {
                get => GetWord(SignTextOnExport3Str);
                set => SetWord(SignTextOnExport3Str, value);
            }
            public string NoteForMultiple
            {
                get => GetWord(NoteForMultipleStr);
                set => SetWord(NoteForMultipleStr, value);
            }
            public string DataForChartsInfoMessage
            {
                get => GetWord(DataForChartsInfoMessageStr);
                set => SetWord(DataForChartsInfoMessageStr, value);
            }
            /// <summary>
            /// A translated label stored under the current language; it is distinct from
            /// TableClass.ProjectName.
            /// </summary>
            public string ProjectName
            {
                get => GetWord(ProjectNameStr);
                set => SetWord(ProjectNameStr, value);
            }
            public string Client
            {
                get => GetWord(ClientStr);
                set => SetWord(ClientStr, value);
            }
            public string ProducedBy
            {
                get => GetWord(ProducedByStr);
                set => SetWord(ProducedByStr, value);
            }
            public string Contact
            {
                get => GetWord(ContactStr);
                set => SetWord(ContactStr, value);
            }
            /// <summary>
            /// Stored as text; no date parsing or formatting happens here, so the value is exactly
            /// what was assigned.
            /// </summary>
            public string DateOfDelivery
            {
                get => GetWord(DateOfDeliveryStr);
                set => SetWord(DateOfDeliveryStr, value);
            }
            public string ColoredValuesNote
            {
                get => GetWord(ColoredValuesNoteStr);
                set => SetWord(ColoredValuesNoteStr, value);
            }
            /// <summary>
            /// Follows the same word pattern: getting it returns null until the current language
            /// has this element.
            /// </summary>
            public string CreatedWithNtableNote
            {
                get => GetWord(CreatedWithNtableNoteStr);
                set => SetWord(CreatedWithNtableNoteStr, value);
            }
            #endregion
        }
    }
}
