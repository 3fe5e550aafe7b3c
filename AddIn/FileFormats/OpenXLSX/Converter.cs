/*
 * Converts between SPSS and XLSX survey files by pairing a reader on one stream with a writer on
 * the other. Both directions set the static Settings.ShowDialogs first, so the last call's value
 * stays in effect.
 */
using System;
using System.Text;
using System.IO;
using Teldetix.FileFormats.SPSS;

namespace Teldetix.FileFormats.OpenXLSX
{
    public static class Converter
    {
        public static void FromSPSS(
            Stream streamSPSS, 
            Stream streamXLSX, 
            Encoding encodingSPSS = null,
            bool writeLabels = true,
            bool showDialogs = false)
        {
            Settings.ShowDialogs = showDialogs;
            using (SpssDataReader reader = new SpssDataReader(streamSPSS, encodingSPSS))
            {
                using (XlsxDataWriter writer = new XlsxDataWriter(streamXLSX))
                {
                    // Questions are written before responses, and the nested using blocks dispose
                    // the writer before the reader.
                    writer.WriteQuestions(reader.ReadQuestions(), writeLabels);
                    writer.WriteResponses(reader.ReadResponses());
                }
            }
        }

        public static void ToSPSS(
            Stream streamSPSS, 
            Stream streamXLSX, 
            string sheetID = null, 
            bool showDialogs = false)
        {
            Settings.ShowDialogs = showDialogs;
            using (ISurveyReader reader = new XlsxDataReader(streamXLSX, sheetID))
            {
                using (ISurveyWriter writer = new SpssDataWriter(streamSPSS))
                {
                    // This direction hands both ends to the shared FileFormats.Converter.Convert
                    // routine.
                    FileFormats.Converter.Convert(reader, writer);
                }
            }
        }        
    }
}
