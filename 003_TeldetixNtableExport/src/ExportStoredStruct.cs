/*
 * Data contract types hold a stored export setup: project field/value pairs, flags for regular
 * table, percent sheet and charting data, a cross-break item tree, named registries that each
 * carry their own item tree, and page print options. Only members marked with DataMember are
 * written and read by the data contract serializer. ItemSkeleton trees are walked recursively,
 * either to find one node by uid or to flatten every descendant into a list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Teldetix.Ntable.Export
{
    /// <summary>
    /// Root object of a stored export; any of its arrays or nested skeletons may be null after
    /// deserializing data that lacks them.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Tabulator.Export")]
    public class ExportStoredStruct
    {
        [DataMember]
        public ProjectInfoItem[] ProjectInfoItems { get; set; }
        [DataMember]
        public bool RegularTable { get; set; }
        [DataMember]
        public bool PercentSheet { get; set; }
        [DataMember]
        public bool ChartingData { get; set; }

        [DataMember]
        public ItemSkeleton SourceCrossBreaks { get; set; }

        [DataMember]
        public RegistrySkeleton[] Registries { get; set; }

        [DataMember]
        public PrintOptionsSkeleton PrintOptions { get; set; }
    }
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Tabulator.Export")]
    public class ProjectInfoItem : NotifyPropertyChangedClass
    {
        private string _field;
        private string _value;
        [DataMember]
        public string Field
        {
            get { return _field; }
            set { _field = value; NotifyPropertyChanged("Field"); }
        }

        [DataMember]
        public string Value
        {
            get { return _value; }
            set { _value = value; NotifyPropertyChanged("Value"); }
        }
    }

    /// <summary>
    /// The contract namespace is fixed like the others', so stored trees keep matching however the
    /// class is moved or renamed.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Tabulator.Export")]
    public class ItemSkeleton
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public int Uid { get; set; }
        [DataMember]
        public bool IsGroup { get; set; }
        [DataMember]
        public bool Visible { get; set; }
        [DataMember]
        public ItemSkeleton[] Items { get; set; }

        [DataMember]
        public string[] NameChain { get; set; }

        [DataMember]
        public int[] NameIdxChain { get; set; }

        [DataMember]
        public bool IsMissing { get; set; }

        /// <summary>
        /// Depth-first, pre-order search that tests this node before its children and returns the
        /// first match, or null. For a tree A(uid 1) with children B(2, child C(3)) and D(3),
        /// searching 3 returns C, because B's branch is searched before D. A null Items array is
        /// treated as a leaf.
        /// </summary>
        public ItemSkeleton FindByUid(int uid)
        {
            if (Uid == uid)
            {
                return this;
            }
            if (Items != null)
            {
                foreach (var i in Items)
                {
                    var searchResult = i.FindByUid(uid);
                    if (searchResult != null)
                        return searchResult;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns a List with every child item recursively.  Does not include the current item.
        /// </summary>
        public List<ItemSkeleton> AllChildItems
        {
            get
            {
                // Direct children come first, then each child's descendants are appended in turn.
                // A with B(C) and D gives [B, D, C]. Every read builds a new list, so each call
                // walks the whole subtree again.
                if (Items == null || Items.Length == 0)
                    return new List<ItemSkeleton>();
                var list = Items.ToList();
                foreach (var i in Items)
                {
                    list.AddRange(i.AllChildItems);
                }
                return list;
            }
        }
    }

    /// <summary>
    /// The header and footer strings are stored exactly as given. Nothing here parses them.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Tabulator.Export")]
    public class PrintOptionsSkeleton
    {
        [DataMember]
        public bool LandscapeOrientation { get; set; }
        [DataMember]
        public bool ShowGridlines { get; set; }

        [DataMember]
        public string LeftHeader { get; set; }
        [DataMember]
        public string CenterHeader { get; set; }
        [DataMember]
        public string RightHeader { get; set; }
        [DataMember]
        public string LeftFooter { get; set; }
        [DataMember]
        public string CenterFooter { get; set; }
        [DataMember]
        public string RightFooter { get; set; }

        [DataMember]
        public bool PageLayoutView { get; set; }
    }

    /// <summary>
    /// Pairs a name and a current-selection flag with the root of that registry's item tree.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Tabulator.Export")]
    public class RegistrySkeleton
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public bool IsCurrent { get; set; }
        [DataMember]
        public ItemSkeleton Tree { get; set; }
    }
}
