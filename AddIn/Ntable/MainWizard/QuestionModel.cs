/*
 * Wraps a Question for data binding. It keeps its own copies of the number, text, selection,
 * current and type state, plus sub-models for the question's parts. It also subscribes to the
 * question's change events so bound views get PropertyChanged notifications. Setters write values
 * back to the wrapped question, and the change handlers compare against the cached copies so that
 * an event repeating the current value raises nothing. QuestionCaption is built from the cached
 * number and text. The QueryForBase wrapper is rebuilt from the query's runtime type whenever the
 * question reports a new query.
 */
using System;

namespace Teldetix.Ntable.MainWizard
{
    internal class QuestionModel: NotifyPropertyChangedClass
    {
        /// <summary>
        /// The wrapped question. Setters and delegating members read from and write to it.
        /// </summary>
        private readonly Question _question;

        /// <summary>
        /// Cached copies that feed QuestionCaption and let the change handlers ignore events that
        /// carry the current value.
        /// </summary>
        private string _questionNumber;
        private string _questionText;

        private bool _isSelected;
        private bool _isSelectedToInsert;
        private bool _isCurrent;

        /// <summary>
        /// Caches are filled from the question before each matching handler is subscribed, so the
        /// first event is compared against the real starting value.
        /// </summary>
        public QuestionModel(Question question)
        {
            _question = question;
            _questionNumber = _question.QuestionNumber.Value;
            _questionText = _question.QuestionText.Value;

            QuestionText = new SmartTextFieldModel(_question.QuestionText);
            _question.QuestionText.ValueChanged += QuestionText_ValueChanged;
            QuestionNumber = new SmartTextFieldModel(_question.QuestionNumber);
            _question.QuestionNumber.ValueChanged += QuestionNumber_ValueChanged;
            _question.TypeChanged += OnTypeChanged;
            AdditionInfo = new AdditionInfoModel(_question.AdditionInfo);
            Values = new ValuesModel(_question.Values);
            QueryForBase = GetQueryForBaseModel(_question.QueryForBase);
            _question.QueryForBaseChanged += OnQueryForBaseChanged;
            _isSelected = _question.IsSelected;
            _isSelectedToInsert = _question.IsSelectedToInsert;
            _question.IsSelectedChanged += OnIsSelectedChanged;
            _question.IsSelectedToInsertChanged += OnIsSelectedToInsertChanged;
            _isCurrent = _question.IsCurrent;
            _question.IsCurrentChanged += OnIsCurrentChanged;
            Formulas = new FormulasModel(_question.Formulas);
            QuestionType = new SmartComboFieldModel(_question.QuestionType);
            MainDataStatus = new DataStatusModel(_question.MainDataStatus);
            Type = _question.Type;
        }

        /// <summary>
        /// Checks the runtime type in the order Regular, Battery, Open, Multiple, and the first
        /// match wins. A null query or any other type gives a null model.
        /// </summary>
        private static Query_BaseModel GetQueryForBaseModel(Query_Base queryForBase)
        {
            if (queryForBase is Query_Regular)
                return new Query_RegularModel((Query_Regular)queryForBase);

            if (queryForBase is Query_Battery)
                return new Query_BatteryModel((Query_Battery)queryForBase);

            if (queryForBase is Query_Open)
                return new Query_OpenModel((Query_Open)queryForBase);

            if (queryForBase is Query_Multiple)
                return new Query_MultipleModel((Query_Multiple)queryForBase);

            return null;
        }

        public SmartTextFieldModel QuestionText { get; private set; }
        public SmartTextFieldModel QuestionNumber { get; private set; }

        /// <summary>
        /// A caption notification is raised only when the number actually differs from the cached
        /// one.
        /// </summary>
        private void QuestionNumber_ValueChanged(string newValue)
        {
            if (_questionNumber != newValue)
            {
                _questionNumber = newValue;
                NotifyPropertyChanged("QuestionCaption");
            }
        }
        private void QuestionText_ValueChanged(string newValue)
        {
            if (_questionText != newValue)
            {
                _questionText = newValue;
                NotifyPropertyChanged("QuestionCaption");
            }
        }

        /// <summary>
        /// For example, number "Q5" and text "Age" give "Q5: Age". A number that IsNullOrWhiteSpace
        /// treats as blank drops the prefix and gives "Age", and a null text gives an empty text
        /// part.
        /// </summary>
        public string QuestionCaption
        {
            get
            {
                return AddIn.ExecSafe(() => (_questionNumber.IsNullOrWhiteSpace() ? "" : _questionNumber + ": ") + (_questionText ?? ""));
            }
        }

        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            // The setter has no equality check, so every set writes through to the question and
            // raises IsSelected.
            set
            {
                _isSelected = value;
                AddIn.ExecSafe(()=>
                    {
                        _question.IsSelected = value;
                        NotifyPropertyChanged("IsSelected");
                    });
            }
        }
        /// <summary>
        /// Handles the question's selection event. Setting IsSelected here also writes the value
        /// back to the question.
        /// </summary>
        public void OnIsSelectedChanged(bool newValue)
        {
            if (IsSelected != newValue)
            {
                IsSelected = newValue;
                NotifyPropertyChanged("IsSelected");
            }
        }

        public bool IsSelectedToInsert
        {
            get
            {
                return _isSelectedToInsert;
            }
            // Unlike IsSelected, this setter raises no notification. Only
            // OnIsSelectedToInsertChanged notifies the view.
            set
            {
                AddIn.ExecSafe(()=>
                    {
                        _isSelectedToInsert = value;
                    _question.IsSelectedToInsert = value;
                    });
            }
        }
        public void OnIsSelectedToInsertChanged(bool newValue)
        {
            if (IsSelectedToInsert != newValue)
            {
                IsSelectedToInsert = newValue;
                NotifyPropertyChanged("IsSelectedToInsert");
            }
        }

        public SmartComboFieldModel QuestionType { get; private set; }

        public bool IsCurrent
        {
            get
            {
                return _isCurrent;
            }
            // Returns early on an unchanged value, so no redundant write reaches the question.
            set
            {
	            if (_isCurrent == value) return;
                _isCurrent = value;

                AddIn.ExecSafe(()=>{_question.IsCurrent = value;});
            }
        }
        /// <summary>
        /// Only newValue is compared, and the setter pushes it on to the question before the view
        /// is notified.
        /// </summary>
        public void OnIsCurrentChanged(Question question, bool newValue)
        {
            if (IsCurrent != newValue)
            {
                IsCurrent = newValue;
                NotifyPropertyChanged("IsCurrent");
            }
        }

        public void Approve()
        {
            _question.Approve();
        }

        #region QueryForBase

        public Query_BaseModel QueryForBase { get; private set; }

        /// <summary>
        /// The wrapper is rebuilt on every event, even for the same query, and becomes null for an
        /// unrecognised query type.
        /// </summary>
        public void OnQueryForBaseChanged(Query_Base newValue)
        {
            QueryForBase = GetQueryForBaseModel(newValue);
            NotifyPropertyChanged("QueryForBase");
        }

        #endregion

        #region AdditionInfo

        public AdditionInfoModel AdditionInfo { get; private set; }

        #endregion

        #region Values

        public ValuesModel Values { get; private set; }

        #endregion

        public FormulasModel Formulas { get; private set; }

        /// <summary>
        /// No local cache is kept: reads and writes go straight to the question, and no
        /// PropertyChanged is raised here.
        /// </summary>
        public bool HideRowsWithSmallValues
        {
            get
            {
                return AddIn.ExecSafe(() => _question.HideRowsWithSmallValues);
            }
            set
            {
                AddIn.ExecSafe(() => _question.HideRowsWithSmallValues = value);
            }
        }
        public bool ShowQuestionTypeDropDownOnLoad
        {
            get
            {
                return AddIn.ExecSafe(() => _question.ShowQuestionTypeDropDownOnLoad);
            }
            set
            {
                AddIn.ExecSafe(() => _question.ShowQuestionTypeDropDownOnLoad = value);
            }
        }

        #region DataStatus
        public DataStatusModel MainDataStatus { get; private set; }
        #endregion

        #region ShowQuerySelector

        /// <summary>
        /// True only for survey questions. It is derived from Type, so OnTypeChanged raises its
        /// notification.
        /// </summary>
        public bool ShowQuerySelector
        {
            get
            {
                return Type == Contracts.Questions.QuestionTypesEnum.SurveyQuestion;
            }
        }

        #endregion

        public Contracts.Questions.QuestionTypesEnum Type { get; private set; }
        /// <summary>
        /// Raises ShowQuerySelector as well as Type because the selector's visibility depends on
        /// the type.
        /// </summary>
        public void OnTypeChanged(Contracts.Questions.QuestionTypesEnum newValue)
        {
            if (Type != newValue)
            {
                Type = newValue;
                NotifyPropertyChanged("Type");
                NotifyPropertyChanged("ShowQuerySelector");
            }
        }
    }

}
