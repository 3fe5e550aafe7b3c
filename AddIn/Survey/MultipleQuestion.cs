using Teldetix.Survey;

namespace Teldetix.Survey
{
    /// <summary>
    /// Question that might have multiple answer options.
    /// Multiple questions might be grouped by an external question
    /// </summary>
    public class MultipleQuestion
    {
        /// <summary>
        /// External (From whole list of options) Question Text
        /// </summary>
        public string QuestionText { get; set; }

        /// <summary>
        /// External identification  Question Name
        /// </summary>
        public string Name { get; set; }

        
        /// <summary>
        /// New groups default to Multiple, so Question.QuestionType reports Multiple unless it is
        /// set otherwise.
        /// </summary>
        private QuestionTypes _questionType = QuestionTypes.Multiple;

        /// <summary>
        /// A null name is allowed and is never checked.
        /// </summary>
        public MultipleQuestion(string name = null)
        {
            Name = name;
        }

        public QuestionTypes QuestionType
        {
            get
            {
                return _questionType;
            }
            set
            {
                _questionType = value;
            }
        }
    }
}
