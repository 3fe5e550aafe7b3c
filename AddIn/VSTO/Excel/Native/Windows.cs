/*
 * Wraps the host's Windows collection, giving its Count and enumerating each window as an IWindow
 * wrapper.
 */
using System.Collections;
using System.Collections.Generic;
using ms = Microsoft.Office.Interop.Excel;

namespace Teldetix.VSTO.Excel.Native
{
    public class Windows : Wrapper, IWindows
    {
        public Windows(ms.Windows item, bool releaseOnDispose = false)
            : base(item, typeof(ms.Windows), releaseOnDispose)
        {
        }

        public int Count { get { return GetInt(GetProperty("Count")); } }

        /// <summary>
        /// The public non-generic enumerator and the explicit generic one run the same conversion,
        /// so foreach over either yields IWindow.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return GetEnumerator<IWindow>(x => Wrap(x as ms.Window));
        }

        IEnumerator<IWindow> IEnumerable<IWindow>.GetEnumerator()
        {
            return GetEnumerator<IWindow>(x => Wrap(x as ms.Window));
        }
    }
}
