using System;
using System.Runtime.InteropServices;

namespace OgwwWrapper
{

    /// <summary>
    /// Managed wrapper around a native 'LayouterRow' that this wrapper never owns. The native
    /// object is created and destroyed by the 'RowLayouter' that holds it, so disposing this
    /// wrapper only forgets the pointer. Every method other than 'Attach' needs a non-zero
    /// implementation pointer and throws 'MemberAccessException' once it has been cleared.
    /// </summary>
    public class LayouterRow : System.IDisposable
    {

        /// <summary> Ensures that the underlying 'LayouterRow' instance was allocated with 'new LayouterRow()'. 
        /// </summary>
        /// <param name="pLayouterRowImp"> Pointer to the 'LayouterRow' implementation. </param>
        /// <returns> 'true' if all checks were fine and 'false' if the implementation type was different. </returns>
        [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern bool CLayouterRow_CheckType(System.IntPtr pLayouterRowImp);


        /// <summary> Appends a new column layouter cell using is fixed size property to determine its allotted space. </summary>
        /// <param name="wszName"> The name of this LayouterCell used for debugging output. </param>
        /// <param name="pWindowImp"> Pointer to the 'Window' implementation that may exist inside this column. </param>
        /// <param name="preferredFixedDimension"> Fixed width the column will take up inside the row. </param>
        /// <returns> Pointer to the newly created 'LayouterCell' or NULL if an error occured. </returns>
        [DllImport("ogww32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CLayouterRow_AddCellFixedDimension(System.IntPtr pLayouterRowImp, System.String wszName, System.IntPtr pWindowImp, int preferredFixedDimension);

        /// <summary> Appends a new row layouter cell using is variable size property to determine its allotted space. </summary>
        /// <param name="wszName"> The name of this LayouterCell used for debugging output. </param>
        /// <param name="pWindowImp"> Pointer to the 'Window' implementation that may exist inside this column. </param>
        /// <param name="preferredVariableDimension"> Preferred dimension the column will take up inside the row, if space permits. </param>
        /// <param name="minimumDimension"> Minimum amount of space allotted to the row. </param>
        /// <returns> Pointer to the newly created 'LayouterCell' or NULL if an error occured. </returns>
        [DllImport("ogww32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CLayouterRow_AddCellVariableDimension(System.IntPtr pLayouterRowImp, System.String wszName, System.IntPtr pWindowImp, float preferredVariableDimension, int minimumDimension);

        /// <summary> Destroys the 'LayouterRow' instance. </summary>
        /// <remarks> Attempting to destroy an already destroyed layouter row instance will cause an exception. </remarks>
        /// <param name="pLayouterRowImp"> Pointer to the 'LayouterRow' implementation that will be destroyed. </param>
        /// <returns> 'true' if all operations were successful. 'false' if an error occured. </returns>
        [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern bool CLayouterRow_Destruct(System.IntPtr pLayouterRowImp);

        /// <summary> Returns the first cell of the layouter row ('PanedLayouter' instance as returned by 'ConstructUniqueRowLayouter()'.</summary>
        /// <param name="pLayouterRowImp"> Pointer to the 'RowLayouter' implementation. </param>
        /// <returns> Pointer to the 'LayouterCell' implementation. NULL if the end of the layouteris reacher or an error occured. </returns>
        [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CLayouterRow_First(System.IntPtr pLayouterRowImp);

        /// <summary> Returns the next cell of the layouter row ('PanedLayouter' instance after to the 'RowLayouter' parameter returned by 'ConstructUniqueRowLayouter()'.</summary>
        /// <param name="pLayouterRowImp"> Pointer to the 'RowLayouter' implementation. </param>
        /// <param name="cellProxy"> Pointer to the 'LayouterCell' implementation that was retrieved by a previous call to 'First()'/'Next()'. </param>
        /// <returns> Pointer to the 'LayouterCell' implementation. NULL if the end of the layouteris reacher or an error occured. </returns>
        [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CLayouterRow_Next(System.IntPtr pLayouterRowImp, System.IntPtr cellProxy);

        /// <summary> Retrieves (removes) the last cell of the row layouter ('PanedLayouter' instance returned by 'ConstructUniqueRowLayouter()'.</summary>
        /// <remarks> The last column instance is removed from the internal list but not destroyed. Use the row's 'RemoveLast()' method to remove AND destroy it!</remarks>
        /// <param name="pLayouterRowImp"> Pointer to the 'LayouterRow' implementation. </param>
        /// <returns> Pointer to the last 'LayouterCell' implementation (valid until the 'RowLayouter' instance is destroyed). NULL if the layouter was empty or an error occured. </returns>
        [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CLayouterRow_PopLast(System.IntPtr pLayouterRowImp);

        /// <summary>
        /// Only 'Dispose(bool)' sets this. It keeps a second dispose call from running the cleanup
        /// again.
        /// </summary>
        protected bool _bDisposed = false;
        /// <summary>
        /// Zero means detached or disposed. Every public method except 'Attach' checks for zero
        /// before it passes the pointer to native code.
        /// </summary>
        protected System.IntPtr _pLayouterRowImp = System.IntPtr.Zero;

        /// <summary> Constructor </summary>
        protected LayouterRow() { }

        /// <summary> Attach constructor. </summary>
        /// <param name="pLayouterRowImp"> Pointer to 'LayouterRow' implementation.</param>
        protected LayouterRow(System.IntPtr pLayouterRowImp)
        {
            // This is checked before the type check, so a zero pointer never reaches
            // 'CLayouterRow_CheckType'.
            if (pLayouterRowImp == System.IntPtr.Zero)
                throw new System.ArgumentException("LayouterRow::LayouterRow() Argument 'pLayouterRowImp' must not be NULL!");

            // The native side confirms the pointer really is a 'LayouterRow'. A row pointer passed
            // where a column is expected fails here rather than inside a later native call.
            if (!CLayouterRow_CheckType(pLayouterRowImp))
                throw new System.ArgumentException("LayouterRow::LayouterRow() Argument 'pLayouterRowImp' must be of type 'LayouterRow'!");

            // The pointer is stored only after both checks pass, so a wrapper that throws never
            // holds a pointer.
            this._pLayouterRowImp = pLayouterRowImp;
            this._bDisposed = false;

        }//LayouterRow()


        /// <summary> Returns a new 'LayouterRow' wrapper that grasps the specified implementation. </summary>
        /// <remarks> The returned 'LayouterRow' instance must be destroyed explicitly. </remarks>
        /// <param name="pLayouterRowImp"> Pointer to the implementation object that shall be attached to the wrapper. </param>
        /// <returns> The new 'LayouterRow' wrapper object. </returns>
        public static LayouterRow Attach(System.IntPtr pLayouterRowImp)
        {
            // This repeats the constructor's zero check so that callers get an error naming
            // 'Attach'.
            if (pLayouterRowImp == System.IntPtr.Zero)
                throw new System.ArgumentException("LayouterRow::Attach() Parameter 'pLayouterRowImp' must not be NULL!");

            // Each call makes a fresh wrapper, so two wrappers for the same native row can exist
            // at once. Disposing one does not affect the other or the native row.
            return new LayouterRow(pLayouterRowImp);
        }//Attach()


        /// <summary> Disposes this wrapper object. </summary>
        public void Dispose()
        {
            // Dispose managed and unmanaged resources.
            Dispose(true);
            // Supress garbage collector call to 'Finalize()' method.
            System.GC.SuppressFinalize(this);

        }//Dispose()


        /// <summary> Disposes dependend handles and resources and optionally disposes itself. </summary>
        protected virtual void Dispose(bool bDisposing)
        {
            // No race condition check here: This must be done by the user.
            if (!_bDisposed)
            {
                // There are no managed members to release, so both dispose paths do the same work.
                if (bDisposing)
                {
                    // Dispose managed resources here.
                }//if

                // Both branches clear the pointer. The native row belongs to its 'RowLayouter',
                // and destroying it here would leave that owner with a dangling entry.
                if (this._pLayouterRowImp != System.IntPtr.Zero)
                {
                    // Don't destroy the object here. This wrapper did not create it!
                    this._pLayouterRowImp = System.IntPtr.Zero;
                }
                else
                {
                    // The pointer is already zero here. Assigning it again keeps the two branches
                    // symmetric.
                    this._pLayouterRowImp = System.IntPtr.Zero;
                }//if

                // Set last, after the pointer is cleared, so a disposed wrapper always holds a
                // zero pointer.
                _bDisposed = true;

            }//if

        }//Dispose()


        /// <summary> Access the weak implementation pointer. Useful when calling unmanaged routines requiring this @LayouterRow instance as a parameter..</summary>
        /// <returns> The weak implementation pointer the wrapper was attached to.</returns>
        public System.IntPtr GetWeakImp()
        {
            // Returned without any check, so this gives zero after disposal. The pointer is weak,
            // and ownership stays with the native layouter.
            return this._pLayouterRowImp;

        }// GetWeakImp()


        /// <summary> Ensures that the underlying 'LayouterRow' instance was allocated with 'new LayouterRow()'.</summary>
        /// <remarks> The owned unmanaged 'LayouterRow' must exist, else an exception is thrown. </remarks>
        /// <returns> 'true' if all checks were fine and 'false' if the implementation type was different. </returns>
        public bool CheckType()
        {
            // This throws instead of returning false. A false result therefore always means a
            // wrong type, never a missing object.
            if (this._pLayouterRowImp == System.IntPtr.Zero)
                throw new System.MemberAccessException("LayouterRow::CheckType() Argument '_pLayouterRowImp' must not be NULL!");

            // The type is checked again because the native object may have changed since the
            // wrapper was attached.
            return CLayouterRow_CheckType(this._pLayouterRowImp);

        }//CheckType()


        /// <summary> Appends a new column layouter cell using is fixed size property to determine its allotted space. </summary>
        /// <param name="wszName"> The name of this LayouterCell used for debugging output. </param>
        /// <param name="oWindow"> A Wnd object that may exist inside this column. Pass null if not desired. </param>
        /// <param name="preferredFixedDimension"> Fixed width the column will take up inside the row. </param>
        /// <returns> A new @LayouteCell or NULL if an error occured. </returns>
        public LayouterCell AddCellFixedDimension(System.String wszName, Wnd oWindow, int preferredFixedDimension)
        {
            // This check runs before the native call so that a disposed wrapper never hands a zero
            // row to native code.
            if (this._pLayouterRowImp == System.IntPtr.Zero)
                throw new System.MemberAccessException("LayouterRow::AddCellFixedDimension() Member '_pLayouterRowImp' must not be NULL!");

            // A null window becomes a zero pointer, which gives a cell with no window inside.
            System.IntPtr pLayouterCellImp = CLayouterRow_AddCellFixedDimension(this._pLayouterRowImp, wszName, oWindow != null ? oWindow.GetWeakImp() : System.IntPtr.Zero, preferredFixedDimension);

            // Each non-zero result is wrapped in a new 'LayouterCell'. Callers get a separate
            // wrapper every time, even for the same native cell.
            if (pLayouterCellImp != System.IntPtr.Zero)
                return LayouterCell.Attach(pLayouterCellImp);

            // A native failure is reported as null, not as an exception, so callers must check the
            // result.
            return null;

        }//AddCellFixedDimension()


        /// <summary> Appends a new row layouter cell using is variable size property to determine its allotted space. </summary>
        /// <param name="wszName"> The name of this @LayouterCell used for debugging output. </param>
        /// <param name="oWindow"> A Wnd object that may exist inside this column. Pass null if not desired. </param>
        /// <param name="preferredVariableDimension"> Preferred dimension the column will take up inside the row, if space permits. </param>
        /// <param name="minimumDimension"> Minimum amount of space allotted to the row. </param>
        /// <returns> A new @LayouteCell or NULL if an error occured. </returns>
        public LayouterCell AddCellVariableDimension(System.String wszName, Wnd oWindow, float preferredVariableDimension, int minimumDimension)
        {
            // This check runs before the native call so that a disposed wrapper never hands a zero
            // row to native code.
            if (this._pLayouterRowImp == System.IntPtr.Zero)
                throw new System.MemberAccessException("LayouterRow::AddCellVariableDimension() Member '_pLayouterRowImp' must not be NULL!");

            // A null window becomes a zero pointer. The float preferred size and the integer
            // minimum are passed through unchanged.
            System.IntPtr pLayouterCellImp = CLayouterRow_AddCellVariableDimension(this._pLayouterRowImp, wszName, oWindow != null ? oWindow.GetWeakImp() : System.IntPtr.Zero, preferredVariableDimension, minimumDimension);

            // A non-zero result is wrapped in a new 'LayouterCell' wrapper.
            if (pLayouterCellImp != System.IntPtr.Zero)
                return LayouterCell.Attach(pLayouterCellImp);

            // Null covers every native failure. No exception is raised.
            return null;

        }//AddCellVariableDimension()


        /// <summary> Returns the first cell of the row layouter ('PanedLayouter' instance as returned by 'ConstructUniqueRowLayouter()'.</summary>
        /// <returns> A new @LayouteCell instance or NULL if the end of the layouter has been reached or an error occured. </returns>
        public LayouterCell First()
        {
            // Throws on a cleared wrapper before any native call is made.
            if (this._pLayouterRowImp == System.IntPtr.Zero)
                throw new System.MemberAccessException("LayouterRow::First() Member '_pLayouterRowImp' must not be NULL!");

            // The native call returns zero for an empty row as well as on error, so both cases
            // look the same to the caller.
            System.IntPtr pLayouterCellImp = CLayouterRow_First(this._pLayouterRowImp);

            // A new wrapper is made on every call.
            if (pLayouterCellImp != System.IntPtr.Zero)
                return LayouterCell.Attach(pLayouterCellImp);

            // Null means the row is empty or the call failed.
            return null;

        }//First()


        /// <summary> Returns the next cell of the layouter row ('PanedLayouter' instance after to the 'RowLayouter' parameter returned by 'ConstructUniqueRowLayouter()'.</summary>
        /// <param name="oLayouterCell"> A "LayouterCell" instance retrieved by a previous call to either @First() or @Next().</param>
        /// <returns> A new @LayouteCell instance or NULL if the end of the layouter has been reached or an error occured. </returns>
        public LayouterCell Next(LayouterCell oLayouterCell)
        {
            // Throws on a cleared wrapper before any native call is made.
            if (this._pLayouterRowImp == System.IntPtr.Zero)
                throw new System.MemberAccessException("LayouterRow::Next() Member '_pLayouterRowImp' must not be NULL!");

            // A null previous cell throws, so iteration always has to start from 'First()' rather
            // than from 'Next(null)'.
            if (oLayouterCell == null)
                throw new System.ArgumentException("LayouterRow::Next() Argument 'oLayouterCell' must not be NULL!");

            // The previous cell's weak pointer is the cursor for the walk. If that wrapper was
            // disposed, this passes zero to native code.
            System.IntPtr pLayouterCellImp = CLayouterRow_Next(this._pLayouterRowImp, oLayouterCell.GetWeakImp());

            // A new wrapper is made for the next cell.
            if (pLayouterCellImp != System.IntPtr.Zero)
                return LayouterCell.Attach(pLayouterCellImp);

            // Null ends the walk. It also covers native errors.
            return null;

        }//Next()


        /// <summary> Retrieves (removes) the last cell of the row layouter  ('PanedLayouter instance returned by 'ConstructUniqueRowLayouter()'.</summary>
        /// <remarks> The last column instance is removed from the internal list but not destroyed. Use the row's 'RemoveLast()' method to remove AND destroy it!
        /// The returned @LayouterCell instance will be valid until the @LayouterRow instance is destroyed or until the last @LayouterCell is removed. </remarks>
        /// <returns> A new @LayouteCell instance (valid until the @LayouterRow instance is destroyed) or NULL if the layouter was empty or an error occured. </returns>
        public LayouterCell PopLast()
        {
            // Throws on a cleared wrapper before any native call is made.
            if (this._pLayouterRowImp == System.IntPtr.Zero)
                throw new System.MemberAccessException("LayouterRow::PopLast() Member '_pLayouterRowImp' must not be NULL!");

            // The cell is removed from the row but not destroyed. The wrapper returned here is the
            // only managed handle left to it.
            System.IntPtr pLayouterCellImp = CLayouterRow_PopLast(this._pLayouterRowImp);

            // The popped cell is wrapped so that callers can still use it.
            if (pLayouterCellImp != System.IntPtr.Zero)
                return LayouterCell.Attach(pLayouterCellImp);

            // Null means the row was empty or the call failed.
            return null;

        }//PopLast()


        /// <summary> Removes and destroys the last column layouter cell from the layouter.</summary>
        /// <param name="bDestroyGdiResources"> @true if GDI resources should be destroyed as well, @false if they should be spared. Pass @false if unsure. </param>
        /// <returns> @true if the operation was successful, @false if an error occured (or if no cells were to remove). </returns>
        public bool RemoveLast(bool bDestroyGdiResources)
        {
            // Throws on a cleared wrapper before any native call is made.
            if (this._pLayouterRowImp == System.IntPtr.Zero)
                throw new System.MemberAccessException("LayouterRow::RemoveLast() Member '_pLayouterRowImp' must not be NULL!");

            // The cell is popped first, so it is already out of the row before it is destroyed. A
            // failure during destruction cannot leave a half-destroyed cell in the list.
            System.IntPtr pLayouterCellImp = CLayouterRow_PopLast(this._pLayouterRowImp);

            // Only the destroy call is guarded. An exception from the pop above still reaches the
            // caller.
            try
            {
                // An empty row gives zero and returns false without calling destroy.
                if (pLayouterCellImp != System.IntPtr.Zero)
                {
                    // Destroy the cell with an unamanged call (there is no reason to create a managed instance when destruction is intended)!
                    return LayouterCell.CLayouterCell_Destruct(pLayouterCellImp, bDestroyGdiResources);
                }
                else
                    return false;
            }
            catch (System.Exception e)
            {
                // Write the exceptions message to the console.
                CConsole.WriteError(e.Message);
                // Any exception is logged and turned into false. By then the cell has already left
                // the row.
                return false;
            }//try

        }//RemoveLast()

    }//end 'LayouterRow' definition

}//end namespace
