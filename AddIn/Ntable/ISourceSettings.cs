/*
 * Gives the selected import origin, the string parameters for each origin format, and the colours
 * used to mark imported data, each with its own enable flag.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Teldetix.Ntable
{
    public enum OriginFormat
    {
        /// <summary>
        /// Unknown is the zero member, so a default OriginFormat value reads as Unknown.
        /// </summary>
        Unknown,
        EFS,
        Confirmit,
        Keyingress,
        Ntable
    }

    public interface ISourceSettings
    {
        OriginFormat GetSelectedImportType();

        Dictionary<string, string> GetImportTypeParams(OriginFormat format);

        Color ImportMarkingFontColor { get; }

        Color ImportMarkingBackgroundColor { get; }

        Color ImportMarkingBorderColor { get; }

        bool ImportMarkingIsFontColorEnabled { get; }

        bool ImportMarkingIsBackgroundColorEnabled { get; }

        bool ImportMarkingIsBorderColorEnabled { get; }
    }
}
