/*
 * Disposable sink that receives question definitions, then response rows, each row a sequence of
 * values.
 */
using System;
using System.Collections.Generic;
using Teldetix.Survey;

namespace Teldetix.FileFormats
{
    public interface ISurveyWriter : IDisposable
    {
        void WriteQuestions(IEnumerable<Question> questions);
        void WriteResponses(IEnumerable<IEnumerable<object>> responses);
    }
}
