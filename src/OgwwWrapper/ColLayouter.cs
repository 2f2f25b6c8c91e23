using System;
using System.Runtime.InteropServices;

namespace OgwwWrapper
{

    /// <summary>
    /// Managed owner of a native 'ColLayouter'. Disposing this destroys the native object.
    /// 'LayouterCol' wrappers taken from it only borrow their columns.
    /// </summary>
    public class ColLayouter : System.IDisposable
    {
        /// <summary> Creates the column layouter instance.</summary>
        /// <returns> Pointer to the 'ColLayouter' proxy instance. NULL if the operation was not successful. </returns>
        [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CColLayouter_Construct();


        /// <summary> Ensures that the underlying 'ColLayouter' instance was allocated with 'new ColLayouter()'.</summary>
        /// <remarks> The owned unmanaged 'ColLayouter' must exist, else an exception is thrown. </remarks>
        /// <param name="pColLayouterImp"> Pointer to the 'ColLayouter' implementation. </param>
        /// <returns> 'true' if all checks were fine and 'false' if the implementation type was different. </returns>
        [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern bool CColLayouter_CheckType(System.IntPtr pColLayouterImp);


        /// <summary> Destroys the 'ColLayouter' instance. </summary>
        /// <remarks> Attempting to destroy an already destroyed layouter column instance will cause an exception. </remarks>
        /// <returns> 'true' if all operations were successful. 'false' if an error occured. </returns>
        [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern bool CColLayouter_Destruct(System.IntPtr pColLayouterImp);


        /// <summary> Appends a new column layouter using it's fixed size property to determine its allotted space. </summary>
        /// <param name="fixedPreferredWidth"> Fixed width the component will take up inside the column. </param>
        /// <returns> Valid pointer to a newly created 'LayoutCol' implementation or NULL if an error occured. </returns>
        [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CColLayouter_AddColFixedWidth(System.IntPtr pColLayouterImp, int fixedPreferredWidth);

        /// <summary> Appends a new column layouter using it's variable size property to determine its allotted space. </summary>
        /// <param name="variablePreferredWidth"> Preferred width the component will take up inside the column, if space permits. </param>
        /// <param name="minimumWidth"> Minimum amount of screen space allotted to the the object contained by this row. </param>
        /// <returns> Valid pointer to a newly created 'LayoutCol' implementation or NULL if an error occured. </returns>
        [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CColLayouter_AddColVariableWidth(System.IntPtr pColLayouterImp, float variablePreferredWidth, int minimumWidth);


        /// <summary> Returns the first column of the layout.</summary>
        /// <returns> Pointer to the first 'LayoutCol' proxy instance. NULL if there are no columns associated with this row. </returns>
        [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CColLayouter_First(System.IntPtr pColLayouterImp);


        /// <summary> Returns the next column of the layout.</summary>
        /// <param name="colProxy"> Pointer to a 'LayoutCol' instance retrieved by a previous call to either 'First()' or 'Next()'. </param>
        /// <returns> Pointer to the 'LayoutCol' proxy instance. NULL if the end of the layout has been reached or there are no columns. </returns>
        [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CColLayouter_Next(System.IntPtr pColLayouterImp, System.IntPtr colProxy);


        /// <summary> Retrieves (removes) the last column of the layout.</summary>
        /// <returns> Pointer to the last 'LayoutCol' proxy instance. NULL if there are no columns associated with this row. </returns>
        [DllImport("ogww32.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CColLayouter_PopLast(System.IntPtr pColLayouterImp);


        /// <summary>
        /// Only 'Dispose(bool)' sets this. It keeps the native destroy from being called twice.
        /// </summary>
        protected bool _bDisposed = false;
        /// <summary>
        /// Zero means disposed or never constructed. Every public method except 'GetWeakImp' checks
        /// for it.
        /// </summary>
        protected System.IntPtr _pColLayouterImp = System.IntPtr.Zero;

        /// <summary> Constructor </summary>
        protected ColLayouter() { }


        /// <summary> Attach constructor. </summary>
        /// <param name="pColLayouterImp"> Pointer to 'ColLayouter' implementation.</param>
        protected ColLayouter(System.IntPtr pColLayouterImp)
        {
            // This is checked before the type check, so a zero pointer never reaches
            // 'CColLayouter_CheckType'.
            if (pColLayouterImp == System.IntPtr.Zero)
                throw new System.ArgumentException("ColLayouter::ColLayouter() Argument 'pColLayouterImp' must not be NULL!");
            // The native side confirms the pointer is a 'ColLayouter' before this wrapper takes
            // ownership of it.
            if (!CColLayouter_CheckType(pColLayouterImp))
                throw new System.ArgumentException("ColLayouter::ColLayouter() Argument 'pColLayouterImp' must be of type 'ColLayouter'!");

            // Take over management of the 'ColLayouter' instance.
            this._pColLayouterImp = pColLayouterImp;
            // Set only after both checks pass. From here on, this wrapper is responsible for
            // destroying the native object.
            this._bDisposed = false;

        }//ColLayouter()


        /// <summary> Returns a valid 'ColLayouter' instance, or NULL if no 'ColLayouter' instance could be created. </summary>
        /// <returns> New 'ColLayouter' instance or NULL if we ran out of memory for up to several GB of RAM installed. </returns>
        public static ColLayouter ConstructUniqueColLayouter()
        {
            // Creates the native object that this wrapper will own.
            System.IntPtr pColLayouterImp = CColLayouter_Construct();

            // The result is checked before wrapping, so a failed construction gives null and never
            // throws.
            if (pColLayouterImp != System.IntPtr.Zero)
                return new ColLayouter(pColLayouterImp);


            // Null means the native construction failed.
            return null;

        }//ConstructUniqueColLayouter()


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
                if (this._pColLayouterImp != System.IntPtr.Zero)
                {
                    // Destroy the unmanies allocates 'ColLayouter' instance here.
                    if (CColLayouter_Destruct(this._pColLayouterImp))
                        CConsole.WriteMessage("The 'ColLayouter' instance has been disposed successfully.\n");
                    else
                        CConsole.WriteMessage("Error disposing 'ColLayouter' instance.\n");

                    // The pointer is cleared whether or not the destroy call succeeded. A failure
                    // is only logged.
                    this._pColLayouterImp = System.IntPtr.Zero;
                }
                else
                {
                    // The pointer is already zero here, so nothing is destroyed.
                    this._pColLayouterImp = System.IntPtr.Zero;
                }//if

                // Set last, after the pointer is cleared, so a disposed wrapper always holds a
                // zero pointer.
                _bDisposed = true;

            }//if

        }//Dispose()


        /// <summary> Access the weak implementation pointer. Useful when calling unmanaged routines requiring this @ColLayouter instance as a parameter.</summary>
        /// <returns> The weak implementation pointer as returned by 'CColLayouter_Construct()'.</returns>
        public System.IntPtr GetWeakImp()
        {
            // The caller does not own the returned pointer. After disposal this gives zero.
            return this._pColLayouterImp;

        }// GetWeakImp()


        /// <summary> Ensures that the underlying @ColLayouter instance was allocated with 'new ColLayouter()'. <para/>
        /// The owned unmanaged @ColLayouter must exist, else an exception is thrown. </summary>
        /// <returns> 'true' if all checks were fine and 'false' if the implementation type was different. </returns>
        public bool CheckType()
        {
            // Throws on a missing object, so a false result always means a wrong type.
            if (this._pColLayouterImp == System.IntPtr.Zero)
                throw new System.MemberAccessException("ColLayouter::CheckType() Member '_pColLayouterImp' must not be NULL!");

            // The type is checked again on the stored pointer.
            return CColLayouter_CheckType(this._pColLayouterImp);

        }//CheckType() 


        /// <summary> Appends a new column layouter using it's fixed width property to determine its allotted space. </summary>
        /// <param name="fixedPreferredWidth"> Fixed width the component will take up inside the row. </param>
        /// <returns> Valid pointer to a newly created 'LayouterCol' proxy instance or NULL if an error occured. </returns>
        public LayouterCol AddColFixedWidth(int fixedPreferredWidth)
        {
            // Throws before any native call when the layouter has been disposed.
            if (this._pColLayouterImp == System.IntPtr.Zero)
                throw new System.MemberAccessException("ColLayouter::AddColFixedWidth() Member '_pColLayouterImp' must not be NULL!");

            // The new column belongs to this native layouter. The wrapper returned below only
            // borrows it.
            System.IntPtr pLayouterColImp = CColLayouter_AddColFixedWidth(this._pColLayouterImp, fixedPreferredWidth);

            // The column is attached, not owned, so disposing the returned wrapper leaves the
            // column in place.
            if (pLayouterColImp != System.IntPtr.Zero)
                return LayouterCol.Attach(pLayouterColImp);

            // Null means the native append failed.
            return null;

        }//AddColFixedWidth()


        /// <summary> Appends a new column layouter using it's variable width property to determine its allotted space. </summary>
        /// <param name="variablePreferredWidth"> Preferred width the component will take up inside the column, if space permits. </param>
        /// <param name="minimumWidth"> Minimum amount of screen space allotted to the the object contained by this column. </param>
        /// <returns> Valid pointer to a newly created 'LayouterCol' proxy instance or NULL if an error occured. </returns>
        public LayouterCol AddColVariableWidth(float variablePreferredWidth, int minimumWidth)
        {
            // Throws before any native call when the layouter has been disposed.
            if (this._pColLayouterImp == System.IntPtr.Zero)
                throw new System.MemberAccessException("ColLayouter::AddColVariableWidth() Member '_pColLayouterImp' must not be NULL!");

            // The float preferred width and the integer minimum are passed to native code
            // unchanged.
            System.IntPtr pLayouterColImp = CColLayouter_AddColVariableWidth(this._pColLayouterImp, variablePreferredWidth, minimumWidth);

            // A non-zero result is wrapped in a borrowing 'LayouterCol'.
            if (pLayouterColImp != System.IntPtr.Zero)
                return LayouterCol.Attach(pLayouterColImp);

            // Null means the native append failed.
            return null;

        }//AddColVariableWidth()


        /// <summary> Returns the first column of the layout (@ColLayouter' instance). </summary>
        /// <returns> The first @LayouterCol instance or NULL if an error occured. </returns>
        public LayouterCol First()
        {
            // Throws on a disposed layouter.
            if (this._pColLayouterImp == System.IntPtr.Zero)
                throw new System.MemberAccessException("ColLayouter::First() Member '_pColLayouterImp' must not be NULL!");

            // The native call returns zero when there are no columns as well as on error.
            System.IntPtr pLayouterColImp = CColLayouter_First(this._pColLayouterImp);

            // A new wrapper is made on every call.
            if (pLayouterColImp != System.IntPtr.Zero)
                return LayouterCol.Attach(pLayouterColImp);

            // Null means there are no columns or the call failed.
            return null;

        }//First()


        /// <summary> Returns the next column of the layout (@ColLayouter' instance). </summary>
        /// <param name="oLayouterCol"> The return value of a previous call to either 'First()' or 'Next()'. </param>
        /// <returns> The next @LayouterCol instance or NULL if an error occured. </returns>
        public LayouterCol Next(LayouterCol oLayouterCol)
        {
            // Throws on a disposed layouter.
            if (this._pColLayouterImp == System.IntPtr.Zero)
                throw new System.MemberAccessException("ColLayouter::Next() Member '_pColLayouterImp' must not be NULL!");

            // A null previous column throws, so every walk starts from 'First()'.
            if (oLayouterCol == null)
                throw new System.ArgumentException("ColLayouter::Next() Argument 'oLayouterCol' must not be NULL!");

            // The previous column's weak pointer is the cursor for the walk.
            System.IntPtr pLayouterColImp = CColLayouter_Next(this._pColLayouterImp, oLayouterCol.GetWeakImp());

            // A new wrapper is made for the next column.
            if (pLayouterColImp != System.IntPtr.Zero)
                return LayouterCol.Attach(pLayouterColImp);

            // Null ends the walk.
            return null;

        }//Next()


        /// <summary> Retrieves (removes) the last column of the ColLayouter  ('ColLayouter instance returned by 'ConstructUniqueColLayouter()'.</summary>
        /// <remarks> The last 'LayouterCol' instance is removed from the internal list but is not destroyed. Use the col's 'RemoveLast()' method to remove AND destroy it!
        /// The returned col will always point to valid memory as long as the 'ColLayouter' instance is destroyed after its columns was created/destroyed. </remarks>
        /// <returns> The last 'LayouterCol' instance (valid until the @ColLayouter' instance is destroyed). NULL if the ColLayouter contains no row or an error occured. </returns>
        public LayouterCol PopLast()
        {
            // Throws on a disposed layouter.
            if (this._pColLayouterImp == System.IntPtr.Zero)
                throw new System.MemberAccessException("ColLayouter::PopLast() Member '_pColLayouterImp' must not be NULL!");

            // The column is removed from the list but not destroyed.
            System.IntPtr pLayouterColImp = CColLayouter_PopLast(this._pColLayouterImp);

            // The popped column is wrapped so that callers can still reach it.
            if (pLayouterColImp != System.IntPtr.Zero)
                return LayouterCol.Attach(pLayouterColImp);

            // Null means there were no columns or the call failed.
            return null;

        }//PopLast()

    }//end 'ColLayouter' definition

}//end namespace
