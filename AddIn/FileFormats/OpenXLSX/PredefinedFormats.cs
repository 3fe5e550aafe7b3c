/*
 * Supplies a stylesheet stored as an embedded resource and maps a survey DataFormat to a fixed
 * cell format index. The index depends on the data type and, for dates and times, on the chosen
 * DateTimeFormat.
 */
using System;
using System.Reflection;
using System.IO;

using Teldetix.Survey;

namespace Teldetix.FileFormats.OpenXLSX
{
    public static class PredefinedFormats
    {
        public static string GetStylesheetXml()
        {
            // GetManifestResourceStream returns null when no resource has this name, and the
            // StreamReader constructor then throws. Disposing the reader also closes the stream.
            Stream stream = typeof(PredefinedFormats).Assembly.GetManifestResourceStream(
                "Teldetix.FileFormats.OpenXLSX.PredefinedStylesheet.xml");
            using (StreamReader reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }

        public static uint GetCellFormatIndex(DataFormat dataFormat)
        {
            switch (dataFormat.DataType)
            {
                case DataTypes.Text: return 50;
                // Numeric indexes start at 78 and add the decimal places, so two decimal places
                // give 80.
                case DataTypes.Numeric: return (uint)(78 + dataFormat.DecimalPlaces);
                    
                case DataTypes.DateTime:
                    // Date-only formats take 51 to 62, and date-time, time, day and month formats
                    // take 65 to 77. No case returns 63 or 64.
                    switch (dataFormat.DateTimeFormat)
                    {
                        // Dates
                        case DateTimeFormats.dd_mmm_yy: return 51U;
                        case DateTimeFormats.dd_mmm_yyyy: return 52U;
                        case DateTimeFormats.dd_mm_yy: return 53U;
                        case DateTimeFormats.dd_mm_yyyy: return 54U;
                        case DateTimeFormats.yy_mm_dd: return 55U;
                        case DateTimeFormats.yyyy_mm_dd: return 56U;
                        case DateTimeFormats.mm_dd_yy: return 57U;
                        case DateTimeFormats.mm_dd_yyyy: return 58U;
                        case DateTimeFormats.yy_dd_mm: return 59U;
                        case DateTimeFormats.yyyy_dd_mm: return 60U;
                        case DateTimeFormats.mmm_yy: return 61U;
                        case DateTimeFormats.mmm_yyyy: return 62U;

                        // Dates with times, times, days and months
                        case DateTimeFormats.dd_mmm_yyyy_h_mm: return 65U;
                        case DateTimeFormats.dd_mmm_yyyy_h_mm_ss: return 66U;
                        case DateTimeFormats.dd_mmm_yyyy_h_mm_ss_00: return 67U;
                        case DateTimeFormats.h_mm: return 68U;
                        case DateTimeFormats.h_mm_ss: return 69U;
                        case DateTimeFormats.h_mm_ss_00: return 70U;
                        case DateTimeFormats.dd_mm_h_mm: return 71U;
                        case DateTimeFormats.dd_mm_h_mm_ss: return 72U;
                        case DateTimeFormats.dd_mm_h_mm_ss_00: return 73U;
                        case DateTimeFormats.ddd: return 74U;
                        case DateTimeFormats.dddd: return 75U;
                        case DateTimeFormats.mmm: return 76U;
                        case DateTimeFormats.mmmm: return 77U;
                        // A date-time format not listed here gets 65, the same index as
                        // dd_mmm_yyyy_h_mm.
                        default: return 65U;
                    }

                // Data types other than text, numeric and date-time get index 0.
                default: return 0U;
            }
        }        
    }
}
