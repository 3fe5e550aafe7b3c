/*
 * Collects everything the wizard keeps for one question: the query, filter strings, number and
 * text fields, value rows, formulas and a row-hiding switch. Construction fills every member
 * except Query with defaults.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Teldetix.Ntable.MainWizard
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Tabulator.MainWizard")]
    public class QuestionSkeleton
    {
        public QuestionSkeleton()
        {
            Filters = new List<string>();
            Values = new ValuesSkeleton();
            Formulas = new FormulasSkeleton();
            // New questions start with this switch on. A deserialized question keeps whatever
            // value was stored instead, because constructors are skipped.
            HideRowsIfSmall = true;
            QuestionNumber = new FieldSkeleton();
            QuestionText = new FieldSkeleton();
        }

        /// <summary>
        /// Not a data member, so it is never stored: it is read from Query and gives None while
        /// Query is null.
        /// </summary>
        public QuestionTypesEnum Type
        {
            get
            {
                if (Query != null)
                {
                    return Query.Type;
                }
                return QuestionTypesEnum.None;
            }
        }

        [DataMember]
        public QuerySkeleton Query { get; set; }

        [DataMember]
        public List<string> Filters { get; set; }

        [DataMember]
        public int MainDataStatus { get; set; }

        [DataMember(Name = "QuestionText_v2")]
        public FieldSkeleton QuestionText { get; set; }

        [DataMember(Name = "QuestionNumber_v2")]
        public FieldSkeleton QuestionNumber { get; set; }

        [DataMember]
        public ValuesSkeleton Values { get; set; }

        [DataMember]
        public FormulasSkeleton Formulas { get; set; }

        [DataMember]
        public bool HideRowsIfSmall { get; set; }
    }
}
