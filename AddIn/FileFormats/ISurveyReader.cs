/*
 * Source of survey data: question definitions plus one value sequence per response row;
 * disposable.
 */
using System;
using System.Collections.Generic;
using Teldetix.Survey;

namespace Teldetix.FileFormats
{
    public interface ISurveyReader : IDisposable
    {
        IEnumerable<Question> ReadQuestions();
        IEnumerable<IEnumerable<Object>> ReadResponses(); 
    }
}
