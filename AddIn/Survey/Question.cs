using System;
using System.Collections.Generic;
using System.Linq;

namespace Teldetix.Survey
{
    /// <summary>
    /// Type of the answers can be given on the Question
    /// </summary>
    public enum QuestionTypes
    {
        /// <summary>
        /// Undefined is a value the setter accepts, but the getter never returns it.
        /// </summary>
        Undefined,
        Single,
        Multiple
    };

    /// <summary>
    /// Question the Survey consists of
    /// </summary>
    public class Question
    {

        protected string _name;
        /// <summary>
        /// A public mutable struct field, so DataType and DisplayFormat change it in place, while a
        /// copy taken from it does not change the question.
        /// </summary>
        public DataFormat DataFormat;
        protected DataScales _dataScale;

        public Question(string name = null)
        {
           _name = name;
           Missings = new Missings();
           ValueLabels = new Dictionary<double, string>();
        }

        /// <summary>
        /// Question identification name. Mostly can not contain spaces
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                if (_name != value)
                {
                    _name = value;
                }
            }
        }

        protected string _label = String.Empty;

        /// <summary>
        /// Question label
        /// </summary>
        public string Label {
            get 
            {
                return _label;
            }
            set
            {
                _label = value;
            }
        }

        /// <summary>
        /// Additional information for the muliple questions.
        /// If null means that question is single 
        /// </summary>
        public MultipleQuestion MultipleQuestion { get; set; } 

        /// <summary>
        /// Question text. Whole list of the questions has one question text
        /// </summary>
        public string QuestionText
        {
            get 
            { 
                // For a grouped question the shared group text is used, and Label then holds the
                // per-item text.
                return MultipleQuestion == null ? 
                    _label : 
                    MultipleQuestion.QuestionText;
            }
            set 
            {
                if (MultipleQuestion != null)
                {
                    MultipleQuestion.QuestionText = value;
                }
                else
                {
                    _label = value;
                }
            }
        }
        
        /// <summary>
        /// Question text for a single question. For multiple questions
        /// cane be understood as an answer text
        /// </summary>
        public String SubQuestionText
        {
            get 
            {
                return MultipleQuestion == null ? null : _label;
            }
            set
            {
                // A non-null value turns the question into a multiple question before storing it
                // as Label; null is ignored and changes nothing.
                if (value != null)
                {
                    QuestionType = QuestionTypes.Multiple;
                    Label = value ; 
                }
            }
        }

        /// <summary>
        /// Type of the question. Single, Multiple or Undefined
        /// </summary>
        public QuestionTypes QuestionType
        {
            get
            {
                return MultipleQuestion == null ? QuestionTypes.Single : MultipleQuestion.QuestionType;
            }
            // Undefined removes the group, which makes the getter report Single; any other value
            // creates the group if needed, so setting Single still leaves a MultipleQuestion
            // attached.
            set
            {
                if (value == QuestionTypes.Undefined)
                  {
                    MultipleQuestion = null;
                  }
                else
                  {
                      if (MultipleQuestion == null)
                      {
                          MultipleQuestion = new MultipleQuestion();
                      }
                      MultipleQuestion.QuestionType = value;
                  }
            }
        }

        /// <summary>
        /// Data format for this question
        /// </summary>
        public DataTypes DataType 
        {
            get
            {
                return this.DataFormat.DataType;
            }
            set
            {
                this.DataFormat.DataType = value;
            }
        }

        /// <summary>
        /// Human readable from of <seealso cref="DataFormat"/>. (Doesn't use data scale)
        /// </summary>
        public String DisplayFormat 
        {
            get { return this.DataFormat.ToString(); }
            // Format strings that are not recognised are ignored silently, and the previous format
            // is kept.
            set { this.DataFormat.ApplyFormat(value); }
        }

        /// <summary>
        /// Level of the data across this question might be encoded to.
        /// </summary>
        public DataScales DataScale 
        {
            // Unknown means no scale was set, so the scale is inferred from DataType on every read
            // rather than stored.
            get
            {
                if (_dataScale == DataScales.Unknown)
                {
                    return AutoDetectScale();
                }
                else
                {
                    return _dataScale;
                }
            }
            set
            {
                _dataScale = value;
            }
        }

        private DataScales AutoDetectScale()
        {
            switch (DataType)
            {
                case DataTypes.Text:
                    return DataScales.Nominal;

                case DataTypes.DateTime:
                    return DataScales.Scale;

                // Numeric data is not inferred and stays Unknown.
                default:
                    return DataScales.Unknown;
            }
        }

        /// <summary>
        /// Labeled values
        /// </summary>
        public Dictionary<double, String> ValueLabels { get; protected set; }

        /// <summary>
        /// Missing values
        /// </summary>
        public Missings Missings { get; protected set; }
    }
}
