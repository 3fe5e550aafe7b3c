/*
 * Wraps a defined name, giving access to its name, its reference formula, its visibility, the
 * range it refers to, and deletion.
 */
using System;
using Teldetix.VSTO.Excel;
using Teldetix.VSTO;
using ms = Microsoft.Office.Interop.Excel;
namespace Teldetix.VSTO.Excel.Native
{
    public class Name : Wrapper, IName
    {
        public Name(ms.Name item, bool releaseOnDispose = false)
            : base(item, typeof(ms.Name), releaseOnDispose)
        {
        }

        #region IName
        /// <summary>
        /// This is implemented explicitly because C# does not allow a member to share its enclosing
        /// class's name, Name.
        /// </summary>
        string IName.Name { get { return GetProperty("Name", null, null) as string; } set { SetProperty("Name", value); } }

        /// <summary>
        /// Although the property is typed dynamic, the getter only returns strings, and any other
        /// value comes back as null.
        /// </summary>
        public dynamic RefersTo { get  { return GetProperty("RefersTo", null, null) as string; } set { SetProperty("RefersTo", value); } }

        /// <summary>
        /// The unboxing cast to bool throws if the value comes back null.
        /// </summary>
        public bool Visible { get { return (bool)GetProperty("Visible", null, null); } set { SetProperty("Visible", value); } }

        #endregion
        #region IName
        public IRange RefersToRange { get { return Wrap(GetProperty("RefersToRange", null, null) as ms.Range);} }
        #endregion
        #region INative
        public void Delete()
        {
            InvokeMethod("Delete", null, null);
        }
        #endregion
    }
}
