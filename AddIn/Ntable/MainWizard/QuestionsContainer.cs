/*
 * Holds the ordered list of wizard questions and three kinds of user choice over it: one current
 * question, a multi-selection, and a separate set marked for insertion. Current and
 * multi-selection exclude each other: making a question current clears the selection, and
 * selecting any question drops the current one. Copy, move and remove act on the current question
 * if there is one and otherwise on the selection, and each ends by refreshing the Can* flags
 * through NotifyAll. The list is restored from the engine's saved text at construction and written
 * back as a serialized QuestionContainerSkeleton on Save or on the engine's SaveQuestionsRequest.
 * Questions entering through Add, Copy and ReImport are wired to the same five handlers, which
 * Remove unhooks.
 */
namespace Teldetix.Ntable.MainWizard
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    using Teldetix.Contracts.Questions;
    using Teldetix.Utils;

    /// <summary>
    /// Сontainer of questions
    /// </summary>
    ///
    internal class QuestionsContainer : BaseModel
    {
        #region Constructors and Destructor

        /// <summary>
        /// Questions must exist before TryToRestore, which adds restored items through Add. The
        /// authentication flag is copied into the field directly, skipping the notifying setter,
        /// and afterwards follows the engine's IsAuthenticatedChanged.
        /// </summary>
        public QuestionsContainer(IMainWizardEngine mainWizardEngine)
            : base(mainWizardEngine)
        {
            this.Questions = new ObservableCollection<Question>();
            this.Imports = new Imports(mainWizardEngine);

            mainWizardEngine.SaveQuestionsRequest += this.Save;

            this.TryToRestore();

            this._isAuthenticated = mainWizardEngine.IsAuthenticated;
            mainWizardEngine.IsAuthenticatedChanged += isAuthenticated =>
                                                       {
                                                           this.IsAuthenticated = isAuthenticated;
                                                       };
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// All questions
        /// </summary>
        public ObservableCollection<Question> Questions { get; }

        /// <summary>
        /// Get current array of selected in list questions (can be null)
        /// </summary>
        public Question[] SelectedQuestions
        {
            get
            {
                // The result is null, never an empty array, when nothing is selected. It keeps
                // list order because Where walks Questions from the top, and Copy, MoveUp and
                // MoveDown rely on that order.
                if (this.Questions.Any(q => q.IsSelected))
                {
                    return this.Questions.Where(q => q.IsSelected)
                        .ToArray();
                }

                return null;
            }
        }

        /// <summary>
        /// Get current array of selected in list questions (can be null)
        /// </summary>
        private Question[] SelectedToInsertQuestions
        {
            get
            {
                // Same null-for-none rule; Insert and CanBulkInsert treat null as nothing to
                // insert.
                if (this.Questions.Any(q => q.IsSelectedToInsert))
                {
                    return this.Questions.Where(q => q.IsSelectedToInsert)
                        .ToArray();
                }

                return null;
            }
        }

        /// <summary>
        /// Get current question
        /// </summary>
        public Question CurrentQuestion
        {
            get
            {
                try
                {
                    return this.Questions.FirstOrDefault(q => q.IsCurrent);
                }
                catch
                {
                    return null;
                }
            }
            // Every question's IsCurrent is rewritten, so null leaves no question current and a
            // question becomes the only current one. A non-null value also clears the
            // multi-selection, while null leaves any selection alone. RepositionRequest is then
            // raised to listeners.
            private set
            {
                foreach (Question item in this.Questions)
                {
                    item.IsCurrent = (item == value);
                }

                if ((value != null) && (this.SelectedQuestions != null))
                {
                    foreach (Question question in this.SelectedQuestions.ToArray())
                    {
                        question.IsSelected = false;
                    }
                }

                this.NotifyAll();

                this.RepositionRequest?.Invoke();
            }
        }

        /// <summary>
        /// -1 when no question is current, because IndexOf finds no match for null.
        /// </summary>
        public int CurrentIndex => this.Questions.IndexOf(this.CurrentQuestion);

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Add question
        /// </summary>
        /// <returns></returns>
        public void Add(Question question = null, bool setCurrent = true, bool notify = true)
        {
            // A null argument creates a blank question. The same five handlers are wired in Copy
            // and ReImport and unhooked in Remove, so a change to this set must be made in all
            // four places.
            if (question == null)
            {
                question = new Question(this._mainWizardEngine);
            }

            question.IsCurrentChanged += this.OnItemIsCurrentChanged;
            question.IsSelectedChanged += this.OnItemIsSelectedChanged;
            question.IsSelectedToInsertChanged += this.OnItemIsSelectedToInsertChanged;
            question.QuestionNumber.ValueChanged += this.OnItemQuestionNumberChanged;
            question.RepositionRequest += this.Question_RepositionRequest;

            this.Questions.Add(question);
            // TryToRestore passes false for both flags, so a batch load neither moves the current
            // question nor refreshes the flags per item; it notifies once at the end.
            if (setCurrent)
            {
                this.CurrentQuestion = question;
            }

            if (notify)
            {
                this.NotifyAll();
            }
        }

        private void Question_RepositionRequest()
        {
            this.RepositionRequest?.Invoke();
        }

        public event Action RepositionRequest;

        /// <summary>
        /// Copy current or selected questions
        /// </summary>
        public void Copy()
        {
            // Builds the copy from the source's Skeleton, wires it like Add, hides the type
            // drop-down, inserts it at the given index and recalculates it.
            Func<Question, int, Question> copy = (question, indexToInsert) =>
                                                 {
                                                     Question q = new Question(
                                                         this._mainWizardEngine,
                                                         question.Skeleton,
                                                         true);
                                                     q.IsCurrentChanged += this.OnItemIsCurrentChanged;
                                                     q.IsSelectedChanged += this.OnItemIsSelectedChanged;
                                                     q.IsSelectedToInsertChanged += this.OnItemIsSelectedToInsertChanged;
                                                     q.QuestionNumber.ValueChanged += this.OnItemQuestionNumberChanged;
                                                     q.RepositionRequest += this.Question_RepositionRequest;
                                                     q.ShowQuestionTypeDropDownOnLoad = false;

                                                     this.Questions.Insert(indexToInsert, q);
                                                     q.Recalculate();

                                                     return q;
                                                 };

            // A current question is copied into the slot right after it, and the copy becomes
            // current. For a selection, every copy goes to the index after the last selected item,
            // taken in reverse, so each later insertion pushes the earlier copies down and the
            // block keeps the original order. Example: a selection at 2, 3, 4 gives start 5. The
            // copy of 4 goes to 5, then the copy of 3 goes to 5 (pushing the first copy to 6),
            // then the copy of 2 goes to 5, leaving copies of 2, 3, 4 at 5, 6, 7.
            if (this.CurrentQuestion != null)
            {
                Question question = copy(this.CurrentQuestion, this.CurrentIndex + 1);
                this.CurrentQuestion = question;
                question.Recalculate();
            }
            else if (this.SelectedQuestions != null)
            {
                int startInsertionIndex = this.Questions.IndexOf(this.SelectedQuestions.Last()) + 1;
                foreach (Question question in this.SelectedQuestions.Reverse()
                    .ToArray())
                {
                    copy(question, startInsertionIndex)
                        .Recalculate();
                }
            }

            // New entries joined the list, so the duplicate-number flags are recomputed across all
            // questions.
            this.CheckNumberUniq();
            this.NotifyAll();
        }

        /// <summary>
        /// Move Up current or selected notes
        /// </summary>
        /// <returns></returns>
        public void MoveUp()
        {
            // The selection is moved top-down, so each question steps into the slot the item above
            // it has just left. Example: a selection at 3 and 4 ends at 2 and 3. A question
            // already at index 0 stays put.
            if (this.CurrentQuestion != null)
            {
                int index = this.Questions.IndexOf(this.CurrentQuestion);

                if (index > 0)
                {
                    this.Questions.Move(index, index - 1);
                }
            }
            else if (this.SelectedQuestions != null)
            {
                foreach (Question question in this.SelectedQuestions.ToArray())
                {
                    int index = this.Questions.IndexOf(question);
                    if (index > 0)
                    {
                        this.Questions.Move(index, index - 1);
                    }
                }
            }

            this.NotifyAll();
        }

        /// <summary>
        /// Move Down current or selected notes
        /// </summary>
        /// <returns></returns>
        public void MoveDown()
        {
            // Mirror of MoveUp: the selection is walked bottom-up, so the lowest item moves first
            // and frees the slot for the one above it. A question already last stays put.
            if (this.CurrentQuestion != null)
            {
                int index = this.Questions.IndexOf(this.CurrentQuestion);

                if (index < (this.Questions.Count - 1))
                {
                    this.Questions.Move(index, index + 1);
                }
            }
            else if (this.SelectedQuestions != null)
            {
                foreach (Question question in this.SelectedQuestions.Reverse()
                    .ToArray())
                {
                    int index = this.Questions.IndexOf(question);
                    if (index < (this.Questions.Count - 1))
                    {
                        this.Questions.Move(index, index + 1);
                    }
                }
            }

            this.NotifyAll();
        }

        /// <summary>
        /// Delete current or selected notes
        /// </summary>
        /// <returns></returns>
        public void Remove()
        {
            // Handlers are unhooked before the question leaves the list, so later events from that
            // object no longer reach this container.
            Action<Question> remove = question =>
                                      {
                                          question.IsCurrentChanged -= this.OnItemIsCurrentChanged;
                                          question.IsSelectedChanged -= this.OnItemIsSelectedChanged;
                                          question.IsSelectedToInsertChanged -= this.OnItemIsSelectedToInsertChanged;
                                          question.QuestionNumber.ValueChanged -= this.OnItemQuestionNumberChanged;
                                          question.RepositionRequest -= this.Question_RepositionRequest;

                                          this.Questions.Remove(question);
                                      };

            if (this.CurrentQuestion != null)
            {
                remove(this.CurrentQuestion);
            }
            else if (this.SelectedQuestions != null)
            {
                foreach (Question question in this.SelectedQuestions.ToArray())
                {
                    remove(question);
                }
            }

            // A removal can end a duplicate, so the flags are recomputed from scratch.
            this.CheckNumberUniq();
            this.NotifyAll();
        }

        /// <summary>
        /// Writes only the current question's skeleton. It passes true and false in the argument
        /// positions that Insert fills from WillReTabulateImmediately and
        /// WillInsertBeforeCurrentlySelectedQuestion, then clears IsCurrent. A current question is
        /// required, which CanQuickInsert reports.
        /// </summary>
        public void QuickInsert()
        {
            this._mainWizardEngine.WriteToExcel(true, false, new[] { this.CurrentQuestion.Skeleton });
            this.CurrentQuestion.IsCurrent = false;
        }

        /// <summary>
        /// Sends the skeletons of every question marked for insertion, in list order, together with
        /// the two user options, then clears the current question if there is one. With nothing
        /// marked it returns before reaching the engine.
        /// </summary>
        public void Insert()
        {
            if (this.SelectedToInsertQuestions == null)
            {
                return;
            }

            QuestionSkeleton[] skeletons = this.SelectedToInsertQuestions.Select(q => q.Skeleton)
                .ToArray();

            this._mainWizardEngine.WriteToExcel(this.WillReTabulateImmediately, this.WillInsertBeforeCurrentlySelectedQuestion, skeletons);
            if (this.CurrentQuestion != null)
            {
                this.CurrentQuestion.IsCurrent = false;
            }
        }

        /// <summary>
        /// A selection counts only when its items are adjacent in the list, which matches Copy
        /// placing the copies as one block after the last selected item.
        /// </summary>
        public bool CanCopy
        {
            get
            {
                if (this.CurrentQuestion != null)
                {
                    return true;
                }

                Question[] selectedQuestions = this.SelectedQuestions;
                if ((selectedQuestions != null) && this.IsQuestionsConsecutive(selectedQuestions))
                {
                    return true;
                }

                return false;
            }
        }

        public bool CanRemove => (this.CurrentQuestion != null) || (this.SelectedQuestions != null);

        /// <summary>
        /// A current question only needs an index above 0. A selection must be contiguous, and its
        /// top item must not be first.
        /// </summary>
        public bool CanMoveUp
        {
            get
            {
                if ((this.CurrentQuestion != null) && (this.Questions.IndexOf(this.CurrentQuestion) > 0))
                {
                    return true;
                }

                Question[] selected = this.SelectedQuestions;
                if ((selected != null) && this.IsQuestionsConsecutive(selected)
                    && (this.Questions.IndexOf(selected.First()) > 0))
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// A current question must not be last. A selection must be contiguous, and its bottom item
        /// must not be last.
        /// </summary>
        public bool CanMoveDown
        {
            get
            {
                if ((this.CurrentQuestion != null) && (this.Questions.IndexOf(this.CurrentQuestion) < (this.Questions.Count - 1)))
                {
                    return true;
                }

                Question[] selected = this.SelectedQuestions;
                if ((selected != null) && this.IsQuestionsConsecutive(selected)
                    && (this.Questions.IndexOf(selected.Last()) < (this.Questions.Count - 1)))
                {
                    return true;
                }

                return false;
            }
        }

        public bool CanQuickInsert => this.CurrentQuestion != null;

        public bool CanBulkInsert => this.SelectedToInsertQuestions != null;

        public bool CanReImport => this.CurrentQuestion != null;

        public bool CanApprove => this.CurrentQuestion != null;

        /// <summary>
        /// Checks that each question's list index is one more than the previous one's, in array
        /// order. Example: indexes 4, 5, 6 pass; 4, 6 fail at 6; and 5, 4 fail because order
        /// matters. Empty and one-item arrays pass.
        /// </summary>
        public bool IsQuestionsConsecutive(Question[] questions)
        {
            int prev = -1;
            foreach (Question question in questions)
            {
                int current = this.Questions.IndexOf(question);

                if ((prev != -1) && (current != (prev + 1)))
                {
                    return false;
                }

                prev = current;
            }

            return true;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Only a question becoming current updates CurrentQuestion. A question losing the flag
        /// just refreshes the flags, and CurrentQuestion then reads whichever question is still
        /// flagged, if any.
        /// </summary>
        private void OnItemIsCurrentChanged(Question question, bool newValue)
        {
            if ((question != null) && question.IsCurrent)
            {
                this.CurrentQuestion = question;
            }

            this.NotifyAll();
        }

        /// <summary>
        /// Selecting any question drops the current one, the other half of the exclusivity kept by
        /// the CurrentQuestion setter. Deselecting only refreshes the flags.
        /// </summary>
        private void OnItemIsSelectedChanged(bool newValue)
        {
            if (newValue && (this.CurrentQuestion != null))
            {
                this.CurrentQuestion.IsCurrent = false;
            }

            this.NotifyAll();
        }

        /// <summary>
        /// Only CanBulkInsert depends on the insert marks, so a single notification is enough here.
        /// </summary>
        private void OnItemIsSelectedToInsertChanged(bool newValue)
        {
            this.NotifyPropertyChanged(nameof(this.CanBulkInsert));
        }

        private void OnItemQuestionNumberChanged(string newValue)
        {
            this.CheckNumberUniq();
        }

        /// <summary>
        /// All flags are cleared first, so a number that is no longer duplicated loses its mark.
        /// Every ordered pair is then compared, which is quadratic in list length, and both members
        /// of a matching pair are flagged. Pairs whose first question has an empty number are
        /// skipped. Example: numbers Q1, Q2, Q1 flag the first and third questions.
        /// </summary>
        private void CheckNumberUniq()
        {
            foreach (Question item in this.Questions)
            {
                item.QuestionNumber.IsIncorrect = false;
            }

            foreach (Question question in this.Questions)
            {
                foreach (Question otherQ in this.Questions)
                {
                    if ((question != otherQ) && !question.QuestionNumber.IsEmpty
                        && (question.QuestionNumber.Value == otherQ.QuestionNumber.Value))
                    {
                        question.QuestionNumber.IsIncorrect = true;
                        otherQ.QuestionNumber.IsIncorrect = true;
                    }
                }
            }
        }

        #endregion


        public Imports Imports { get; }

        /// <summary>
        /// Refreshes every flag that depends on the current question, the selection or the order.
        /// CanBulkInsert is raised separately from OnItemIsSelectedToInsertChanged.
        /// </summary>
        private void NotifyAll()
        {
            this.NotifyPropertyChanged(nameof(this.CanCopy));
            this.NotifyPropertyChanged(nameof(this.CanRemove));
            this.NotifyPropertyChanged(nameof(this.CanMoveUp));
            this.NotifyPropertyChanged(nameof(this.CanMoveDown));
            this.NotifyPropertyChanged(nameof(this.CanQuickInsert));
            this.NotifyPropertyChanged(nameof(this.CanReImport));
            this.NotifyPropertyChanged(nameof(this.CanApprove));
            this.NotifyPropertyChanged(nameof(this.CurrentIndex));
            this.NotifyPropertyChanged(nameof(this.CurrentQuestion));
        }

        /// <summary>
        /// The insert options default to re-tabulate on, insert-at-end on and insert-before-current
        /// off. Each setter notifies on every assignment, even an unchanged one.
        /// </summary>
        private bool _willReTabulateImmediately = true;

        public bool WillReTabulateImmediately
        {
            get
            {
                return this._willReTabulateImmediately;
            }
            set
            {
                this._willReTabulateImmediately = value;
                this.NotifyPropertyChanged(nameof(this.WillReTabulateImmediately));
            }
        }

        private bool _willInsertIntoEndOfTable = true;

        public bool WillInsertIntoEndOfTable
        {
            get
            {
                return this._willInsertIntoEndOfTable;
            }
            set
            {
                this._willInsertIntoEndOfTable = value;
                this.NotifyPropertyChanged(nameof(this.WillInsertIntoEndOfTable));
            }
        }

        private bool _willInsertBeforeCurrentlySelectedQuestion;

        public bool WillInsertBeforeCurrentlySelectedQuestion
        {
            get
            {
                return this._willInsertBeforeCurrentlySelectedQuestion;
            }
            set
            {
                this._willInsertBeforeCurrentlySelectedQuestion = value;
                this.NotifyPropertyChanged(nameof(this.WillInsertBeforeCurrentlySelectedQuestion));
            }
        }

        /// <summary>
        /// Toggles as a whole: if no question is marked, all become marked, and if at least one is
        /// marked, all are cleared. Example: one of five marked leaves none marked.
        /// </summary>
        public void SelectToInsertAllOrNone()
        {
            bool newVal = this.SelectedToInsertQuestions == null;
            foreach (Question q in this.Questions)
            {
                q.IsSelectedToInsert = newVal;
            }
        }

        public void SelectToInsertNone()
        {
            foreach (Question q in this.Questions)
            {
                q.IsSelectedToInsert = false;
            }
        }

        public void ApproveAll()
        {
            foreach (Question q in this.Questions)
            {
                q.Approve();
            }
        }

        /// <summary>
        /// Only the current question's warnings are skipped; with none current, nothing happens.
        /// </summary>
        public void SkipWarnings()
        {
            this.CurrentQuestion?.SkipWarnings();
        }

        /// <summary>
        /// Skeletons are collected in list order, and TryToRestore appends them in that same order.
        /// The serialized data-contract text is handed to the engine for storage.
        /// </summary>
        public void Save()
        {
            QuestionContainerSkeleton container = new QuestionContainerSkeleton();
            foreach (Question question in this.Questions)
            {
                container.Questions.Add(question.Skeleton);
            }

            string savedData = UtilSerialization.SerializeDataContract(container);

            this._mainWizardEngine.SaveQuestions(savedData);
        }

        /// <summary>
        /// Blank saved text means there is nothing to restore. Each skeleton is built inside its
        /// own try, so a question that fails to construct is dropped and the rest still load. If
        /// the text itself fails to deserialize, nothing is added. Restored questions join without
        /// becoming current and without per-item notification, and NotifyAll runs once at the end.
        /// </summary>
        private void TryToRestore()
        {
            string savedData = this._mainWizardEngine.GetSavedQuestions();
            if (savedData.IsNullOrWhiteSpace())
            {
                return;
            }

            try
            {
                QuestionContainerSkeleton container =
                    UtilSerialization.DeserializeDataContract<QuestionContainerSkeleton>(savedData);

                foreach (QuestionSkeleton skeleton in container.Questions)
                {
                    try
                    {
                        Question q = new Question(
                                this._mainWizardEngine,
                                skeleton,
                                false) { ShowQuestionTypeDropDownOnLoad = false };
                        this.Add(q, false, false);
                    }
                    catch
                    {
                        // ignored
                    }
                }

                this.NotifyAll();
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Imports.Import receives null here, while ReImport passes the current skeleton. The type
        /// drop-down stays enabled only for a single imported question, and an Sps import hides it
        /// unless the question is SampleNumbersText. Each question is added with notification but
        /// without becoming current, and the list is saved before any question is made current.
        /// </summary>
        public void Import()
        {
            QuestionSkeleton[] skeletons = this.Imports.Import(null);
            if ((skeletons == null) || (skeletons.Length == 0))
            {
                return;
            }

            Question firstQ = null;
            OriginFormat importType = this._mainWizardEngine.SourceSettings.GetSelectedImportType();

            foreach (QuestionSkeleton skeleton in skeletons)
            {
                Question q = new Question(this._mainWizardEngine, skeleton, true);
                if ((skeletons.Length > 1) || ((importType == OriginFormat.Sps) && (q.Type != QuestionTypesEnum.SampleNumbersText)))
                {
                    q.ShowQuestionTypeDropDownOnLoad = false;
                }

                if (firstQ == null)
                {
                    firstQ = q;
                }

                this.Add(q, false);
            }

            this.Save();

            // A single import leaves the new question current. With several, the first is made
            // current and at once cleared, so it does not stay current.
            if (firstQ != null)
            {
                firstQ.IsCurrent = true;
                if (skeletons.Length > 1)
                {
                    firstQ.IsCurrent = false;
                }
            }
        }

        /// <summary>
        /// Requires a current question. The replacement is built from the first returned skeleton,
        /// wired like Add and put back at the old index. Example: a current question at index 3 is
        /// removed and the new one inserted at 3, so its neighbours keep their positions. Number
        /// flags are then rechecked, and the replacement becomes current.
        /// </summary>
        public void ReImport()
        {
            QuestionSkeleton[] skeletons = this.Imports.Import(this.CurrentQuestion.Skeleton);
            if ((skeletons == null) || (skeletons.Length == 0) || (skeletons[0] == null))
            {
                return;
            }

            Question newQuestion = new Question(this._mainWizardEngine, skeletons[0], true);
            int oldIndex = this.CurrentIndex;
            this.Questions.Remove(this.CurrentQuestion);
            newQuestion.ShowQuestionTypeDropDownOnLoad = false;
            newQuestion.IsCurrentChanged += this.OnItemIsCurrentChanged;
            newQuestion.IsSelectedChanged += this.OnItemIsSelectedChanged;
            newQuestion.IsSelectedToInsertChanged += this.OnItemIsSelectedToInsertChanged;
            newQuestion.QuestionNumber.ValueChanged += this.OnItemQuestionNumberChanged;
            newQuestion.RepositionRequest += this.Question_RepositionRequest;

            this.Questions.Insert(oldIndex, newQuestion);
            this.CheckNumberUniq();
            this.CurrentQuestion = newQuestion;
        }

        private bool _isAuthenticated;

        /// <summary>
        /// Notifies only on an actual change; it is updated solely from the engine's
        /// IsAuthenticatedChanged handler set up in the constructor.
        /// </summary>
        public bool IsAuthenticated
        {
            get
            {
                return this._isAuthenticated;
            }
            private set
            {
                if (this._isAuthenticated == value)
                {
                    return;
                }
                this._isAuthenticated = value;
                this.NotifyPropertyChanged(nameof(this.IsAuthenticated));
            }
        }
    }
}
