using System;
using System.Runtime.InteropServices;

namespace OgwwWrapper
{

    /// <summary>
    /// Managed wrapper around a native 'LayouterCol' that this wrapper never owns. Its owner is the
    /// 'ColLayouter', so disposing this wrapper only clears the pointer. Cell methods here take a
    /// raw window pointer, while 'LayouterRow' takes a 'Wnd'.
    /// </summary>
    public class LayouterCol : System.IDisposable
    {

        /// <summary> Ensures that the underlying 'LayouterCol' instance was allocated with 'new LayouterCol()'. 
        /// </summary>
        /// <param name="pLayouterColImp"> Pointer to the 'LayouterCol' implementation. </param>
        /// <returns> 'true' if all checks were fine and 'false' if the implementation type was different. </returns>
        [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern bool CLayouterCol_CheckType(System.IntPtr pLayouterColImp);


        /// <summary> Appends a new column layouter cell using is fixed size property to determine its allotted space. </summary>
        /// <param name="wszName"> The name of this LayouterCell used for debugging output. </param>
        /// <param name="pWindowImp"> Pointer to the 'Window' implementation that may exist inside this column. </param>
        /// <param name="preferredFixedDimension"> Fixed width the column will take up inside the row. </param>
        /// <returns> Pointer to the newly created 'LayouterCell' or NULL if an error occured. </returns>
        [DllImport("ogww32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CLayouterCol_AddCellFixedDimension(System.IntPtr layouterColImp, System.String wszName, System.IntPtr pWindowImp, int preferredFixedDimension);

        /// <summary> Appends a new column layouter cell using is variable size property to determine its allotted space. </summary>
        /// <param name="wszName"> The name of this LayouterCell used for debugging output. </param>
        /// <param name="pWindowImp"> Pointer to the 'Window' implementation that may exist inside this column. </param>
        /// <param name="preferredVariableDimension"> Preferred dimension the column will take up inside the row, if space permits. </param>
        /// <param name="minimumDimension"> Minimum amount of space allotted to the row. </param>
        /// <returns> Pointer to the newly created 'LayouterCell' or NULL if an error occured. </returns>
        [DllImport("ogww32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CLayouterCol_AddCellVariableDimension(System.IntPtr layouterColImp, System.String wszName, System.IntPtr pWindowImp, float preferredVariableDimension, int minimumDimension);

        /// <summary> Destroys the 'LayouterCol' instance. </summary>
        /// <remarks> Attempting to destroy an already destroyed layouter column instance will cause an exception. </remarks>
        /// <param name="layouterColImp"> Pointer to the 'LayouterCol' implementation that will be destroyed. </param>
        /// <returns> 'true' if all operations were successful. 'false' if an error occured. </returns>
        [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern bool CLayouterCol_Destruct(System.IntPtr layouterColImp);


        /// <summary> Returns the first cell of the column layouter ('PanedLayouter' instance as returned by 'ConstructUniqueColLayouter()'.</summary>
        /// <param name="layouterColImp"> Pointer to the 'ColLayouter' implementation. </param>
        /// <returns> Pointer to the 'LayouterCell' implementation. NULL if the end of the layouteris reacher or an error occured. </returns>
        [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CLayouterCol_First(System.IntPtr layouterColImp);


        /// <summary> Returns the next cell of the column layouter ('PanedLayouter' instance after the 'ColLayouter' parameter returned by 'ConstructUniqueColLayouter()'.</summary>
        /// <param name="layouterColImp"> Pointer to the 'ColLayouter' implementation. </param>
        /// <param name="cellProxy"> Pointer to the 'LayouterCell' implementation that was retrieved by a previous call to 'First()'/'Next()'. </param>
        /// <returns> Pointer to the 'LayouterCell' implementation. NULL if the end of the layouteris reacher or an error occured. </returns>
        [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CLayouterCol_Next(System.IntPtr layouterColImp, System.IntPtr cellProxy);


        /// <summary> Retrieves (removes) the last cell of the column layouter ('PanedLayouter' instance returned by 'ConstructUniqueColLayouter()'.</summary>
        /// <remarks> The last column instance is removed from the internal list but not destroyed. Use the 'RemoveLast()' method to remove AND destroy it!</remarks>
        /// <param name="layouterColImp"> Pointer to the 'LayouterCol' implementation. </param>
        /// <returns> Pointer to the last 'LayouterCell' implementation (valid until the 'ColLayouter' instance is destroyed). NULL if the layouter was empty or an error occured. </returns>
        [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CLayouterCol_PopLast(System.IntPtr layouterColImp);


        /// <summary>
        /// Only 'Dispose(bool)' sets this. It keeps a second dispose call from running the cleanup
        /// again.
        /// </summary>
        protected bool _bDisposed = false;
        /// <summary>
        /// Zero means detached or disposed. Every public method except 'Attach' and 'GetWeakImp'
        /// checks for it.
        /// </summary>
        protected System.IntPtr _pLayouterColImp = System.IntPtr.Zero;

        /// <summary> Constructor </summary>
        protected LayouterCol() { }

        /// <summary> Attach constructor. </summary>
        /// <param name="pLayouterColImp"> Pointer to 'LayouterCol' implementation.</param>
        protected LayouterCol(System.IntPtr pLayouterColImp)
        {
            // This is checked before the type check, so a zero pointer never reaches
            // 'CLayouterCol_CheckType'.
            if (pLayouterColImp == System.IntPtr.Zero)
                throw new System.ArgumentException("LayouterCol::LayouterCol() Argument 'pLayouterColImp' must not be NULL!");

            // The native side confirms the pointer is a 'LayouterCol'. This rejects, for example,
            // a row pointer.
            if (!CLayouterCol_CheckType(pLayouterColImp))
                throw new System.ArgumentException("LayouterCol::LayouterCol() Argument 'pLayouterColImp' must be of type 'LayouterCol'!");

            // The pointer is stored only after both checks pass.
            this._pLayouterColImp = pLayouterColImp;
            this._bDisposed = false;

        }//LayouterCol()


        /// <summary> Returns a new 'LayouterCol' wrapper that grasps the specified implementation. </summary>
        /// <remarks> The returned 'LayouterCol' instance must be destroyed explicitly. </remarks>
        /// <param name="pLayouterColImp"> Pointer to the implementation object that shall be attached to the wrapper. </param>
        /// <returns> The new 'LayouterCol' wrapper object. </returns>
        public static LayouterCol Attach(System.IntPtr pLayouterColImp)
        {
            // This repeats the constructor's zero check so that callers get an error naming
            // 'Attach'.
            if (pLayouterColImp == System.IntPtr.Zero)
                throw new System.ArgumentException("LayouterCol::Attach() Parameter 'pLayouterColImp' must not be NULL!");

            // Each call makes a separate wrapper. Several wrappers may share one native column.
            return new LayouterCol(pLayouterColImp);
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

                // The pointer is cleared without destroying the object. The native column belongs
                // to its 'ColLayouter', and destroying it here would leave that owner with a
                // dangling entry.
                if (this._pLayouterColImp != System.IntPtr.Zero)
                {
                    // Don't destroy the object here. This wrapper did not create it!
                    this._pLayouterColImp = System.IntPtr.Zero;
                }
                else
                {
                    // The pointer is already zero here. Assigning it again keeps the two branches
                    // symmetric.
                    this._pLayouterColImp = System.IntPtr.Zero;
                }//if

                // Set last, after the pointer is cleared, so a disposed wrapper always holds a
                // zero pointer.
                _bDisposed = true;

            }//if

        }//Dispose()


        /// <summary> Access the weak implementation pointer. Useful when calling unmanaged routines requiring this @LayouterCol instance as a parameter. </summary>
        /// <returns> The weak implementation pointer the wrapper was attached to.</returns>
        public System.IntPtr GetWeakImp()
        {
            // Returned without any check, so this gives zero after disposal.
            return this._pLayouterColImp;

        }// GetWeakImp()


        /// <summary> Ensures that the underlying 'LayouterCol' instance was allocated with 'new LayouterCol()' </summary>
        /// <remarks> The owned unmanaged 'LayouterCol' must exist, else an exception is thrown. </remarks>
        /// <returns> 'true' if all checks were fine and 'false' if the implementation type was different. </returns>
        public bool CheckType()
        {
            // Throws instead of returning false. A false result always means a wrong type.
            if (this._pLayouterColImp == System.IntPtr.Zero)
                throw new System.MemberAccessException("LayouterCol::CheckType() Member '_pLayouterColImp' must not be NULL!");

            // The type is checked again on the stored pointer.
            return CLayouterCol_CheckType(this._pLayouterColImp);

        }//CheckType() 


        /// <summary> Appends a new column layouter cell using is fixed size property to determine its allotted space. </summary>
        /// <param name="wszName"> The name of this LayouterCell used for debugging output. </param>
        /// <param name="pWindowImp"> Pointer to the 'Window' implementation that may exist inside this column. </param>
        /// <param name="preferredFixedDimension"> Fixed width the column will take up inside the row. </param>
        /// <returns> A new @LayouteCell or NULL if an error occured. </returns>
        public LayouterCell AddCellFixedDimension(System.String wszName, System.IntPtr pWindowImp, int preferredFixedDimension)
        {
            // Throws before any native call on a cleared wrapper.
            if (this._pLayouterColImp == System.IntPtr.Zero)
                throw new System.MemberAccessException("AddCellFixedDimension::CheckType() Member '_pLayouterColImp' must not be NULL!");

            // The window pointer is passed through as given. Zero gives a cell with no window.
            System.IntPtr pLayouterCellImp = CLayouterCol_AddCellFixedDimension(this._pLayouterColImp, wszName, pWindowImp, preferredFixedDimension);

            // A new 'LayouterCell' wrapper is made for each non-zero result.
            if (pLayouterCellImp != System.IntPtr.Zero)
                return LayouterCell.Attach(pLayouterCellImp);

            // Null means the native append failed.
            return null;

        }//AddCellFixedDimension()


        /// <summary> Appends a new column layouter cell using is variable size property to determine its allotted space. </summary>
        /// <param name="wszName"> The name of this LayouterCell used for debugging output. </param>
        /// <param name="pWindowImp"> Pointer to the 'Window' implementation that may exist inside this column. </param>
        /// <param name="preferredVariableDimension"> Preferred dimension the column will take up inside the row, if space permits. </param>
        /// <param name="minimumDimension"> Minimum amount of space allotted to the row. </param>
        /// <returns> A new @LayouteCell or NULL if an error occured. </returns>
        public LayouterCell AddCellVariableDimension(System.String wszName, System.IntPtr pWindowImp, float preferredVariableDimension, int minimumDimension)
        {
            // Throws before any native call on a cleared wrapper.
            if (this._pLayouterColImp == System.IntPtr.Zero)
                throw new System.MemberAccessException("AddCellFixedDimension::CheckType() Member '_pLayouterColImp' must not be NULL!");

            // The window pointer, the float preferred size and the integer minimum are passed
            // through unchanged.
            System.IntPtr pLayouterCellImp = CLayouterCol_AddCellVariableDimension(this._pLayouterColImp, wszName, pWindowImp, preferredVariableDimension, minimumDimension);

            // A non-zero result is wrapped in a new cell wrapper.
            if (pLayouterCellImp != System.IntPtr.Zero)
                return LayouterCell.Attach(pLayouterCellImp);

            // Null means the native append failed.
            return null;

        }//AddCellVariableDimension()


        /// <summary> Returns the first cell of the column layouter ('PanedLayouter' instance returned by 'ConstructUniqueColLayouter()'.</summary>
        /// <returns> A new @LayouteCell instance or NULL if the end of the layouter has been reached or an error occured. </returns>
        public LayouterCell First()
        {
            // Throws on a cleared wrapper before any native call is made.
            if (this._pLayouterColImp == System.IntPtr.Zero)
                throw new System.MemberAccessException("LayouterCol::First() Member '_pLayouterColImp' must not be NULL!");

            // The native call returns zero for an empty column as well as on error.
            System.IntPtr pLayouterCellImp = CLayouterCol_First(this._pLayouterColImp);

            // A new wrapper is made on every call.
            if (pLayouterCellImp != System.IntPtr.Zero)
                return LayouterCell.Attach(pLayouterCellImp);

            // Null means the column is empty or the call failed.
            return null;

        }//First()


        /// <summary> Returns the next cell of the column layouter ('PanedLayouter' instance after to the 'ColLayouter' parameter returned by 'ConstructUniqueColLayouter()'.</summary>
        /// <param name="oLayouterCell"> A "LayouterCell" instance retrieved by a previous call to either First() or Next().</param>
        /// <returns> A new 'LayouteCell' instance or NULL if the end of the layouter has been reached or an error occured. </returns>
        public LayouterCell Next(LayouterCell oLayouterCell)
        {
            // Throws on a cleared wrapper before any native call is made.
            if (this._pLayouterColImp == System.IntPtr.Zero)
                throw new System.MemberAccessException("LayouterCol::Next() Member '_pLayouterColImp' must not be NULL!");

            // A null previous cell throws, so every walk starts from 'First()'.
            if (oLayouterCell == null)
                throw new System.ArgumentException("LayouterCol::Next() Parameter 'oLayouterCell' must not be NULL!");

            // The previous cell's weak pointer is the cursor for the walk.
            System.IntPtr pLayouterCellImp = CLayouterCol_Next(this._pLayouterColImp, oLayouterCell.GetWeakImp());

            // A new wrapper is made for the next cell.
            if (pLayouterCellImp != System.IntPtr.Zero)
                return LayouterCell.Attach(pLayouterCellImp);

            // Null ends the walk.
            return null;

        }//Next()


        /// <summary> Retrieves (removes) the last cell of the column layouter  ('PanedLayouter instance returned by 'ConstructUniqueColLayouter()'.</summary>
        /// <remarks> The last column instance is removed from the internal list but not destroyed. Use the 'RemoveLast()' method to remove AND destroy it!
        /// The returned @LayouterCell instance will be valid until the @LayoutCol instance is destroyed or until the last @LayouterCell is removed. </remarks>
        /// <returns> A new @LayouteCell instance (valid until the 'ColLayouter' instance is destroyed) or NULL if the layouter was empty or an error occured. </returns>
        public LayouterCell PopLast()
        {
            // Throws on a cleared wrapper before any native call is made.
            if (this._pLayouterColImp == System.IntPtr.Zero)
                throw new System.MemberAccessException("LayouterCol::PopLast() Member '_pLayouterColImp' must not be NULL!");

            // The cell is removed from the column but not destroyed.
            System.IntPtr pLayouterCellImp = CLayouterCol_PopLast(this._pLayouterColImp);

            // The popped cell is wrapped so that callers can still reach it.
            if (pLayouterCellImp != System.IntPtr.Zero)
                return LayouterCell.Attach(pLayouterCellImp);

            // Null means the column was empty or the call failed.
            return null;

        }//PopLast()


        /// <summary> Removes and destroys the last column layouter cell from the layouter.</summary>
        /// <param name="bDestroyGdiResources"> @true if GDI resources should be destroyed as well, @false if they should be spared. Pass @false if unsure. </param>
        /// <returns> @true if the operation was successful, @false if an error occured (or if no cells were to remove). </returns>
        public bool RemoveLast(bool bDestroyGdiResources)
        {
            // Throws on a cleared wrapper before any native call is made.
            if (this._pLayouterColImp == System.IntPtr.Zero)
                throw new System.MemberAccessException("LayouterCol::RemoveLast() Member '_layouterColImp' must not be NULL!");

            // The cell is popped before it is destroyed, so it is already out of the column if
            // destruction throws.
            System.IntPtr pLayouterCellImp = CLayouterCol_PopLast(this._pLayouterColImp);

            // Only the destroy call is guarded. An exception from the pop above still reaches the
            // caller.
            try
            {
                // An empty column gives zero and returns false without calling destroy.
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
                // the column.
                return false;
            }//try

        }//RemoveLast()

    }//end 'LayouterCol' definition

}//end namespace
