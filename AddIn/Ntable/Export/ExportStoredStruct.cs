/*
 * Data contract classes hold stored export settings. ExportStoredStruct is the root: it has flags
 * for which outputs to produce, the path for each output, project info rows, print options, and
 * trees of ItemSkeleton nodes, either on their own or inside named registries. ItemSkeleton nodes
 * nest through Items and can be searched by Uid or flattened. Every class uses the same contract
 * namespace, so they serialize together as one graph.
 */
using System.Linq;
using System.Runtime.Serialization;

namespace Teldetix.Ntable.Export
{
    /// <summary>
    /// The contract namespace is written into the serialized XML, so changing it stops
    /// DataContractSerializer from reading data saved with the old namespace.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Tabulator.Export")]
    public class ProjectInfoItem : NotifyPropertyChangedClass
    {
        /// <summary>
        /// Backing fields let each setter raise a change notification, which a plain auto-property
        /// can't do.
        /// </summary>
        private string _field;
        private string _value;

        [DataMember]
        public string Field
        {
            get => _field;
            // The notification is raised on every assignment, even when the new value equals the
            // old one.
            set
            {
                _field = value;
                this.NotifyPropertyChanged(nameof(Field));
            }
        }

        [DataMember]
        public string Value
        {
            get => _value;
            set
            {
                _value = value;
                this.NotifyPropertyChanged(nameof(Value));
            }
        }
    }


    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Tabulator.Export")]
    public class ExportStoredStruct
    {
        [DataMember]
        public ProjectInfoItem[] ProjectInfoItems { get; set; }

        [DataMember]
        public bool RegularTable { get; set; }

        [DataMember]
        public bool PercentTable { get; set; }

        [DataMember]
        public bool ChartingData { get; set; }

        [DataMember]
        public bool RawDataSheet { get; set; }

        [DataMember]
        public string PathRegularTable { get; set; }

        [DataMember]
        public string PathPercentTable { get; set; }

        [DataMember]
        public string PathRawDataSheet { get; set; }

        [DataMember]
        public ItemSkeleton SourceCrossBreaks { get; set; }

        [DataMember]
        public RegistrySkeleton[] Registries { get; set; }

        [DataMember]
        public PrintOptionsSkeleton PrintOptions { get; set; }

        [DataMember]
        public int CounterExportData { get; set; }
    }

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
        /// Depth-first search in preorder: this node is checked first, then each child's whole
        /// subtree in array order. If several nodes share a Uid, the first one found in that order
        /// wins. It returns null when nothing matches, and a node whose Items is null is treated as
        /// a leaf.
        /// </summary>
        public ItemSkeleton FindByUid(int uid)
        {
            if (Uid == uid)
            {
                return this;
            }
            if (this.Items != null)
            {
                foreach (ItemSkeleton item in this.Items)
                {
                    ItemSkeleton rslt = item.FindByUid(uid);
                    if (rslt != null)
                    {
                        return rslt;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Builds a new list on each read and never includes this node itself. Direct children come
        /// first, then each child's descendants are appended in turn. For a root with children A
        /// (holding A1) and B (holding B1) the result is A, B, A1, B1, not a preorder. It returns
        /// an empty list when Items is null or empty.
        /// </summary>
        public System.Collections.Generic.List<ItemSkeleton> AllChildItems
        {
            get
            {
                if (Items == null || Items.Length == 0)
                {
                    return new System.Collections.Generic.List<ItemSkeleton>();
                }

                var list = Items.ToList();
                foreach (ItemSkeleton item in Items)
                {
                    list.AddRange(item.AllChildItems);
                }

                return list;
            }
        }
    }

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
