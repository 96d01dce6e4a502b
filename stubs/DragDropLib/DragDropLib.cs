// Stand-in for DragDropLib, the .NET wrapper of the Windows shell's drag-image helper.
// The shell's helper is a COM object that Mono does not have: this DragDropHelper takes
// the calls and draws no drag image, while WinForms itself carries the drag and drop.
using System;
using System.Runtime.InteropServices.ComTypes;

namespace DragDropLib
{
    public struct Win32Point
    {
        public int x;
        public int y;
    }

    public struct Win32Size
    {
        public int cx;
        public int cy;
    }

    public struct ShDragImage
    {
        public Win32Size sizeDragImage;
        public Win32Point ptOffset;
        public IntPtr hbmpDragImage;
        public int crColorKey;
    }

    public interface IDragSourceHelper
    {
        void InitializeFromBitmap(ref ShDragImage pshdi, IDataObject pDataObject);
    }

    public interface IDropTargetHelper
    {
        void DragEnter(IntPtr hwndTarget, IDataObject pDataObject, ref Win32Point ppt, int dwEffect);
        void DragLeave();
        void DragOver(ref Win32Point ppt, int dwEffect);
        void Drop(IDataObject pDataObject, ref Win32Point ppt, int dwEffect);
    }

    /// <summary>
    /// Unlike the shell's COM helper, creating this never fails, and each call returns at once.
    /// </summary>
    public class DragDropHelper : IDragSourceHelper, IDropTargetHelper
    {
        public void InitializeFromBitmap(ref ShDragImage pshdi, IDataObject pDataObject)
        {
        }

        public void DragEnter(IntPtr hwndTarget, IDataObject pDataObject, ref Win32Point ppt, int dwEffect)
        {
        }

        public void DragLeave()
        {
        }

        public void DragOver(ref Win32Point ppt, int dwEffect)
        {
        }

        public void Drop(IDataObject pDataObject, ref Win32Point ppt, int dwEffect)
        {
        }
    }

    // The data that a drag carries: Form1 wraps it in a WinForms DataObject.
    public class DataObject
    {
    }
}
