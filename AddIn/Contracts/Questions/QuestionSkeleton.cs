/*
 * Settings of one question: its query, filter strings, a status, number and text fields, values,
 * formulas and a missings field. The constructor gives every part except Query a fresh object and
 * sets HideRowsIfSmall to true.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Teldetix.Contracts.Questions {
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Tabulator.MainWizard")]
    public class QuestionSkeleton {
        public QuestionSkeleton() {
            Filters = new List<string>();
            Values = new ValuesSkeleton();
            Formulas = new FormulasSkeleton();
            HideRowsIfSmall = true;
            QuestionNumber = new FieldSkeleton();
            QuestionText = new FieldSkeleton();
            Missings = new FieldSkeleton();
        }

        /// <summary>
        /// Computed from Query and without [DataMember], so it is never serialized; a null Query
        /// gives None.
        /// </summary>
        public QuestionTypesEnum Type => Query?.Type ?? QuestionTypesEnum.None;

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

        /// <summary>
        /// Without [DataMember], DataContractSerializer neither writes nor reads this field.
        /// </summary>
        public FieldSkeleton Missings { get; set; }

        [DataMember]
        public FormulasSkeleton Formulas { get; set; }

        /// <summary>
        /// The true default comes from the constructor, which deserialization skips, so a document
        /// lacking this member reads as false.
        /// </summary>
        [DataMember]
        public bool HideRowsIfSmall { get; set; }
    }
}
