/*
 * Translates between the survey DataFormat and a packed 32-bit SPSS format code. Three bytes carry
 * the parts: byte 0 the decimal places, byte 1 the field width and byte 2 the format type, with
 * byte 3 left zero. ToSPSSFormat picks the type and width from the data type and date-time
 * pattern; FromSPSSFormat unpacks the same bytes and mostly tells a short pattern from a long one
 * by its width alone. Several patterns share one code, so a round trip does not always return the
 * pattern that went in.
 */
using System;
using System.Text;
using Teldetix.Survey;

namespace Teldetix.FileFormats.SPSS.SpssDataset
{
    public static class DataFormatHelper
    {
        /// <summary>
        /// Converts the Teldetix DataFormat to a SPSS Format
        /// </summary>
        /// <param name="dataFormat"><seealso cref="Teldetix.Survey.DataFormat" /> value</param>
        /// <returns>integer spss format</returns>
        public static Int32 ToSPSSFormat(DataFormat dataFormat)
        {
            // These F8.2 defaults are returned unchanged for any DataType the switch below does
            // not list.
            Int32 decimalPlaces = 2;
            Int32 size = 8;
            FormatType formatType = FormatType.F;
            switch (dataFormat.DataType)
            {
                case DataTypes.DateTime:
                    // Date-time codes start with no decimals; only the three fractional-second
                    // patterns below set 2.
                    decimalPlaces = 0;
                    // Each width here is what FromSPSSFormat tests to tell short from long
                    // patterns, so changing one changes what reads back; for example dd_mmm_yy
                    // gets width 9 and returns as dd_mmm_yy, while width 11 returns as
                    // dd_mmm_yyyy.
                    switch (dataFormat.DateTimeFormat)
                    {
                        case DateTimeFormats.dd_mmm_yy:
                            formatType = FormatType.DATE;
                            size = 9;
                            break;
                        case DateTimeFormats.dd_mmm_yyyy:
                            formatType = FormatType.DATE;
                            size = 11;
                            break;
                        case DateTimeFormats.dd_mm_yy:
                            formatType = FormatType.EDATE;
                            size = 8;
                            break;
                        case DateTimeFormats.dd_mm_yyyy:
                            formatType = FormatType.EDATE;
                            size = 10;
                            break;
                        case DateTimeFormats.yy_mm_dd:
                            formatType = FormatType.SDATE;
                            size = 8;
                            break;
                        case DateTimeFormats.yyyy_mm_dd:
                            formatType = FormatType.SDATE;
                            size = 10;
                            break;
                        case DateTimeFormats.mm_dd_yy:
                            formatType = FormatType.ADATE;
                            size = 8;
                            break;
                        case DateTimeFormats.mm_dd_yyyy:
                            formatType = FormatType.ADATE;
                            size = 10;
                            break;
                        case DateTimeFormats.yy_dd_mm:
                            formatType = FormatType.JDATE;
                            size = 5;
                            break;
                        case DateTimeFormats.yyyy_dd_mm:
                            formatType = FormatType.JDATE;
                            size = 7;
                            break;
                        case DateTimeFormats.mmm_yy:
                            formatType = FormatType.MOYR;
                            size = 6;
                            break;
                        case DateTimeFormats.mmm_yyyy:
                            formatType = FormatType.MOYR;
                            size = 8;
                            break;
                        case DateTimeFormats.dd_mmm_yyyy_h_mm:
                        // The numeric-month and named-month variants get the same DATETIME code,
                        // so both read back as the named-month pattern; width 17 falls to
                        // FromSPSSFormat's default, dd_mmm_yyyy_h_mm.
                        case DateTimeFormats.dd_mm_yyyy_h_mm:
                            formatType = FormatType.DATETIME;
                            size = 17;
                            break;
                        case DateTimeFormats.dd_mmm_yyyy_h_mm_ss:
                        case DateTimeFormats.dd_mm_yyyy_h_mm_ss:
                            formatType = FormatType.DATETIME;
                            size = 20;
                            break;
                        case DateTimeFormats.dd_mm_yyyy_h_mm_ss_00:
                        case DateTimeFormats.dd_mmm_yyyy_h_mm_ss_00:
                            formatType = FormatType.DATETIME;
                            size = 23;
                            // With hundredths of seconds the code becomes 23 wide with 2 decimals;
                            // both variants read back as dd_mmm_yyyy_h_mm_ss_00.
                            decimalPlaces = 2;
                            break;

                        case DateTimeFormats.dd_mm_h_mm:
                            formatType = FormatType.DTIME;
                            size = 9;
                            break;
                        case DateTimeFormats.dd_mm_h_mm_ss:
                            formatType = FormatType.DTIME;
                            size = 12;
                            break;
                        case DateTimeFormats.dd_mm_h_mm_ss_00:
                            formatType = FormatType.DTIME;
                            size = 15;
                            decimalPlaces = 2;
                            break;

                        case DateTimeFormats.h_mm:
                            formatType = FormatType.TIME;
                            size = 5;
                            break;
                        case DateTimeFormats.h_mm_ss:
                            formatType = FormatType.TIME;
                            size = 8;
                            break;
                        case DateTimeFormats.h_mm_ss_00:
                            formatType = FormatType.TIME;
                            size = 11;
                            decimalPlaces = 2;
                            break;

                        case DateTimeFormats.ddd:
                            formatType = FormatType.WKDAY;
                            size = 3;
                            break;
                        case DateTimeFormats.dddd:
                            formatType = FormatType.WKDAY;
                            size = 9;
                            break;
                        case DateTimeFormats.mmm:
                            formatType = FormatType.MONTH;
                            size = 3;
                            break;
                        case DateTimeFormats.mmmm:
                            formatType = FormatType.MONTH;
                            size = 9;
                            break;
                        default:
                            // Unlisted patterns become a 20-wide DATETIME, which reads back as
                            // dd_mmm_yyyy_h_mm_ss rather than the pattern that went in.
                            formatType = FormatType.DATETIME;
                            size = 20;
                            break;

                    } // end switch
                    break;

                case DataTypes.Text:
                    formatType = FormatType.A;
                    decimalPlaces = 0;
                    // Text is always declared 255 wide here, whatever MaxTextLength holds.
                    size = 255;
                    break;

                case DataTypes.Numeric:
                    formatType = FormatType.F;
                    // Width is fixed at 8 whatever the decimal count, so 3 decimal places give
                    // F8.3.
                    decimalPlaces = dataFormat.DecimalPlaces;
                    size = 8;
                    break;

            } // end switch

            // The (Byte) casts keep only the low 8 bits of each part, and byte 3 stays zero.
            Byte[] bytes = new Byte[4];
            bytes[0] = (Byte)decimalPlaces;
            bytes[1] = (Byte)size;
            bytes[2] = (Byte)formatType;

            // BitConverter uses machine byte order; on little-endian hosts decimals land in the
            // lowest byte, so F8.2 becomes 2 + 8 * 256 plus the F type code times 65536.
            return BitConverter.ToInt32(bytes, 0);

        }

        /// <summary>
        /// Converts all possible variable format & justification to correct Teldetix.Survey.DataFormat
        /// </summary>
        /// <param name="value">integer spss format</param>
        /// <returns>converted object</returns>
        public static DataFormat FromSPSSFormat(Int32 value)
        {
            DataFormat dataFormat = new DataFormat();

            // Convert int32 value to bytes
            Byte[] bytes = BitConverter.GetBytes(value);

            // GetBytes splits the value in the same byte order ToSPSSFormat packed it, so byte 0
            // is decimals, byte 1 width and byte 2 type.
            Byte decimalPlaces        = bytes[0];
            Byte size                 = bytes[1];
            // A type byte that names no FormatType member still casts and falls to the numeric
            // branch below; byte 3 is ignored.
            FormatType formatType   = (FormatType)bytes[2];

            // Set default Data Type as DateTime
            dataFormat.DataType = DataTypes.DateTime;

            // Every branch except the text and default ones leaves DataType as DateTime and sets
            // only the pattern.
            switch (formatType)
            {
                case FormatType.A:
                // The width byte is unused here, so a text variable's width is not read back.
                case FormatType.AHEX:
                    dataFormat.DataType = DataTypes.Text;
                    break;

                case FormatType.DATE:
                    // Width 9 selects the two-digit year; any other width, not only 11, gives
                    // dd_mmm_yyyy.
                    dataFormat.DateTimeFormat =  size == 9 ? DateTimeFormats.dd_mmm_yy: DateTimeFormats.dd_mmm_yyyy;
                    break;

                // WKYR shares the EDATE mapping, so it reads back as a day-month-year pattern;
                // width 8 picks the two-digit year.
                case FormatType.WKYR:
                case FormatType.EDATE:
                    dataFormat.DateTimeFormat = size == 8? DateTimeFormats.dd_mm_yy : DateTimeFormats.dd_mm_yyyy;
                    break;

                case FormatType.SDATE:
                    dataFormat.DateTimeFormat = size == 8 ? DateTimeFormats.yy_mm_dd : DateTimeFormats.yyyy_mm_dd;
                    break;

                case FormatType.ADATE:
                    dataFormat.DateTimeFormat = size == 8 ? DateTimeFormats.mm_dd_yy : DateTimeFormats.mm_dd_yyyy;
                    break;

                case FormatType.JDATE:
                    dataFormat.DateTimeFormat = size == 5 ? DateTimeFormats.yy_dd_mm : DateTimeFormats.yyyy_dd_mm;
                    break;

                case FormatType.MOYR:
                // QYR shares the MOYR mapping: width 6 gives mmm_yy, any other width mmm_yyyy.
                case FormatType.QYR:
                    dataFormat.DateTimeFormat = size == 6 ? DateTimeFormats.mmm_yy : DateTimeFormats.mmm_yyyy;
                    break;

                case FormatType.DATETIME:
                    // Width 23 means hundredths of seconds, 20 or 22 means seconds, and any other
                    // width, including the 17 ToSPSSFormat writes, means hours and minutes.
                    switch (size)
                    {
                        case 23:
                            dataFormat.DateTimeFormat = DateTimeFormats.dd_mmm_yyyy_h_mm_ss_00;
                            break;
                        case 20:
                        case 22:
                            dataFormat.DateTimeFormat = DateTimeFormats.dd_mmm_yyyy_h_mm_ss;
                            break;
                        default:
                            dataFormat.DateTimeFormat = DateTimeFormats.dd_mmm_yyyy_h_mm;
                            break;
                    }
                    break;

                case FormatType.TIME:
                    // Width 5 gives hours and minutes and 11 adds hundredths; 8 or any other width
                    // gives seconds.
                    switch (size)
                    {
                        case 5:
                            dataFormat.DateTimeFormat = DateTimeFormats.h_mm;
                            break;
                        case 11:
                            dataFormat.DateTimeFormat = DateTimeFormats.h_mm_ss_00;
                            break;
                        default:
                            dataFormat.DateTimeFormat = DateTimeFormats.h_mm_ss;
                            break;
                    }
                    break;

                case FormatType.DTIME:
                    // Width 12 adds seconds and 15 adds hundredths; 9 or any other width gives
                    // days with hours and minutes.
                    switch (size)
                    {
                        case 12:
                            dataFormat.DateTimeFormat = DateTimeFormats.dd_mm_h_mm_ss;
                            break;
                        case 15:
                            dataFormat.DateTimeFormat = DateTimeFormats.dd_mm_h_mm_ss_00;
                            break;
                        default:
                            dataFormat.DateTimeFormat = DateTimeFormats.dd_mm_h_mm;
                            break;
                    }
                    break;

                case FormatType.WKDAY:
                    // Width 3 gives the short day name; 9 or any other width gives the full one.
                    // MONTH below follows the same rule.
                    dataFormat.DateTimeFormat = size == 3 ? DateTimeFormats.ddd: DateTimeFormats.dddd;
                    break;

                case FormatType.MONTH:
                    dataFormat.DateTimeFormat = size == 3 ? DateTimeFormats.mmm : DateTimeFormats.mmmm;
                    break;

                // Any code not listed above, such as F or an undefined byte, is read as Numeric.
                default:
                    dataFormat.DataType             = DataTypes.Numeric;
                    // Numeric keeps the file's decimal count; for text the decimals byte is
                    // ignored and MaxTextLength remains 0.
                    dataFormat.DecimalPlaces        = decimalPlaces;
                    break;
            }

            return dataFormat;
        }
    }
}
