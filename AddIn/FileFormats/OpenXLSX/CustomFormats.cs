/*
 * Builds a list of number format codes indexed by cell format (style) index, so a cell's style
 * index leads straight to its format string. Built-in codes are placed by array position, the
 * stylesheet's own numbering formats overlay them by id, and then each cell format in the
 * stylesheet contributes one entry.
 */
using System;
using System.Collections.Generic;

using DocumentFormat.OpenXml.Spreadsheet;
using DocumentFormat.OpenXml.Packaging;

namespace Teldetix.FileFormats.OpenXLSX
{
    public class CustomFormats : List<string>
    {
        /// <summary>
        /// Array position is the built-in number format id: entry 0 is looked up for id 0, entry 14
        /// for id 14, and so on.
        /// </summary>
        public static readonly string[] StandardFormats =
            new string[] { "General", "0", "0,00", "# ##0", "# ##0,00",
                "# ##0₴;-# ##0₴", "# ##0₴;[Red]-# ##0₴",
                "# ##0,00₴;-# ##0,00₴", "# ##0,00₴;[Red]-# ##0,00₴", "0%", "0,00%", "0,00E+00",
                "#\" \"?/?", "#\" \"??/??", "dd.mm.yyyy", "dd.mmm.yy", "dd.mmm", "mmm.yy",
                "h:mm AM/PM", "h:mm:ss AM/PM", "h:mm", "h:mm:ss", "dd.mm.yyyy h:mm",
                "General", "General", "General", "General",
                "dd.mm.yyyy", "dd.mm.yyyy", "dd.mm.yyyy", "dd.mm.yyyy", "dd.mm.yyyy",
                "h:mm:ss", "h:mm:ss", "h:mm:ss", "h:mm:ss", "dd.mm.yyyy",
                "# ##0_₴;-# ##0_₴", "# ##0_₴;[Red]-# ##0_₴", "# ##0,00_₴;-# ##0,00_₴", "# ##0,00_₴;[Red]-# ##0,00_₴",
                "General", "General", "General", "General", 
                "mm:ss", "[h]:mm:ss", "mm:ss,0", "##0,0E+0", "@",
                "@", "dd-mmm-yy", "dd-mmm-yyyy", "dd\\.mm\\.yy", "dd\\.mm\\.yyyy",
                "yy/mm/dd", "yyyy/mm/dd", "mm/dd/yy", "mm/dd/yyyy", "yy dd\\.mm", "yyyy dd\\.mm",
                "mmm yy", "mmm yyyy", "dd\\.mm yy", "dd\\.mm yyyy", "dd-mmm-yyyy h:mm",
                "dd-mmm-yyyy h:mm:ss", "dd-mmm-yyyy h:mm:ss,00", "[h]:mm", "[h]:mm:ss", "[h]:mm:ss,00",
                "dd\\.mm h:mm", "dd\\.mm h:mm:ss", "dd\\.mm h:mm:ss,00",
                "ddd", "dddd", "mmm", "mmmm",
                "# ##0", "# ##0,0", "# ##0,00", "# ##0,000", "# ##0,0000", 
                "General" };    


        public CustomFormats(WorkbookStylesPart stylesheetPart)
        {
            Stylesheet stylesheet = stylesheetPart.Stylesheet;

            // Стандартные форматы:
            Dictionary<uint, string> formats = new Dictionary<uint, string>();
            uint i = 0;
            // Standard codes take keys 0 upward in array order, and i is reused below for each
            // cell format's id.
            foreach (string format in StandardFormats) formats[i++] = format;
            // Определенные пользователем форматы
            if (stylesheet != null)
            {
                if (stylesheet.NumberingFormats != null)
                {
                    foreach (var element in stylesheet.NumberingFormats)
                    {
                        NumberingFormat numberingFormat = (NumberingFormat)element;
                        // A custom format whose id is already present replaces that built-in code,
                        // and other ids are added.
                        formats[(uint)numberingFormat.NumberFormatId] = numberingFormat.FormatCode;
                    }
                }

                // Обходим ячейки и заполняем список форматов:
                if (stylesheet.CellFormats != null)
                {
                    // Adds one entry per cell format, in stylesheet order, so list position
                    // matches the cell format index that a cell's style refers to.
                    foreach (var element in stylesheet.CellFormats)
                    {
                        CellFormat format = (CellFormat)element;
                        i = (uint)format.NumberFormatId;
                        // An id found in neither set falls back to the code at key 0.
                        this.Add(formats[formats.ContainsKey(i) ? i : 0]);
                    }
                }
            }
        }   
        
        /// <summary>
        /// Получить формат ячейки по индексу формата ячейки или использованного для нее стиля.
        /// Это могут быть встроенные форматы и пользовательские
        /// </summary>
        /// <param name="index">Индекс формата</param>
        /// <returns>Строка, в которой описан формат</returns>
        public string GetFormat(UInt32 index)
        {
            // An index beyond the list returns the first entry, so index 9 on a 4-entry list gives
            // entry 0.
            return this[index < this.Count ? (int)index : 0];
        }
    }
}
