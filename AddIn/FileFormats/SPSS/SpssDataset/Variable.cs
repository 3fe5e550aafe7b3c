/*
 * Describes an SPSS variable on top of a survey Question: display widths, alignment, short name,
 * position and a count of chunks. Setting ChunksCount above zero creates the Chunks list once;
 * NeedChunk then reports whether fewer chunks have been added than that count.
 */
using System;
using Teldetix.Survey;

namespace Teldetix.FileFormats.SPSS.SpssDataset
{
    /// <summary>
    /// Data alignment inside of column
    /// </summary>
    public enum Alignment
    {
        Right,
        Left,
        Center
    }

    public class Variable : Question
    {
        public Int32 Width { get; set; }
        public Int32 TextWidth { get; set; }
        public Alignment Alignment { get; set; }
        public String ShortName { get; set; }
        public VariablesCollection Chunks { get; private set; }
        public Int32 RealSize { get; internal set; }
        public Int32 Index { get; internal set; }

        private Int32 _chunksCount;
        public Int32 ChunksCount {
            get 
            {
                return _chunksCount; 
            }
            
            internal set
            {
                _chunksCount = value;
                // Lowering the count later keeps the existing list.
                if(_chunksCount>0 && Chunks == null)
                {
                    Chunks = new VariablesCollection();
                }
            }
        }

        public Boolean NeedChunk
        {
            get
            {
                // With no chunks expected, Chunks may be null, so the count check must come first.
                if (_chunksCount == 0) return false;
                return _chunksCount > Chunks.Count;
            }
        }

        public Variable()
            : base()
        {
        }
    }
}
