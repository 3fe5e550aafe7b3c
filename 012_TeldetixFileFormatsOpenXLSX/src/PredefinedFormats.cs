using System;
using System.Reflection;
using System.IO;

using Teldetix.Survey;

namespace Teldetix.FileFormats.OpenXLSX
{
    /// <summary>
    /// Maps survey data formats to cell format indexes in the embedded stylesheet; the numbers must
    /// match that stylesheet's cellXfs order.
    /// </summary>
    public static class PredefinedFormats
    {
        public static string GetStylesheetXml()
        {
            // The resource name must match the embedded file's namespace and name; otherwise the
            // stream is null and the reader constructor throws.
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
                case DataTypes.Line: return 50;
                // Number styles are laid out consecutively from 78 by decimal places, so 2
                // decimals gives 80; the valid range is bounded by the stylesheet's entries.
                case DataTypes.Number: return (uint)(78 + dataFormat.DecimalPlaces);
                    
                case DataTypes.DateTime:
                    switch (dataFormat.DateTimeFormat)
                    {
                        // DateTime
                        case DateTimeFormats.ddmmmyyyy_hmm: return 51U;
                        case DateTimeFormats.ddmmmyyyy_hmmss: return 52U;
                        case DateTimeFormats.ddmmyyyy_hmm: return 53U;
                        case DateTimeFormats.ddmmyyyy_hmmss: return 54U;
                        case DateTimeFormats.yymmdd_hmm: return 55U;
                        case DateTimeFormats.yymmdd_hmmss: return 56U;
                        case DateTimeFormats.mmmyy: return 57U;
                        case DateTimeFormats.mmmyyyy: return 58U;
                        case DateTimeFormats.yyddmm_hmm: return 59U;
                        case DateTimeFormats.yyddmm_hmmss: return 60U;
                        case DateTimeFormats.hmmss: return 61U;
                        case DateTimeFormats.hmmssff: return 62U;

                            // Date:
                        case DateTimeFormats.ddmmmyyyy: return 65U;
                        case DateTimeFormats.ddmmmyy: return 66U;
                        case DateTimeFormats.ddmmyyyy: return 67U;
                        case DateTimeFormats.ddmmyy: return 68U;
                        case DateTimeFormats.yymmdd: return 69U;
                        case DateTimeFormats.yyyymmdd: return 70U;
                        case DateTimeFormats.mmddyy: return 71U;
                        case DateTimeFormats.mmddyyyy: return 72U;
                        case DateTimeFormats.yyddmm: return 73U;
                        case DateTimeFormats.yyyyddmm: return 74U;
                        case DateTimeFormats.mmmyy2: return 75U;
                        case DateTimeFormats.mmmyyyy2: return 76U;
                        case DateTimeFormats.dmmmy: return 77U;
                        // Unlisted date formats use the day-month-year date style.
                        default: return 65U;
                    }

                // Any other data type uses the stylesheet's default style at index 0.
                default: return 0U;
            }
        }        
    }
}
