using System;
using System.Runtime.InteropServices;

namespace OgwwWrapper
{

    /// <summary>
    /// Managed owner of a native 'RowLayouter'. Unlike the row wrappers, disposing this destroys
    /// the native object. Rows taken from it through 'LayouterRow' wrappers stop being usable once
    /// it is gone.
    /// </summary>
    public class RowLayouter : System.IDisposable
    {
        /// <summary> Creates the window layouter instance.</summary>
        /// <returns> Pointer to the 'RowLayouter' proxy instance. NULL if the operation was not successful. </returns>
        [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CRowLayouter_Construct();


        /// <summary> Ensures that the underlying 'RowLayouter' instance was allocated with 'new RowLayouter()'.</summary>
        /// <remarks> The owned unmanaged 'RowLayouter' must exist, else an exception is thrown. </remarks>
        /// <param name="pRowLayouterImp"> Pointer to the 'RowLayouter' implementation. </param>
        /// <returns> 'true' if all checks were fine and 'false' if the implementation type was different. </returns>
        [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern bool CRowLayouter_CheckType(System.IntPtr pRowLayouterImp);


        /// <summary> Destroys the 'RowLayouter' instance. </summary>
        /// <remarks> Attempting to destroy an already destroyed layouter row instance will cause an exception. </remarks>
        /// <returns> 'true' if all operations were successful. 'false' if an error occured. </returns>
        [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern bool CRowLayouter_Destruct(System.IntPtr pRowLayouterImp);


        /// <summary> Appends a new row layouter using it's fixed height property to determine its allotted space. </summary>
        /// <param name="fixedPreferredHeight"> Fixed height the component will take up inside the row. </param>
        /// <returns> Valid pointer to a newly created 'LayouterRow' implementation or NULL if an error occured. </returns>
        [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CRowLayouter_AddRowFixedHeight(System.IntPtr pRowLayouterImp, int fixedPreferredHeight);

        /// <summary> Appends a new row layouter using it's variable height property to determine its allotted space. </summary>
        /// <param name="variablePreferredHeight"> Preferred height the component will take up inside the row, if space permits. </param>
        /// <param name="minimumHeight"> Minimum amount of space allotted to, the graphical element added to this row. </param>
        /// <returns> Valid pointer to a newly created 'LayouterRow' implementation or NULL if an error occured. </returns>
        [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CRowLayouter_AddRowVariableHeight(System.IntPtr pRowLayouterImp, float variablePreferredHeight, int minimumHeight);


        /// <summary> Returns the first row of the layouter ('RowLayouter' instance as returned by 'ConstructUniqueRowLayouter()'.</summary>
        /// <returns> Pointer to the first 'LayouterRow' proxy instance. NULL if there are no row associated with this column. </returns>
        [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CRowLayouter_First(System.IntPtr pRowLayouterImp);


        /// <summary> Returns the next row of the layouter ('RowLayouter' instance after to the 'RowLayouter' parameter returned by 'ConstructUniqueRowLayouter()'.</summary>
        /// <param name="rowProxy"> Pointer to a 'LayouterRow' instance retrieved by a previous call to either 'First()' or 'Next()'. </param>
        /// <returns> Pointer to the 'LayouterRow' proxy instance. NULL if the end of the layouteris reacher or an error occured. </returns>
        [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CRowLayouter_Next(System.IntPtr pRowLayouterImp, System.IntPtr rowProxy);


        /// <summary> Retrieves (removes) the last row of the columnlayouter  ('RowLayouter instance returned by 'ConstructUniqueRowLayouter()'.</summary>
        /// <remarks> The last 'LayouterRow' instance is removed from the internal list but is *not* destroyed. Use the row's 'RemoveLast()' method to remove AND destroy it!</remarks>
        /// <returns> Pointer to the last 'LayouterRow' proxy (valid until the 'RowLayouter' instance is destroyed). NULL if the RowLayouter contains no row or an error occured. </returns>
        [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CRowLayouter_PopLast(System.IntPtr pRowLayouterImp);


        /// <summary>
        /// Only 'Dispose(bool)' sets this. It keeps the native destroy from being called twice,
        /// which the native side reports as an error.
        /// </summary>
        protected bool _bDisposed = false;
        /// <summary>
        /// Zero means disposed or never constructed. Every public method except 'GetWeakImp' checks
        /// for it.
        /// </summary>
        protected System.IntPtr _pRowLayouterImp = System.IntPtr.Zero;

        /// <summary> Constructor </summary>
        protected RowLayouter() { }


        /// <summary> Attach constructor. </summary>
        /// <param name="pRowLayouterImp"> Pointer to 'RowLayouter' implementation.</param>
        protected RowLayouter(System.IntPtr pRowLayouterImp)
        {
            // This is checked before the type check, so a zero pointer never reaches
            // 'CRowLayouter_CheckType'.
            if (pRowLayouterImp == System.IntPtr.Zero)
                throw new System.ArgumentException("RowLayouter::RowLayouter() Argument 'pRowLayouterImp' must not be NULL!");
            // The native side confirms the pointer is a 'RowLayouter' before this wrapper takes
            // ownership of it.
            if (!CRowLayouter_CheckType(pRowLayouterImp))
                throw new System.ArgumentException("RowLayouter::RowLayouter() Argument 'pRowLayouterImp' must be of type 'RowLayouter'!");

            // Take over management of the 'RowLayouter' instance.
            this._pRowLayouterImp = pRowLayouterImp;
            // Set only after both checks pass. From here on, this wrapper is responsible for
            // destroying the native object.
            this._bDisposed = false;

        }//RowLayouter()


        /// <summary> Returns a valid 'RowLayouter' instance, or NULL if  no window instance could be created. </summary>
        /// <returns> New 'RowLayouter' instance or NULL if we ran out of memory for up to several GB of RAM installed. </returns>
        protected static RowLayouter ConstructUniqueRowLayouter()
        {
            // Creates the native object that this wrapper will own.
            System.IntPtr pRowLayouterImp = CRowLayouter_Construct();

            // The result is checked before wrapping, so a failed native construction gives null
            // and never throws from the attach constructor.
            if (pRowLayouterImp != System.IntPtr.Zero)
                return new RowLayouter(pRowLayouterImp);


            // Null means the native construction failed.
            return null;

        }//ConstructUniqueRowLayouter()


        /// <summary> Disposes this wrapper object. </summary>
        public void Dispose()
        {
            // Dispose managed and unmanaged resources.
            Dispose(true);
            // Supress garbage collector call to 'Finalize()' method.
            System.GC.SuppressFinalize(this);

        }//Dispose()


        /// <summary> Disposes dependend handles and resources and optionally disposes itself. </summary>
        /// <param name="bDisposing"> If 'true' also managed ressources shall be aggressively destroyed. </param>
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

                // The native object is destroyed only while the pointer is non-zero, so it cannot
                // be freed twice through this wrapper.
                if (this._pRowLayouterImp != System.IntPtr.Zero)
                {
                    // Destroy the unmanies allocates 'RowLayouter' instance here.
                    if (CRowLayouter_Destruct(this._pRowLayouterImp))
                        CConsole.WriteMessage("The 'RowLayouter' instance has been disposed successfully.\n");
                    else
                        CConsole.WriteMessage("Error disposing 'RowLayouter' instance.\n");

                    // The pointer is cleared whether or not the destroy call succeeded. A failed
                    // destroy is only logged, never retried.
                    this._pRowLayouterImp = System.IntPtr.Zero;
                }
                else
                {
                    // The pointer is already zero here, so nothing is destroyed.
                    this._pRowLayouterImp = System.IntPtr.Zero;
                }//if

                // Set last, after the pointer is cleared, so a disposed wrapper always holds a
                // zero pointer.
                _bDisposed = true;

            }//if

        }//Dispose()


        /// <summary> Access the weak implementation pointer. Useful when calling unmanaged routines requiring this @RowLayouter instance as a parameter.</summary>
        /// <returns> The weak implementation pointer as returned by 'CRowLayouter_Construct()'.</returns>
        public System.IntPtr GetWeakImp()
        {
            // The caller does not own the returned pointer. After disposal this gives zero.
            return this._pRowLayouterImp;

        }// GetWeakImp()


        /// <summary> Ensures that the underlying @RowLayouter instance was allocated with 'new RowLayouter()'. <para/>
        /// The owned unmanaged @RowLayouter must exist, else an exception is thrown. </summary>
        /// <returns> 'true' if all checks were fine and 'false' if the implementation type was different. </returns>
        public bool CheckType()
        {
            // Throws on a missing object, so a false result always means a wrong type.
            if (this._pRowLayouterImp == System.IntPtr.Zero)
                throw new System.MemberAccessException("RowLayouter::CheckType() Member '_pRowLayouterImp' must not be NULL!");

            // The type is checked again on the stored pointer.
            return CRowLayouter_CheckType(this._pRowLayouterImp);

        }//CheckType() 


        /// <summary> Appends a new row layouter using it's fixed height property to determine its allotted space. </summary>
        /// <param name="fixedPreferredHeight"> Fixed height the component will take up inside the row. </param>
        /// <returns> Valid pointer to a newly created 'LayouterRow' proxy instance or NULL if an error occured. </returns>
        public LayouterRow AddRowFixedHeight(int fixedPreferredHeight)
        {
            // Throws before any native call when the layouter has been disposed.
            if (this._pRowLayouterImp == System.IntPtr.Zero)
                throw new System.MemberAccessException("RowLayouter::AddRowFixedHeight() Member '_pRowLayouterImp' must not be NULL!");

            // The new row belongs to this native layouter. The wrapper returned below only borrows
            // it.
            System.IntPtr pLayouterRowImp = CRowLayouter_AddRowFixedHeight(this._pRowLayouterImp, fixedPreferredHeight);

            // The row is attached, not owned, so disposing the returned wrapper leaves the row in
            // place.
            if (pLayouterRowImp != System.IntPtr.Zero)
                return LayouterRow.Attach(pLayouterRowImp);

            // Null means the native append failed.
            return null;

        }//AddRowFixedHeight()


        /// <summary> Appends a new row layouter using it's variable height property to determine its allotted space. </summary>
        /// <param name="variablePreferredHeight"> Preferred height the component will take up inside the row, if space permits. </param>
        /// <param name="minimumHeight"> Minimum amount of space allotted to, the graphical element added to this row. </param>
        /// <returns> Valid pointer to a newly created 'LayouterRow' proxy instance or NULL if an error occured. </returns>
        public LayouterRow AddRowVariableHeight(float variablePreferredHeight, int minimumHeight)
        {
            // Throws before any native call when the layouter has been disposed.
            if (this._pRowLayouterImp == System.IntPtr.Zero)
                throw new System.MemberAccessException("RowLayouter::AddRowVariableHeight() Member '_pRowLayouterImp' must not be NULL!");

            // The float preferred height and the integer minimum are passed to native code
            // unchanged.
            System.IntPtr pLayouterRowImp = CRowLayouter_AddRowVariableHeight(this._pRowLayouterImp, variablePreferredHeight, minimumHeight);

            // A non-zero result is wrapped in a borrowing 'LayouterRow'.
            if (pLayouterRowImp != System.IntPtr.Zero)
                return LayouterRow.Attach(pLayouterRowImp);

            // Null means the native append failed.
            return null;

        }//AddRowVariableHeight()


        /// <summary> Returns the first row of the layouter (@RowLayouter' instance). </summary>
        /// <returns> The first @LayouterRow instance or NULL if an error occured. </returns>
        public LayouterRow First()
        {
            // Throws on a disposed layouter.
            if (this._pRowLayouterImp == System.IntPtr.Zero)
                throw new System.MemberAccessException("RowLayouter::First() Member '_pRowLayouterImp' must not be NULL!");

            // The native call returns zero when there are no rows as well as on error.
            System.IntPtr pLayouterRowImp = CRowLayouter_First(this._pRowLayouterImp);

            // A new wrapper is made on every call.
            if (pLayouterRowImp != System.IntPtr.Zero)
                return LayouterRow.Attach(pLayouterRowImp);

            // Null means there are no rows or the call failed.
            return null;

        }//First()


        /// <summary> Returns the next row of the layouter (@RowLayouter' instance). </summary>
        /// <param name="oLayouterRow"> The return value of a previous call to either 'First()' or 'Next()'. </param>
        /// <returns> The next @LayouterRow instance or NULL if an error occured. </returns>
        public LayouterRow Next(LayouterRow oLayouterRow)
        {
            // Throws on a disposed layouter.
            if (this._pRowLayouterImp == System.IntPtr.Zero)
                throw new System.MemberAccessException("RowLayouter::Next() Member '_pRowLayouterImp' must not be NULL!");

            // A null previous row throws, so every walk starts from 'First()'.
            if (oLayouterRow == null)
                throw new System.ArgumentException("RowLayouter::Next() Argument 'oLayouterRow' must not be NULL!");

            // The previous row's weak pointer is the cursor for the walk.
            System.IntPtr pLayouterRowImp = CRowLayouter_Next(this._pRowLayouterImp, oLayouterRow.GetWeakImp());

            // A new wrapper is made for the next row.
            if (pLayouterRowImp != System.IntPtr.Zero)
                return LayouterRow.Attach(pLayouterRowImp);

            // Null ends the walk.
            return null;

        }//Next()


        /// <summary> Retrieves (removes) the last row of the RowLayouter  ('RowLayouter instance returned by 'ConstructUniqueRowLayouter()'.</summary>
        /// <remarks> The last 'LayouterRow' instance is removed from the internal list but not destroyed. Use the row's 'RemoveLast()' method to remove AND destroy it!
        /// The returned row will always point to valid memory as long as the 'RowLayouter' instance is destroyed after its rows was created/destroyed. </remarks>
        /// <returns> The last 'LayouterRow' implementation (valid until the @RowLayouter' instance is destroyed). NULL if the RowLayouter contains no row or an error occured.  </returns>
        public LayouterRow PopLast()
        {
            // Throws on a disposed layouter.
            if (this._pRowLayouterImp == System.IntPtr.Zero)
                throw new System.MemberAccessException("RowLayouter::PopLast() Member '_pRowLayouterImp' must not be NULL!");

            // The row is removed from the list but not destroyed.
            System.IntPtr pLayouterRowImp = CRowLayouter_PopLast(this._pRowLayouterImp);

            // The popped row is wrapped so that callers can still reach it.
            if (pLayouterRowImp != System.IntPtr.Zero)
                return LayouterRow.Attach(pLayouterRowImp);

            // Null means there were no rows or the call failed.
            return null;

        }//PopLast()

    }//end 'RowLayouter' definition

}//end namespace
