
/*
 * Copies a survey from a reader to a writer, passing all questions before any responses.
 */
namespace Teldetix.FileFormats
{
    public static class Converter
    {
        public static void Convert(ISurveyReader source, ISurveyWriter destination )
        {
            destination.WriteQuestions(source.ReadQuestions());
            destination.WriteResponses(source.ReadResponses());
        }
    }
}
