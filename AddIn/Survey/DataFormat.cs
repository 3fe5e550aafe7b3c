/*
 * Holds how one survey column's data is typed and displayed. The single Int32 field DecimalPlaces
 * carries three meanings: the decimal count for Numeric, the DateTimeFormats value for DateTime,
 * and the maximum length for Text. DateTimeFormat and MaxTextLength are views over that same
 * field, so setting one overwrites the others. ApplyFormat turns a spreadsheet-style mask into a
 * DataType plus that field. ToString turns them back into one mask. DataFormatHelper packs the
 * same values into the SPSS format integer, and SpssDataWriter reads MaxTextLength when sizing
 * text values.
 */
using System;
using System.Linq;
using System.Text;

namespace Teldetix.Survey
{
    /// <summary>
    /// Numeric is 0, so a default DataFormat with DecimalPlaces also 0 reads as a numeric column
    /// with no decimals, and ToString gives "0".
    /// </summary>
    public enum DataTypes
    {
        Numeric = 0,
        Text = 1,
        DateTime = 2
    }

    /// <summary>
    /// These values are stored in DecimalPlaces, so their numbering is persisted and must not be
    /// renumbered.
    /// </summary>
    public enum DateTimeFormats
    {
        /// <summary>
        /// The numbers do not follow declaration order. Value 0 is dd_mm_yyyy_h_mm, so a DataFormat
        /// switched to DateTime while DecimalPlaces is still 0 reads as that format, the same one
        /// the getter's fallback returns.
        /// </summary>
        dd_mmm_yy = 8,
        dd_mmm_yyyy = 9,
        dd_mm_yy = 3,
        dd_mm_yyyy = 4,
        yy_mm_dd = 26,
        yyyy_mm_dd = 27,
        mm_dd_yy = 18,
        mm_dd_yyyy = 19,
        yy_dd_mm = 24,
        yyyy_dd_mm = 25,
        mmm_yy = 20,
        mmm_yyyy = 21,
        /// <summary>
        /// The dd-mmm datetime family uses 10 to 12 and the dd.mm family uses 0 to 2.
        /// DataFormatHelper writes both families to the same SPSS widths, so reading a file back
        /// yields the 10 to 12 values.
        /// </summary>
        dd_mmm_yyyy_h_mm = 10, 
        dd_mmm_yyyy_h_mm_ss = 11,
        dd_mmm_yyyy_h_mm_ss_00 = 12,
        dd_mm_yyyy_h_mm = 0,
        dd_mm_yyyy_h_mm_ss = 1,
        dd_mm_yyyy_h_mm_ss_00 = 2,
        dd_mm_h_mm = 5,
        dd_mm_h_mm_ss = 6,
        dd_mm_h_mm_ss_00 = 7,
        h_mm = 15,
        h_mm_ss = 16,
        h_mm_ss_00 = 17,
        ddd = 13,
        dddd = 14,
        mmm = 22,
        mmmm = 23
    }

    /// <summary>
    /// Stores formatting information about the data inside the question
    /// </summary>
    public struct DataFormat
    {
        /// <summary>
        /// The fallback text width when no length has been set, for example when MaxTextLength is 0.
        /// </summary>
        public const Int32 DefaultTextLength = 40;  // if actual max size not determined, 

        /// <summary>
        /// Type of the data
        /// </summary>
        public DataTypes DataType;

        /// <summary>
        /// Can have different meaning:
        ///  - Number of decimal places for Numeric
        ///  - Format of Date & Time for DateTime
        /// </summary>
        public Int32 DecimalPlaces;

        /// <summary>
        /// DateTime format
        /// </summary>
        public DateTimeFormats DateTimeFormat {
            get
            {
                // An enum cast never throws, so an out-of-range number comes back as an undefined
                // enum value rather than reaching this fallback.
                try
                {
                    // The stored number is returned as the enum. For example, DecimalPlaces 9
                    // reads as dd_mmm_yyyy, and a text length of 40 reads as an undefined value
                    // that falls to the default branch in ToString.
                    return (DateTimeFormats)DecimalPlaces;
                }
                catch
                {
                    return DateTimeFormats.dd_mm_yyyy_h_mm;
                }
            }
            set 
            {
                // Storing a format replaces any decimal count or text length held before. For
                // example, setting dd_mmm_yyyy leaves DecimalPlaces at 9.
                DecimalPlaces = (Int32) value;
            }
        }

        /// <summary>
        /// Maximum text length for the Text (it actually lives in DecimalPlaces)
        /// May be some columns has smaller size
        /// </summary>
        public Int32 MaxTextLength 
        { 
            get
            {
                // This alias means a numeric format with 2 decimals reports MaxTextLength 2.
                // SpssDataWriter treats a value of zero or below as 40.
                return DecimalPlaces;
            }
            set
            {
                DecimalPlaces = value;
            }
        }

        /// <summary>
        /// Tries to interpret the string as an format
        /// </summary>
        /// <param name="format">XLS like Format string mask</param>
        /// <returns></returns>
        public Boolean ApplyFormat(String format)
        {
            // Null is rejected without changing anything; any other string is matched
            // case-insensitively.
            if (format == null)
            {
                // Nothing is assigned before this check, so a null mask leaves DataType and
                // DecimalPlaces as they were.
                return false;
            }
            // Both escaped and plain spreadsheet masks are accepted, so several spellings map to
            // the same format.
            switch (format.ToLowerInvariant())
            {
                
                // Every accepted case below sets both DataType and DecimalPlaces, so a successful
                // call never depends on what the struct held before.
                case @"@": // text:
                    this.DataType = DataTypes.Text;
                    // Choosing text always resets the length to 40, even if a larger length was
                    // set before.
                    this.MaxTextLength = DefaultTextLength;
                    break;

                // Because of the earlier lowercasing, a mask such as "DD-MMM-YY" also lands here.
                case @"dd.mmm.yy":
                case @"dd-mmm-yy":
                // A mask with day and month but no year is still treated as dd_mmm_yy.
                case @"dd.mmm":
                case @"dd\-mmm\-yy": // clone of MS EXCEL
                    this.DataType = DataTypes.DateTime;
                    this.DateTimeFormat = DateTimeFormats.dd_mmm_yy;
                    break;

                case @"dd-mmm-yyyy":
                case @"dd\-mmm\-yyyy":    // same clone as above
                    this.DataType = DataTypes.DateTime;
                    this.DateTimeFormat = DateTimeFormats.dd_mmm_yyyy;
                    break;

                // The escaped and unescaped spellings map alike, whether the space after the month
                // is written as a plain space or as "\ ".
                case @"dd\.mm\ yy":
                case @"dd\.mm yy":
                case @"dd\.mm\.yy":
                    this.DataType = DataTypes.DateTime;
                    this.DateTimeFormat = DateTimeFormats.dd_mm_yy;
                    break;

                case @"dd\.mm\ yyyy":
                case @"dd\.mm yyyy":
                case @"dd.mm.yyyy":
                case @"dd\.mm\.yyyy":
                    this.DataType = DataTypes.DateTime;
                    this.DateTimeFormat = DateTimeFormats.dd_mm_yyyy;
                    break;

                // The plain "dd.mm.yyyy h:mm" is accepted, but the seconds variants that follow
                // exist only in escaped form.
                case @"dd.mm.yyyy h:mm":
                case @"dd\.mm\.yyyy\ h:mm":
                    this.DataType = DataTypes.DateTime;
                    this.DateTimeFormat = DateTimeFormats.dd_mm_yyyy_h_mm;
                    break;

                case @"dd\.mm\.yyyy\ h:mm:ss": 
                    this.DataType = DataTypes.DateTime;
                    this.DateTimeFormat = DateTimeFormats.dd_mm_yyyy_h_mm_ss;
                    break;

                case @"dd\.mm\.yyyy\ h:mm:ss.00":
                    this.DataType = DataTypes.DateTime;
                    this.DateTimeFormat = DateTimeFormats.dd_mm_yyyy_h_mm_ss_00;
                    break;

                // Both the plain slash and the escaped slash forms are listed, so a mask copied
                // with or without escapes is recognised.
                case "yy/mm/dd":
                case @"yy\/mm\/dd":
                    this.DataType = DataTypes.DateTime;
                    this.DateTimeFormat = DateTimeFormats.yy_mm_dd;
                    break;

                case "yyyy/mm/dd":
                case @"yyyy\/mm\/dd":
                    this.DataType = DataTypes.DateTime;
                    this.DateTimeFormat = DateTimeFormats.yyyy_mm_dd;
                    break;

                case "mm/dd/yy":
                case @"mm\/dd\/yy":
                    this.DataType = DataTypes.DateTime;
                    this.DateTimeFormat = DateTimeFormats.mm_dd_yy;
                    break;

                case "mm/dd/yyyy":
                case @"mm\/dd\/yyyy":
                    this.DataType = DataTypes.DateTime;
                    this.DateTimeFormat = DateTimeFormats.mm_dd_yyyy;
                    break;

                case @"yy dd\.mm":
                case @"yy\ dd\.mm":
                    this.DataType = DataTypes.DateTime;
                    this.DateTimeFormat = DateTimeFormats.yy_dd_mm;
                    break;

                case @"yyyy dd\.mm":
                case @"yyyy\ dd\.mm":
                    this.DataType = DataTypes.DateTime;
                    this.DateTimeFormat = DateTimeFormats.yyyy_dd_mm;
                    break;

                case "mmm.yy":
                case "mmm yy":
                case @"mmm\ yy":
                    this.DataType = DataTypes.DateTime;
                    this.DateTimeFormat = DateTimeFormats.mmm_yy;
                    break;

                case "mmm yyyy":
                case @"mmm\ yyyy":
                    this.DataType = DataTypes.DateTime;
                    this.DateTimeFormat = DateTimeFormats.mmm_yyyy;
                    break;

                case "dd-mmm-yyyy h:mm":
                case @"dd\-mmm\-yyyy\ h:mm":
                    this.DataType = DataTypes.DateTime;
                    this.DateTimeFormat = DateTimeFormats.dd_mmm_yyyy_h_mm;
                    break;

                case "dd-mmm-yyyy h:mm:ss":
                case @"dd\-mmm\-yyyy\ h:mm:ss":
                    this.DataType = DataTypes.DateTime;
                    this.DateTimeFormat = DateTimeFormats.dd_mmm_yyyy_h_mm_ss;
                    break;

                // A comma or a dot before the fraction both select the hundredths format.
                case "dd-mmm-yyyy h:mm:ss,00":
                case @"dd\-mmm\-yyyy\ h:mm:ss.00":    // analog from MS Excel
                    this.DataType = DataTypes.DateTime;
                    this.DateTimeFormat = DateTimeFormats.dd_mmm_yyyy_h_mm_ss_00;
                    break;

                // The am/pm and elapsed-hour [h] forms all collapse to h_mm, so ToString returns
                // "[h]:mm" rather than the original mask.
                case "h:mm am/pm":
                case "h:mm":
                case "[h]:mm":
                    this.DataType = DataTypes.DateTime;
                    this.DateTimeFormat = DateTimeFormats.h_mm;
                    break;

                case "h:mm:ss am/pm":
                case "h:mm:ss":
                // mm:ss has no minutes-only format and is stored as h_mm_ss.
                case "mm:ss":
                case "[h]:mm:ss":
                    this.DataType = DataTypes.DateTime;
                    this.DateTimeFormat = DateTimeFormats.h_mm_ss;
                    break;

                // The one-digit fraction "mm:ss,0" is still stored as hundredths, so ToString
                // later gives "[h]:mm:ss.00".
                case "mm:ss,0":
                case "[h]:mm:ss,00":
                case "[h]:mm:ss.00":
                    this.DataType = DataTypes.DateTime;
                    this.DateTimeFormat = DateTimeFormats.h_mm_ss_00;
                    break;

                // The day-and-time masks are accepted only with the escaped dot, unlike the
                // dd.mm.yyyy cases above.
                case @"dd\.mm\ h:mm":
                    this.DataType = DataTypes.DateTime;
                    this.DateTimeFormat = DateTimeFormats.dd_mm_h_mm;
                    break;

                case @"dd\.mm\ h:mm:ss":
                    this.DataType = DataTypes.DateTime;
                    this.DateTimeFormat = DateTimeFormats.dd_mm_h_mm_ss;
                    break;

                case @"dd\.mm h:mm:ss,00":
                case @"dd\.mm\ h:mm:ss.00":
                    this.DataType = DataTypes.DateTime;
                    this.DateTimeFormat = DateTimeFormats.dd_mm_h_mm_ss_00;
                    break;

                case "ddd":
                    this.DataType = DataTypes.DateTime;
                    this.DateTimeFormat = DateTimeFormats.ddd;
                    break;

                case "dddd":
                    this.DataType = DataTypes.DateTime;
                    this.DateTimeFormat = DateTimeFormats.dddd;
                    break;

                case "mmm":
                    this.DataType = DataTypes.DateTime;
                    this.DateTimeFormat = DateTimeFormats.mmm;
                    break;

                case "mmmm":
                    this.DataType = DataTypes.DateTime;
                    this.DateTimeFormat = DateTimeFormats.mmmm;
                    break;

                // "0%" yields plain 0 decimals, so a value shown as 50% is described only as a
                // numeric column without decimals.
                case @"0":
                case @"0%":
                // Currency and percent masks keep only their decimal count; the symbol and the
                // percent scaling are lost.
                case "# ##0":
                case "# ##0₴;-# ##0₴":
                // The mask is compared after lowercasing, so a spreadsheet's "[Red]" spelling
                // matches this "[red]" case.
                case "# ##0₴;[red]-# ##0₴":
                case "#,##0":
                    this.DataType = DataTypes.Numeric;
                    this.DecimalPlaces = 0;
                    break;

                case @"0.0":
                // A comma counts as the decimal separator in these masks, while in "#,##0" above
                // it is a grouping mark. The meaning is fixed by which listed mask matches, not by
                // parsing.
                case "0,0":
                case "# ##0,0":
                case "#,##0.0":
                    this.DataType = DataTypes.Numeric;
                    this.DecimalPlaces = 1;
                    break;

                // "0,00%" counts as two decimals. For example, 12,50% is described as a numeric
                // column with 2 decimals.
                case @"0.00":
                case @"0,00":
                case "0,00%":
                case "# ##0,00":
                case "# ##0,00₴;-# ##0,00₴":
                case "# ##0,00₴;[red]-# ##0,00₴":
                case "#,##0.00":
                    this.DataType = DataTypes.Numeric;
                    this.DecimalPlaces = 2;
                    break;

                case @"0.000":
                case "# ##0,000":
                case "#,##0.000":
                    this.DataType = DataTypes.Numeric;
                    this.DecimalPlaces = 3;
                    break;

                case @"0.0000":
                case "#,##0.0000":
                    this.DataType = DataTypes.Numeric;
                    this.DecimalPlaces = 4;
                    break;

                case @"0.00000":
                case "#,##0.00000":
                    this.DataType = DataTypes.Numeric;
                    this.DecimalPlaces = 5;
                    break;

                case @"0.000000":
                case "#,##0.000000":
                    this.DataType = DataTypes.Numeric;
                    this.DecimalPlaces = 6;
                    break;

                case @"0.0000000":
                case "#,##0.0000000":
                    this.DataType = DataTypes.Numeric;
                    this.DecimalPlaces = 7;
                    break;

                // Listed masks stop at nine decimals. Any longer run of zeros falls to the default
                // case and is rejected.
                case @"0.00000000":
                case "#,##0.00000000":
                    this.DataType = DataTypes.Numeric;
                    this.DecimalPlaces = 8;
                    break;

                case @"0.000000000":
                case "#,##0.000000000":
                    this.DataType = DataTypes.Numeric;
                    this.DecimalPlaces = 9;
                    break;

                default:
                    // Like the null case, an unknown mask returns false before any field is
                    // touched, so callers can try several masks in turn.
                    return false;
            }
            return true;

        }

        /// <summary>
        /// Produces one canonical mask for each format, which ApplyFormat accepts again, so the two
        /// round-trip.
        /// </summary>
        public override String ToString()
        {
            // Each mask returned here is spelled as ApplyFormat lists it, mostly in the escaped
            // form.
            switch (DataType)
            {
                case DataTypes.Text:
                    // ApplyFormat maps "@" back to text but resets the length to 40. For example,
                    // a column of length 255 comes back as 40 after ToString and ApplyFormat.
                    return @"@";

                case DataTypes.Numeric:
                    // DecimalPlaces is read directly here because, for Numeric, it holds the
                    // decimal count.
                    switch (DecimalPlaces)
                    {
                        case 0:
                            return @"0";
                        case 1:
                            return @"0.0";
                        case 2:
                            return @"0.00";
                        case 3:
                            return @"0.000";
                        case 4:
                            return @"0.0000";
                        case 5:
                            return @"0.00000";
                        case 6:
                            return @"0.000000";
                        // Decimals above 6 are built by repetition, for example 8 gives
                        // "0.00000000"; values of zero or below are handled above or yield "0.".
                        default:
                            // For example, 7 decimals give "0.0000000". ApplyFormat recognises
                            // these repeated masks only up to nine decimals.
                            StringBuilder builder = new StringBuilder("0.");
                            for(int i = 0; i < this.DecimalPlaces; i ++)
                            {
                                builder.Append('0');
                            }
                            return builder.ToString();
                    } // end switch

                case DataTypes.DateTime:

                    // The getter turns the stored number into an enum. A value from a text length
                    // or decimal count that is not a defined format drops through every case
                    // below.
                    switch (this.DateTimeFormat)
                    {
                        case DateTimeFormats.dd_mmm_yy:
                            return @"dd\-mmm\-yy";

                        case DateTimeFormats.dd_mmm_yyyy:
                            return @"dd\-mmm\-yyyy";

                        case DateTimeFormats.dd_mm_yy:
                            return @"dd\.mm\.yy";

                        case DateTimeFormats.dd_mm_yyyy:
                            return @"dd\.mm\.yyyy";

                        case DateTimeFormats.yy_mm_dd:
                            return @"yy\/mm\/dd";

                        case DateTimeFormats.yyyy_mm_dd:
                            return @"yyyy\/mm\/dd";

                        case DateTimeFormats.mm_dd_yy:
                            return @"mm\/dd\/yy";

                        case DateTimeFormats.mm_dd_yyyy:
                            return @"mm\/dd\/yyyy";

                        case DateTimeFormats.yy_dd_mm:
                            return @"yy\ dd\.mm";

                        case DateTimeFormats.yyyy_dd_mm:
                            return @"yyyy\ dd\.mm";

                        case DateTimeFormats.mmm_yy:
                            return @"mmm\ yy";

                        case DateTimeFormats.mmm_yyyy:
                            return @"mmm\ yyyy";

                        // The dd-mmm datetime forms are escaped with a hyphen and the dd.mm forms
                        // below with a dot, which keeps each ApplyFormat case distinct.
                        case DateTimeFormats.dd_mmm_yyyy_h_mm:
                            return @"dd\-mmm\-yyyy\ h:mm";

                        case DateTimeFormats.dd_mmm_yyyy_h_mm_ss:
                            return @"dd\-mmm\-yyyy\ h:mm:ss";

                        case DateTimeFormats.dd_mmm_yyyy_h_mm_ss_00:
                            return @"dd\-mmm\-yyyy\ h:mm:ss.00";

                        case DateTimeFormats.dd_mm_yyyy_h_mm:
                            return @"dd\.mm\.yyyy\ h:mm";

                        case DateTimeFormats.dd_mm_yyyy_h_mm_ss:
                            return @"dd\.mm\.yyyy\ h:mm:ss";

                        case DateTimeFormats.dd_mm_yyyy_h_mm_ss_00:
                            return @"dd\.mm\.yyyy\ h:mm:ss.00";

                        case DateTimeFormats.dd_mm_h_mm:
                            return @"dd\.mm\ h:mm";

                        case DateTimeFormats.dd_mm_h_mm_ss:
                            return @"dd\.mm\ h:mm:ss";

                        case DateTimeFormats.dd_mm_h_mm_ss_00:
                            return @"dd\.mm\ h:mm:ss.00";

                        case DateTimeFormats.h_mm:
                            return @"[h]:mm";

                        case DateTimeFormats.h_mm_ss:
                            return @"[h]:mm:ss";

                        case DateTimeFormats.h_mm_ss_00:
                            return @"[h]:mm:ss.00";

                        // The weekday and month-name masks have no escapes and match ApplyFormat's
                        // cases directly.
                        case DateTimeFormats.ddd:
                            return @"ddd";

                        case DateTimeFormats.dddd:
                            return @"dddd";

                        case DateTimeFormats.mmm:
                            return @"mmm";

                        case DateTimeFormats.mmmm:
                            return @"mmmm";
                    } // end switch

                    // Reached for a DateTimeFormat value not listed above.
                    return @"dd\.mm\.yyyy\ h:mm"; // default format


                default:
                    // Reached only for a DataType value outside the three defined.
                    return @"General";
            } // end switch

        }
    }

}
