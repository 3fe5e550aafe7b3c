/*
 * Numeric codes that identify record kinds in an SPSS file; info-record subtype codes share this
 * enum, so MultipleQuestionsRecord and InfoRecord both carry the value 7.
 */
namespace Teldetix.FileFormats.SPSS.FileParser.Records
{
    internal enum RecordType
    {
        HeaderRecord = 0x324C4623,
        HeaderRecord2 = 0x324C4624,
        HeaderRecord3 = 0x324C4625,
        VariableRecord = 2,
        ValueLabelRecord = 3,
        ValueLabelVariablesRecord = 4,
        DocumentRecord = 6,
        InfoRecord = 7,
        End = 999,
        // Subtypes of an info record.
        MultipleQuestionsRecord = 7,
        VariableDisplayParameterRecord = 11,
        LongVariableNamesRecord = 13,
        VeryLongStringRecord = 14,
    }
}
