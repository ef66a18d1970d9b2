#region

using WELLATRO.Express.Pro.Exceptions;
using WELLATRO.Express.Pro.res;

#endregion

namespace WELLATRO.Express.Pro
{
    /// <summary>
    /// A collection of constants that raises an event whenever a constant is added.
    /// </summary>
    public class ConstantsCollection : IdentifiersCollection
    {
        #region Delegates

        internal delegate void AddEventHandler(string NewName);

        #endregion

        /// <summary>
        /// Event that indicates that a constant was added.
        /// </summary>
        internal event AddEventHandler ConstantAdd;

        /// <summary>
        /// Internal, so only this assembly can create the collection and subscribe to ConstantAdd.
        /// </summary>
        internal ConstantsCollection()
        {
        }

        /// <summary>
        /// Adds a constant to the end of the <b>ConstantsCollection</b>.
        /// </summary>
        /// <param name="constant">The constant to be added to the end of the <b>ConstantsCollection</b>.</param>
        /// <returns>The <b>ConstantsCollection</b> index at which the constant has been added.</returns>
        public int Add(Constant constant)
        {
            return List.Add(constant);
        }

        /// <summary>
        /// Removes the specified constant from the <b>ConstantsCollection</b>.
        /// </summary>
        /// <param name="constant">The constant to remove from the <b>ConstantsCollection</b>.</param>
        public void Remove(Constant constant)
        {
            List.Remove(constant);
        }


        /// <summary>
        /// Gets the constant at the index in the <b>ConstantsCollection</b>.
        /// </summary>
        /// <param name="index">The index of the constant.</param>
        public Constant this[int index]
        {
            get { return (Constant) List[index]; }
        }

        /// <summary>
        /// Raises the Constant Add Event with the name of the inserted constant.
        /// </summary>
        /// <param name="value"></param>
        protected override void OnInsert(int index, object value)
        {
            // Every inserted value must be a Constant. Any other value makes this cast throw
            // InvalidCastException before the event is raised.
            Constant c = (Constant) value;
            RaiseConstantAddEvent(c.Name);
        }

        private void RaiseConstantAddEvent(string NewName)
        {
            // With no subscribers the insert goes ahead without notification. Handlers receive
            // only the constant's Name, not the object itself.
            if (ConstantAdd != null)
                ConstantAdd(NewName);
        }
    }
}
